/*
 * String helpers for Brazilian tax numbers (CPF with 11 digits, CNPJ with 14) cover stripping,
 * padding, masking and check-digit validation. They build on shared primitives:
 * SubstituaCaracteres underlies the symbol, space and line-break removers, and
 * RetornaSomenteNumeros underlies the digit filters. Also included are date parsing with a
 * DateTime.MinValue sentinel for blank or placeholder input, which ConverteDataParaString turns
 * back into an empty string. The remaining helpers cover fixed-width padding and splicing, MD5
 * hashing, and a text rewrite of SQL Server syntax into HANA syntax.
 */
namespace MeldeVel.Infra.Tipos.Extensoes
{
    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Classe de extensões para string.
    /// </summary>
    public static class ExtensoesDeString
    {
        private const int TamanhoCnpj = 14;

        private const int TamanhoCpf = 11;

        /// <summary>
        /// Splits into consecutive chunks of length, e.g. "ABCDEF" with 2 gives ["AB","CD","EF"]. A
        /// length that does not divide the string throws, and length 0 throws on the modulo. The
        /// loop stops early if the remaining text is all whitespace, so "AB  " with 2 yields only
        /// ["AB"].
        /// </summary>
        public static List<string> ListaDeStringsPorGroupDe(this string value, int length)
        {
            if (string.IsNullOrEmpty(value))
                return new List<string>();

            var groupDe = new List<string>();

            var str = value;
            var resultado = (value.Length % length) == 0;

            if (!resultado)
                throw new Exception("Não é possível realizar agrupamentos da string");

            for (; !string.IsNullOrWhiteSpace(str); str = str.Remove(0, length))
            {
                var stringLocal = str.Substring(0, length);
                groupDe.Add(stringLocal);
            }

            return groupDe;
        }

        /// <summary>
        /// Lowercases only the first character using the current culture and keeps the rest as is,
        /// e.g. "Nome" becomes "nome".
        /// </summary>
        public static string PrimeiraLetraMiuscula(this string value)
        {
            if (string.IsNullOrEmpty(value))
                return value;

            var cultura = CultureInfo.CurrentCulture.TextInfo;
            return cultura.ToLower(value[0]) + value.Substring(1);
        }

        /// <summary>
        /// Treats the text as an integer count of implied decimal places, e.g. "12345" with
        /// decimals 2 is 12345 / 100 = 123.45. Blank or null gives zero. Parsing uses the current
        /// culture.
        /// </summary>
        public static decimal ToDecimal(this string value, int decimals = 2)
        {
            var divisor = (decimal)Math.Pow(10, decimals);
            return !string.IsNullOrEmpty(value?.Trim()) ? Convert.ToDecimal(decimal.Parse(value) / divisor) : decimal.Zero;
        }

        /// <summary>
        /// Clamps only the length: "ABC" with start 1 and length 5 returns "BC". The start index
        /// itself is not clamped.
        /// </summary>
        public static string SubStringSeguro(this string value, int startIndex, int length)
        {
            if (string.IsNullOrEmpty(value))
                return string.Empty;

            return value.Length >= startIndex + length ?
                       value.Substring(startIndex, length) :
                       value.Substring(startIndex);
        }

        /// <summary>
        /// Each character of pCharacters is replaced in turn on the running result, so "a-b.c" with
        /// "-." and "" becomes "abc".
        /// </summary>
        public static string SubstituaCaracteres(this string pValue, string pCharacters, string pNewCharacter)
        {
            if (string.IsNullOrEmpty(pValue))
                return pValue;

            // Pega cada caracter especificado e troca pelo o char escolhido
            return pCharacters.ToCharArray()
               .Aggregate(pValue, (current, item) => current.Replace(item.ToString(), pNewCharacter));
        }

        /// <summary>
        /// Requires exactly one comma with optional digits on either side: "12,5" and "," match,
        /// while "125" and "12.5" do not.
        /// </summary>
        public static bool IsNumeric(this string stringValue) => Regex.IsMatch(stringValue, @"^[0-9]*[,][0-9]*$");

