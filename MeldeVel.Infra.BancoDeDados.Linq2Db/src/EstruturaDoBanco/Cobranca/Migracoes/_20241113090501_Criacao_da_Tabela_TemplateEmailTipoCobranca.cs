/*
 * Creates a billing table of selectable template entries, each holding a selected flag, a billing
 * type id, a description and a template id. Up first asks the dependency setup for the connection
 * type, because the boolean column's type and default both depend on whether the target is Hana.
 */
using FluentMigrator;
using FluentMigrator.Runner;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20241113090501, "Criação da tabela de [Template Email Tipo Cobrança]")]
public class _20241113090501_Criacao_da_Tabela_TemplateEmailTipoCobranca : FluentMigrator.Migration
{
    private readonly string _nomeDaTabela = PrefixoDaCobranca("TemplateEmailTipoCobranca");

    public override void Down()
    {
        Delete.Table(_nomeDaTabela);
    }

    public override void Up()
    {

        ITiposDeConexaoComBancoDeDados teste = PadraoParaInjecaoDependeciaDb.ResolveParaDb<ITiposDeConexaoComBancoDeDados>(this);

        // On Hana the default is the raw SQL literal false, which RawSql.Insert passes through
        // unquoted; on other databases it is the number 0.
        object defaultValue = teste.EhHana ? RawSql.Insert("false") : 0;

        Create.Table(_nomeDaTabela)
            .WithColumn("Codigo")
            .AsInt32()
            .PrimaryKey($"PK_{_nomeDaTabela}_Codigo")
            .Identity()
            .NotNullable()
            .WithColumn("Selecionado")
            .AsBool(teste.EhHana)
            .WithDefaultValue(defaultValue)
            .WithColumn("TipoCobrancaId")                
            .AsInt32()
            .Nullable()
            .WithColumn("Descricao")
            .AsString(100)
            .Nullable()
            .WithColumn("TemplateId")
            .AsInt32()
            .Nullable();
    }
}
