using FluentValidation;

namespace MeldeVel.Dominio.Pagamentos.Contratos.FiliaisDoContratoDePagamento
{
    /// <summary>
    /// A branch of a payment contract needs the contract and the branch; a transitory branch also
    /// needs its transitory account.
    /// </summary>
    public class ValidadorFilialContratoDePagamento : AbstractValidator<FilialDoContratoDePagamento>
    {
        public ValidadorFilialContratoDePagamento()
        {
            RuleFor(c => c.ContratoId).NotEmpty().WithMessage("Contrato da filial não informado.");
            RuleFor(c => c.FilialId).NotEmpty().WithMessage("Filial não informada.");
            RuleFor(c => c.ContaTransitoria).NotEmpty().When(c => c.Transitoria).WithMessage("Conta transitória da filial não informada.");
        }
    }
}
