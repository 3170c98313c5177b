/*
 * Adds the same two nullable 500-character columns to the prefixed PagamentosDaOrdemDePagamento
 * table in Up and removes both in Down. Its higher version number places it after the migration
 * that adds them to Pagamento.
 */
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20250523101801, "Criação dos Campos [CodigoSwiftContaParceiro, CodigoSwiftContaEmpresa] na Tabela PagamentosDaOrdemDePagamento")]
public class _20250523101801_Criacao_Campo_PagamentosOrdemDePagamento : FluentMigrator.Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("PagamentosDaOrdemDePagamento");

    public override void Up()
    {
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
        // Down deletes exactly the columns that Up created, so a rollback leaves the table's other
        // columns untouched.
        Delete.Column("CodigoSwiftContaParceiro")
            .FromTable(_nomeDaTabela);

        Delete.Column("CodigoSwiftContaEmpresa")
            .FromTable(_nomeDaTabela);
    }
}
