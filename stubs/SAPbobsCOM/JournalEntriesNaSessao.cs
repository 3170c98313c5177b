// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): a journal
// entry (OJDT / JDT1), kept in the session (ObjetoDoSap) under its JdtNum; it needs a line with an
// account, and each line an account or a partner (ShortName): Add refuses it otherwise, and the
// document that posts it then fails with that error and writes nothing. A connected session's Add
// writes its rows, which the add-on reads back (Lancar): a manual entry's alone (the Service Layer
// stand-in's posted JournalEntries too), a document's entry (a deposit's: DepositNaSessao) in the
// document's transaction. GetByKey of an entry that the session does not hold reads those rows
// (LerDaEmpresa); Update writes back the fields that a posted entry lets change, and Cancel posts the
// entry's reversal (GravarNaEmpresa).
using System;
using System.Collections.Generic;
using System.Linq;

namespace SAPbobsCOM
{
    internal class JournalEntriesNaSessao : ObjetoDoSap, JournalEntries
    {
        /// <summary>
        /// The header's fields that OJDT holds, by the DI API's name, and their columns.
        /// </summary>
        private static readonly Dictionary<string, string> ColunasDoLancamento = new Dictionary<string, string>
        {
            ["JdtNum"] = "TransId", ["Number"] = "Number", ["ReferenceDate"] = "RefDate", ["TaxDate"] = "TaxDate", ["DueDate"] = "DueDate",
            ["Memo"] = "Memo", ["Reference"] = "Ref1", ["ProjectCode"] = "Project", ["TransactionCode"] = "TransCode",
            ["AttachmentEntry"] = "AtcEntry",
        };

        /// <summary>
        /// The lines' fields that JDT1 holds, and their columns.
        /// </summary>
        private static readonly Dictionary<string, string> ColunasDasLinhas = new Dictionary<string, string>
        {
            ["Line_ID"] = "Line_ID", ["AccountCode"] = "Account", ["ShortName"] = "ShortName", ["ContraAccount"] = "ContraAct",
            ["Debit"] = "Debit", ["Credit"] = "Credit", ["FCCurrency"] = "FCCurrency", ["FCDebit"] = "FCDebit", ["FCCredit"] = "FCCredit",
            ["DueDate"] = "DueDate", ["ReferenceDate1"] = "RefDate", ["TaxDate"] = "TaxDate", ["LineMemo"] = "LineMemo",
            ["ProjectCode"] = "Project", ["BPLID"] = "BPLId", ["CostingCode"] = "ProfitCode", ["CostingCode2"] = "OcrCode2",
            ["CostingCode3"] = "OcrCode3", ["CostingCode4"] = "OcrCode4", ["CostingCode5"] = "OcrCode5", ["Reference1"] = "Ref1",
            ["Reference2"] = "Ref2", ["AdditionalReference"] = "Ref3Line",
        };

        /// <summary>
        /// The fields that the posting fixes (the keys, posting dates, accounts, amounts and branch),
        /// which an update leaves as they were posted.
        /// </summary>
        private static readonly HashSet<string> Lancados = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "JdtNum", "Number", "ReferenceDate", "Line_ID", "ReferenceDate1", "AccountCode", "ShortName", "ContraAccount", "Debit",
            "Credit", "FCCurrency", "FCDebit", "FCCredit", "BPLID",
        };

        private JournalEntries_Lines _linhas;

        internal JournalEntriesNaSessao(Company company, BoObjectTypes tipo) : base(company, tipo)
        {
        }

        protected override string Cabecalho => "JournalEntries";

        protected override string CampoObrigatorio => "JournalEntries_Lines.AccountCode";

        protected override string CampoDaChave => "JdtNum";

