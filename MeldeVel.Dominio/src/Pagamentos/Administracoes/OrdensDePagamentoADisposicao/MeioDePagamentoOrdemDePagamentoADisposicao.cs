/*
 * Describes an OrdemDePagamentoADisposicao payment means, which carries dates, amounts, bank codes
 * and contract data, along with a FluentValidation validator for it. The object gets its validator
 * through the constructor, and ValidateAndThrow runs that validator against the object itself, so
 * no rule is checked until that call. The validator finds the contract from the Contrato property,
 * or from ITodosOsContratos by CodigoDoContrato when Contrato is null. It accepts a past payment
 * date only when that contract allows retroactive payment.
 */
using System;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.TipoDePagamentoBanco;
using FluentValidation;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.OrdensDePagamentoADisposicao
{
    public class MeioDePagamentoOrdemDePagamentoADisposicao : IMeioDePagamento
    {
        public TiposDeMeioPagamento TipoDePagamento => TiposDeMeioPagamento.OrdemDePagamentoADisposicao;
        readonly IValidator<MeioDePagamentoOrdemDePagamentoADisposicao> _validator;

        public MeioDePagamentoOrdemDePagamentoADisposicao(IValidator<MeioDePagamentoOrdemDePagamentoADisposicao> validator)
        {
            _validator = validator;
        }

        /// <summary>
        /// Runs every rule of the injected validator on this instance; FluentValidation throws a
        /// ValidationException carrying the failed rules' messages, and the call returns normally
        /// when all rules pass.
        /// </summary>
        public void ValidateAndThrow()
        {
            _validator.ValidateAndThrow(this);
        }

        public DateTime Vencimento { get; set; }
        public DateTime DataDePagamento { get; set; }
        public TipoSegmentoDeBoletoEnum SegmentoDoBoleto { get; set; }
        public TiposDeFormaDePagamentoBancoEnum FormaDePagamentoBanco { get; set; }
        public decimal TotalDoPagamento { get; set; }
        public bool RestrigirProjeto { get; set; }
        public string Projeto { get; set; }
        public int TipoDePagamentoBanco { get; set; }
        /// <summary>
        /// The int is the stored value and this is an enum view over it; the cast does not check
        /// that the number is a defined member.
        /// </summary>
        public TipoDePagamentoBancoEnum TipoDePagamentoBancoEnum
        {
            get { return (TipoDePagamentoBancoEnum)this.TipoDePagamentoBanco; }
            set { this.TipoDePagamentoBanco = (int)value; }
        }
        public string CodigoDoBanco { get; set; }
        public int CodigoDoContrato { get; set; }
        public string CodigoDaReceita { get; set; }
        public int BeneficiarioDePagamento { get; set; }
        public DateTime DataReferencia { get; set; }
        public string NumeroDoDocumento { get; set; }
        public decimal ValorPrincipal { get; set; }
        public decimal ValorMulta { get; set; }
        public decimal ValorJuro { get; set; }
        public DateTime DataVencimento { get; set; }
        public int ItemDeFormulario { get; set; }
        public int CodigoDaContaDoFornecedor { get; set; }
        public string NumeroDaConta { get; set; }
        public string NumeroDaAgencia { get; set; }
        public ConfiguracaoDeBanco ConfiguracaoDeBanco { get; set; }
        public ContratoBancarioDePagamento Contrato { get; set; }
    }

    public class ValidadorDeMeioDePagamentoOrdemDePagamentoADisposicao : AbstractValidator<MeioDePagamentoOrdemDePagamentoADisposicao>
    {
        public ValidadorDeMeioDePagamentoOrdemDePagamentoADisposicao(ITodosOsContratos todosOsContratos)
        {
            // The rule validates the boolean result of ValidouADataDePagamento, and NotEmpty fails
            // on false. A missing contract therefore also fails here and is reported with the date
            // message.
            RuleFor(c => ValidouADataDePagamento(todosOsContratos, c))
            .NotEmpty()
            .WithMessage("A data de Pagamento não pode ser menor que a data atual.");

            // For a DateTime, NotEmpty fails only on default(DateTime), so an unset
            // DataDePagamento is rejected.
            RuleFor(c => c.DataDePagamento)
            .NotEmpty()
            .WithMessage("Data de Pagamento é obrigatório.");

            // A CodigoDoContrato of 0 fails NotEmpty; any other number passes, even if no contract
            // has that code.
            RuleFor(c => c.CodigoDoContrato)
            .NotEmpty()
            .WithMessage("Contrato não informado!");

            // Only a total of exactly zero fails NotEmpty; negative values pass.
            RuleFor(c => c.TotalDoPagamento)
            .NotEmpty()
            .WithMessage("Valor do Pagamento não informado!");

            RuleFor(c => c.FormaDePagamentoBanco)
            .Must(EhValidaFormaDePagamentoBanco)
            .WithMessage($"A forma de pagamento no Banco não pode ser vazia.");
        }

        private Boolean EhValidaFormaDePagamentoBanco(TiposDeFormaDePagamentoBancoEnum formaDePagamentoBanco) =>
            formaDePagamentoBanco != TiposDeFormaDePagamentoBancoEnum.NaoConfigurada;

        private bool ValidouADataDePagamento(ITodosOsContratos todosOsContratos, MeioDePagamentoOrdemDePagamentoADisposicao meioDePagamentoOp)
        {
            // An already loaded Contrato takes precedence and skips the lookup, even when its code
            // differs from CodigoDoContrato.
            var contrato = meioDePagamentoOp.Contrato ?? todosOsContratos.ObterPor(meioDePagamentoOp.CodigoDoContrato);
            if (contrato == null)
                return false;

            if (contrato.PermitirPagamentoRetroativo)
                return true;

            // Compares the full date and time with today's midnight. If today is the 10th, a
            // payment at 09:00 on the 10th passes and one at 23:00 on the 9th fails.
            return meioDePagamentoOp.DataDePagamento >= DateTime.Today;
        }
    }
}
