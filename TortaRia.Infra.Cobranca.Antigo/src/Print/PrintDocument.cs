/*
 * Lists sales documents, or their installments, for printing, slip generation and email sending,
 * and adjusts the rows afterwards in memory. GetDocuments is the entry point. It checks that types
 * were chosen, then adds one subquery per type under a wrapping query. The subqueries come from
 * GetTableQueryDocs, or from GetTableQueryInstallments when ShowINstallments is set. Both builders
 * read the filter properties and Company, and attach correlated SQL columns through the Add
 * helpers, which match slips to rows with GetDocAndBoeClausula. One status-sum expression travels
 * back through a ref string and is spliced into the generated SQL text before it runs.
 */
using Nampula.DI;
using Nampula.DI.B1;
using Nampula.DI.B1.BusinessPartners;
using Nampula.DI.B1.Documents;
using Nampula.DI.FuncoesAuxiliares;
using Nampula.DI.SqlDialects;
using Nampula.Framework;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using TortaRia.Infra.Cobranca.Antigo.BillOfExchanges;
using TortaRia.Infra.Cobranca.Antigo.Common;
using TortaRia.Infra.Cobranca.Antigo.Companies;
using TortaRia.Infra.Cobranca.Antigo.ServiceEnum;

namespace TortaRia.Infra.Cobranca.Antigo.Print
{
    /// <summary>
    /// Holds the filters that a caller sets before calling GetDocuments. The subquery builders read
    /// these properties while they build SQL, so every property must be set before the call. A call
    /// can also overwrite Company, DocEntry and Serial, and these changes stay on the instance
    /// after it returns.
    /// </summary>
    public class PrintDocument
    {
        /// <summary>
        /// The type list starts empty, so at least one type must be added before GetDocuments, or
        /// CheckIfSelObjTypes throws.
        /// </summary>
        public PrintDocument(CompanyLocal pCompany)
        {
            ObjTypes = new List<BoeDocTypeEnum>();
            Company = pCompany;
        }

        /// <summary>
        /// Both builders compare the document's canceled flag with this value, so rows pass only
        /// when the flag equals it.
        /// </summary>
        private const string CanceledNao = "N";

        /// <summary>
        /// Supplies database names, the start-date cutoff, the attempt limit, the branch and the
        /// three email flags. GetDocuments replaces it when a service call passes a company.
        /// </summary>
        public CompanyLocal Company { get; set; }

        /// <summary>
        /// A null or empty value adds no customer filter; any other value must match the document's
        /// customer exactly.
        /// </summary>
        public string CardCode { get; set; }

        /// <summary>
        /// The document builder filters on document date only when both this and DocDateEnd are
        /// set.
        /// </summary>
        public DateTime? DocDateStart { get; set; }

        /// <summary>
        /// Without DocDateStart this end is ignored by both builders.
        /// </summary>
        public DateTime? DocDateEnd { get; set; }

        /// <summary>
        /// Zero is turned into null by GetDocuments. A set value lifts the service start-date
        /// cutoff and the attempt limit, and it stops the DANFE and XML email status filters.
        /// </summary>
        public int? DocEntry { get; set; }

        public int? Serial { get; set; }

        /// <summary>
        /// No adds no filter; any other value filters the document's printed column by its yes/no
        /// string from YesNoClass.
        /// </summary>
        public eYesNo Printed { get; set; }

        public eYesNo PrintedBoe { get; set; }

        public int NrImpressaoNfeNFse { get; set; }

        /// <summary>
        /// Picks the in-memory filter for interactive calls, together with ShowINstallments.
        /// Service calls do not read it.
        /// </summary>
        public eYesNo BoeCreated { get; set; }

        public StatusGenericServiceEnum SendBoeEmail { get; set; }

        public StatusGenericServiceEnum SendDanfeEmail { get; set; }

        public StatusGenericServiceEnum SendXmlEmail { get; set; }

        /// <summary>
        /// Written as 0 or 1 into both the Sel and Group columns of every row, through
        /// Convert.ToInt16.
        /// </summary>
        public Boolean Sel { get; set; }

        /// <summary>
        /// None adds no filter; other values filter the model column by the number from
        /// DocumentModelID.ToInt32.
        /// </summary>
        public eDocumentModelID Model { get; set; }

        /// <summary>
        /// Each entry yields one subquery. The foreach in GetDocuments converts each entry to
        /// eDocumentObjectType.
        /// </summary>
        public List<BoeDocTypeEnum> ObjTypes { get; set; }


        /// <summary>
        /// Only a non-empty value filters, by exact match on the document's payment method.
        /// </summary>
        public string PayMethod { get; set; }

        /// <summary>
        /// Only a non-empty value filters, by exact match on the document's project.
        /// </summary>
        public string PrjCode { get; set; }

        /// <summary>
        /// Chooses one row per installment instead of one per document. It also switches the slip
        /// matching in GetDocAndBoeClausula and the in-memory filter applied by GetDocuments.
        /// </summary>
        public bool ShowINstallments { get; set; }

        /// <summary>
        /// Only values above zero filter the document's branch.
        /// </summary>
        public int BplId { get; set; }

        /// <summary>
        /// A null value skips the open-and-nonzero-total filter entirely; only a set value with
        /// PrintDanfe off adds it.
        /// </summary>
        public Parameters.Parameter Parametros { get; set; }

        public eYesNo GenerateBoe { get; set; }

        /// <summary>
        /// Single quotes are doubled because the company database name is put into SQL text as a
        /// literal.
        /// </summary>
        private string CompanyDbLiteral => (Company.CompanyDb ?? string.Empty).Replace("'", "''");

        /// <summary>
        /// Result column names, shared by the builders and by the row handling in GetDocuments.
        /// Many reuse names from Document, Installment, BillOfExchange and BusinessPartner so they
        /// line up with the generated columns. The rest name computed columns.
        /// </summary>
        public struct FieldsName
        {
            public static readonly string Sel = "Sel";

            public static readonly string Group = "Group";

            public static readonly string Printed = Document.FieldsName.Printed;

            public static readonly string NrImpressaoNfeNfse = "U_NrImpressaoNfe";

            public static readonly string NumAtCard = Document.FieldsName.NumAtCard;

            public static readonly string DocEntry = Document.FieldsName.DocEntry;

            public static readonly string InstlmntID = Installment.FieldsName.InstlmntID;

            public static readonly string Serial = Document.FieldsName.Serial;

            public static readonly string ObjType = Document.FieldsName.ObjType;

            public static readonly string DateCreate = BillOfExchange.FieldsName.DateCreate;

            public static readonly string TaxDate = Document.FieldsName.TaxDate;

            public static readonly string DocDueDate = Document.FieldsName.DocDueDate;

            public static readonly string DueDate = Installment.FieldsName.DueDate;

            public static readonly string PeyMethod = Document.FieldsName.PeyMethod;

            public static readonly string Installments = Document.FieldsName.Installmnt;

            /// <summary>
            /// Computed by AddQuantityBoeField. It is compared with Installments and
            /// QtdeParcelaGeraBoleto to decide whether slips are still missing.
            /// </summary>
            public static readonly string QuantityBoe = "QuantityBoe";

            public static readonly string CardCode = Document.FieldsName.CardCode;

            public static readonly string CardName = Document.FieldsName.CardName;

            public static readonly string Uf = BusinessPartner.FieldsName.State1;

            public static readonly string Model = Document.FieldsName.Model;

            public static readonly string InsTotal = Installment.FieldsName.InsTotal;

            public static readonly string DocTotal = Document.FieldsName.DocTotal;

            public static readonly string BoeClosed = "BoeClosed";

            public static readonly string NumberOfPrints = BillOfExchange.FieldsName.NumberOfPrints;

            public static readonly string NumberOfEmailSent = BillOfExchange.FieldsName.NumberOfEmailSent;

            public static readonly string PrintedBoe = "PrintedBoe";

            public static readonly string GenerateBoe = "GenerateBoe";

            public static readonly string DataDeEnvio = BillOfExchange.FieldsName.DataDeEnvio;
            /// <summary>
            /// Per document, this is the count of installments flagged to generate a slip. Per
            /// installment, it is that installment's own flag as an integer.
            /// </summary>
            public static readonly string QtdeParcelaGeraBoleto = "QtdeParcelaGeraBoleto";
            /// <summary>
            /// Filled by AddNumeroNfse: a blank literal when NFS-e numbers are off, or the
            /// authorized serial otherwise.
            /// </summary>
            public static readonly string NumeroNfse = "NumeroNfse";
        }

        /// <summary>
        /// Column captions paired with FieldsName by member name. Several reuse captions from the
        /// same library classes.
        /// </summary>
        public struct Description
        {
            public static readonly string Sel = "Sel";

            public static readonly string Group = "Agrupar";

            public static readonly string Printed = "NFe / NFSe Impressa";

            public static readonly string NrImpressaoNfeNfse = "Nº Impressão da NFE / NFSe";

            public static readonly string NumAtCard = "Nº de Referência do Cliente";

            public static readonly string DocEntry = Document.Description.DocEntry;

