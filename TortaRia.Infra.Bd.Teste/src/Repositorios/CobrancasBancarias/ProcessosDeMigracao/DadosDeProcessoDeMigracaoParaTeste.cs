/*
 * Builds migration-process rows as field-name dictionaries for seeding the process table.
 * ObterProcessosDeMigracaoParaTeste returns two rows whose Processo values are the names the
 * repository tests use to look rows up, so changing a name here requires changing the matching
 * constant in those tests.
 */
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ProcessosDeMigracao
{
    public static class DadosDeProcessoDeMigracaoParaTeste
    {
        /// <summary>
        /// No Codigo key is set, so the tests read Codigo back from the stored row instead of
        /// taking it from this data. Both boolean flags default to false.
        /// </summary>
        public static Dictionary<string, object> ObterProcessoDeMigracao(
            int origem = 1,
            string processo = "Migração de boletos",
            string descricao = "Migração dos boletos em aberto",
            string contaContabil = "1.01.03.01.01",
            string contaContabilDescricao = "Clientes nacionais",
            int situacaoBoleto = 1,
            bool baixarBoletoSap = false,
            bool importarCarteiraB1Bank = false
        ) => new()
        {
            ["Origem"]                     = origem,
            ["Processo"]                   = processo,
            ["Descricao"]                  = descricao,
            ["ContaContabil"]              = contaContabil,
            ["ContaContabilDescricao"]     = contaContabilDescricao,
            ["SituacaoBoleto"]             = situacaoBoleto,
            ["BaixarBoletoSap"]            = baixarBoletoSap,
            ["ImportarCarteiraB1Bank"]     = importarCarteiraB1Bank
        };
        /// <summary>
        /// The first row has both flags false, which the update test depends on when it turns
        /// BaixarBoletoSap on. The second row has both flags true and origin 2.
        /// </summary>
        public static List<Dictionary<string, object>> ObterProcessosDeMigracaoParaTeste() =>
        [
            ObterProcessoDeMigracao(
                origem: 1,
                processo: "Migração de boletos",
                descricao: "Migração dos boletos em aberto",
                contaContabil: "1.01.03.01.01",
                contaContabilDescricao: "Clientes nacionais",
                situacaoBoleto: 1,
                baixarBoletoSap: false,
                importarCarteiraB1Bank: false
            ),
            ObterProcessoDeMigracao(
                origem: 2,
                processo: "Migração B1Bank",
                descricao: "Migração de dados do B1Bank",
                contaContabil: "1.01.03.01.02",
                contaContabilDescricao: "Clientes B1Bank",
                situacaoBoleto: 2,
                baixarBoletoSap: true,
                importarCarteiraB1Bank: true
            )
        ];
    }
}