        public static bool EhSomenteNumeros(this string stringValue) => stringValue != null && Regex.IsMatch(stringValue, @"^[0-9]*$");

        /// <summary>
        /// Splits on every non-digit and joins the pieces, so all digits are kept in order, e.g.
        /// "12.345-6" becomes "123456".
        /// </summary>
        public static string RetornaSomenteNumeros(this string stringValue) => string.IsNullOrEmpty(stringValue?.Trim()) ? string.Empty : string.Join(string.Empty, Regex.Split(stringValue, @"[^\d]"));

        /// <summary>
        /// Deletes each listed punctuation and box-drawing character. Letters and digits pass
        /// through unchanged.
        /// </summary>
        public static string RemovaSimbolos(this string stringValue) => stringValue?.SubstituaCaracteres("\u0081'#@´`-_.,/\\(){}[]<>¨¬¢£³²^~/+-_”-%$&-.;:°ºª?!*£¢€©§°√«□ÆßЉ–º°!\"" + "#$%&'()*+,–./:;<=>?@[\\]^`{|}~ªº¿®¬½¼«»░▒▓│┤┤©╣║╗╝¢¥┐└┴┬├─┼╚╔╩╦╠═╬¤ð┘┌█▄¦▀ßµþÞ¯´±‗¾¶§÷¸°¨·¹³²■", string.Empty);

        public static string RemovaEspacos(this string stringValue) => stringValue?.SubstituaCaracteres(" ", string.Empty);

        public static string RemovaQuebraDeLinha(this string stringValue) => stringValue?.SubstituaCaracteres("\n", string.Empty);

        public static string EmMaiusculo(this string stringValue) => string.IsNullOrWhiteSpace(stringValue) ? stringValue : stringValue.ToUpper();

        /// <summary>
        /// Pads the stripped value with leading zeros to 14 characters, cuts anything longer, then
        /// inserts the mask, e.g. "11222333000181" becomes "11.222.333/0001-81". Null or blank
        /// input comes back unchanged.
        /// </summary>
        public static string ComoCnpj(this string stringCnpj)
        {
            var cnpj = stringCnpj?.RemovaSimbolos().RemovaEspacos();
            if (string.IsNullOrWhiteSpace(cnpj))
                return stringCnpj;

            cnpj = cnpj?.PadLeft(TamanhoCnpj, '0').Substring(0, TamanhoCnpj);
            return cnpj.Substring(0, 2) + "." + cnpj.Substring(2, 3) + "." + cnpj.Substring(5, 3) +
                   "/" + cnpj.Substring(8, 4) + "-" + cnpj.Substring(12, 2);
        }

        /// <summary>
        /// Null stays null. ComoCnpj repeats the strip and pad, so the result is the 14-character
        /// masked form.
        /// </summary>
        public static string LimparCnpj(this string stringCnpj)
        {
            var cnpj = stringCnpj?.RemovaSimbolos().RemovaEspacos();
            cnpj = cnpj?.PadLeft(TamanhoCnpj, '0').Substring(0, TamanhoCnpj);
            return cnpj?.ComoCnpj(); ;
        }

        /// <summary>
        /// Keeps only digits, pads or cuts to 11, then masks via ComoCpf.
        /// </summary>
        public static string LimparCpf(this string stringCnpj)
        {
            var cnpj = stringCnpj?.RetornaSomenteNumeros();
            cnpj = cnpj?.PadLeft(TamanhoCpf, '0').Substring(0, TamanhoCpf);
            return cnpj?.ComoCpf(); ;
        }

        /// <summary>
        /// Exactly 11 characters after stripping symbols and spaces is treated as a CPF. Every
        /// other length, including null, goes to LimparCnpj.
        /// </summary>
        public static string LimparCpfOuCnpj(this string stringCpfCnpj)
        {
            if (stringCpfCnpj?.RemovaSimbolos().RemovaEspacos().Length == TamanhoCpf)
            {
                return stringCpfCnpj.LimparCpf();
            }

            return stringCpfCnpj.LimparCnpj();
        }

