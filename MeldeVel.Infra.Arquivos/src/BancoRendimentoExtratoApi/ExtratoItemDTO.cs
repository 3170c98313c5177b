using System.Runtime.Serialization;

namespace BancoRendimentoExtratoApi
{
    /// <summary>
    /// One statement entry; date and value come as text (dd/MM/yyyy and a decimal number).
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/CooperDesp.Servicos.DTO.Extrato", Name = "ExtratoItemDTO")]
    public class ExtratoItemDTO
    {
        [DataMember]
        public string Data { get; set; }
        [DataMember]
        public string Documento { get; set; }
        [DataMember]
        public string Historico { get; set; }
        [DataMember]
        public string Valor { get; set; }
        [DataMember]
        public TipoOperacaoExtrato TipoOperacao { get; set; }
    }
}
