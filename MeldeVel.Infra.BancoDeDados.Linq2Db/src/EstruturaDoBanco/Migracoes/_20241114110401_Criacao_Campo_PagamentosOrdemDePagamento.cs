/*
 * Adds a nullable 50-character IBAN column to the prefixed PagamentosDaOrdemDePagamento table.
 * Down drops it again.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20241114110401, "Criação de Campo [IBAN] de PagamentosDaOrdemDePagamento")]
public class _20241114110401_Criacao_Campo_PagamentosOrdemDePagamento : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("PagamentosDaOrdemDePagamento");

    public override void Down()
    {
        Delete.Column("IBAN").FromTable(_nomeDaTabela);
    }

    public override void Up()
    {
        // Existing payment rows get null here, since there is no default.
        Alter.Table(_nomeDaTabela).AddColumn("IBAN").AsString(50).Nullable();
    }
}
