/*
 * Fetches bank statements from the Itaú API for every configured account and turns each returned
 * event into an ExtratoTransacao. The flow is ProcessarNoWebService, then ConsultarExtrato, then a
 * page loop per account. Each page request first secures a token, then points the shared
 * communicator at the statement endpoint. A 401 answer is retried once with a fresh token. Each OK
 * body is stored raw and deserialized. One ComunicadorWebService instance is reconfigured in turn
 * for the token URI and the statement URI, so token acquisition must come before the statement
 * settings are applied. The token and its expiry live on ExtratoBancarioOnline and are reused
 * across pages and accounts.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoItau.ExtratoV10.Retorno;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using Newtonsoft.Json;
using RestSharp;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis.BancoItau.ExtratoV10
{
    /// <summary>
    /// Processa a consulta de extrato da API Itaú Unibanco.
    /// </summary>
    public class RetornoExtratoBancarioOnlineBancoItauV1 : BaseExtratoBancarioOnline
    {
        private const string TipoDeConta = "current_account";
        private const string FormatoDeData = "yyyy-MM-dd";
        /// <summary>
        /// Sent as page_size on every request, so the page count returned by the API depends on it.
        /// </summary>
        private const int TamanhoDaPagina = 100;
        /// <summary>
        /// Subtracted from expires_in so a token is renewed before it actually lapses. For example,
        /// 300 seconds gives 270 seconds of use, and 20 seconds clamps to 0, so the token counts as
        /// expired at once.
        /// </summary>
        private const int SegundosDeMargemDoToken = 30;
        private const string OperacaoDebito = "D";
        private const string OperacaoCredito = "C";
        private const string IspbNaoInformado = "00000000";
        /// <summary>
        /// These limits are passed to MaxLength for the matching ExtratoTransacao fields.
        /// </summary>
        private const int TamanhoMaximoDocumento = 50;
        private const int TamanhoMaximoNumeroLancamento = 20;
        private const int TamanhoMaximoHistorico = 240;
        private const int TamanhoMaximoComplementoDocumento = 150;
        private const int TamanhoMaximoTextoInformacaoComplementar = 120;
        private const int TamanhoMaximoBancoOrigem = 10;
        private const int TamanhoMaximoAgenciaOrigem = 10;
        private const int TamanhoMaximoContaOrigem = 20;

        public RetornoExtratoBancarioOnlineBancoItauV1()
        {
            // The communicator handles both the token and statement calls; the API object supplies
            // the bank code, API code and file name template.
            ComunicadorWebService = new ExtratoBancarioOnlineBancoItauComunicadorV1();
            ExtratoBancarioOnlineApi = new ExtratoBancarioOnlineBancoItauApiV1();
        }

        protected internal override object ProcessarNoWebService()
        {
            // Only the statement query is supported; any other process throws with its description
            // and the bank code.
            switch (ProcessoWebService)
            {
                case EnumTipoProcessoWebService.ConsultarExtratoBancario:
                    ConsultarExtrato();
                    // Returns the transactions list that the page loop filled for all accounts.
                    return ExtratoTransacoes;
            }

            throw new Exception("Processo [" + ProcessoWebService.GetDescription() + "] não implementado para o banco [" + ExtratoBancarioOnlineApi.BancoCodigo + "]!");
        }

        private void ConsultarExtrato()
        {
            // At least one account is required, since the loop below would otherwise fetch nothing
            // and the file name would lack an agency and account.
            if (ExtratoBancarioOnline.ContasApi == null || !ExtratoBancarioOnline.ContasApi.Any())
                throw new Exception("Nenhuma conta bancária configurada para a consulta na API");

            // Reset for each query so ConverterResposta can append every successful page body in
            // request order; without it, the Add there needs an existing list.
            ExtratoBancarioOnline.JsonsRetorno = new List<string>();

            // ExtratoTransacoes is not cleared here, so the transactions of all accounts end up in
            // one list.
            foreach (var contaApi in ExtratoBancarioOnline.ContasApi)
                ConsultarTodasAsPaginas(contaApi);

            PreencherNomeEDataDoArquivo();
        }

        private void ConsultarTodasAsPaginas(ContasApi contaApi)
        {
            var contaFormatada = ContaFormatadaBancoItauExtratoV1.Criar(contaApi.Agencia, contaApi.Conta);
            var paginaAtual = 1;
            // Starting at 1 guarantees the first page is requested before the real total is known.
            // For example, total_pages 3 requests pages 1, 2 and 3, while a missing pagination
            // block or a total of 0 ends the loop after page 1.
            var totalDePaginas = 1;

            while (paginaAtual <= totalDePaginas)
            {
                var retorno = ConsultarPagina(contaFormatada, paginaAtual);
                AdicionarTransacoes(retorno, contaApi);
                totalDePaginas = retorno.Paginacao?.TotalDePaginas ?? 0;
                paginaAtual++;
            }
        }

        private RetornoSucessoBancoItauExtratoV1 ConsultarPagina(ContaFormatadaBancoItauExtratoV1 contaFormatada, int pagina)
        {
            var resposta = ExecutarConsultaDaPagina(contaFormatada, pagina);
            // Any status other than 401 goes straight to conversion, which throws for anything but
            // 200.
            if (resposta.StatusCode != HttpStatusCode.Unauthorized)
                return ConverterResposta(resposta);

            // Clearing the token forces ObterTokenValido to fetch a new one on the retry. A second
            // 401 is not retried and ends in ConverterResposta's exception.
            InvalidarToken();
            return ConverterResposta(ExecutarConsultaDaPagina(contaFormatada, pagina));
        }

        private IRestResponse ExecutarConsultaDaPagina(ContaFormatadaBancoItauExtratoV1 contaFormatada, int pagina)
        {
            // Order matters: fetching a token repoints the communicator at the token URI, so
            // PreencherDadosParaComunicacao must run afterwards to restore the statement URI and
            // pass the new token.
            ObterTokenValido();
            PreencherDadosParaComunicacao();

            // The query uses only the date part of the start and end dates, formatted as
            // yyyy-MM-dd, and requests current-account entries for the given page.
            var metodo = $"{contaFormatada}?type={TipoDeConta}" +
                         $"&start_date={ExtratoBancarioOnline.DataInicial.Date.ConverteDataParaString(FormatoDeData)}" +
                         $"&end_date={ExtratoBancarioOnline.DataFinal.Date.ConverteDataParaString(FormatoDeData)}" +
                         $"&page={pagina}&page_size={TamanhoDaPagina}";

            return (IRestResponse)((IProcessoOnlineComunicador)ComunicadorWebService).ExecutarRequisicao(Method.GET, null, metodo);
        }

        private RetornoSucessoBancoItauExtratoV1 ConverterResposta(IRestResponse resposta)
        {
            // The message carries the numeric status and the body, falling back to the transport
            // error message when there is no body.
            if (resposta.StatusCode != HttpStatusCode.OK)
                throw new Exception($"Erro na consulta de extrato do Itaú [{resposta.StatusCode.To<int>()} - {resposta.Content ?? resposta.ErrorMessage}]");

            // The raw body is stored before deserializing, so JsonsRetorno keeps each OK page even
            // if mapping it fails afterwards.
            ExtratoBancarioOnline.JsonsRetorno.Add(resposta.Content);
            return JsonConvert.DeserializeObject<RetornoSucessoBancoItauExtratoV1>(resposta.Content);
        }

        private void AdicionarTransacoes(RetornoSucessoBancoItauExtratoV1 retorno, ContasApi contaApi)
        {
            // A null data list or event list counts as empty, and events with no amount are
            // skipped. The Select is lazy and runs when AddRange enumerates it.
            var transacoes = (retorno.Dados ?? new List<DadosDoExtratoItau>())
                .SelectMany(dados => dados.Eventos ?? new List<EventoDoExtratoItau>())
                .Where(evento => evento.Valor != null)
                .Select(evento => CriarTransacao(evento, contaApi));

            ExtratoTransacoes.AddRange(transacoes);
        }

        private ExtratoTransacao CriarTransacao(EventoDoExtratoItau evento, ContasApi contaApi)
        {
            // Requires the event's date block and accounting date. That one value fills both the
            // posting date and the accounting date.
            var dataContabil = evento.Data.Contabil.ConverteStringParaData(FormatoDeData);
            var tipoLancamento = ObterTipoLancamento(evento.Operacao);
            // A missing counterpart becomes an empty object, so the origin fields below resolve to
            // empty strings instead of failing.
            var contraparte = evento.Contraparte ?? new ContraparteDoEventoItau();
            return new ExtratoTransacao
            {
                Banco = ExtratoBancarioOnline.BancoCodigo,
                Agencia = contaApi.Agencia,
                Conta = contaApi.Conta,
                DataLancamento = dataContabil,
                DataContabil = dataContabil,
                ValorLancamento = Math.Abs(evento.Valor.Valor),
                Documento = ObterDocumento(evento).MaxLength(TamanhoMaximoDocumento),
                NumeroLancamento = ObterNumeroLancamento(evento).MaxLength(TamanhoMaximoNumeroLancamento),
                Historico = ObterHistorico(evento.Descricao).MaxLength(TamanhoMaximoHistorico),
                Ocorrencia = ObterHistorico(evento.Descricao).MaxLength(TamanhoMaximoHistorico),
                TipoLancamento = tipoLancamento,
                TipoOcorrencia = ObterCategoriaDoLancamento(evento, tipoLancamento),
                TipoOperacaoVemDoArquivo = true,
                Inscricao = contaApi.CpfCnpjDaFilial.RemovaSimbolos().NoSpaces(),
                BancoOrigem = ObterBancoOrigem(contraparte.Ispb).MaxLength(TamanhoMaximoBancoOrigem),
                AgenciaOrigem = (contraparte.Agencia ?? string.Empty).MaxLength(TamanhoMaximoAgenciaOrigem),
                ContaOrigem = (contraparte.Conta + contraparte.Digito).MaxLength(TamanhoMaximoContaOrigem),
                ComplementoDocumento = (contraparte.Nome ?? string.Empty).MaxLength(TamanhoMaximoComplementoDocumento),
                TextoInformacaoComplementar = ObterTextoDaContraparte(contraparte).MaxLength(TamanhoMaximoTextoInformacaoComplementar)
            };
        }

        /// <summary>
        /// Matching ignores case, so "d" maps to Debito and "c" to Credito; anything else,
        /// including null, maps to NaoInformado.
        /// </summary>
        private static int ObterTipoLancamento(string operacao)
        {
            if (OperacaoDebito.Equals(operacao, StringComparison.OrdinalIgnoreCase))
                return ExtratoTipoDebitoCreditoEnum.Debito.To<int>();

            if (OperacaoCredito.Equals(operacao, StringComparison.OrdinalIgnoreCase))
                return ExtratoTipoDebitoCreditoEnum.Credito.To<int>();

            return ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>();
        }

        /// <summary>
        /// Uses the trimmed description code. Without one, it falls back to the numeric debit or
        /// credit type as text, for example "1" if that enum value is 1.
        /// </summary>
        private static string ObterCategoriaDoLancamento(EventoDoExtratoItau evento, int tipoLancamento)
        {
            if (!string.IsNullOrWhiteSpace(evento.Descricao?.Codigo))
                return evento.Descricao.Codigo.Trim();

            return tipoLancamento.ToString();
        }

        /// <summary>
        /// Order of precedence: origin identifier, then event id, then event code, then an empty
        /// string. Blank identifiers are skipped like null ones.
        /// </summary>
        private static string ObterDocumento(EventoDoExtratoItau evento)
        {
            if (!string.IsNullOrWhiteSpace(evento.Origem?.Identificador))
                return evento.Origem.Identificador;

            if (!string.IsNullOrWhiteSpace(evento.Identificador))
                return evento.Identificador;

            return evento.Codigo ?? string.Empty;
        }

        /// <summary>
        /// Unlike the occurrence category, the description code is returned untrimmed here.
        /// </summary>
        private static string ObterNumeroLancamento(EventoDoExtratoItau evento)
        {
            if (!string.IsNullOrWhiteSpace(evento.Descricao?.Codigo))
                return evento.Descricao.Codigo;

            return evento.Codigo ?? string.Empty;
        }

        /// <summary>
        /// Prefers the complete text and falls back to the abbreviated one. A null description
        /// yields an empty string.
        /// </summary>
        private static string ObterHistorico(DescricaoDoEventoItau descricao)
        {
            if (!string.IsNullOrWhiteSpace(descricao?.Completa))
                return descricao.Completa;

            return descricao?.Abreviada ?? string.Empty;
        }

        private static string ObterBancoOrigem(string ispb)
        {
            // An unknown ISPB also yields an empty string through the null-conditional lookup
            // below, so the transaction is still built.
            if (string.IsNullOrWhiteSpace(ispb) || ispb == IspbNaoInformado)
                return string.Empty;

            // A API retorna ISPB. O Extrato interno usa BancoOrigem como código bancário.
            return BancoIspb.ObterPorIspb(ispb)?.Codigo ?? string.Empty;
        }

        private static string ObterTextoDaContraparte(ContraparteDoEventoItau contraparte)
        {
            // Blank parts are dropped and the rest trimmed, so name "N" and document "D" give "N -
            // D", a single part stands alone, and neither gives "".
            var textos = new[] { contraparte.Nome, contraparte.Documento }
                .Where(parte => !string.IsNullOrWhiteSpace(parte))
                .Select(parte => parte.Trim());

            return string.Join(" - ", textos);
        }

        private void PreencherNomeEDataDoArquivo()
        {
            // Only the first account feeds the name, even when several accounts were queried.
            var contaApi = ExtratoBancarioOnline.ContasApi?.FirstOrDefault();
            var nome = ExtratoBancarioOnlineApi.TemplateNomeArquivo
                .Replace("{BancoCodigo}", ExtratoBancarioOnlineApi.BancoCodigo)
                .Replace("{Layout}", ExtratoBancarioOnlineApi.CodigoApi)
                .Replace("{DataOperacao}", ExtratoBancarioOnline.DataInicial.ToString("yyyyMMdd"))
                .Replace("{Agencia}", contaApi?.Agencia ?? string.Empty)
                .Replace("{Conta}", contaApi?.Conta ?? string.Empty);

            ExtratoBancarioOnline.PreencherNomeDoArquivo(nome);
            // The file date is the query's start date, matching the {DataOperacao} placeholder.
            ExtratoBancarioOnline.PreecherDataDoArquivo(ExtratoBancarioOnline.DataInicial);
        }

        /// <summary>
        /// Runs before every page request because token acquisition overwrites the base URI and
        /// credentials on the same communicator.
        /// </summary>
        private void PreencherDadosParaComunicacao()
        {
            ComunicadorWebService.WsBaseUri = ExtratoBancarioOnline.WsUriRegistro;
            ComunicadorWebService.ChaveAutenticacao1 = ExtratoBancarioOnline.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = ExtratoBancarioOnline.ChaveAutenticacao2;
            ComunicadorWebService.ChaveAutenticacao3 = ExtratoBancarioOnline.ChaveAutenticacao3;
            ComunicadorWebService.TipoDeAmbiente = ExtratoBancarioOnline.TipoDeAmbiente;
            ComunicadorWebService.Token = ExtratoBancarioOnline.Token;
            ComunicadorWebService.ParametrosApi = ExtratoBancarioOnline.ParametrosApi;
            ComunicadorWebService.Certificado = ObterCertificado();
        }

        private void ObterTokenValido()
        {
            var erroNoToken = ObterEPreencherTokenSeNecessario();
            // Turns the token routine's error text into an exception that aborts the whole query.
            if (!string.IsNullOrEmpty(erroNoToken))
                throw new Exception(erroNoToken);
        }

        private void InvalidarToken()
        {
            ExtratoBancarioOnline.Token = string.Empty;
            // MinValue makes the expiry check fail, so the next token check always requests a new
            // token.
            ExtratoBancarioOnline.ValidadeToken = DateTime.MinValue;
        }

        protected override object TestarComunicacaoComunicacao()
        {
            // Invalidating first makes the test always call the token endpoint instead of reusing
            // a cached token.
            InvalidarToken();

            var mensagemDeErro = ObterEPreencherTokenSeNecessario();
            return string.IsNullOrEmpty(mensagemDeErro)
                ? "Teste de comunicação realizado com sucesso! Token Gerado:[" + ExtratoBancarioOnline.Token + "]"
                : "Erro: [" + mensagemDeErro + "]";
        }

        // Retorno null indica sucesso; string indica erro para ser mostrado ao chamador.
        private string ObterEPreencherTokenSeNecessario()
        {
            // A cached token is reused only while it is non-empty and its margin-adjusted expiry
            // is still in the future.
            if (!string.IsNullOrEmpty(ExtratoBancarioOnline.Token) && ExtratoBancarioOnline.ValidadeToken > DateTime.Now)
                return null;

            // Only the first two authentication keys are set for the token call; the statement
            // call later also sets the third.
            ComunicadorWebService.WsBaseUri = ExtratoBancarioOnline.WsUriToken;
            ComunicadorWebService.ChaveAutenticacao1 = ExtratoBancarioOnline.ChaveAutenticacao1;
            ComunicadorWebService.ChaveAutenticacao2 = ExtratoBancarioOnline.ChaveAutenticacao2;
            ComunicadorWebService.TipoDeAmbiente = ExtratoBancarioOnline.TipoDeAmbiente;
            ComunicadorWebService.Certificado = ObterCertificado();

            var respostaToken = ((IProcessoOnlineComunicador)ComunicadorWebService).ObterToken(null);
            // Any result other than a token object is taken as an error and reported through its
            // ToString text.
            if (!(respostaToken is TokenBancoItauExtratoV1 token))
                return respostaToken.ToString();

            ExtratoBancarioOnline.Token = token.TokenDeAcesso;
            // The expiry is clamped at zero seconds from now, so a token whose lifetime is shorter
            // than the margin is already treated as expired.
            ExtratoBancarioOnline.ValidadeToken = DateTime.Now.AddSeconds(Math.Max(token.SegundosParaExpirar - SegundosDeMargemDoToken, 0));
            return null;
        }

        private System.Security.Cryptography.X509Certificates.X509Certificate2 ObterCertificado()
        {
            // The simulation environment sends no client certificate.
            if (ExtratoBancarioOnline.TipoDeAmbiente == EnumTipoAmbienteProcessoApi.Simulacao)
                return null;

            // Outside simulation, the configured certificate must be an X509Certificate2, or the
            // call fails before any request is made.
            if (!(ExtratoBancarioOnline.Certificado is System.Security.Cryptography.X509Certificates.X509Certificate2 certificado))
                throw new Exception("Certificado digital (.pfx) não configurado para a API de extrato do Itaú.");

            return certificado;
        }

        protected override IExtratoBancarioOnline ConverterRespostaRegistro(object respostaDoWebService)
        {
            // The web service response is ignored; the current statement object is returned as it
            // stands.
            return ExtratoBancarioOnline;
        }

        protected internal override object Credenciamento()
        {
            // Every call throws, because this API has no enrollment step.
            throw new Exception("API não possui credenciamento!");
        }
    }
}
