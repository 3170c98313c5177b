/*
 * Describes the Sicredi boleto API to the rest of the program: its code, token and registration
 * URLs for production and sandbox, which credential fields to show and mask, and the default split
 * parameters. Everything is fixed except ParametrosApi, which the constructor fills once. The
 * communicator reads the same three credential slots this class labels, using key 1 as user, key 2
 * as password and key 3 as the x-api-key header.
 */
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicredi.ApiV10
{
    public class RegistroBoletoOnlineSicrediApiV1 : IRegistroOnlineCobrancaApi
    {
        public RegistroBoletoOnlineSicrediApiV1()
        {
            // Each default entry starts blank except the percentage, written with a comma decimal
            // as "0,00", and the day count "0".
            ParametrosApi = new List<IParametroApi> {
                new ParametroApi(){ Nome = ParametrosSplitSicrediApiV1.RepasseAutomaticoSplit, Valor = string.Empty },
                new ParametroApi(){ Nome = ParametrosSplitSicrediApiV1.RegraRateio, Valor = string.Empty },
                new ParametroApi(){ Nome = ParametrosSplitSicrediApiV1.ValorPercentualRateio, Valor = "0,00" },
                new ParametroApi(){ Nome = ParametrosSplitSicrediApiV1.TipoValorRateio, Valor = string.Empty },
                new ParametroApi(){ Nome = ParametrosSplitSicrediApiV1.AgenciaDestinataria, Valor = string.Empty },
                new ParametroApi(){ Nome = ParametrosSplitSicrediApiV1.ContaDestinataria, Valor = string.Empty },
                new ParametroApi(){ Nome = ParametrosSplitSicrediApiV1.DiasParaRateio, Valor = "0" },
            };
        }

        /// <summary>
        /// The code joins the bank number 748 with the API version, so it must stay in step with
        /// BancoCodigo.
        /// </summary>
        public string CodigoApi { get => "748_V1.0"; }
        public string DescricaoApi { get => "Sicredi Boleto Online V1.0 - JSON"; }
        public string BancoCodigo { get => "748"; }
        public string Pais { get => "BR"; }
        public bool ExibirUriToken { get => true; }
        public string LabelUriToken { get => "URL do Token"; }
        /// <summary>
        /// Production and test share one token host; the communicator picks the sandbox by
        /// prefixing the token path with "/sb" when TipoDeAmbiente is Teste.
        /// </summary>
        public string UriToken { get => "https://api-parceiro.sicredi.com.br"; }
        public string UriTokenTeste { get => "https://api-parceiro.sicredi.com.br"; }
        public bool ExibirUriRegistro { get => true; }
        public string LabelUriRegistro { get => "URL de Emissão"; }
        public string UriRegistro { get => "https://api-parceiro.sicredi.com.br/cobranca/boleto/v1/boletos"; }
        /// <summary>
        /// The sandbox address differs from production only by the "/sb" segment after the host.
        /// </summary>
        public string UriRegistroTeste { get => "https://api-parceiro.sicredi.com.br/sb/cobranca/boleto/v1/boletos"; }
        public bool ExibirToken { get => true; }
        public string LabelToken { get => "Token"; }
        public bool HabilitaChaveAutenticacao1 { get => true; }
        /// <summary>
        /// Key 1 is shown in plain text as the user, while keys 2 and 3 are masked as secrets.
        /// </summary>
        public bool ChaveAutenticacao1EhSenha { get => false; }
        public string LabelChaveAutenticacao1 { get => "Usuário"; }
        public bool HabilitaChaveAutenticacao2 { get => true; }
        public bool ChaveAutenticacao2EhSenha { get => true; }
        public string LabelChaveAutenticacao2 { get => "Senha"; }
        public bool HabilitaChaveAutenticacao3 { get => true; }
        public bool ChaveAutenticacao3EhSenha { get => true; }
        public string LabelChaveAutenticacao3 { get => "Api-Key"; }
        public bool ExibirGravarValidadeToken { get => true; }
        /// <summary>
        /// No certificate is asked for, since authentication rests on the user, password and
        /// Api-Key.
        /// </summary>
        public bool HabilitaCertificado { get => false; }
        public string LabelCertificado { get => "Certificado Digital"; }
        public bool HabilitaAtualizarCodigoDeBarras { get => true; }
        public ModalidadeDeBoletoEnum ModalidadeDeBoleto { get => ModalidadeDeBoletoEnum.NaoDefinido; }
        public bool HabilitaParametros { get => true; }
        /// <summary>
        /// Getter-only, so the list reference is fixed after the constructor, though its items can
        /// still be changed.
        /// </summary>
        public List<IParametroApi> ParametrosApi { get; }
        /// <summary>
        /// Each read builds a new empty list, so no card brands are offered.
        /// </summary>
        public List<string> BandeirasCartao { get => new List<string>(); }
        public TipoCredenciamentoApiEnum TipoCredenciamento { get => TipoCredenciamentoApiEnum.Nenhum; }
        public string UrlCredenciamento { get => ""; }
        public bool HabilitaCredenciamento { get => false; }
    }
}
