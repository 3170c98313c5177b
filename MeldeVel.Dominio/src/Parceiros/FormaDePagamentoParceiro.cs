/*
 * Pairs a partner code with a payment method code, both plain settable strings.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Parceiros
{
    public class FormaDePagamentoParceiro
    {
        public string CodigoParceiro { get; set; }
        public string CodigoPagamento { get; set; }
    }
}
