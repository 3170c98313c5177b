using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.Enums;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao
{
    public partial class ServicoDeMovimentoDeCartao
    {
        /// <summary>
        /// The receipts, among the candidates read for the movement's contract, that belong to the
        /// movement: the same receipt number as the contract identifies it (ObterComprovante) or,
        /// when <paramref name="porDocumentoNsu"/>, the same NSU document; the same installment
        /// (leading zeros ignored); and, unless the consolidator skips date checks, the same day,
        /// read from the receipt's card-transaction date when the contract says so, else from its
        /// document date. These are the conditions the collection filter applies to the whole
        /// group, applied here to one movement.
        /// </summary>
        private List<ComprovanteDeCartaoSap> ObterComprovantesDoMovimento(List<ComprovanteDeCartaoSap> comprovantes,
            MovimentoDeCartao movimento, ContratoDeCartaoDeCredito contratoDeCartao, ConsolidadorDeCartao consolidador,
            bool porDocumentoNsu = false)
        {
            if (comprovantes == null || movimento == null) return new List<ComprovanteDeCartaoSap>();

            var numeroDoMovimento = porDocumentoNsu
                ? NormalizarNumero(movimento.NumeroDoComprovante, contratoDeCartao)
                : ObterComprovante(movimento, contratoDeCartao);
            var parcelaDoMovimento = (movimento.NumeroDaParcela ?? string.Empty).Trim().TrimStart('0');
            var validarData = consolidador == null || !consolidador.NaoValidarDataNaConciliacao;
            var usarDataDaTransacao = contratoDeCartao != null && contratoDeCartao.UsarDataTransacaoCartao;

            return comprovantes.Where(c =>
                    NormalizarNumero(porDocumentoNsu ? c.NumeroDoDocNsu : c.Comprovante, contratoDeCartao) == numeroDoMovimento &&
                    (c.Parcela ?? string.Empty).Trim().TrimStart('0') == parcelaDoMovimento &&
                    (!validarData ||
                     (usarDataDaTransacao ? c.DataTransacaoCartao : c.DataDoDocumento).Date == movimento.DataDaTransacao.Date))
                .ToList();
        }

        /// <summary>
        /// A receipt or NSU number as ObterComprovante leaves the movement's: trimmed and, when
        /// the contract removes them, without leading zeros.
        /// </summary>
        private static string NormalizarNumero(string numero, ContratoDeCartaoDeCredito contratoDeCartao)
        {
            var texto = numero?.Trim() ?? string.Empty;
            return contratoDeCartao != null && !contratoDeCartao.RemoverZeroEsquerdaComprovante ? texto : texto.TrimStart('0');
        }

        /// <summary>
        /// With the contract validating values on automatic reconciliation, the movement's
        /// observations become the divergences found against its receipt; otherwise they stay.
        /// </summary>
        private string PreencherObservacoesSeNecessario(ContratoDeCartaoDeCredito contrato, MovimentoDeCartao movimento,
            ComprovanteDeCartaoSap comprovante, ConsolidadorDeCartao consolidador)
        {
            return contrato.ValidarValoresConciliacaoAutomatica
                ? ValidarValoresDoMovimentoPorResumo(movimento, comprovante, consolidador)
                : movimento.Observacoes;
        }

        /// <summary>
        /// Rede ("001") settles a sales summary as a whole: the movement's settled value is the sum
        /// of the instalments of all the summary's receipts, and the divergence is its gross
        /// instalment less that sum, as PreencherDivergenciasDosConciliados works it out.
        /// </summary>
        private static void PreencherValoresDoResumoDaRede(MovimentoDeCartao movimento, List<ComprovanteDeCartaoSap> comprovantesDoResumo)
        {
            movimento.ComprovantesDoResumo = comprovantesDoResumo;
            movimento.ValorBaixadoNoDeposito = comprovantesDoResumo.Sum(c => c.ValorDaParcela);
            movimento.ValorDaDivergencia = movimento.ValorBrutoDaParcela - movimento.ValorBaixadoNoDeposito;
            movimento.ConciliadoComDivergencia = movimento.ValorDaDivergencia != 0;
        }

        /// <summary>
        /// The divergences between a movement and its receipt, one a line, or an empty text: the
        /// gross instalment against the summary's settled value when PreencherValoresDoResumoDaRede
        /// filled it, else against the receipt's instalment; and the dates, unless the
        /// consolidator skips date checks.
        /// </summary>
        private string ValidarValoresDoMovimentoPorResumo(MovimentoDeCartao movimento, ComprovanteDeCartaoSap comprovante,
            ConsolidadorDeCartao consolidador)
        {
            var divergencias = new List<string>();
            var valorDoComprovante = movimento.ValorBaixadoNoDeposito != 0 ? movimento.ValorBaixadoNoDeposito : comprovante.ValorDaParcela;

            if (movimento.ValorBrutoDaParcela != valorDoComprovante)
                divergencias.Add($"Valores divergentes: movimento [{movimento.ValorBrutoDaParcela:N2}], comprovante [{valorDoComprovante:N2}]");

            if (consolidador == null || !consolidador.NaoValidarDataNaConciliacao)
                divergencias.Add(ValidarDatasDivergentes(movimento, comprovante, consolidador));

            return string.Join(Environment.NewLine, divergencias.Where(d => !string.IsNullOrEmpty(d)));
        }

        /// <summary>
        /// Marks a movement whose processing failed: it goes back to Aberto, to be processed again,
        /// and carries the message in Observacoes for the screen. Nothing is saved here; the
        /// caller's transaction is the one that fails.
        /// </summary>
        private static void MudarStatusEAdicionarObservaoNoMovimento(MovimentoDeCartao movimento, string mensagem)
        {
            if (movimento == null) return;

            movimento.StatusEnum = StatusDoMovimentoDeCartaoEnum.Aberto;
            movimento.Observacoes = string.IsNullOrWhiteSpace(movimento.Observacoes)
                ? mensagem
                : $"{movimento.Observacoes}{Environment.NewLine}{mensagem}";
        }
    }
}
