using FluentValidation;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao
{
    /// <summary>
    /// Rule set "SALVAR": a contract belongs to a consolidator and an operator, which is how the
    /// import finds it, and has a description and number.
    /// </summary>
    public class ValidadorDeContratoDeCartao : AbstractValidator<ContratoDeCartaoDeCredito>
    {
        public ValidadorDeContratoDeCartao()
        {
            RuleSet("SALVAR", () =>
            {
                RuleFor(c => c.ConsolidadorCodigo)
                    .NotEmpty()
                    .WithMessage("O consolidador do contrato não foi informado");

                RuleFor(c => c.OperadoraCodigo)
                    .NotEmpty()
                    .WithMessage("A operadora do contrato não foi informada");

                RuleFor(c => c.Descricao)
                    .NotEmpty()
                    .WithMessage("A descrição do contrato não foi informada");

                RuleFor(c => c.NumeroDoContrato)
                    .NotEmpty()
                    .WithMessage("O número do contrato não foi informado");
            });
        }
    }
}
