using FluentValidation;

namespace MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao
{
    /// <summary>
    /// An approval rule needs a description, a start date and its approver lines.
    /// </summary>
    public class ValidadorDeAdministracaoAprovacao : AbstractValidator<AdministracaoAprovacao>
    {
        public ValidadorDeAdministracaoAprovacao()
        {
            RuleFor(c => c.Descricao).NotEmpty().WithMessage("Descrição da aprovação não informada.");
            RuleFor(c => c.DataVigencia).NotEmpty().WithMessage("Data de vigência não informada.");
            RuleFor(c => c.Linhas).NotEmpty().WithMessage("Nenhum aprovador informado.");
        }
    }
}
