// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): a journal
// entry (OJDT / JDT1), kept in the session (ObjetoDoSap) under its JdtNum; it needs a line with an
// account. A connected session's Add writes its rows, which the add-on reads back (Lancar): a manual
// entry's alone (the Service Layer stand-in's posted JournalEntries too), a document's entry (a
// deposit's: DepositNaSessao) in the document's transaction.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SAPbobsCOM
{
    internal class JournalEntriesNaSessao : ObjetoDoSap, JournalEntries
    {
        private JournalEntries_Lines _linhas;

        internal JournalEntriesNaSessao(Company company, BoObjectTypes tipo) : base(company, tipo)
        {
        }

        protected override string Cabecalho => "JournalEntries";

        protected override string CampoObrigatorio => "JournalEntries_Lines.AccountCode";

        protected override string CampoDaChave => "JdtNum";

        /// <summary>
        /// The document that posts the entry (its type and key) and the commands of its transaction,
        /// which the entry's rows join; none for a manual entry.
        /// </summary>
        internal (string Tipo, int Chave, List<(string, object[])> Comandos)? Documento { get; set; }

        public string Reference { get => Ler<string>(); set => Gravar(value); }

        public string Reference3 { get => Ler<string>(); set => Gravar(value); }

        public string Memo { get => Ler<string>(); set => Gravar(value); }

        public string ProjectCode { get => Ler<string>(); set => Gravar(value); }

        public DateTime DueDate { get => Ler<DateTime>(); set => Gravar(value); }

        public DateTime TaxDate { get => Ler<DateTime>(); set => Gravar(value); }

        public DateTime ReferenceDate { get => Ler<DateTime>(); set => Gravar(value); }

        public DateTime VatDate { get => Ler<DateTime>(); set => Gravar(value); }

        public JournalEntries_Lines Lines => _linhas ?? (_linhas = new JournalEntries_LinesNaSessao(this));

        public bool GetByKey(int transId) => Carregar(transId);

        /// <summary>
        /// The entry's header (OJDT) under the next TransId and Number, a manual entry (TransType 30) or
        /// its document's (TransType, CreatedBy and BaseRef the document's type and key) of its debits'
        /// total, and its lines (JDT1, Line_ID from 0, each open for its whole debit or credit and in no
        /// external reconciliation), in one transaction (the document's, when it has one); a field is
        /// written where the table has a column of its name, the dates not given default to the
        /// header's (its document date to its posting date).
        /// </summary>
        protected override int? Lancar()
        {
            var chave = BancoDaEmpresa.Proximo(Company, "OJDT", "TransId");
            var numero = BancoDaEmpresa.Proximo(Company, "OJDT", "Number");
            Gravar(numero, "Number"); // the entry keeps its number (the Service Layer stand-in answers it)
            var linhas = Linhas("JournalEntries_Lines");
            var tipo = Documento?.Tipo ?? "30";
            var documento = Documento?.Chave ?? chave;
            var referencia = Documento?.Chave ?? numero;
            var comandos = new List<(string, object[])>
            {
                BancoDaEmpresa.Inserir(Company, "OJDT", new Dictionary<string, object>(Valores.Cabecalho, StringComparer.OrdinalIgnoreCase)
                {
                    ["TransId"] = chave,
                    ["Number"] = numero,
                    ["ObjType"] = "30",
                    ["TransType"] = tipo,
                    ["CreatedBy"] = documento,
                    ["BaseRef"] = referencia,
                    ["RefDate"] = Campo("ReferenceDate"),
                    ["TaxDate"] = Campo("TaxDate") ?? Campo("ReferenceDate"),
                    ["Ref1"] = Campo("Reference"),
                    ["Project"] = Campo("ProjectCode"),
                    ["TransCode"] = Campo("TransactionCode"),
                    ["AtcEntry"] = Campo("AttachmentEntry"),
                    ["LocTotal"] = linhas.Sum(linha => Valor<decimal>(linha, "Debit")),
                }),
            };
            comandos.AddRange(linhas.Select((linha, i) => BancoDaEmpresa.Inserir(Company, "JDT1", new Dictionary<string, object>(linha, StringComparer.OrdinalIgnoreCase)
            {
                ["TransId"] = chave,
                ["Line_ID"] = i,
                ["ObjType"] = "30",
                ["TransType"] = tipo,
                ["CreatedBy"] = documento,
                ["BaseRef"] = referencia,
                ["Account"] = Campo(linha, "AccountCode"),
                ["ShortName"] = Campo(linha, "ShortName") ?? Campo(linha, "AccountCode"),
                ["ContraAct"] = Campo(linha, "ContraAccount"),
                ["Debit"] = Valor<decimal>(linha, "Debit"),
                ["Credit"] = Valor<decimal>(linha, "Credit"),
                ["BalDueDeb"] = Valor<decimal>(linha, "Debit"),
                ["BalDueCred"] = Valor<decimal>(linha, "Credit"),
                ["DebCred"] = Valor<decimal>(linha, "Debit") != 0 ? "D" : "C",
                ["RefDate"] = Campo(linha, "ReferenceDate1") ?? Campo("ReferenceDate"),
                ["TaxDate"] = Campo(linha, "TaxDate") ?? Campo("TaxDate"),
                ["DueDate"] = Campo(linha, "DueDate") ?? Campo("DueDate"),
                ["Project"] = Campo(linha, "ProjectCode"),
                ["BPLId"] = Campo(linha, "BPLID"),
                ["ProfitCode"] = Campo(linha, "CostingCode"),
                ["OcrCode2"] = Campo(linha, "CostingCode2"),
                ["OcrCode3"] = Campo(linha, "CostingCode3"),
                ["OcrCode4"] = Campo(linha, "CostingCode4"),
                ["OcrCode5"] = Campo(linha, "CostingCode5"),
                ["Ref1"] = Campo(linha, "Reference1"),
                ["Ref2"] = Campo(linha, "Reference2"),
                ["Ref3Line"] = Campo(linha, "AdditionalReference"),
                ["ExtrMatch"] = 0,
            })));
            if (Documento == null)
                BancoDaEmpresa.Executar(Company, comandos.ToArray());
            else
                Documento.Value.Comandos.AddRange(comandos);
            return chave;
        }
    }
}