        /// <summary>
        /// The custom numeric format pads to eleven digits and inserts separators, e.g. 12345678901
        /// becomes "123.456.789-01". A null value formats as an empty string.
        /// </summary>
        public static string ComoCpf(this string stringCpf)
        {
            long? cpf = stringCpf?.RemovaSimbolos().To<long>();
            return string.Format(@"{0:000\.000\.000\-00}", cpf);
        }

        /// <summary>
        /// Blank or null returns zero without calling the converter. Otherwise the converter's
        /// result is passed to Convert.ToDecimal.
        /// </summary>
        public static decimal ConvertTo2Decimal(this string value)
        {
            if (string.IsNullOrEmpty(value?.Trim()))
            {
                return decimal.Zero;
            }

            var valorConvertido = new Convert2Decimal().StringToField(value);
            return Convert.ToDecimal(valorConvertido);
        }

        public static decimal ConvertTo4Decimal(this string value)
        {
            if (string.IsNullOrEmpty(value?.Trim()))
            {
                return decimal.Zero;
            }

            var valorConvertido = new Convert4Decimal().StringToField(value);
            return Convert.ToDecimal(valorConvertido);
        }

        public static decimal ConvertTo6Decimal(this string value)
        {
            if (string.IsNullOrEmpty(value?.Trim()))
            {
                return decimal.Zero;
            }

            var valorConvertido = new Convert6Decimal().StringToField(value);
            return Convert.ToDecimal(valorConvertido);
        }

        /// <summary>
        /// "00000000" and blank input are treated as no date and give DateTime.MinValue. Otherwise
        /// the timestamp format is tried before plain day-month-year, e.g. "25122020" parses as 25
        /// December 2020. Anything else is also MinValue.
        /// </summary>
        public static DateTime ConverteStringParaData(this string dataString)
        {
            if (string.IsNullOrWhiteSpace(dataString) || (dataString == "00000000"))
            {
                return DateTime.MinValue;
            }

            DateTime resultado;

            if (DateTime.TryParseExact(dataString, "ddMMyyyyHHmmss.fff", CultureInfo.InvariantCulture, DateTimeStyles.None, out resultado))
            {
                return resultado;
            }

            if (DateTime.TryParseExact(dataString, "ddMMyyyy", CultureInfo.InvariantCulture, DateTimeStyles.None, out resultado))
            {
                return resultado;
            }

            return DateTime.MinValue;
        }

        /// <summary>
        /// The caller's format is tried first, then ddMMyyyy, then yyyyMMdd. The first one that
        /// parses wins. Placeholder strings of zeros or ones skip parsing and return MinValue.
        /// </summary>
        public static DateTime ConverteStringParaData(this string dataString, string format)
        {
            DateTime resultado;
            var outrosFormatosData = new[] { "ddMMyyyy", "yyyyMMdd" };
            var valoresPadrao = new[] { "00000000", "000000", "11111111", "111111" };

            if (!string.IsNullOrWhiteSpace(dataString) && !valoresPadrao.Contains(dataString))
            {
                var isOk = DateTime.TryParseExact(dataString, format, CultureInfo.InvariantCulture, DateTimeStyles.None, out resultado);

                if (isOk)
                    return resultado;

                if (outrosFormatosData.Any(outroFormatoData => DateTime.TryParseExact(dataString, outroFormatoData, CultureInfo.InvariantCulture, DateTimeStyles.None, out resultado)))
                {
                    return resultado;
                }
            }

            return DateTime.MinValue;
        }

        /// <summary>
        /// MinValue maps to an empty string, mirroring what the parsers return for no date.
        /// </summary>
        public static string ConverteDataParaString(this DateTime dataDate) => dataDate == DateTime.MinValue ? string.Empty : dataDate.ToString("dd/MM/yyyy");

        /// <summary>
        /// Converte a data para string com formato personalizado
        /// </summary>
        /// <param name="dataDate">Objeto do tipo Date</param>
        /// <param name="format">Formato de data personalizado</param>
        /// <returns>Formato data string personalizada</returns>
        public static string ConverteDataParaString(this DateTime dataDate, string format) => dataDate == DateTime.MinValue ? string.Empty : dataDate.ToString(format ?? "dd/MM/yyyy");

