/*
 * Validates a RetornoBancoConfiguracao under the "SALVAR" rule set. FluentValidation runs these
 * rules only when that rule set is requested. The rules require a bank and a name, reject repeated
 * motive codes and repeated priorities in Motivos, and reject a configuration that the repository
 * reports as already registered. Each custom predicate puts its message on the validation context
 * so the text names the occurrence code and name.
 */
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using FluentValidation.Validators;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca
{
    public class ValidadorDeRetornoBancoConfiguracao : AbstractValidator<RetornoBancoConfiguracao>
    {
        private readonly ITodosOsRetornoBancoConfiguracao _todosOsRetornoBancoConfiguracao;

        public ValidadorDeRetornoBancoConfiguracao(ITodosOsRetornoBancoConfiguracao todosOsRetornoBancoConfiguracao)
        {
            _todosOsRetornoBancoConfiguracao = todosOsRetornoBancoConfiguracao;

            RuleSet("SALVAR",
            () =>
            {
                // The priority rule hangs on Codigo but ignores that value; it inspects the whole
                // object's Motivos list.
                RuleFor(c => c.Codigo).Must(EhSaoValidaAsPrioridades);
                RuleFor(c => c.Motivos).Must(EhSaoValidoOsMotivos);
                RuleFor(c => c.BancoId).NotEmpty().WithMessage("O campo [Banco] não pode ficar em branco");
                RuleFor(c => c.OcorrenciaNome).NotEmpty().WithMessage("O campo [Descrição] não pode ficar em branco");
                // Whether this passes depends only on the repository check; the OcorrenciaCodigo
                // value passed in is not used.
                RuleFor(c => c.OcorrenciaCodigo).Must(EhJaExisteConfiguracaoCadastrada);
            }
            );
        }

        #region [ Métodos Privados ]

        private bool EhJaExisteConfiguracaoCadastrada(RetornoBancoConfiguracao retornoConfiguracao, string arg2, PropertyValidatorContext contexto)
        {
            var configuracao = retornoConfiguracao.Copy();
            // The message is set before the check on every call and only shows when the method
            // returns false.
            contexto.Rule.CurrentValidator.Options.ErrorMessageSource = new FluentValidation.Resources.StaticStringSource("Já existe essa configuração cadastrada para a ocorrência [" + configuracao.OcorrenciaCodigo + " - " + configuracao.OcorrenciaNome + "]");
            return !_todosOsRetornoBancoConfiguracao.ValidaSeExisteConfiguracaoCadastrada(retornoConfiguracao);
        }

        private bool EhSaoValidoOsMotivos(RetornoBancoConfiguracao retornocoConfiguracao, List<RetornoBancoConfiguracaoMotivo> motivos, PropertyValidatorContext contexto)
        {
            var configuracao = retornocoConfiguracao.Copy();
            var ehValido = false;
            // An empty motive list passes at once, before any grouping.
            if (!motivos.Any()) return true;

            // Groups motives by code; for codes 1, 2, 1 the group for 1 has a count of 2, so
            // ehValido is set to true and the method returns false.
            var groups = motivos.GroupBy(x => x.MotivoCodigo).Select(m => new { motivo = m.Key, total = m.Count() });

            foreach (var g in groups)
            {
                if (g.total > 1m)
                {
                    ehValido = true;
                }
            }

            // ehValido marks that a duplicate was found, which is why its negation is returned.
            contexto.Rule.CurrentValidator.Options.ErrorMessageSource = new FluentValidation.Resources.StaticStringSource("Deve haver somente um N° de Motivo para cada linha da ocorrência [" + configuracao.OcorrenciaCodigo + " - " + configuracao.OcorrenciaNome + "]");
            return !ehValido;
        }
        private bool EhSaoValidaAsPrioridades(RetornoBancoConfiguracao retornocoConfiguracao, int arg2, PropertyValidatorContext contexto)
        {
            var configuracao = retornocoConfiguracao.Copy();
            var ehValido = false;
            // With no motives there are no priorities to compare, so validation passes.
            if (!retornocoConfiguracao.Motivos.Any()) return true;

            // Groups motives by priority; priorities 1, 1, 2 give a group of two for 1, so the
            // method returns false and the priority message is shown.
            var groups = retornocoConfiguracao.Motivos.GroupBy(x => x.Prioridade).Select(m => new { motivo = m.Key, total = m.Count() });

            foreach (var g in groups)
            {
                if (g.total > 1m)
                {
                    ehValido = true;
                }
            }
            
            contexto.Rule.CurrentValidator.Options.ErrorMessageSource = new FluentValidation.Resources.StaticStringSource("Deve haver somente uma prioridade para cada motivo da ocorrência [" + configuracao.OcorrenciaCodigo + " - " + configuracao.OcorrenciaNome + "]");
            return !ehValido;
        }

        #endregion
    }
}
