/*
 * A FluentMigrator migration that adds two nullable string columns, each up to 500 characters, to
 * the prefixed Pagamento table in Up and removes both again in Down.
 */
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20250523101601, "Criação dos Campos [CodigoSwiftContaParceiro, CodigoSwiftContaEmpresa] na Tabela Pagamento")]
public class _20250523101601_Criacao_de_Campo_Tabela_Pagamento : FluentMigrator.Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("Pagamento");

    public override void Up()
    {
        // The columns are nullable, so they can be added to a table that already holds rows
        // without supplying a default value.
        Create.Column("CodigoSwiftContaParceiro")
            .OnTable(_nomeDaTabela)
            .AsString(500)
            .Nullable();

        Create.Column("CodigoSwiftContaEmpresa")
            .OnTable(_nomeDaTabela)
            .AsString(500)
            .Nullable();
    }

    public override void Down()
    {
        Delete.Column("CodigoSwiftContaParceiro")
            .FromTable(_nomeDaTabela);

        Delete.Column("CodigoSwiftContaEmpresa")
            .FromTable(_nomeDaTabela);
    }
}
