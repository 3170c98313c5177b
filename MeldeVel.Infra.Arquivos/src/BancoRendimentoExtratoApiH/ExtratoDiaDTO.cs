using System.Runtime.Serialization;

namespace BancoRendimentoExtratoApiH
{
    /// <summary>
    /// The statement entries of one day.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/CooperDesp.Servicos.DTO.Extrato", Name = "ExtratoDiaDTO")]
    public class ExtratoDiaDTO
    {
        [DataMember]
        public ExtratoItemDTO[] Itens { get; set; }
    }
}
