/*
 * Confirmation form for a batch of PIX QR code payments. It shows the caller's forecast list under
 * its own title and leaves the grid, the Remover button and the OK check to ConfirmacaoEmLoteForm.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.PixQrCodes;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;

namespace MeldeVel.UI.Pagamentos.Administracoes
{
    /// <summary>
    /// Confirms the batch of PIX QR code payments before they are generated.
    /// </summary>
    public class ConfirmaPixQrCodeEmLoteForm : ConfirmacaoEmLoteForm
    {
        /// <summary>
        /// Only the title and the list reach the base constructor, which keeps the list by
        /// reference. The caller therefore finds the rows removed here gone from its own list, and
        /// OK is refused once that list is empty.
        /// </summary>
        public ConfirmaPixQrCodeEmLoteForm(List<Boleto> listaDePrevisaoDePagamento, ParametroParaPixQrCodeEmLote parametro, ITodosOsBancos todosOsBancos,
            ITodosOsTiposDeFormasDePagamentoBanco todosOsTiposDeFormasDePagamentoBanco, IServicoDoContrato servicoDoContrato,
            ITodosOsSboItensDeFormulario todosOsSboItensDeFormulario, ITodosOsParametros todosOsParametros, IServicoDePagamento servicoDePagamento,
            ITodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento,
            ITodosOsParceiroContato todosOsParceiroContato,
            IFiltroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento filtroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento,
            IFiltroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto filtroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto)
            : base("Confirmação dos PIX QrCode em Lote", listaDePrevisaoDePagamento)
        {
        }
    }
}
