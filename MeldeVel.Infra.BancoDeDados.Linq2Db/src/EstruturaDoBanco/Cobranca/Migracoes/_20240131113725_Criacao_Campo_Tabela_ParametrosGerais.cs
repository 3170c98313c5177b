/*
 * Adds a nullable boolean column AjustarDpiNoPdf to the ParametrosGerais table, named through
 * PrefixoDaCobranca, and drops it on rollback.
 */
#region USINGS

using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

#endregion

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

/// <summary>
/// FluentMigrator applies migrations in ascending order of this version number.
/// </summary>
[Migration(20240131113725, "Criação de campo [AjustarDpiNoPdf] na tabela Parâmetros Gerais")]
public class _20240131113725_Criacao_Campo_Tabela_ParametrosGerais : FluentMigrator.Migration
{
    private readonly string _nomeDaTabela = "ParametrosGerais".PrefixoDaCobranca();
	#region MÉTODOS

	public override void Up()
	{
		// Nullable, so existing rows need no default and hold null.
		Create
			.Column("AjustarDpiNoPdf")
            .OnTable(_nomeDaTabela)
            .AsBool()
            .Nullable();
	}

	public override void Down()
	{
		// Reverses Up; any stored values are lost.
		Delete
			.Column("AjustarDpiNoPdf")
			.FromTable(_nomeDaTabela);
	}

	#endregion

}
