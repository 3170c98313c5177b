/*
 * Registers a text user field on the OCRD table by adding its metadata row to CUFD in the test
 * database, and deletes that row on rollback. The version number in the attribute decides where it
 * runs among the other migrations, and the default transaction behaviour wraps each direction in a
 * transaction.
 */
using FluentMigrator;
using System;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes.TabelasDoSap
{
    /// <summary>
    /// Runs after the OCRD column migration, so the field it registers already exists.
    /// </summary>
    [Migration(20260101010200, TransactionBehavior.Default)]
    public class _20260101010200_CUFD_Criacao_Campo_Categoria_Financeira : Migration
    {
        /// <summary>
        /// Up adds exactly one row and computes nothing: FieldID is fixed at 1 instead of derived
        /// from existing CUFD rows.
        /// </summary>
        public override void Up()
        {
            // Name and AliasID carry the same value, and the optional text columns get empty
            // strings rather than nulls.
            Insert
                .IntoTable("CUFD")
                .Row(new
                {
                    TableID = "OCRD",
                    FieldID = 1,
                    Name = "IB_Categ_Fin",
                    Descr = "Categoria financeira",
                    TypeID = "A",
                    EditType = "N",
                    Size = 50,
                    ColSize = 50,
                    Dflt = string.Empty,
                    More = "N",
                    LinkedTbl = string.Empty,
                    Array = string.Empty,
                    FieldType = 0,
                    Mandatory = "N",
                    JrnlColSW = "N",
                    AliasID = "IB_Categ_Fin",
                    LinkedUDO = string.Empty,
                    DefValType = string.Empty
                });
        }

        public override void Down()
        {
            // Removes every CUFD row for OCRD named IB_Categ_Fin, not only the one Up inserted.
            Delete
                .FromTable("CUFD")
                .Row(new
                {
                    TableID = "OCRD",
                    Name = "IB_Categ_Fin"
                });
        }
    }
}
