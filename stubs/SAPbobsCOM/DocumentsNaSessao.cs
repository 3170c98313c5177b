// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): a
// marketing document of any type (invoices, down payments, drafts, the document types the code
// names by number), kept in the session (ObjetoDoSap); it needs its partner (CardCode).
// CreateCancellationDocument gives a new document of the same type whose values are this one's.
using System;

namespace SAPbobsCOM
{
    internal class DocumentsNaSessao : ObjetoDoSap, Documents
    {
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

        public Documents CreateCancellationDocument()
        {
            var cancelamento = new DocumentsNaSessao(Company, (BoObjectTypes)_tipo);
            cancelamento.ReadXml(GetAsXML(), 0);
            cancelamento.Valores.Cabecalho.Remove("DocEntry");
            return cancelamento;
        }
    }
}
