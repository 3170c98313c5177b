using FluentValidation;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.FiliaisDoContrato
{
    /// <summary>
    /// Rule set "SALVAR": a contract's branch names the branch.
    /// </summary>
    public class ValidadorDeFilialDoContrato : AbstractValidator<FilialDoContrato>
    {
        public ValidadorDeFilialDoContrato()
        {
            RuleSet("SALVAR", () =>
            {
                RuleFor(f => f.FilialId)
                    .GreaterThan(0)
                    .WithMessage("A filial do contrato não foi informada");
            });
        }
    }
}
