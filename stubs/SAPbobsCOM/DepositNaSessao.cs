// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): a deposit
// (ODPS), kept in the session (ObjetoDoSap) under its AbsEntry; it needs its deposit account. A
// connected session's Add writes the deposit with its journal entry and marks the vouchers it credits
// (Lancar), which the add-on reads back.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SAPbobsCOM
{
    internal class DepositNaSessao : ObjetoDoSap, Deposit
    {
        internal DepositNaSessao(Company company) : base(company, ServiceTypes.DepositsService)
        {
        }

        protected override string Cabecalho => "Deposit";

        protected override string CampoObrigatorio => "DepositAccount";

        protected override string CampoDaChave => "AbsEntry";

        internal int AbsEntry => Ler<int>();

        public BoDepositTypeEnum DepositType { get => Ler<BoDepositTypeEnum>(); set => Gravar(value); }

        public BoDepositAccountTypeEnum DepositAccountType { get => Ler<BoDepositAccountTypeEnum>(); set => Gravar(value); }

        public string DepositAccount { get => Ler<string>(); set => Gravar(value); }

        public string JournalRemarks { get => Ler<string>(); set => Gravar(value); }

        public int BPLID { get => Ler<int>(); set => Gravar(value); }

        public string DistributionRule { get => Ler<string>(); set => Gravar(value); }

        public string DistributionRule2 { get => Ler<string>(); set => Gravar(value); }

        public string DistributionRule3 { get => Ler<string>(); set => Gravar(value); }

        public string DistributionRule4 { get => Ler<string>(); set => Gravar(value); }

        public string DistributionRule5 { get => Ler<string>(); set => Gravar(value); }

        public DateTime DepositDate { get => Ler<DateTime>(); set => Gravar(value); }

        public string VoucherAccount { get => Ler<string>(); set => Gravar(value); }

        public string CommissionAccount { get => Ler<string>(); set => Gravar(value); }

        public DateTime CommissionDate { get => Ler<DateTime>(); set => Gravar(value); }

        public double Commission { get => Ler<double>(); set => Gravar(value); }

        public CreditLines Credits => new CreditLinesNaSessao(Grupo("Credits", false));

        internal bool GetByKey(int absEntry) => Carregar(absEntry);

        /// <summary>
        /// The deposit (ODPS) under the next DeposId, which is also its number, with its journal entry
        /// (TransAbs), and the card vouchers that it credits (OCRH by AbsId) deposited by it
        /// (Deposited Y, DepNum, DeposDate), in one transaction.
        /// </summary>
        protected override int? Lancar()
        {
            var chave = BancoDaEmpresa.Proximo(Company, "ODPS", "DeposId");
            var comandos = new List<(string, object[])>();
            var lancamento = Lancamento(chave, comandos);
            comandos.Add(BancoDaEmpresa.Inserir(Company, "ODPS", new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
            {
                ["DeposId"] = chave,
                ["DeposNum"] = chave,
                ["DeposType"] = DepositType == BoDepositTypeEnum.dtCredit ? "V" : null,
                ["DeposDate"] = Campo(nameof(DepositDate)),
                ["BanckAcct"] = DepositAccount,
                ["Memo"] = JournalRemarks,
                ["TransAbs"] = lancamento,
            }));
            comandos.AddRange(Linhas("Credits").Select(credito => ("UPDATE \"OCRH\" SET \"Deposited\" = 'Y', \"DepNum\" = ?, \"DeposDate\" = ? WHERE \"AbsId\" = ?",
                new object[] { chave, DepositDate, Valor<int>(credito, "AbsId") })));
            BancoDaEmpresa.Executar(Company, comandos.ToArray());
            return chave;
        }

        /// <summary>
        /// The deposit's journal entry (a JournalEntriesNaSessao of the deposit, type 25, whose rows
        /// join the deposit's commands) on the deposit date, as SAP posts it: the deposit account
        /// debited with the vouchers' total less the commission, the commission account with the
        /// commission, and the account that each voucher's receipt line debited (RCT3's CreditAcct)
        /// credited with its vouchers' sum, each line in the deposit's branch; gives its TransId, or stops
        /// the deposit's Add when the entry's Add fails.
        /// </summary>
        private int Lancamento(int chave, List<(string, object[])> comandos)
        {
            var cartoes = Linhas("Credits").SelectMany(credito => BancoDaEmpresa.Consultar(Company,
                    "SELECT r.\"CreditAcct\", h.\"CreditSum\" FROM \"OCRH\" h JOIN \"RCT3\" r ON r.\"DocNum\" = h.\"RctAbs\" AND r.\"LineID\" = h.\"RcptLineId\" WHERE h.\"AbsId\" = ?",
                    Valor<int>(credito, "AbsId")).Linhas)
                .GroupBy(linha => Convert.ToString(linha[0]), linha => Convert.ToDouble(linha[1]))
                .ToList();
            var lancamento = new JournalEntriesNaSessao(Company, BoObjectTypes.oJournalEntries) { Documento = ("25", chave, comandos) };
            lancamento.ReferenceDate = lancamento.TaxDate = lancamento.DueDate = DepositDate;
            lancamento.Memo = JournalRemarks;
            void Linha(string conta, double debito, double credito)
            {
                lancamento.Lines.Add();
                lancamento.Lines.AccountCode = conta;
                lancamento.Lines.Debit = debito;
                lancamento.Lines.Credit = credito;
                if (BPLID > 0)
                    lancamento.Lines.BPLID = BPLID;
            }

            Linha(DepositAccount, cartoes.Sum(cartao => cartao.Sum()) - Commission, 0);
            if (Commission != 0)
                Linha(CommissionAccount, Commission, 0);
            cartoes.ForEach(cartao => Linha(cartao.Key, 0, cartao.Sum()));
            if (lancamento.Add() != 0)
                throw new LancamentoRecusado();
            return Convert.ToInt32(Company.GetNewObjectKey());
        }
    }
}
