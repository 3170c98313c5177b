/*
 * Adds the EnviarEmAnexoDanfeXml column to the TemplateEmail table, with the column type and
 * default chosen by database kind, and removes it when rolled back.
 */
#region

using FluentMigrator;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

#endregion

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20210211144155L, "Criação de campo [EnviarEmAnexoDanfeXml] na tabela [TemplateEmail]")]
public class _20210211144155_Criacao_De_Campo_Na_Tabela_TemplateEmail : Migration
{
    /// <summary>
    /// Up and Down share this name, so rollback drops the column from the same table.
    /// </summary>
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("TemplateEmail");

    #region Funções publicas

    public override void Up()
    {
        var tiposDeConexaoComBancoDeDados = PadraoParaInjecaoDependeciaDb.ResolveParaDb<ITiposDeConexaoComBancoDeDados>(this);

        // On HANA the default is the raw SQL literal false; elsewhere it is the integer 0.
        object valorPadrao = tiposDeConexaoComBancoDeDados.EhHana ? RawSql.Insert("false") : 0;

        Alter
        .Table(_nomeDaTabela)
        .AddColumn("EnviarEmAnexoDanfeXml")
        .AsBool(tiposDeConexaoComBancoDeDados.EhHana)
        .WithDefaultValue(valorPadrao);

    }

    public override void Down()
    {
        Delete.Column("EnviarEmAnexoDanfeXml")
        .FromTable(_nomeDaTabela);
    }
    #endregion
}