            public static readonly string InstlmntID = Installment.Description.InstlmntID;

            public static readonly string Serial = Document.Description.Serial;

            public static readonly string ObjType = Document.Description.ObjType;

            public static readonly string DateCreate = BillOfExchange.FieldsDescription.DateCreate;

            public static readonly string TaxDate = Document.Description.DocDate;

            public static readonly string DocDueDate = Document.Description.DocDueDate;

            public static readonly string DueDate = Installment.Description.DueDate;

            public static readonly string PeyMethod = Document.Description.PeyMethod;

            public static readonly string Installments = "Parcelas";

            public static readonly string QuantityBoe = "Boletos";

            public static readonly string CardCode = Document.Description.CardCode;

            public static readonly string CardName = Document.Description.CardName;

            public static readonly string Uf = "UF";

            public static readonly string Model = Document.Description.Model;

            public static readonly string InsTotal = Installment.Description.InsTotal;

            public static readonly string DocTotal = Document.Description.DocTotal;

            public static readonly string NumberOfPrints = BillOfExchange.FieldsDescription.NumberOfPrints;

            public static readonly string NumberOfEmailSent = BillOfExchange.FieldsDescription.NumberOfEmailSent;

            public static readonly string PrintedBoe = "Boleto Impresso";

            public static readonly string GenerateBoe = "Não gera boleto";

            public static readonly string DataDeEnvio = BillOfExchange.FieldsDescription.DataDeEnvio;
            public static readonly string QtdeParcelaGeraBoleto = "Qtde Parcelas Gera Boleto";
            public static readonly string NumeroNfse = "Número da Nfse";
        }

        /// <summary>
        /// Returns the rows for the current filters. Service calls pass invokeByService, can swap
        /// Company through companyLocal, and use process to narrow the subqueries. Any nonzero
        /// numberOfRecords sets a row cap. Interactive calls and service slip generation return a
        /// new table with the same columns and only the kept rows. Other service processes get the
        /// query table unchanged.
        /// </summary>
        public DataTable GetDocuments(Boolean invokeByService = false, CompanyLocal companyLocal = null,
            ProcessGenericServiceEnum process = ProcessGenericServiceEnum.None, int numberOfRecords = 0)
        {
            // Zero is treated as "no filter" for document entry and serial, so the where clauses
            // below are skipped.
            if (DocEntry != null && DocEntry == 0)
                DocEntry = null;

            if (Serial != null && Serial == 0)
                Serial = null;

            // Throws when no document type was chosen; the query is a union of one subquery per
            // type.
            CheckIfSelObjTypes();

            // The outer query selects every column of the per-type inner queries under the alias
            // T_AL.
            var queryDoc = new TableQuery { Fields = { AllFields = true }, Alias = "T_AL" };

            // Any nonzero value becomes Top, so the cap applies to the combined rows of all types.
            if (numberOfRecords != 0)
                queryDoc.Top = numberOfRecords;

            // Filled only by GetTableQueryDocs through ref in the SendEmail branch with DANFE or
            // XML email on. In installment mode it stays empty.
            var sqlCompareStatus = string.Empty;

            // The service can change the company used for the query before the per-type subqueries
            // are built.
            if (invokeByService && companyLocal != null)
                Company = companyLocal;

            // Each type's subquery has the same columns and filters except for the document type,
            // so the outer query can treat them alike. Every type that reaches the email step
            // writes the same text back, since that text depends only on Company flags and fixed
            // column names.
            foreach (eDocumentObjectType type in ObjTypes)
            {
                queryDoc.InternalQuery.Add(
                    ShowINstallments
                        ? GetTableQueryInstallments(type)
                        : GetTableQueryDocs(type, ref sqlCompareStatus, invokeByService, process));
            }

            // The generator returns the SQL text in Item1 and its parameters in Item2; both go to
            // the query call below.
            var sqlGenerator = SqlDialectFactory.Generator;

            var select = sqlGenerator.GetSelectStatment(queryDoc);

            string query;
            // The status sum is a virtual column, so the generator emits it as a plain column
            // reference; it is swapped here for the raw sum expression, quoted per dialect. The
            // search strings must match the generator's quoting exactly or the replacement
            // silently does nothing.
            if (!string.IsNullOrEmpty(sqlCompareStatus))
                query = Connection.Instance.IsHana
                    ? select.Item1.Replace("\"T0\".\"CompareStatusService\"", "( " + sqlCompareStatus + " )")
                    : select.Item1.Replace("[T0].[CompareStatusService]", "( " + sqlCompareStatus + " )");
            else
                query = select.Item1;


            // The text run here already holds the spliced status expression, while the parameters
            // come unchanged from the generator.
            var dtDocs = Connection.Instance.SqlServerQuery(query, select.Item2);

            if (invokeByService)
            {
                if (process == ProcessGenericServiceEnum.GenereteBoe)
                {
                    // Clone copies only the column layout, so the kept rows are copied over one by
                    // one with ImportRow.
                    var dtExclusive = dtDocs.Clone();

                    var rows = dtDocs.AsEnumerable().Select(obj => obj);
                    foreach (var row in rows)
                    {
                        // The service generates slips only while some remain to be made: both the
                        // document's installment count and the number of installments flagged to
                        // generate a slip must exceed the slips already counted. Example: 3
                        // installments, 2 flagged, 2 slips gives no row; 3, 3, 2 keeps the row.
                        if (row.To<int>(FieldsName.Installments) > row.To<int>(FieldsName.QuantityBoe) &&
                            row.To<int>(FieldsName.QtdeParcelaGeraBoleto) > row.To<int>(FieldsName.QuantityBoe))
                            dtExclusive.ImportRow(row);
                    }

                    return dtExclusive;
                }

                // These rows keep the SQL values as they came back: Printed derived from the print
                // counter, and PrintedBoe and GenerateBoe still zero.
                return dtDocs;
            }
            else
            {
                // This new table receives, in sorted order, only the rows the chosen branch keeps.
                var dtExclusive = dtDocs.Clone();

                // When slips are not required, all rows are returned. Only the Printed, PrintedBoe
                // and GenerateBoe flags are recomputed in code, since SQL returns PrintedBoe and
                // GenerateBoe as zero.
                if (BoeCreated == eYesNo.No)
                {
                    // Document mode sorts by document entry; installment mode sorts by installment
                    // id within each document. Field<short> requires the installment id column to
                    // arrive as a 16-bit value, or it throws.
                    var enumerableRow = ShowINstallments
                        ? dtDocs.AsEnumerable()
                            .OrderBy(obj => obj.Field<int>(FieldsName.DocEntry))
                            .ThenBy(obj => obj.Field<short>(FieldsName.InstlmntID))
                        : dtDocs.AsEnumerable().OrderBy(obj => obj.Field<int>(FieldsName.DocEntry));

                    foreach (var item in enumerableRow)
                    {
                        // Mirrors the SQL rule in memory: a counter of 2 gives 1, and 0 gives 0.
                        item[FieldsName.Printed] = item.To<int>(FieldsName.NrImpressaoNfeNfse) > 0
                            ? 1.To<short>()
                            : 0.To<short>();
                        // NumberOfPrints is the total from AddQuantityOfPrints. Two slips printed
                        // 0 and 1 times sum to 1, so PrintedBoe becomes 1.
                        item[FieldsName.PrintedBoe] = item.To<int>(FieldsName.NumberOfPrints) > 0
                            ? 1.To<short>()
                            : 0.To<short>();
                        // GenerateBoe is 1 only for an open document with a positive total and at
                        // least one installment flagged to generate a slip.
                        item[FieldsName.GenerateBoe] = item.To<int>(FieldsName.DocTotal) > 0 &&
                                                       item.To<string>(Document.FieldsName.DocStatus) ==
                                                       DocStatus.ToDocStatusString(eDocStatus.Open) &&
                                                       item.To<int>(FieldsName.QtdeParcelaGeraBoleto) > 0
                            ? 1.To<short>()
                            : 0.To<short>();
                        // ImportRow copies the row with the values just written, so the new table
                        // keeps both the edits and the sort order.
                        dtExclusive.ImportRow(item);
                    }

                    dtDocs = dtExclusive;

                    return dtDocs;
                }

                if (ShowINstallments)
                {
                    // In installment mode BoeCreated Yes keeps installments without a slip and any
                    // other value keeps those with one.
                    var enumerableRows = dtDocs.AsEnumerable()
                        .Where(
                            obj =>
                                BoeCreated == eYesNo.Yes
                                    ? obj.Field<int>(FieldsName.QuantityBoe) == 0
                                    : obj.Field<int>(FieldsName.QuantityBoe) > 0)
                        .OrderBy(obj => obj.Field<int>(FieldsName.DocEntry))
                        .ThenBy(obj => obj.Field<short>(FieldsName.InstlmntID));

                    foreach (var item in enumerableRows)
                    {
                        // The three flags use the same rules as in the branch without slips, but
                        // only rows that passed the installment filter are touched.
                        item[FieldsName.Printed] = item.To<int>(FieldsName.NrImpressaoNfeNfse) > 0
                            ? 1.To<short>()
                            : 0.To<short>();
                        item[FieldsName.PrintedBoe] = item.To<int>(FieldsName.NumberOfPrints) > 0
                            ? 1.To<short>()
                            : 0.To<short>();
                        // Example: a total of 100 on an open document with one flagged installment
                        // gives 1; a closed document gives 0 whatever its total.
                        item[FieldsName.GenerateBoe] = item.To<int>(FieldsName.DocTotal) > 0 &&
                                                       item.To<string>(Document.FieldsName.DocStatus) ==
                                                       DocStatus.ToDocStatusString(eDocStatus.Open) &&
                                                       item.To<int>(FieldsName.QtdeParcelaGeraBoleto) > 0
                            ? 1.To<short>()
                            : 0.To<short>();
                        // Rows left out by the filter are not copied, so they drop out of the
                        // returned table.
                        dtExclusive.ImportRow(item);
                    }

                    dtDocs = dtExclusive;

                    return dtDocs;
                }

                // In document mode BoeCreated Yes keeps documents still missing slips, using the
                // same two limits as the service. Any other value keeps documents with at least
                // one slip.
                var enumerableRowCollection = dtDocs.AsEnumerable()
                    .Where(obj =>
                        BoeCreated == eYesNo.Yes
                            ? obj.Field<int>(FieldsName.QuantityBoe) <
                              obj.Field<short>(FieldsName.Installments) &&
                              obj.Field<int>(FieldsName.QuantityBoe) < obj.Field<int>(FieldsName.QtdeParcelaGeraBoleto)
                            : obj.Field<int>(FieldsName.QuantityBoe) >
                              0)
                    .OrderBy(obj => obj.Field<int>(FieldsName.DocEntry));

                // Example with BoeCreated Yes: Installments 3, QtdeParcelaGeraBoleto 2 and
                // QuantityBoe 1 is kept. QuantityBoe 2 fails the second limit and is dropped. Here
                // Installments is read as short, while the service path converts it with To<int>.
                foreach (var item in enumerableRowCollection)
                {
                    item[FieldsName.Printed] = item.To<int>(FieldsName.NrImpressaoNfeNfse) > 0
                        ? 1.To<short>()
                        : 0.To<short>();
                    item[FieldsName.PrintedBoe] = item.To<int>(FieldsName.NumberOfPrints) > 0
                        ? 1.To<short>()
                        : 0.To<short>();
                    item[FieldsName.GenerateBoe] = item.To<int>(FieldsName.DocTotal) > 0 &&
                                                   item.To<string>(Document.FieldsName.DocStatus) ==
                                                   DocStatus.ToDocStatusString(eDocStatus.Open) &&
                                                   item.To<int>(FieldsName.QtdeParcelaGeraBoleto) > 0
                        ? 1.To<short>()
                        : 0.To<short>();
                    // Copies the row after its three flags have been recomputed.
                    dtExclusive.ImportRow(item);
                }

                dtDocs = dtExclusive;

                return dtDocs;
            }
        }

