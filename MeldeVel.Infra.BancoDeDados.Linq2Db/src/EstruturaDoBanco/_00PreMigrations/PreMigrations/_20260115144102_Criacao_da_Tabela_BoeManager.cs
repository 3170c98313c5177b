/*
 * Brings the BoeManager table to a fixed column layout through FluentMigrator: if the table
 * already exists, Up adds each column one at a time through
 * ExtencoesParaMigration.CriarCampoSeNaoExiste, and otherwise it creates the whole table in one
 * statement. Both branches declare the same columns, types and sizes, so a change to one column
 * must be made in both. Down removes the table only when it is present.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations {
	/// <summary>
	/// FluentMigrator orders migrations by this numeric version and records it once applied, so Up
	/// does not run again for the same version.
	/// </summary>
	[Migration(20260115144102, "Criação da tabela IV_IB_BoeManager")]
	public class _20260115144102_Criacao_da_Tabela_BoeManager : Migration {
		public override void Up() {
			// The existence check lets this migration run against a database where the table was
			// made earlier, possibly with only some of these columns.
			if (Schema.Table(_nomeDaTabela).Exists()) {
				// The helper receives this migration, the table name and the column name; when it
				// returns null, the ?. operator skips the whole type, key and nullability chain
				// for that column.
				ExtencoesParaMigration
					.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ID")
					?.AsInt32().PrimaryKey($"PK_{_nomeDaTabela}_ID").Identity().NotNullable();

				ExtencoesParaMigration
					.CriarCampoSeNaoExiste(this, _nomeDaTabela, "Sel")
					?.AsBoolean().Nullable();

				ExtencoesParaMigration
					.CriarCampoSeNaoExiste(this, _nomeDaTabela, "OurNumber")
					?.AsString(100).Nullable();

				ExtencoesParaMigration
					.CriarCampoSeNaoExiste(this, _nomeDaTabela, "Status")
					?.AsInt32().Nullable();

				ExtencoesParaMigration
					.CriarCampoSeNaoExiste(this, _nomeDaTabela, "Situation")
					?.AsInt32().Nullable();

				ExtencoesParaMigration
					.CriarCampoSeNaoExiste(this, _nomeDaTabela, "Origin")
					?.AsInt32().Nullable();

				ExtencoesParaMigration
					.CriarCampoSeNaoExiste(this, _nomeDaTabela, "DocEntry")
					?.AsInt32().Nullable();

				ExtencoesParaMigration
					.CriarCampoSeNaoExiste(this, _nomeDaTabela, "CardCode")
					?.AsString(15).Nullable();

				ExtencoesParaMigration
					.CriarCampoSeNaoExiste(this, _nomeDaTabela, "CardName")
					?.AsString(250).Nullable();

				ExtencoesParaMigration
					.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ContractBank")
					?.AsInt32().Nullable();

				ExtencoesParaMigration
					.CriarCampoSeNaoExiste(this, _nomeDaTabela, "CompanyId")
					?.AsInt32().Nullable();

				ExtencoesParaMigration
					.CriarCampoSeNaoExiste(this, _nomeDaTabela, "PayMethodCode")
					?.AsString(15).Nullable();

				ExtencoesParaMigration
					.CriarCampoSeNaoExiste(this, _nomeDaTabela, "DueDate")
					?.AsDateTime().Nullable();

				ExtencoesParaMigration
					.CriarCampoSeNaoExiste(this, _nomeDaTabela, "DocDate")
					?.AsDateTime().Nullable();

				ExtencoesParaMigration
					.CriarCampoSeNaoExiste(this, _nomeDaTabela, "InstallId")
					?.AsInt32().Nullable();

				// Decimal(16, 2) keeps 16 digits in total, 2 of them after the point, so the
				// largest value is 99999999999999.99.
				ExtencoesParaMigration
					.CriarCampoSeNaoExiste(this, _nomeDaTabela, "InstallValue")
					?.AsDecimal(16, 2).Nullable();

				ExtencoesParaMigration
					.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ValueDocument")
					?.AsDecimal(16, 2).Nullable();

				ExtencoesParaMigration
					.CriarCampoSeNaoExiste(this, _nomeDaTabela, "DigitalLine")
					?.AsString(254).Nullable();

				ExtencoesParaMigration
					.CriarCampoSeNaoExiste(this, _nomeDaTabela, "Document")
					?.AsString(10).Nullable();

				ExtencoesParaMigration
					.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ControlKey")
					?.AsString(30).Nullable();

				ExtencoesParaMigration
					.CriarCampoSeNaoExiste(this, _nomeDaTabela, "DocType")
					?.AsInt32().Nullable();

				ExtencoesParaMigration
					.CriarCampoSeNaoExiste(this, _nomeDaTabela, "ModeId")
					?.AsInt32().Nullable();

				ExtencoesParaMigration
					.CriarCampoSeNaoExiste(this, _nomeDaTabela, "Comments")
					?.AsString(250).Nullable();
			} else {
				// On a new table, ID is an auto-numbered, non-null primary key and every other
				// column allows null, so rows can be inserted with any subset of the remaining
				// fields.
				Create.Table(_nomeDaTabela)
					.WithColumn("ID").AsInt32().PrimaryKey($"PK_{_nomeDaTabela}_ID").Identity().NotNullable()
					.WithColumn("Sel").AsBoolean().Nullable()
					.WithColumn("OurNumber").AsString(100).Nullable()
					.WithColumn("Status").AsInt32().Nullable()
					.WithColumn("Situation").AsInt32().Nullable()
					.WithColumn("Origin").AsInt32().Nullable()
					.WithColumn("DocEntry").AsInt32().Nullable()
					.WithColumn("CardCode").AsString(15).Nullable()
					.WithColumn("CardName").AsString(250).Nullable()
					.WithColumn("ContractBank").AsInt32().Nullable()
					.WithColumn("CompanyId").AsInt32().Nullable()
					.WithColumn("PayMethodCode").AsString(15).Nullable()
					.WithColumn("DueDate").AsDateTime().Nullable()
					.WithColumn("DocDate").AsDateTime().Nullable()
					.WithColumn("InstallId").AsInt32().Nullable()
					.WithColumn("InstallValue").AsDecimal(16, 2).Nullable()
					.WithColumn("ValueDocument").AsDecimal(16, 2).Nullable()
					.WithColumn("DigitalLine").AsString(254).Nullable()
					.WithColumn("Document").AsString(10).Nullable()
					.WithColumn("ControlKey").AsString(30).Nullable()
					.WithColumn("DocType").AsInt32().Nullable()
					.WithColumn("ModeId").AsInt32().Nullable()
					.WithColumn("Comments").AsString(250).Nullable();
			}
		}

		public override void Down() {
			// Checking first means Down does not fail when the table is already gone.
			if (Schema.Table(_nomeDaTabela).Exists()) {
				Delete.Table(_nomeDaTabela);
			}
		}

		/// <summary>
		/// The name is built from "BoeManager" by
		/// ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela when the instance is constructed. Up
		/// and Down both use it, so they always refer to the same table.
		/// </summary>
		private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("BoeManager");
	}
}
