/*
 * Query period sent to the statement service. The DataContract namespace and Name fix the names
 * used on the wire, so renaming the class or its namespace leaves the message unchanged.
 */
using System;
using System.Runtime.Serialization;

namespace BancoRendimentoExtratoApiH
{
    /// <summary>
    /// Period asked of the statement service.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/CooperDesp.Servicos.DTO.Extrato", Name = "ConsultaParametroDTO")]
    public class ConsultaParametroDTO
    {
        [DataMember]
        public DateTime DataInicial { get; set; }
        [DataMember]
        public DateTime DataFinal { get; set; }
    }
}
