using FluentValidation;

namespace MeldeVel.Dominio.Pagamentos.VinculosDeFormaDePgotEMeioDePgto
{
    /// <summary>
    /// A link of a SAP payment form to a means of payment needs the payment form.
    /// </summary>
    public class ValidadorDeVinculoDeFormaDePgtoEMeioDePgto : AbstractValidator<VinculoDeFormaDePgtoEMeioDePgto>
    {
        public ValidadorDeVinculoDeFormaDePgtoEMeioDePgto()
        {
            RuleFor(c => c.FormaDePagamento).NotEmpty().WithMessage("Forma de pagamento não informada.");
        }
    }
}
