/*
 * WCF client that forwards ConsultaAsync, with the parameters and key, straight to the channel of
 * the statement service.
 */
using System.ServiceModel;
using System.Threading.Tasks;

namespace BancoRendimentoExtratoApi
{
    /// <summary>
    /// Client of the statement service over HTTPS (basic binding).
    /// </summary>
    public class ExtratoClient : ClientBase<IExtrato>, IExtrato
    {
        /// <summary>
        /// Transport security requires the HTTPS endpoint. MaxReceivedMessageSize is raised to
        /// int.MaxValue so that large statements are not rejected by WCF's default limit.
        /// </summary>
        public ExtratoClient()
            : base(new BasicHttpBinding(BasicHttpSecurityMode.Transport) { MaxReceivedMessageSize = int.MaxValue },
                new EndpointAddress("https://www.rendimentonline.com.br/servicos/Extrato.svc"))
        {
        }

        public Task<ExtratoDTO> ConsultaAsync(ConsultaParametroDTO parametros, string chave)
        {
            return Channel.ConsultaAsync(parametros, chave);
        }
    }
}
