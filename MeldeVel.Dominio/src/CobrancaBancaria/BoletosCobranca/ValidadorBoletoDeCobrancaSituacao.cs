/*
 * Validates a BoletoDeCobrancaSituacao with FluentValidation; its one rule sits inside the SALVAR
 * rule set.
 */
using FluentValidation;

namespace MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca
{
    /// <summary>
    /// Validador da entidade BoletoDeCobrancaSituacao
    /// </summary>
    public class ValidadorBoletoDeCobrancaSituacao : AbstractValidator<BoletoDeCobrancaSituacao>
    {
        public ValidadorBoletoDeCobrancaSituacao()
        {
            // These rules run only when a caller asks for the SALVAR rule set, so a default
            // Validate call skips them.
            RuleSet("SALVAR", () =>
            {
                RuleFor(c => c.Descricao).NotEmpty().WithMessage("Descrição da situação Obrigatória!");
            });
        }
    }
}
