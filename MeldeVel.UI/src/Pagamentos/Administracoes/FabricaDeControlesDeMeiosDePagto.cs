using System.Collections.Generic;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.UI.Pagamentos.Administracoes.MeiosDePagamento;
using MeldeVel.UI.Pagamentos.Administracoes.MeiosDePagamento.Boletos;
using MeldeVel.UI.Pagamentos.Administracoes.MeiosDePagamento.Transferencia;
using MeldeVel.UI.Properties;

namespace MeldeVel.UI.Pagamentos.Administracoes
{
    /// <summary>
    /// The means of payment that the administration's menu offers, each with the domain class of
    /// the means and the panel (IControleDeMeioDePagamento) that edits it.
    /// </summary>
    internal class FabricaDeControlesDeMeiosDePagto
    {
        public Dictionary<TiposDeMeioPagamento, ItemDeTipoDePagamento> TiposDeMeioDePagamentos { get; } =
            new Dictionary<TiposDeMeioPagamento, ItemDeTipoDePagamento>
            {
                [TiposDeMeioPagamento.Boleto] = new ItemDeTipoDePagamento("Documento com Código de Barras",
                    Resources.pagar_com_boleto_16x16, typeof(MeioDePagamentoBoleto), typeof(DadosBoletoForm)),
                [TiposDeMeioPagamento.Transferencia] = new ItemDeTipoDePagamento("Transferência",
                    Resources.pagar_com_credito_em_conta_16x16, typeof(MeioDePagamentoTransferencia), typeof(DadosDaTransferenciaForm))
            };
    }
}
