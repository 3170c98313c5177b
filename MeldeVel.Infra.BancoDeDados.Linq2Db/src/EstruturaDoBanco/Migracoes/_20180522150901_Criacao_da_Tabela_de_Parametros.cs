/*
 * Creates the Parametro table for general settings with an identity primary key and a nullable
 * PermitirAlterarDiretorioRemessa flag, and Down drops the table.
 */
using System;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
	[Migration(20180522150901, "Criação da Tabela Parâmetros Gerais")]
	public class _20180522150901_Criacao_da_Tabela_de_Parametros : Migration
	{
		#region Local Variables

		private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("Parametro");

		#endregion Local Variables

		public override void Up()
		{
			// AsBool receives a constant false here rather than an engine check, so the flag
			// column is defined the same way on every database.
			Create.Table(_nomeDaTabela)
				  .WithColumn("Id")
				  .AsInt32()
				  .PrimaryKey("PK_" + _nomeDaTabela + "_Id")
				  .Identity()
				  .WithColumn("PermitirAlterarDiretorioRemessa")
				  .AsBool(false)
				  .Nullable();
		}

		public override void Down()
		{
			Delete.Table(_nomeDaTabela);
		}
	}
}
