/*
 * Adds the nullable column CarregarJurosMultaDescontoDoDdaVinculoManual to the payment contract
 * table, and Down removes it.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20231205091246, "Criação de Campos[CarregarJurosMultaDescontoDoDdaVinculoManual] no Contrato de Pagamento")]
public class _20231205091246_Criacao_Campo_ContratoDePagamento : Migration
{
    /// <summary>
    /// Prefixed table name used by both Up and Down, so each step addresses the same table.
    /// </summary>
    private readonly string _nomeDaTabelaDeContratoDePagamento =
        ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ContratoDePagamento");

    public _20231205091246_Criacao_Campo_ContratoDePagamento()
    {
    }

    public override void Up()
    {
        // Nullable, so existing contract rows need no value when the column is added.
        Alter.Table(_nomeDaTabelaDeContratoDePagamento)
            .AddColumn("CarregarJurosMultaDescontoDoDdaVinculoManual").AsBool(false).Nullable();
    }

    public override void Down()
    {
        // Dropping the column discards any values stored in it.
        Delete.Column("CarregarJurosMultaDescontoDoDdaVinculoManual").FromTable(_nomeDaTabelaDeContratoDePagamento);
    }
}
