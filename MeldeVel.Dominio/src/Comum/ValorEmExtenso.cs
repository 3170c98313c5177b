/*
 * DecimalParaExtenso splits the rounded absolute amount into reais and cents and writes each with
 * InteiroParaExtenso. InteiroParaExtenso cuts the number into groups of three digits and names
 * each group with CentenaParaExtenso plus its scale word from Escalas.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.Comum
{
    /// <summary>
    /// An amount in reais written out in Portuguese, as a receipt or cheque shows it
    /// (1.250,50 -> "mil duzentos e cinquenta reais e cinquenta centavos").
    /// </summary>
    public static class ValorEmExtenso
    {
        private static readonly string[] Unidades = { "zero", "um", "dois", "três", "quatro", "cinco", "seis", "sete", "oito", "nove", "dez",
            "onze", "doze", "treze", "quatorze", "quinze", "dezesseis", "dezessete", "dezoito", "dezenove" };
        private static readonly string[] Dezenas = { "", "", "vinte", "trinta", "quarenta", "cinquenta", "sessenta", "setenta", "oitenta", "noventa" };
        private static readonly string[] Centenas = { "", "cento", "duzentos", "trezentos", "quatrocentos", "quinhentos", "seiscentos", "setecentos", "oitocentos", "novecentos" };
        /// <summary>
        /// The row index is the group's position, from units up to trillions. Column 0 is the
        /// singular, used for a group of exactly one, and column 1 the plural. Amounts must stay
        /// below one quadrillion.
        /// </summary>
        private static readonly string[,] Escalas = { { "", "" }, { "mil", "mil" }, { "milhão", "milhões" }, { "bilhão", "bilhões" }, { "trilhão", "trilhões" } };

        public static string DecimalParaExtenso(decimal valor)
        {
            // The sign is dropped, and a midpoint rounds to the even digit: -0.125 becomes 0.12.
            valor = Math.Round(Math.Abs(valor), 2);
            var reais = (long)Math.Truncate(valor);
            var centavos = (int)((valor - reais) * 100);
            var partes = new List<string>();
            if (reais > 0)
                partes.Add($"{InteiroParaExtenso(reais)}{(reais % 1000000 == 0 && reais >= 1000000 ? " de" : "")} {(reais == 1 ? "real" : "reais")}");
            if (centavos > 0)
                partes.Add($"{InteiroParaExtenso(centavos)} {(centavos == 1 ? "centavo" : "centavos")}");
            // A zero amount, or one below half a cent, gives "zero reais".
            return partes.Count == 0 ? "zero reais" : string.Join(" e ", partes);
        }

        private static string InteiroParaExtenso(long numero)
        {
            var grupos = new List<int>();
            // Groups come least significant first: 1.250 gives [250, 1].
            for (; numero > 0; numero /= 1000) grupos.Add((int)(numero % 1000));

            var partes = new List<string>();
            for (var i = grupos.Count - 1; i >= 0; i--)
            {
                // Empty groups are skipped: 1.000.005 gives "um milhão e cinco".
                if (grupos[i] == 0) continue;
                // An exact one thousand is "mil", not "um mil". Other groups of exactly one take
                // the singular scale, as in "um milhão".
                var texto = i == 1 && grupos[i] == 1 ? "mil" : $"{CentenaParaExtenso(grupos[i])} {Escalas[i, grupos[i] == 1 ? 0 : 1]}".Trim();
                // The last group is joined with "e" when it is below one hundred or a round hundred.
                if (partes.Count > 0 && i == 0 && (grupos[i] < 100 || grupos[i] % 100 == 0))
                    texto = "e " + texto;
                partes.Add(texto);
            }

            return string.Join(" ", partes);
        }

        private static string CentenaParaExtenso(int numero)
        {
            // Only exactly 100 is "cem"; 150 gives "cento e cinquenta".
            if (numero == 100) return "cem";
            var partes = new List<string>();
            if (numero >= 100) partes.Add(Centenas[numero / 100]);
            var resto = numero % 100;
            if (resto >= 20)
            {
                partes.Add(Dezenas[resto / 10]);
                if (resto % 10 > 0) partes.Add(Unidades[resto % 10]);
            }
            else if (resto > 0)
                partes.Add(Unidades[resto]);
            return string.Join(" e ", partes);
        }
    }
}
