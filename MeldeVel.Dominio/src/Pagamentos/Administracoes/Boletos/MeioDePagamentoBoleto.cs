/*
 * Holds one slip payment's data as an IMeioDePagamento and leaves every rule to the injected
 * IValidator. ValidateAndThrow checks the current property values, so the object must be fully
 * filled in first.
 */
using System;
using FluentValidation;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.TipoDePagamentoBanco;
using MeldeVel.Dominio.Comum.VencimentosEmDiaUtils;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.Boletos
{
    public class MeioDePagamentoBoleto : IMeioDePagamento
    {
        /// <summary>
        /// ValidadorDeMeioDePagamentoBoleto is an IValidator of this type, so its rules apply
        /// whenever it is the one passed in.
        /// </summary>
        private readonly IValidator<MeioDePagamentoBoleto> _validator;

        public MeioDePagamentoBoleto(IValidator<MeioDePagamentoBoleto> validator)
        {
            _validator = validator;
        }

        public void ValidateAndThrow()
        {
            // FluentValidation's ValidateAndThrow raises a ValidationException listing every
            // failed rule, and returns normally when all rules pass.
            _validator.ValidateAndThrow(this);
        }

        /// <summary>
        /// Defaults to Boleto for every new instance.
        /// </summary>
        public TiposDeMeioPagamento TipoDePagamento { get; set; } = TiposDeMeioPagamento.Boleto;

        /// <summary>
        /// Has no storage of its own; reads and writes go through the int TipoDePagamentoBanco.
        /// </summary>
        public TipoDePagamentoBancoEnum TipoDePagamentoBancoEnum { get => (TipoDePagamentoBancoEnum)TipoDePagamentoBanco; set => TipoDePagamentoBanco = (int)value; }

        /// <summary>
        /// When true, the validator accepts a zero ValorDoBoleto.
        /// </summary>
        public bool BoletoSemValor { get; set; }
        public int BeneficiarioDePagamento { get; set; }
        public string CnpjContribuinte { get; set; }
        /// <summary>
        /// The validator refuses a non-empty bar code if another payment already holds it.
        /// </summary>
        public string CodigoBarras { get; set; }
        public string CodigoDaReceita { get; set; }
        public string CodigoDoBanco { get; set; }
        public int CodigoDoContrato { get; set; }
        public ContratoBancarioDePagamento Contrato { get; set; }
        /// <summary>
        /// Must be a business day and, unless the contract allows retroactive payment, must not be
        /// before today.
        /// </summary>
        public DateTime DataDePagamento { get; set; }
        public bool DescontoPorInstrucao { get; set; }
        public TiposDeFormaDePagamentoBancoEnum FormaDePagamentoBanco { get; set; }
        public string IdentificadorFgts { get; set; }
        public int ItemDeFormulario { get; set; }
        public string LinhaDigitavel { get; set; }
        public DateTime MesReferencia { get; set; }
        public bool NaoValidarCredito { get; set; }
        public string NumeroDoDocumento { get; set; }
        public string Observacao { get; set; }
        public bool PermitirPagaBoletoMultaJuros { get; set; }
        public decimal PorcentagemDescontoPorAntecipacao1 { get; set; }
        public decimal PorcentagemDescontoPorAntecipacao2 { get; set; }
        public string Projeto { get; set; }
        public bool RestrigirProjeto { get; set; }
        public TipoSegmentoDeBoletoEnum SegmentoDoBoleto { get; set; }
        public int TipoDePagamentoBanco { get; set; }
        public int TipoDoBoleto { get; set; }
        public TiposDeMeioDePagamentoBoleto TiposDeMeioDePagamentoBoleto { get; set; }
        public decimal TotalDoPagamento { get; set; }
        public decimal ValorDescontoPorAntecipacao1 { get; set; }
        public decimal ValorDescontoPorAntecipacao2 { get; set; }
        public decimal ValorDoBoleto { get; set; }
        public DateTime Vencimento { get; set; }
    }
}
