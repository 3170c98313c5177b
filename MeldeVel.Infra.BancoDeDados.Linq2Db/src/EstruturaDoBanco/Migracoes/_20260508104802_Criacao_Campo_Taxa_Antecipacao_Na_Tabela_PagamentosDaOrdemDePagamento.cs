/*
 * Adds a nullable decimal column, TaxaAntecipacao, to the PagamentosDaOrdemDePagamento table. Down
 * reverses it by dropping the column.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20260508104802, "Criação do Campo [TaxaAntecipacao] na Tabela PagamentosDaOrdemDePagamento")]
public class _20260508104802_Criacao_Campo_Taxa_Antecipacao_Na_Tabela_PagamentosDaOrdemDePagamento : Migration
{
    /// <summary>
    /// The table name comes from a literal rather than a mapping constant, so a rename in the
    /// mapping would not reach this migration.
    /// </summary>
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("PagamentosDaOrdemDePagamento");

    /// <summary>
    /// Existing rows get null, because no default value is set.
    /// </summary>
    public override void Up() => Create
        .Column("TaxaAntecipacao")
        .OnTable(_nomeDaTabela)
        .AsDecimal()
        .Nullable();

    /// <summary>
    /// Any stored values are lost on rollback.
    /// </summary>
    public override void Down() => Delete
        .Column("TaxaAntecipacao")
        .FromTable(_nomeDaTabela);
}