        public static decimal ArredondaPara2Decimal(this decimal value) => decimal.Round(value, 2);

        /// <summary>
        /// Returns only the first run of digits, e.g. "AB12C34" gives "12", unlike
        /// RetornaSomenteNumeros which keeps all digits.
        /// </summary>
        public static string SomenteNumeros(this string value) => Regex.Match(value, @"\d+").Value;

        public static string MaxLength(this string text, int maxLength)
        {
            if (string.IsNullOrEmpty(text))
                return text;

            var value = text.Length > maxLength ? text.Substring(0, maxLength) : text;
            return value;
        }

        public static string MaxLength4000(this string text) => MaxLength(text, 4000);

        /// <summary>
        /// Text already at or above length is returned unpadded, not truncated. For example, "42"
        /// with 5 gives "00042", and null is treated as empty.
        /// </summary>
        public static string AddZerosTheLeft(this string text, int length)
        {
            text = text ?? string.Empty;
            var totalZeros = string.Empty;
            var qtdZerosRestantes = length - text.Length;
            for (var i = 0; i < qtdZerosRestantes; i++)
            {
                totalZeros = totalZeros + "0";
            }

            return totalZeros + text;
        }

        /// <summary>
        /// Pads on the right, the mirror of AddZerosTheLeft.
        /// </summary>
        public static string AddSpaceWhite(this string text, int length)
        {
            text = text ?? string.Empty;
            var totalSpaces = string.Empty;
            var qtdSpacesRestantes = length - text.Length;
            for (var i = 0; i < qtdSpacesRestantes; i++)
            {
                totalSpaces = totalSpaces + " ";
            }

            return text + totalSpaces;
        }

        /// <summary>
        /// Positions are 1-based and inclusive, and value must have exactly posEnd - posStart + 1
        /// characters. Example: "ABCDEFG" with 3, 5 and "xyz" gives size 3 and index 2. Inserting
        /// produces "ABxyzCDEFG", and removing the 3 characters after the inserted text leaves
        /// "ABxyzFG".
        /// </summary>
        public static string InsertWithRemove(this string texto, int posStart, int posEnd, string value)
        {
            var tamanhoSubstituicao = (posEnd - posStart) + 1;

            posStart--;
            if (posStart < 0)
                posStart = 0;

            var invalido = posStart + tamanhoSubstituicao > texto.Length;
            if (invalido)
                throw new ArgumentException("Posição final da alteração maior que o tamanho da string", nameof(posEnd));

            invalido = tamanhoSubstituicao != value.Length;
            if (invalido)
                throw new ArgumentException("Tamanho do novo valor, não corresponde ao tamanho do informado nas posições", nameof(posEnd));

            if (texto == null)
                throw new ArgumentException("Linha não pode ser nula", nameof(texto));

            if (value == null)
                throw new ArgumentException("Novo valor não pode ser nula", nameof(value));

            return texto.Insert(posStart, value).Remove(posStart + tamanhoSubstituicao, tamanhoSubstituicao);
        }

        public static string ObterComChaves(this string texto) => string.IsNullOrEmpty(texto) ? string.Empty : "{" + texto + "}";

