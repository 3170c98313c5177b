/*
 * Creates or completes a lookup table named through PrefixoDeTabela, with an integer Id key and a
 * nullable Description capped at 100 characters. A new table is seeded with sixteen rows, Ids 0
 * through 15. If the table already exists, Up only passes each column to CriarCampoSeNaoExiste, so
 * missing rows are not added. Down drops the table whenever it exists, including a table that Up
 * found already present.
 */
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

[Migration(20260115144105, "Criação da tabela IV_IB_BoeStatus")]
public class _20260115144105_Criacao_da_Tabela_BoeStatus : Migration
{
    /// <summary>
    /// Up, Down and the primary-key name all use this value, so PK_&lt;name&gt;_ID always matches
    /// the table it belongs to.
    /// </summary>
    private readonly string _nomeDaTabela = BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("BoeStatus");

    public override void Up()
    {
        if (this.Schema.Table(_nomeDaTabela).Exists())
        {
            
            // Both calls are skipped through ?. when CriarCampoSeNaoExiste returns null. Otherwise
            // the returned builder gets the same definition as in the create branch.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "Id")?.AsInt32().PrimaryKey($"PK_{_nomeDaTabela}_ID").NotNullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, "Description")?.AsString(100).Nullable();
        }
        else
        {
            this.Create.Table(_nomeDaTabela)
                .WithColumn("Id").AsInt32().PrimaryKey($"PK_{_nomeDaTabela}_ID").NotNullable()
                .WithColumn("Description").AsString(100).Nullable();
            
            // The Ids run without gaps from 0 to 15 and form the primary key. The longest
            // description has 34 characters and fits the 100-character column.
            this.Insert.IntoTable(_nomeDaTabela).Row(new { Id = 0, Description = "Não Informado" });
            this.Insert.IntoTable(_nomeDaTabela).Row(new { Id = 1, Description = "Gerado" });
            this.Insert.IntoTable(_nomeDaTabela).Row(new { Id = 2, Description = "Remessa" });
            this.Insert.IntoTable(_nomeDaTabela).Row(new { Id = 3, Description = "Confirmado" });
            this.Insert.IntoTable(_nomeDaTabela).Row(new { Id = 4, Description = "Baixado" });
            this.Insert.IntoTable(_nomeDaTabela).Row(new { Id = 5, Description = "Cancelado" });
            this.Insert.IntoTable(_nomeDaTabela).Row(new { Id = 6, Description = "Rejeitado" });
            this.Insert.IntoTable(_nomeDaTabela).Row(new { Id = 7, Description = "Descontado" });
            this.Insert.IntoTable(_nomeDaTabela).Row(new { Id = 8, Description = "Baixa Descontado" });
            this.Insert.IntoTable(_nomeDaTabela).Row(new { Id = 9, Description = "Debito Descontado" });
            this.Insert.IntoTable(_nomeDaTabela).Row(new { Id = 10, Description = "Não Alterar" });
            this.Insert.IntoTable(_nomeDaTabela).Row(new { Id = 11, Description = "Baixa Em Cartório" });
            this.Insert.IntoTable(_nomeDaTabela).Row(new { Id = 12, Description = "Aguardando Cancelamento" });
            this.Insert.IntoTable(_nomeDaTabela).Row(new { Id = 13, Description = "Despesa com Cartório" });
            this.Insert.IntoTable(_nomeDaTabela).Row(new { Id = 14, Description = "Liquidado no Cartão" });
            this.Insert.IntoTable(_nomeDaTabela).Row(new { Id = 15, Description = "Aguardando Alteração de Vencimento" });
        }
    }

    public override void Down()
    {
        var tabelaExiste = this.Schema.Table(_nomeDaTabela).Exists();
        if (tabelaExiste)
        {
            this.Delete.Table(_nomeDaTabela);
        }
    }
}
