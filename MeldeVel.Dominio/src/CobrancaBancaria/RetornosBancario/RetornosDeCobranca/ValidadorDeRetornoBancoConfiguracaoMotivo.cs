/*
 * Validates one RetornoBancoConfiguracaoMotivo under the "SALVAR" rule set, requiring a
 * non-default configuration id, motive code, bill status, modality and priority.
 */
using FluentValidation;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca
{
    public class ValidadorDeRetornoBancoConfiguracaoMotivo : AbstractValidator<RetornoBancoConfiguracaoMotivo>
    {
        public ValidadorDeRetornoBancoConfiguracaoMotivo()
        {
            RuleSet("SALVAR",
                () =>
                {
                    RuleFor(c => c.ConfiguracaoId).NotEmpty().WithMessage("O campo [Banco] não pode ficar em branco");
                    RuleFor(c => c.MotivoCodigo).NotEmpty().WithMessage("O campo [Motivo] não pode ficar em banco");
                    // NotEmpty fails when the value equals its type's default, so an enum status
                    // or modality left at that value is rejected here.
                    RuleFor(c => c.BoletoStatus).NotEmpty().WithMessage("O campo [Status] não pode ser [Não Informado]");
                    RuleFor(c => c.ModalidadeId).NotEmpty().WithMessage("O campo [Modalidade] não pode ser [Não definido]");
                    // Since NotEmpty rejects an int of 0, a priority of zero fails, as the message
                    // says.
                    RuleFor(c => c.Prioridade).NotEmpty().WithMessage($"O campo [Prioridade] não pode ficar em banco ou com zero [0]");
                });
        }
    }
}
