/*
 * Brings one table to a fixed column layout with FluentMigrator, whatever state the database is
 * in. Up asks the live schema whether the table named by _nomeDaTabela exists. If it does, each
 * column goes through CriarCampoSeNaoExiste, and its type chain runs only when that helper returns
 * a builder. If it does not, the whole table is created in one Create.Table chain. In both paths
 * the binary RelatorioModeloFatura column comes last and is declared once per database, because
 * its raw type text differs between the HANA and SQL Server constants.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations.PreMigrations
{
    [Migration(20260115144201, "Criação da tabela IV_IB_ContractBank")]
    public partial class _20260115144201_Criacao_da_Tabela_ContractBank : Migration
    {
        /// <summary>
        /// FluentMigrator calls Up when it migrates the database past this migration's version. The
        /// calls below do not run SQL at once: they are collected as expressions and run in the
        /// order they are declared. The runner records the version after success, so on a database
        /// that already lists this version, Up is not called again.
        /// </summary>
        public override void Up()
        {
            // Exists() queries the live schema while Up builds its expressions, so the branch is
            // fixed for this run. Both branches declare the same columns with the same types and
            // lengths. A column added, renamed or resized in one list must be changed in the other
            // as well. Otherwise a freshly created table and a table brought up to date in place
            // end up with different layouts.
            if (Schema.Table(_nomeDaTabela).Exists())
            {
                // When the helper returns null, the ?. operator skips the whole chain and nothing
                // is declared for that column; every column below uses this pattern. ID becomes an
                // identity primary key. The constraint name is built from the table name: for a
                // table named Tabela it would be PK_Tabela_ID.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "ID")?.AsInt32().PrimaryKey($"PK_{_nomeDaTabela}_ID").Identity().NotNullable();
                // Every column from here on is Nullable. On a table that already holds rows, a new
                // column is filled with NULL for those rows. A NOT NULL column with no default
                // would be refused on a populated table, so nullability is what lets this branch
                // extend an existing table.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "Date")?.AsDateTime().Nullable();
                // AsString maps to a variable-length Unicode string type whose length is counted
                // in characters, so a 61-character description does not fit here.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "Description")?.AsString(60).Nullable();
                // Stored as a plain integer code. The database puts no limit on which values are
                // valid, so the meaning of each number is up to whatever reads the column.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "ContractType")?.AsInt32().Nullable();
                // An Int32 with no check constraint, so the database accepts zero or negative day
                // counts here.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "MinimumDaysForDueDate")?.AsInt32().Nullable();
                // Text rather than a number, so leading zeros survive: a code written as 0012
                // stays 0012 instead of becoming 12.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "TransferorCode")?.AsString(20).Nullable();
                // Remittance and return directories are capped at 254 characters; a longer path
                // does not fit in these columns.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "DirectoryPathOfRemittance")?.AsString(254).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "DirectoryPathOfReturn")?.AsString(254).Nullable();
                // Layout names for remittance, return and BOE each take up to 100 characters.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "LayoutRemittance")?.AsString(100).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "LayoutReturn")?.AsString(100).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "LayoutBOE")?.AsString(100).Nullable();
                // The only Int16 column in the list. It holds values from -32768 to 32767, and a
                // code outside that range would need a wider type in both branches.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "IdentifyBOEBy")?.AsInt16().Nullable();
                // 4000 is the largest fixed length a Unicode string column takes on SQL Server.
                // Longer text would need a MAX type, which AsString(4000) does not produce.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "Demonstrative")?.AsString(4000).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "InstructionForBillOfExchangeMemo")?.AsString(4000).Nullable();
                // Flags use AsBoolean. Being nullable, each one can hold true, false or NULL, so
                // whatever reads the column has to decide what a missing value means.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "UseDueDateIfUserFieldIsNull")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "CheckValueOfBoeDiffOfReturn")?.AsBoolean().Nullable();
                // An Int32 sequence counter tops out at 2147483647; a value past that does not fit
                // the column type.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "SequenceRemittance")?.AsInt32().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "RemittanceFileName")?.AsString(100).Nullable();
                // A plain nullable integer. No foreign key is declared in this migration, so the
                // database does not check that the value points at an existing row.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "CompanyID")?.AsInt32().Nullable();
                // Payment method code as 15-character text, with no declared reference to another
                // table.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "PayMethCode")?.AsString(15).Nullable();
                // Another unconstrained nullable integer, like CompanyID.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "BankKey")?.AsInt32().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "Branch")?.AsString(50).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "Account")?.AsString(15).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "BankGenerateOurNumber")?.AsBoolean().Nullable();
                // The our-number range and its next value are 60-character text. Any comparison
                // done in SQL is therefore textual: '10' sorts before '9', and '0010' is not equal
                // to '10'.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "BeginOurNumber")?.AsString(60).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "EndOurNumber")?.AsString(60).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "NextOurNumber")?.AsString(60).Nullable();
                // The accounting account columns that follow are all 15-character strings, the
                // same width as Account, so a value copied between them fits.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "AccountAccounting")?.AsString(15).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "AccountExpenses")?.AsString(15).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "LowOnRegistryAccount")?.AsString(15).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "AccountDown")?.AsString(15).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "AccountDiscount")?.AsString(15).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "AccountTax")?.AsString(15).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "AccountIOF")?.AsString(15).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "UseCreditDateForPay")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "GenerateBoeForeignCurrency")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "BankEmitBillOfExchange")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "OtherInfo1")?.AsString(20).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "OtherInfo2")?.AsString(20).Nullable();
                // At most two characters.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "Accepted")?.AsString(2).Nullable();
                // At most three characters. Mapping code and queries must use the column name
                // exactly as spelled here.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "CurrencySimbol")?.AsString(3).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "DocumentType")?.AsString(10).Nullable();
                // FineInPercent and PercentageInBillOfExchange are flags stored apart from the
                // Fine and Interest amounts that follow.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "FineInPercent")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "PercentageInBillOfExchange")?.AsBoolean().Nullable();
                // AsDecimal is given no precision or scale, so the number of digits kept comes
                // from the generator's default for decimal rather than from this code. The same
                // holds for Interest and DiscountBoePerc.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "Fine")?.AsDecimal().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "Interest")?.AsDecimal().Nullable();
                // Protest is an integer. The three Message flags after it are separate booleans
                // for fine, interest and protest.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "Protest")?.AsInt32().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "MessageFine")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "MessageInterest")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "MessageProtest")?.AsBoolean().Nullable();
                // ModeId and the other ...ModeId columns are integer codes with no check
                // constraint, so any Int32 is accepted.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "ModeId")?.AsInt32().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "ChangeReturnOcurr")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "ReturnNotAccounting")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "PostReturnAccount")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "PrjCode")?.AsString(8).Nullable();
                // LowReturnCode is an integer. JournalMemo below, at 300 characters, is the widest
                // text column apart from the 4000-character ones.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "LowReturnCode")?.AsInt32().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "JournalMemo")?.AsString(300).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "AllowInputDebitFromBank")?.AsBoolean().Nullable();
                // An integer id with no constraint tying it to another table.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "InstallmentClosedBehaviorId")?.AsInt32().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "DiscountBoeEnabled")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "DiscountBoeModeId")?.AsInt32().Nullable();
                // DiscountBoePerc is decimal, so it can hold fractions, unlike the integer
                // AdvDiscountPrcnt columns further down.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "DiscountBoePerc")?.AsDecimal().Nullable();
                // The ...BoeField columns hold up to 20 characters of text each.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "DiscountBoeField")?.AsString(20).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "InterestBoeEnabled")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "InterestBoeModeId")?.AsInt32().Nullable();
                // Same 20-character width as DiscountBoeField; the two interest field columns
                // after it share it.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "InterestFineBoeField")?.AsString(20).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "DefaultInterestBoeField")?.AsString(20).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "DueDateInterestBoeModeId")?.AsInt32().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "InstallmentInterestBoeField")?.AsString(20).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "CheckIfPartnerHasCredit")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "CheckIfNumberNote")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "CheckIfUseIdForDocNum")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "CheckIfCodeInterest")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "CheckIfCodeFine")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "UseCustomNumber")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "DontProcessExtractValueWithZero")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "CopyObservationOption")?.AsBoolean().Nullable();
                // Despite the Use prefix, this is text of up to 10 characters, not a flag.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "UseBankCode")?.AsString(10).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "CipCode")?.AsString(10).Nullable();
                // Same 100-character width as the other layout columns.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "LayoutExtractBank")?.AsString(100).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "DrawerGuarantor")?.AsString(250).Nullable();
                // The drawer/guarantor type id and number are both text, two and 20 characters
                // long. Punctuation such as dots and slashes can therefore be stored along with
                // the digits.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "DrawerGuarantorCnpjCpfTypeId")?.AsString(2).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "DrawerGuarantorCnpjCpf")?.AsString(20).Nullable();
                // Place of payment takes up to 250 characters.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "PlacePayment")?.AsString(250).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "ProtestInBusinessDays")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "EnableAdvancementDiscount")?.AsBoolean().Nullable();
                // Advance discount settings come in three numbered slots. Days, percent, discount
                // and user field each have columns with suffixes 1 to 3, and a slot is read across
                // the columns that share its suffix.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "AdvDiscountDaysExp1")?.AsInt32().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "AdvDiscountDaysExp2")?.AsInt32().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "AdvDiscountDaysExp3")?.AsInt32().Nullable();
                // The percentages are Int32, so only whole numbers fit. A value of 2.5 cannot be
                // stored; it has to become 2 or 3 before it is written.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "AdvDiscountPrcnt1")?.AsInt32().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "AdvDiscountPrcnt2")?.AsInt32().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "AdvDiscountPrcnt3")?.AsInt32().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "AdvancementDiscount1")?.AsInt32().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "AdvancementDiscount2")?.AsInt32().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "AdvancementDiscount3")?.AsInt32().Nullable();
                // Spelled AdvInstamentUserField; mapping code must use this exact name.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "AdvInstamentUserField1")?.AsString(50).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "AdvInstamentUserField2")?.AsString(50).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "AdvInstamentUserField3")?.AsString(50).Nullable();
                // RemittanceBranch is 40 characters while Branch is 50, so a 45-character Branch
                // value would not fit if copied here.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "RemittanceAccountEnabled")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "RemittanceBranch")?.AsString(40).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "RemittanceAccount")?.AsString(15).Nullable();
                // The first of these code columns has no numeric suffix, and the next four run
                // from 2 to 5.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "OcrCode")?.AsString(10).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "OcrCode2")?.AsString(10).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "OcrCode3")?.AsString(10).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "OcrCode4")?.AsString(10).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "OcrCode5")?.AsString(10).Nullable();
                // The cost-center and journal-entry flags that follow are independent nullable
                // booleans. No constraint links one to another.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "EnableCenterCost")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "AllowCenterCostChangeOnReturn")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "EnableCenterCostForJournalEntries")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "UpdateJournalEntryRevenues")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "UpdateJournalEntryExpenses")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "UpdateJournalEntryOther")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "NotDownloadBoeWithoutPayment")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "DownPaymentWithCheckIsAlwaysPaid")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "NotAccountExpense")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "NotAddJournalEntryWithoutValue")?.AsBoolean().Nullable();
                // The integer id and its on/off flag on the next line are separate columns, and
                // nothing in the schema ties one to the other.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "CustomImageForBanksId")?.AsInt32().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "UseCustomImageForBanks")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "SifraCorrespondenteBradesco")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "InformarCodigoDeInstrucao1")?.AsBoolean().Nullable();
                // Each instruction code sits next to its Informar flag. Both are nullable, so a
                // code can be stored while its flag is NULL or false.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "CodigoDeInstrucao1")?.AsString(10).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "InformarCodigoDeInstrucao2")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "CodigoDeInstrucao2")?.AsString(10).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "FdicCorrespondenteBradesco")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "LsInterbankCorrespondenteBradesco")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "NAFomentoMercantil")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "CorrespondingBank")?.AsInt32().Nullable();
                // One more independent nullable flag.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "ConcatHistWithNrDocInBankExtract")?.AsBoolean().Nullable();
                // Image paths allow 255 characters, one more than the 254 used for the remittance
                // and return directories.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "PathForImageLogo")?.AsString(255).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "CampaignImagePath")?.AsString(255).Nullable();
                // Width and height are plain integers; no unit is stored with them.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "CampaignImageDimensionWidth")?.AsInt32().Nullable();
                // The height column is named CampaignImageDimensionHegth, and queries and mappings
                // have to use that spelling.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "CampaignImageDimensionHegth")?.AsInt32().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "GenerateRemitanceWithMessagesByItauBoeNfse")?.AsBoolean().Nullable();
                // The automatic remittance and return options are plain flags.
                // FilterToIdentifyReturnFiles a few columns below is their 100-character text
                // companion.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "UseGenerateAutomaticRemittance")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "UseProcessAutomaticReturn")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "PrintBoeOnlyAfterConfirmed")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "FilterToIdentifyReturnFiles")?.AsString(100).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "GroupedBoeOnAutomaticGeneration")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "ChangeBoeBeneficiary")?.AsBoolean().Nullable();
                // 250 characters of text, paired with the ChangeBoeBeneficiary flag above it.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "IdentificationBoeBeneficiary")?.AsString(250).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "UseTagAddressRecipient")?.AsBoolean().Nullable();
                // 60 characters of text, paired with the UseTagAddressRecipient flag above it.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "TagAddressRecipient")?.AsString(60).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "AddBankRateToTheAmountOfCredit")?.AsBoolean().Nullable();
                // Many of the names from here on are Portuguese. Columns are matched by name, so
                // they have to be referenced exactly as written, without translating or changing
                // them.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "DiasParaBaixaOuDevolucao")?.AsInt32().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "CreditarCustaComCartorio")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "ValidarCadastroNaRemessaDebitoCc")?.AsBoolean().Nullable();
                // This directory takes 250 characters, not the 254 of DirectoryPathOfRemittance
                // and DirectoryPathOfReturn.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "DiretorioParaRetornoDeDebitoCc")?.AsString(250).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "FiltroParaArquivoDeDebitoCc")?.AsString(50).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "NaoContabilizarDescontoNoRetorno")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "GerarMensagem7FrenteBoleto")?.AsBoolean().Nullable();
                // An integer code with no check constraint.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "TipoIdentificadorDebito")?.AsInt32().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "BancoEnviaBoletoPorEmail")?.AsBoolean().Nullable();
                // This column and AplicarJurosAposDiaDoVencimento below are integers, not flags.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "AplicarMultaAposDiaDoVencimento")?.AsInt32().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "ItemCodeAdvancementForClient")?.AsString(15).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "AplicarJurosAposDiaDoVencimento")?.AsInt32().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "PermitirDefinirDataCreditoNoRetorno")?.AsBoolean().Nullable();
                // Spelled DescontoPorDiaDeAnteripacao; the name must be used exactly as written.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "DescontoPorDiaDeAnteripacao")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "TipoDataBaixaRetorno")?.AsInt32().Nullable();
                // An Int32 with no range check, so the database does not refuse a day outside 1 to
                // 31.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "DiaLimitePagamento")?.AsInt32().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "ImprimirModeloFaturaComBoleto")?.AsBoolean().Nullable();
                // Text of up to 4000 characters. Its binary partner RelatorioModeloFatura is
                // declared after the list, once for each database.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "QueryRelatorioModeloFatura")?.AsString(4000).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "NomeDoPdfRelatorioModeloFatura")?.AsString(100).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "GerarArquivoCsvEmailClienteRemessa")?.AsBoolean().Nullable();
                // Another 250-character directory column.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "DiretorioParaArquivoCsvEmailClienteRemessa")?.AsString(250).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "ItemDeFormularioPadrao")?.AsInt32().Nullable();
                // Starts the online-registration group: a flag, a 100-character version, then the
                // key, URL and token columns.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "RegistrarBoletoOnlineApi")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "VersaoApi")?.AsString(100).Nullable();
                // The three authentication key columns, both URL columns and TokenApi each take up
                // to 4000 characters of text.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "ChaveAutenticacao1Api")?.AsString(4000).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "ChaveAutenticacao2Api")?.AsString(4000).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "ChaveAutenticacao3Api")?.AsString(4000).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "UrlTokenApi")?.AsString(4000).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "UrlRegistroBoletoApi")?.AsString(4000).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "TokenApi")?.AsString(4000).Nullable();
                // A DateTime next to the text token. A NULL here leaves the token with no stored
                // expiry.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "ValidadeTokenApi")?.AsDateTime().Nullable();
                // An integer code with no check constraint.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "TipoAmbienteApi")?.AsInt32().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "GerarRegistroNotaFiscalNaRemessa")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "NaoGerarBoletoParceiroTemCreditoFilial")?.AsBoolean().Nullable();
                // Stores an integer, not binary data.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "CertificadoApi")?.AsInt32().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "Inativo")?.AsBoolean().Nullable();
                // 30-character text rather than a date type, so the database neither validates nor
                // orders it as a date. Inativo above is a separate flag.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "DataInativacao")?.AsString(30).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "AtualizarLinhaDigitavelNoRetorno")?.AsBoolean().Nullable();
                // An integer code with no check constraint.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "ConfigTelefoneNoParceiro")?.AsInt32().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "GravarQueryNfseNoBoleto")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "ExecutarValidacaoRemessa")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "UsarDadoFiscalFilialNotaNoBoleto")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "ImprimirNumeroNfseNoNrDocumento")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "AtualizarBoletoVencidoJuroMulta")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "BuscarIdentificacaoClienteNoBancoNoDocumento")?.AsBoolean().Nullable();
                // A plain flag; the key it may use is stored further down in ChavePix.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "GerarQrCodePix")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "BaixarCrNaContaDoRetorno")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "OrigemNrDocumento")?.AsInt32().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "TipoProtestoNegativacao")?.AsInt32().Nullable();
                // Up to 200 characters. The key's kind is held separately in the integer
                // TipoChavePix.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "ChavePix")?.AsString(200).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "ConsiderarMultaJurosDoDocumento")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "NaoValidarArquivoImportadoOutroContrato")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "NaoContabilizarAbatimentoNoRetorno")?.AsBoolean().Nullable();
                // The VAN API group is a flag, an integer code and a second flag.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "IntegracaoVanApi")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "VanApiCodigo")?.AsInt32().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "VanApiNaoSalvarArquivoRemessaDiretorio")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "OutrasInformacoes3")?.AsString(50).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "TipoChavePix")?.AsInt32().Nullable();
                // A flag with its 100-character version column on the next line.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "HabilitarWebHook")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "VersaoWebHook")?.AsString(100).Nullable();
                // These two account columns take 100 characters, wider than the 15 used by the
                // Account... columns above.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "ContaContabilMultaJuros")?.AsString(100).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "ContaContabilDescontoPadrao")?.AsString(100).Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "NaoConsiderarConfiguracaoMoedas")?.AsBoolean().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "UtilizarRateioCreditoEntreFilial")?.AsBoolean().Nullable();
                // Integer codes with no check constraint.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "TipoEmissaoDistribuicaoTitulo")?.AsInt32().Nullable();
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "TipoContabilizacaoDespesaCartorio")?.AsInt32().Nullable();
                // Last of the ordinary columns. The binary column follows separately because its
                // type text is written per database.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "CloudFioriId")?.AsString(100).Nullable();

                // AsCustom hands the type text to the database unchanged, so it is not translated
                // between engines. This call pairs BLOB with the HANA constant passed as the third
                // argument.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "RelatorioModeloFatura", ConstantesDoBancoDados.HanaForMigration)?.AsCustom("BLOB").Nullable();
                // Same column name with SQL Server's varbinary(MAX) and the SQL Server constant.
                // The pair mirrors the IfDatabase pair in the create branch, so both branches use
                // the same type text per database.
                this.CriarCampoSeNaoExiste(_nomeDaTabela, "RelatorioModeloFatura", ConstantesDoBancoDados.SqlServerForMigration)?.AsCustom("varbinary(MAX)").Nullable();
            }
            else
            {
                // Creates the whole table in one statement, with columns in the order of the
                // WithColumn calls. Columns added in place by the other branch go to the end of an
                // existing table instead, so code has to read columns by name, not by position.
                Create.Table(_nomeDaTabela)
                    .WithColumn("ID").AsInt32().PrimaryKey($"PK_{_nomeDaTabela}_ID").Identity().NotNullable()
                    .WithColumn("Date").AsDateTime().Nullable()
                    .WithColumn("Description").AsString(60).Nullable()
                    .WithColumn("ContractType").AsInt32().Nullable()
                    .WithColumn("MinimumDaysForDueDate").AsInt32().Nullable()
                    .WithColumn("TransferorCode").AsString(20).Nullable()
                    .WithColumn("DirectoryPathOfRemittance").AsString(254).Nullable()
                    .WithColumn("DirectoryPathOfReturn").AsString(254).Nullable()
                    .WithColumn("LayoutRemittance").AsString(100).Nullable()
                    .WithColumn("LayoutReturn").AsString(100).Nullable()
                    .WithColumn("LayoutBOE").AsString(100).Nullable()
                    .WithColumn("IdentifyBOEBy").AsInt16().Nullable()
                    .WithColumn("Demonstrative").AsString(4000).Nullable()
                    .WithColumn("InstructionForBillOfExchangeMemo").AsString(4000).Nullable()
                    .WithColumn("UseDueDateIfUserFieldIsNull").AsBoolean().Nullable()
                    .WithColumn("CheckValueOfBoeDiffOfReturn").AsBoolean().Nullable()
                    .WithColumn("SequenceRemittance").AsInt32().Nullable()
                    .WithColumn("RemittanceFileName").AsString(100).Nullable()
                    .WithColumn("CompanyID").AsInt32().Nullable()
                    .WithColumn("PayMethCode").AsString(15).Nullable()
                    .WithColumn("BankKey").AsInt32().Nullable()
                    .WithColumn("Branch").AsString(50).Nullable()
                    .WithColumn("Account").AsString(15).Nullable()
                    .WithColumn("BankGenerateOurNumber").AsBoolean().Nullable()
                    .WithColumn("BeginOurNumber").AsString(60).Nullable()
                    .WithColumn("EndOurNumber").AsString(60).Nullable()
                    .WithColumn("NextOurNumber").AsString(60).Nullable()
                    .WithColumn("AccountAccounting").AsString(15).Nullable()
                    .WithColumn("AccountExpenses").AsString(15).Nullable()
                    .WithColumn("LowOnRegistryAccount").AsString(15).Nullable()
                    .WithColumn("AccountDown").AsString(15).Nullable()
                    .WithColumn("AccountDiscount").AsString(15).Nullable()
                    .WithColumn("AccountTax").AsString(15).Nullable()
                    .WithColumn("AccountIOF").AsString(15).Nullable()
                    .WithColumn("UseCreditDateForPay").AsBoolean().Nullable()
                    .WithColumn("GenerateBoeForeignCurrency").AsBoolean().Nullable()
                    .WithColumn("BankEmitBillOfExchange").AsBoolean().Nullable()
                    .WithColumn("OtherInfo1").AsString(20).Nullable()
                    .WithColumn("OtherInfo2").AsString(20).Nullable()
                    .WithColumn("Accepted").AsString(2).Nullable()
                    .WithColumn("CurrencySimbol").AsString(3).Nullable()
                    .WithColumn("DocumentType").AsString(10).Nullable()
                    .WithColumn("FineInPercent").AsBoolean().Nullable()
                    .WithColumn("PercentageInBillOfExchange").AsBoolean().Nullable()
                    .WithColumn("Fine").AsDecimal().Nullable()
                    .WithColumn("Interest").AsDecimal().Nullable()
                    .WithColumn("Protest").AsInt32().Nullable()
                    .WithColumn("MessageFine").AsBoolean().Nullable()
                    .WithColumn("MessageInterest").AsBoolean().Nullable()
                    .WithColumn("MessageProtest").AsBoolean().Nullable()
                    .WithColumn("ModeId").AsInt32().Nullable()
                    .WithColumn("ChangeReturnOcurr").AsBoolean().Nullable()
                    .WithColumn("ReturnNotAccounting").AsBoolean().Nullable()
                    .WithColumn("PostReturnAccount").AsBoolean().Nullable()
                    .WithColumn("PrjCode").AsString(8).Nullable()
                    .WithColumn("LowReturnCode").AsInt32().Nullable()
                    .WithColumn("JournalMemo").AsString(300).Nullable()
                    .WithColumn("AllowInputDebitFromBank").AsBoolean().Nullable()
                    .WithColumn("InstallmentClosedBehaviorId").AsInt32().Nullable()
                    .WithColumn("DiscountBoeEnabled").AsBoolean().Nullable()
                    .WithColumn("DiscountBoeModeId").AsInt32().Nullable()
                    .WithColumn("DiscountBoePerc").AsDecimal().Nullable()
                    .WithColumn("DiscountBoeField").AsString(20).Nullable()
                    .WithColumn("InterestBoeEnabled").AsBoolean().Nullable()
                    .WithColumn("InterestBoeModeId").AsInt32().Nullable()
                    .WithColumn("InterestFineBoeField").AsString(20).Nullable()
                    .WithColumn("DefaultInterestBoeField").AsString(20).Nullable()
                    .WithColumn("DueDateInterestBoeModeId").AsInt32().Nullable()
                    .WithColumn("InstallmentInterestBoeField").AsString(20).Nullable()
                    .WithColumn("CheckIfPartnerHasCredit").AsBoolean().Nullable()
                    .WithColumn("CheckIfNumberNote").AsBoolean().Nullable()
                    .WithColumn("CheckIfUseIdForDocNum").AsBoolean().Nullable()
                    .WithColumn("CheckIfCodeInterest").AsBoolean().Nullable()
                    .WithColumn("CheckIfCodeFine").AsBoolean().Nullable()
                    .WithColumn("UseCustomNumber").AsBoolean().Nullable()
                    .WithColumn("DontProcessExtractValueWithZero").AsBoolean().Nullable()
                    .WithColumn("CopyObservationOption").AsBoolean().Nullable()
                    .WithColumn("UseBankCode").AsString(10).Nullable()
                    .WithColumn("CipCode").AsString(10).Nullable()
                    .WithColumn("LayoutExtractBank").AsString(100).Nullable()
                    .WithColumn("DrawerGuarantor").AsString(250).Nullable()
                    .WithColumn("DrawerGuarantorCnpjCpfTypeId").AsString(2).Nullable()
                    .WithColumn("DrawerGuarantorCnpjCpf").AsString(20).Nullable()
                    .WithColumn("PlacePayment").AsString(250).Nullable()
                    .WithColumn("ProtestInBusinessDays").AsBoolean().Nullable()
                    .WithColumn("EnableAdvancementDiscount").AsBoolean().Nullable()
                    .WithColumn("AdvDiscountDaysExp1").AsInt32().Nullable()
                    .WithColumn("AdvDiscountDaysExp2").AsInt32().Nullable()
                    .WithColumn("AdvDiscountDaysExp3").AsInt32().Nullable()
                    .WithColumn("AdvDiscountPrcnt1").AsInt32().Nullable()
                    .WithColumn("AdvDiscountPrcnt2").AsInt32().Nullable()
                    .WithColumn("AdvDiscountPrcnt3").AsInt32().Nullable()
                    .WithColumn("AdvancementDiscount1").AsInt32().Nullable()
                    .WithColumn("AdvancementDiscount2").AsInt32().Nullable()
                    .WithColumn("AdvancementDiscount3").AsInt32().Nullable()
                    .WithColumn("AdvInstamentUserField1").AsString(50).Nullable()
                    .WithColumn("AdvInstamentUserField2").AsString(50).Nullable()
                    .WithColumn("AdvInstamentUserField3").AsString(50).Nullable()
                    .WithColumn("RemittanceAccountEnabled").AsBoolean().Nullable()
                    .WithColumn("RemittanceBranch").AsString(40).Nullable()
                    .WithColumn("RemittanceAccount").AsString(15).Nullable()
                    .WithColumn("OcrCode").AsString(10).Nullable()
                    .WithColumn("OcrCode2").AsString(10).Nullable()
                    .WithColumn("OcrCode3").AsString(10).Nullable()
                    .WithColumn("OcrCode4").AsString(10).Nullable()
                    .WithColumn("OcrCode5").AsString(10).Nullable()
                    .WithColumn("EnableCenterCost").AsBoolean().Nullable()
                    .WithColumn("AllowCenterCostChangeOnReturn").AsBoolean().Nullable()
                    .WithColumn("EnableCenterCostForJournalEntries").AsBoolean().Nullable()
                    .WithColumn("UpdateJournalEntryRevenues").AsBoolean().Nullable()
                    .WithColumn("UpdateJournalEntryExpenses").AsBoolean().Nullable()
                    .WithColumn("UpdateJournalEntryOther").AsBoolean().Nullable()
                    .WithColumn("NotDownloadBoeWithoutPayment").AsBoolean().Nullable()
                    .WithColumn("DownPaymentWithCheckIsAlwaysPaid").AsBoolean().Nullable()
                    .WithColumn("NotAccountExpense").AsBoolean().Nullable()
                    .WithColumn("NotAddJournalEntryWithoutValue").AsBoolean().Nullable()
                    .WithColumn("CustomImageForBanksId").AsInt32().Nullable()
                    .WithColumn("UseCustomImageForBanks").AsBoolean().Nullable()
                    .WithColumn("SifraCorrespondenteBradesco").AsBoolean().Nullable()
                    .WithColumn("InformarCodigoDeInstrucao1").AsBoolean().Nullable()
                    .WithColumn("CodigoDeInstrucao1").AsString(10).Nullable()
                    .WithColumn("InformarCodigoDeInstrucao2").AsBoolean().Nullable()
                    .WithColumn("CodigoDeInstrucao2").AsString(10).Nullable()
                    .WithColumn("FdicCorrespondenteBradesco").AsBoolean().Nullable()
                    .WithColumn("LsInterbankCorrespondenteBradesco").AsBoolean().Nullable()
                    .WithColumn("NAFomentoMercantil").AsBoolean().Nullable()
                    .WithColumn("CorrespondingBank").AsInt32().Nullable()
                    .WithColumn("ConcatHistWithNrDocInBankExtract").AsBoolean().Nullable()
                    .WithColumn("PathForImageLogo").AsString(255).Nullable()
                    .WithColumn("CampaignImagePath").AsString(255).Nullable()
                    .WithColumn("CampaignImageDimensionWidth").AsInt32().Nullable()
                    .WithColumn("CampaignImageDimensionHegth").AsInt32().Nullable()
                    .WithColumn("GenerateRemitanceWithMessagesByItauBoeNfse").AsBoolean().Nullable()
                    .WithColumn("UseGenerateAutomaticRemittance").AsBoolean().Nullable()
                    .WithColumn("UseProcessAutomaticReturn").AsBoolean().Nullable()
                    .WithColumn("PrintBoeOnlyAfterConfirmed").AsBoolean().Nullable()
                    .WithColumn("FilterToIdentifyReturnFiles").AsString(100).Nullable()
                    .WithColumn("GroupedBoeOnAutomaticGeneration").AsBoolean().Nullable()
                    .WithColumn("ChangeBoeBeneficiary").AsBoolean().Nullable()
                    .WithColumn("IdentificationBoeBeneficiary").AsString(250).Nullable()
                    .WithColumn("UseTagAddressRecipient").AsBoolean().Nullable()
                    .WithColumn("TagAddressRecipient").AsString(60).Nullable()
                    .WithColumn("AddBankRateToTheAmountOfCredit").AsBoolean().Nullable()
                    .WithColumn("DiasParaBaixaOuDevolucao").AsInt32().Nullable()
                    .WithColumn("CreditarCustaComCartorio").AsBoolean().Nullable()
                    .WithColumn("ValidarCadastroNaRemessaDebitoCc").AsBoolean().Nullable()
                    .WithColumn("DiretorioParaRetornoDeDebitoCc").AsString(250).Nullable()
                    .WithColumn("FiltroParaArquivoDeDebitoCc").AsString(50).Nullable()
                    .WithColumn("NaoContabilizarDescontoNoRetorno").AsBoolean().Nullable()
                    .WithColumn("GerarMensagem7FrenteBoleto").AsBoolean().Nullable()
                    .WithColumn("TipoIdentificadorDebito").AsInt32().Nullable()
                    .WithColumn("BancoEnviaBoletoPorEmail").AsBoolean().Nullable()
                    .WithColumn("AplicarMultaAposDiaDoVencimento").AsInt32().Nullable()
                    .WithColumn("ItemCodeAdvancementForClient").AsString(15).Nullable()
                    .WithColumn("AplicarJurosAposDiaDoVencimento").AsInt32().Nullable()
                    .WithColumn("PermitirDefinirDataCreditoNoRetorno").AsBoolean().Nullable()
                    .WithColumn("DescontoPorDiaDeAnteripacao").AsBoolean().Nullable()
                    .WithColumn("TipoDataBaixaRetorno").AsInt32().Nullable()
                    .WithColumn("DiaLimitePagamento").AsInt32().Nullable()
                    .WithColumn("ImprimirModeloFaturaComBoleto").AsBoolean().Nullable()
                    .WithColumn("QueryRelatorioModeloFatura").AsString(4000).Nullable()
                    .WithColumn("NomeDoPdfRelatorioModeloFatura").AsString(100).Nullable()
                    .WithColumn("GerarArquivoCsvEmailClienteRemessa").AsBoolean().Nullable()
                    .WithColumn("DiretorioParaArquivoCsvEmailClienteRemessa").AsString(250).Nullable()
                    .WithColumn("ItemDeFormularioPadrao").AsInt32().Nullable()
                    .WithColumn("RegistrarBoletoOnlineApi").AsBoolean().Nullable()
                    .WithColumn("VersaoApi").AsString(100).Nullable()
                    .WithColumn("ChaveAutenticacao1Api").AsString(4000).Nullable()
                    .WithColumn("ChaveAutenticacao2Api").AsString(4000).Nullable()
                    .WithColumn("ChaveAutenticacao3Api").AsString(4000).Nullable()
                    .WithColumn("UrlTokenApi").AsString(4000).Nullable()
                    .WithColumn("UrlRegistroBoletoApi").AsString(4000).Nullable()
                    .WithColumn("TokenApi").AsString(4000).Nullable()
                    .WithColumn("ValidadeTokenApi").AsDateTime().Nullable()
                    .WithColumn("TipoAmbienteApi").AsInt32().Nullable()
                    .WithColumn("GerarRegistroNotaFiscalNaRemessa").AsBoolean().Nullable()
                    .WithColumn("NaoGerarBoletoParceiroTemCreditoFilial").AsBoolean().Nullable()
                    .WithColumn("CertificadoApi").AsInt32().Nullable()
                    .WithColumn("Inativo").AsBoolean().Nullable()
                    .WithColumn("DataInativacao").AsString(30).Nullable()
                    .WithColumn("AtualizarLinhaDigitavelNoRetorno").AsBoolean().Nullable()
                    .WithColumn("ConfigTelefoneNoParceiro").AsInt32().Nullable()
                    .WithColumn("GravarQueryNfseNoBoleto").AsBoolean().Nullable()
                    .WithColumn("ExecutarValidacaoRemessa").AsBoolean().Nullable()
                    .WithColumn("UsarDadoFiscalFilialNotaNoBoleto").AsBoolean().Nullable()
                    .WithColumn("ImprimirNumeroNfseNoNrDocumento").AsBoolean().Nullable()
                    .WithColumn("AtualizarBoletoVencidoJuroMulta").AsBoolean().Nullable()
                    .WithColumn("BuscarIdentificacaoClienteNoBancoNoDocumento").AsBoolean().Nullable()
                    .WithColumn("GerarQrCodePix").AsBoolean().Nullable()
                    .WithColumn("BaixarCrNaContaDoRetorno").AsBoolean().Nullable()
                    .WithColumn("OrigemNrDocumento").AsInt32().Nullable()
                    .WithColumn("TipoProtestoNegativacao").AsInt32().Nullable()
                    .WithColumn("ChavePix").AsString(200).Nullable()
                    .WithColumn("ConsiderarMultaJurosDoDocumento").AsBoolean().Nullable()
                    .WithColumn("NaoValidarArquivoImportadoOutroContrato").AsBoolean().Nullable()
                    .WithColumn("NaoContabilizarAbatimentoNoRetorno").AsBoolean().Nullable()
                    .WithColumn("IntegracaoVanApi").AsBoolean().Nullable()
                    .WithColumn("VanApiCodigo").AsInt32().Nullable()
                    .WithColumn("VanApiNaoSalvarArquivoRemessaDiretorio").AsBoolean().Nullable()
                    .WithColumn("OutrasInformacoes3").AsString(50).Nullable()
                    .WithColumn("TipoChavePix").AsInt32().Nullable()
                    .WithColumn("HabilitarWebHook").AsBoolean().Nullable()
                    .WithColumn("VersaoWebHook").AsString(100).Nullable()
                    .WithColumn("ContaContabilMultaJuros").AsString(100).Nullable()
                    .WithColumn("ContaContabilDescontoPadrao").AsString(100).Nullable()
                    .WithColumn("NaoConsiderarConfiguracaoMoedas").AsBoolean().Nullable()
                    .WithColumn("UtilizarRateioCreditoEntreFilial").AsBoolean().Nullable()
                    .WithColumn("TipoEmissaoDistribuicaoTitulo").AsInt32().Nullable()
                    .WithColumn("TipoContabilizacaoDespesaCartorio").AsInt32().Nullable()
                    .WithColumn("CloudFioriId").AsString(100).Nullable();

                // IfDatabase makes this expression run only when the current processor matches the
                // given database identifier. Expressions run in declaration order, so the table
                // from Create.Table already exists when this Alter runs.
                IfDatabase(ConstantesDoBancoDados.HanaForMigration).Alter.Table(_nomeDaTabela).AddColumn("RelatorioModeloFatura").AsCustom("BLOB").Nullable();
                // The SQL Server counterpart. On a database matching neither constant, neither
                // expression runs and the table is created without RelatorioModeloFatura.
                IfDatabase(ConstantesDoBancoDados.SqlServerForMigration).Alter.Table(_nomeDaTabela).AddColumn("RelatorioModeloFatura").AsCustom("varbinary(MAX)").Nullable();
            }
        }
    }
}
