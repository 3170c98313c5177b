/*
 * Describes one online credit-score integration as fixed configuration: an identifying code, a
 * production and a test query address, labels for three credential fields, and flags that hide the
 * token, certificate, accreditation and report-type settings. Every member is a constant
 * expression-bodied property, so the class holds no state.
 */
using Newtonsoft.Json;
using RestSharp;
using System.Security.Cryptography.X509Certificates;
using System.Net.Security;
using MeldeVel.Infra.Tipos.TiposDeComunicacao;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.OnlineApis.SpcBrasil.V3
{
    public class IntegracaoAdminCreditoOnlineSpcApiV3 : IIntegracaoAdminCreditoOnlineApi
    {
        public string CodigoApi => "SPC_BRASIL_V3";
        public string DescricaoApi => "SPC Brasil V3";
        public string BancoCodigo => "90002";
        public string Pais => "BR";

        public bool ExibirUriToken => false;
        public string LabelUriToken => "";
        public string UriToken => "";
        public string UriTokenTeste => "";

        /// <summary>
        /// Only the query address is offered for editing; there is no separate token endpoint,
        /// since the token fields above are empty and hidden.
        /// </summary>
        public bool ExibirUriRegistro => true;
        public string LabelUriRegistro => "URL da Consulta de Score Online";
        public string UriRegistro => "https://servicos.spc.org.br/spcconsulta/recurso/consulta/padrao";
        public string UriRegistroTeste => "https://homologacao1.spc.org.br:443/spcconsulta/recurso/consulta/padrao";

        public bool ExibirToken => false;
        public string LabelToken => "";

        /// <summary>
        /// Field 1 and field 2 become the user and password of HTTP Basic authentication in the
        /// communicator, and field 2 is flagged as a secret.
        /// </summary>
        public bool HabilitaChaveAutenticacao1 => true;
        public bool ChaveAutenticacao1EhSenha => false;
        public string LabelChaveAutenticacao1 => "Usuário";

        public bool HabilitaChaveAutenticacao2 => true;
        public bool ChaveAutenticacao2EhSenha => true;
        public string LabelChaveAutenticacao2 => "Senha";

        public bool HabilitaChaveAutenticacao3 => true;
        public bool ChaveAutenticacao3EhSenha => false;
        public string LabelChaveAutenticacao3 => "Código do Produto";

        public bool ExibirGravarValidadeToken => false;

        public bool HabilitaCertificado => false;
        public string LabelCertificado => "";

        /// <summary>
        /// Requests carry JSON bodies, matching the communicator's content type.
        /// </summary>
        public TipoDeComunicacaoEnum TipoDeComunicacao => TipoDeComunicacaoEnum.Json;

        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;
        public string UrlCredenciamento => "";
        public bool HabilitaCredenciamento => false;

        public bool HabilitaTipoDeRelatorio => false;
    }
}
