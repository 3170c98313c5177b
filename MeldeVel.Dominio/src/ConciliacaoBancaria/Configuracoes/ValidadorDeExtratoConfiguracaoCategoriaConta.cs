using FluentValidation;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes
{
    /// <summary>
    /// Rule set "SALVAR": a category's account rule names the bank account it is for.
    /// </summary>
    public class ValidadorDeExtratoConfiguracaoCategoriaConta : AbstractValidator<ExtratoConfiguracaoCategoriaConta>
    {
        public ValidadorDeExtratoConfiguracaoCategoriaConta()
        {
            RuleSet("SALVAR", () =>
            {
                RuleFor(c => c.ContaBancaria)
                    .NotEmpty()
                    .WithMessage("A conta bancária não foi informada");
            });
        }
    }
}
