/*
 * Describes the Skyline V1.0 VAN integration as fixed values behind IIntegracaoVanOnlineApi. These
 * values are its code, description, bank code "999" and country, the production and sandbox
 * registration URLs, and labels and flags for the token, two authentication keys, certificate and
 * accreditation. It also supplies the file-name templates. Every member is a getter returning a
 * constant, except UriTokenTeste, an auto-property set once at construction.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.TiposDeComunicacao;
using RestSharp;
using SimpleJson;

namespace MeldeVel.Infra.Arquivos.VansOnlinePorApi.Nexxera.SkylineV10
{
    public class IntegracaoVanOnlineNexxeraApiV1 : IIntegracaoVanOnlineApi
    {
        #region propriedades

        public string CodigoApi => "VAN_Skyline_V1.0";
        public string DescricaoApi => "Nexxera VAN Skyline Online V1.0";
        public string BancoCodigo => "999";
        public string Pais => "BR";

        public bool ExibirUriToken => false;
        public string LabelUriToken => "URL do Token";
        public string UriToken => " ";
        public string UriTokenTeste { get; } = "";

        public bool ExibirUriRegistro => true;
        public string LabelUriRegistro => "URL da VAN Online"; 
        /// <summary>
        /// Ends in '/', so a path appended to it by plain string concatenation needs no leading
        /// slash.
        /// </summary>
        public string UriRegistro => "https://api.nexxera.com/skyline/";
        public string UriRegistroTeste => "https://api-sandbox.nexxera.com/skyline/";
        public bool ExibirToken => false;
        public string LabelToken => "Token";

        public bool HabilitaChaveAutenticacao1 => true;
        public bool ChaveAutenticacao1EhSenha => true;
        public string LabelChaveAutenticacao1 => "Chave de Autenticação";
        
        public bool HabilitaChaveAutenticacao2 => true;
        public bool ChaveAutenticacao2EhSenha => true;
        /// <summary>
        /// The communicator sends ChaveAutenticacao2 as the 'receiver' field of an upload request,
        /// and ChaveAutenticacao1 as the service-token header.
        /// </summary>
        public string LabelChaveAutenticacao2 => "Caixa Postal (Receiver)"; 
        
        public bool HabilitaChaveAutenticacao3 => false;
        public bool ChaveAutenticacao3EhSenha => false;
        public string LabelChaveAutenticacao3 => " ";

        public bool ExibirGravarValidadeToken => false;
        
        public bool HabilitaCertificado => false;
        public string LabelCertificado => "Certificado Digital";
        public TipoDeComunicacaoEnum TipoDeComunicacao => TipoDeComunicacaoEnum.Json;
        public TipoCredenciamentoApiEnum TipoCredenciamento => TipoCredenciamentoApiEnum.Nenhum;

        public string UrlCredenciamento => "";
        public bool HabilitaCredenciamento => false;
        /// <summary>
        /// Builds a new list on every read, so a caller can change the returned list without
        /// affecting later reads.
        /// </summary>
        public List<string> TemplateNomeArquivo
        {
            get
            {
                return new List<string>()
                {
                    "COB_{Banco}_{Agencia}_{Conta}",
                    "PAG_{Banco}_{Agencia}_{Conta}",
                    "DDA_{Banco}_{Agencia}_{Conta}",
                    "EXT_{Banco}_{Agencia}_{Conta}"
                };
            }
        }
        #endregion
    }
}
