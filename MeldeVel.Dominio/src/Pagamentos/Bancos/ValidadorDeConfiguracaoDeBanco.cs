using FluentValidation;

namespace MeldeVel.Dominio.Pagamentos.Bancos
{
    /// <summary>
    /// A bank's payment settings need the bank; the DOC and TED limits may not be negative.
    /// </summary>
    public class ValidadorDeConfiguracaoDeBanco : AbstractValidator<ConfiguracaoDeBanco>
    {
        public ValidadorDeConfiguracaoDeBanco()
        {
            RuleFor(c => c.CodigoDoBanco).NotEmpty().WithMessage("Banco não informado.");
            RuleFor(c => c.ValorMinimoDoTed).GreaterThanOrEqualTo(0).WithMessage("Valor mínimo do TED não pode ser negativo.");
            RuleFor(c => c.ValorMaximoDoDoc).GreaterThanOrEqualTo(0).WithMessage("Valor máximo do DOC não pode ser negativo.");
        }
    }
}
