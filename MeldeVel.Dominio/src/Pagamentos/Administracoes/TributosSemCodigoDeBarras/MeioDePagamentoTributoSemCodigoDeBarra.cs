/*
 * Carries the data of a tax payment without barcode as an IMeioDePagamento, with validation
 * delegated to an injected FluentValidation validator. The payment flow checks for this type with
 * an "as" cast, and a match changes whether installments need compensation.
 */
using FluentValidation;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using System;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.TributosSemCodigoDeBarras
{
    public class MeioDePagamentoTributoSemCodigoDeBarra : IMeioDePagamento
    {
        /// <summary>
        /// The rules live in the injected validator, and ValidateAndThrow throws FluentValidation's
        /// ValidationException when any rule fails.
        /// </summary>
        private readonly IValidator<MeioDePagamentoTributoSemCodigoDeBarra> _validator;

        /// <summary>
        /// Fixed, so every instance reports the same medium type.
        /// </summary>
        public TiposDeMeioPagamento TipoDePagamento => TiposDeMeioPagamento.TributoSemCodigoDeBarras;

        public MeioDePagamentoTributoSemCodigoDeBarra(IValidator<MeioDePagamentoTributoSemCodigoDeBarra> validator)
        {
            _validator = validator;
        }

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
        /// Casts to and from TipoDePagamentoBanco, so both properties share one stored int; an int
        /// that matches no enum member still reads back as that cast value.
        /// </summary>
        public TipoDePagamentoBanco.TipoDePagamentoBancoEnum TipoDePagamentoBancoEnum { get => (TipoDePagamentoBanco.TipoDePagamentoBancoEnum)TipoDePagamentoBanco; set => TipoDePagamentoBanco = (int)value; }

        public string CodigoDoBanco { get; set; }

        public int CodigoDoContrato { get; set; }

        public string CodigoDaReceita { get; set; }

        public int BeneficiarioDePagamento { get; set; }

        public DateTime DataReferencia { get; set; }

        public string NumeroDoDocumento { get; set; }

        public decimal ValorPrincipal { get; set; }

        public decimal ValorMulta { get; set; }

        public decimal ValorOutraEntidade { get; set; }

        public decimal ValorJuro { get; set; }

        public DateTime DataVencimento { get; set; }

        public int ItemDeFormulario { get; set; }

        public string CnpjContribuinte { get; set; }
        public int TipoDeIdentificacaoContribuite { get; set; }
        public int DividaAtivaEtiqueta { get; set; }
        public string NumeroParcelaNotificacao { get; set; }
    }
}
