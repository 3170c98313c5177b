/*
 * Widens AutoComments, Comments and OcorrenciaBanco on the prefixed BillOfExchangeHist table to
 * nullable Unicode strings of up to 4000 characters, using one AlterColumn expression for each
 * column.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20240927090901, "Alteração do Tamanho do campo [AutoComments,Comments] na Tabela BillOfExchangeHist")]
public class _20240927090901_Alteracao_Campos_Na_Tabela_BillOfExchangeHist : Migration
{
    private readonly string _nomeDaTabela = "BillOfExchangeHist".PrefixoDaCobranca();

    public override void Up()
    {
        // Each AlterColumn gives the full new definition, including both type length and
        // nullability, not only the changed size.
        Alter.Table(_nomeDaTabela)
            .AlterColumn("AutoComments")
            .AsString(4000).Nullable();

        Alter.Table(_nomeDaTabela)
            .AlterColumn("Comments")
            .AsString(4000).Nullable();

        Alter.Table(_nomeDaTabela)
            .AlterColumn("OcorrenciaBanco")
            .AsString(4000).Nullable();
    }

    public override void Down()
    {
    }
}
