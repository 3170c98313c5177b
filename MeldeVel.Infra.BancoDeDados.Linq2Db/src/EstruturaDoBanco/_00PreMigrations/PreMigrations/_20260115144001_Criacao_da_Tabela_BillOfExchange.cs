/*
 * Brings the database table for the BillOfExchange entity to the column set listed below, whatever
 * state the database starts in. Up asks the live schema whether the table exists. If it does, each
 * column name is passed through the CriarCampoSeNaoExiste extension, and the type chain is applied
 * only when that call returns a non-null builder. If it does not, one Create.Table chain declares
 * every column at once. Both branches list the same columns in the same order with the same types
 * and sizes, use a table name computed once into a field, and Down drops the table whenever it
 * exists.
 */
using FluentMigrator;

using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations;

/// <summary>
/// FluentMigrator orders migrations by this numeric version and records it once applied, so Up runs
/// once per database until Down rolls it back. The number must stay unique among the migrations.
/// Changing it would make already migrated databases treat this as a new migration and run Up
/// again. The description text is only a label and plays no part in choosing the table name used
/// below.
/// </summary>
[Migration(20260115144001, "Criação da tabela IV_IB_BillOfExchange")]
public class _20260115144001_Criacao_da_Tabela_BillOfExchange : Migration
{
    /// <summary>
    /// Computed once per instance from the entity class name through PrefixoDeTabela. Up, Down and
    /// the primary key name all use it, so all three address the same table. Because nameof yields
    /// the bare identifier BillOfExchange, renaming the entity class would change which table this
    /// migration targets on databases where it has not yet run.
    /// </summary>
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange));

    /// <summary>
    /// Picks between extending an existing table and creating a new one. Every column appears
    /// twice, once per branch. A column added, resized or retyped in one branch must be changed the
    /// same way in the other, or databases will end up with different schemas depending on which
    /// path they took. No column in either branch gets a default value.
    /// </summary>
    public override void Up()
    {
        // FluentMigrator runs this existence query when Up is called, before any of the
        // expressions gathered below are executed. So the branch reflects the schema as it stood
        // before this migration.
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            // The null-conditional means that whenever CriarCampoSeNaoExiste returns null, the
            // rest of the chain is skipped and no type, key or identity is set for that column.
            // The key name is built from the table name, so a table named T gets a key named
            // PK_T_ID. The 64-bit identity and not-null settings match the create branch.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.ID))?
                .AsInt64().PrimaryKey("PK_" + _nomeDaTabela + "_ID").Identity().NotNullable();

            // Column names come from nameof on the entity properties, so each column carries
            // exactly its property's identifier. Renaming a property would change the column this
            // migration adds on a database where it has not yet run. String columns here are
            // Unicode strings capped at the given length; this one holds up to 100 characters.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.OurNumber))?
                .AsString(100).Nullable();

            // A plain nullable 32-bit integer. Nothing in the schema limits which values it may
            // hold, so any range rules live outside this table.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.Status))?
                .AsInt32().Nullable();

            // Same shape as the previous column: nullable 32-bit integer with no default, so a row
            // inserted without it holds null rather than zero.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.Situation))?
                .AsInt32().Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.DocEntry))?
                .AsInt32().Nullable();

            // Capped at 15 characters. The same length is used for PayMethodCode,
            // CodigoMunicipioCobranca and BeneficiarioFinalCodigo, so values copied between them
            // fit either way.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.CardCode))?
                .AsString(15).Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.ContractBank))?
                .AsInt32().Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.CompanyID))?
                .AsInt32().Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.PayMethodCode))?
                .AsString(15).Nullable();

            // Date columns use AsDateTime with no default, so nothing fills them automatically.
            // DocDate and DueDate stay null until the application writes them.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.DocDate))?
                .AsDateTime().Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.DueDate))?
                .AsDateTime().Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.InstallmentID))?
                .AsInt32().Nullable();

            // The (16, 2) decimals allow 16 digits in total with 2 after the point, so the largest
            // value is 99999999999999.99. An amount like 10.555 has more decimals than the scale
            // allows, so the database either rounds it to two places or rejects it.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.InstallmentValue))?
                .AsDecimal(16, 2).Nullable();

            // The amount columns from here through ValueDocument all use the same (16, 2) shape,
            // so they can be added or compared without any precision mismatch between them.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.Correction))?
                .AsDecimal(16, 2).Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.InterestContractual))?
                .AsDecimal(16, 2).Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.InterestDayOfContract))?
                .AsDecimal(16, 2).Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.FineContract))?
                .AsDecimal(16, 2).Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.ValueAbatment))?
                .AsDecimal(16, 2).Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.ValueDiscount))?
                .AsDecimal(16, 2).Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.ValueFineLate))?
                .AsDecimal(16, 2).Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.ValueInterestDaysOfLate))?
                .AsDecimal(16, 2).Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.OtherIncreases))?
                .AsDecimal(16, 2).Nullable();

            // Same (16, 2) shape as the other amounts. If a wider or more precise type is needed
            // later, it must be changed in both branches, and existing databases need a separate
            // change, because this migration only adds missing columns.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.ValueDocument))?
                .AsDecimal(16, 2).Nullable();

            // Capped at 254 characters, like InformacaoCobranca further down. A longer value fails
            // on insert or update rather than being stored.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.DigitalLine))?
                .AsString(254).Nullable();

            // At 10 characters this is one of the narrowest string columns after Uf and
            // UfCobranca.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.Document))?
                .AsString(10).Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.ControlKey))?
                .AsString(30).Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.DocType))?
                .AsInt32().Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.ModeId))?
                .AsInt32().Nullable();

            // Capped at 250 characters, four fewer than the 254-character columns, so text moved
            // between them may not fit.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.Comments))?
                .AsString(250).Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.PayDocEntry))?
                .AsInt32().Nullable();

            // Boolean columns are nullable, so each has three states: true, false and null. Code
            // reading them has to treat null separately from false.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.SituationByHand))?
                .AsBoolean().Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.IsInstGrouped))?
                .AsBoolean().Nullable();

            // The counters from here through NumberOfXmlSent are nullable integers with no
            // default. A freshly inserted row holds null, not zero, until the application writes a
            // count.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.NumberOfPrints))?
                .AsInt32().Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.NumberOfEmailSent))?
                .AsInt32().Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.NumberOfBoeSent))?
                .AsInt32().Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.NumberOfDanfeSent))?
                .AsInt32().Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.NumberOfXmlSent))?
                .AsInt32().Nullable();

            // A 50-character string. The foreign-currency flag and the exchange rate are stored in
            // separate columns.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.BoeCurrency))?
                .AsString(50).Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.IsForeignCurrency))?
                .AsBoolean().Nullable();

            // The identifier is used exactly as spelled on the entity property. Correcting the
            // spelling in only one place would break the nameof link and create a differently
            // named column.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.BoeGeneretedBy))?
                .AsInt32().Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.BoeSavedByService))?
                .AsBoolean().Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.CardName))?
                .AsString(100).Nullable();

            // Uses the same (16, 2) amount shape as the earlier monetary columns.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.WithholdingTaxLine))?
                .AsDecimal(16, 2).Nullable();

            // Not filled by the database. With no default, the creation date is null unless the
            // inserting code sets it.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.DateCreate))?
                .AsDateTime().Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.Project))?
                .AsString(30).Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.CardFName))?
                .AsString(100).Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.AdvanceDocEntry))?
                .AsInt32().Nullable();

            // Holds at most two characters; a value such as "SP" fits exactly.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.Uf))?
                .AsString(2).Nullable();

            // From here on, several columns carry Portuguese identifiers. They are named exactly
            // like their properties, the same as the English ones above.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.DataDeEnvio))?
                .AsDateTime().Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.LinhaDigitavelRecalculada))?
                .AsBoolean().Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.ErroAoEnviarEmail))?
                .AsBoolean().Nullable();

            // Stored as a 30-character string rather than a number, so leading zeros and non-digit
            // characters are preserved.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.NumeroNfse))?
                .AsString(30).Nullable();

            // Desconto2, Desconto3 and DescontoFinanceiro use the same (16, 2) amount shape as the
            // earlier discount column.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.Desconto2))?
                .AsDecimal(16, 2).Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.Desconto3))?
                .AsDecimal(16, 2).Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.DataDoPagamento))?
                .AsDateTime().Nullable();

            // A 500-character string, the same cap as LinkUrlPix and ErroProcessamentoOnLine.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.QueryNfse))?
                .AsString(500).Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.DescontoFinanceiro))?
                .AsDecimal(16, 2).Nullable();

            // At 4000 characters this is one of the two widest string columns, together with
            // UltimaOcorrenciaErroEnvioEmail.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.QrCodePix))?
                .AsString(4000).Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.LinkUrlPix))?
                .AsString(500).Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.TxIdPix))?
                .AsString(100).Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.EhNotaFiscalTipoServico))?
                .AsBoolean().Nullable();

            // A nullable integer with no constraint tying it to a list of allowed values.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.TipoCobranca))?
                .AsInt32().Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.ErroProcessamentoOnLine))?
                .AsString(500).Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.CondicaoDePagamentoCodigo))?
                .AsInt32().Nullable();

            // Capped at 5 characters, wider than the 2-character Uf column, so the two do not
            // share a size rule.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.UfCobranca))?
                .AsString(5).Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.CodigoMunicipioCobranca))?
                .AsString(15).Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.BeneficiarioFinalCodigo))?
                .AsString(15).Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.BeneficiarioFinalNome))?
                .AsString(100).Nullable();

            // A nullable integer; nothing in the schema limits it to positive values.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.ParcelamentoCartao))?
                .AsInt32().Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.DataEnvioRecorrente))?
                .AsDateTime().Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.InformacaoCobranca))?
                .AsString(254).Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.InscricaoParceiro))?
                .AsString(20).Nullable();

            // AsDecimal with no arguments leaves precision and scale to the database provider's
            // default. Unlike the (16, 2) columns, its exact range and number of decimals depend
            // on which database runs the migration.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.TaxaMoeda))?
                .AsDecimal().Nullable();

            // Stored as a 20-character string, the same cap as InscricaoParceiro and
            // ContaVinculadaRetorno.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.NumeroDaFatura))?
                .AsString(20).Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.NossoNumeroCorrespondente))?
                .AsString(100).Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.DataDocumento))?
                .AsDateTime().Nullable();

            // Another decimal with provider-default precision. If it is later combined with the
            // (16, 2) amounts, its scale may differ from theirs.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.DespesaCartorio))?
                .AsDecimal().Nullable();

            // A nullable integer with no foreign key, so the schema does not check that the value
            // refers to any other row.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.CodigoLcmDespesasCartorio))?
                .AsInt32().Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.BoletoRenegociacaoAlternativa))?
                .AsBoolean().Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.ModeloDaNota))?
                .AsInt32().Nullable();

            // A 100-character string, kept separately from the integer ModeloDaNota column above
            // it.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.CodigoModeloDaNota))?
                .AsString(100).Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.ChaveBoletoApi))?
                .AsString(100).Nullable();

            // A 4000-character string. Text longer than that fails on write rather than being
            // kept.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.UltimaOcorrenciaErroEnvioEmail))?
                .AsString(4000).Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.DataCredito))?
                .AsDateTime().Nullable();

            // ValorPago through TaxaBancaria all use AsDecimal without precision, so they follow
            // the provider default rather than the (16, 2) shape used for the earlier amounts.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.ValorPago))?
                .AsDecimal().Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.ValorJurosPago))?
                .AsDecimal().Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.ValorMultaPaga))?
                .AsDecimal().Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.ValorDescontoConcedido))?
                .AsDecimal().Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.ValorAbatimentoConcedido))?
                .AsDecimal().Nullable();

            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.TaxaBancaria))?
                .AsDecimal().Nullable();

            // Capped at 20 characters.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.ContaVinculadaRetorno))?
                .AsString(20).Nullable();

            // Nullable date with no default, like the other date columns.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.DataOcorrencia))?
                .AsDateTime().Nullable();

            // The last column in this branch. A new column belongs after it here and after its
            // twin at the end of the create chain, with identical type and size.
            this.CriarCampoSeNaoExiste(_nomeDaTabela, nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.CloudFioriId))?
                .AsString(100).Nullable();
        }
        else
        {
            // Runs only when the table is absent. The whole column list is one fluent chain, so
            // every column is created unconditionally and none can be skipped, unlike the other
            // branch. The primary key, identity and key name match those set in the existing-table
            // branch.
            Create.Table(_nomeDaTabela)
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.ID))
                .AsInt64().PrimaryKey("PK_" + _nomeDaTabela + "_ID").Identity().NotNullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.OurNumber))
                .AsString(100).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.Status))
                .AsInt32().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.Situation))
                .AsInt32().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.DocEntry))
                .AsInt32().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.CardCode))
                .AsString(15).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.ContractBank))
                .AsInt32().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.CompanyID))
                .AsInt32().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.PayMethodCode))
                .AsString(15).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.DocDate))
                .AsDateTime().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.DueDate))
                .AsDateTime().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.InstallmentID))
                .AsInt32().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.InstallmentValue))
                .AsDecimal(16, 2).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.Correction))
                .AsDecimal(16, 2).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.InterestContractual))
                .AsDecimal(16, 2).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.InterestDayOfContract))
                .AsDecimal(16, 2).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.FineContract))
                .AsDecimal(16, 2).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.ValueAbatment))
                .AsDecimal(16, 2).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.ValueDiscount))
                .AsDecimal(16, 2).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.ValueFineLate))
                .AsDecimal(16, 2).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.ValueInterestDaysOfLate))
                .AsDecimal(16, 2).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.OtherIncreases))
                .AsDecimal(16, 2).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.ValueDocument))
                .AsDecimal(16, 2).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.DigitalLine))
                .AsString(254).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.Document))
                .AsString(10).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.ControlKey))
                .AsString(30).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.DocType))
                .AsInt32().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.ModeId))
                .AsInt32().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.Comments))
                .AsString(250).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.PayDocEntry))
                .AsInt32().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.SituationByHand))
                .AsBoolean().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.IsInstGrouped))
                .AsBoolean().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.NumberOfPrints))
                .AsInt32().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.NumberOfEmailSent))
                .AsInt32().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.NumberOfBoeSent))
                .AsInt32().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.NumberOfDanfeSent))
                .AsInt32().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.NumberOfXmlSent))
                .AsInt32().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.BoeCurrency))
                .AsString(50).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.IsForeignCurrency))
                .AsBoolean().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.BoeGeneretedBy))
                .AsInt32().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.BoeSavedByService))
                .AsBoolean().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.CardName))
                .AsString(100).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.WithholdingTaxLine))
                .AsDecimal(16, 2).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.DateCreate))
                .AsDateTime().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.Project))
                .AsString(30).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.CardFName))
                .AsString(100).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.AdvanceDocEntry))
                .AsInt32().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.Uf))
                .AsString(2).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.DataDeEnvio))
                .AsDateTime().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.LinhaDigitavelRecalculada))
                .AsBoolean().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.ErroAoEnviarEmail))
                .AsBoolean().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.NumeroNfse))
                .AsString(30).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.Desconto2))
                .AsDecimal(16, 2).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.Desconto3))
                .AsDecimal(16, 2).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.DataDoPagamento))
                .AsDateTime().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.QueryNfse))
                .AsString(500).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.DescontoFinanceiro))
                .AsDecimal(16, 2).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.QrCodePix))
                .AsString(4000).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.LinkUrlPix))
                .AsString(500).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.TxIdPix))
                .AsString(100).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.EhNotaFiscalTipoServico))
                .AsBoolean().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.TipoCobranca))
                .AsInt32().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.ErroProcessamentoOnLine))
                .AsString(500).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.CondicaoDePagamentoCodigo))
                .AsInt32().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.UfCobranca))
                .AsString(5).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.CodigoMunicipioCobranca))
                .AsString(15).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.BeneficiarioFinalCodigo))
                .AsString(15).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.BeneficiarioFinalNome))
                .AsString(100).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.ParcelamentoCartao))
                .AsInt32().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.DataEnvioRecorrente))
                .AsDateTime().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.InformacaoCobranca))
                .AsString(254).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.InscricaoParceiro))
                .AsString(20).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.TaxaMoeda))
                .AsDecimal().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.NumeroDaFatura))
                .AsString(20).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.NossoNumeroCorrespondente))
                .AsString(100).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.DataDocumento))
                .AsDateTime().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.DespesaCartorio))
                .AsDecimal().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.CodigoLcmDespesasCartorio))
                .AsInt32().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.BoletoRenegociacaoAlternativa))
                .AsBoolean().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.ModeloDaNota))
                .AsInt32().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.CodigoModeloDaNota))
                .AsString(100).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.ChaveBoletoApi))
                .AsString(100).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.UltimaOcorrenciaErroEnvioEmail))
                .AsString(4000).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.DataCredito))
                .AsDateTime().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.ValorPago))
                .AsDecimal().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.ValorJurosPago))
                .AsDecimal().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.ValorMultaPaga))
                .AsDecimal().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.ValorDescontoConcedido))
                .AsDecimal().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.ValorAbatimentoConcedido))
                .AsDecimal().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.TaxaBancaria))
                .AsDecimal().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.ContaVinculadaRetorno))
                .AsString(20).Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.DataOcorrencia))
                .AsDateTime().Nullable()
                .WithColumn(nameof(MeldeVel.Infra.BancoDeDados.Linq2Db.Entidades.BillOfExchange.CloudFioriId))
                .AsString(100).Nullable();
        }
    }

    /// <summary>
    /// Runs on rollback of this version. It undoes Up only by removing the table; no columns are
    /// dropped individually.
    /// </summary>
    public override void Down()
    {
        // The guard makes a rollback on a database without the table do nothing instead of failing
        // on a missing object.
        if (Schema.Table(_nomeDaTabela).Exists())
        {
            // Drops the whole table with all its rows, even when Up found the table already in
            // place and only added columns to it.
            Delete.Table(_nomeDaTabela);
        }
    }
}
