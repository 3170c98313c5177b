// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): a bill of
// exchange transaction (OBOT), which moves bills from one status to another; it needs a line naming a
// bill. For a connected session, Add writes the transaction (Lancar) and takes its AbsEntry; for a
// session that never connected, it is kept in the session (ObjetoDoSap) under its AbsEntry. It posts no
// journal entry (OBOT's TransId stays empty), so the key that GetNewObjectKey then gives, which 004 reads
// as the paid transaction's entry, names none.
using System;
using System.Collections.Generic;
using System.Linq;

namespace SAPbobsCOM
{
    internal class BillOfExchangeTransactionNaSessao : ObjetoDoSap, BillOfExchangeTransaction
    {
        // The letter that OBOE's BoeStatus and OBOT's StatusTo hold for each status a bill is moved to.
        private static readonly Dictionary<BoBOTToStatus, string> Letras = new Dictionary<BoBOTToStatus, string>
        {
            [BoBOTToStatus.btts_Canceled] = "C", [BoBOTToStatus.btts_Deposit] = "D", [BoBOTToStatus.btts_Paid] = "P", [BoBOTToStatus.btts_Generated] = "G"
        };

        private BillOfExchangeTransaction_Lines _linhas;

        internal BillOfExchangeTransactionNaSessao(Company company) : base(company, BoObjectTypes.oBillOfExchangeTransactions)
        {
        }

        protected override string Cabecalho => "BillOfExchangeTransaction";

        protected override string CampoObrigatorio => "BillOfExchangeTransaction_Lines.BillOfExchangeNo";

        protected override string CampoDaChave => "AbsEntry";

        public BoBOTFromStatus StatusFrom { get => Ler<BoBOTFromStatus>(); set => Gravar(value); }

        public BoBOTToStatus StatusTo { get => Ler<BoBOTToStatus>(); set => Gravar(value); }

        public BoYesNoEnum IsBoeReconciled { get => Ler<BoYesNoEnum>(); set => Gravar(value); }

        public BillOfExchangeTransaction_Lines Lines => _linhas ?? (_linhas = new BillOfExchangeTransaction_LinesNaSessao(this));

        public BillOfExchangeTrans_Deposits Deposits => new BillOfExchangeTrans_DepositsNaSessao(this);

        /// <summary>
        /// Add (ObjetoDoSap's), after which GetNewObjectKey gives the transaction's journal entry
        /// (OBOT's TransId): empty, as none is posted.
        /// </summary>
        int BillOfExchangeTransaction.Add()
        {
            var resultado = Add();
            if (resultado == 0)
                Company.ChaveAdicionada(string.Empty);
            return resultado;
        }

        /// <summary>
        /// The transaction (OBOT under the next AbsEntry, posted today) with a line in BOT1 for each bill
        /// it names by its number (OBOE's BoeNum), each bill moved to StatusTo (its BoeStatus), in one
        /// transaction; a number that OBOE lacks refuses the Add, and nothing is written.
        /// </summary>
        protected override int? Lancar()
        {
            var chave = BancoDaEmpresa.Proximo(Company, "OBOT", "AbsEntry");
            var letra = Letras[StatusTo];
            var comandos = new List<(string, object[])>
            {
                BancoDaEmpresa.Inserir(Company, "OBOT", new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    ["AbsEntry"] = chave, ["StatusTo"] = letra, ["PostDate"] = DateTime.Today, ["TranDate"] = DateTime.Today
                })
            };
            foreach (var numero in Linhas("BillOfExchangeTransaction_Lines").Select(linha => Valor<int>(linha, "BillOfExchangeNo")))
            {
                var boleto = BancoDaEmpresa.Linhas(Company, "SELECT \"BoeKey\" FROM \"OBOE\" WHERE \"BoeNum\" = ? ORDER BY \"BoeKey\"", numero).FirstOrDefault();
                if (boleto == null)
                {
                    Company.Fail(-1, $"BillOfExchange {numero} não encontrado.");
                    throw new LancamentoRecusado();
                }

                comandos.Add(BancoDaEmpresa.Inserir(Company, "BOT1", new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase)
                {
                    ["AbsEntry"] = chave, ["BOEAbs"] = boleto["BoeKey"], ["BOENumber"] = numero
                }));
                comandos.Add(("UPDATE \"OBOE\" SET \"BoeStatus\" = ? WHERE \"BoeKey\" = ?", new[] { letra, boleto["BoeKey"] }));
            }

            BancoDaEmpresa.Executar(Company, comandos.ToArray());
            return chave;
        }
    }
}