        /// <summary>
        /// Guards GetDocuments; with no types, the outer query would have no inner query to select
        /// from.
        /// </summary>
        private void CheckIfSelObjTypes()
        {
            if (ObjTypes.Count == 0)
                throw new Exception("Tipos de documentos inválido ou não selecionado!");
        }

        /// <summary>
        /// Builds one document-level subquery for a type: the document as T0, joined to its model
        /// as T2 and its business partner as T4. It adds base columns, service status fields,
        /// computed slip columns and placeholder flags, then the common filters. The filters after
        /// the early return apply only to service calls. The ref argument is written only in the
        /// email branch.
        /// </summary>
        private TableQuery GetTableQueryDocs(eDocumentObjectType pObjType, ref string sqlCompareStatus,
            Boolean invokeByService = false,
            ProcessGenericServiceEnum process = ProcessGenericServiceEnum.None)
        {
            var doc = new Document(Company.CompanyDb, pObjType);
            var bp = new BusinessPartner(Company.CompanyDb);
            // Provides the direct slip table through FullTableName to the helpers; its query is
            // built separately from the integration database prefix.
            var boe = DbMeldeVel.CreateObject<BillOfExchange>();

            var docQuery = new TableQuery(doc, false, "T0");
            var docModel = new DocumentModel(Company.CompanyDb);

            var docModelQuery = new TableQuery(docModel, false, "T2");
            var bpQuery = new TableQuery(bp, false, "T4");

            // User fields are declared by hand so they can serve both as selected columns and as
            // filter targets later in this method.
            var boeServiceStatusField = new TableAdapterField("U_BoeServiceStatus",
                "BoeServiceStatus",
                20,
                DbType.Int32);

            var danfeServiceStatusField = new TableAdapterField("U_DanfeServiceStatus",
                "DanfeServiceStatus",
                20,
                DbType.Int32);

            var xmlServiceStatusField = new TableAdapterField("U_XmlServiceStatus",
                "XmlServiceStatus",
                20,
                DbType.Int32);

            var boeSaveByService = new TableAdapterField("U_BoeSavedByService",
                "U_BoeSavedByService",
                DbType.Boolean);

            // Slip generation attempt counter; service calls compare it with
            // Company.AttemptToGenerateBoe.
            var nrTentaGerarBoleto = new TableAdapterField("U_NrTentaGerarBoleto",
                "U_NrTentaGerarBoleto",
                20,
                DbType.Int32);

            var danfePrintedByServ = new TableAdapterField("U_DanfePrintedByServ",
                "U_DanfePrintedByServ",
                DbType.Boolean);

            var generateBoeByServ = new TableAdapterField("U_GenerateBoeByServ",
                "U_GenerateBoeByServ",
                DbType.Boolean);

            var boletoGerado = new TableAdapterField("U_BoletoGeradoServ",
                "Boleto Gerado pelo Serviço",
                DbType.Boolean);

            // Print counter of the document; the Printed column and the recomputed flag in
            // GetDocuments both derive from it.
            var nrImpressao = new TableAdapterField(FieldsName.NrImpressaoNfeNfse,
                Description.NrImpressaoNfeNfse,
                DbType.Int32);

            docQuery.Fields.Add(doc.GetTableField(Document.FieldsName.DocEntry));
            docQuery.Fields.Add(doc.GetTableField(Document.FieldsName.NumAtCard));
            docQuery.Fields.Add(doc.GetTableField(Document.FieldsName.Serial));
            docQuery.Fields.Add(doc.GetTableField(Document.FieldsName.SeriesStr));
            docQuery.Fields.Add(doc.GetTableField(Document.FieldsName.TaxDate));
            docQuery.Fields.Add(doc.GetTableField(Document.FieldsName.DocDate));
            docQuery.Fields.Add(doc.GetTableField(Document.FieldsName.DocDueDate));
            docQuery.Fields.Add(doc.GetTableField(Document.FieldsName.CardCode));
            docQuery.Fields.Add(doc.GetTableField(Document.FieldsName.CardName));
            docQuery.Fields.Add(bp.GetTableField(BusinessPartner.FieldsName.State1));
            docQuery.Fields.Add(doc.GetTableField(Document.FieldsName.Model));
            docQuery.Fields.Add(doc.GetTableField(Document.FieldsName.DocTotal));
            docQuery.Fields.Add(doc.GetTableField(Document.FieldsName.ObjType));
            docQuery.Fields.Add(doc.GetTableField(Document.FieldsName.PeyMethod));

            // Project is emitted as raw SQL so a null project comes back as an empty string:
            // IFNULL on HANA, ISNULL on SQL Server.
            var projectField = new TableAdapterField(Document.FieldsName.Project,
                Document.Description.Project,
                200,
                DbType.AnsiString);
            projectField.FieldType = eFieldType.Sql;
            projectField.Value = Connection.Instance.IsHana
                ? "IFNUll(T0.\"" + Document.FieldsName.Project + "\", '')"
                : "ISNULL(T0.[" + Document.FieldsName.Project + "], '')";

            docQuery.Fields.Add(projectField);
            docQuery.Fields.Add(doc.GetTableField(Document.FieldsName.Installmnt));
            docQuery.Fields.Add(doc.GetTableField(Document.FieldsName.DocStatus));
            docQuery.Fields.Add(doc.GetTableField(Document.FieldsName.BPLId));
            docQuery.Fields.Add(boeServiceStatusField);
            docQuery.Fields.Add(danfeServiceStatusField);
            docQuery.Fields.Add(xmlServiceStatusField);
            docQuery.Fields.Add(boeSaveByService);
            docQuery.Fields.Add(nrTentaGerarBoleto);
            docQuery.Fields.Add(danfePrintedByServ);
            docQuery.Fields.Add(nrImpressao);
            docQuery.Fields.Add(boletoGerado);
            // Adds the per-document count of flagged installments, which both GetDocuments filters
            // and the GenerateBoe flag read.
            AddFieldQtdeParcelaGeraBoleto(pObjType, docQuery);
            //--DocModel

            docModelQuery.Fields.Add(docModel.GetTableField(DocumentModel.FieldsName.AbsEntry));
            // NfmCode comes from the model table. It is also added to the document query so it
            // appears among the subquery's selected columns.
            docModelQuery.Fields.Add(docModel.GetTableField(DocumentModel.FieldsName.NfmCode));
            docQuery.Fields.Add(docModel.GetTableField(DocumentModel.FieldsName.NfmCode));


            // The slip subqueries correlate with this outer column through its table alias and
            // name, via GetFieldName.
            var docEntryColumn = doc.Collumns[Document.FieldsName.DocEntry];

            // This path runs only when ShowINstallments is false, so GetDocAndBoeClausula returns
            // before it reads this empty field.
            var installmentId = new TableAdapterField();

            // Each helper appends one computed column, so this call order sets their order in the
            // result.
            AddDateCreateBoeInstalmmentField(pObjType, docEntryColumn, installmentId, docQuery, boe);
            AddQuantityBoeField(pObjType, docEntryColumn, installmentId, docQuery, boe);
            AddDataDeEnvio(docQuery, boe, docEntryColumn, installmentId, pObjType);
            AddQuantityEmailSent(docQuery, boe, docEntryColumn, installmentId, pObjType);
            AddQuantityOfPrints(docQuery, boe, docEntryColumn, installmentId, pObjType);
            AddNumeroNfse(docQuery, pObjType);

            // Sel and Group both start from the Sel property so every row begins selected or
            // unselected alike.
            var selColumn = new TableAdapterField(FieldsName.Sel,
                Description.Sel,
                DbType.Boolean)
            {
                FieldType = eFieldType.Sql,
                Value = string.Format("cast({0} as smallint)", Convert.ToInt16(Sel))
            };

            docQuery.Fields.Add(selColumn);

            var groupColumn = new TableAdapterField(FieldsName.Group,
                Description.Group,
                DbType.Boolean)
            {
                FieldType = eFieldType.Sql,
                Value = string.Format("cast({0} as smallint)", Convert.ToInt16(Sel))
            };

            docQuery.Fields.Add(groupColumn);

            // The print counter turns into 0 or 1 in SQL. Interactive calls recompute this flag in
            // memory anyway.
            var printed = new TableAdapterField(FieldsName.Printed,
                Description.Printed,
                DbType.Boolean)
            {
                FieldType = eFieldType.Sql,
                Value =
                    "cast(case T0.\"" + FieldsName.NrImpressaoNfeNfse +
                    "\"  when 0 then 0 else 1 end as smallint)"
            };
            docQuery.Fields.Add(printed);

            // Placeholder columns keep the result shape fixed; they stay 0 unless GetDocuments
            // fills them on an interactive call.
            var printedBoe = new TableAdapterField(FieldsName.PrintedBoe,
                Description.PrintedBoe,
                DbType.Boolean)
            {
                FieldType = eFieldType.Sql,
                Value = "cast(0 as smallint)"
            };
            docQuery.Fields.Add(printedBoe);

            var generateBoe = new TableAdapterField(FieldsName.GenerateBoe,
                Description.GenerateBoe,
                DbType.Boolean)
            {
                FieldType = eFieldType.Sql,
                Value = "cast(0 as smallint)"
            };
            docQuery.Fields.Add(generateBoe);

            if (!string.IsNullOrEmpty(CardCode))
                docQuery.Where.Add(new QueryParam(doc.GetTableField(Document.FieldsName.CardCode), CardCode));

            // Both ends go into one range parameter on document date; a single end adds no date
            // filter in this builder.
            if (DocDateEnd != null && DocDateStart != null)
                docQuery.Where.Add(new QueryParam(doc.GetTableField(Document.FieldsName.DocDate), DocDateStart,
                    DocDateEnd));

            // Serial and DocEntry filters rely on GetDocuments having turned zero into null first.
            if (Serial != null)
                docQuery.Where.Add(new QueryParam(doc.GetTableField(Document.FieldsName.Serial),
                    Serial));

            if (DocEntry != null)
                docQuery.Where.Add(new QueryParam(doc.GetTableField(Document.FieldsName.DocEntry), DocEntry));

            if (Printed != eYesNo.No)
                docQuery.Where.Add(new QueryParam(doc.GetTableField(Document.FieldsName.Printed),
                    YesNoClass.ToYesNoString(Printed)));

            if (Model != eDocumentModelID.None)
                docQuery.Where.Add(new QueryParam(doc.GetTableField(Document.FieldsName.Model),
                    DocumentModelID.ToInt32(Model)));

            if (!string.IsNullOrEmpty(PayMethod))
                docQuery.Where.Add(new QueryParam(doc.GetTableField(Document.FieldsName.PeyMethod), PayMethod));

            if (!string.IsNullOrEmpty(PrjCode))
                docQuery.Where.Add(new QueryParam(doc.GetTableField(Document.FieldsName.Project), PrjCode));

            // BplId filters the branch for every caller; service calls may add Company.BPLId as a
            // second branch filter below.
            if (BplId > 0)
                docQuery.Where.Add(new QueryParam(doc.GetTableField(Document.FieldsName.BPLId), BplId));

            // Unless DANFE printing is enabled, interactive lists show only open documents with a
            // nonzero total. Service runs skip this filter in document mode.
            if (Parametros != null &&
                !Parametros.PrintDanfe && !invokeByService)
            {
                // Documents with a zero total are dropped, so the list shows only billable
                // documents.
                docQuery.Where.Add(new QueryParam(doc.Collumns[Document.FieldsName.DocTotal], eCondition.Different, 0));

                docQuery.Where.Add(new QueryParam(
                    doc.Collumns[Document.FieldsName.DocStatus],
                    DocStatus.ToDocStatusString(eDocStatus.Open)));
            }


            // Canceled documents are never listed.
            docQuery.Where.Add(new QueryParam(doc.Collumns[Document.FieldsName.CANCELED],
                eCondition.Equal,
                CanceledNao));

            // Joins the model table by matching the document's model column to the model's
            // AbsEntry.
            var qryParam = new QueryParam(doc.Collumns[Document.FieldsName.Model])
            {
                Value1Column = new QueryParam(docModel.Collumns[DocumentModel.FieldsName.AbsEntry])
            };
            docQuery.Joins.Add(new Join(docModelQuery, new WhereCollection(qryParam)));

            // Joins the business partner by CardCode so its state column can be selected.
            qryParam = new QueryParam(doc.Collumns[Document.FieldsName.CardCode])
            {
                Value1Column = new QueryParam(bp.Collumns[BusinessPartner.FieldsName.CardCode])
            };
            docQuery.Joins.Add(new Join(bpQuery, new WhereCollection(qryParam)));

            // Everything below applies only to service runs; interactive lists are not narrowed by
            // the service flags and company limits.
            if (!invokeByService)
                return docQuery;

            // The start-date cutoff applies only when no single document was requested, so a
            // specific document can still be reached.
            if (DocEntry == null || DocEntry == 0)
            {
                // DateTime.MinValue means no cutoff has been configured.
                if (Company.DateDocOrBoeStart > DateTime.MinValue)
                {
                    docQuery.Where.Add(
                        new QueryParam(doc.Collumns[Document.FieldsName.DocDate], eCondition.Bigger,
                            Company.DateDocOrBoeStart));
                }
            }

            // Attempt limit: generation and other processes see only documents below the attempt
            // count. SendEmail and PrintDanfe see only documents above it. A request for a
            // specific document skips both filters.
            if (Company.AttemptToGenerateBoe > decimal.Zero && (DocEntry == null || DocEntry == 0))
            {
                var processes = new List<ProcessGenericServiceEnum> { ProcessGenericServiceEnum.SendEmail, ProcessGenericServiceEnum.PrintDanfe };

                if (!processes.Contains(process))
                {
                    docQuery.Where.Add(new QueryParam(nrTentaGerarBoleto, eCondition.Lower, Company.AttemptToGenerateBoe));
                }
            }

            // Repeats the same guard with the opposite comparison, so each process gets exactly
            // one attempt filter, never both.
            if (Company.AttemptToGenerateBoe > decimal.Zero && (DocEntry == null || DocEntry == 0))
            {
                var processes = new List<ProcessGenericServiceEnum> { ProcessGenericServiceEnum.SendEmail, ProcessGenericServiceEnum.PrintDanfe };

                if (processes.Contains(process))
                {
                    docQuery.Where.Add(new QueryParam(nrTentaGerarBoleto, eCondition.Bigger, Company.AttemptToGenerateBoe));
                }
            }

            // When both BplId and Company.BPLId are positive, both equality filters apply to the
            // same branch column.
            if (Company.BPLId > 0)
            {
                docQuery.Where.Add(new QueryParam(doc.GetTableField(Document.FieldsName.BPLId),
                    eCondition.Equal, Company.BPLId));
            }

            if (process == ProcessGenericServiceEnum.GenereteBoe)
            {
                // Documents whose slip was already saved by the service, or already generated, or
                // excluded from service generation are left out of the generation run.
                docQuery.Where.Add(new QueryParam(boeSaveByService, eCondition.Difference, 1.To<int>()));
            }

            //avalia a geração de boleto.

            if (process == ProcessGenericServiceEnum.GenereteBoe)
            {
                // The service generation flag must differ from 0, and the generated flag must
                // differ from 1.
                docQuery.Where.Add(new QueryParam(generateBoeByServ, eCondition.Difference, 0.To<int>()));
                docQuery.Where.Add(new QueryParam(boletoGerado, eCondition.Difference, 1.To<int>()));
            }

            //Danfe

            if (process == ProcessGenericServiceEnum.PrintDanfe)
            {
                // DANFE printing by the service picks only documents it has not printed yet.
                docQuery.Where.Add(new QueryParam(danfePrintedByServ, eCondition.Difference, 1.To<int>()));
            }


            //obrigatoriedades se tiver  mais de uma opção settada

            if (!Company.SendBoeInEmail &&
                !Company.SendDANFEInEmail &&
                !Company.SendXmlInEmail ||
                process != ProcessGenericServiceEnum.SendEmail)
                return docQuery;

            // Reached only for the SendEmail process with at least one of the three email options
            // on. The virtual field starts with no value; the DANFE and XML branches below build
            // it from their status columns.
            var compareStatusService = new TableAdapterField("CompareStatusService",
                "CompareStatusService",
                19,
                DbType.Int32)
            {
                FieldType = eFieldType.Virtual
            };

            // Gets one none-code appended as text for each active status column, then serves as
            // the right side of the sum filter.
            var compareStatus = string.Empty;

            if (Company.SendDANFEInEmail &&
                process == ProcessGenericServiceEnum.SendEmail
                && DocEntry == null)
            {
                // A document is skipped while its DANFE status is sent, preparing or none. Any
                // further status, such as a failure, keeps it eligible for another email attempt.
                docQuery.Where.Add(new QueryParam(danfeServiceStatusField, eCondition.Difference, StatusGenericServiceEnum.Sent.To<int>()));
                docQuery.Where.Add(new QueryParam(danfeServiceStatusField, eCondition.Difference, StatusGenericServiceEnum.PreparingSend.To<int>()));
                docQuery.Where.Add(new QueryParam(danfeServiceStatusField, eCondition.Difference, StatusGenericServiceEnum.None.To<int>()));
                compareStatus += StatusGenericServiceEnum.None.To<int>().ToString();
                // The column name is read back from docQuery.Fields so it matches the field
                // registered there.
                compareStatusService.Value = " + T0.\"" + docQuery.Fields[danfeServiceStatusField.Name].Name + "\" ";

            }

            // The XML status gets the same three exclusions and the same none-code step as DANFE.
            if (Company.SendXmlInEmail &&
                process == ProcessGenericServiceEnum.SendEmail
                && DocEntry == null)
            {
                docQuery.Where.Add(new QueryParam(xmlServiceStatusField, eCondition.Difference, StatusGenericServiceEnum.Sent.To<int>()));
                docQuery.Where.Add(new QueryParam(xmlServiceStatusField, eCondition.Difference, StatusGenericServiceEnum.PreparingSend.To<int>()));
                docQuery.Where.Add(new QueryParam(xmlServiceStatusField, eCondition.Difference, StatusGenericServiceEnum.None.To<int>()));
                compareStatus += StatusGenericServiceEnum.None.To<int>().ToString();
                // When DANFE already started the expression, the XML column is appended so the two
                // statuses are summed; otherwise the expression begins with a leading "+".
                if (Company.SendDANFEInEmail)
                    compareStatusService.Value += "+ T0.\"" + docQuery.Fields[xmlServiceStatusField.Name].Name + "\" ";
                else
                    compareStatusService.Value = "+ T0.\"" + docQuery.Fields[xmlServiceStatusField.Name].Name + "\" ";
            }

            // With neither DANFE nor XML email active, or with a DocEntry set, neither branch ran.
            // No sum filter is added, and sqlCompareStatus stays empty.
            if (string.IsNullOrEmpty(compareStatus))
                return docQuery;

            // The added status values must not sum to the concatenated "none" codes. With both
            // DANFE and XML active, compareStatus holds the none code written twice as text and
            // the sum expression adds both status columns.
            docQuery.Where.Add(new QueryParam(compareStatusService, eCondition.Difference, compareStatus));

            // Handed back through the ref parameter so GetDocuments can put this expression in
            // place of the virtual column after SQL generation.
            sqlCompareStatus = compareStatusService.Value.ToString();
            return docQuery;
        }