        /// <summary>
        /// Obter o hash code de uma string.
        /// </summary>
        /// <param name="stringValue">Parametro string.</param>
        /// <returns>Retorna uma string com o Hash MD5.</returns>
        public static string ObterCodigoHashMd5(this string stringValue)
        {
            using (var md5 = MD5.Create())
            {
                return BitConverter.ToString(md5.ComputeHash(stringValue.ObterBytes())).Replace("-", string.Empty).ToLower();
            }
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, this is true when (91) or (92) appears
        /// together with (10), or whenever (11) or (17) appears alone.
        /// </summary>
        public static bool IsEan128(this string value)
        {
            return ((value.Contains("(91)") || value.Contains("(92)")) && value.Contains("(10)") || value.Contains("(11)") || value.Contains("(17)"));
        }

        /// <summary>
        /// When ehHana is false the text is returned untouched. Otherwise each rewrite works on the
        /// previous one's output. For example, SELECT ISNULL([a],0) FROM [t] WITH (NOLOCK) becomes
        /// SELECT IFNULL("a",0) FROM "t" with a trailing space left where the hint was.
        /// </summary>
        public static string SqlToHana(this string value, bool ehHana)
        {
            if (!ehHana) return value;
            var resultIsNull = ReplaceIsNull(value);
            var resultDateDiff = ReplaceDateDiff(resultIsNull);
            var resultGetDate = ReplaceGetDate(resultDateDiff);
            var resultSymbols = ReplaceSymbols(resultGetDate);
            var resultNoLock = ReplaceWithNoLock(resultSymbols);
            return resultNoLock;
        }

        /// <summary>
        /// Brackets become double quotes, and ".." collapses to ".", so db..tabela becomes
        /// db.tabela.
        /// </summary>
        private static string ReplaceSymbols(string sqlWithoutGetDate) => sqlWithoutGetDate.Replace("[", "\"").Replace("]", "\"").Replace("..", ".");

        private static string ReplaceGetDate(string sqlWithoutDateDiff) => sqlWithoutDateDiff.Replace("getdate()", "CURRENT_DATE").Replace("GetDate()", "CURRENT_DATE").Replace("GETDATE()", "CURRENT_DATE");


        /// <summary>
        /// Turns DATEDIFF(DAY, a, b) into DAYS_BETWEEN( a, b). It also drops CONVERT wrappers
        /// together with their ", 126)" or ", 101)" style suffix. Only the exact spellings and
        /// spacing listed are matched.
        /// </summary>
        private static string ReplaceDateDiff(string sqlWithoutIsNull) => sqlWithoutIsNull
                .Replace("DATEDIFF(DAY,", "DAYS_BETWEEN(")
                .Replace("datediff(day,", "DAYS_BETWEEN(")
                .Replace("CONVERT(DATETIME, ", "")
                .Replace("CONVERT(DATE, ", "")
                .Replace(", 126)", "")
                .Replace(", 101)", "");

        private static string ReplaceIsNull(string value) => value.Replace("isnull", "IFNULL").Replace("IsNull", "IFNULL").Replace("Isnull", "IFNULL").Replace("ISNULL", "IFNULL");

        private static string ReplaceTopOne(this string value)
        {
            var resultado = value
                .Replace("TOP 1 ", "")
                .Replace("Top 1 ", "")
                .Replace("top 1 ", "");

            return resultado;
        }

        private static string ReplaceWithNoLock(this string value)
        {
            var resultado = value
                .Replace("WITH(NOLOCK)", "")
                .Replace("WITH (NOLOCK)", "");

            return resultado;
        }

        /// <summary>
        /// Standard CPF check digits: each of the first nine digits is weighted 10 down to 2 and
        /// summed. A remainder mod 11 below 2 gives 0, otherwise 11 minus the remainder. The same
        /// is done over ten digits with weights 11 down to 2. Example 11144477735: the sum 162 has
        /// remainder 8, giving digit 3, and the sum 204 has remainder 6, giving digit 5, so the
        /// number ends in "35" and is valid.
        /// </summary>
        private static bool ValidarCpf(this string value)
        {
            if (string.IsNullOrEmpty(value))
                return false;

            var cpf = value.RetornaSomenteNumeros();

            if (cpf.Length != TamanhoCpf)
                return false;

            var multiplicador1 = new[] { 10, 9, 8, 7, 6, 5, 4, 3, 2 };
            var multiplicador2 = new[] { TamanhoCpf, 10, 9, 8, 7, 6, 5, 4, 3, 2 };

            var tempCpf = cpf.Substring(0, 9);
            var soma = 0;

            for (var i = 0; i < 9; i++)
                soma += int.Parse(tempCpf[i].ToString()) * multiplicador1[i];

            var resto = soma % TamanhoCpf;
            if (resto < 2)
                resto = 0;
            else
                resto = TamanhoCpf - resto;

            var digito = resto.ToString();
            tempCpf += digito;
            soma = 0;
            for (var i = 0; i < 10; i++)
                soma += int.Parse(tempCpf[i].ToString()) * multiplicador2[i];

            resto = soma % TamanhoCpf;
            if (resto < 2)
                resto = 0;
            else
                resto = TamanhoCpf - resto;

            digito += resto.ToString();

            return cpf.EndsWith(digito);
        }

        /// <summary>
        /// Same scheme as the CPF check with CNPJ weights over 12 and then 13 characters. Each
        /// character's value is its code minus '0', so uppercase letters also contribute (for
        /// example 'A' counts as 17). The last two characters must equal the computed digits.
        /// </summary>
        private static bool ValidarCnpj(this string value)
        {
            if (string.IsNullOrEmpty(value))
                return false;

            var cnpj = value.RemovaSimbolos().RemovaEspacos().ToUpper();

            if (cnpj.Length != TamanhoCnpj)
                return false;

            var multiplicador1 = new[] { 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 };
            var multiplicador2 = new[] { 6, 5, 4, 3, 2, 9, 8, 7, 6, 5, 4, 3, 2 };

            var tempCnpj = cnpj.Substring(0, 12);

            var soma = 0;

            for (var i = 0; i < 12; i++)
            {
                var item = tempCnpj[i] - '0';
                soma += item * multiplicador1[i];
            }

            var resto = soma % TamanhoCpf;
            var valor = resto < 2 ? 0 : TamanhoCpf - resto;

            var digito = valor.ToString();
            tempCnpj = tempCnpj + digito;
            soma = 0;
            for (var i = 0; i < 13; i++)
            {
                var item = tempCnpj[i] - '0';
                soma += item * multiplicador2[i];
            }

            resto = soma % TamanhoCpf;
            var valor2 = resto < 2 ? 0 : TamanhoCpf - resto;

            digito += valor2.ToString();

            return cnpj.EndsWith(digito);
        }

        /// <summary>
        /// More than 11 characters after stripping goes to the CNPJ check. Anything else, including
        /// null, goes to the CPF check, which returns false for null.
        /// </summary>
        public static bool ValidarCpfCnpj(this string document)
        {
            var documentDigits = document?.RemovaSimbolos().RemovaEspacos();

            if (documentDigits?.Length > TamanhoCpf)
            {
                return documentDigits.ValidarCnpj();
            }

            return documentDigits.ValidarCpf();
        }

        /// <summary>
        /// True for null, empty, or strings made only of leading zeros followed by optional
        /// whitespace, e.g. "000". "0010" is false.
        /// </summary>
        public static bool EhZeroOuVazio(this string valor) => string.IsNullOrEmpty(valor?.TrimStart(new[] { '0' }).Trim());

        /// <summary>
        /// mensagem is a composite format with {0} as current and {1} as total. The percentage uses
        /// integer division, so "Item {0} de {1}" with 3, 8 and percentual true gives "Item 3 de 8
        /// - [37%]". A total of zero suppresses the suffix.
        /// </summary>
        public static string FormatarMensagemProgresso(this string mensagem, int progressoAtual = 0, int total = 0, bool percentual = false)
        {
            if (string.IsNullOrEmpty(mensagem))
                return string.Empty;

            var texto = percentual && (decimal)total > decimal.Zero ? string.Format(" - [{0}%]", progressoAtual * 100 / total) : "";
            return string.Format(mensagem, progressoAtual, total) + texto;
        }

        public static string ComoCpfOuCnpj(this string cpfCnpj)
        {
            if (string.IsNullOrEmpty(cpfCnpj))
                return cpfCnpj;

            var cpfCnpjTratado = cpfCnpj.RemovaSimbolos().RemovaEspacos();
            return cpfCnpjTratado.Length == TamanhoCpf ? cpfCnpjTratado.RetornaSomenteNumeros().ComoCpf() : cpfCnpjTratado.ComoCnpj();
        }
    }
}
