// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): a
// marketing document of any type (invoices, down payments, drafts, the document types the code
// names by number), kept in the session (ObjetoDoSap); it needs its partner (CardCode).
// CreateCancellationDocument gives a new document of the same type whose values are this one's.
// GetByKey of a document that the session does not hold reads the company's rows of its type (OINV,
// INV1, INV6, ...: LerDaEmpresa), and Update writes back the fields that the add-on changes (the
// installments' DueDate, the attachment: GravarNaEmpresa).
using System;
using System.Collections.Generic;
using System.Linq;

namespace SAPbobsCOM
{
    internal class DocumentsNaSessao : ObjetoDoSap, Documents
    {
        /// <summary>
        /// The tables of the document types that a company holds, by their part of the name: the
        /// header O..., the lines ...1 and the installments ...6.
        /// </summary>
        private static readonly Dictionary<int, string> Tabelas = new Dictionary<int, string>
        {
            [13] = "INV", [14] = "RIN", [18] = "PCH", [19] = "RPC", [203] = "DPI", [204] = "DPO",
        };

        private Document_Installments _parcelas;

        internal DocumentsNaSessao(Company company, BoObjectTypes tipo) : base(company, tipo)
        {
        }

        protected override string Cabecalho => "Documents";

        protected override string CampoObrigatorio => "CardCode";

        public string CardCode { get => Ler<string>(); set => Gravar(value); }

        public string CardName { get => Ler<string>(); set => Gravar(value); }

        public DateTime DocDate { get => Ler<DateTime>(); set => Gravar(value); }

        public DateTime TaxDate { get => Ler<DateTime>(); set => Gravar(value); }

        public DateTime DocDueDate { get => Ler<DateTime>(); set => Gravar(value); }

        public string Comments { get => Ler<string>(); set => Gravar(value); }

        public string PaymentMethod { get => Ler<string>(); set => Gravar(value); }

        public int BPL_IDAssignedToInvoice { get => Ler<int>(); set => Gravar(value); }

        public DownPaymentTypeEnum DownPaymentType { get => Ler<DownPaymentTypeEnum>(); set => Gravar(value); }

        public BoYesNoEnum ReserveInvoice { get => Ler<BoYesNoEnum>(); set => Gravar(value); }

        public BoObjectTypes DocObjectCode { get => Ler<BoObjectTypes>(); set => Gravar(value); }

        public int AttachmentEntry { get => Ler<int>(); set => Gravar(value); }

        public TaxExtension TaxExtension => new TaxExtensionNaSessao(this);

        public Document_Lines Lines => new Document_LinesNaSessao(this);

        public Document_Installments Installments => _parcelas ?? (_parcelas = new Document_InstallmentsNaSessao(this));

        public bool GetByKey(int docEntry) => Carregar(docEntry);

        /// <summary>
        /// The document's header (its columns, the attachment also as AttachmentEntry), its lines
        /// (Document_Lines, by LineNum) and its installments (Document_Installments, by InstlmntID).
        /// </summary>
        protected override ValoresDoObjeto LerDaEmpresa(string chave)
        {
            if (!Tabelas.TryGetValue(Convert.ToInt32(_tipo), out var tabela))
                return null;
            List<Dictionary<string, object>> Consultar(string sql) => BancoDaEmpresa.Linhas(Company, sql, int.Parse(chave));

            var cabecalho = Consultar($"SELECT * FROM \"O{tabela}\" WHERE \"DocEntry\" = ?").FirstOrDefault();
            if (cabecalho == null)
                return null;
            cabecalho[nameof(AttachmentEntry)] = Campo(cabecalho, "AtcEntry");
            var valores = new ValoresDoObjeto { Cabecalho = cabecalho };
            valores.Grupos["Document_Lines"] = Consultar($"SELECT * FROM \"{tabela}1\" WHERE \"DocEntry\" = ? ORDER BY \"LineNum\"");
            valores.Grupos["Document_Installments"] = Consultar($"SELECT * FROM \"{tabela}6\" WHERE \"DocEntry\" = ? ORDER BY \"InstlmntID\"");
            return valores;
        }

        /// <summary>
        /// The due date of each installment that has one (installment n the line n - 1, or its
        /// InstlmntID) and the header's attachment, in one transaction.
        /// </summary>
        protected override void GravarNaEmpresa()
        {
            if (!Tabelas.TryGetValue(Convert.ToInt32(_tipo), out var tabela))
                return;
            var chave = Ler<int>("DocEntry");
            var comandos = Linhas("Document_Installments")
                .Select((parcela, linha) => (Parcela: parcela, Id: Campo(parcela, "InstlmntID") ?? linha + 1))
                .Where(p => Campo(p.Parcela, "DueDate") != null)
                .Select(p => ($"UPDATE \"{tabela}6\" SET \"DueDate\" = ? WHERE \"DocEntry\" = ? AND \"InstlmntID\" = ?", new object[] { Valor<DateTime>(p.Parcela, "DueDate"), chave, p.Id }))
                .ToList();
            if (Campo(nameof(AttachmentEntry)) != null)
                comandos.Add(($"UPDATE \"O{tabela}\" SET \"AtcEntry\" = ? WHERE \"DocEntry\" = ?", new object[] { AttachmentEntry, chave }));
            BancoDaEmpresa.Executar(Company, comandos.ToArray());
        }

        public Documents CreateCancellationDocument()
        {
            var cancelamento = new DocumentsNaSessao(Company, (BoObjectTypes)_tipo);
            cancelamento.ReadXml(GetAsXML(), 0);
            cancelamento.Valores.Cabecalho.Remove("DocEntry");
            return cancelamento;
        }
    }
}
