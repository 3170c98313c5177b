/*
 * Defines the FluentValidation rules for an approval setup before it is saved. The approval
 * service runs an IValidator for this type through ValidateAndThrow. The rules require a company
 * and a signature count. They require at least one line, distinct users across lines, and a
 * positive limit on every line. There must also be at least as many lines as required signatures.
 */
using System.Collections.Generic;
using System.Linq;
using FluentValidation;

namespace MeldeVel.Dominio.CobrancaBancaria.AdministracoesDeAprovacao
{
    public class ValidadorAdministracaoAprovacaoCobranca : AbstractValidator<AdministracaoAprovacaoCobranca>
    {
        public ValidadorAdministracaoAprovacaoCobranca()
        {
            // NotEmpty on a number rejects its default value, so an EmpresaId of 0 fails.
            RuleFor(c => c.EmpresaId)
                .NotEmpty()
                .WithMessage("Informe uma empresa!");

            RuleFor(c => c.QuantidadeAssinaturas)
                .NotEmpty()
                .WithMessage("Informe a quantidade de assinaturas!");

            RuleFor(c => c.Linhas)
                .NotEmpty()
                .When(c=>!c.Linhas.Any())
                .WithMessage("Deve ser Informado ao menos um Aprovador!");

            RuleFor(c => c.Linhas)
                .Must(ValidarUsuariosRepetidos)
                .WithMessage("Não pode haver usuários repetidos para a vigência atual!");

            RuleFor(c => c.Linhas)
                .Must(ValidarUsuariosValorLimiteOrdem)
                .WithMessage("Valor limite não poder ser menor ou igual a zero!");
                
            RuleFor(c => c)
                .Must(ValidarQuantidadeDeAprovadores)
                .WithMessage("Número de aprovadores cadastrados menor que o número de aprovações necessárias!");
        }

        private bool ValidarQuantidadeDeAprovadores(AdministracaoAprovacaoCobranca administracao)
        {
            // For example, 3 required signatures with 2 lines fails, while 2 signatures with 2
            // lines passes.
            return administracao.QuantidadeAssinaturas <= administracao.Linhas.Count;
        }

        private bool ValidarUsuariosValorLimiteOrdem(List<AdministracaoAprovacaoCobrancaLinha> linhas)
        {
            // A single line with ValorLimite of 0 or below fails the whole list.
            return !linhas.Any(x => x.ValorLimite <= 0);
        }

        private bool ValidarUsuariosRepetidos(List<AdministracaoAprovacaoCobrancaLinha> linhas)
        {
            // Lines are grouped by Usuario, so two lines for the same user fail even if their
            // other values differ.
            return !linhas
                .GroupBy(c => new {c.Usuario})
                .Any(c => c.Count() > 1);
        }
    }
}
