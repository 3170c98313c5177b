/*
 * Builds the column-to-value rows of a cheque custody contract parameter for database tests. Every
 * field is an optional argument, so a test overrides only what it checks. ObterParametrosParaTeste
 * wraps one all-default row in a list.
 */
using System.Collections.Generic;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ContratosBancarios
{
    public static class DadosDeContratoBancarioParametroCustodiaDeChequeParaTeste
    {
        /// <summary>
        /// Each call creates a new dictionary, so a test can change its copy without affecting rows
        /// built for other tests.
        /// </summary>
        public static Dictionary<string, object> ObterParametroParaTeste(
            int contratoId = 10,
            int sequenciaDeRemessa = 1,
            string nomeDoArquivoDeRemessa = "REM",
            string diretorioParaRemessa = @"C:\Remessa",
            string diretorioParaRetorno = @"C:\Retorno",
            string agenciaEntrega = "1234",
            string convenioCheque = "CONV",
            string contaContabilCustodia = "1.1.1",
            string contaContabilDespesaBancaria = "2.2.2")
            => new()
            {
                ["ContratoId"] = contratoId,
                ["SequenciaDeRemessa"] = sequenciaDeRemessa,
                ["NomeDoArquivoDeRemessa"] = nomeDoArquivoDeRemessa,
                ["DiretorioParaRemessa"] = diretorioParaRemessa,
                ["DiretorioParaRetorno"] = diretorioParaRetorno,
                ["AgenciaEntrega"] = agenciaEntrega,
                ["ConvenioCheque"] = convenioCheque,
                ["ContaContabilCustodia"] = contaContabilCustodia,
                ["ContaContabilDespesaBancaria"] = contaContabilDespesaBancaria
            };

        /// <summary>
        /// The single row holds every default, for example ContratoId 10 and SequenciaDeRemessa 1.
        /// </summary>
        public static List<Dictionary<string, object>> ObterParametrosParaTeste()
            => [ObterParametroParaTeste()];
    }
}
