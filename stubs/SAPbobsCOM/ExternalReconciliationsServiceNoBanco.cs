// Stand-in for SAPbobsCOM (the SAP Business One DI API, a COM library of the host, not served): the
// external reconciliations service (statement lines against journal-entry lines), in the company's
// database (BancoDaEmpresa) as SAP writes it: Reconcile gives the reconciliation the next number of the
// statement's account, writes it in OMTH, in the statement lines' BankMatch (OBNK, by account, or by
// partner for a partner's statement) and in the journal-entry lines' ExtrMatch (JDT1);
// CancelReconciliation takes it out of the three. A refusal (no statement or journal-entry line, a statement line or
// reconciliation not found) sets the company's last error and throws, as the DI API's services do.
using System;
using System.Linq;

namespace SAPbobsCOM
{
    internal class ExternalReconciliationsServiceNoBanco : ExternalReconciliationsService
    {
        private readonly Company _company;

        internal ExternalReconciliationsServiceNoBanco(Company company)
        {
            _company = company;
        }

        public object GetDataInterface(ExternalReconciliationsServiceDataInterfaces dataInterface) =>
            dataInterface == ExternalReconciliationsServiceDataInterfaces.erdiExternalReconciliation
                ? new ExternalReconciliationNaSessao(_company)
                : (object)new ExternalReconciliationParamsNaSessao();

        public ExternalReconciliationParams Reconcile(ExternalReconciliation externalReconciliation)
        {
            var reconciliacao = (ExternalReconciliationNaSessao)externalReconciliation;
            var lancamentos = reconciliacao.Grupo("ReconciliationJournalEntryLines", false).Select(linha => new ReconciliationJournalEntryLineNaSessao(linha)).ToList();
            var extratos = reconciliacao.Grupo("ReconciliationBankStatementLines", false).Select(linha => new ReconciliationBankStatementLineNaSessao(linha)).ToList();
            if (!extratos.Any() || !lancamentos.Any(linha => linha.TransactionNumber > 0))
                Recusar("Uma linha do extrato e uma linha do lançamento contábil são obrigatórias para a reconciliação externa.");
            var colunaDaConta = reconciliacao.ReconciliationAccountType == ReconciliationAccountTypeEnum.rat_BusinessPartner ? "CardCode" : "AcctCode";
            foreach (var extrato in extratos)
                if (BancoDaEmpresa.Consultar(_company, $"SELECT 1 FROM \"OBNK\" WHERE \"{colunaDaConta}\" = ? AND \"Sequence\" = ?", extrato.BankStatementAccountCode, extrato.Sequence).Linhas.Count == 0)
                    Recusar($"Extrato bancário [{extrato.BankStatementAccountCode} - {extrato.Sequence}] não encontrado.");
            var conta = extratos.Select(extrato => extrato.BankStatementAccountCode).FirstOrDefault();
            var numero = Convert.ToInt32(BancoDaEmpresa.Consultar(_company, "SELECT IFNULL(MAX(\"MatchNum\"), 0) + 1 FROM \"OMTH\" WHERE \"MthAcctCod\" = ?", conta).Linhas[0][0]);
            BancoDaEmpresa.Executar(_company, new[] { ("INSERT INTO \"OMTH\" (\"MatchNum\", \"MthAcctCod\") VALUES (?, ?)", new object[] { numero, conta }) }
                .Concat(extratos.Select(extrato => ($"UPDATE \"OBNK\" SET \"BankMatch\" = ? WHERE \"{colunaDaConta}\" = ? AND \"Sequence\" = ?", new object[] { numero, extrato.BankStatementAccountCode, extrato.Sequence })))
                .Concat(lancamentos.Select(lancamento => ("UPDATE \"JDT1\" SET \"ExtrMatch\" = ? WHERE \"TransId\" = ? AND \"Line_ID\" = ?", new object[] { numero, lancamento.TransactionNumber, lancamento.LineNumber })))
                .ToArray());
            _company.Fail(0, "");
            return new ExternalReconciliationParamsNaSessao { AccountCode = conta, ReconciliationNo = numero };
        }

        public void CancelReconciliation(ExternalReconciliationParams reconciliationParams)
        {
            var numero = reconciliationParams.ReconciliationNo;
            var conta = reconciliationParams.AccountCode;
            if (BancoDaEmpresa.Consultar(_company, "SELECT 1 FROM \"OMTH\" WHERE \"MatchNum\" = ? AND \"MthAcctCod\" = ?", numero, conta).Linhas.Count == 0)
                Recusar($"Reconciliação externa [{conta} - {numero}] não encontrada.");
            BancoDaEmpresa.Executar(_company,
                ("DELETE FROM \"OMTH\" WHERE \"MatchNum\" = ? AND \"MthAcctCod\" = ?", new object[] { numero, conta }),
                ("UPDATE \"OBNK\" SET \"BankMatch\" = 0 WHERE \"BankMatch\" = ? AND (\"AcctCode\" = ? OR \"CardCode\" = ?)", new object[] { numero, conta, conta }),
                ("UPDATE \"JDT1\" SET \"ExtrMatch\" = 0 WHERE \"ExtrMatch\" = ? AND (\"Account\" = ? OR \"ShortName\" = ?)", new object[] { numero, conta, conta }));
            _company.Fail(0, "");
        }

        private void Recusar(string mensagem)
        {
            _company.Fail(-1, mensagem);
            throw new Exception(mensagem);
        }
    }
}
