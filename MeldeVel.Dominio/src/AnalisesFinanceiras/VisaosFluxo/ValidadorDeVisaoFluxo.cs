using FluentValidation;

namespace MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo
{
    /// <summary>
    /// Rule set "SALVAR": a saved view is known by its description.
    /// </summary>
    public class ValidadorDeVisaoFluxo : AbstractValidator<VisaoFluxo>
    {
        public ValidadorDeVisaoFluxo()
        {
            RuleSet("SALVAR", () =>
            {
                RuleFor(v => v.Descricao)
                    .NotEmpty()
                    .WithMessage("A descrição da visão não foi informada");
            });
        }
    }
}
