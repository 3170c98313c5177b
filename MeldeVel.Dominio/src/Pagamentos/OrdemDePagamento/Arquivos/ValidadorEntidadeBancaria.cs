/*
 * Checks that a bank entity has its address, neighbourhood, city, postcode and state filled in
 * before it goes into a remittance. Every rule sits inside one named rule set, so FluentValidation
 * runs them only when a caller asks for that rule set by name. Each rule calls a static predicate.
 * The predicate first puts a message naming the entity's Nome on the validator that is running,
 * then passes only text that is non-empty after trimming.
 */
using FluentValidation;
using FluentValidation.Resources;
using FluentValidation.Validators;
using MeldeVel.Infra.Arquivos.Bancos;
using System;

namespace MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Arquivos
{
    public class ValidadorEntidadeBancaria : AbstractValidator<EntidadeBancaria>
    {
        public ValidadorEntidadeBancaria()
        {
            RuleSet("VALIDAR_PARA_REMESSA", () =>
            {
                // The address gets two checks. NotEmpty reports with FluentValidation's default
                // message, while Must reports with the custom message that EhEnderecoValido sets.
                RuleFor(c => c.Endereco).NotEmpty().Must(EhEnderecoValido);
                RuleFor(c => c.BairroDoFavorecido).Must(EhBairroValido);
                RuleFor(c => c.Cidade).Must(EhCidadeValida);
                RuleFor(c => c.Cep).Must(EhCepValido);
                RuleFor(c => c.Uf).Must(EhUfValida);
            });

        }

        /// <summary>
        /// Setting ErrorMessageSource before returning makes a failure report this message with the
        /// entity's name. Trim makes whitespace-only input fail: "  " becomes "" and returns false.
        /// A null value gives a null from uf?.Trim(), which IsNullOrEmpty treats as empty, so it
        /// fails too.
        /// </summary>
        private static bool EhUfValida(EntidadeBancaria entidade, string? uf, PropertyValidatorContext contexto)
        {
            contexto.Rule.CurrentValidator.Options.ErrorMessageSource = new StaticStringSource($"A Uf da [{entidade.Nome}] não foi preenchido.");
            return !String.IsNullOrEmpty(uf?.Trim());
        }

        /// <summary>
        /// Same pattern as EhUfValida. Only presence is checked, so a CEP of any format or length
        /// passes as long as it has a non-space character.
        /// </summary>
        private static bool EhCepValido(EntidadeBancaria entidade, string? cep, PropertyValidatorContext contexto)
        {
            contexto.Rule.CurrentValidator.Options.ErrorMessageSource = new StaticStringSource($"O CEP da [{entidade.Nome}] não foi preenchido.");
            return !String.IsNullOrEmpty(cep?.Trim());
        }

        /// <summary>
        /// Same trim-then-check pattern. A city made only of spaces fails, and the message names
        /// the entity.
        /// </summary>
        private static bool EhCidadeValida(EntidadeBancaria entidade, string? cidade, PropertyValidatorContext contexto)
        {
            contexto.Rule.CurrentValidator.Options.ErrorMessageSource = new StaticStringSource($"A cidade da [{entidade.Nome}] não foi preenchido.");
            return !String.IsNullOrEmpty(cidade?.Trim());
        }

        /// <summary>
        /// Same trim-then-check pattern, applied to BairroDoFavorecido.
        /// </summary>
        private static bool EhBairroValido(EntidadeBancaria entidade, string? bairro, PropertyValidatorContext contexto)
        {
            contexto.Rule.CurrentValidator.Options.ErrorMessageSource = new StaticStringSource($"O bairro da [{entidade.Nome}] não foi preenchido.");
            return !String.IsNullOrEmpty(bairro?.Trim());
        }

        /// <summary>
        /// Same trim-then-check pattern, applied to Endereco after NotEmpty.
        /// </summary>
        private static bool EhEnderecoValido(EntidadeBancaria entidade, string? endereco, PropertyValidatorContext contexto)
        {
            contexto.Rule.CurrentValidator.Options.ErrorMessageSource = new StaticStringSource($"Endereço da [{entidade.Nome}] não foi preenchido.");
            return !String.IsNullOrEmpty(endereco?.Trim());
        }
    }
}
