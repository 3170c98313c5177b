/*
 * Matches VAN file names against a return-file template and reads dates out of those names. A
 * template mixes literal text with {Banco}, {Agencia}, {Conta}, {Date:format}, {SeqFile:Nn} and
 * {SeqRem:Nn}. FiltrarArquivosPorTemplate expands the bank variables into every spelling of bank,
 * agency and account, and turns each name into an anchored regex predicate that also checks
 * captured dates against the period. It keeps the files that satisfy any predicate.
 * ValidarTemplate checks braces and variable syntax, and ObterDataDoArquivo scans digit runs for a
 * timestamp in a period.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.VansOnlinePorApi
{
    public class ServicoDeNomeArquivoVan
    {
        /// <summary>
        /// Captures tipo and formato of date and sequence variables only; by the time
        /// CompilarPadrao uses it, the bank variables are already replaced.
        /// </summary>
        private static readonly Regex VariavelDoTemplate = new Regex(
            @"\{(?<tipo>Date|SeqFile|SeqRem):(?<formato>[^}]*)\}",
            RegexOptions.Compiled | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
        private static readonly Regex QualquerVariavel = new Regex(
            @"\{(?<nome>[^{}]*)\}",
            RegexOptions.Compiled | RegexOptions.CultureInvariant);
        /// <summary>
        /// A .RET or .REM segment followed by another dot or the end, so 'X.RET' and 'X.RET.zip'
        /// match but 'X.RETORNO' does not.
        /// </summary>
        private static readonly Regex TipoDoArquivo = new Regex(
            @"\.(?:RET|REM)(?=\.|$)",
            RegexOptions.Compiled | RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
        /// <summary>
        /// Each run of eight or more digits not preceded by a digit; the greedy quantifier takes
        /// the whole run.
        /// </summary>
        private static readonly Regex DataNumericaDoArquivo = new Regex(
            @"(?<!\d)(?<data>\d{8,})",
            RegexOptions.Compiled | RegexOptions.CultureInvariant);
        /// <summary>
        /// Tried in this order: longest first, and year-first before day-first at each length, so
        /// an ambiguous run takes the first reading that parses and lies in the period.
        /// </summary>
        private static readonly string[] FormatosDeDataDoArquivo =
        {
            "yyyyMMddHHmmssfff",
            "ddMMyyyyHHmmssfff",
            "yyyyMMddHHmmss",
            "ddMMyyyyHHmmss",
            "yyyyMMddHHmm",
            "ddMMyyyyHHmm",
            "yyyyMMdd",
            "ddMMyyyy"
        };
        private const string MensagemTemplateInvalido = "O nome do template não está no padrão esperado. Verifique as chaves e as variáveis informadas.";
        private const int Zero = 0;
        private const int Um = 1;
        private static readonly Func<string, string>[] FormasDoBanco =
        {
            BancoComZeros,
            BancoSemZeros
        };
        private static readonly Func<string, string>[] FormasDaAgenciaEDaConta =
        {
            ComDigito,
            ComDigitoSemZeros,
            SemDigito,
            SemDigitoSemZeros
        };

        /// <summary>
        /// A null arquivosDisponiveis counts as empty; no match throws instead of returning an
        /// empty list.
        /// </summary>
        public List<T> FiltrarArquivosPorTemplate<T>(IEnumerable<T> arquivosDisponiveis, Func<T, string> obterNomeDoArquivo, ArquivoVan arquivoVan, IIntegracaoVanOnline integracaoVanOnline)
        {
            var padroes = CompilarPadroesDeBusca(arquivoVan, integracaoVanOnline);
            var correspondentes = (arquivosDisponiveis ?? Enumerable.Empty<T>())
                .Where(arquivo => CorrespondeAAlgumPadrao(obterNomeDoArquivo(arquivo), padroes, integracaoVanOnline.DataInicial, integracaoVanOnline.DataFinal))
                .ToList();
            return correspondentes.Any() ? correspondentes : throw new Exception("Nenhum arquivo disponivel para o Banco");
        }

        /// <summary>
        /// Fills one spelling: the bank before '-', the agency without its check digit, and the
        /// account with its digit kept. Date and sequence variables stay in place.
        /// </summary>
        public string AplicarVariaveisBancarias(string template, string banco, string agencia, string conta)
        {
            ValidarTemplate(template);
            return SubstituirVariaveisBancarias(
                template,
                BancoComZeros(banco),
                SemDigito(agencia),
                ComDigito(conta));
        }

        /// <summary>
        /// A blank template gets its own message. Unbalanced or nested braces, and variables such
        /// as {} or {Filial}, throw the shared template message.
        /// </summary>
        public void ValidarTemplate(string template)
        {
            if (string.IsNullOrWhiteSpace(template)) throw new Exception("Informe o template do nome do arquivo de retorno.");
            ValidarChaves(template);
            foreach (Match variavel in QualquerVariavel.Matches(template)) ValidarVariavel(variavel.Groups["nome"].Value);
        }

        /// <summary>
        /// Returns the first timestamp that parses and falls within the inclusive day range, or
        /// null. For example, a 14-digit run skips both 17-character formats and then tries
        /// yyyyMMddHHmmss on all 14 digits. A 10-digit run can only be read as yyyyMMdd or ddMMyyyy
        /// on its first eight digits.
        /// </summary>
        public DateTime? ObterDataDoArquivo(string nomeArquivo, DateTime dataInicial, DateTime dataFinal)
        {
            if (string.IsNullOrWhiteSpace(nomeArquivo)) return null;

            foreach (Match numero in DataNumericaDoArquivo.Matches(nomeArquivo))
            {
                var numeroDoTimestamp = numero.Groups["data"].Value;
                foreach (var formato in FormatosDeDataDoArquivo)
                {
                    if (numeroDoTimestamp.Length < formato.Length) continue;
                    if (DateTime.TryParseExact(numeroDoTimestamp.Substring(Zero, formato.Length), formato, CultureInfo.InvariantCulture, DateTimeStyles.None, out var data) && EstaNoPeriodo(data, dataInicial, dataFinal)) return data;
                }
            }

            return null;
        }

        private static List<Func<string, DateTime, DateTime, bool>> CompilarPadroesDeBusca(ArquivoVan arquivoVan, IIntegracaoVanOnline integracaoVanOnline)
        {
            return NomesEsperados(arquivoVan, integracaoVanOnline)
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .SelectMany(CompilarPadroes)
                .ToList();
        }

        /// <summary>
        /// Uses the integration's account list when it has entries, each paired with
        /// arquivoVan.Banco; otherwise falls back to the agency and account on arquivoVan.
        /// </summary>
        private static IEnumerable<string> NomesEsperados(ArquivoVan arquivoVan, IIntegracaoVanOnline integracaoVanOnline)
        {
            var template = arquivoVan.TemplateNomeArquivoRetorno.Trim();
            var contas = integracaoVanOnline.Contas;
            if (contas != null && contas.Any())
                return contas.SelectMany(conta => NomesEsperados(template, arquivoVan.Banco, conta.NumeroDaAgencia, conta.NumeroDaConta));
            return NomesEsperados(template, arquivoVan.Banco, arquivoVan.Agencia, arquivoVan.ContaBancaria);
        }

        /// <summary>
        /// The same agency/account form is applied to both values, giving 2 × 4 = 8 names per
        /// account; bank '001-9', for example, yields '001' and '1'. Repeated spellings are removed
        /// later by the case-insensitive Distinct.
        /// </summary>
        private static IEnumerable<string> NomesEsperados(string template, string banco, string agencia, string conta) =>
            from formaDoBanco in FormasDoBanco
            from formaDaAgenciaEDaConta in FormasDaAgenciaEDaConta
            select SubstituirVariaveisBancarias(
                template,
                formaDoBanco(BancoComZeros(banco)),
                formaDaAgenciaEDaConta(SemDigito(agencia)),
                formaDaAgenciaEDaConta(ComDigito(conta)));

        /// <summary>
        /// Replaces only the three bank variables, ignoring case; any other {…} is returned
        /// unchanged so CompilarPadrao still sees the Date and sequence variables.
        /// </summary>
        private static string SubstituirVariaveisBancarias(string template, string banco, string agencia, string conta)
        {
            return QualquerVariavel.Replace(template, variavel =>
            {
                var nome = variavel.Groups["nome"].Value;
                if (nome.Equals("Banco", StringComparison.OrdinalIgnoreCase)) return banco;
                if (nome.Equals("Agencia", StringComparison.OrdinalIgnoreCase)) return agencia;
                return nome.Equals("Conta", StringComparison.OrdinalIgnoreCase) ? conta : variavel.Value;
            });
        }

        /// <summary>
        /// A blank name gives no predicate. Otherwise the exact name is one pattern. If the name
        /// contains .RET or .REM, a second pattern keeps the text before that segment and accepts
        /// either type plus any trailing extension, so 'COB_001.RET' also accepts
        /// 'COB_001.REM.zip'.
        /// </summary>
        private static List<Func<string, DateTime, DateTime, bool>> CompilarPadroes(string nomeEsperado)
        {
            var padroes = new List<Func<string, DateTime, DateTime, bool>>();
            if (string.IsNullOrWhiteSpace(nomeEsperado)) return padroes;

            padroes.Add(CompilarPadrao(nomeEsperado, "$"));

            var tipoDoArquivo = TipoDoArquivo.Match(nomeEsperado);
            if (tipoDoArquivo.Success) padroes.Add(CompilarPadrao(nomeEsperado.Substring(Zero, tipoDoArquivo.Index), @"\.(?:RET|REM)(?:\..+)?$"));

            return padroes;
        }

        /// <summary>
        /// Escapes the literal text between variables, inserts each variable's sub-expression, then
        /// anchors with ^ and the given ending. The predicate captures formatosDasDatas, so a name
        /// matches only if the regex matches and every captured date parses with its own format
        /// inside the period.
        /// </summary>
        private static Func<string, DateTime, DateTime, bool> CompilarPadrao(string nomeEsperado, string finalDaExpressao)
        {
            var formatosDasDatas = new Dictionary<string, string>();
            var expressao = new StringBuilder("^");
            var indice = Zero;
            foreach (Match variavel in VariavelDoTemplate.Matches(nomeEsperado))
            {
                var textoComum = nomeEsperado.Substring(indice, variavel.Index - indice);
                expressao.Append(Regex.Escape(textoComum));
                expressao.Append(CriarExpressaoDaVariavel(variavel, formatosDasDatas));
                indice = variavel.Index + variavel.Length;
            }

            expressao.Append(Regex.Escape(nomeEsperado.Substring(indice)));
            expressao.Append(finalDaExpressao);

            var regex = new Regex(expressao.ToString(), RegexOptions.CultureInvariant | RegexOptions.IgnoreCase);
            return (nomeArquivo, dataInicial, dataFinal) =>
            {
                var correspondencia = regex.Match(nomeArquivo);
                return correspondencia.Success && formatosDasDatas.All(data => DataEstaNoPeriodo(correspondencia, data, dataInicial, dataFinal));
            };
        }

        private static string CriarExpressaoDaVariavel(Match variavel, IDictionary<string, string> formatosDasDatas)
        {
            var tipoVariavel = variavel.Groups["tipo"].Value;
            var formato = variavel.Groups["formato"].Value;

            // The first character of the format (the N) is skipped and the rest is the digit
            // count, so {SeqFile:N5} becomes \d{5}.
            if (!tipoVariavel.Equals("Date", StringComparison.OrdinalIgnoreCase)) return $@"\d{{{int.Parse(formato.Substring(Um))}}}";

            var nomeDoGrupo = $"data{formatosDasDatas.Count}";
            // The width is the length of the current time in that format, 8 for ddMMyyyy. The
            // group accepts any characters of that width and the later parse decides whether they
            // form a date; groups are named data0, data1 and so on, in order.
            var tamanho = DateTime.Now.ToString(formato, CultureInfo.InvariantCulture).Length;
            formatosDasDatas.Add(nomeDoGrupo, formato);
            return $"(?<{nomeDoGrupo}>.{{{tamanho}}})";
        }

        private static bool CorrespondeAAlgumPadrao(string nomeArquivo, IEnumerable<Func<string, DateTime, DateTime, bool>> padroes, DateTime dataInicial, DateTime dataFinal)
        {
            // Patterns are anchored at both ends, so surrounding spaces are trimmed before
            // testing.
            if (string.IsNullOrWhiteSpace(nomeArquivo)) return false;
            var nome = nomeArquivo.Trim();
            return padroes.Any(padrao => padrao(nome, dataInicial, dataFinal));
        }

        private static bool DataEstaNoPeriodo(Match correspondencia, KeyValuePair<string, string> dataDoTemplate, DateTime dataInicial, DateTime dataFinal)
        {
            return DateTime.TryParseExact(correspondencia.Groups[dataDoTemplate.Key].Value, dataDoTemplate.Value, CultureInfo.InvariantCulture, DateTimeStyles.None, out var data)
                && EstaNoPeriodo(data, dataInicial, dataFinal);
        }

        /// <summary>
        /// Compares calendar days only, inclusive at both ends, so any time on the final day still
        /// counts.
        /// </summary>
        private static bool EstaNoPeriodo(DateTime data, DateTime dataInicial, DateTime dataFinal) => data.Date >= dataInicial.Date && data.Date <= dataFinal.Date;

        private static void ValidarChaves(string template)
        {
            // Depth must stay at 0 or 1: '}{' goes negative, '{{' reaches 2, and an unclosed '{'
            // ends at 1, so all three are rejected.
            var abertasSemFechar = Zero;
            foreach (var caractere in template)
            {
                if (caractere == '{') abertasSemFechar++;
                else if (caractere == '}') abertasSemFechar--;
                if (abertasSemFechar < Zero || abertasSemFechar > Um) throw new Exception(MensagemTemplateInvalido);
            }
            if (abertasSemFechar != Zero) throw new Exception(MensagemTemplateInvalido);
        }

        private static void ValidarVariavel(string variavel)
        {
            if (EhVariavelBancaria(variavel)) return;

            // Splitting into at most two parts keeps later colons in the format, so
            // 'Date:dd/MM/yyyy HH:mm' gives 'dd/MM/yyyy HH:mm'.
            var partes = variavel.Split(new[] { ':' }, 2);
            if (partes.Length != 2 || string.IsNullOrWhiteSpace(partes[1])) throw new Exception(MensagemTemplateInvalido);

            if (partes[0].Equals("Date", StringComparison.OrdinalIgnoreCase))
            {
                ValidarFormatoDaData(partes[1]);
                return;
            }

            var ehSequencia = partes[0].Equals("SeqFile", StringComparison.OrdinalIgnoreCase)
                || partes[0].Equals("SeqRem", StringComparison.OrdinalIgnoreCase);
            // A sequence format needs N or n followed by a positive count, so 'N0' and a bare '5'
            // are rejected.
            if (ehSequencia && Regex.IsMatch(partes[1], "^[Nn]\\d+$") && int.TryParse(partes[1].Substring(Um), out var quantidade) && quantidade > Zero) return;

            throw new Exception(MensagemTemplateInvalido);
        }

        private static bool EhVariavelBancaria(string variavel)
        {
            return variavel.Equals("Banco", StringComparison.OrdinalIgnoreCase)
                || variavel.Equals("Agencia", StringComparison.OrdinalIgnoreCase)
                || variavel.Equals("Conta", StringComparison.OrdinalIgnoreCase);
        }

        private static void ValidarFormatoDaData(string formato)
        {
            // The letter check is case-sensitive, so DDMMYYYY is rejected. A FormatException from
            // the trial formatting becomes the template message.
            if (!formato.Contains("d") || !formato.Contains("M") || !formato.Contains("y")) throw CriarExcecaoDeTemplateInvalido();

            try
            {
                DateTime.Now.ToString(formato, CultureInfo.InvariantCulture);
            }
            catch (FormatException)
            {
                throw CriarExcecaoDeTemplateInvalido();
            }
        }

        private static Exception CriarExcecaoDeTemplateInvalido()
        {
            return new Exception(MensagemTemplateInvalido);
        }

        /// <summary>
        /// Null becomes empty. The bank keeps its part before '-', and the SemZeros variants strip
        /// leading zeros. Agency and account values go through RemovaSimbolos, and SemDigito first
        /// cuts at the first '-'.
        /// </summary>
        private static string BancoComZeros(string banco) => banco?.Split('-')[Zero] ?? string.Empty;

        private static string BancoSemZeros(string banco) => BancoComZeros(banco).TrimStart('0');

        private static string ComDigito(string valor) => valor?.RemovaSimbolos() ?? string.Empty;

        private static string ComDigitoSemZeros(string valor) => ComDigito(valor).TrimStart('0');

        private static string SemDigito(string valor) => ComDigito(valor?.Split('-')[Zero]);

        private static string SemDigitoSemZeros(string valor) => SemDigito(valor).TrimStart('0');
    }
}
