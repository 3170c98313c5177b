using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap;

[Migration(20260101001800)]
public partial class _20260101001800_OADM_ADM1_Criacao_De_Tabela : Migration
{
    /// <summary>
    /// Migration step: builds the OADM table, alters it, then builds ADM1, all in this fixed order.
    /// </summary>
    public override void Up()
    {
        /// <summary>
        ///  Cria a tabelas (OADM)
        /// </summary>
        CriacaoDaTabelaOADM();
        // The alteration needs the OADM table to already exist, so it has to run after creation.
        AlteracaoDaTabelaOADM();
        /// <summary>
        ///  Cria a tabelas (ADM1)
        /// </summary>
        CriacaoDaTabelaAdm1();
    }
}