        /// <summary>
        /// Adds the NFS-e number column, either as a blank literal or as a correlated subquery over
        /// the Doc and Entidade tables.
        /// </summary>
        private void AddNumeroNfse(TableQuery docQuery, eDocumentObjectType pObjType)
        {
            var numeroNfse = new TableAdapterField(FieldsName.NumeroNfse,
                Description.NumeroNfse,
                20);

            // Keeps the column present with a blank value when NFS-e numbers are not used, so the
            // result always has the same columns.
            if (Company.UseTaxNfse == false)
            {
                numeroNfse.FieldType = eFieldType.Sql;
                // A single-space varchar(20) literal stands in when UseTaxNfse is false.
                numeroNfse.Value = " cast(' ' as varchar(20))";
                docQuery.Fields.Add(numeroNfse);
                return;
            }

            // Outside hosted environments the NFS-e data is read from a separate tax database. The
            // number is the highest serial of an authorized (status 4), non-canceled record for
            // this document and type.
            var companyDbName = Connection.Instance.ConnectionParameter.IsHostedEnvironment
                ? Company.CompanyDb
                : "\"SBO_TaxOne\"";

            // Defaults suit HANA; the block below switches to SQL Server syntax.
            var isNullFunction = "IFNULL";

            var noLock = " ";

            if (!Connection.Instance.IsHana)
            {
                // The added dot plus the one in the template gives db..table, the SQL Server form
                // for the default schema.
                companyDbName += ".";

                isNullFunction = "Isnull";

                // SQL Server reads both tables with a nolock table hint; on HANA the hint is a
                // single space.
                noLock = " with (nolock)";
            }

            // The Entidade row ties a tax record to this company by database name, escaped through
            // CompanyDbLiteral. DocType is the numeric value of the type. Max returns null when no
            // record qualifies.
            var leadingZeros = $@"(Select                           
                            Max(""Doc"".""SerialNfSe"")
                           from {companyDbName}.""Doc"" {noLock} 
                             inner join {companyDbName}.""Entidade"" as ""Ent""  {noLock} On ""Ent"".""CompanyDb"" = '{CompanyDbLiteral}' and ""Ent"".""ID"" = ""Doc"".""EntityId"" 
                           where ""DocType"" = {((int)pObjType)} and ""DocEntry"" = T0.""DocEntry""
               and  ""Doc"".""StatusId"" =4
               and {isNullFunction} (""Doc"".""IsCancel"",0)=0) ";

