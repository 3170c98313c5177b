/*
 * Builds a query predicate that matches partner contacts whose Celular column, with parentheses,
 * hyphens and spaces removed, equals any of eight reshaped forms of the Celular filter value.
 * ObterCelular makes each form from a target length and a flag that puts a 0 before the DDD. The
 * eight calls sit inside the expression body, so they do not run when the expression is built, and
 * they read Celular whenever the expression is evaluated. Only inputs of 12 or 13 digits are
 * reshaped; for any other length, every form is the stripped input.
 */
using System;
using System.Linq.Expressions;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Parceiros.Filtros;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros.Filtros;

public class FiltroParceiroContatoPorCelular : IFiltroParceiroContatoPorCelular
{
    /// <summary>
    /// Target lengths of a form: 10 and 11 are a two-digit DDD followed by eight digits, or by 9
    /// and eight digits; 12 and 13 put the two-digit DDI in front of those.
    /// </summary>
    private const int TamanhoCelularSem9Digito = 10;
    private const int TamanhoCelularCom9Digito = 11;
    private const int TamanhoCelularCompleto = 13;
    private const int TamanhoCelularCompletoSem9Digito = 12;

    private const int TamanhoDdi = 2;
    private const int TamanhoDdd = 2;

    public Expression<Func<ParceiroContato, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // Each branch strips the same four symbols from the stored value. For the 13-digit input
        // 1122933334444 the forms, in order, are 1122933334444, 11022933334444, 112233334444,
        // 1102233334444, 2233334444, 22933334444, 02233334444 and 022933334444.
        return s =>
            s.Celular.Replace("(", "").Replace(")", "").Replace("-", "").Replace(" ", "") ==
                ObterCelular(TamanhoCelularCompleto) ||
            s.Celular.Replace("(", "").Replace(")", "").Replace("-", "").Replace(" ", "") ==
                ObterCelular(TamanhoCelularCompleto, true) ||
            s.Celular.Replace("(", "").Replace(")", "").Replace("-", "").Replace(" ", "") ==
                ObterCelular(TamanhoCelularCompletoSem9Digito) ||
            s.Celular.Replace("(", "").Replace(")", "").Replace("-", "").Replace(" ", "") ==
                ObterCelular(TamanhoCelularCompletoSem9Digito, true) ||
            s.Celular.Replace("(", "").Replace(")", "").Replace("-", "").Replace(" ", "") ==
                ObterCelular(TamanhoCelularSem9Digito) ||
            s.Celular.Replace("(", "").Replace(")", "").Replace("-", "").Replace(" ", "") ==
                ObterCelular(TamanhoCelularCom9Digito) ||
            s.Celular.Replace("(", "").Replace(")", "").Replace("-", "").Replace(" ", "") ==
                ObterCelular(TamanhoCelularSem9Digito, true) ||
            s.Celular.Replace("(", "").Replace(")", "").Replace("-", "").Replace(" ", "") ==
                ObterCelular(TamanhoCelularCom9Digito, true);
    }

    /// <summary>
    /// May contain symbols, because ObterCelular passes it through RemovaSimbolos before measuring
    /// its length.
    /// </summary>
    public string Celular { get; set; }

    /// <summary>
    /// Reshapes the result of RemovaSimbolos on Celular to tamanho, and dddCom3Digito puts a 0
    /// right before the DDD. Each case first requires 12 or 13 characters and otherwise breaks out.
    /// The interpolations {0} and {9} insert the literal digits 0 and 9.
    /// </summary>
    private string ObterCelular(int tamanho, bool dddCom3Digito = false)
    {
        var celularSomenteNumeros = Celular.RemovaSimbolos();

        switch (tamanho)
        {
            case TamanhoCelularSem9Digito:
                if (celularSomenteNumeros.Length != TamanhoCelularCompleto &&
                    celularSomenteNumeros.Length != TamanhoCelularCompletoSem9Digito)
                    break;

                // For 12 digits the last ten are already DDD plus eight digits: 112233334444 gives
                // 2233334444.
                if (celularSomenteNumeros.Length == TamanhoCelularCompletoSem9Digito)
                {
                    var celularSemDdiDddSem9DigitoParcial =
                        celularSomenteNumeros.Substring(celularSomenteNumeros.Length - tamanho, tamanho);
                    return dddCom3Digito ? $"{0}{celularSemDdiDddSem9DigitoParcial}" : celularSemDdiDddSem9DigitoParcial;
                }
                else
                {
                    var celularSemDdiDdd = celularSomenteNumeros.Substring(
                        celularSomenteNumeros.Length - TamanhoCelularCom9Digito,
                        TamanhoCelularCom9Digito);
                    var ddd = celularSemDdiDdd.Substring(0, TamanhoDdd);
                    // Starting at index 3 skips the digit after the DDD: 22933334444 gives 22 and
                    // 33334444, so the result is 2233334444.
                    var numeroCelular = celularSemDdiDdd.Substring(TamanhoDdd + 1, TamanhoCelularSem9Digito - TamanhoDdd);

                    return dddCom3Digito ? $"{0}{ddd}{numeroCelular}" : ddd + numeroCelular;
                }

            case TamanhoCelularCom9Digito:
                if (celularSomenteNumeros.Length != TamanhoCelularCompleto &&
                    celularSomenteNumeros.Length != TamanhoCelularCompletoSem9Digito)
                    break;

                // For 13 digits the last eleven are DDD, 9 and eight digits, and they are returned
                // unchanged.
                if (celularSomenteNumeros.Length == TamanhoCelularCompleto)
                {
                    var celularSemDdiDddCom9Digito =
                        celularSomenteNumeros.Substring(celularSomenteNumeros.Length - tamanho, tamanho);
                    return dddCom3Digito ? $"{0}{celularSemDdiDddCom9Digito}" : celularSemDdiDddCom9Digito;
                }
                else
                {
                    var celularSemDdiDdd = celularSomenteNumeros.Substring(
                        celularSomenteNumeros.Length - TamanhoCelularSem9Digito,
                        TamanhoCelularSem9Digito);
                    var ddd = celularSemDdiDdd.Substring(0, TamanhoDdd);
                    // For 12 digits the last ten, 2233334444, split into 22 and 33334444 and are
                    // rebuilt with a 9 between them as 22933334444.
                    var numeroCelular = celularSemDdiDdd.Substring(TamanhoDdd, TamanhoCelularSem9Digito - TamanhoDdd);

                    return dddCom3Digito ? $"{0}{ddd}{9}{numeroCelular}" : $"{ddd}{9}{numeroCelular}";
                }

            case TamanhoCelularCompletoSem9Digito:
                if (celularSomenteNumeros.Length != TamanhoCelularCompleto &&
                    celularSomenteNumeros.Length != TamanhoCelularCompletoSem9Digito)
                    break;

                // Keeps DDI and DDD (with the 0 if asked) and takes eight digits from index 5,
                // dropping index 4: 1122933334444 gives 112233334444.
                if (celularSomenteNumeros.Length == TamanhoCelularCompleto)
                {
                    var celularSemDdiDddCom9Digito = dddCom3Digito
                        ? $"{celularSomenteNumeros.Substring(0, 2)}{0}{celularSomenteNumeros.Substring(2, 2)}"
                        : celularSomenteNumeros.Substring(0, 4);
                    var numeroCelular = celularSomenteNumeros.Substring(5, TamanhoCelularSem9Digito - TamanhoDdd);

                    return celularSemDdiDddCom9Digito + numeroCelular;
                }

                // With 12 digits, Length minus tamanho is 0, so this is the whole input; the 0
                // form splits it after the DDI, giving 1102233334444.
                var celularSemDdiDddSem9Digito = celularSomenteNumeros.Substring(
                    celularSomenteNumeros.Length - tamanho,
                    tamanho);

                return dddCom3Digito
                    ? $"{celularSemDdiDddSem9Digito.Substring(0, 2)}{0}{celularSemDdiDddSem9Digito.Substring(2, TamanhoCelularSem9Digito)}"
                    : celularSemDdiDddSem9Digito;

            case TamanhoCelularCompleto:
                if (celularSomenteNumeros.Length != TamanhoCelularCompleto &&
                    celularSomenteNumeros.Length != TamanhoCelularCompletoSem9Digito)
                    break;

                // For 12 digits a 9 is inserted after DDI and DDD: 112233334444 gives
                // 1122933334444, or 11022933334444 with the 0.
                if (celularSomenteNumeros.Length != TamanhoCelularCompleto)
                {
                    var celularSemDdiDddCom9Digito = dddCom3Digito
                        ? $"{celularSomenteNumeros.Substring(0, 2)}{0}{celularSomenteNumeros.Substring(2, 2)}"
                        : celularSomenteNumeros.Substring(0, 4);

                    return $"{celularSemDdiDddCom9Digito}{9}{celularSomenteNumeros.Substring(4, TamanhoCelularSem9Digito - TamanhoDdd)}";
                }

                // For 13 digits the input is split after the DDI only so that the 0 can go in;
                // without the 0 the input comes back whole.
                var celularSemDdi = celularSomenteNumeros.Substring(0, 2);
                var dddNumeroCelular = celularSomenteNumeros.Substring(2, TamanhoCelularCom9Digito);

                return dddCom3Digito ? $"{celularSemDdi}{0}{dddNumeroCelular}" : celularSemDdi + dddNumeroCelular;
        }

        // Reached only by break, when the stripped input is neither 12 nor 13 long, so all eight
        // forms are equal to it.
        return celularSomenteNumeros;
    }
}
