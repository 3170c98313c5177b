using FluentValidation;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes
{
    /// <summary>
    /// Rule set "SALVAR": a category is known by the bank's code for the kind of entry.
    /// </summary>
    public class ValidadorDeExtratoConfiguracaoCategoria : AbstractValidator<ExtratoConfiguracaoCategoria>
    {
        public ValidadorDeExtratoConfiguracaoCategoria()
        {
            RuleSet("SALVAR", () =>
            {
                RuleFor(c => c.CategoriaCodigo)
                    .NotEmpty()
                    .WithMessage("O código da categoria não foi informado");
            });
        }
    }
}
