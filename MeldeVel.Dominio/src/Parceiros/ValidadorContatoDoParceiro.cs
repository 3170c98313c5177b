using FluentValidation;

namespace MeldeVel.Dominio.Parceiros
{
    /// <summary>
    /// A partner's contact needs the partner and a name.
    /// </summary>
    public class ValidadorContatoDoParceiro : AbstractValidator<ParceiroContato>
    {
        public ValidadorContatoDoParceiro()
        {
            RuleFor(c => c.ParceiroCodigo).NotEmpty().WithMessage("Parceiro do contato não informado.");
            RuleFor(c => c.Nome).NotEmpty().WithMessage("Nome do contato não informado.");
        }
    }
}
