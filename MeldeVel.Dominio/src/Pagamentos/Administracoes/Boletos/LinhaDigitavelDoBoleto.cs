/*
 * Converts a slip's typed line into its 44-digit bar code and back. Assigning LinhaDigitavel runs
 * LerLinhaDigitavel, which first clears every derived property and then passes the line to the
 * bank reader or the collection reader according to its length and first digit. GeraLinhaDigitavel
 * works in the other direction and stores its result through that same setter, so the new line is
 * parsed again at once. The check-digit helpers at the end are shared by both directions.
 */
using System;
using System.Linq;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.Boletos
{
    /// <summary>
    /// Typed line of a slip, as FEBRABAN defines it: 47 digits for a bank slip (bar code starting
    /// with the bank code) and 48 digits for a collection slip (bar code starting with 8). Setting
    /// LinhaDigitavel checks its check digits and fills the bar code, bank, due date, amount, slip
    /// type and segment; GeraLinhaDigitavel builds the line from CodigoDeBarras.
    /// </summary>
    public class LinhaDigitavelDoBoleto
    {
        /// <summary>
        /// Each mask has one 0 per digit: 47 in the bank mask and 48 in the collection mask.
        /// </summary>
        private const string MascaraBoletoBancario = "00000.00000 00000.000000 00000.000000 0 00000000000000";
        private const string MascaraBoletoDeArrecadacao = "00000000000-0 00000000000-0 00000000000-0 00000000000-0";
        /// <summary>
        /// Counting from this date, factor 1000 falls on 2000-07-03.
        /// </summary>
        private static readonly DateTime DataBaseDoFatorDeVencimento = new DateTime(1997, 10, 7);
        // The due-date factor went back to 1000 on this date, when it passed 9999.
        private static readonly DateTime DataDoReinicioDoFatorDeVencimento = new DateTime(2025, 2, 22);

        private string _linhaDigitavel;

        public bool BoletoTemValor { get; set; }
        public bool BoletoTemVencimento { get; set; }
        public string CodigoDeBarras { get; set; }
        public string CodigoDoBanco { get; set; }
        public DateTime DataDeVencimento { get; set; }
        public bool LinhaEhValida { get; set; }
        public TipoSegmentoDeBoletoEnum SegmentoDoBoleto { get; set; }
        public TiposDeMeioDePagamentoBoleto TipoDeBoleto { get; set; }
        public decimal ValorDoBoleto { get; set; }

        /// <summary>
        /// Edit mask of the line for the slip type read last; the bank slip's until a collection
        /// slip is read.
        /// </summary>
        public string MascaraDeFormatacao => TipoDeBoleto == TiposDeMeioDePagamentoBoleto.BoletoDeArrecadacao
            ? MascaraBoletoDeArrecadacao
            : MascaraBoletoBancario;

        public string LinhaDigitavel
        {
            get => _linhaDigitavel;
            set
            {
                _linhaDigitavel = value;
                LerLinhaDigitavel();
            }
        }

        /// <summary>
        /// Builds the typed line from CodigoDeBarras. A bar code that is not 44 digits leaves the
        /// line empty.
        /// </summary>
        public void GeraLinhaDigitavel()
        {
            var codigo = CodigoDeBarras?.Trim();
            // A failed check also stores an empty line, and that assignment resets CodigoDeBarras
            // to null along with every other derived property.
            if (codigo == null || codigo.Length != 44 || !codigo.All(char.IsDigit))
            {
                LinhaDigitavel = string.Empty;
                return;
            }

            if (codigo[0] == '8')
            {
                // The third digit selects the check-digit rule: 8 or 9 means modulo 11, and
                // anything else means modulo 10. Each 11-digit block gets its own check digit,
                // giving 48 digits in all.
                var modulo11 = codigo[2] == '8' || codigo[2] == '9';
                LinhaDigitavel = string.Concat(Enumerable.Range(0, 4)
                    .Select(i => codigo.Substring(i * 11, 11))
                    .Select(bloco => bloco + (modulo11 ? Modulo11Arrecadacao(bloco) : Modulo10(bloco))));
                return;
            }

            // Bar code layout: bank and currency at 0-3, general check digit at 4, factor and
            // amount at 5-18, and the free field at 19-43. The line moves the free field to the
            // front.
            var campoLivre = codigo.Substring(19, 25);
            var campo1 = codigo.Substring(0, 4) + campoLivre.Substring(0, 5);
            var campo2 = campoLivre.Substring(5, 10);
            var campo3 = campoLivre.Substring(15, 10);
            // The line is built from field lengths 9+1, 10+1 and 10+1, then the general digit and
            // the 14 digits of factor and amount, for 47 digits in all.
            LinhaDigitavel = campo1 + Modulo10(campo1) + campo2 + Modulo10(campo2) + campo3 + Modulo10(campo3)
                             + codigo[4] + codigo.Substring(5, 14);
        }

        private void LerLinhaDigitavel()
        {
            // Everything is cleared first, so nothing from an earlier line survives a line that
            // fails to parse.
            LinhaEhValida = false;
            BoletoTemValor = false;
            BoletoTemVencimento = false;
            CodigoDeBarras = null;
            CodigoDoBanco = string.Empty;
            DataDeVencimento = DateTime.MinValue;
            ValorDoBoleto = 0;
            SegmentoDoBoleto = TipoSegmentoDeBoletoEnum.NaoDefinido;
            TipoDeBoleto = TiposDeMeioDePagamentoBoleto.NaoDefinido;

            var linha = _linhaDigitavel?.Trim();
            // Only bare digits are read; a masked line with dots or spaces inside is left unparsed
            // and invalid.
            if (string.IsNullOrEmpty(linha) || !linha.All(char.IsDigit)) return;

            // Any other length, or 48 digits that do not start with 8, leaves the cleared state in
            // place.
            if (linha.Length == 47)
                LerBoletoBancario(linha);
            else if (linha.Length == 48 && linha[0] == '8')
                LerBoletoDeArrecadacao(linha);
        }

        private void LerBoletoBancario(string linha)
        {
            var campo1 = linha.Substring(0, 9);
            var campo2 = linha.Substring(10, 10);
            var campo3 = linha.Substring(21, 10);
            // Reverses the line layout: positions 0-3 of the line, the general digit at 32, factor
            // and amount at 33-46, then the free field taken from 4-8, 10-19 and 21-30.
            var codigo = linha.Substring(0, 4) + linha[32] + linha.Substring(33, 14) + linha.Substring(4, 5) + campo2 + campo3;

            TipoDeBoleto = TiposDeMeioDePagamentoBoleto.BoletoBancario;
            CodigoDeBarras = codigo;
            CodigoDoBanco = linha.Substring(0, 3);

            var fator = int.Parse(codigo.Substring(5, 4));
            // Factor 0 means the slip has no due date, and DataDeVencimento stays MinValue.
            BoletoTemVencimento = fator > 0;
            if (BoletoTemVencimento) DataDeVencimento = ObterVencimentoDoFator(fator);

            // The ten amount digits are cents, so 0000012345 becomes 123.45.
            ValorDoBoleto = decimal.Parse(codigo.Substring(9, 10)) / 100m;
            BoletoTemValor = ValorDoBoleto > 0;

            // Each field's digit at positions 9, 20 and 31 must match modulo 10, and the general
            // digit at position 4 must match modulo 11 computed over the other 43 digits.
            LinhaEhValida = linha[9] - '0' == Modulo10(campo1)
                            && linha[20] - '0' == Modulo10(campo2)
                            && linha[31] - '0' == Modulo10(campo3)
                            && codigo[4] - '0' == Modulo11Bancario(codigo.Remove(4, 1));
        }

        private void LerBoletoDeArrecadacao(string linha)
        {
            // Each 12-digit group is 11 data digits followed by a check digit, at positions 11,
            // 23, 35 and 47.
            var blocos = Enumerable.Range(0, 4).Select(i => linha.Substring(i * 12, 11)).ToList();
            var digitos = Enumerable.Range(0, 4).Select(i => linha[i * 12 + 11] - '0').ToList();
            var codigo = string.Concat(blocos);

            // Collection slips set no due date and no bank code, so those keep their cleared
            // values.
            TipoDeBoleto = TiposDeMeioDePagamentoBoleto.BoletoDeArrecadacao;
            CodigoDeBarras = codigo;
            // The second digit is cast straight to the enum.
            SegmentoDoBoleto = (TipoSegmentoDeBoletoEnum)(codigo[1] - '0');

            // 6 and 8 mean the amount field holds the amount itself; 7 and 9, a reference.
            var identificador = codigo[2];
            BoletoTemValor = identificador == '6' || identificador == '8';
            ValorDoBoleto = BoletoTemValor ? decimal.Parse(codigo.Substring(4, 11)) / 100m : 0;

            var modulo11 = identificador == '8' || identificador == '9';
            Func<string, int> digito = modulo11 ? (Func<string, int>)Modulo11Arrecadacao : Modulo10;
            // Requires an identifier from 6 to 9, matching digits for every block, and a matching
            // general digit at position 3, computed over the other 43 digits.
            LinhaEhValida = (identificador >= '6' && identificador <= '9')
                            && Enumerable.Range(0, 4).All(i => digitos[i] == digito(blocos[i]))
                            && codigo[3] - '0' == digito(codigo.Remove(3, 1));
        }

        private static DateTime ObterVencimentoDoFator(int fator)
        {
            // Once the factor restarted, a factor can name a date of either cycle: the nearer to
            // today is taken.
            var vencimento = DataBaseDoFatorDeVencimento.AddDays(fator);
            // Below 1000 only the first cycle is possible.
            if (fator < 1000) return vencimento;
            var vencimentoDoNovoCiclo = DataDoReinicioDoFatorDeVencimento.AddDays(fator - 1000);
            // For example, factor 1000 gives 2000-07-03 or 2025-02-22, and whichever is closer to
            // today is returned.
            return Math.Abs((vencimentoDoNovoCiclo - DateTime.Today).TotalDays) < Math.Abs((vencimento - DateTime.Today).TotalDays)
                ? vencimentoDoNovoCiclo
                : vencimento;
        }

        private static int Modulo10(string numero)
        {
            var soma = 0;
            var peso = 2;
            for (var i = numero.Length - 1; i >= 0; i--)
            {
                var produto = (numero[i] - '0') * peso;
                // The digits of each product are summed: 8 with weight 2 gives 16, which counts as
                // 7.
                soma += produto / 10 + produto % 10;
                peso = peso == 2 ? 1 : 2;
            }
            // For example, 12 gives 2x2 + 1x1 = 5, so the check digit is 5; a sum ending in 0
            // gives 0.
            return (10 - soma % 10) % 10;
        }

        private static int SomaModulo11(string numero)
        {
            var soma = 0;
            var peso = 2;
            for (var i = numero.Length - 1; i >= 0; i--)
            {
                soma += (numero[i] - '0') * peso;
                // Weights run from 2 to 9 starting at the rightmost digit, then start again at 2.
                peso = peso == 9 ? 2 : peso + 1;
            }
            return soma % 11;
        }

        private static int Modulo11Bancario(string numero)
        {
            var digito = 11 - SomaModulo11(numero);
            // Remainders 0 and 1 give 11 and 10, and both map to 1; remainder 3 gives 8.
            return digito == 0 || digito >= 10 ? 1 : digito;
        }

        private static int Modulo11Arrecadacao(string numero)
        {
            var digito = 11 - SomaModulo11(numero);
            // For collection slips, remainders 0 and 1 give 0 instead.
            return digito >= 10 ? 0 : digito;
        }
    }
}
