/*
 * Repository for payment records keyed by long boleto ids: lookups by one id, many ids or filters,
 * insert, batch update and remove, narrower batch updates, existence checks for barcode and PIX
 * data, and index removal.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes.Filtros;
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    public interface ITodosOsPagamento
    {
        Pagamento ObterPor(long boletoId);
        List<Pagamento> ObterPor(List<long> boletosIds);
        List<Pagamento> ObterPor(params IFiltroPagamento[] filtros);
        /// <summary>
        /// Returns a long, matching the long ids used by the lookups.
        /// </summary>
        long Incluir(Pagamento pagamento, bool boletoDoSap);
        void Atualizar(List<Pagamento> boletosComplemento);
        void Remover(List<Pagamento> boletosComplemento);
        void AtualizarSituacao(List<Pagamento> boletosComplemento);
        void AtualizarSituacaoEAssinaturas(List<Pagamento> boletosComplemento);
        bool ExisteParaOCodigoDeBarras(string codigoBarras);
        void AtualizacaoSituacaoEAutorizacaoPagamento(List<Pagamento> boletosComplemento);
        /// <summary>
        /// Two PIX checks: one by the QR code text, one by link URL plus txId.
        /// </summary>
        bool ExisteParaOQrCodePix(string qrCodePix);
        bool ExisteParaOQrCodePix(string linkUrlPix, string txId);
        bool ExistePagamentoEmAberto();
        /// <summary>
        /// Unlike the lookups, this takes int ids, not long ones.
        /// </summary>
        void AtualizarSituacaoDeProcessamento(int id, int idDaSituacao);
        void RemoverIndicesBoletoId();
    }
}
