/*
 * Builds a predicate that matches partners whose Celular, with parentheses, hyphens and spaces
 * removed, equals any of eight reshaped forms of the Celular filter value. ObterCelular builds
 * each form from a target length and a flag that puts a 0 before the DDD. These calls are part of
 * the expression tree, so they run only when it is evaluated, and they use Celular as it is at
 * that point. Only inputs of 12 or 13 digits get reshaped; for any other length, every form is the
 * stripped input.
 */
using System;
using System.Linq.Expressions;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Parceiros.Filtros;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros.Filtros;

public class FiltroParceiroPorCelular : IFiltroParceiroPorCelular
{
    /// <summary>
    /// Form lengths: 10 and 11 are a two-digit DDD followed by eight digits, or by 9 plus eight
    /// digits; 12 and 13 put a two-digit DDI in front.
    /// </summary>
    private const int TamanhoCelularSem9Digito = 10;
    private const int TamanhoCelularCom9Digito = 11;
    private const int TamanhoCelularCompleto = 13;
    private const int TamanhoCelularCompletoSem9Digito = 12;

    private const int TamanhoDdi = 2;
    private const int TamanhoDdd = 2;

    public Expression<Func<Parceiro, bool>> ObterExpressaoLambdaParaFiltro()
    {
        // The stored value loses the same four symbols in every branch. For the 12-digit input
        // 112233334444 the forms, in order, are 1122933334444, 11022933334444, 112233334444,
        // 1102233334444, 2233334444, 22933334444, 02233334444 and 022933334444.
        return s => 
            s.Celular.Replace("(", "").Replace(")", "").Replace("-", "").Replace(" ", "") == ObterCelular(TamanhoCelularCompleto) || 
            s.Celular.Replace("(", "").Replace(")", "").Replace("-", "").Replace(" ", "") == ObterCelular(TamanhoCelularCompleto, true) ||
            s.Celular.Replace("(", "").Replace(")", "").Replace("-", "").Replace(" ", "") == ObterCelular(TamanhoCelularCompletoSem9Digito) ||
            s.Celular.Replace("(", "").Replace(")", "").Replace("-", "").Replace(" ", "") == ObterCelular(TamanhoCelularCompletoSem9Digito, true) ||
            s.Celular.Replace("(", "").Replace(")", "").Replace("-", "").Replace(" ", "") == ObterCelular(TamanhoCelularSem9Digito) ||
            s.Celular.Replace("(", "").Replace(")", "").Replace("-", "").Replace(" ", "") == ObterCelular(TamanhoCelularCom9Digito) ||
            s.Celular.Replace("(", "").Replace(")", "").Replace("-", "").Replace(" ", "") == ObterCelular(TamanhoCelularSem9Digito, true) ||
            s.Celular.Replace("(", "").Replace(")", "").Replace("-", "").Replace(" ", "") == ObterCelular(TamanhoCelularCom9Digito, true);
    }

    /// <summary>
    /// Symbols are allowed here, since ObterCelular applies RemovaSimbolos before it checks the
    /// length.
    /// </summary>
    public string Celular { get; set; }

    /// <summary>
    /// Converts the result of RemovaSimbolos on Celular to the tamanho shape, and dddCom3Digito
    /// adds a 0 just before the DDD. Each case breaks out unless the input has 12 or 13 characters.
    /// The {0} and {9} interpolations write the digits 0 and 9.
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

                // With 12 digits the last ten are DDD plus eight digits, so 112233334444 gives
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
                    // Index 3 skips the digit that follows the DDD: 22933334444 becomes 22 plus
                    // 33334444.
                    var numeroCelular = celularSemDdiDdd.Substring(TamanhoDdd + 1, TamanhoCelularSem9Digito - TamanhoDdd);

                    return dddCom3Digito ? $"{0}{ddd}{numeroCelular}" : ddd + numeroCelular;
                }

            case TamanhoCelularCom9Digito:
                if (celularSomenteNumeros.Length != TamanhoCelularCompleto &&
                    celularSomenteNumeros.Length != TamanhoCelularCompletoSem9Digito)
                    break;

                // With 13 digits the final eleven already have the 9 and come back as they are.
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
                    // With 12 digits, 2233334444 splits into 22 and 33334444 and is rebuilt as
                    // 22933334444.
                    var numeroCelular = celularSemDdiDdd.Substring(TamanhoDdd, TamanhoCelularSem9Digito - TamanhoDdd);

                    return dddCom3Digito ? $"{0}{ddd}{9}{numeroCelular}" : $"{ddd}{9}{numeroCelular}";
                }

            case TamanhoCelularCompletoSem9Digito:
                if (celularSomenteNumeros.Length != TamanhoCelularCompleto &&
                    celularSomenteNumeros.Length != TamanhoCelularCompletoSem9Digito)
                    break;

                // Keeps the first four characters (five with the 0) and takes eight from index 5,
                // skipping index 4: 1122933334444 gives 112233334444.
                if (celularSomenteNumeros.Length == TamanhoCelularCompleto)
                {
                    var celularSemDdiDddCom9Digito = dddCom3Digito
                        ? $"{celularSomenteNumeros.Substring(0, 2)}{0}{celularSomenteNumeros.Substring(2, 2)}"
                        : celularSomenteNumeros.Substring(0, 4);
                    var numeroCelular = celularSomenteNumeros.Substring(5, TamanhoCelularSem9Digito - TamanhoDdd);

                    return celularSemDdiDddCom9Digito + numeroCelular;
                }

                // For 12 digits the start index is 0, so the whole input is kept; the 0 form
                // splits it after the DDI, giving 1102233334444.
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

                // For 12 digits a 9 goes in after DDI and DDD: 112233334444 gives 1122933334444.
                if (celularSomenteNumeros.Length != TamanhoCelularCompleto)
                {
                    var celularSemDdiDddCom9Digito = dddCom3Digito
                        ? $"{celularSomenteNumeros.Substring(0, 2)}{0}{celularSomenteNumeros.Substring(2, 2)}"
                        : celularSomenteNumeros.Substring(0, 4);

                    return $"{celularSemDdiDddCom9Digito}{9}{celularSomenteNumeros.Substring(4, TamanhoCelularSem9Digito - TamanhoDdd)}";
                }

                // A 13-digit input is split after the DDI only to place the 0; otherwise it is
                // returned whole.
                var celularSemDdi = celularSomenteNumeros.Substring(0, 2);
                var dddNumeroCelular = celularSomenteNumeros.Substring(2, TamanhoCelularCom9Digito);

                return dddCom3Digito ? $"{celularSemDdi}{0}{dddNumeroCelular}" : celularSemDdi + dddNumeroCelular;
        }

        // Reached only through break, for inputs that are neither 12 nor 13 long, so every form is
        // equal to it.
        return celularSomenteNumeros;
    }
}
