/*
 * Widens Codigo on the prefixed ProdutosDoContrato table to a nullable 50-character string. Down
 * leaves the schema as it is.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;
[Migration(20221209102501, "Alteracao do tamanho do campo [Codigo] da tabela IV_IB_ProdutosDoContrato de 05 para 50")]
public class _20221209102501_Alteracao_do_tamanho_do_campo_Codigo_da_tabela_ProdutosDoContrato_de_05_para_50 : Migration
{
    private readonly string _nomeDaTabela = "ProdutosDoContrato".PrefixoDeTabela();

    public override void Up()
    {
        Alter.Table(_nomeDaTabela).AlterColumn("Codigo").AsString(50).Nullable();
    }

    public override void Down()
    {

    }
}
