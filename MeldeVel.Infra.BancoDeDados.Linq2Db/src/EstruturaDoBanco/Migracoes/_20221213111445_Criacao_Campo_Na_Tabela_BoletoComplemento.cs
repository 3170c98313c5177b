/*
 * Adds a nullable PermitirRiscoSacado boolean column to the prefixed BoletoComplemento table, and
 * Down drops it. Its default is chosen per engine from the resolved connection type.
 */
using FluentMigrator;
using FluentMigrator.SqlServer;

using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

[Migration(20221213111445, "Criação do Campo [PermitirRiscoSacado] na Tabela BoletoComplemento")]
public class _20221213111445_Criacao_Campo_Na_Tabela_BoletoComplemento : Migration
{
    private readonly string _nomeDaTabela = "BoletoComplemento".PrefixoDeTabela();

    public override void Up()
    {
        var tec = PadraoParaInjecaoDependeciaDb.ResolveParaDb<ITiposDeConexaoComBancoDeDados>(this);

        // HANA takes false as raw SQL so it is emitted unquoted. SQL Server takes 0.
        var defaultValue = tec.EhHana ? RawSql.Insert("false") : (object)0;

        Create.Column("PermitirRiscoSacado").OnTable(_nomeDaTabela).AsBool(tec.EhHana).WithDefaultValue(defaultValue).Nullable();
    }

    public override void Down()
    {
        Delete.Column("PermitirRiscoSacado").FromTable(_nomeDaTabela);
    }
}
