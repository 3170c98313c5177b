/*
 * Fetches the DDA bills presented to the payer in DdaOnline from the FitBank V14 API and turns
 * them into DdaTransacao entries. ProcessarNoWebService accepts only the DDA tracking query. It
 * checks the token and copies connection data into the communicator, then
 * ConsultarRastreamentoDeDda runs. If no payer key is stored yet, that method first registers the
 * payer as an electronic payer, then requests GetBoletosDDA page by page. Each response is
 * deserialized into RetornoFitBankDdaV14 and its bills are appended, skipping barcodes already
 * listed. PreencherDadosParaComunicacao must run before any request and again whenever DdaOnline's
 * token or keys change.
 */
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Pagamento.DDAs.DdaOnlinePorApis.FitBank.DdaV14.Retornos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using RestSharp;
using RestSharp.Deserializers;

namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.DdaOnlinePorApis.FitBank.DdaV14
{
    public class RetornoDdaOnlineFitBankV14 : BaseDdaOnline
    {
        /// <summary>
        /// These names are looked up in ParametrosApi and also used as JSON keys in the
        /// registration body.
        /// </summary>
        private const string ParametroPartnerId = "PartnerId";
        private const string ParametroBusinessUnitId = "BusinessUnitId";
        private const string NumeroZero = "0";
        /// <summary>
        /// An unsuccessful registration whose message contains this text counts as an already
        /// registered payer, not as a failure.
        /// </summary>
        private const string pagadorJaRegistrado = "Já existe um pagador eletrônico registrado";

        /// <summary>
        /// Zero-based index sent as pageIndex; _limite is both the page size and the threshold for
        /// asking for another page.
        /// </summary>
        private int _paginaAtual = 0;
        private int _limite = 60;


        /// <summary>
        /// Binds this reader to the FitBank V14 communicator and API description that the base
        /// class members expose.
        /// </summary>
        public RetornoDdaOnlineFitBankV14()
        {
            ComunicadorWebService = new DdaOnlineFitBankComunicadorV14();
            ProcessoOnlineApi = new DdaOnlineFitBankApiV14();
        }

        protected internal override object ProcessarNoWebService()
        {
            if (ProcessoWebService != EnumTipoProcessoWebService.ConsultaRastreamentoDda)
            {
                throw new Exception($@"Erro: [{ProcessoWebService.GetDescription()}] não implementada para esse banco!");
            }

            // Null or empty means the token is usable; any other text is an error message.
            var erroToken = ObterEPreencherTokenSeNecessario();
            if (!string.IsNullOrEmpty(erroToken))
            {
                throw new Exception($@"Erro: [{erroToken}] ao obter o token para comunicação com o WebService!");
            }

            // Reset before PreencherDadosParaComunicacao copies this value into the communicator's
            // Identificador.
            DdaOnline.NrUltimoRegistro = 0.ToString();

            PreencherDadosParaComunicacao();
            ConsultarRastreamentoDeDda();

            DdaOnline.NrUltimoRegistro = 0.ToString();
            // The list is not cleared here, so it also holds any transactions present before the
            // call; new bills whose barcodes match existing entries were skipped.
            return DdaOnline.DdaTransacoes;
        }

        private void ConsultarRastreamentoDeDda()
        {
            // An empty key means no payer is registered; registration stores the payer's digits
            // there, and the communicator must be refilled so it carries the new key.
            if(string.IsNullOrEmpty(DdaOnline.ChaveAutenticacao3))
            {
                CriarWorkspace();
                PreencherDadosParaComunicacao();
            }

            _paginaAtual = 0;
            int quantidadeBoletos;
            int quantidadeAntes;
            // Example: 130 bills give pages 0, 1 and 2 with 60, 60 and 10 bills, and the loop
            // stops after the short page; 120 bills need a third request that returns 0.
            do
            {
                quantidadeAntes = DdaOnline.DdaTransacoes.Count;
                var json = ObterJsonCorpoApi();

                var respostaDoWebService = ComunicadorWebService.ExecutarRequisicao(Method.POST, json);
                PreencherDadosDaRespostaConsulta(respostaDoWebService);
                // A response that fails to deserialize, or has no Boletos, counts as 0 and ends
                // the loop; the same response is parsed again here only to count bills.
                quantidadeBoletos = ConverteRetornoEmRespostaConsultaOuAlteracao(respostaDoWebService)?.Boletos?.Count ?? 0;
                _paginaAtual++;
                // A full page that adds no new bill (the same page again) also ends the paging.
            } while (quantidadeBoletos >= _limite && DdaOnline.DdaTransacoes.Count > quantidadeAntes);
            _paginaAtual = 0;

        }

        private void CriarWorkspace()
        {
            var objCorpoCredenciar = ObterJsonCorpoWorkspace();
            PreencherDadosDaRespostaCredenciar(objCorpoCredenciar);
        }

        private void PreencherDadosDaRespostaCredenciar(object objCorpoCredenciar)
        {

            var respostaDoWebService = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpoCredenciar);

            var respostaCredenciamento = ConverteRetornoEmRespostaConsultaOuAlteracao(respostaDoWebService);
			
            // A response that does not deserialize leaves ChaveAutenticacao3 empty, so
            // registration is tried again on the next run.
            if (respostaCredenciamento != null)
            {
                if (!respostaCredenciamento.Success && !respostaCredenciamento.Message.Contains(pagadorJaRegistrado))
                {
                    throw new Exception(respostaCredenciamento.Message);
                }
			
                // The stored key is the payer's CPF/CNPJ with formatting removed, the same digits
                // later sent as electronicPayerTaxNumber.
                DdaOnline.ChaveAutenticacao3 = DdaOnline.Sacado.CnpjCpf?.RemoverFormatacao();
            }
        }

        private SimpleJson.JsonObject ObterJsonCorpoWorkspace()
        {
            var contaSacado = DdaOnline.ContaSacado;
            // A missing parameter makes the whole chain null, so the JSON value is null; a present
            // value is converted to int.
            var partnerId = DdaOnline.ParametrosApi
                ?.FirstOrDefault(p => p.Nome == ParametroPartnerId)?.Valor.To<int>();
            var businessUnltId = DdaOnline.ParametrosApi
            ?.FirstOrDefault(p => p.Nome == ParametroBusinessUnitId)?.Valor.To<int>();
            var tax_number = DdaOnline.Sacado?.CnpjCpf?.RemoverFormatacao();

            var bodyCreate = new SimpleJson.JsonObject
            {
                { "Method", "AddElectronicPayer" },
                { ParametroPartnerId, partnerId },
                { ParametroBusinessUnitId, businessUnltId },
                { "TaxNumber", tax_number },
                { "WasSigned", true }                
            };

            var accounts = new SimpleJson.JsonObject();
            accounts.Add("Bank", contaSacado.CodigoDoBanco);
            // Agency padded to four digits, e.g. "123" becomes "0123".
            accounts.Add("BankBranch", contaSacado.NumeroDaAgencia.PadLeft(4, '0'));
            // Only the part before the first hyphen is kept, e.g. "12345-6" gives "12345"; the
            // check digit goes in AccountDigit.
            accounts.Add("Account", contaSacado.NumeroDaConta?.Split('-')[0]);
            accounts.Add("AccountDigit", contaSacado.DigitoVerificadorDaConta);

            // The registration always sends exactly one account, the payer's own.
            bodyCreate.Add("Accounts", new SimpleJson.JsonArray
            {
                accounts
            });
            return bodyCreate;
        }


        private object ObterJsonCorpoApi()
        {
            // Unlike the registration body, these parameter values are sent as raw strings, not
            // converted to int.
            var partnerId = DdaOnline.ParametrosApi
                ?.FirstOrDefault(p => p.Nome == ParametroPartnerId)?.Valor;
            var businessUnltId = DdaOnline.ParametrosApi
                ?.FirstOrDefault(p => p.Nome == ParametroBusinessUnitId)?.Valor;
            var taxNumber = DdaOnline.Sacado?.CnpjCpf?.RemoverFormatacao();

            // Dates go as dd/MM/yyyy. Page _paginaAtual of size _limite (60) is requested; the
            // caller advances the page until a page returns fewer than _limite bills.
            var body = new SimpleJson.JsonObject
            {
                { "method", "GetBoletosDDA" },
                { "initialDueDate", $"{DdaOnline.DataInicial:dd/MM/yyyy}" },
                { "partnerId", partnerId },
                { "businessUnitId", businessUnltId },
                { "electronicPayerTaxNumber", taxNumber },
                { "pageSize", _limite },
                { "pageIndex", _paginaAtual },
                { "finalDueDate", $"{DdaOnline.DataFinal:dd/MM/yyyy}" }
            };
            return body;
        }

        private void PreencherDadosDaRespostaConsulta(object retorno)
        {
            // A null deserialization result adds nothing; an unsuccessful result throws with the
            // API's message and aborts the paging.
            var respostaDaConsulta = ConverteRetornoEmRespostaConsultaOuAlteracao(retorno);

            if (respostaDaConsulta != null)
            {
                if(! respostaDaConsulta.Success)
                {
                    throw new Exception(respostaDaConsulta.Message);
                }
                // The file name and date are rewritten on every successful page, always with the
                // same values.
                var nomeDoArquivo = ObterNomeDoArquivo();

                DdaOnline.NomeDoArquivo = nomeDoArquivo;
                DdaOnline.DataDoArquivo = DdaOnline.DataInicial;
				
                // Trimming and re-padding normalizes stray leading zeros, e.g. "00012345678901"
                // for a CPF trims to "12345678901" and pads back to 11 digits before formatting.
                var inscricaoEmpresa = DdaOnline.Sacado.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cpf
                                            ? DdaOnline.Sacado.CnpjCpf?.RemoverFormatacao()?.TrimStart('0')?.PadLeft(11, '0')?.ComoCpf()
                                            : DdaOnline.Sacado.CnpjCpf?.RemoverFormatacao().TrimStart('0')?.PadLeft(14, '0')?.ComoCnpj();

                respostaDaConsulta.Boletos?.ForEach(boleto =>
                {

                    // Duplicates are checked by barcode against every transaction already held,
                    // including those added from earlier pages.
                    if (DdaOnline.DdaTransacoes.Exists(x => x.CodigoBarras == boleto.Barcode))
                        return;

                    var numeroBeneficiario = boleto.Beneficiary.TaxNumber;
                    // The first three barcode digits identify the beneficiary's bank, e.g. a
                    // barcode starting "033" gives "033"; a null barcode gives null.
                    var codigoBanco = boleto.Barcode?.Substring(0, 3);
                    var valoresCalculados = boleto.CalculatedValues;
                    var ddaT = new DdaTransacao
                    {
                        NomeDoArquivo = nomeDoArquivo,
                        DataDoArquivo = DdaOnline.DataInicial,
                        EmpresaInscricao = inscricaoEmpresa,
                        CedenteNumeroInscricao = numeroBeneficiario,
                        CedenteNome = boleto.Beneficiary.Name,
                        CodigoBarras = boleto.Barcode,
                        DataVencimento = boleto.DueDate.ConverteStringParaData("dd/MM/yyyy"),
                        ValorNominalTitulo = boleto.PrincipalValue,
                        Valor1Desconto = valoresCalculados.DiscountValue,
                        JurosDeMora = valoresCalculados.InterestValue,
						ValorMulta = valoresCalculados.FineValue,
						ValorAbatimento = valoresCalculados.RebateValue,
                        EmpresaConta = (IdentificacaoDaContaCorrente) DdaOnline.ContaSacado,
                        CedenteConta = new IdentificacaoDaContaCorrente { CodigoDoBanco = codigoBanco}
                    };
                    DdaOnline.DdaTransacoes.Add(ddaT);
                });
            }
        }

        /// <summary>
        /// Fills the API template's placeholders with DdaOnline's bank code, the API code and
        /// DataInicial as yyyyMMdd.
        /// </summary>
        private string ObterNomeDoArquivo()
        {
            var nomeArquivo = DdaOnlineApi.TemplateNomeArquivo.Replace("{BancoCodigo}", DdaOnline.BancoCodigo);
            nomeArquivo = nomeArquivo.Replace("{Layout}", DdaOnlineApi.CodigoApi);
            nomeArquivo = nomeArquivo.Replace("{VencimentoInicio}", DdaOnline.DataInicial.ToString("yyyyMMdd"));
            return nomeArquivo;
        }

        private RetornoFitBankDdaV14 ConverteRetornoEmRespostaConsultaOuAlteracao(object retorno)
        {
            // The argument must be an IRestResponse, or the cast throws; the JSON body is read by
            // RestSharp's JsonDeserializer.
            var retornoDaApi = (IRestResponse) retorno;
            return new JsonDeserializer().Deserialize<RetornoFitBankDdaV14>(retornoDaApi);
        }

        /// <summary>
        /// Copies every connection value from DdaOnline; values changed on DdaOnline after this
        /// call do not reach the communicator until it runs again.
        /// </summary>
        private void PreencherDadosParaComunicacao()
        {
            ComunicadorWebService.Token = DdaOnline.Token;
            ComunicadorWebService.WsBaseUri = DdaOnline.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = DdaOnline.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = DdaOnline.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = DdaOnline.ChaveAutenticacao3;
            ComunicadorWebService.Identificador = DdaOnline.NrUltimoRegistro;
            ComunicadorWebService.Certificado = (X509Certificate2) DdaOnline.Certificado;
            ComunicadorWebService.TipoDeAmbiente = DdaOnline.TipoDeAmbiente;
            ComunicadorWebService.ParametrosApi = DdaOnline.ParametrosApi;
        }

        /// <summary>
        /// Clearing the token and setting its expiry to DateTime.MinValue marks the stored token as
        /// expired before asking for a token again.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            DdaOnline.Token = string.Empty;
            DdaOnline.ValidadeToken = DateTime.MinValue;

            var erroObterToken = ObterEPreencherTokenSeNecessario();
            return string.IsNullOrEmpty(erroObterToken)
                   ? $"Teste de comunicação realizado com sucesso! Token Gerado:[{DdaOnline.Token}]"
                   : erroObterToken;
        }

        private string ObterEPreencherTokenSeNecessario()
        {
            return null;
        }

        /// <summary>
        /// Ignores the response and returns DdaOnline as it stands.
        /// </summary>
        protected override IDdaOnline ConverterRespostaRegistro(object respostaDoWebService)
        {
            return DdaOnline;
        }


        protected internal override object Credenciamento()
        {
            // Always throws, since this API offers no credentialing.
            throw new System.Exception("API não possuir credecimento!");
        }
    }
}
