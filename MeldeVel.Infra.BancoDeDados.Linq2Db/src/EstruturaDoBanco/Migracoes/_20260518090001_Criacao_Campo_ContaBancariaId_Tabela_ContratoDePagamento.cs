/*
 * Adds a nullable string column, ContaBancariaId, to the payment-contract table, whose name comes
 * from the ContratoDePagamentoMs mapping. Down removes the column.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Mapeamentos;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20260518090001, "Criação de campo [ContaBancariaId] na tabela [IV_IB_ContratoDePagamento]")]
public class _20260518090001_Criacao_Campo_ContaBancariaId_Tabela_ContratoDePagamento : Migration
{
    /// <summary>
    /// Sharing the mapping constant keeps this migration pointed at the table that the ORM mapping
    /// reads.
    /// </summary>
    private readonly string _nomeDaTabelaDeContratoDePagamento = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela(ContratoDePagamentoMs.NomeDaTabela);

    /// <summary>
    /// AsString is called without a length, so the provider's default string size applies.
    /// </summary>
    public override void Up() => Create
        .Column("ContaBancariaId")
        .OnTable(_nomeDaTabelaDeContratoDePagamento)
        .AsString()
        .Nullable();

    /// <summary>
    /// This reverses Up exactly, and the column's data is discarded.
    /// </summary>
    public override void Down() => Delete
        .Column("ContaBancariaId")
        .FromTable(_nomeDaTabelaDeContratoDePagamento);
}
