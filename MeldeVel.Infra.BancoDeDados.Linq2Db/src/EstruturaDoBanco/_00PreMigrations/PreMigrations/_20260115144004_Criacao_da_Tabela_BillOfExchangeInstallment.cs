/*
 * Brings the bill-of-exchange installment table to a known shape with the same exists-or-create
 * pattern as the situation table. An existing table gets only its missing columns, and a new one
 * is created with all fourteen columns. No rows are seeded. Every column except Id is nullable, so
 * an insert needs no other value.
 */
using FluentMigrator;

using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations
{

	/// <summary>
	/// Criação da tabela de parcelas de letras de câmbio
	/// </summary>
	[Migration(20260115144004, "Criação da tabela IV_IB_BillOfExchangeInstallment")]
	public class _20260115144004_Criacao_da_Tabela_BillOfExchangeInstallment : Migration
	{
		private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("BillOfExchangeInstallment");
		public override void Up()
		{
			if (Schema.Table(_nomeDaTabela).Exists())
			{
				// If an existing table lacks Id, the column is added as an auto-incrementing
				// primary key. Its constraint name, PK_ plus the table name plus _Id, matches the
				// create branch, so both paths give the same schema.
				this.CriarCampoSeNaoExiste(_nomeDaTabela, "Id")?.AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").Identity().NotNullable();
				this.CriarCampoSeNaoExiste(_nomeDaTabela, "BoeId")?.AsInt32().Nullable();
				this.CriarCampoSeNaoExiste(_nomeDaTabela, "DocType")?.AsInt32().Nullable();
				this.CriarCampoSeNaoExiste(_nomeDaTabela, "DocEntry")?.AsInt32().Nullable();
				this.CriarCampoSeNaoExiste(_nomeDaTabela, "Document")?.AsString(20).Nullable();
				this.CriarCampoSeNaoExiste(_nomeDaTabela, "InstallmentId")?.AsInt32().Nullable();
				this.CriarCampoSeNaoExiste(_nomeDaTabela, "InstallmentValue")?.AsDecimal().Nullable();
				this.CriarCampoSeNaoExiste(_nomeDaTabela, "DicountValue")?.AsDecimal().Nullable();
				this.CriarCampoSeNaoExiste(_nomeDaTabela, "FineValue")?.AsDecimal().Nullable();
				this.CriarCampoSeNaoExiste(_nomeDaTabela, "DocumentValue")?.AsDecimal().Nullable();
				// The other decimal columns use the provider's default precision, but this one is
				// fixed at 16 digits with 2 after the point, so its largest value is
				// 99999999999999.99.
				this.CriarCampoSeNaoExiste(_nomeDaTabela, "WithholdingTaxLine")?.AsDecimal(16, 2).Nullable();
				this.CriarCampoSeNaoExiste(_nomeDaTabela, "CompanyID")?.AsInt32().Nullable();
				this.CriarCampoSeNaoExiste(_nomeDaTabela, "NumeroNfse")?.AsString(50).Nullable();
				this.CriarCampoSeNaoExiste(_nomeDaTabela, "ValorDeMulta")?.AsDecimal().Nullable();
			}
			else 
			{
				Create.Table(_nomeDaTabela)
					.WithColumn("Id").AsInt32().PrimaryKey("PK_" + _nomeDaTabela + "_Id").Identity().NotNullable()
					.WithColumn("BoeId").AsInt32().Nullable()
					.WithColumn("DocType").AsInt32().Nullable()
					.WithColumn("DocEntry").AsInt32().Nullable()
					.WithColumn("Document").AsString(20).Nullable()
					.WithColumn("InstallmentId").AsInt32().Nullable()
					.WithColumn("InstallmentValue").AsDecimal().Nullable()
					.WithColumn("DicountValue").AsDecimal().Nullable()
					.WithColumn("FineValue").AsDecimal().Nullable()
					.WithColumn("DocumentValue").AsDecimal().Nullable()
					.WithColumn("WithholdingTaxLine").AsDecimal(16, 2).Nullable()
					.WithColumn("CompanyID").AsInt32().Nullable()
					.WithColumn("NumeroNfse").AsString(50).Nullable()
					.WithColumn("ValorDeMulta").AsDecimal().Nullable();
				
			}
		}

		public override void Down()
		{
			// The existence check lets Down run without error when the table is already gone.
			if (Schema.Table(_nomeDaTabela).Exists())
			{
				Delete.Table(_nomeDaTabela);
			}
		}
	}
}
