/*
 * Adds a nullable boolean IgnorarAvisoDeOrcamentoDoSap column, default false, to the prefixed
 * ParametrosGerais table, but only when the column is missing. Down drops it without any check.
 */
using FluentMigrator;
using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20240404092659, "Criação de campo [IgnorarAvisoDeOrcamentoDoSap] na tabela Parâmetros Gerais")]
public class _20240404092659_Criacao_Campo_Tabela_ParametrosGerais : Migration
{
    public override void Up()
    {
        // Exists() reads the live schema, so Up still succeeds if the column was already created.
        if (!Schema.Table(_nomeDaTabela).Column("IgnorarAvisoDeOrcamentoDoSap").Exists())
            Create.Column("IgnorarAvisoDeOrcamentoDoSap").OnTable(_nomeDaTabela).AsBool(false).Nullable();
    }

    /// <summary>
    /// Unlike Up, Down has no existence check, so rollback expects the column to be present.
    /// </summary>
    public override void Down()
    {
        Delete.Column("IgnorarAvisoDeOrcamentoDoSap").FromTable(_nomeDaTabela);
    }

    private readonly string _nomeDaTabela = PrefixoDaCobranca("ParametrosGerais");
}
