/*
 * A payment means paid by Pix QR code. Callers fill its properties and then call ValidateAndThrow,
 * which hands the whole object to the injected FluentValidation validator; the rules shown for
 * this type are in ValidadorDeMeioDePagamentoPixQrCode. The validator reads Contrato,
 * CodigoDoContrato, DataDePagamento, FormaDePagamentoBanco, QrCodePix, TxId, LinkUrlPix and
 * ValorDoBoleto. TipoDePagamentoBancoEnum and TipoDePagamentoBanco are two views of the same int.
 * The object holds no other state.
 */
using System;
using FluentValidation;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.TipoDePagamentoBanco;
using MeldeVel.Dominio.DetalhesDaEmpresas;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.PixQrCodes
{
    public class MeioDePagamentoPixQrCode : IMeioDePagamento
    {
        /// <summary>
        /// The object needs this validator. If the constructor received null, ValidateAndThrow
        /// fails with a NullReferenceException instead of a validation error.
        /// </summary>
        private readonly IValidator<MeioDePagamentoPixQrCode> _validator;

        public MeioDePagamentoPixQrCode(IValidator<MeioDePagamentoPixQrCode> validator)
        {
            _validator = validator;
        }

        /// <summary>
        /// FluentValidation's ValidateAndThrow raises a ValidationException that carries every
        /// failed rule. By default all rules run, so one call can report several messages at once.
        /// </summary>
        public void ValidateAndThrow()
        {
            _validator.ValidateAndThrow(this);
        }

        /// <summary>
        /// This starts as PixQrCode but has a public setter, so callers can overwrite it with no
        /// check.
        /// </summary>
        public TiposDeMeioPagamento TipoDePagamento { get; set; } = TiposDeMeioPagamento.PixQrCode;

        /// <summary>
        /// This casts both ways without a range check. An int with no matching member gives an
        /// undefined enum value.
        /// </summary>
        public TipoDePagamentoBancoEnum TipoDePagamentoBancoEnum { get => (TipoDePagamentoBancoEnum)TipoDePagamentoBanco; set => TipoDePagamentoBanco = (int)value; }

        public int BeneficiarioDePagamento { get; set; }
        public string CnpjContribuinte { get; set; }
        public string CodigoDaReceita { get; set; }
        public string CodigoDoBanco { get; set; }
        public int CodigoDoContrato { get; set; }
        /// <summary>
        /// When this is set, the date rule uses it and does not look up CodigoDoContrato.
        /// </summary>
        public ContratoBancarioDePagamento Contrato { get; set; }
        /// <summary>
        /// The default is DateTime.MinValue. The validator treats that value as missing, and it
        /// also skips the working-day check for it.
        /// </summary>
        public DateTime DataDePagamento { get; set; }
        public bool DescontoPorInstrucao { get; set; }
        public TiposDeFormaDePagamentoBancoEnum FormaDePagamentoBanco { get; set; }
        public int ItemDeFormulario { get; set; }
        public string LinkUrlPix { get; set; }
        public string NumeroDoDocumento { get; set; }
        public string Observacao { get; set; }
        public bool PermitirPagaBoletoMultaJuros { get; set; }
        public string Projeto { get; set; }
        public string QrCodePix { get; set; }
        public bool RestrigirProjeto { get; set; }
        public TipoSegmentoDeBoletoEnum SegmentoDoBoleto { get; set; }
        public int TipoDePagamentoBanco { get; set; }
        public decimal TotalDoPagamento { get; set; }
        /// <summary>
        /// When TxId is set, the duplicate check looks for LinkUrlPix together with TxId. When TxId
        /// is empty, the check looks for the QrCodePix text itself.
        /// </summary>
        public string TxId { get; set; }
        /// <summary>
        /// This must be greater than 0. TotalDoPagamento is not checked by the shown rules.
        /// </summary>
        public decimal ValorDoBoleto { get; set; }
        public DateTime Vencimento { get; set; }
    }
}