            numeroNfse.FieldType = eFieldType.Sql;
            numeroNfse.Value = "  " + leadingZeros + "   ";
            docQuery.Fields.Add(numeroNfse);
        }

        /// <summary>
        /// Adds QtdeParcelaGeraBoleto as a correlated sum over the document's rows in its
        /// installment table.
        /// </summary>
        private void AddFieldQtdeParcelaGeraBoleto(eDocumentObjectType pObjType, TableQuery docQuery)
        {
            // The company database name is quoted. On SQL Server the dot added here and the dot in
            // the template make db..table.
            var dbName = "\"" + Company.CompanyDb + "\"";

            if (!Connection.Instance.IsHana)
            {
                dbName += ".";
            }

            // Derives the installment table name from the type's table suffix.
            var docTableName = DocumentObjectType.GetTableNameSufix(pObjType) + "6";

            var qtdeParcelaGeraBoleto = new TableAdapterField(FieldsName.QtdeParcelaGeraBoleto, Description.QtdeParcelaGeraBoleto, DbType.Int32);

            qtdeParcelaGeraBoleto.FieldType = eFieldType.Sql;
            // Counts the installments of this document flagged to generate a slip in the
            // installment table (suffix plus "6"). A null flag counts as 1, so installments never
            // flagged still count. Example: flags null, 0, 1 give 2.
            qtdeParcelaGeraBoleto.Value = $"(SELECT SUM(cast(" + DataBaseConstants.ObterFuncaoIsNullDoBancoDeDados() + $"(\"U_IB_GerarBoleto\",1) as int)) From {dbName}." + docTableName + " Where \"" + Installment.FieldsName.DocEntry + "\"= T0.\"" + Document.FieldsName.DocEntry + "\" and \"" + Installment.FieldsName.ObjType +
                                          "\" = \"" + Document.FieldsName.ObjType + "\")";
            // SUM returns null when the document has no installment rows, so the column can come
            // back empty.
            docQuery.Fields.Add(qtdeParcelaGeraBoleto);
        }

