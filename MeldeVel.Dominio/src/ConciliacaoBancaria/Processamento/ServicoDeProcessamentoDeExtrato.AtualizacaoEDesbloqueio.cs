/*
 * Implements two operations on statement processing batches. AtualizarReconciliacoes reloads the
 * given batches in Conciliado status along with their lines, and fetches bank statement records
 * for lines not yet marked as reconciled, keeping only records with a positive reconciliation
 * code. It collects reconciled copies of the matching lines and saves them all in one transaction.
 * DesbloquearProcessamento reloads batches by Id and sets those still EmProcessamento back to
 * Aberto, recording the process user and a lock log entry for each one. Both report progress
 * through an optional callback that receives the current count, the total and a message.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.ConciliacaoBancaria.Enums;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento.Filtros;
using MeldeVel.Dominio.Sbo.ExtratosBancarios;
using MeldeVel.Dominio.LogsBloqueioProcessamento;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Processamento
{
    public partial class ServicoDeProcessamentoDeExtrato : IServicoDeProcessamentoDeExtrato
    {
        #region Atualização das reconciliações

        public void AtualizarReconciliacoes(List<ExtratoProcessamento> extratoProcessamentos, Action<int, int, string> barraProgresso = null)
        {
            List<ExtratoProcessamentoLinha> linhasParaAtualizar = new List<ExtratoProcessamentoLinha>();

            // The filter requests the given Ids, restricted to status Conciliado, with their lines
            // loaded, since the lines are read below.
            var filtro = new FiltraExtratoProcessamento() { ListaIds = extratoProcessamentos.Select(x => x.Id).ToList(), StatusIds = new List<int>() { ExtratoProcessamentoStatusEnum.Conciliado.To<int>() }, ComLinhas = true };
            var extratos = ObterPor(filtro).ToList();

            // Only lines with Conciliado false are sent to ObterExtratoBancario, so lines already
            // marked are not looked up again.
            var linhasComRecon = extratos.SelectMany(x => x.Linhas).Where(x => !x.Conciliado).ToList();

            // The code is cast to decimal and compared with zero. Records whose reconciliation
            // code is zero or negative are dropped before matching.
            var extratoBancarios = ObterExtratoBancario(linhasComRecon)
                .Where(extrato => (decimal)extrato.ConciliacaoCodigo > 0).ToList();

            // Each batch is matched against the full set of fetched records, and all batches
            // append to the same list.
            foreach (var extrato in extratos)
            {
                AtualizarReconciliacao(extrato, extratoBancarios, linhasParaAtualizar, barraProgresso);
            }

            // When no line matched, nothing is written and no transaction is opened.
            if (linhasParaAtualizar.Any())
            {
                // All collected lines are updated in one call, and the transaction is completed
                // only after Atualizar returns.
                using (var transacao = _controleDeTransacao.Crie())
                {
                    _todosOsExtratoProcessamentoLinha.Atualizar(linhasParaAtualizar.ToArray());
                    transacao.Complete();
                }
            }
        }

        /// <summary>
        /// Looks up each reconciled bank entry among this batch's lines by its Sequencia and account.
        /// It adds a modified copy to the shared list, which is also returned, rather than changing
        /// the loaded line.
        /// </summary>
        private List<ExtratoProcessamentoLinha> AtualizarReconciliacao(ExtratoProcessamento processamento,
            List<ExtratoBancario> extratosConciliados, List<ExtratoProcessamentoLinha> linhasParaAtualizar, Action<int, int, string> barraProgresso)
        {
            int progressoAtual = 0;
            // The total is this batch's line count, but the counter advances once per bank record
            // in the loop below. The two can differ.
            int totalLinhas = processamento.Linhas.Count;
            string mensagem = $"Iniciando a Atualização do arquivo [{processamento.Id}-{processamento.Descricao}]!";
            barraProgresso?.Invoke(progressoAtual, totalLinhas, mensagem);
            var limiteProgresso = AtualizaoDeProgresso.ObterLimiteAtualizacaoProgresso();

            foreach (var extrato in extratosConciliados)
            {
                AtualizarBarraProgresso(barraProgresso, ref progressoAtual, totalLinhas, ref mensagem, limiteProgresso, extrato);

                // Matches on both CodigoDoExtratoNoSap against Sequencia and ContaContabil against
                // ContaCodigo. Records that match no line in this batch are skipped.
                var linhaDoExtrato = processamento.Linhas.FirstOrDefault(linha => linha.CodigoDoExtratoNoSap == extrato.Sequencia && linha.ContaContabil == extrato.ContaCodigo);
                if (linhaDoExtrato == null) continue;

                var linhaParaAtualizar = linhaDoExtrato.Copy();
                linhaParaAtualizar.Conciliado = true;
                linhaParaAtualizar.ConciliacaoId = extrato.ConciliacaoCodigo;
                linhasParaAtualizar.Add(linhaParaAtualizar);
            }

            return linhasParaAtualizar;
        }

        /// <summary>
        /// With limit 100 and total 250, the callback fires only at 100 and 200, with a count
        /// message. With total 50, it fires on every record with the account being updated.
        /// </summary>
        private static void AtualizarBarraProgresso(Action<int, int, string> barraProgresso, ref int progressoAtual, int totalLinhas, ref string mensagem, int limiteProgresso, ExtratoBancario extrato)
        {
            progressoAtual++;
            if (totalLinhas > limiteProgresso)
            {
                if (progressoAtual % limiteProgresso == 0)
                {
                    mensagem = $"Extratos processados: {progressoAtual} de {totalLinhas}";
                    barraProgresso?.Invoke(progressoAtual, totalLinhas, mensagem);
                }
            }
            else
            {
                mensagem = $"Atualizando o extrato da conta origem [{extrato.ContaCodigo} - {extrato.ContaNome}]";
                barraProgresso?.Invoke(progressoAtual, totalLinhas, mensagem);
            }
        }
        #endregion

        #region Desbloqueio do processamento

        public void DesbloquearProcessamento(List<ExtratoProcessamento> processamentos, Action<int, int, string> barraProgresso = null)
        {
            var provisoriasIds = processamentos.Select(x => x.Id).ToList();
            // Reloads by Id only, so the status checked below comes from storage and not from the
            // objects the caller passed.
            var provisorias = this.ObterPor(new Processamento.Filtros.FiltraExtratoProcessamento() { ListaIds = provisoriasIds });
            int totalLinhas = provisorias.Count;
            int progressoAtual = 0;
            provisorias.ForEach(processamento =>
            {
                string mensagem = $"Desbloqueando o arquivo [{processamento.Id}-{processamento.Descricao}] de Extrato";
                barraProgresso?.Invoke(progressoAtual, totalLinhas, mensagem);
                // The message is reported for every batch before this check. Returning here skips
                // only the current batch, and batches in any other status are left unchanged.
                if (processamento.StatusEnum != ExtratoProcessamentoStatusEnum.EmProcessamento) return;

                AtualizarStatusProcessamentoEGerarLogBloqueio(processamento, mensagem, ExtratoProcessamentoStatusEnum.Aberto);
            });
        }

        /// <summary>
        /// Writes the new status together with the current process user, then asks the log service
        /// to record an entry with the message and the ProcessamentoExtrato origin description.
        /// </summary>
        private void AtualizarStatusProcessamentoEGerarLogBloqueio(ExtratoProcessamento processamento, string mensagem, ExtratoProcessamentoStatusEnum statusEnum)
        {
            _todosOsExtratoProcessamento.AtualizarStatusEUsuario(processamento.Id, statusEnum, ObterUsuarioDoProcesso());
            _servicoDeLogBloqueioProcessamento.AtualizarStatusProcessamentoEGerarLogBloqueio(processamento.Id, mensagem,
                ProcessamentoOrigemEnum.ProcessamentoExtrato.GetDescription());
        }
        #endregion
    }
}
