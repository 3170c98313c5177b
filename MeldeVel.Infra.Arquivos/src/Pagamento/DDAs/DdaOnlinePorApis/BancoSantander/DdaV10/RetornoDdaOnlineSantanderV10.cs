/*
 * Queries the Santander DDA API for bank slips available to the payer within a due-date range and
 * turns each slip into a DdaTransacao added to DdaOnline.DdaTransacoes. ProcessarNoWebService
 * makes sure a bearer token exists, loads the connection settings into the communicator and starts
 * ConsultarRastreamentoDeDda, which first creates a workspace when ChaveAutenticacao3 is empty.
 * Each response goes to PreencherDadosDaRespostaConsulta, which maps the slips, moves either the
 * page number or the window start, and calls the query again while more data is expected, so the
 * whole run is one recursive chain. The fields _paginaAtual, _dataInicial and _totalPaginado carry
 * that state from one request to the next. ObterEPreencherTokenSeNecessario points the
 * communicator at the token endpoint, so PreencherDadosParaComunicacao must run after it before
 * any API request.
 */
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Pagamento.DDAs.DdaOnlinePorApis.BancoSantander.DdaV10.Retornos;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using RestSharp;
using System;
using System.Linq;
using System.Security.Cryptography.X509Certificates;


namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.DdaOnlinePorApis.BancoSantander.DdaV10
{
    public class RetornoDdaOnlineSantanderV10 : BaseDdaOnline
    {
        private const string PropriedadeJsonRetornoConsulta = "JsonRetorno";
        /// <summary>
        /// A token error on a query is retried only while _tentativaRequisicao, which each query
        /// request raises, is below this value.
        /// </summary>
        private const int NrMaximaTentantivaRegistro = 2;
        #region Variaveis
        /// <summary>
        /// Start of the current due-date window; it begins at DdaOnline.DataInicial and is moved
        /// forward to the latest due date collected once the pages of a window are exhausted.
        /// </summary>
        private DateTime _dataInicial;

        private const int ValorZero = 0;

        private int _tentativaRequisicao = 0;
        /// <summary>
        /// Used as a flag: 1 when the last response filled a whole page of _limite items, 0
        /// otherwise, and 0 stops the request chain.
        /// </summary>
        private int _totalPaginado = 0;
        /// <summary>
        /// Next page number to request; 0 means the page parameter is left out of the route.
        /// </summary>
        private int _paginaAtual = 0;
        /// <summary>
        /// Page size sent as _limit and compared with the number of items returned to decide
        /// whether more pages may follow.
        /// </summary>
        private int _limite = 60;
     #endregion

        public RetornoDdaOnlineSantanderV10()
        {
            ComunicadorWebService = new DdaOnlineSantanderComunicadorV1();
            ProcessoOnlineApi = new DdaOnlineSantanderApiV1();
        }

        /// <summary>
        /// Only ConsultaRastreamentoDda is handled; any other process type throws before a token is
        /// requested.
        /// </summary>
        protected internal override object ProcessarNoWebService()
        {
            if (ProcessoWebService != Infra.Arquivos.ProcessamentoOnline.EnumTipoProcessoWebService.ConsultaRastreamentoDda)
                throw new Exception($"Erro: [{ProcessoWebService.GetDescription()}] não implementada para esse banco!");

            var validacaoDoToken = ObterEPreencherTokenSeNecessario();
            if (!string.IsNullOrEmpty(validacaoDoToken))
                throw new Exception($"Erro: [{validacaoDoToken}] ao obter o token para comunicação com o WebService!");

            // Page and window are reset on every run, since the fields keep their values from a
            // previous run on the same instance.
            _paginaAtual = 0;
            _dataInicial = DdaOnline.DataInicial;
            // Must follow the token step, which left the communicator's base URI on the token
            // endpoint; this puts it back on WsUriRegistro.
            PreencherDadosParaComunicacao();

            ConsultarRastreamentoDeDda();


            DdaOnline.NrUltimoRegistro = string.Empty;

            // Returns the same list that the recursive chain filled; slips whose bar code was
            // already in it are not added twice.
            return DdaOnline.DdaTransacoes;
        }

        /// <summary>
        /// Builds the GET route from the workspace id, the current window, titleSituation ALL and
        /// the page size, and adds the page number only when _paginaAtual is above 0; with
        /// _paginaAtual 2 the route ends in "&amp;_limit=60&amp;_pageNumber=2".
        /// </summary>
        private void ConsultarRastreamentoDeDda()
        {
            _tentativaRequisicao++;
            if (string.IsNullOrEmpty(DdaOnline.ChaveAutenticacao3))
            {
                // Creating the workspace may refresh the token and stores the new workspace id, so
                // the settings are copied into the communicator again before the query uses them.
                CriarWorkspace();
                PreencherDadosParaComunicacao();
            }

            var situacaoDoTitulo = "ALL";
            var limite = $"&_limit={_limite}";
            var paginado = _paginaAtual > 0 ? $"&_pageNumber={_paginaAtual}" : string.Empty;
            var rota = $"/{DdaOnline.ChaveAutenticacao3}/available_bank_slips?initialDueDate={_dataInicial:yyyy-MM-dd}&finalDueDate={DdaOnline.DataFinal:yyyy-MM-dd}&titleSituation={situacaoDoTitulo}{limite}{paginado}";

            // The response is handed on to PreencherDadosDaRespostaConsulta, which may call this
            // method again for the next page or window.
            var retorno = ComunicadorWebService.ExecutarRequisicao(Method.GET, null, rota);
            PreencherDadosDaRespostaConsulta(retorno);
        }
        private void CriarWorkspace()
        {
            var jsonRequest = ObterJsonCorpoWorkspace();

            PreencherDadosDaRespostaCredenciar(jsonRequest);
        }

        /// <summary>
        /// Posts the workspace body; on success the returned id becomes ChaveAutenticacao3. On an
        /// error flagged as a token error it renews the token and, if that works, posts again
        /// recursively and reloads the communicator settings; otherwise it builds a message from
        /// the error and throws.
        /// </summary>
        private void PreencherDadosDaRespostaCredenciar(object objCorpoCredenciar)
        {
            var erroComDescricao = string.Empty;
            var retorno = ComunicadorWebService.ExecutarRequisicao(Method.POST, objCorpoCredenciar);
            var retornoCredenciar = ConverteRetornoEmRespostaCredenciamento(retorno);

            switch (retornoCredenciar)
            {
                case RetornoSucessoSantanderWorkspaceDdaV10 respostaWorkspace:
                    DdaOnline.ChaveAutenticacao3 = respostaWorkspace.id;
                    break;
                case RetornoSantanderErroDdaV10 erro:

                    if (erro.ErroToken)
                    {
                        var erroRetornoToken = ObterEPreencherTokenSeNecessario();
                        if (string.IsNullOrEmpty(erroRetornoToken))
                        {
                            PreencherDadosDaRespostaCredenciar(objCorpoCredenciar);
                            PreencherDadosParaComunicacao();
                            return;
                        }
                    }

                    // With field errors each item becomes "code - message, campo: field", appended
                    // one after another with no separator; without them the text is the error
                    // code, " - " and the message.
                    if (erro._errors?.Any() ?? false)
                    {
                        erro._errors.ForEach(erroItem => { erroComDescricao += erroItem._code + " - " + erroItem._message + ", campo: " + erroItem._field; });
                    }
                    else
                    {
                        erroComDescricao += $"{erro._errorCode} - {erro._message}";
                    }

                    throw new Exception(erroComDescricao);
            }
        }

        /// <summary>
        /// Statuses 200 and 201 are read as the workspace success shape; every other status becomes
        /// an error object whose _errorCode is overwritten with the numeric status, so a 403 reads
        /// "403" whatever the body said.
        /// </summary>
        private object ConverteRetornoEmRespostaCredenciamento(object retorno)
        {
            var restResponse = (IRestResponse)retorno;
            const string propriedadeJson = "JsonRetorno";
            switch ((int)restResponse.StatusCode)
            {
                case 200:
                case 201:
                    {
                        // Removes surrounding quotes, literal "\n" sequences and all backslashes,
                        // so a body sent as a quoted, escaped JSON string becomes plain JSON
                        // before deserializing.
                        var retornoCredenciarDda = restResponse.Content.TrimStart('"').TrimEnd('"').Replace("\\n", "").Replace(@"\", "");
                        var retornorestResponse = JsonConvert.DeserializeObject<RetornoSucessoSantanderWorkspaceDdaV10>(retornoCredenciarDda);
                        var propertyInfo = retornorestResponse.GetType().GetProperty(propriedadeJson);
                        // The cleaned text is kept in JsonRetorno only when the deserialized type
                        // has a property with that name.
                        propertyInfo?.SetValue(retornorestResponse, retornoCredenciarDda);

                        return retornorestResponse;
                    }
                case 400:
                    {
                        var retornoErroCredenciar = ConverterRetornoErroCredenciamento(restResponse);
                        retornoErroCredenciar._errorCode = ((int)restResponse.StatusCode).ToString();

                        return retornoErroCredenciar;
                    }
                case 401:
                    {
                        var retornoErroCredenciar = ConverterRetornoErroCredenciamento(restResponse);
                        retornoErroCredenciar._errorCode = ((int)restResponse.StatusCode).ToString();

                        return retornoErroCredenciar;
                    }
                case 403:
                    {
                        var retornoErroCredenciar = ConverterRetornoErroCredenciamento(restResponse);
                        retornoErroCredenciar._errorCode = ((int)restResponse.StatusCode).ToString();

                        return retornoErroCredenciar;
                    }
                default:
                    {
                        var retornoErroCredenciar = ConverterRetornoErroCredenciamento(restResponse);
                        retornoErroCredenciar._errorCode = ((int)restResponse.StatusCode).ToString();

                        return retornoErroCredenciar;
                    }
            }
        }

        /// <summary>
        /// The workspace description is "W_DDA " followed by the payer's document without symbols.
        /// The agency keeps the part before '-' passed through MaxLength(4), and the account joins
        /// the part before '-' with the check digit through MaxLength(12): agency "1234-5" gives
        /// "1234", account "12345-6" with check digit "6" gives "123456".
        /// </summary>
        private SimpleJson.JsonObject ObterJsonCorpoWorkspace()
        {
            var conta = DdaOnline.ContaSacado;
            var descricaoCredenciamento = $"W_DDA {DdaOnline.Sacado.CnpjCpf.RemovaSimbolos()}";

            return new SimpleJson.JsonObject
            {
                {"type","PAYMENTS"}
                , {"description",descricaoCredenciamento }
                , {"bankSlipAvailableActive",true }
                , {"bankSlipPaymentsActive",true }
                , {"mainDebitAccount",new SimpleJson.JsonObject
                        {
                            {"branch",conta.NumeroDaAgencia?.Split('-')[0].MaxLength(4) }
                            ,{"number",(conta.NumeroDaConta?.Split('-')[0]+conta.DigitoVerificadorDaConta).MaxLength(12) }
                        }
                }
            };
        }

        /// <summary>
        /// Maps one page of slips, decides what to request next and, when the conditions at the end
        /// hold, calls ConsultarRastreamentoDeDda again. An empty page returns at once, which ends
        /// the chain.
        /// </summary>
        private void PreencherDadosDaRespostaConsulta(object retorno)
        {
            object retornoConvertido = ConverteRetornoEmRespostaConsultaOuAlteracao(retorno);
            string erroComDescricao = string.Empty;
            switch (retornoConvertido)
            {
                case RetornoSucessoSantanderApiDdaV10 conteudo:
                    if (!conteudo._content.Any())
                        return;
                    // The file name and date come from the run's original DataInicial, not from
                    // the moving window, so every page gets the same values.
                    var nomeDoArquivo = ObterNomeDoArquivo();
                    DdaOnline.NomeDoArquivo = nomeDoArquivo;
                    DdaOnline.DataDoArquivo = DdaOnline.DataInicial;
                    // The payer's document keeps only digits, loses leading zeros and is padded
                    // back to 14 digits for a CNPJ or 11 for a CPF before formatting:
                    // "0012345678901" as a CPF becomes "12345678901".
                    var inscricaoEmpresa = DdaOnline.Sacado.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cnpj ? DdaOnline.Sacado.CnpjCpf?.RemoverFormatacao().TrimStart('0').PadLeft(14, '0').ComoCnpj() : DdaOnline.Sacado.CnpjCpf?.RemoverFormatacao().TrimStart('0').PadLeft(11, '0').ComoCpf();

                    // If the response's page number is below its total pages the next page is
                    // requested, otherwise the window is finished: page 1 of 3 gives 2, page 3 of
                    // 3 gives 0.
                    _paginaAtual = conteudo._pageable._pageNumber < conteudo._pageable._totalPages ? conteudo._pageable._pageNumber + 1 : 0;
                    // A full page of 60 items sets the flag to 1, so more data may follow; 59
                    // items set it to 0, which stops the chain at the check below.
                    _totalPaginado = conteudo._content.Count < _limite ? ValorZero : 1;
                    conteudo._content.ForEach(t =>
                   {
                       // Slips already collected, from an earlier page or from an overlapping
                       // window, are skipped by bar code.
                       if (DdaOnline.DdaTransacoes.Exists(x => x.CodigoBarras == t.code))
                           return;

                       // Only a type of "J", in any case, is read as CNPJ; anything else,
                       // including null, is read as CPF.
                       var cedenteTipoDeInscricao = t.beneficiary.beneficiaryType?.ToUpper() == "J" ? EnumTipoDeInscricaoGenerico.Cnpj : EnumTipoDeInscricaoGenerico.Cpf;
                       // A missing or all-zero document gives an empty string; otherwise it is
                       // padded to 14 or 11 digits by type and formatted.
                       var cedenteNumeroDaInscricao = !string.IsNullOrEmpty(t.beneficiary.beneficiaryDocument?.TrimStart('0')) ? cedenteTipoDeInscricao == EnumTipoDeInscricaoGenerico.Cnpj ? t.beneficiary.beneficiaryDocument.TrimStart('0').PadLeft(14, '0').ComoCnpj() : t.beneficiary.beneficiaryDocument.TrimStart('0').PadLeft(11, '0').ComoCpf() : string.Empty;

                       var sacadorAvalistaTipoInscricao = t.finalBeneficiary.finalBeneficiaryType?.ToUpper() == "J" ? EnumTipoDeInscricaoGenerico.Cnpj : EnumTipoDeInscricaoGenerico.Cpf;
                       var sacadorAvalistaNumeroDaInscricao = !string.IsNullOrEmpty(t.finalBeneficiary.finalBeneficiaryDocument?.TrimStart('0')) ? sacadorAvalistaTipoInscricao == EnumTipoDeInscricaoGenerico.Cnpj ? t.finalBeneficiary.finalBeneficiaryDocument.TrimStart('0').PadLeft(14, '0').ComoCnpj() : t.finalBeneficiary.finalBeneficiaryDocument.TrimStart('0').PadLeft(11, '0').ComoCpf() : string.Empty;

                       // The first three characters of the bar code are used as the payee's bank
                       // code; a null code gives a null bank code.
                       var bancoCodigoCedente = t.code?.Substring(0, 3);

                       var transacaoDDA = new DdaTransacao
                       {
                           NomeDoArquivo = nomeDoArquivo,
                           DataDoArquivo = DdaOnline.DataInicial,
                           EmpresaInscricao = inscricaoEmpresa,
                           CedenteTipoInscricao = cedenteTipoDeInscricao.To<int>(),
                           CedenteNumeroInscricao = cedenteNumeroDaInscricao,
                           CedenteNome = t.beneficiary.beneficiaryName,
                           SacadorAvalistaTipoInscricao = sacadorAvalistaTipoInscricao.To<int>(),
                           SacadorAvalistaNumeroInscricao = sacadorAvalistaNumeroDaInscricao,
                           SacadorAvalistaNome = t.finalBeneficiary.finalBeneficiaryName,
                           CodigoBarras = t.code,
                           DataVencimento = t.dueDate.ConverteStringParaData("yyyy-MM-dd"),
                           DataLimiteProtesto = t.paymentLimitDate?.ConverteStringParaData("yyyy-MM-dd"),
                           ValorNominalTitulo = t.ValorNominal,
                           NumeroDocumento = t.payerDocumentNumber,
                           EmpresaConta = (IdentificacaoDaContaCorrente)DdaOnline.ContaSacado,
                           CedenteConta = new IdentificacaoDaContaCorrente { CodigoDoBanco = bancoCodigoCedente },
                       };

                       DdaOnline.DdaTransacoes.Add(transacaoDDA);
                   });

                    // Once the pages of the current window run out, the next query starts at the
                    // latest due date already collected, so later requests move the window forward;
                    // slips on that boundary date come back again and are skipped by the bar-code
                    // check. A window that cannot move forward ends the query.
                    var dataMaisRecente = DdaOnline.DdaTransacoes.Max(x => x.DataVencimento).To<DateTime>();
                    // If a full last page ends on a latest due date not after the window start,
                    // moving the window would repeat the same request, so the flag is cleared to
                    // stop.
                    if (_paginaAtual == ValorZero && dataMaisRecente <= _dataInicial)
                        _totalPaginado = ValorZero;
                    if (_paginaAtual == ValorZero)
                        _dataInicial = dataMaisRecente;
                    break;
                // A 401 on the query arrives here flagged as a token error. While the attempt
                // counter allows it, the token validity is cleared to force a new token, the
                // settings are reloaded and the query is repeated. If that is not possible, the
                // error text is built as for the workspace and thrown.
                case RetornoSantanderErroDdaV10 erro:

                    if (erro.ErroToken && _tentativaRequisicao < NrMaximaTentantivaRegistro)
                    {
                        // MinValue makes ObterEPreencherTokenSeNecessario ignore the cached token
                        // and ask for a new one.
                        DdaOnline.ValidadeToken = DateTime.MinValue;
                        var erroRetornoToken = ObterEPreencherTokenSeNecessario();
                        if (string.IsNullOrEmpty(erroRetornoToken))
                        {
                            PreencherDadosParaComunicacao();
                            ConsultarRastreamentoDeDda();
                            break;
                        }
                    }

                    if (erro._errors?.Any() ?? false)
                    {
                        erro._errors.ForEach(erroItem => { erroComDescricao += erroItem._code + " - " + erroItem._message + ", campo: " + erroItem._field; });
                    }
                    else
                    {
                        erroComDescricao += $"{erro._errorCode} - {erro._message}";
                    }

                    throw new Exception(erroComDescricao);
            }

            // Another request follows only when the last page was full and either the moved window
            // still starts on or before DataFinal or a next page is pending; a page of 60 items
            // with _paginaAtual 0 and a window start before DataFinal leads to a query over the
            // new window.
            var continuarConsultaDda = (_dataInicial <= DdaOnline.DataFinal || _paginaAtual > ValorZero) && _totalPaginado > ValorZero;
            if (continuarConsultaDda)
                ConsultarRastreamentoDeDda();
        }

        /// <summary>
        /// Fills the {BancoCodigo}, {Layout} and {VencimentoInicio} placeholders of the API's file
        /// name template, the last one as the run's DataInicial in yyyyMMdd.
        /// </summary>
        private string ObterNomeDoArquivo()
        {
            var nomeArquivo = DdaOnlineApi.TemplateNomeArquivo.Replace("{BancoCodigo}", DdaOnline.BancoCodigo);
            nomeArquivo = nomeArquivo.Replace("{Layout}", DdaOnlineApi.CodigoApi);
            nomeArquivo = nomeArquivo.Replace("{VencimentoInicio}", DdaOnline.DataInicial.ToString("yyyyMMdd"));

            return nomeArquivo;
        }
        /// <summary>
        /// Same status mapping as for the workspace, but errors go through
        /// ConverterRetornoErroConsulta and a 401 is marked ErroToken so the caller can renew the
        /// token and retry.
        /// </summary>
        private object ConverteRetornoEmRespostaConsultaOuAlteracao(object retorno)
        {
            var restResponse = (IRestResponse)retorno;
            const string propriedadeJson = "JsonRetorno";
            switch ((int)restResponse.StatusCode)
            {
                case 200:
                case 201:
                    {
                        var retornoCredenciarDda = restResponse.Content.TrimStart('"').TrimEnd('"').Replace("\\n", "").Replace(@"\", "");
                        var retornorestResponse = JsonConvert.DeserializeObject<RetornoSucessoSantanderApiDdaV10>(retornoCredenciarDda);
                        var propertyInfo = retornorestResponse.GetType().GetProperty(propriedadeJson);
                        propertyInfo?.SetValue(retornorestResponse, retornoCredenciarDda);

                        return retornorestResponse;
                    }
                case 400:
                    {
                        var retornoErroCredenciar = ConverterRetornoErroConsulta(restResponse);
                        retornoErroCredenciar._errorCode = ((int)restResponse.StatusCode).ToString();

                        return retornoErroCredenciar;
                    }
                case 401:
                    {
                        var retornoErroCredenciar = ConverterRetornoErroConsulta(restResponse);
                        retornoErroCredenciar._errorCode = ((int)restResponse.StatusCode).ToString();
                        retornoErroCredenciar.ErroToken = true;
                        return retornoErroCredenciar;
                    }
                case 403:
                    {
                        var retornoErroCredenciar = ConverterRetornoErroConsulta(restResponse);
                        retornoErroCredenciar._errorCode = ((int)restResponse.StatusCode).ToString();
                        return retornoErroCredenciar;
                    }
                default:
                    {
                        var retornoErroCredenciar = ConverterRetornoErroConsulta(restResponse);
                        retornoErroCredenciar._errorCode = ((int)restResponse.StatusCode).ToString();

                        return retornoErroCredenciar;
                    }
            }
        }

        /// <summary>
        /// Copies every connection value from DdaOnline into the communicator, including the API
        /// base URI, the workspace id in ChaveAutenticacao3 and NrUltimoRegistro as the identifier.
        /// </summary>
        private void PreencherDadosParaComunicacao()
        {
            ComunicadorWebService.Token = DdaOnline.Token;
            ComunicadorWebService.WsBaseUri = DdaOnline.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = DdaOnline.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = DdaOnline.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = DdaOnline.ChaveAutenticacao3;
            ComunicadorWebService.Identificador = DdaOnline.NrUltimoRegistro;
            ComunicadorWebService.Certificado = (X509Certificate2)DdaOnline.Certificado;
            ComunicadorWebService.TipoDeAmbiente = DdaOnline.TipoDeAmbiente;
            ComunicadorWebService.ParametrosApi = DdaOnline.ParametrosApi;
        }

        /// <summary>
        /// Clearing the token and its validity forces a new token request, so the test always
        /// reaches the token endpoint; it returns a success text with the token or the error text.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            DdaOnline.Token = string.Empty;
            DdaOnline.ValidadeToken = DateTime.MinValue;
            var validacaoDoToken = ObterEPreencherTokenSeNecessario();

            return string.IsNullOrEmpty(validacaoDoToken) ? $"Teste de comunicação realizado com sucesso! Token Gerado:[{DdaOnline.Token}]" : validacaoDoToken;

        }
        /// <summary>
        /// Returns null when a token is available or was obtained, or the error text otherwise, and
        /// callers test the result with IsNullOrEmpty. A cached token is reused while it is
        /// non-empty and its validity is still ahead of now.
        /// </summary>
        private string ObterEPreencherTokenSeNecessario()
        {
            if (!string.IsNullOrEmpty(DdaOnline.Token) && DdaOnline.ValidadeToken > DateTime.Now)
                return null;

            ComunicadorWebService.WsBaseUri = DdaOnline.WsUriToken;
            ComunicadorWebService.ChaveAutenticacao1 = DdaOnline.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = DdaOnline.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = DdaOnline.ChaveAutenticacao3;
            ComunicadorWebService.ParametrosApi = DdaOnline.ParametrosApi;
            ComunicadorWebService.Certificado = (X509Certificate2)DdaOnline.Certificado;

            var respostaToken = ComunicadorWebService.ObterToken();
            var tipoRetorno = respostaToken.GetType();
            // Any response from ObterToken that is not a TokenSantanderApiDda counts as an error,
            // and its ToString becomes the returned message.
            if (tipoRetorno != typeof(TokenSantanderApiDda))
            {
                return respostaToken.ToString();
            }
            else
            {
                var tokenConvertido = (TokenSantanderApiDda)respostaToken;
                // The token is stored with the "Bearer " prefix, and its validity is now plus
                // expires_in seconds, so 3600 gives one hour.
                DdaOnline.Token = $"Bearer {tokenConvertido.access_token}";
                DdaOnline.ValidadeToken = DateTime.Now.AddSeconds(tokenConvertido.expires_in);

                return null;
            }
        }
        /// <summary>
        /// The transactions are already on DdaOnline, so it is returned unchanged.
        /// </summary>
        protected override IDdaOnline ConverterRespostaRegistro(object respostaDoWebService)
        {
            return DdaOnline;
        }
        protected internal override object Credenciamento()
        {
            throw new Exception("API não possuir credecimento!");
        }

        /// <summary>
        /// A body left non-empty after cleaning is deserialized as it stands; an empty body takes
        /// its code from the HTTP status and its message from ErrorMessage.
        /// </summary>
        internal static RetornoSantanderErroDdaV10 ConverterRetornoErroCredenciamento(IRestResponse restResponse)
        {
            var retornornRestResponse = new RetornoSantanderErroDdaV10();
            var retornoCredenciarDda = restResponse.Content.TrimStart('"').TrimEnd('"').Replace("\\n", "").Replace(@"\", "");
            if (!string.IsNullOrEmpty(retornoCredenciarDda))
            {
                retornornRestResponse = JsonConvert.DeserializeObject<RetornoSantanderErroDdaV10>(retornoCredenciarDda);
            }
            else
            {
                retornornRestResponse._errorCode = restResponse.StatusCode.To<int>().ToString();
                retornornRestResponse._message = restResponse.ErrorMessage;
            }
            return retornornRestResponse;
        }

        /// <summary>
        /// Like ConverterRetornoErroCredenciamento, but a deserialized body with no code or message
        /// gets them from the HTTP status and from ErrorMessage, falling back to StatusDescription.
        /// </summary>
        internal static RetornoSantanderErroDdaV10 ConverterRetornoErroConsulta(IRestResponse restResponse)
        {
            var retornornRestResponse = new RetornoSantanderErroDdaV10();
            var retornoCredenciarDda = restResponse.Content.TrimStart('"').TrimEnd('"').Replace("\\n", "").Replace(@"\", "");
            if (!string.IsNullOrEmpty(retornoCredenciarDda))
            {
                retornornRestResponse = JsonConvert.DeserializeObject<RetornoSantanderErroDdaV10>(retornoCredenciarDda);
                if (string.IsNullOrEmpty(retornornRestResponse._errorCode)) retornornRestResponse._errorCode = restResponse.StatusCode.To<int>().ToString();
                if (string.IsNullOrEmpty(retornornRestResponse._message)) retornornRestResponse._message = restResponse.ErrorMessage ?? restResponse.StatusDescription;
            }
            else
            {
                retornornRestResponse._errorCode = restResponse.StatusCode.To<int>().ToString();
                retornornRestResponse._message = restResponse.ErrorMessage;
            }

            return retornornRestResponse;
        }
    }
}
