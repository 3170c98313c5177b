/*
 * A FluentMigrator migration that creates a test table with an integer primary key and many
 * optional text, number and date columns, and drops it again on rollback. The runner calls Up when
 * applying the migration and Down when reverting it. Both methods check first whether the table
 * exists, so running either one when the database already matches does nothing.
 */
using FluentMigrator;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap {

    /// <summary>
    /// The runner uses this number as the migration's version. It applies migrations in ascending
    /// version order and skips any version it has already recorded as applied.
    /// </summary>
    [Migration(20260101000400)]
    public class _20260101000400_OBPL_Criacao_da_Tabelas_de_Filiais : Migration {

        /// <summary>
        /// Up and Down share this one name, so they check, create and drop the same table.
        /// </summary>
        private readonly string _nomeDaTabela = "OBPL";

        /// <summary>
        /// If the table already exists, Up returns without adding or changing any columns. An
        /// existing table with different columns is therefore left as it is.
        /// </summary>
        public override void Up() {

            // Se a tabela já existe, não precisa criar, retorna
            if (Schema.Table(_nomeDaTabela).Exists())
                return;

            // BPLId is the only column that cannot be null, because it is the primary key. Test
            // rows can be inserted with just that key. The numbers in AsString set each text
            // column's maximum length.
            Create.Table(_nomeDaTabela)
                  .WithColumn("BPLId"       ).AsInt32().PrimaryKey()
                  .WithColumn("BPLName"     ).AsString(100).Nullable()
                  .WithColumn("BPLFrName"   ).AsString(100).Nullable()
                  .WithColumn("VATRegNum"   ).AsString(12).Nullable()
                  .WithColumn("RepName"     ).AsString(15).Nullable()
                  .WithColumn("Industry"    ).AsString(20).Nullable()
                  .WithColumn("Business"    ).AsString(20).Nullable()
                  .WithColumn("Address"     ).AsString(254).Nullable()
                  .WithColumn("AddressFr"   ).AsString(254).Nullable()
                  .WithColumn("MainBPL"     ).AsString(1).Nullable()
                  .WithColumn("TxOffcNo"    ).AsString(3).Nullable()
                  .WithColumn("Disabled"    ).AsString(1).Nullable()
                  .WithColumn("LogInstanc"  ).AsInt32().Nullable()
                  .WithColumn("UserSign2"   ).AsInt16().Nullable()
                  .WithColumn("UpdateDate"  ).AsDateTime().Nullable()
                  .WithColumn("DflCust"     ).AsString(15).Nullable()
                  .WithColumn("DflVendor"   ).AsString(15).Nullable()
                  .WithColumn("DflWhs"      ).AsString(8).Nullable()
                  .WithColumn("DflTaxCode"  ).AsString(8).Nullable()
                  .WithColumn("RevOffice"   ).AsString(100).Nullable()
                  .WithColumn("TaxIdNum"    ).AsString(32).Nullable()
                  .WithColumn("TaxIdNum2"   ).AsString(32).Nullable()
                  .WithColumn("TaxIdNum3"   ).AsString(32).Nullable()
                  .WithColumn("AddtnlId"    ).AsString(32).Nullable()
                  .WithColumn("CompNature"  ).AsInt32().Nullable()
                  .WithColumn("EconActT"    ).AsInt32().Nullable()
                  .WithColumn("CredCOrig"   ).AsString(2).Nullable()
                  .WithColumn("IPIPeriod"   ).AsString(2).Nullable()
                  .WithColumn("CoopAssocT"  ).AsInt32().Nullable()
                  .WithColumn("PrefState"   ).AsString(3).Nullable()
                  .WithColumn("ProfTax"     ).AsInt32().Nullable()
                  .WithColumn("CompQualif"  ).AsInt32().Nullable()
                  .WithColumn("DeclType"    ).AsInt32().Nullable()
                  .WithColumn("AddrType"    ).AsString(100).Nullable()
                  .WithColumn("Street"      ).AsString(100).Nullable()
                  .WithColumn("StreetNo"    ).AsString(100).Nullable()
                  .WithColumn("Building"    ).AsString(100).Nullable()
                  .WithColumn("ZipCode"     ).AsString(20).Nullable()
                  .WithColumn("Block"       ).AsString(100).Nullable()
                  .WithColumn("City"        ).AsString(100).Nullable()
                  .WithColumn("State"       ).AsString(3).Nullable()
                  .WithColumn("County"      ).AsString(100).Nullable()
                  .WithColumn("Country"     ).AsString(3).Nullable()
                  .WithColumn("PmtClrAct"   ).AsString(15).Nullable()
                  .WithColumn("CommerReg"   ).AsString(60).Nullable()
                  .WithColumn("DateOfInc"   ).AsDateTime().Nullable()
                  .WithColumn("SPEDProf"    ).AsString(2).Nullable()
                  .WithColumn("EnvTypeNFe"  ).AsInt32().Nullable()
                  .WithColumn("Opt4ICMS"    ).AsString(1).Nullable()
                  .WithColumn("AliasName"   ).AsString(2000).Nullable()
                  .WithColumn("GlblLocNum"  ).AsString(50).Nullable()
                  .WithColumn("TaxRptFrm"   ).AsDateTime().Nullable()
                  .WithColumn("Suframa"     ).AsString(100).Nullable()
                  .WithColumn("DfltResWhs"  ).AsString(8).Nullable();


        }

        /// <summary>
        /// Down drops the table even when Up skipped creating it because it already existed.
        /// Rolling back can therefore remove a table this migration did not create.
        /// </summary>
        public override void Down() {
            // Returning early when the table is missing lets Down run twice without failing.
            if (!Schema.Table(_nomeDaTabela).Exists())
                return;

            // Dropping the table also removes every row stored in it.
            Delete.Table(_nomeDaTabela);
        }

    }
}
