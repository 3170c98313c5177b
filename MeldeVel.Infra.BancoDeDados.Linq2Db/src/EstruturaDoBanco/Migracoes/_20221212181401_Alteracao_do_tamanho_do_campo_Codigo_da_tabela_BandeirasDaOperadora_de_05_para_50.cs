/*
 * Widens Codigo on the prefixed BandeirasDaOperadora table to a nullable 50-character string. Down
 * makes no change.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20221212181401, "Alteracao do tamanho do campo [Codigo] da tabela IV_IB_BandeirasDaOperadora de 05 para 50")]
public class _20221212181401_Alteracao_do_tamanho_do_campo_Codigo_da_tabela_BandeirasDaOperadora_de_05_para_50 : Migration
{
    private readonly string _nomeDaTabela = "BandeirasDaOperadora".PrefixoDeTabela();

    public override void Up()
    {
        Alter.Table(_nomeDaTabela).AlterColumn("Codigo").AsString(50).Nullable();
    }

    public override void Down()
    {
    }
}
