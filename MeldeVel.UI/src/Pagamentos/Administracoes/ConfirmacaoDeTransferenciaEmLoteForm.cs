/*
 * Confirmation form for a batch of transfers. The forecasts are shown in the grid of
 * ConfirmacaoEmLoteForm under the title passed here, the user removes those not to generate, and
 * then confirms with OK.
 */
using System.Collections.Generic;
using FluentValidation;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;

namespace MeldeVel.UI.Pagamentos.Administracoes
{
    /// <summary>
    /// Confirms the batch of transfers before they are generated.
    /// </summary>
    public class ConfirmacaoDeTransferenciaEmLoteForm : ConfirmacaoEmLoteForm
    {
        /// <summary>
        /// The constructor body is empty. The base stores the list itself rather than a copy and
        /// binds it to the grid, so after the dialog closes with OK the caller's list holds only
        /// the forecasts the user kept, and at least one of them.
        /// </summary>
        public ConfirmacaoDeTransferenciaEmLoteForm(List<Boleto> listaDePrevisaoDePagamento, ParametroDaTransferenciaEmLote parametroDaTransferenciaEmLote,
            ITodasAsContasBancariasDoParceiro todasAsContasBancariasDoParceiro, ITodosTipoDeTransferencia todosTipoDeTransferencia, ITodosOsBancos todosOsBancos,
            ITodosOsTiposDeFormasDePagamentoBanco todosOsTiposDeFormasDePagamentoBanco,
            ITodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento, IServicoDoContrato servicoDoContrato,
            ITodosOsSboItensDeFormulario todosOsSboItensDeFormulario, ITodosOsParametros todosOsParametros, ITodosOsEnumeradores todosOsEnumeradores,
            IServicoDeParcela servicoDeParcela, ITodosOsParceiroContato todosOsParceiroContato, IPermissao permissao, IValidator<ContaBancariaDoParceiro> validadorDeContrato,
            IFiltroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento filtroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento,
            IFiltroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto filtroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto,
            IFiltroFormaDePagamentoBancoComMeioDePagamentoPorTipoDeTransferencia filtroFormaDePagamentoBancoComMeioDePagamentoPorTipoDeTransferencia,
            IServicoDePagamento servicoDePagamento)
            : base("Confirmação das Transferências em Lote", listaDePrevisaoDePagamento)
        {
        }
    }
}