        /// <summary>
        /// Each line names its account, or a partner (ShortName).
        /// </summary>
        protected override bool LinhasCompletas() => Linhas("JournalEntries_Lines").All(linha => !Vazio(Campo(linha, "AccountCode")) || !Vazio(Campo(linha, "ShortName")));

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
        /// The entry's header (OJDT) and its lines (JDT1, by Line_ID).
        /// </summary>
        protected override ValoresDoObjeto LerDaEmpresa(string chave)
        {
            var lancamento = BancoDaEmpresa.Linhas(Company, "SELECT * FROM \"OJDT\" WHERE \"TransId\" = ?", int.Parse(chave)).FirstOrDefault();
            if (lancamento == null)
                return null;
            var valores = new ValoresDoObjeto { Cabecalho = BancoDaEmpresa.Campos(lancamento, ColunasDoLancamento) };
            valores.Grupos["JournalEntries_Lines"] = BancoDaEmpresa.Linhas(Company, "SELECT * FROM \"JDT1\" WHERE \"TransId\" = ? ORDER BY \"Line_ID\"", int.Parse(chave))
                .ConvertAll(linha => BancoDaEmpresa.Campos(linha, ColunasDasLinhas));
            return valores;
        }

        /// <summary>
        /// Update writes back the header's and each line's fields that the entry holds (a line by its
        /// Line_ID, or else by its place), user fields too, into their columns, but for those that the
        /// posting fixes (Lancados), in one transaction, and the entry then holds what the company
        /// holds; Cancel posts the entry's reversal instead.
        /// </summary>
        protected override void GravarNaEmpresa()
        {
            var chave = Ler<int>(CampoDaChave);
            if (Equals(Campo("Cancelled"), BoYesNoEnum.tYES))
            {
                Valores.Cabecalho.Remove("Cancelled");
                Estornar(chave);
                return;
            }

            Dictionary<string, object> Colunas(Dictionary<string, object> campos, Dictionary<string, string> colunasDosCampos)
            {
                var colunas = ValoresDoObjeto.NovaLinha();
                foreach (var campo in campos.Where(c => !Lancados.Contains(c.Key)))
                    colunas[colunasDosCampos.TryGetValue(campo.Key, out var coluna) ? coluna : campo.Key] = campo.Value;
                return colunas;
            }

            var comandos = BancoDaEmpresa.Atualizar(Company, "OJDT", Colunas(Valores.Cabecalho, ColunasDoLancamento), ("TransId", chave)).ToList();
            comandos.AddRange(Linhas("JournalEntries_Lines").SelectMany((linha, i) => BancoDaEmpresa.Atualizar(Company, "JDT1",
                Colunas(linha, ColunasDasLinhas), ("TransId", chave), ("Line_ID", Campo(linha, "Line_ID") == null ? i : Valor<int>(linha, "Line_ID")))));
            BancoDaEmpresa.Executar(Company, comandos.ToArray());
            var gravados = LerDaEmpresa(Texto(chave));
            Valores.Cabecalho = gravados.Cabecalho;
            Valores.Grupos = gravados.Grupos;
        }

        /// <summary>
        /// The entry's reversal, posted as a manual entry by the entry's writer (Lancar): the entry's
        /// header, StornoToTr the entry (where LancamentoJaCancelado looks), and its lines with debit
        /// and credit swapped.
        /// </summary>
        private void Estornar(int chave)
        {
            var estorno = new JournalEntriesNaSessao(Company, (BoObjectTypes)_tipo);
            estorno.Valores.Cabecalho = new Dictionary<string, object>(Valores.Cabecalho, StringComparer.OrdinalIgnoreCase) { ["StornoToTr"] = chave };
            estorno.Valores.Grupos["JournalEntries_Lines"] = Linhas("JournalEntries_Lines").ConvertAll(linha => new Dictionary<string, object>(linha, StringComparer.OrdinalIgnoreCase)
            {
                ["Debit"] = Campo(linha, "Credit"),
                ["Credit"] = Campo(linha, "Debit"),
                ["FCDebit"] = Campo(linha, "FCCredit"),
                ["FCCredit"] = Campo(linha, "FCDebit"),
            });
            estorno.Lancar();
        }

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
