/*
 * Reads an OFX bank statement into ExtratoArquivo. The FileHelpers engine only sorts lines into
 * header lines and tag lines, and the conversion step then ignores those records. Instead it
 * rereads the local file through ImportOfx, which turns SGML-style OFX into well-formed XML, and
 * loads the result into an XmlDocument. From that document it collects the STMTTRN transactions,
 * the BANKACCTFROM account header and the DTSERVER date, settles the bank, file date, branch and
 * account, and adds one ExtratoTransacao per transaction. Bank-specific rules reshape the account
 * for some bank codes and take debit or credit from the amount's sign for some transaction types.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml;
using FileHelpers;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.PadraoOfx.Registros;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Tipos.Formatadoess;
using System.Globalization;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.PadraoOfx
{
    public class ExtratoPadraoOfxLeitorDeArquivo : ExtratoBaseLeitorDeArquivos
    {
        private readonly IConversor _conversor;
        
        private const int NumeroZero = 0;

        public ExtratoPadraoOfxLeitorDeArquivo()
        {
            _conversor = new Conversor();
            LayoutBancario = new ExtratoPadraoOfxLayout();
        }

        /// <summary>
        /// The records array is not used; everything comes from the file path already stored on
        /// ExtratoArquivo, and that same object is returned once filled.
        /// </summary>
        protected override ExtratoArquivo ConvertaListaDeRegistrosEmExtratoArquivo(object[] listaDeRegistrosDoArquivoDeExtrato)
        {
            PreencheListaDeExtrato(listaDeRegistrosDoArquivoDeExtrato);
            return ExtratoArquivo;
        }

        /// <summary>
        /// A null or empty value sets today's date. Only the first 8 characters are parsed, so of
        /// the three formats only yyyyMMdd can match, and a yyyyMMddHHmmss value is cut to its date
        /// part. A value shorter than 8 characters makes Substring throw, which becomes the generic
        /// date-format exception, and an unparseable 8-character value leaves DataDoArquivo
        /// unchanged.
        /// </summary>
        private void FormatarEPreencherDataArquivo(string dataArquivo)
        {
            try
            {
                if (string.IsNullOrEmpty(dataArquivo))
                {
                    ExtratoArquivo.DataDoArquivo = DateTime.Today;
                    return;
                }

                var formatoData = new string[] { "yyyyMMddHHmmss.fff", "yyyyMMdd", "yyyyMMddHHmmss" };                
                if (DateTime.TryParseExact(dataArquivo.ToString().Substring(0, 8), formatoData, CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime dataConvertida))
                    ExtratoArquivo.DataDoArquivo = dataConvertida;

            }
            catch
            {
                throw new Exception("Formato de data inválido");
            }
        }

        /// <summary>
        /// Fills branch and account only where BANKACCTFROM left them null, using the first ACCTID
        /// in the document split on '/'. For an empty header and ACCTID "1234/56789" the branch
        /// becomes "1234" and the account "56789"; without a '/', the whole value becomes the
        /// branch and the account is empty.
        /// </summary>
        private void VerificarEPreencherAgenciaEConta(TransacaoHeaderPadraoOfx headerTransacao, XmlElement root)
        {
            var contaAgenciaDaTranscao = root?.GetElementsByTagName("ACCTID")?.Item(NumeroZero)?.FirstChild.InnerText
                                                        .Split(new char[] { '/' });

            if (headerTransacao.Agencia is null)
                headerTransacao.Agencia = contaAgenciaDaTranscao?.Length > NumeroZero ?
                                           contaAgenciaDaTranscao[NumeroZero] : string.Empty;

            if (headerTransacao.Conta is null)
                headerTransacao.Conta = contaAgenciaDaTranscao?.Length > 1 ?
                                         contaAgenciaDaTranscao[1] : string.Empty;
        }

        /// <summary>
        /// Reshapes the header's BANKID, BRANCHID and ACCTID per bank; the rules run in sequence on
        /// the values left by the earlier ones, and any exception, such as Substring past a short
        /// account, is rethrown with its message wrapped.
        /// </summary>
        private (string agencia, string conta) VerificarBancoEFormatarContaEAgencia(TransacaoHeaderPadraoOfx headerTransacao)
        {
            string agencia;
            var conta = string.Empty;
            
            try
            {
                conta = headerTransacao.Conta;
                agencia = headerTransacao.Agencia;

                // Bank 341 (leading zeros ignored) packs branch, account and digit into ACCTID:
                // "12345678901" gives branch "1234" and account "56789-0". The account needs at
                // least 10 characters, otherwise Substring throws.
                if (headerTransacao.CodigoBanco?.TrimStart('0') == "341" && headerTransacao.Conta?.Length > 6)
                {
                    var contaTratada = headerTransacao.Conta?.Substring(4, 5) + "-" + headerTransacao.Conta?.Substring(9, 1);
                    agencia = headerTransacao.Conta?.Substring(0, 4);
                    conta = contaTratada;
                }
                
                // Compared without trimming, so "33" does not match "033". The first 4 characters
                // become the branch and the rest the account: "12340012345" gives "1234" and
                // "0012345".
                if (headerTransacao.CodigoBanco == "033" || headerTransacao.CodigoBanco == "748" 
                    || headerTransacao.CodigoBanco == "707" || headerTransacao.CodigoBanco == "422"
                    || headerTransacao.CodigoBanco == "745")
                {
                    var contaTratada = headerTransacao.Conta?.Substring(4);
                    agencia = headerTransacao.Conta?.Substring(0, 4);
                    conta = contaTratada;
                }

                // For banks 208 and 84 the last character of the account is dropped, so "123456"
                // becomes "12345"; an empty account makes Substring throw.
                if (headerTransacao.CodigoBanco?.TrimStart('0') == "208" || headerTransacao.CodigoBanco?.TrimStart('0') == "84")
                    conta = conta?.Substring(0, conta.Length - 1);
            }
            catch (Exception ex)
            {
                throw new Exception($"Erro a tentar formatar a agencia e conta [{ex.Message}]");
            }

            return (agencia, conta);
        }

        private void PreencherListaExtratoTransacao(List<TransacaoPadraoOfx> transacoes, string agencia, string conta)
        {
            foreach (TransacaoPadraoOfx item in transacoes)
            {
                // DTPOSTED is stripped of symbols, padded with leading zeros to at least 8
                // characters and cut to its first 8, which are read as yyyyMMdd; if the chain ends
                // in null the date is DateTime.MinValue.
                var dataLancamento = item.DataPostagem.RemovaSimbolos()?
                                                      .Trim()
                                                      .PadLeft(8, '0')
                                                      .Substring(NumeroZero, 8)
                                                      .ConverteStringParaData("yyyyMMdd") ?? DateTime.MinValue;

                // A missing amount becomes zero formatted with "n2" in the current culture; the
                // comma-to-dot replacement below lets both "0,00" and "0.00" parse.
                if (string.IsNullOrEmpty(item.ValorTranscao))
                    item.ValorTranscao = decimal.Zero.ToString("n2");

                // The amount is read as a plain decimal value, for example "-12.34" becomes -12.34
                // and "50.5" gives 50.5. The parse uses the invariant culture.
                var valorDoLancamento = decimal.Parse(item.ValorTranscao.SubstituaCaracteres(",", "."), NumberStyles.Number, CultureInfo.InvariantCulture);

                // The stored amount is always non-negative, so the sign lives on only in
                // ehValornegativo: -12.34 is stored as 12.34 with ehValornegativo true.
                bool ehValornegativo = valorDoLancamento < decimal.Zero;
                valorDoLancamento = (ehValornegativo ? valorDoLancamento * -1 : valorDoLancamento);

                // The type starts from the layout map and may then be replaced by the bank rules,
                // which read ExtratoArquivo.Banco, so the bank must be settled before this runs.
                var tipoDeLancamento = ObtertipoDeLancamento(item);
                // Stays false unless one of the overrides below applies, marking the type as taken
                // from the amount's sign.
                bool tipoOperacaoVemDoArquivo = false;

                PreencherTipoLancamentoParaBeldeLorSeNecessario(item,
                                                                     ExtratoArquivo.Banco,
                                                                     ehValornegativo,
                                                                     ref tipoDeLancamento,
                                                                     ref tipoOperacaoVemDoArquivo);


                PreencherTipoLancamentoParaBancoSantanderSeNessessario(item,
                                                                       ExtratoArquivo.Banco,
                                                                       ehValornegativo,
                                                                       ref tipoDeLancamento,
                                                                       ref tipoOperacaoVemDoArquivo);

                // TipoOcorrencia keeps the raw TRNTYPE, both dates come from DTPOSTED, Historico
                // from MEMO and Documento from CHECKNUM.
                var extratoTransacao = new ExtratoTransacao
                {
                    TipoOcorrencia = item.TipoDeLancamento,
                    DataLancamento = dataLancamento,
                    DataContabil = dataLancamento,
                    ValorLancamento = valorDoLancamento,
                    BancoOrigem = ExtratoArquivo.Banco,
                    TipoLancamento = tipoDeLancamento,
                    Banco = ExtratoArquivo.Banco,
                    Agencia = agencia,
                    Conta = conta,
                    Historico = item.Oberservacao,
                    Inscricao = string.Empty,
                    TipoOperacaoVemDoArquivo = tipoOperacaoVemDoArquivo,
                    Documento = item.CheckNum
                };

                ExtratoArquivo.ListaExtratoTransacao.Add(extratoTransacao);
                // Set on every iteration, so the initial balance is zero whenever at least one
                // transaction exists.
                ExtratoArquivo.SaldoInicial = decimal.Zero;
            }
        }

        /// <summary>
        /// Order matters: Banco is settled before transactions are built because the overrides
        /// compare against it, and null branch and account are filled from ACCTID before the
        /// per-bank formatting.
        /// </summary>
        private void PreencheListaDeExtrato(object[] listaDeRegistrosDoArquivoDeExtrato)
        {
            char chrZero = '0';
            var document = new XmlDocument();
            // With no resolver, external resources referenced by the document are not fetched.
            document.XmlResolver = null;

            var conteudoOfx = ImportOfx.LerConteudoOFX(ExtratoArquivo.NomeLocalDoArquivo);
            document.LoadXml(conteudoOfx);
            
            System.Xml.XmlElement root = document.DocumentElement;

            var transacoes = new List<TransacaoPadraoOfx>();
            XmlNodeList transacoesNodeList = root.GetElementsByTagName("STMTTRN");

            foreach (XmlNode node in transacoesNodeList)
            {
                TransacaoPadraoOfx item = _conversor.ConverteXmlParaObjeto<TransacaoPadraoOfx>(node.OuterXml);

                // A transaction is dropped only when date, type and amount are all missing; one
                // lacking just some of them is kept.
                if (item.DataPostagem is null &&
                    item.TipoDeLancamento is null &&
                    item.ValorTranscao is null)
                    continue;

                transacoes.Add(item);
            }

            // Without BANKACCTFROM the header keeps null fields, which sends branch and account to
            // the ACCTID fallback.
            var headerTransacao = new TransacaoHeaderPadraoOfx();
            if (root.GetElementsByTagName("BANKACCTFROM").Count > 0)
            {
                headerTransacao = _conversor.ConverteXmlParaObjeto<TransacaoHeaderPadraoOfx>(
                                             root.GetElementsByTagName("BANKACCTFROM").Item(0)?.OuterXml);
            }

            // Leading zeros are trimmed; a missing DTSERVER gives null, which later becomes
            // today's date.
            var dataArquivo = root.GetElementsByTagName("DTSERVER").Item(0)?.InnerText.TrimStart(chrZero);
            // BANKID is normalized to 3 digits, so "0341" becomes "341" and "1" becomes "001". An
            // empty or all-zero BANKID keeps the current Banco, and if that is empty too, the
            // contract bank is used.
            var bancoDoHeaderDoArquivo = string.IsNullOrEmpty(headerTransacao?.CodigoBanco?.TrimStart(chrZero)) ?
                                         ExtratoArquivo.Banco : headerTransacao?.CodigoBanco?.TrimStart(chrZero).PadLeft(3, chrZero);

            ExtratoArquivo.NomeArquivo = Path.GetFileName(ExtratoArquivo.NomeArquivo);
            ExtratoArquivo.Banco = !string.IsNullOrEmpty(bancoDoHeaderDoArquivo?.Trim()) ?
                                    bancoDoHeaderDoArquivo?.Trim() : ExtratoArquivo.BancoDoContrato;

            FormatarEPreencherDataArquivo(dataArquivo);
            VerificarEPreencherAgenciaEConta(headerTransacao, root);

            var agenciaEConta = VerificarBancoEFormatarContaEAgencia(headerTransacao);
            PreencherListaExtratoTransacao(transacoes, agenciaEConta.agencia, agenciaEConta.conta);
        }

        /// <summary>
        /// For TRNTYPE exactly "OTHER" on bank "033", a negative amount becomes a debit and zero or
        /// positive a credit, and the entry is marked as typed from the file.
        /// </summary>
        private void PreencherTipoLancamentoParaBancoSantanderSeNessessario(TransacaoPadraoOfx lancamento,
                                                            string codigoBanco, bool ehValornegativo,
                                                            ref int tipoLancamento,
                                                            ref bool tipoOperacaoVemDoArquivo)
        {
            var ehBancoSantanderOtherNegativoOuPositivo = lancamento.TipoDeLancamento == "OTHER" && codigoBanco == "033";

            if (!ehBancoSantanderOtherNegativoOuPositivo) return;

            tipoLancamento = ehValornegativo ? ExtratoTipoDebitoCreditoEnum.Debito.To<int>() :
                                               ExtratoTipoDebitoCreditoEnum.Credito.To<int>();

            tipoOperacaoVemDoArquivo = true;
        }

        /// <summary>
        /// Compared with the normalized 3-digit bank, so only "001" matches; a zero amount counts
        /// as a credit.
        /// </summary>
        private void PreencherTipoLancamentoParaBeldeLorSeNecessario(TransacaoPadraoOfx lancamento,
                                                            string codigoBanco, bool ehValornegativo,
                                                            ref int tipoLancamento,
                                                            ref bool tipoOperacaoVemDoArquivo)
        {
            // BeldeLor XFER entries take debit or credit from the amount's sign instead of
            // the fixed debit.
            var ehBancoBeldeLorOtherNegativoOuPositivo = lancamento.TipoDeLancamento == "XFER" && codigoBanco == "001";

            if (!ehBancoBeldeLorOtherNegativoOuPositivo) return;

            tipoLancamento = ehValornegativo ? ExtratoTipoDebitoCreditoEnum.Debito.To<int>() :
                                               ExtratoTipoDebitoCreditoEnum.Credito.To<int>();

            tipoOperacaoVemDoArquivo = true;
        }

        /// <summary>
        /// A null or blank TRNTYPE gives NaoInformado. Otherwise each call builds the map from a
        /// new layout instance and looks up the raw TRNTYPE by exact, case-sensitive key.
        /// </summary>
        private int ObtertipoDeLancamento(TransacaoPadraoOfx lancamento)
        {
            var tipoLancamentoOfx = lancamento.TipoDeLancamento?.Trim();

            if (string.IsNullOrEmpty(tipoLancamentoOfx))
                return ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>();

            Dictionary<string, int> dicionarioTipoLancamento = new ExtratoPadraoOfxLayout().ObterSituacaoDasCategorias();

            var tipoLancamento = dicionarioTipoLancamento?.FirstOrDefault(c => c.Key == lancamento.TipoDeLancamento)
                                                          .Value ??
                                                            ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>();

            return tipoLancamento;
        }        

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            var engine = new MultiRecordEngine(
                new RecordTypeSelector(RecordSelector),
                typeof(HeaderPadraoOfx),
                typeof(TagsPadraoOfx)
             );
            return engine;
        }

        /// <summary>
        /// Header lines are checked first, then lines with angle brackets; a line with neither
        /// '&lt;' nor '&gt;' gets a null type.
        /// </summary>
        private Type RecordSelector(MultiRecordEngine engine, string recordString)
        {
            if (ValidaSerForHeader(recordString, out Type type1))
                return type1;

            if (!ValidaTags(recordString, out Type type2))                
                throw new Exception("Layout não identificado ou não suportado pelo sistema");
            
            return type2;
        }

        /// <summary>
        /// A line is a header only when it equals an entry of IndentificacaoHeader.Cabecalhos
        /// exactly, blank lines included.
        /// </summary>
        private bool ValidaSerForHeader(string recordString, out Type type1)
        {
            if (SeForHeaderDoArquivo(recordString) || (recordString == "\n" && recordString.Length < decimal.Zero))
            {
                type1 = typeof(HeaderPadraoOfx);
                return true;
            }

            type1 = null;
            return false;
        }

        bool SeForHeaderDoArquivo(string recordString) => IndentificacaoHeader.Cabecalhos.Contains(recordString);

        private bool ValidaTags(string recordString, out Type type2)
        {
            if (SeForTags(recordString))
            {
                type2 = typeof(TagsPadraoOfx);
                return true;
            }
            else if (IgnoraLinhaSeNaoForTag(recordString))
            {
                type2 = null;
                return true;
            }

            type2 = null;
            return false;
        }

        bool SeForTags(string recordString) => recordString.Contains("<") || recordString.Contains(">");

        private bool IgnoraLinhaSeNaoForTag(string recordString) => !recordString.Contains("<") && !recordString.Contains(">");

        protected override IEnumerable CrieListaDeRegistros()
        {
            return new List<object>();
        }
    }

    /// <summary>
    /// Turns an OFX file into an XML string: it picks the encoding, keeps the text from the first
    /// '&lt;' and drops processing instructions. When the result does not already load as XML, it
    /// closes the SGML-style tags.
    /// </summary>
    public static class ImportOfx
    {
        public static string LerConteudoOFX(string caminhoArquivo)
        {
            // This first read, with the system default encoding, only looks for the CHARSET:1252
            // header; the file is then read again with the chosen encoding.
            var conteudoBruto = File.ReadAllText(caminhoArquivo, System.Text.Encoding.Default);     
            var encoding = ObterEncodingOfx(conteudoBruto);

            var conteudo = File.ReadAllText(caminhoArquivo, encoding);
            var xmlMaisProximo = ExtrairBlocoXml(conteudo);

            if (JaEhXmlValido(xmlMaisProximo)) return xmlMaisProximo;
            return ConverterSgmlParaXml(xmlMaisProximo);
        }

        /// <summary>
        /// Everything before the first '&lt;', such as the OFXHEADER lines, is dropped, and each
        /// &lt;?...?&gt; instruction with no '?' inside is removed; a file with no '&lt;' throws
        /// InvalidOperationException.
        /// </summary>
        private static string ExtrairBlocoXml(string conteudo)
        {
            var indiceInicioXml = conteudo.IndexOf('<');
            if (indiceInicioXml < 0)
                throw new InvalidOperationException("Arquivo OFX não contém bloco XML.");

            var blocoXml = conteudo.Substring(indiceInicioXml);
            blocoXml = System.Text.RegularExpressions.Regex.Replace(blocoXml, @"<\?[^?]*\?>", string.Empty);
            return blocoXml.Trim();
        }

        /// <summary>
        /// Only an XmlException means the text is not XML yet; any other exception propagates.
        /// </summary>
        private static bool JaEhXmlValido(string conteudo)
        {
            try
            {
                var xml = new System.Xml.XmlDocument();
                xml.XmlResolver = null;
                xml.LoadXml(conteudo);
                return true;
            }
            catch (System.Xml.XmlException)
            {
                return false;
            }
        }

        /// <summary>
        /// Splits the text into tags and text runs, each trimmed and paired with the next token
        /// (null after the last). A stack holds open tags: a value closes the innermost tag when a
        /// tag follows it, and whatever is left open is closed at the end.
        /// "&lt;STMTTRN&gt;&lt;TRNTYPE&gt;DEBIT&lt;TRNAMT&gt;-10.00&lt;/STMTTRN&gt;" becomes
        /// "&lt;STMTTRN&gt;&lt;TRNTYPE&gt;DEBIT&lt;/TRNTYPE&gt;&lt;TRNAMT&gt;-10.00&lt;/TRNAMT&gt;&lt;/STMTTRN&gt;".
        /// </summary>
        private static string ConverterSgmlParaXml(string sgml)
        {
            var resultado = new System.Text.StringBuilder();
            var pilha = new System.Collections.Generic.Stack<string>();
            var contadorInicioPilha = 0;

            var correspondencias = System.Text.RegularExpressions.Regex.Matches(sgml, "</?[^>]+>|[^<]+");
            var tokens = correspondencias.Cast<System.Text.RegularExpressions.Match>()
                                         .Select(correspondencia => correspondencia.Value.Trim())
                                         .ToList();

            foreach (var (atual, proximo) in tokens.Zip(tokens.Skip(1).Append(null), (atual, proximo) => (atual, proximo)))
            {
                // Whitespace-only runs, such as line breaks between tags, trim to empty and are
                // skipped.
                if (string.IsNullOrWhiteSpace(atual))
                    continue;

                ProcessarToken(atual, proximo, resultado, pilha);
            }

            // contadorInicioPilha is 0, so every tag still open is closed, innermost first.
            while (pilha.Count > contadorInicioPilha)
                resultado.Append("</" + pilha.Pop() + ">");

            var convertido = resultado.ToString();
            return convertido;
        }

        private static void ProcessarToken(string token, string proximo, System.Text.StringBuilder resultado,
                                                    System.Collections.Generic.Stack<string> pilha)
        {
            if (token.StartsWith("</"))
                FecharTag(token, resultado, pilha);
            else if (token.StartsWith("<"))
                AbrirTag(token, resultado, pilha);
            else
                AdicionarValor(token, proximo, resultado, pilha);
        }

        /// <summary>
        /// An end tag is written only when it names the innermost open tag, otherwise it is
        /// dropped: in "&lt;TRNAMT&gt;-10.00&lt;/TRNAMT&gt;" the value already closed TRNAMT, so
        /// the explicit end tag is not written twice.
        /// </summary>
        private static void FecharTag(string token, System.Text.StringBuilder resultado,
                                                        System.Collections.Generic.Stack<string> pilha)
        {
            var nomeTag = token.Substring(2, token.Length - 3);
            if (pilha.Count <= 0 || pilha.Peek() != nomeTag)
                return;

            pilha.Pop();
            resultado.Append(token);
        }

        /// <summary>
        /// The name is everything between '&lt;' and '&gt;'; the tag itself is written unchanged.
        /// </summary>
        private static void AbrirTag(string token, System.Text.StringBuilder resultado,
                                                            System.Collections.Generic.Stack<string> pilha)
        {
            var nomeTag = token.Substring(1, token.Length - 2);
            pilha.Push(nomeTag);
            resultado.Append(token);
        }

        /// <summary>
        /// The value is escaped for XML, so "A&amp;B" becomes "A&amp;amp;B"; with no open tag left,
        /// nothing is closed.
        /// </summary>
        private static void AdicionarValor(string valor, string proximo, System.Text.StringBuilder resultado,
                          System.Collections.Generic.Stack<string> pilha)
        {
            resultado.Append(System.Security.SecurityElement.Escape(valor));

            var ehUltimaTagPendente = pilha.Count > 0;
            var proximoEhInicioDeTag = proximo != null && proximo.StartsWith("<");

            if (ehUltimaTagPendente && proximoEhInicioDeTag)
                resultado.Append("</" + pilha.Pop() + ">");
        }

        /// <summary>
        /// Code page 1252 needs the code-pages provider registered before GetEncoding(1252) works
        /// on .NET Core and later; any other file is read as UTF-8.
        /// </summary>
        private static System.Text.Encoding ObterEncodingOfx(string conteudoBruto)
        {
            if (conteudoBruto.Contains("CHARSET:1252"))
            {
                System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);
                return System.Text.Encoding.GetEncoding(1252);
            }

            return System.Text.Encoding.UTF8;
        }
    }
}
