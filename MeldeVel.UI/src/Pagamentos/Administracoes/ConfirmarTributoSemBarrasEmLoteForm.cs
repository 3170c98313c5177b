/*
 * Confirmation form for a batch of taxes without barcode, reusing ConfirmacaoEmLoteForm's grid,
 * removal and OK check under its own title.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.TributosSemCodigoDeBarras;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;

namespace MeldeVel.UI.Pagamentos.Administracoes
{
    /// <summary>
    /// Confirms the batch of taxes without barcode (DARFs) before they are generated.
    /// </summary>
    public class ConfirmarTributoSemBarrasEmLoteForm : ConfirmacaoEmLoteForm
    {
        /// <summary>
        /// Only the title and the list reach the base, which keeps the list by reference. The
        /// caller's list loses each forecast removed here, and OK closes the form only while at
        /// least one is left, otherwise showing an error and staying open.
        /// </summary>
        public ConfirmarTributoSemBarrasEmLoteForm(List<Boleto> listaDePrevisaoDePagamento, ParametroDaTributoSemCodigoDeBarraEmLote parametroTributosSemCodigoDeBarraEmLote,
            ITodosOsTiposDeFormasDePagamentoBanco todosOsTiposDeFormasDePagamentoBanco,
            ITodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento, IServicoDoContrato servicoDoContrato,
            ITodasAsFiliais todasAsFiliais, IServicoDeParcela servicoDeParcela, ITodosOsSboItensDeFormulario todosOsSboItensDeFormulario,
            ITodosOsParametros todosOsParametros, IServicoDeFilial servicoDeFilial, IServicoDePagamento servicoDePagamento,
            IFiltroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento filtroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento,
            IFiltroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto filtroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto,
            IFiltroFormaDePagamentoBancoComMeioDePagamentoPorTipoDeTransferencia filtroFormaDePagamentoBancoComMeioDePagamentoPorTipoDeTransferencia)
            : base("Confirmação dos Tributos sem Código de Barras em Lote", listaDePrevisaoDePagamento)
        {
        }
    }
}
