/*
 * Declares FluentValidation rules for an OcorrenciaDeRetorno, each failing rule reporting its own
 * Portuguese message.
 */
using FluentValidation;

namespace MeldeVel.Dominio.Pagamentos.Bancos {

    public class ValidadorDeOcorrenciasDeRetorno : AbstractValidator<OcorrenciaDeRetorno> {

        public ValidadorDeOcorrenciasDeRetorno() {
            RuleFor(c => c.CodigoDoBanco).NotEmpty().WithMessage("Código do Banco não pode ser vazio");
            RuleFor(c => c.Codigo).NotEmpty().WithMessage("Código da Ocorrência não pode ser vazio");
            // NotNull only rejects null, so an empty or default status code passes where NotEmpty
            // would fail it.
            RuleFor(c => c.CodigoDoStatus).NotNull().WithMessage("Código do Status não pode ser nulo");
            RuleFor(c => c.Descricao).NotEmpty().WithMessage("Descrição da ocorrência não pode ser vazio");
            RuleFor(c => c.Situacao).NotEmpty().WithMessage("Situação da ocorrência não pode ser vazio");
            RuleFor(c => c.Layout).NotEmpty().WithMessage("Layout da ocorrência não pode ser vazio");
        }

    }

}
