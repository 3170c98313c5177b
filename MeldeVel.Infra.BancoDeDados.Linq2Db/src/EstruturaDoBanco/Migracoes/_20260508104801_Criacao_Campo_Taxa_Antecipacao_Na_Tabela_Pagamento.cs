/*
 * Adds a nullable decimal column, TaxaAntecipacao, to the Pagamento table, and Down drops it
 * again.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20260508104801, "Criação do Campo [TaxaAntecipacao] na Tabela Pagamento")]
public class _20260508104801_Criacao_Campo_Taxa_Antecipacao_Na_Tabela_Pagamento : Migration
{
    /// <summary>
    /// Both Up and Down use this prefixed name, so they always act on the same table.
    /// </summary>
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("Pagamento");

    /// <summary>
    /// No precision or scale is given, so the provider's default decimal type applies.
    /// </summary>
    public override void Up() => Create
        .Column("TaxaAntecipacao")
        .OnTable(_nomeDaTabela)
        .AsDecimal()
        .Nullable();

    /// <summary>
    /// Dropping the column also discards any fee values already stored in it.
    /// </summary>
    public override void Down() => Delete
        .Column("TaxaAntecipacao")
        .FromTable(_nomeDaTabela);
}
