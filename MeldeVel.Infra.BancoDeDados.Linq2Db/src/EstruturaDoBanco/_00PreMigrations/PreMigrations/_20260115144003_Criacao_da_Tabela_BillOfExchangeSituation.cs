/*
 * Brings the bill-of-exchange situation lookup table to a known shape. If the table exists, Up
 * adds only its missing columns; otherwise Up creates it and seeds seven rows with IDs 1 to 7.
 * Down drops the table only if it is present.
 */
using FluentMigrator;

using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations
{

	/// <summary>
	/// Criação da tabela de situações de letras de câmbio
	/// </summary>
	[Migration(20260115144003, "Criação da tabela IV_IB_BillOfExchangeSituation")]
	public class _20260115144003_Criacao_da_Tabela_BillOfExchangeSituation : Migration
	{
		private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("BillOfExchangeSituation");
		
		public override void Up()
		{
			if (Schema.Table(_nomeDaTabela).Exists())
			{
				// Each column definition runs only when the helper returns a builder; a null
				// result skips the rest of the chain.
				this.CriarCampoSeNaoExiste(_nomeDaTabela, "ID")?.AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_ID").NotNullable();
				this.CriarCampoSeNaoExiste(_nomeDaTabela, "Description")?.AsString(60).Nullable();
			
			}
			else 
			{
				Create.Table(_nomeDaTabela)
					.WithColumn("ID").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_ID").NotNullable()
					.WithColumn("Description").AsString(60).Nullable();
				
				// Seed rows are inserted only when the table is created here, so an existing table
				// keeps its own rows.
				Insert.IntoTable(_nomeDaTabela).Row(new {ID = 1, Description = "Baixado"}); 
				Insert.IntoTable(_nomeDaTabela).Row(new {ID = 2, Description = "Cartório"});
				Insert.IntoTable(_nomeDaTabela).Row(new {ID = 3, Description = "Normal"});
				Insert.IntoTable(_nomeDaTabela).Row(new {ID = 4, Description = "Carteira"});
				Insert.IntoTable(_nomeDaTabela).Row(new {ID = 5, Description = "Protesto"});
				Insert.IntoTable(_nomeDaTabela).Row(new {ID = 6, Description = "Prejuízo"});
				Insert.IntoTable(_nomeDaTabela).Row(new {ID = 7, Description = "Contencioso"});
			}
		}

		public override void Down()
		{
			if (Schema.Table(_nomeDaTabela).Exists())
			{
				Delete.Table(_nomeDaTabela);
			}
		}
	}
}
