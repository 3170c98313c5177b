/*
 * Pairs a payment form code with a means of payment; the link service keys each link by the form
 * code.
 */
using MeldeVel.Dominio.Pagamentos.Administracoes;

namespace MeldeVel.Dominio.Pagamentos.VinculosDeFormaDePgotEMeioDePgto
{
    public class VinculoDeFormaDePgtoEMeioDePgto
    {
        public string FormaDePagamento { get; set; }

        public TiposDeMeioPagamento TipoDoMeioPagamento { get; set; }
    }
}
