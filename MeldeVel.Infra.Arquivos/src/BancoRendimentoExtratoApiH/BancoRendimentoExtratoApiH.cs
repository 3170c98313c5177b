using System.CodeDom.Compiler;
using System.Runtime.Serialization;
using System.ServiceModel;
using System.Threading.Tasks;

namespace BancoRendimentoExtratoApiH
{
    [GeneratedCode("Microsoft.Tools.ServiceModel.Svcutil", "2.0.3")]
    [ServiceContract(Namespace = "https://www.rendimentonline.com.br/servicos", ConfigurationName = "BancoRendimentoExtratoApiH.IExtrato")]
    public interface IExtrato
    {
        [OperationContract(Action = "https://www.rendimentonline.com.br/servicos/IExtrato/Consulta", ReplyAction = "https://www.rendimentonline.com.br/servicos/IExtrato/ConsultaResponse")]
        Task<ExtratoDTO> ConsultaAsync(global::BancoRendimentoExtratoApiH.ConsultaParametroDTO parametros, string chave);
    }

    [GeneratedCode("Microsoft.Tools.ServiceModel.Svcutil", "2.0.3")]
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/CooperDesp.Servicos.DTO.Extrato", Name = "TipoOperacaoExtrato")]
    public enum TipoOperacaoExtrato
    {
        [EnumMember]
        Credito = 1,
        [EnumMember]
        Debito,
        [EnumMember]
        Saldo
    }
}
