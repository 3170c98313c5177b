using FluentValidation;

namespace MeldeVel.Dominio.Pagamentos.Bancos
{
    /// <summary>
    /// A DOC or TED purpose needs its bank, code and description.
    /// </summary>
    public class ValidadorDeFinalidadeDeDocOuTed : AbstractValidator<FinalidadeDocOuTed>
    {
        public ValidadorDeFinalidadeDeDocOuTed()
        {
            RuleFor(c => c.CodigoDoBanco).NotEmpty().WithMessage("Banco da finalidade não informado.");
            RuleFor(c => c.Codigo).NotEmpty().WithMessage("Código da finalidade não informado.");
            RuleFor(c => c.Descricao).NotEmpty().WithMessage("Descrição da finalidade não informada.");
        }
    }
}
