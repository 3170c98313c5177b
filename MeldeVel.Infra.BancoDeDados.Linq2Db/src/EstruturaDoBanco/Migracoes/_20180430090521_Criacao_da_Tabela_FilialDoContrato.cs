/*
 * Creates the FilialDoContrato table with an identity primary key, an indexed contract code, a
 * branch id and a branch name, and Down drops the whole table.
 */
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using FluentMigrator;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes
{
	[Migration(20180430090521, "Criação da Tabela FilialDoContrato")]
	public class _20180430090521_Criacao_da_Tabela_FilialDoContrato : Migration
	{
		#region Local Variables

		private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("FilialDoContrato");

		#endregion Local Variables

		public override void Up()
		{
			// Constraint and index names embed the prefixed table name, e.g. "PK_" plus that name
			// plus "_Id". Every column except Id is nullable, so a row can exist without a
			// contract or branch.
			Create.Table(_nomeDaTabela)
				  .WithColumn("Id")
				  .AsInt32()
				  .PrimaryKey("PK_" + _nomeDaTabela + "_Id")
				  .Identity()
				  .WithColumn("ContratoCodigo")
				  .AsInt32()
				  .Indexed("Idx_" + _nomeDaTabela + "_ContratoCodigo")
				  .Nullable()
				  .WithColumn("FilialId")
				  .AsInt32()
				  .Nullable()
				  .WithColumn("FilialNome")
				  .AsString(100)
				  .Nullable();
		}

		public override void Down()
		{
			Delete.Table(_nomeDaTabela);
		}
	}
}
