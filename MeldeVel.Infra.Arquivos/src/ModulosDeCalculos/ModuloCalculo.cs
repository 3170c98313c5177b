using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.ModulosDeCalculos
{
    /// <summary>
    /// Check-digit arithmetic of slips, own numbers and cheques. Every method weighs the digits
    /// from the rightmost one; any character that is not a digit is ignored.
    /// </summary>
    public class ModuloCalculo : IModuloCalculo
    {
        private static readonly DateTime DataBaseFatorVencimento = new DateTime(1997, 10, 7);

        /// <summary>
        /// Modulo 10 with weights 2 and 1 alternating. With somaAlg the digits of each product are
        /// added (16 counts as 1 + 6); without it the products are added as they are. The digit is
        /// 10 minus the remainder, and 0 when the remainder is 0.
        /// </summary>
        public int CalculaDigitoModulo10(string numero, bool somaAlg = true)
        {
            var soma = 0;
            var peso = 2;
            foreach (var digito in DigitosDaDireitaParaEsquerda(numero))
            {
                var produto = digito * peso;
                soma += somaAlg ? produto / 10 + produto % 10 : produto;
                peso = peso == 2 ? 1 : 2;
            }

            var resto = soma % 10;
            return resto == 0 ? 0 : 10 - resto;
        }

        /// <summary>
        /// Modulo 10 with weights 2 and 1 where a product above 9 counts as the product minus 9.
        /// </summary>
        public int CalculaDigitoModulo10FatorPesoMenos9(string numero)
        {
            var soma = 0;
            var peso = 2;
            foreach (var digito in DigitosDaDireitaParaEsquerda(numero))
            {
                var produto = digito * peso;
                soma += produto > 9 ? produto - 9 : produto;
                peso = peso == 2 ? 1 : 2;
            }

            var resto = soma % 10;
            return resto == 0 ? 0 : 10 - resto;
        }

        /// <summary>
        /// Modulo 11 with weights 2 to 9, the barcode rule: 11 minus the remainder, and 1 when that
        /// gives 0, 10 or 11.
        /// </summary>
        public int CalculaDigitoModulo11(string numero)
        {
            var digito = 11 - SomaPonderada(numero, 2, 9) % 11;
            return digito == 0 || digito > 9 ? 1 : digito;
        }

        /// <summary>
        /// Remainder of modulo 11 with weights 2 to 9, after multiplying the weighted sum by the
        /// factor (10 for layouts that use the "times ten" variant).
        /// </summary>
        public int ObterRestoDoCalculoModulo11(string numero, int fatorMultiplicacaoResultado = 1)
        {
            return SomaPonderada(numero, 2, 9) * fatorMultiplicacaoResultado % 11;
        }

        /// <summary>
        /// Remainder of modulo 11 with weights 2 to 7 (base 7).
        /// </summary>
        public int ObterRestoDoCalculoModulo11Base7(string numero, int fatorMultiplicacaoResultado = 1)
        {
            return SomaPonderada(numero, 2, 7) * fatorMultiplicacaoResultado % 11;
        }

        /// <summary>
        /// Remainder of modulo 11 with the weights reversed: 9 down to 2 from the rightmost digit.
        /// </summary>
        public int ObterRestoDoCalculoModulo11Reverso(string numero, int fatorMultiplicacaoResultado = 1)
        {
            var soma = 0;
            var peso = 9;
            foreach (var digito in DigitosDaDireitaParaEsquerda(numero))
            {
                soma += digito * peso;
                peso = peso == 2 ? 9 : peso - 1;
            }

            return soma * fatorMultiplicacaoResultado % 11;
        }

        /// <summary>
        /// Days from 07/10/1997 to the due date. The factor runs from 1000 to 9999; after 9999
        /// (21/02/2025) it starts again at 1000.
        /// </summary>
        public int CalculaFatorVencimento(DateTime dataVencto)
        {
            var fator = (dataVencto.Date - DataBaseFatorVencimento).Days;
            return fator > 9999 ? (fator - 10000) % 9000 + 1000 : fator;
        }

        /// <summary>
        /// Check digit of a field of the cheque's CMC7 line: modulo 11 with weights 2 to 9, 11
        /// minus the remainder, and 0 when that gives 10 or 11.
        /// </summary>
        public int CalculaDigitoLinha1DoChequeModulo11(string numero)
        {
            var digito = 11 - SomaPonderada(numero, 2, 9) % 11;
            return digito > 9 ? 0 : digito;
        }

        private static int SomaPonderada(string numero, int pesoInicial, int pesoFinal)
        {
            var soma = 0;
            var peso = pesoInicial;
            foreach (var digito in DigitosDaDireitaParaEsquerda(numero))
            {
                soma += digito * peso;
                peso = peso == pesoFinal ? pesoInicial : peso + 1;
            }

            return soma;
        }

        private static IEnumerable<int> DigitosDaDireitaParaEsquerda(string numero)
        {
            return (numero ?? string.Empty).Where(char.IsDigit).Select(c => c - '0').Reverse();
        }
    }
}
