/*
 * Adds the nullable boolean column SugerirRiscoSacadoPadraoNaPrevisaoPagamento to the prefixed
 * ContratoDePagamento table. Its default depends on the connected engine, and Down removes the
 * column.
 */
using FluentMigrator;
using FluentMigrator.SqlServer;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20221212075657, "Criação do Campo [SugerirRiscoSacadoPadraoNaPrevisaoPagamento] na Tabela ContratoDePagamento")]
public class _20221212075657_Criacao_Campo_Na_Tabela_ContratoDePagamento : Migration
{
    private readonly string _nomeDaTabela = "ContratoDePagamento".PrefixoDeTabela();

    public override void Up()
    {
        // Resolves the connection-type service for this migration to learn whether the database is
        // HANA.
        var tec = PadraoParaInjecaoDependeciaDb.ResolveParaDb<ITiposDeConexaoComBancoDeDados>(this);

        // HANA gets the unquoted literal false through RawSql, and SQL Server gets the number 0.
        var defaultValue = tec.EhHana ? RawSql.Insert("false") : (object)0;

        // The HANA flag is also passed to AsBool, so the column type and the default follow the
        // same engine choice.
        Create.Column("SugerirRiscoSacadoPadraoNaPrevisaoPagamento").OnTable(_nomeDaTabela).AsBool(tec.EhHana).WithDefaultValue(defaultValue).Nullable();
    }

    public override void Down()
    {
        Delete.Column("SugerirRiscoSacadoPadraoNaPrevisaoPagamento").FromTable(_nomeDaTabela);
    }
}
