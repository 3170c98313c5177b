/*
 * Adds the same nullable 50-character IdentificadorTedJudicial column to the table of payments in
 * a payment order, and Down drops it.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20231218141400, "Criação de Campo Identificador Ted Judicial na Tabela de PagamentosDaOrdemDePagamento")]
public class _20231218141400_Criacao_Campo_PagamentosOrdemDePagamento : Migration
{
    private readonly string _nomeDaTabela =
        ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela(
            "PagamentosDaOrdemDePagamento");

    public _20231218141400_Criacao_Campo_PagamentosOrdemDePagamento()
    {
    }

    public override void Up()
    {
        // Same name and size as the column added to Pagamento in 20231218135900.
        Alter.Table(_nomeDaTabela)
            .AddColumn("IdentificadorTedJudicial").AsString(50).Nullable();
    }

    public override void Down()
    {
        // Removes the column together with its stored values.
        Delete.Column("IdentificadorTedJudicial").FromTable(_nomeDaTabela);
    }
}
