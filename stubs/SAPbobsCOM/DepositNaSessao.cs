// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): a deposit
// (ODPS), kept in the session (ObjetoDoSap) under its AbsEntry; it needs its deposit account. A
// connected session's Add writes the deposit and marks the vouchers it credits (Lancar), which the
// add-on reads back; its journal entry is not rebuilt.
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
        /// The deposit (ODPS) under the next DeposId, which is also its number, and the card vouchers
        /// that it credits (OCRH by AbsId) deposited by it (Deposited Y, DepNum, DeposDate), in one
        /// transaction.
        /// </summary>
        protected override int? Lancar()
        {
            var chave = BancoDaEmpresa.Proximo(Company, "ODPS", "DeposId");
            var comandos = new List<(string, object[])>
            {
                BancoDaEmpresa.Inserir(Company, "ODPS", new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    ["DeposId"] = chave,
                    ["DeposNum"] = chave,
                    ["DeposType"] = DepositType == BoDepositTypeEnum.dtCredit ? "V" : null,
                    ["DeposDate"] = Campo(nameof(DepositDate)),
                    ["BanckAcct"] = DepositAccount,
                    ["Memo"] = JournalRemarks,
                }),
            };
            comandos.AddRange(Linhas("Credits").Select(credito => ("UPDATE \"OCRH\" SET \"Deposited\" = 'Y', \"DepNum\" = ?, \"DeposDate\" = ? WHERE \"AbsId\" = ?",
                new object[] { chave, DepositDate, Valor<int>(credito, "AbsId") })));
            BancoDaEmpresa.Executar(Company, comandos.ToArray());
            return chave;
        }
    }
}
