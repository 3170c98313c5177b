/*
 * Models a payment forecast as either a bar-code payment or a transfer. It has two flags, one
 * detail object for each kind and the installments covered. MeioPagamentoBoleto and
 * MeioPagamentoTransferenciaDto, declared alongside, hold the fields for each kind. None of the
 * three classes has a constructor, so lists and nested objects start null, flags start false and
 * numbers start at 0.
 */
using System;
using System.Collections.Generic;

using MeldeVel.Dominio.Pagamentos.Parcelas;

namespace TortaRia.Web.API.ViewModels.AdministracoesPagamento
{
    public class AdministracaoPagamentoPrevisaoDto
    {
        /// <summary>
        /// The two flags and the two detail objects are independent properties. Nothing here
        /// enforces that only one flag is true or that the matching detail object is present.
        /// </summary>
        public bool EhPagamentoCodigoDeBarras { get; set; }
        public bool EhPagamentoTransferencia { get; set; }
        public MeioPagamentoBoleto MeioPagamentoBoleto { get; set; }
        public MeioPagamentoTransferenciaDto MeioPagamentoTransferencia { get; set; }
        public List<Parcela> Parcelas { get; set; }
    }

    /// <summary>
    /// Bar-code payment details. Its properties start with a lower-case letter, unlike the transfer
    /// class below, so code naming them must use that spelling.
    /// </summary>
    public class MeioPagamentoBoleto
    {
        public string contrato { get; set; }
        public int contratoCodigo { get; set; }
        public string linhaDigitavel { get; set; }
        public decimal valorPagamento { get; set; }
        public string codigoDeBarras { get; set; }
        public string codigoDoBanco { get; set; }
        /// <summary>
        /// dataDeVencimento and dataPagamento are non-nullable, so an unset one reads as
        /// DateTime.MinValue.
        /// </summary>
        public DateTime dataDeVencimento { get; set; }
        public DateTime dataPagamento { get; set; }
        public int beneficiario { get; set; }
        public bool descontoPorInstrucao { get; set; }
        public string observacao { get; set; }
        public bool ehBoletoBancario { get; set; }
        public bool ehBoletoDeArrecadacao { get; set; }
        public bool boletoSemValor { get; set; }
        public string tipoDeBoleto { get; set; }
        public string codigoDaReceita { get; set; }
        public string identificacaoDoFgts { get; set; }
        public int formaDePagamentoBanco { get; set; }
        public int segmentoBoleto { get; set; }
        public bool boletoPossuiMultaJuros { get; set; }
        public bool naoValidarCredito { get; set; }
        public int itemDeFormulario { get; set; }
    }

    public class MeioPagamentoTransferenciaDto
    {
        public string Contrato { get; set; }
        public int ContratoCodigo { get; set; }
        /// <summary>
        /// DataDaTransferencia is nullable, unlike the dates in the bar-code class above.
        /// </summary>
        public DateTime? DataDaTransferencia { get; set; }
        public string CodigoDoBanco { get; set; }
        public int CodigoDaConta { get; set; }
        public string Finalidade { get; set; }
        public int ItemDeFormulario { get; set; }
        public int FormaDePagamentoBanco { get; set; }
        public bool PermitirRiscoSacado { get; set; }
        public string Beneficiario { get; set; }
        public decimal TaxaAntecipacao { get; set; }
        /// <summary>
        /// EhCreditoEmConta, EhTed, EhDoc, EhPix and EhPixOutroBanco are separate booleans, so more
        /// than one can be true at once unless the code filling them prevents it.
        /// </summary>
        public bool EhCreditoEmConta { get; set; }
        public bool EhTed { get; set; }
        public bool EhDoc { get; set; }
        public bool EhPix { get; set; }
        public bool EhPixOutroBanco { get; set; }
        public int BeneficiarioDePagamento { get; set; }
        public string Observacao { get; set; }
        public decimal ValorDaTransferencia { get; set; }
        public string IdentificacaoJudicial { get; set; }
        public bool NaoValidaCredito { get; set; }
        public decimal ValorDoDesconto { get; set; }
    }
}
