/*
 * Adds a boolean EnvioRecorrente flag with a false default and a nullable integer
 * DiasItervaloEnvioRecorrente to the TemplateEmail-derived table, picking the default's form by
 * database type; Down drops both columns.
 */
using FluentMigrator;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20220915163855, "Criação de campo [EnvioRecorrente, DiasItervaloEnvioRecorrente] na tabela [TemplateEmail]")]
public class _20220915163855_Criacao_De_Campo_Na_Tabela_TemplateEmail: Migration
{
    private readonly string _nomeDaTabela = "TemplateEmail".PrefixoDaCobranca();

    public override void Up()
    {
        var tipoDeBancoDeDados = this.ResolveParaDb<ITiposDeConexaoComBancoDeDados>();
        // With EhHana set, the default is emitted as the raw SQL literal false; otherwise it is
        // the integer 0. The object cast gives both ternary branches one type.
        var insert = tipoDeBancoDeDados.EhHana ?  RawSql.Insert("false") : (object)0;

        Alter.Table(_nomeDaTabela)
            .AddColumn("EnvioRecorrente").AsBool(tipoDeBancoDeDados.EhHana).WithDefaultValue(insert)
            .AddColumn("DiasItervaloEnvioRecorrente").AsInt32().Nullable();
    }

    public override void Down()
    {
        Delete.Column("EnvioRecorrente").FromTable(_nomeDaTabela);
        Delete.Column("DiasItervaloEnvioRecorrente").FromTable(_nomeDaTabela);            
    }
}
