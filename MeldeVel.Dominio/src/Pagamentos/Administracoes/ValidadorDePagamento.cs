/*
 * Defines the FluentValidation rules a Boleto must pass before provisioning. It needs at least one
 * installment, a payment total equal to BoeSum, matching projects and branches, a single supplier,
 * a single branch unless a parameter turns that check off, a positive installment total, and a
 * posting date no later than the payment date. Contract data comes from boleto.Contrato, or from
 * IServicoDoContrato when that is missing, and parameters come from ITodosOsParametros.
 */
using FluentValidation;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    public class ValidadorDePagamento : AbstractValidator<Boleto>
    {
        private readonly IServicoDoContrato _servicoDoContrato;
        private readonly ITodosOsParametros _todosOsParametros;

        public ValidadorDePagamento(
            IServicoDoContrato servicoDoContrato,
            ITodosOsParametros todosOsParametros)
        {
            _servicoDoContrato = servicoDoContrato;
            _todosOsParametros = todosOsParametros;

            RuleFor(modelo => modelo.Parcelas)
                .NotEmpty()
                .WithMessage("Deve ser incluído ao menos uma parcela.");

            // Exact decimal equality, so 100.00 against 99.99 fails.
            RuleFor(modelo => modelo.MeioDePagamento.TotalDoPagamento)
                    .Equal(modelo => modelo.BoeSum)
                    .WithMessage("Total do Pagamento não pode ser diferente do total das parcelas.");

            // The helper returns bool, and NotEmpty fails on false, the default bool, so each of
            // these three rules fails exactly when its helper returns false.
            RuleFor(c => ValidouOProjetoDasParcelasComOProjetoDoContrato(c))
                .NotEmpty()
                    .WithMessage("Existem parcelas selecionadas com projeto diferente do projeto do contrato");

            RuleFor(c => ValidauAFilialDoContratoComAFilialDaParcela(c))
                .NotEmpty()
                    .WithMessage("Não é possível provisionar pagamento quando a filial do documento de origem é diferente da filial do contrato!");

            RuleFor(c => ValidauProjetoDocumento(c))
                .NotEmpty()
                    .WithMessage("Não é possível provisionar pagamento pois existe documento sem projeto!");

            RuleFor(c => c.Parcelas)
                .Must(EhValidoOsParceiros)
                .WithMessage("Não é possível agrupar pagamentos de fornecedores diferentes sem utilizar a consolidação de pagamento");

            RuleFor(c => c.Parcelas)
                .Must(ValidaParcelasParaFiliasDiferente)
                .WithMessage("Não é permitido pagamento agrupado para documentos com filiais diferentes!");

            RuleFor(c => c.Parcelas)
                .Must(ValidaValorDaParcela)
                .WithMessage("O valor total das parcelas não pode ser zero ou negativo.");

            // Has no WithMessage, because the predicate sets its own message containing both
            // dates.
            RuleFor(c => c.DataPagamento)
                .Must(EhDataLancamentoValida);
        }

        private bool EhDataLancamentoValida(Boleto boleto, DateTime? dataPagamento,
            FluentValidation.Validators.PropertyValidatorContext contexto)
        {
            // Compares the latest installment posting date with the payment date; latest posting
            // on day 12 against payment on day 10 fails with both dates shown.
            var dataUltimoDiaUtil = boleto.Parcelas.Max(c => c.DataLancamento);

            // A null or DateTime.MinValue date counts as unset and is replaced by the medium's
            // payment date.
            dataPagamento = dataPagamento == DateTime.MinValue || dataPagamento is null
                ? boleto.MeioDePagamento.DataDePagamento
                : dataPagamento;

            if (dataUltimoDiaUtil <= dataPagamento) return true;

            contexto.Rule.CurrentValidator.Options.ErrorMessageSource =
                new FluentValidation.Resources.StaticStringSource($"A data de lançamento [{dataUltimoDiaUtil:dd/MM/yyyy}] é maior que a data de pagamento [{dataPagamento:dd/MM/yyyy}]!");
            return false;
        }

        private bool ValidaValorDaParcela(List<Parcela> parcelas)
        {
            return parcelas.Sum(x => x.TotalDoPagamento) > 0;
        }

        private bool ValidaParcelasParaFiliasDiferente(List<Parcela> parcelas)
        {
            // A missing parameter record is replaced by a new Parametro, so the check depends on
            // that object's NaoUtilizarFuncionalidadeBoletosSap.
            var parametro = _todosOsParametros.Obter() ?? new Parametro();
            if (parametro.NaoUtilizarFuncionalidadeBoletosSap)
                return true;
            if (parcelas.Count <= 1) return true;
            // Installments of branches 1, 1 and 2 form two groups and fail, while a single
            // installment always passes.
            return parcelas.GroupBy(c => c.CodigoDaFilial).Count() <= 1;
        }

        private bool EhValidoOsParceiros(List<Parcela> parcelas)
        {
            // Suppliers A, A and B form two groups and fail; an empty list forms none and passes.
            var parceirosAgrupados = parcelas.GroupBy(x => x.CodigoFornecedor).ToList();
            return parceirosAgrupados.Count <= 1;
        }

        private bool ValidauProjetoDocumento(Boleto boleto)
        {
            // Prefers the contract already attached to the boleto and only loads it when that is
            // null.
            var contratoBancarioDePagamento = boleto.Contrato ?? _servicoDoContrato.ObterPor(boleto.CodigoDoContrato, true);

            if (!contratoBancarioDePagamento.AtribuirProjetoDocumentoPagamento)
                return true;

            return !boleto.Parcelas
                .Exists(p => string.IsNullOrEmpty(p.Projeto));
        }

        private bool ValidauAFilialDoContratoComAFilialDaParcela(Boleto boleto)
        {
            var contrato = boleto.Contrato;
            // The contract is also reloaded when the attached one has no branches, since the check
            // below needs that branch list.
            if (contrato == null || !contrato.Filiais.Any())
            {
                contrato = _servicoDoContrato.ObterPor(boleto.CodigoDoContrato, true);
            }

            if (!contrato.RestringirFilial)
                return true;

            var filiaisContratoIds = contrato.Filiais.Select(c => c.FilialId);
            // An installment counts against the rule only with a positive branch code that is
            // neither the contract's own branch nor a listed one, so code 0 always passes.
            var count = boleto.Parcelas.Count(p => p.CodigoDaFilial > 0
                                                   && p.CodigoDaFilial != contrato.CodigoDaFilial
                                                   && !filiaisContratoIds.Contains(p.CodigoDaFilial));

            return count <= 0;
        }

        private bool ValidouOProjetoDasParcelasComOProjetoDoContrato(Boleto pagamento)
        {
            var meioDePagamento = pagamento.MeioDePagamento;

            // Without the restriction every installment passes; with it, each project must equal
            // the medium's project exactly, so null and empty count as different.
            if (!meioDePagamento.RestrigirProjeto)
                return true;
            int ParcelasComProjetoDiferente = pagamento.Parcelas.Count(p => p.Projeto != meioDePagamento.Projeto);
            return ParcelasComProjetoDiferente <= 0;
        }
    }
}