        /// <summary>
        /// Builds one installment-level subquery for a type: document T0 joined to installments T1,
        /// model T2 and business partner T4. The document repeats once per installment. It adds no
        /// service-only filters and never touches sqlCompareStatus.
        /// </summary>
        private TableQuery GetTableQueryInstallments(eDocumentObjectType pObjType)
        {
            var doc = new Document(Company.CompanyDb, pObjType);
            var bp = new BusinessPartner(Company.CompanyDb);
            var installments = new Installment(Company.CompanyDb, pObjType);
            var boe = DbMeldeVel.CreateObject<BillOfExchange>();
            var docModel = new DocumentModel(Company.CompanyDb);

            var bpQuery = new TableQuery(bp, false, "T4");
            var docQuery = new TableQuery(doc, false, "T0");
            var installmentsQuery = new TableQuery(installments, false, "T1");
            var docModelQuery = new TableQuery(docModel, false, "T2");

            var boeServiceStatusField = new TableAdapterField("U_BoeServiceStatus",
                "BoeServiceStatus",
                20,
                DbType.Int32);

            var danfeServiceStatusField = new TableAdapterField("U_DanfeServiceStatus",
                "DanfeServiceStatus",
                20,
                DbType.Int32);

            var xmlServiceStatusField = new TableAdapterField("U_XmlServiceStatus",
                "XmlServiceStatus",
                20,
                DbType.Int32);

            var boeSaveByService = new TableAdapterField("U_BoeSavedByService",
                "U_BoeSavedByService",
                DbType.Boolean);

            var nrTentaGerarBoleto = new TableAdapterField("U_NrTentaGerarBoleto",
                "U_NrTentaGerarBoleto",
                20,
                DbType.Int32);

            var danfePrintedByServ = new TableAdapterField("U_DanfePrintedByServ",
                "U_DanfePrintedByServ",
                DbType.Boolean);

            var generateBoeByServ = new TableAdapterField("U_GenerateBoeByServ",
                "U_GenerateBoeByServ",
                DbType.Boolean);

            var nrImpressao = new TableAdapterField(FieldsName.NrImpressaoNfeNfse,
                Description.NrImpressaoNfeNfse,
                DbType.Int32);

            var boletoGerado = new TableAdapterField("U_BoletoGeradoServ",
                "Boleto Gerado pelo Serviço",
                DbType.Boolean);

            // The installment's own slip flag and payment form are read straight from T1 as raw
            // SQL.
            var gerarBoleto = new TableAdapterField("U_IB_GerarBoleto",
                "Gerar Boleto",
                DbType.Boolean)
            {
                FieldType = eFieldType.Sql,
                Value = "T1.\"U_IB_GerarBoleto\""
            };

            var formaPgto = new TableAdapterField("U_IB_FormaPgto",
                "Forma de Pagamento da Parcela",
                50)
            {
                FieldType = eFieldType.Sql,
                Value = "T1.\"U_IB_FormaPgto\""
            };


            // Per row this is the installment's own flag, with null taken as 1: a null or 1 flag
            // gives 1, and 0 gives 0.
            var qtdeParcelasGeraBoleto = new TableAdapterField(FieldsName.QtdeParcelaGeraBoleto,
                Description.QtdeParcelaGeraBoleto,
                DbType.Int32)
            {
                FieldType = eFieldType.Sql,
                Value = "cast(" + DataBaseConstants.ObterFuncaoIsNullDoBancoDeDados() + "(T1.\"U_IB_GerarBoleto\",1) as int)"
            };

            docQuery.Fields.Add(doc.GetTableField(Document.FieldsName.NumAtCard));
            docQuery.Fields.Add(doc.GetTableField(Document.FieldsName.DocEntry));
            docQuery.Fields.Add(installments.GetTableField(Installment.FieldsName.InstlmntID));
            docQuery.Fields.Add(doc.GetTableField(Document.FieldsName.Serial));
            docQuery.Fields.Add(doc.GetTableField(Document.FieldsName.DocDate));
            docQuery.Fields.Add(doc.GetTableField(Document.FieldsName.DocDueDate));
            docQuery.Fields.Add(installments.GetTableField(Installment.FieldsName.DueDate));
            docQuery.Fields.Add(doc.GetTableField(Document.FieldsName.CardCode));
            docQuery.Fields.Add(doc.GetTableField(Document.FieldsName.CardName));
            docQuery.Fields.Add(bp.GetTableField(BusinessPartner.FieldsName.State1));
            docQuery.Fields.Add(doc.GetTableField(Document.FieldsName.Model));
            docQuery.Fields.Add(installments.GetTableField(Installment.FieldsName.InsTotal));
            docQuery.Fields.Add(doc.GetTableField(Document.FieldsName.DocTotal));
            docQuery.Fields.Add(doc.GetTableField(Document.FieldsName.ObjType));
            docQuery.Fields.Add(doc.GetTableField(Document.FieldsName.PeyMethod));
            docQuery.Fields.Add(doc.GetTableField(Document.FieldsName.Project));
            docQuery.Fields.Add(doc.GetTableField(Document.FieldsName.Installmnt));
            docQuery.Fields.Add(doc.GetTableField(Document.FieldsName.DocStatus));
            docQuery.Fields.Add(doc.GetTableField(Document.FieldsName.SeriesStr));
            docQuery.Fields.Add(boeServiceStatusField);
            docQuery.Fields.Add(danfeServiceStatusField);
            docQuery.Fields.Add(xmlServiceStatusField);
            docQuery.Fields.Add(boeSaveByService);
            docQuery.Fields.Add(nrTentaGerarBoleto);
            docQuery.Fields.Add(danfePrintedByServ);
            docQuery.Fields.Add(generateBoeByServ);
            docQuery.Fields.Add(nrImpressao);
            docQuery.Fields.Add(boletoGerado);
            docQuery.Fields.Add(gerarBoleto);
            docQuery.Fields.Add(formaPgto);
            docQuery.Fields.Add(qtdeParcelasGeraBoleto);


            //--Model
            docModelQuery.Fields.Add(docModel.GetTableField(DocumentModel.FieldsName.AbsEntry));
            docModelQuery.Fields.Add(docModel.GetTableField(DocumentModel.FieldsName.NfmCode));

            docQuery.Fields.Add(docModel.GetTableField(DocumentModel.FieldsName.NfmCode));

            var docEntryColumn = doc.Collumns[Document.FieldsName.DocEntry];

            // A real installment column here lets GetDocAndBoeClausula match slips per
            // installment.
            var installmentId = installments.Collumns[Installment.FieldsName.InstlmntID];

            AddDateCreateBoeInstalmmentField(pObjType, docEntryColumn, installmentId, docQuery, boe);
            AddQuantityBoeField(pObjType, docEntryColumn, installmentId, docQuery, boe);
            // Email count and send date come in the opposite order from the document builder, so
            // column positions differ between modes.
            AddQuantityEmailSent(docQuery, boe, docEntryColumn, installmentId, pObjType);
            AddDataDeEnvio(docQuery, boe, docEntryColumn, installmentId, pObjType);
            AddQuantityOfPrints(docQuery, boe, docEntryColumn, installmentId, pObjType);
            AddNumeroNfse(docQuery, pObjType);

            var selColumn = new TableAdapterField(FieldsName.Sel,
                Description.Sel,
                DbType.Boolean)
            {
                FieldType = eFieldType.Sql,
                Value = string.Format("cast({0} as smallint)", Convert.ToInt16(Sel))
            };

            docQuery.Fields.Add(selColumn);

            var groupColumn = new TableAdapterField(FieldsName.Group,
                Description.Group,
                DbType.Boolean)
            {
                FieldType = eFieldType.Sql,
                Value = string.Format("cast({0} as smallint)", Convert.ToInt16(Sel))
            };

            docQuery.Fields.Add(groupColumn);
            var printed = new TableAdapterField(FieldsName.Printed,
                Description.Printed,
                DbType.Boolean)
            {
                FieldType = eFieldType.Sql,
                Value =
                    "cast(case T0.\"" + FieldsName.NrImpressaoNfeNfse +
                    "\"  when 0 then 0 else 1 end as smallint)"
            };
            docQuery.Fields.Add(printed);

            var printedBoe = new TableAdapterField(FieldsName.PrintedBoe,
                Description.PrintedBoe,
                DbType.Boolean)
            {
                FieldType = eFieldType.Sql,
                Value = "cast(0 as smallint)"
            };
            docQuery.Fields.Add(printedBoe);

            var generateBoe = new TableAdapterField(FieldsName.GenerateBoe,
                Description.GenerateBoe,
                DbType.Boolean)
            {
                FieldType = eFieldType.Sql,
                Value = "cast(0 as smallint)"
            };
            docQuery.Fields.Add(generateBoe);

            // Joining on document entry yields a row for each installment of the document.
            var qryParam = new QueryParam(doc.Collumns[Document.FieldsName.DocEntry])
            {
                Value1Column = new QueryParam(installments.Collumns[Installment.FieldsName.DocEntry])
            };
            docQuery.Joins.Add(new Join(installmentsQuery, new WhereCollection(qryParam)));

            qryParam = new QueryParam(doc.Collumns[Document.FieldsName.Model])
            {
                Value1Column = new QueryParam(docModel.Collumns[DocumentModel.FieldsName.AbsEntry])
            };
            docQuery.Joins.Add(new Join(docModelQuery, new WhereCollection(qryParam)));

            qryParam = new QueryParam(doc.Collumns[Document.FieldsName.CardCode])
            {
                Value1Column = new QueryParam(bp.Collumns[BusinessPartner.FieldsName.CardCode])
            };
            docQuery.Joins.Add(new Join(bpQuery, new WhereCollection(qryParam)));

            if (!string.IsNullOrEmpty(CardCode))
                docQuery.Where.Add(new QueryParam(doc.GetTableField(Document.FieldsName.CardCode), CardCode));

            if (DocDateEnd != null && DocDateStart != null)
            {
                docQuery.Where.Add(new QueryParam(doc.GetTableField(Document.FieldsName.DocDate), DocDateStart,
                    DocDateEnd));
            }
            else if (DocDateStart != null)
            {
                // Unlike the document builder, a start date alone filters documents dated after
                // it.
                docQuery.Where.Add(new QueryParam(doc.GetTableField(Document.FieldsName.DocDate), eCondition.Bigger,
                    DocDateStart));
            }

            if (Serial != null)
                docQuery.Where.Add(new QueryParam(doc.GetTableField(Document.FieldsName.Serial),
                    Serial));

            if (DocEntry != null)
                docQuery.Where.Add(new QueryParam(doc.GetTableField(Document.FieldsName.DocEntry), DocEntry));

            if (Printed != eYesNo.No)
                docQuery.Where.Add(new QueryParam(doc.GetTableField(Document.FieldsName.Printed),
                    YesNoClass.ToYesNoString(Printed)));

            if (Model != eDocumentModelID.None)
                docQuery.Where.Add(new QueryParam(doc.GetTableField(Document.FieldsName.Model),
                    DocumentModelID.ToInt32(Model)));

            if (!string.IsNullOrEmpty(PayMethod))
                docQuery.Where.Add(new QueryParam(doc.GetTableField(Document.FieldsName.PeyMethod), PayMethod));

            if (!string.IsNullOrEmpty(PrjCode))
                docQuery.Where.Add(new QueryParam(doc.GetTableField(Document.FieldsName.Project), PrjCode));

            // Service calls reach this builder as well, and it has no invokeByService parameter,
            // so this filter applies to them too.
            if (Parametros != null &&
                !Parametros.PrintDanfe)
            {
                docQuery.Where.Add(new QueryParam(doc.Collumns[Document.FieldsName.DocTotal], eCondition.Different, 0));

                docQuery.Where.Add(new QueryParam(
                    doc.Collumns[Document.FieldsName.DocStatus],
                    DocStatus.ToDocStatusString(eDocStatus.Open)));
            }

            docQuery.Where.Add(new QueryParam(doc.Collumns[Document.FieldsName.CANCELED],
                eCondition.Equal,
                CanceledNao));

            if (BplId > 0)
                docQuery.Where.Add(new QueryParam(doc.GetTableField(Document.FieldsName.BPLId),
                    BplId));

            return docQuery;
        }

