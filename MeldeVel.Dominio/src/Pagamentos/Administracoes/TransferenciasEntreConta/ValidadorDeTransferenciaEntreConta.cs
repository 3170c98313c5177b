/*
 * Rejects a transfer between accounts that lacks an origin or a destination contract, or whose
 * destination contract equals its origin. Each failing rule adds its own message, and the rules
 * are checked independently of one another.
 */
using FluentValidation;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta
{
    /// <summary>
    /// A transfer between accounts moves money from one contract's account to another's.
    /// </summary>
    public class ValidadorDeTransferenciaEntreConta : AbstractValidator<TransferenciaEntreConta>
    {
        public ValidadorDeTransferenciaEntreConta()
        {
            RuleFor(c => c.ContratoOrigem).NotEmpty().WithMessage("Contrato de origem não informado.");
            RuleFor(c => c.ContratoDestino).NotEmpty().WithMessage("Contrato de destino não informado.");
            RuleFor(c => c.ContratoDestino).NotEqual(c => c.ContratoOrigem).WithMessage("Contrato de destino deve ser diferente do contrato de origem.");
        }
    }
}
