using FluentValidation;

namespace MeldeVel.Dominio.Pagamentos.Contratos
{
    /// <summary>
    /// A payment form of a contract needs the contract, the SAP payment form and the means of
    /// payment it is bound to.
    /// </summary>
    public class ValidadorDeFormaDePagamentoDoContratoDePagamento : AbstractValidator<FormaDePagamentoDoContratoDePagamento>
    {
        public ValidadorDeFormaDePagamentoDoContratoDePagamento()
        {
            RuleFor(c => c.CodigoDoContrato).NotEmpty().WithMessage("Contrato da forma de pagamento não informado.");
            RuleFor(c => c.FormaDePagamento).NotEmpty().WithMessage("Forma de pagamento não informada.");
            RuleFor(c => c.MeioDePagamento).NotEmpty().WithMessage("Meio de pagamento da forma de pagamento não informado.");
        }
    }
}
