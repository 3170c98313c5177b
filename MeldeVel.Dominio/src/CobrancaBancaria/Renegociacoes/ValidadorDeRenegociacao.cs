/*
 * Defines the FluentValidation rules a renegotiation must pass. It needs a partner, instalments
 * and proposals, and the proposal instalments must sum to the renegotiated total at two decimals.
 * A single control account among the renegotiated instalments is required unless the company's
 * parameters turn that off. When the general settings enable the alternative accounting process,
 * every proposal must also carry a payment form.
 */
using FluentValidation;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Parametros;
using MeldeVel.Dominio.Comum;
using System;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;

namespace MeldeVel.Dominio.CobrancaBancaria.Renegociacoes
{
    public class ValidadorDeRenegociacao : AbstractValidator<Renegociacao>
    {
        private readonly ITodasAsRenegociacaoParametro _todasAsRenegociacaoParametro;
        private readonly ConfiguracaoGeral _pramentroGerais;
        public ValidadorDeRenegociacao(ITodasAsRenegociacaoParametro todasAsRenegociacaoParametro, 
                                       ITodasConfiguracoesGerais todasConfiguracoesGerais)
        {
            _todasAsRenegociacaoParametro = todasAsRenegociacaoParametro;
            // General settings are read once here, so a validator keeps the values it was built
            // with. Company parameters are read on each validation.
            _pramentroGerais = todasConfiguracoesGerais.Obter();

            // The condition reads the cached setting, not a fresh copy.
            When(c => _pramentroGerais.ProcessoAlternativoContabilizacaoRenegociacao, () =>
            {
                RuleFor(c => c)
               .Must(ValidarPropostasFormaDePagamento).WithMessage("Forma de pagamento nas parcelas não informada!");
            });
          
            RuleFor(c => c.CodigoParceiro).NotEmpty().WithMessage("Parceiro não informado");
            RuleFor(c => c.ParcelaRenegociadas).NotEmpty().WithMessage("Parcelas não informadas!");
            RuleFor(c => c.Propostas).NotEmpty().WithMessage("Propostas não informadas!");
            RuleFor(c => c).Must(ValidarValoresPropostasDivergenteValorTotal).WithMessage("O valor total das parcelas para a proposta divergente do valor total da renegociação");
            RuleFor(c => c).Must(ValidarContaControle).WithMessage("Não é possível renegociar parcelas com contas controles diferentes.");
        }

        private bool ValidarPropostasFormaDePagamento(Renegociacao renegociacao)
        {
            // A proposal with a null or empty payment form code fails the rule.
            return !renegociacao.Propostas.Exists(p=>string.IsNullOrEmpty(p.CodigoFormaDePgto));
        }

        private bool ValidarValoresPropostasDivergenteValorTotal(Renegociacao renegociacao)
        {
            decimal valorPropostas = renegociacao.Propostas.Sum(c => c.ValorParcela);
            // Both sides are rounded to two decimals with midpoint away from zero: proposals
            // summing to 999.995 round to 1000.00 and match a total of 1000.
            return decimal.Round(valorPropostas, 2, MidpointRounding.AwayFromZero) == decimal.Round(renegociacao.ValorTotalRenegociado, 2, MidpointRounding.AwayFromZero);
        }

        private bool ValidarContaControle(Renegociacao renegociacao)
        {
            var parametrosRenegociacao = _todasAsRenegociacaoParametro.ObterPor(renegociacao.EmpresaId);

            // Only an explicit false skips the check. When the company has no parameters, the null
            // result falls through and the accounts are still checked.
            if (parametrosRenegociacao?.UsarContaControleDocumentoOrigem == false)
                return true;

            // Each distinct ContaControle forms a group, null included. An empty instalment list
            // gives zero groups and passes.
            var contasControle = renegociacao.ParcelaRenegociadas.GroupBy(p => p.ContaControle);

            return contasControle.Count() <= 1;
        }
    }
}
