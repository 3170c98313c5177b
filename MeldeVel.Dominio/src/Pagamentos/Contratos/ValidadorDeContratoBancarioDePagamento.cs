using FluentValidation;

namespace MeldeVel.Dominio.Pagamentos.Contratos
{
    /// <summary>
    /// Required data of a payment contract, checked by ServicoDoContrato before it is stored.
    /// </summary>
    public class ValidadorDeContratoBancarioDePagamento : AbstractValidator<ContratoBancarioDePagamento>
    {
        public ValidadorDeContratoBancarioDePagamento()
        {
            RuleFor(c => c.Descricao).NotEmpty().WithMessage("Descrição do contrato não informada.");
            RuleFor(c => c.CodigoDoBanco).NotEmpty().WithMessage("Banco do contrato não informado.");
        }
    }
}
