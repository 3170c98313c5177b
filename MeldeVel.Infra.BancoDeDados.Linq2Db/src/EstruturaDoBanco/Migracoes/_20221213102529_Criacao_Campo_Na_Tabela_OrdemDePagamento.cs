/*
 * Adds a nullable PermitirRiscoSacado boolean column to the prefixed OrdemDePagamento table, and
 * Down drops it. The default is the raw literal false on HANA and 0 elsewhere.
 */
using FluentMigrator;
using FluentMigrator.SqlServer;

using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20221213102529, "Criação de campo [PermitirRiscoSacado] na Tabela OrdemDePagamento")]
public class _20221213102529_Criacao_Campo_Na_Tabela_OrdemDePagamento : Migration
{
    private readonly string _nomeDaTabela = "OrdemDePagamento".PrefixoDeTabela();

    public override void Up()
    {
        // The resolved connection type drives both the default value and the AsBool argument.
        var tec = PadraoParaInjecaoDependeciaDb.ResolveParaDb<ITiposDeConexaoComBancoDeDados>(this);

        var defaultValue = tec.EhHana ? RawSql.Insert("false") : (object)0;

        Create.Column("PermitirRiscoSacado").OnTable(_nomeDaTabela).AsBool(tec.EhHana).WithDefaultValue(defaultValue).Nullable();
    }

    public override void Down()
    {
        Delete.Column("PermitirRiscoSacado").FromTable(_nomeDaTabela);
    }
}
