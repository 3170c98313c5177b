/*
 * Checks whether an OrdemDePagamento's Status allows processing. Both rules sit in the rule set
 * named by PROCESSAR, so FluentValidation runs them only when that rule set is requested by name.
 */
using FluentValidation;

namespace MeldeVel.Dominio.Pagamentos.OrdemDePagamento
{
    public class ValidadorDeOrdemDePagamento : AbstractValidator<OrdemDePagamento>
    {
        public const string CANCELAR = "CANCELAR";
        public const string PROCESSAR = "procesar";

        public ValidadorDeOrdemDePagamento()
        {
            RuleSet(PROCESSAR, () =>
            {
                RuleFor(c => c.Status).Must(ValidaStatusPendenteDeAprovacao).WithMessage("Ordem de Pagamento Aguardando Aprovação");
            });

            // Using the same name adds this rule to the same set. A status of AguardandoAprovacao
            // fails both rules and reports both messages.
            RuleSet(PROCESSAR, () =>
            {
                RuleFor(c => c.Status).Equal(StatusDaOrdemDePagamentoEnum.Aberto).WithMessage("O Status da Ordem de Pagamento deve ser Aberta");
            });
        }

        /// <summary>
        /// Returns true for every status except AguardandoAprovacao.
        /// </summary>
        private bool ValidaStatusPendenteDeAprovacao(StatusDaOrdemDePagamentoEnum status)
        {
            return status != StatusDaOrdemDePagamentoEnum.AguardandoAprovacao;
        }
    }
}
