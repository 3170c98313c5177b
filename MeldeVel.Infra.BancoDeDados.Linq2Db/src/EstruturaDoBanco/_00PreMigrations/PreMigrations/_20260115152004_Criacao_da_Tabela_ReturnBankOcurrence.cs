/*
 * Defines a FluentMigrator migration that brings the ReturnBankOcurrence table to a fixed set of
 * columns. Up checks whether the table exists in the database and takes one of two paths. On an
 * existing table it calls the CriarCampoSeNaoExiste helper once per column. On a missing table it
 * builds the whole table in a single Create.Table chain. Both paths list the same columns with the
 * same types and lengths, so a column change must be made in both. Down drops the table only if it
 * is present.
 */
using System;
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// FluentMigrator orders migrations by this version number and records it in its version table once
/// Up succeeds. Editing the number makes the runner treat this as a new, unapplied migration, so it
/// would run again against databases that already have it.
/// </summary>
[Migration(20260115152004, "Criação da tabela IV_IB_ReturnBankOcurrence")]
public class _20260115152004_Criacao_da_Tabela_ReturnBankOcurrence : FluentMigrator.Migration
{

    /// <summary>
    /// The table name is computed once per instance from the entity's type name through
    /// PrefixoDeTabela. Up and Down both read this field, so they always target the same table. Any
    /// change to that helper's output would point both methods at a different table.
    /// </summary>
    private readonly string _nomeDaTabela = MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela(nameof(ReturnBankOcurrence));
    /// <summary>
    /// Up gives one of two results depending on the current schema. Either the missing columns are
    /// added to a table that already exists, or the full table is created from nothing.
    /// </summary>
    public override void Up()
    {
        // FluentMigrator runs this schema query right away, while the Create and Alter calls below
        // are only queued and run afterwards. The branch is therefore picked from the database
        // state at the moment Up is called.
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            // Each call in this branch passes the table name and a column name taken by nameof
            // from the entity. Because of the ?. operator, a null result from
            // CriarCampoSeNaoExiste skips the type, key and nullability calls for that column. The
            // ID line asks for an Int32 identity primary key named PK_ followed by the table name,
            // so for a table called T the constraint would be PK_T_ID.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.ID))?.AsInt32().PrimaryKey($"PK_{_nomeDaTabela}_ID").Identity().NotNullable();
            // Every column after ID is declared Nullable, so rows written before a column existed,
            // or written without it, stay valid. Int32 columns such as this one hold plain integer
            // values.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.ReturnOfBank))?.AsInt32().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.Status))?.AsInt32().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.Situation))?.AsInt32().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.OccurrenceCode))?.AsInt32().Nullable();
            // This is the first DateTime column in the table. It is stored as a single
            // date-and-time value, with no separate time-zone column.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.OccurrenceDate))?.AsDateTime().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.CreditDate))?.AsDateTime().Nullable();
            // In FluentMigrator, AsString(n) declares a Unicode string column capped at n
            // characters. Values longer than 30 characters here would be rejected or truncated by
            // the database, depending on the provider.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.Bank))?.AsString(30).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.Branch))?.AsString(50).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.BillOfExchange))?.AsInt32().Nullable();
            // Boolean columns such as this one are mapped by FluentMigrator to the provider's bit
            // or boolean type. Since they are nullable, they can hold three states: true, false
            // and null.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.Payment))?.AsBoolean().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.TransferorCode))?.AsString(60).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.BankPurse))?.AsString(60).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.AccountAccounting))?.AsString(60).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.OurNumber))?.AsString(60).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.ControlNumber))?.AsString(100).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.DocumentNumber))?.AsString(20).Nullable();
            // AsDecimal() with no arguments uses FluentMigrator's default precision and scale for
            // the provider. All the monetary columns from here through ValueIOF therefore share
            // the same precision and scale, and any value that needs more digits must set them
            // explicitly in both branches.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.ValueCredit))?.AsDecimal().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.ValueDiscount))?.AsDecimal().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.ValueInterest))?.AsDecimal().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.ValueFine))?.AsDecimal().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.OtherIncreases))?.AsDecimal().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.ValuePaid))?.AsDecimal().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.LowInRegistry))?.AsDecimal().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.CollectionRate))?.AsDecimal().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.ValueRelease))?.AsDecimal().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.ValueTax))?.AsDecimal().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.ValueIOF))?.AsDecimal().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.Identified))?.AsBoolean().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.Manual))?.AsBoolean().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.ModeId))?.AsInt32().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.ModeIdPrev))?.AsInt32().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.TypeCollect))?.AsString(20).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.TypeCollectPrev))?.AsString(20).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.InstallmentClosed))?.AsBoolean().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.CreateCreditCustomer))?.AsBoolean().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.CreateAdvanceCostumer))?.AsBoolean().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.UseCreditDateForPay))?.AsBoolean().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.NotDownloadBoeWithoutPayment))?.AsBoolean().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.ValueOfBoeDiffOfReturn))?.AsBoolean().Nullable();
            // This is an integer column, placed with the other Int32 reference columns in this
            // list such as DocEntry and AdvanceDocEntry.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.PayDocEntry))?.AsInt32().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.IsInstGrouped))?.AsBoolean().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.Divergence))?.AsString(100).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.DocType))?.AsInt32().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.DocEntry))?.AsInt32().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.Document))?.AsString(10).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.InstallmentId))?.AsInt32().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.CompanyId))?.AsInt32().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.CardCode))?.AsString(15).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.CardName))?.AsString(100).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.IsProcessed))?.AsBoolean().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.Description))?.AsString(400).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.BoeDueDate))?.AsDateTime().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.AdvanceDocEntry))?.AsInt32().Nullable();
            // This is the shortest column in the table, at 2 characters. Any value longer than
            // that does not fit.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.Uf))?.AsString(2).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.LogDoProcessamento))?.AsString(500).Nullable();
            // This is the widest column in the table, at 4000 characters. Lowering the length
            // later could truncate or reject data already stored here.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.QrCodePix))?.AsString(4000).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.LinkUrlPix))?.AsString(500).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.TxIdPix))?.AsString(100).Nullable();
            // The columns from here to the end of both lists use Portuguese names, but they follow
            // the same pattern of nullable columns with explicit lengths.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.OcorrenciaNome))?.AsString(100).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.ValorAbatimento))?.AsDecimal().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.DataVencimentoTitulo))?.AsDateTime().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.CodigoLcmDespesasCartorio))?.AsInt32().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.NossoNumeroCorrespondente))?.AsString(100).Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.CancelarAbatimento))?.AsBoolean().Nullable();
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.NaoAtualizarDadosCobranca))?.AsBoolean().Nullable();
            // This is the last column of the existing-table branch. It must match the final
            // WithColumn call of the Create.Table chain below, so both paths end up with the same
            // columns.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(ReturnBankOcurrence.AtualizaDataDeVencimento))?.AsBoolean().Nullable();
        }
        else
        {
            // This branch builds the table in one fluent chain. ID is declared first as an Int32
            // identity primary key, so the database supplies its value. Every other column is
            // nullable, which means a row can be inserted with no values given at all.
            Create.Table(_nomeDaTabela)
                .WithColumn(nameof(ReturnBankOcurrence.ID)).AsInt32().PrimaryKey($"PK_{_nomeDaTabela}_ID").Identity().NotNullable()
                .WithColumn(nameof(ReturnBankOcurrence.ReturnOfBank)).AsInt32().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.Status)).AsInt32().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.Situation)).AsInt32().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.OccurrenceCode)).AsInt32().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.OccurrenceDate)).AsDateTime().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.CreditDate)).AsDateTime().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.Bank)).AsString(30).Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.Branch)).AsString(50).Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.BillOfExchange)).AsInt32().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.Payment)).AsBoolean().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.TransferorCode)).AsString(60).Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.BankPurse)).AsString(60).Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.AccountAccounting)).AsString(60).Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.OurNumber)).AsString(60).Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.ControlNumber)).AsString(100).Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.DocumentNumber)).AsString(20).Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.ValueCredit)).AsDecimal().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.ValueDiscount)).AsDecimal().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.ValueInterest)).AsDecimal().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.ValueFine)).AsDecimal().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.OtherIncreases)).AsDecimal().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.ValuePaid)).AsDecimal().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.LowInRegistry)).AsDecimal().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.CollectionRate)).AsDecimal().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.ValueRelease)).AsDecimal().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.ValueTax)).AsDecimal().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.ValueIOF)).AsDecimal().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.Identified)).AsBoolean().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.Manual)).AsBoolean().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.ModeId)).AsInt32().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.ModeIdPrev)).AsInt32().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.TypeCollect)).AsString(20).Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.TypeCollectPrev)).AsString(20).Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.InstallmentClosed)).AsBoolean().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.CreateCreditCustomer)).AsBoolean().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.CreateAdvanceCostumer)).AsBoolean().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.UseCreditDateForPay)).AsBoolean().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.NotDownloadBoeWithoutPayment)).AsBoolean().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.ValueOfBoeDiffOfReturn)).AsBoolean().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.PayDocEntry)).AsInt32().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.IsInstGrouped)).AsBoolean().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.Divergence)).AsString(100).Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.DocType)).AsInt32().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.DocEntry)).AsInt32().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.Document)).AsString(10).Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.InstallmentId)).AsInt32().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.CompanyId)).AsInt32().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.CardCode)).AsString(15).Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.CardName)).AsString(100).Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.IsProcessed)).AsBoolean().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.Description)).AsString(400).Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.BoeDueDate)).AsDateTime().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.AdvanceDocEntry)).AsInt32().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.Uf)).AsString(2).Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.LogDoProcessamento)).AsString(500).Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.QrCodePix)).AsString(4000).Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.LinkUrlPix)).AsString(500).Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.TxIdPix)).AsString(100).Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.OcorrenciaNome)).AsString(100).Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.ValorAbatimento)).AsDecimal().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.DataVencimentoTitulo)).AsDateTime().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.CodigoLcmDespesasCartorio)).AsInt32().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.NossoNumeroCorrespondente)).AsString(100).Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.CancelarAbatimento)).AsBoolean().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.NaoAtualizarDadosCobranca)).AsBoolean().Nullable()
                .WithColumn(nameof(ReturnBankOcurrence.AtualizaDataDeVencimento)).AsBoolean().Nullable();
        }
    }

    /// <summary>
    /// Down reverses Up by dropping the whole table along with every row it holds. It does this
    /// even when Up only added columns to a table that already existed.
    /// </summary>
    public override void Down()
    {
        // Checking for the table first means that rolling back against a database where the table
        // is absent does nothing. Without the check, the runner would receive a drop command for a
        // table that is not there.
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            // The queued Delete.Table expression removes every column, the PK constraint created
            // in Up, and all data in the table.
            Delete.Table(_nomeDaTabela);
        }
    }
}
