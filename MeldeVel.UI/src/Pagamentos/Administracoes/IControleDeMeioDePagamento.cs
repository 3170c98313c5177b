/*
 * Assembly-internal contract for a payment-method screen controller. It holds the payment method,
 * the selected Parcela list, the Boleto, the owning AdministracaoPagamentoForm and the
 * payment-type item as settable state. It also declares steps to set up behaviour, focus, fill the
 * screen, read values back and show it.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.UI.Pagamentos.Administracoes.MeiosDePagamento;
using System.Collections.Generic;

namespace MeldeVel.UI.Pagamentos.Administracoes
{
    internal interface IControleDeMeioDePagamento
    {
        IMeioDePagamento MeioDePagamento { get; set; }
        List<Parcela> ParcelasSelecionadas { get; set; }
        Boleto Pagamento { get; set; }
        AdministracaoPagamentoForm AdministracaoPagamentoForm { get; set; }
        ItemDeTipoDePagamento ItemDeTipoDePagamento { get; set; }

        void IniciarComportamentoDaTela();
        void FocarNoPrimeiroControle();
        void PreencherTela();
        void PreencherPropriedades();
        void MostraTela();
    }
}
