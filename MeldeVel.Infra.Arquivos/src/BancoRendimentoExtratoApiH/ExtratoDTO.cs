using System.Runtime.Serialization;

namespace BancoRendimentoExtratoApiH
{
    /// <summary>
    /// Answer of the statement service: whether it succeeded, its message and the entries grouped
    /// by day.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/CooperDesp.Servicos.DTO.Extrato", Name = "ExtratoDTO")]
    public class ExtratoDTO
    {
        [DataMember]
        public bool Sucesso { get; set; }
        [DataMember]
        public string Mensagem { get; set; }
        [DataMember]
        public ExtratoDiaDTO[] Itens { get; set; }
    }
}
