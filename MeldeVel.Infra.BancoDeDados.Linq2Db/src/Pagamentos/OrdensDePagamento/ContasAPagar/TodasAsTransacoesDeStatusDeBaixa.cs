/*
 * Converts the requested origin and destination statuses to DI API values, then adds one
 * bill-of-exchange transaction covering every account in the request inside a transaction from
 * IControleDeTransacao. The new object's key is read back and returned. When the destination is
 * paid and the contract restricts the project or settles individually, the journal entry under
 * that key is loaded and updated before the transaction is completed. The static helpers build the
 * instalment list, the line memo and the status maps without touching the company.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Enums;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.ContasAPagar;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Infra.Tipos.Extensoes;
using SAPbobsCOM;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.OrdensDePagamento.ContasAPagar
{
    /// <summary>
    /// Moves the payables' slips (OBOE) from one status to another through the DI API's slip
    /// transactions. When they are paid, the journal entry of the transaction takes the contract's
    /// project and, with individual settlement, a memo a line naming the documents and the supplier.
    /// </summary>
    public class TodasAsTransacoesDeStatusDeBaixa : ITodasAsTransacoesDeStatusDeBaixa
    {
        private readonly IControleDeTransacao _controleDeTransacao;
        private readonly ITodasAsParcelas _todasAsParcelas;

        public TodasAsTransacoesDeStatusDeBaixa(IControleDeTransacao controleDeTransacao, ITodasAsParcelas todasAsParcelas)
        {
            _controleDeTransacao = controleDeTransacao;
            _todasAsParcelas = todasAsParcelas;
        }

        public int AtualizarStatus(TransacaoDeStatusDeBaixa transacao)
        {
            // Both conversions run before the transaction opens, so an unsupported status throws
            // ArgumentOutOfRangeException without touching the company; Cancelado is accepted only
            // as a destination.
            var de = ObterStatusDeOrigem(transacao.StatusDeOrigem);
            var para = ObterStatusDeDestino(transacao.StatusDeDestino);

            using var controle = _controleDeTransacao.Crie();
            var company = controle.Company<ICompany>();
            var transacaoSap = (BillOfExchangeTransaction)company.GetBusinessObject(BoObjectTypes.oBillOfExchangeTransactions);
            transacaoSap.StatusFrom = de;
            transacaoSap.StatusTo = para;
            for (var i = 0; i < transacao.ContasAPagas.Count; i++)
            {
                if (i > 0)
                    transacaoSap.Lines.Add();
                transacaoSap.Lines.BillOfExchangeNo = transacao.ContasAPagas[i].CodigoDoBoleto;
            }

            // A nonzero return is an error; the message lists each partner's code and name with
            // the DI API's last error code and text, and Complete is never reached.
            if (transacaoSap.Add() != 0)
                throw new Exception("Erro ao movimentar os boletos dos parceiros [{0}]: {1} - {2}"
                    .Fmt(string.Join(", ", transacao.ContasAPagas.Select(c => c.CodigoDoParceiro + " - " + c.NomeDoParceiro)),
                        company.GetLastErrorCode(), company.GetLastErrorDescription()));

            // The same key is returned to the caller and used to look up the journal entry.
            var chave = company.GetNewObjectKey().To<int>();
            // Only moves to the paid status touch the journal entry; every other move returns the
            // key as it is.
            if (para == BoBOTToStatus.btts_Paid && (transacao.Contrato.RestringirProjeto || transacao.Contrato.ProcessarBaixaIndividualRetorno))
                AtualizarLancamentoContabil(company, chave, transacao);

            // Reached only when the add and any journal update succeeded.
            controle.Complete();
            return chave;
        }

        private void AtualizarLancamentoContabil(ICompany company, int chave, TransacaoDeStatusDeBaixa transacao)
        {
            var lancamento = (JournalEntries)company.GetBusinessObject(BoObjectTypes.oJournalEntries);
            // If no journal entry has that key, nothing is updated and the status change still
            // completes.
            if (!lancamento.GetByKey(chave))
                return;

            if (transacao.Contrato.RestringirProjeto)
            {
                lancamento.ProjectCode = transacao.Contrato.Projeto;
                // The header and every line take the contract's project.
                for (var i = 0; i < lancamento.Lines.Count; i++)
                {
                    lancamento.Lines.SetCurrentLine(i);
                    lancamento.Lines.ProjectCode = transacao.Contrato.Projeto;
                }
            }

            if (transacao.Contrato.ProcessarBaixaIndividualRetorno)
            {
                // Journal line i gets the memo of account i, pairing them by position.
                for (var i = 0; i < transacao.ContasAPagas.Count; i++)
                {
                    lancamento.Lines.SetCurrentLine(i);
                    lancamento.Lines.LineMemo = ObterHistorico(transacao.ContasAPagas[i], ObterParcelas(_todasAsParcelas, transacao.ContasAPagas[i]));
                }
            }

            // One Update writes both the project and the memos; a failure throws with the entry
            // key and the DI API's error before the outer Complete.
            if (lancamento.Update() != 0)
                throw new Exception("Erro ao atualizar o lançamento contábil [{0}]: {1} - {2}"
                    .Fmt(chave, company.GetLastErrorCode(), company.GetLastErrorDescription()));
        }

        /// <summary>
        /// The slip's own installments, or else those linked to it in the database.
        /// </summary>
        internal static List<Parcela> ObterParcelas(ITodasAsParcelas todasAsParcelas, ContaAPagarBoletoSap conta)
        {
            // A null payment, a null list or an empty list all fall through to the database
            // lookup; a null result there becomes an empty list, so callers never get null.
            if (conta.Pagamento?.Parcelas != null && conta.Pagamento.Parcelas.Any())
                return conta.Pagamento.Parcelas;
            return todasAsParcelas.ObtemParcelaVinculadaAoBoletoPor(conta.CodigoDoBoleto) ?? new List<Parcela>();
        }

        /// <summary>
        /// "Ref. " with each installment's document ("LCM" and its number for a journal entry, which
        /// then stands for the invoices it pays; "NF" and its number for an invoice), then the
        /// supplier's name.
        /// </summary>
        internal static string ObterHistorico(ContaAPagarBoletoSap conta, List<Parcela> parcelas)
        {
            // Example: a journal entry numbered 15 plus an invoice give " LCM 15" and an empty
            // text, so "Ref.  LCM 15, - " and the partner name; an invoice 300 alone gives "Ref.
            // NF 300 - " and the name.
            var temLancamento = parcelas.Any(p => p.TipoDeDocumento == TiposDeDocumentosDaParcelaEnum.LancamentoContabilManualDePagamento);
            var referencias = parcelas.Select(p => p.TipoDeDocumento switch
            {
                TiposDeDocumentosDaParcelaEnum.LancamentoContabilManualDePagamento => " LCM " + p.NumeroInterno,
                TiposDeDocumentosDaParcelaEnum.NotaFiscalDeEntrada => temLancamento ? string.Empty : "NF " + p.NumeroNota,
                _ => p.NumeroNota.ToString()
            });
            // References are joined with commas, and empty ones still add their separator.
            return "Ref. " + string.Join(",", referencias) + " - " + conta.NomeDoParceiro;
        }

        /// <summary>
        /// Only Gerado and Pago exist as origins; any other value, Cancelado included, throws.
        /// </summary>
        internal static BoBOTFromStatus ObterStatusDeOrigem(StatusDasTransacaosDeBaixa status) => status switch
        {
            StatusDasTransacaosDeBaixa.Gerado => BoBOTFromStatus.btfs_Generated,
            StatusDasTransacaosDeBaixa.Pago => BoBOTFromStatus.btfs_Paid,
            _ => throw new ArgumentOutOfRangeException(nameof(status), status, null)
        };

        /// <summary>
        /// Cancelado is added as a destination; any other value throws.
        /// </summary>
        internal static BoBOTToStatus ObterStatusDeDestino(StatusDasTransacaosDeBaixa status) => status switch
        {
            StatusDasTransacaosDeBaixa.Gerado => BoBOTToStatus.btts_Generated,
            StatusDasTransacaosDeBaixa.Pago => BoBOTToStatus.btts_Paid,
            StatusDasTransacaosDeBaixa.Cancelado => BoBOTToStatus.btts_Canceled,
            _ => throw new ArgumentOutOfRangeException(nameof(status), status, null)
        };
    }
}