        /// <summary>
        /// Adds the slip creation date column as a correlated SQL expression built from two
        /// subqueries.
        /// </summary>
        private void AddDateCreateBoeInstalmmentField(eDocumentObjectType pObjType, TableAdapterField docEntryColumn,
            TableAdapterField installmentIdField, TableQuery docQuery, BillOfExchange boe)
        {
            var dateCreateField = new TableAdapterField(FieldsName.DateCreate,
                Description.DateCreate,
                DbType.DateTime);

            // Database prefix for the slip and company tables, including the trailing dot on SQL
            // Server.
            var boeMax = ObterDataBaseNameIntegrationBank();

            var isNullFunction = Connection.Instance.IsHana ? "IFNULL" : "isnull";

            // Earliest creation date among non-canceled slips linked directly to this row, of the
            // matching type, whose company row has this CompanyDb.
            var sqlInnerBoe = "(  Select " +
                              "min(boe.\"" + BillOfExchange.FieldsName.DateCreate + "\") " +
                              "From " + boe.FullTableName() + " boe " +
                              "  Where " + GetDocAndBoeClausula("boe", docEntryColumn, installmentIdField) +
                              "   And Exists (Select \"Id\" From " + boeMax + ".\"" +
                              CompanyLocal.Definition.TableName + "\"" +
                              " Where \"CompanyDb\" = '" + CompanyDbLiteral + "' and \"" + CompanyLocal.FieldsName.Id +
                              "\" = boe.\"" + BillOfExchange.FieldsName.CompanyID + "\")  " +
                              $"  And boe.\"{BillOfExchange.FieldsName.Status}\" <> {((int)BoeStatusEnum.Canceled).To<int>()} " +
                              $"  And boe.\"{BillOfExchange.FieldsName.DocType}\" = {(int)DocumentObjectType.ToInt32(pObjType)} " +
                              ") ";


            // Same rule through the slip installment table, joined to its slip by BoeId, using
            // that table's installment column name.
            var sqlInnerDoc = $@"(
                    Select 
	                     min(T0_1.""{BillOfExchange.FieldsName.DateCreate}"")
                    From	
	                    {boeMax}.""{BillOfExchange.Definition.TableName}"" T0_1
	                    Inner Join {boeMax}.""{BillOfExchangeInstallment.Definition.TableName}"" T1_1 On T0_1.""ID"" = T1_1.""BoeId""
                    Where {GetDocAndBoeClausula("T1_1", docEntryColumn, installmentIdField, false)}
                        And Exists (Select ""Id"" From {boeMax}.""{CompanyLocal.Definition.TableName}"" Where ""CompanyDb"" = '{CompanyDbLiteral}' And ""ID"" = T0_1.""CompanyID"") 
	                    And T0_1.""Status"" <> {((int)BoeStatusEnum.Canceled).To<int>()} And T1_1.""DocType"" = {DocumentObjectType.ToInt32(pObjType)}
                 )";

