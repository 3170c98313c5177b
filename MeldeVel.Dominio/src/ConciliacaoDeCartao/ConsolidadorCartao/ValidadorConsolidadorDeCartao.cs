using FluentValidation;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao
{
    /// <summary>
    /// Rule set "SALVAR": a consolidator is known by its code.
    /// </summary>
    public class ValidadorConsolidadorDeCartao : AbstractValidator<ConsolidadorDeCartao>
    {
        public ValidadorConsolidadorDeCartao()
        {
            RuleSet("SALVAR", () =>
            {
                RuleFor(c => c.Codigo)
                    .NotEmpty()
                    .WithMessage("O código do consolidador não foi informado");
            });
        }
    }
}
