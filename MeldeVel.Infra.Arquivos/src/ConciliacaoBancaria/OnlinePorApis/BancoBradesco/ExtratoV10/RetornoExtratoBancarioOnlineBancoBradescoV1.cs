/*
 * Fetches statement entries from the Bradesco statement API for each configured account and
 * converts them into ExtratoTransacao records. ProcessarNoWebService first makes sure a valid
 * token exists, either cached or newly requested, and then copies the connection settings to the
 * communicator. It then sends one GET per account with the agency, the account and a ddMMyyyy date
 * range, sorts each HTTP response into a success or error object, and maps the entries. The token
 * step must come first, because it points the communicator's WsBaseUri at the token URI and
 * PreencherDadosParaComunicacao points it back at the registration URI. The shared
 * ExtratoBancarioOnline object holds the token, the raw JSON bodies and the file name, while
 * ExtratoTransacoes collects the entries of all accounts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoBradesco.ExtratoV10.Retorno;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using RestSharp;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoBradesco.ExtratoV10
{
    public class RetornoExtratoBancarioOnlineBancoBradescoV1 : BaseExtratoBancarioOnline
    {
        /// <summary>
        /// This lookup table is loaded once in the constructor. ObterTipoOcorrencia uses it to map
        /// a trimmed entry code plus a debit or credit direction to a category code.
        /// </summary>
        private List<LancamentoExtratoBradesco> _lancamentosExtratoBradesco;

        public RetornoExtratoBancarioOnlineBancoBradescoV1()
        {
            ComunicadorWebService = new ExtratoBancarioOnlineBancoBradescoComunicadorV1();
            ExtratoBancarioOnlineApi = new ExtratoBancarioOnlineBancoBradescoApiV1();
            _lancamentosExtratoBradesco = new LancamentoExtratoBradesco().ObterLancamentos();
        }

        protected internal override object ProcessarNoWebService()
        {
            // Only ConsultarExtratoBancario is handled. Any other process throws, and the message
            // names the process description and the bank code.
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.ConsultarExtratoBancario:
                    // A token failure raises an error with the token message, without calling the
                    // statement endpoint.
                    string mensagemErroToken = this.ObterEPreencherTokenSeNecessario();
                    if (!string.IsNullOrEmpty(mensagemErroToken))
                        throw new Exception(mensagemErroToken);

                    // The list is reset on each query so it holds only this run's bodies.
                    // ConverteRetornoEmResposta appends every 200 or 201 body to it.
                    ExtratoBancarioOnline.JsonsRetorno = new List<string>();
                    // This has to run after the token step. That step left WsBaseUri on the token
                    // URI, and this call restores WsUriRegistro and copies the new or cached Token
                    // onto the communicator.
                    PreencherDadosParaComunicacao();
                    ConsultarExtrato();
                    return ExtratoTransacoes;

                default:
                    throw new Exception("Processo [" + ProcessoWebService.GetDescription() + "] não implementado para o banco [" + ExtratoBancarioOnlineApi.BancoCodigo + "]!");
            }
        }

        private void ConsultarExtrato()
        {
            // The time part is dropped with .Date, and the day, month and four-digit year are
            // joined with no separators, as the query string expects.
            string dataInicial = this.ExtratoBancarioOnline.DataInicial.Date.ConverteDataParaString("ddMMyyyy");
            string dataFinal = this.ExtratoBancarioOnline.DataFinal.Date.ConverteDataParaString("ddMMyyyy");

            // An empty account list throws before any request is made.
            if (!ExtratoBancarioOnline.ContasApi.Any())
                throw new Exception("Nenhum uma conta bancária configurada para a consulta na API");

            foreach (var contaApi in ExtratoBancarioOnline.ContasApi)
            {
                string agencia = ObterAgencia(contaApi);
                string conta = ObterConta(contaApi);

                // The account type is always tipo=cc. The same date range is sent for every
                // account.
                string parametroExtrato = $"agencia={agencia}&conta={conta}&tipo=cc&dataInicio={dataInicial}&dataFim={dataFinal}";

                // A failure response for any account throws inside
                // PreencherDadosDaRespostaConsulta and stops the loop. Transactions already added
                // for earlier accounts stay in ExtratoTransacoes.
                object retorno = this.ComunicadorWebService.ExecutarRequisicao(Method.GET, null, parametroExtrato);

                this.PreencherDadosDaRespostaConsulta(retorno, contaApi);
            }
        }

        private string ObterAgencia(ContasApi contaApi)
        {
            // In the Teste environment a fixed agency is sent whatever the configured account
            // holds. Otherwise the part before the first hyphen is sent, so "0987-6" becomes
            // "0987".
            return ExtratoBancarioOnline.TipoDeAmbiente == EnumTipoAmbienteProcessoApi.Teste ? "1234" : contaApi.Agencia.Split('-')[0];
        }

        private string ObterConta(ContasApi contaApi)
        {
            // The account keeps the part before the first hyphen with its leading zeros removed,
            // so "0012345-6" becomes "12345". An account made only of zeros, such as "000-1",
            // becomes an empty string. In Teste a fixed value is used.
            return ExtratoBancarioOnline.TipoDeAmbiente == EnumTipoAmbienteProcessoApi.Teste ? "1234567" : contaApi.Conta.Split('-')[0].TrimStart('0');
        }

        private void PreencherDadosDaRespostaConsulta(object retorno, ContasApi contaApi)
        {
            // The result is either a RetornoSucessoBancoBradescoExtratoV1 or a
            // RetornoErroBancoBradescoExtratoV1, depending on the HTTP status.
            object retornoExtratoLancamentos = this.ConverteRetornoEmResposta(retorno);

            switch (retornoExtratoLancamentos)
            {
                case RetornoSucessoBancoBradescoExtratoV1 retornoSucesso:
                    {
                        // The day entries and the latest entries are read only when
                        // listaLancamentos exists. Both lists are appended to the same
                        // ExtratoTransacoes.
                        if (retornoSucesso.extratoUltimosLancamentos?.listaLancamentos != null)
                        {
                            // For each entry, the date is parsed as dd/MM/yyyy, the document is
                            // cut to 50 characters and the value is parsed as a decimal. Inscricao
                            // comes from the branch CPF/CNPJ with symbols and spaces removed, and
                            // TipoOperacaoVemDoArquivo marks the direction as taken from the bank
                            // data.
                            retornoSucesso.extratoUltimosLancamentos.listaLancamentos?.lancamentosDia?.ForEach(extrato =>
                            {
                                var transacao = new ExtratoTransacao
                                {
                                    Banco = ExtratoBancarioOnline.BancoCodigo,
                                    Agencia = contaApi.Agencia,
                                    Conta = contaApi.Conta,
                                    DataLancamento = extrato.dataLancamento.ConverteStringParaData("dd/MM/yyyy"),
                                    Documento = extrato.numeroDocumento.MaxLength(50),
                                    ValorLancamento = extrato.valorLancamento.To<decimal>(),
                                    Historico = extrato.descritivoLancamentoCompleto,
                                    Ocorrencia = extrato.descritivoLancamentoCompleto,
                                    TipoLancamento = this.ObterTipoLancamento(extrato.sinalLancamento),
                                    TipoOcorrencia = this.ObterTipoOcorrencia(extrato),
                                    Inscricao = contaApi.CpfCnpjDaFilial.RemovaSimbolos().NoSpaces(),
                                    TipoOperacaoVemDoArquivo = true
                                };
                                // The accounting date is always the same as the entry date.
                                transacao.DataContabil = transacao.DataLancamento;
                                ExtratoTransacoes.Add(transacao);
                            });

                            // This uses the same mapping as the day entries, applied to the
                            // latest-entries list.
                            retornoSucesso.extratoUltimosLancamentos.listaLancamentos.ultimosLancamentos?.ForEach(extrato =>
                            {
                                var transacao = new ExtratoTransacao
                                {
                                    Banco = ExtratoBancarioOnline.BancoCodigo,
                                    Agencia = contaApi.Agencia,
                                    Conta = contaApi.Conta,
                                    DataLancamento = extrato.dataLancamento.ConverteStringParaData("dd/MM/yyyy"),
                                    Documento = extrato.numeroDocumento.MaxLength(50),
                                    ValorLancamento = extrato.valorLancamento.To<decimal>(),
                                    Historico = extrato.descritivoLancamentoCompleto,
                                    Ocorrencia = extrato.descritivoLancamentoCompleto,
                                    TipoLancamento = this.ObterTipoLancamento(extrato.sinalLancamento),
                                    TipoOcorrencia = this.ObterTipoOcorrencia(extrato),
                                    Inscricao = contaApi.CpfCnpjDaFilial.RemovaSimbolos().NoSpaces(),
                                    TipoOperacaoVemDoArquivo = true
                                };
                                transacao.DataContabil = transacao.DataLancamento;
                                ExtratoTransacoes.Add(transacao);
                            });
                        }

                        // Entries from the period statement are mapped in the same way as the
                        // latest entries.
                        if (retornoSucesso.extratoPorPeriodo != null && retornoSucesso.extratoPorPeriodo.lstLancamentoMensal != null)
                        {
                            retornoSucesso.extratoPorPeriodo.lstLancamentoMensal?.ForEach(extrato =>
                            {
                                // An entry is skipped when its code is empty or only zeros after
                                // trimming. "000" becomes "" and is skipped, while "0123" becomes
                                // "123" and is kept.
                                if (!string.IsNullOrEmpty(extrato.codigoLancamento.TrimStart('0')))
                                {
                                    var transacao = new ExtratoTransacao
                                    {
                                        Banco = ExtratoBancarioOnline.BancoCodigo,
                                        Agencia = contaApi.Agencia,
                                        Conta = contaApi.Conta,
                                        DataLancamento = extrato.dataLancamento.ConverteStringParaData("dd/MM/yyyy"),
                                        Documento = extrato.numeroDocumento.MaxLength(50),
                                        ValorLancamento = extrato.valorLancamento.To<decimal>(),
                                        Historico = extrato.descritivoLancamentoCompleto,
                                        Ocorrencia = extrato.descritivoLancamentoCompleto,
                                        TipoLancamento = this.ObterTipoLancamento(extrato.sinalLancamento),
                                        TipoOcorrencia = this.ObterTipoOcorrencia(extrato),
                                        Inscricao = contaApi.CpfCnpjDaFilial.RemovaSimbolos().NoSpaces(),
                                        TipoOperacaoVemDoArquivo = true
                                    };
                                    transacao.DataContabil = transacao.DataLancamento;
                                    ExtratoTransacoes.Add(transacao);
                                }
                            });
                        }

                        // This runs after every successful account response. It always uses the
                        // first account and DataInicial, so repeated calls produce the same name
                        // and date.
                        this.PreencherNomeEDataDoArquivo();
                        break;
                    }

                // The message is built as "code - description", with null parts replaced by empty
                // text. A null codigoErro with descricao "X" gives " - X".
                case RetornoErroBancoBradescoExtratoV1 retornoErro:
                    string erroParaException = (retornoErro.codigoErro ?? string.Empty) + " - " + (retornoErro.descricao ?? string.Empty);
                    throw new Exception(erroParaException);
            }
        }

        /// <summary>
        /// A null or empty sign gives NaoInformado, "-" gives Debito, and any other sign gives
        /// Credito, each converted to its int value.
        /// </summary>
        private int ObterTipoLancamento(string extratoIndicadorTipoLancamento)
        {
            if (string.IsNullOrEmpty(extratoIndicadorTipoLancamento))
                return ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>();
            else
                return extratoIndicadorTipoLancamento.Equals("-") ? ExtratoTipoDebitoCreditoEnum.Debito.To<int>() : ExtratoTipoDebitoCreditoEnum.Credito.To<int>();
        }

        /// <summary>
        /// The direction is worked out the same way as in ObterTipoLancamento. With code "0045" and
        /// sign "-", the method looks for the first table entry with code "45" and the Debito
        /// direction. If nothing matches, or the match has a blank category, it falls back to
        /// "000".
        /// </summary>
        private string ObterTipoOcorrencia(Lancamento extrato)
        {
            string tipoOcorrencia = "000";

            int situacao;
            if (string.IsNullOrEmpty(extrato.sinalLancamento))
                situacao = ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>();
            else
                situacao = extrato.sinalLancamento.Equals("-") ? ExtratoTipoDebitoCreditoEnum.Debito.To<int>() : ExtratoTipoDebitoCreditoEnum.Credito.To<int>();

            LancamentoExtratoBradesco lancto = _lancamentosExtratoBradesco.Where(x => 
                x.CodigoLancamento == extrato.codigoLancamento.TrimStart('0') && 
                x.Situacao == situacao).FirstOrDefault();

            if (lancto == null || string.IsNullOrWhiteSpace(lancto.CodigoCategoria))
            {
                return tipoOcorrencia;
            }

            return lancto.CodigoCategoria;
        }

        private void PreencherNomeEDataDoArquivo()
        {
            // Each interpolated "{{X}}" produces the literal placeholder "{X}" in the template.
            // {BancoCodigo} is replaced with the bank code, {Layout} with CodigoApi and
            // {DataOperacao} with DataInicial as yyyyMMdd.
            string nomeArquivoMascara = ExtratoBancarioOnlineApi.TemplateNomeArquivo.Replace($"{{BancoCodigo}}", ExtratoBancarioOnlineApi.BancoCodigo);
            nomeArquivoMascara = nomeArquivoMascara.Replace($"{{Layout}}", ExtratoBancarioOnlineApi.CodigoApi);
            nomeArquivoMascara = nomeArquivoMascara.Replace("{DataOperacao}", this.ExtratoBancarioOnline.DataInicial.ToString("yyyyMMdd"));

            // With no accounts, {Agencia} and {Conta} are replaced with empty text.
            var conta = ExtratoBancarioOnline.ContasApi.FirstOrDefault();

            nomeArquivoMascara = nomeArquivoMascara.Replace($"{{Agencia}}", conta?.Agencia ?? string.Empty);
            nomeArquivoMascara = nomeArquivoMascara.Replace($"{{Conta}}", conta?.Conta ?? string.Empty);
            this.ExtratoBancarioOnline.PreencherNomeDoArquivo(nomeArquivoMascara);
            this.ExtratoBancarioOnline.PreecherDataDoArquivo(this.ExtratoBancarioOnline.DataInicial);
        }

        private object ConverteRetornoEmResposta(object retorno)
        {
            // This assumes the communicator returns an IRestResponse. Any other type throws
            // InvalidCastException.
            IRestResponse response = (IRestResponse)retorno;

            // Only 200 and 201 are deserialized as success. Every other status, listed or not,
            // goes through ConverterRespostaErro.
            switch ((int)response.StatusCode)
            {
                case (int)HttpStatusCode.OK:
                case (int)HttpStatusCode.Created:
                    var retornoSucesso = JsonConvert.DeserializeObject<RetornoSucessoBancoBradescoExtratoV1>(response.Content);
                    // The body is recorded only after it deserializes, so a body that fails to
                    // parse throws and is not kept.
                    this.ExtratoBancarioOnline.JsonsRetorno.Add(response.Content);
                    return retornoSucesso;

                case (int)HttpStatusCode.BadRequest:
                case (int)HttpStatusCode.Unauthorized:
                case (int)HttpStatusCode.Forbidden:
                case (int)HttpStatusCode.InternalServerError:
                default:
                    var erroGeral = ConverterRespostaErro(response);
                    return erroGeral;
            }
        }

        private void PreencherDadosParaComunicacao()
        {
            // The values are copied from the shared object on every query. The Certificado cast
            // throws InvalidCastException if the stored object is not an X509Certificate2.
            this.ComunicadorWebService.WsBaseUri = this.ExtratoBancarioOnline.WsUriRegistro;
            this.ComunicadorWebService.ChaveAutenticacao1 = this.ExtratoBancarioOnline.ChaveAutenticacao1;
            this.ComunicadorWebService.ChaveAutenticacao2 = this.ExtratoBancarioOnline.ChaveAutenticacao2;
            this.ComunicadorWebService.ChaveAutenticacao3 = this.ExtratoBancarioOnline.ChaveAutenticacao3;
            this.ComunicadorWebService.TipoDeAmbiente = this.ExtratoBancarioOnline.TipoDeAmbiente;
            this.ComunicadorWebService.Token = this.ExtratoBancarioOnline.Token;
            this.ComunicadorWebService.ParametrosApi = this.ExtratoBancarioOnline.ParametrosApi;
            this.ComunicadorWebService.Certificado = (System.Security.Cryptography.X509Certificates.X509Certificate2)this.ExtratoBancarioOnline.Certificado;
        }

        /// <summary>
        /// Clearing the token and setting its expiry to DateTime.MinValue forces
        /// ObterEPreencherTokenSeNecessario to request a new token instead of reusing the cached
        /// one. The method returns either a success text with the token or the error text.
        /// </summary>
        protected override object TestarComunicacaoComunicacao()
        {
            this.ExtratoBancarioOnline.Token = string.Empty;
            this.ExtratoBancarioOnline.ValidadeToken = DateTime.MinValue;
            string mensagemErroToken = this.ObterEPreencherTokenSeNecessario();

            return string.IsNullOrEmpty(mensagemErroToken) ? $"Teste de comunicação realizado com sucesso! Token Gerado:[{this.ExtratoBancarioOnline.Token}]" : $"Erro: [{mensagemErroToken}]";
        }

        private string ObterEPreencherTokenSeNecessario()
        {
            // A cached token is reused while it is non-empty and its expiry, in local time, is
            // still in the future. In that case null means there was no error.
            if (!string.IsNullOrEmpty(this.ExtratoBancarioOnline.Token) && this.ExtratoBancarioOnline.ValidadeToken > DateTime.Now)
                return null;

            // The token request uses the token URI and only the first two authentication keys.
            // PreencherDadosParaComunicacao must therefore run afterwards to set up the statement
            // call.
            this.ComunicadorWebService.WsBaseUri = this.ExtratoBancarioOnline.WsUriToken;
            this.ComunicadorWebService.ChaveAutenticacao1 = this.ExtratoBancarioOnline.ChaveAutenticacao1;
            this.ComunicadorWebService.ChaveAutenticacao2 = this.ExtratoBancarioOnline.ChaveAutenticacao2;
            this.ComunicadorWebService.Certificado = (System.Security.Cryptography.X509Certificates.X509Certificate2)this.ExtratoBancarioOnline.Certificado;
            this.ComunicadorWebService.TipoDeAmbiente = this.ExtratoBancarioOnline.TipoDeAmbiente;
            var retornoToken = this.ComunicadorWebService.ObterToken(null);
            var tipoRetorno = retornoToken.GetType();
            // Any result that is not a TokenBancoBradescoExtratoV1 is cast to the token-error
            // shape. A result of some third type would throw InvalidCastException here.
            if (tipoRetorno != typeof(TokenBancoBradescoExtratoV1))
            {
                var retornoErro = (ErroTokenBancoBradescoExtratoApiV1)retornoToken;
                var msgRetorno = retornoErro.code + " - " + retornoErro.message;
                return msgRetorno;
            }
            else
            {
                var retornoSucesso = (TokenBancoBradescoExtratoV1)retornoToken;
                // The token is stored ready to use as an authorization value, so token_type
                // "Bearer" with access_token "abc" gives "Bearer abc". With expires_in 3600, the
                // token is reused for one hour from now.
                this.ExtratoBancarioOnline.Token = (retornoSucesso.token_type + " " + retornoSucesso.access_token);
                this.ExtratoBancarioOnline.ValidadeToken = DateTime.Now.AddSeconds(retornoSucesso.expires_in);
            }

            return null;
        }

        /// <summary>
        /// The response argument is ignored and the shared object is returned unchanged.
        /// </summary>
        protected override IExtratoBancarioOnline ConverterRespostaRegistro(object respostaDoWebService)
        {
            return this.ExtratoBancarioOnline;
        }

        /// <summary>
        /// Processo não aceito pela API.
        /// </summary>
        protected internal override object Credenciamento()
        {
            throw new Exception("API não possuir credecimento!");
        }

        /// <summary>
        /// When the body is empty, an empty error object with null fields is returned. The
        /// exception message then becomes " - ", as happens for a 500 with no body. When the body
        /// is not empty, it is deserialized into the same shape.
        /// </summary>
        internal static RetornoErroBancoBradescoExtratoV1 ConverterRespostaErro(IRestResponse restResponse)
        {
            var retornoErro = new RetornoErroBancoBradescoExtratoV1();
            if (!string.IsNullOrEmpty(restResponse.Content))
                retornoErro = JsonConvert.DeserializeObject<RetornoErroBancoBradescoExtratoV1>(restResponse.Content);

            return retornoErro;
        }
    }
}