            dateCreateField.FieldType = eFieldType.Sql;
            // The creation date comes from the earliest directly linked slip and falls back to the
            // earliest date through the slip installment table when there is none.
            dateCreateField.Value = isNullFunction + "(" + sqlInnerBoe + "," + sqlInnerDoc + ")";
            docQuery.Fields.Add(dateCreateField);
        }

        /// <summary>
        /// Adds QuantityBoe, the slip count the GetDocuments filters compare with installment
        /// counts.
        /// </summary>
        private void AddQuantityBoeField(eDocumentObjectType pObjType, TableAdapterField docEntryColumn,
            TableAdapterField installmentIdField, TableQuery docQuery, BillOfExchange boe)
        {
            var quantityBoeField = new TableAdapterField(FieldsName.QuantityBoe,
                Description.QuantityBoe,
                DbType.Int32);

            var boeMax = ObterDataBaseNameIntegrationBank();

            // Counts slip installment rows, not distinct slips. In document mode, one slip
            // covering two installments of the document counts 2.
            var boeScript = $@"(
                    Select 
	                    Count(T1_1.""Id"") 
                    From	
	                    {boeMax}.""{BillOfExchange.Definition.TableName}"" T0_1
	                    Inner Join {boeMax}.""{BillOfExchangeInstallment.Definition.TableName}"" T1_1 On T0_1.""ID"" = T1_1.""BoeId""
                    Where {GetDocAndBoeClausula("T1_1", docEntryColumn, installmentIdField, false)}
                        And Exists (Select ""{CompanyLocal.FieldsName.Id}"" From {boeMax}.""{CompanyLocal.Definition.TableName}"" Where ""CompanyDb"" = '{CompanyDbLiteral}' And ""{CompanyLocal.FieldsName.Id
                        }"" = T0_1.""CompanyID"") 
	                    And T0_1.""Status"" <> {((int) BoeStatusEnum.Canceled).To<int>()} And T1_1.""DocType"" = {DocumentObjectType.ToInt32(pObjType)}
                 )";

            // Counts non-canceled slips linked directly by document entry, and by installment in
            // installment mode.
            var boeOpenFuncSql = "(  Select " +
                                 "Count(boe.\"" + BillOfExchange.FieldsName.ID + "\") " +
                                 "From " + boe.FullTableName() + " boe " +
                                 "  Where " + GetDocAndBoeClausula("boe", docEntryColumn, installmentIdField) +
                                 "   And Exists (Select \"Id\" From " + boeMax + ".\"" +
                                 CompanyLocal.Definition.TableName + "\"" +
                                 " Where \"CompanyDb\" = '" + CompanyDbLiteral + "' and \"" + CompanyLocal.FieldsName.Id +
                                 "\" = boe.\"" + BillOfExchange.FieldsName.CompanyID + "\")  " +
                                 $"  And boe.\"{BillOfExchange.FieldsName.Status}\" <> {((int)BoeStatusEnum.Canceled).To<int>()} " +
                                 $"  And boe.\"{BillOfExchange.FieldsName.DocType}\" = {(int)DocumentObjectType.ToInt32(pObjType)} " +
                                 ") ";

            quantityBoeField.FieldType = eFieldType.Sql;
            // The slip count adds two sources: slips linked directly by document entry (and
            // installment) and slips linked through the slip installment table. Example: one
            // direct slip plus two linked installments gives 3. Both subqueries skip canceled
            // slips and slips of companies whose CompanyDb does not match this company.
            quantityBoeField.Value = "cast(" + boeOpenFuncSql + " + " + boeScript + " as int)";
            docQuery.Fields.Add(quantityBoeField);
        }

        /// <summary>
        /// Returns the quoted database prefix for slip and company tables. Callers append
        /// ".\"table\"", which gives db.table on HANA and db..table on SQL Server.
        /// </summary>
        private string ObterDataBaseNameIntegrationBank()
        {
            // In a hosted environment the slip tables live in the company database itself;
            // otherwise they live in the integration bank database. SQL Server needs the extra dot
            // for the "db..table" form with the default schema.
            var boeMax = Connection.Instance.ConnectionParameter.IsHostedEnvironment ? "\"" + Company.CompanyDb + "\"" : "\"" + new DbMeldeVel().DataBaseName + "\"";
            if (!Connection.Instance.IsHana)
            {
                boeMax += ".";
            }

            return boeMax;
        }

        /// <summary>
        /// Builds alias."column" and prefers the field alias when set. Example: alias T0, name
        /// DocEntry, no field alias gives T0."DocEntry".
        /// </summary>
        private static string GetFieldName(string tableAlias, string fieldName, string fieldAlias)
        {
            return string.IsNullOrEmpty(fieldAlias)
                ? tableAlias + ".\"" + fieldName + "\""
                : tableAlias + ".\"" + fieldAlias + "\"";
        }

        /// <summary>
        /// Adds the slip send date column. Only direct slip links are searched, not the slip
        /// installment table.
        /// </summary>
        private void AddDataDeEnvio(TableQuery docQuery, BillOfExchange boe, TableAdapterField docEntryColumn, TableAdapterField installmentIdField, eDocumentObjectType pObjType)
        {
            var dtEnvioField = new TableAdapterField(FieldsName.DataDeEnvio, Description.DataDeEnvio, DbType.DateTime);

            // The send date is the earliest one among the linked non-canceled slips.
            var funcQtySqlServer = "(   Select min(boe.\"" + BillOfExchange.FieldsName.DataDeEnvio + "\") " +
                "From " + boe.FullTableName() + " boe " +
                "  Where " + GetDocAndBoeClausula("boe", docEntryColumn, installmentIdField) +
                "   And Exists (Select \"Id\" From " + ObterDataBaseNameIntegrationBank() + ".\"" +
                CompanyLocal.Definition.TableName + "\" Where \"CompanyDb\" = '" + CompanyDbLiteral + "' " + " and \"" + CompanyLocal.FieldsName.Id + "\" = boe.\"" +
                BillOfExchange.FieldsName.CompanyID + "\" ) " +
                $"  And boe.\"{BillOfExchange.FieldsName.Status}\" <> {((int)BoeStatusEnum.Canceled).To<int>()} " +
                $"  And boe.\"{BillOfExchange.FieldsName.DocType}\" = {(int)DocumentObjectType.ToInt32(pObjType)}" +
                ")";

            dtEnvioField.FieldType = eFieldType.Sql;
            dtEnvioField.Value = " " + funcQtySqlServer + " ";

            docQuery.Fields.Add(dtEnvioField);
        }

        /// <summary>
        /// Adds the total of emails sent, taken from direct slip links only.
        /// </summary>
        private void AddQuantityEmailSent(TableQuery docQuery, BillOfExchange boe, TableAdapterField docEntryColumn, TableAdapterField installmentIdField, eDocumentObjectType pObjType)
        {
            var quantityEmailField = new TableAdapterField(FieldsName.NumberOfEmailSent,
                Description.NumberOfEmailSent,
                DbType.Int32);

            // Email and print counts are summed across all non-canceled linked slips, with null
            // counts taken as zero.
            var funcQtySqlServer = "(   Select Sum(" + DataBaseConstants.ObterFuncaoIsNullDoBancoDeDados() + "(boe.\"" +
                                   BillOfExchange.FieldsName.NumberOfEmailSent + "\", 0)) " +
                                   "From " + boe.FullTableName() + " as boe " +
                                   "  Where " + GetDocAndBoeClausula("boe", docEntryColumn, installmentIdField) +
                                   "   And Exists (Select \"Id\" From " + ObterDataBaseNameIntegrationBank() + ".\"" +
                                   CompanyLocal.Definition.TableName + "\" Where \"CompanyDb\" = '" + CompanyDbLiteral +
                                   "' " +
                                   " and \"" + CompanyLocal.FieldsName.Id + "\" = boe.\"" +
                                   BillOfExchange.FieldsName.CompanyID + "\" ) " +
                                   $"  And boe.\"{BillOfExchange.FieldsName.Status}\" <> {((int)BoeStatusEnum.Canceled).To<int>()} " +
                                   $"  And boe.\"{BillOfExchange.FieldsName.DocType}\" = {(int)DocumentObjectType.ToInt32(pObjType)}" +
                                   ")";

            quantityEmailField.FieldType = eFieldType.Sql;
            quantityEmailField.Value = " " + funcQtySqlServer + " ";

            docQuery.Fields.Add(quantityEmailField);
        }

        /// <summary>
        /// Adds the total print count over direct slip links. Example: slips printed 1 and 2 times
        /// give 3, which later sets PrintedBoe to 1.
        /// </summary>
        private void AddQuantityOfPrints(TableQuery docQuery, BillOfExchange boe, TableAdapterField docEntryColumn, TableAdapterField installmentIdDField, eDocumentObjectType pObjType)
        {
            var quantityOfPrintsField = new TableAdapterField(FieldsName.NumberOfPrints,
                Description.NumberOfPrints,
                DbType.Int32);

            var funcQtySqlServer = "(  Select Sum(" + DataBaseConstants.ObterFuncaoIsNullDoBancoDeDados() + "(\"" +
                                   BillOfExchange.FieldsName.NumberOfPrints + "\", 0)) " +
                                   "From " + boe.FullTableName() + " as boe " +
                                   "  Where " + GetDocAndBoeClausula("boe", docEntryColumn, installmentIdDField) +
                                   "   And Exists (Select \"Id\" From " + ObterDataBaseNameIntegrationBank() + ".\"" +
                                   CompanyLocal.Definition.TableName + "\" Where \"CompanyDb\" = '" + CompanyDbLiteral +
                                   "' " +
                                   " and \"" + CompanyLocal.FieldsName.Id + "\" = boe.\"" +
                                   BillOfExchange.FieldsName.CompanyID + "\") " +
                                   $"  And boe.\"{BillOfExchange.FieldsName.Status}\" <> {((int)BoeStatusEnum.Canceled).To<int>()} " +
                                   $"  And boe.\"{BillOfExchange.FieldsName.DocType}\" = {(int)DocumentObjectType.ToInt32(pObjType)}" +
                                   ")";

            quantityOfPrintsField.FieldType = eFieldType.Sql;
            quantityOfPrintsField.Value = "  " + funcQtySqlServer + "   ";

            docQuery.Fields.Add(quantityOfPrintsField);
        }

        /// <summary>
        /// Returns the WHERE fragment that ties a slip alias to the outer row. In document mode it
        /// compares the slip's document entry with T0's. In installment mode it also compares the
        /// installment column with T1's installment id. The document entry side always uses the
        /// slip table's DocEntry name, whichever alias is passed.
        /// </summary>
        public string GetDocAndBoeClausula(string boeAlias, TableAdapterField docEntryField,
            TableAdapterField installmentIdField, bool billOfExchange = true)
        {
            // Direct slip rows and slip installment rows name the installment column differently,
            // so callers using the installment table pass false.
            var columnName = billOfExchange
                ? BillOfExchange.FieldsName.InstallmentID
                : BillOfExchangeInstallment.FieldsName.InstallmentId;

            // Resolves the outer document entry column through its table alias so the subquery
            // correlates with T0.
            var referencedDocEntry = GetFieldName(docEntryField.TableAlias, docEntryField.Name, docEntryField.Alias);

            // In document mode slips are matched only by document entry, so every installment's
            // slips count toward the document. In installment mode the installment id must match
            // too.
            if (!ShowINstallments)
                return " " + boeAlias + ".\"" + BillOfExchange.FieldsName.DocEntry + "\" = " +
                       referencedDocEntry +
                       " ";

            // Read only in installment mode, so an empty field passed in document mode is never
            // used.
            var referencedInstallmentId =
                GetFieldName(installmentIdField.TableAlias, installmentIdField.Name, installmentIdField.Alias);

            return " " + boeAlias + ".\"" +
                   BillOfExchange.FieldsName.DocEntry + "\" = " + referencedDocEntry + " and  " +
                   boeAlias + ".\"" +
                   columnName + "\" = " + referencedInstallmentId + " ";
        }
    }
}
