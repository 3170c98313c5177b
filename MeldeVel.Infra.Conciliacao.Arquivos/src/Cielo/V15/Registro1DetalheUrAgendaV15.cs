/*
 * Describes the fixed-width layout of a UR agenda detail line for FileHelpers. FileHelpers fills
 * one instance per line, taking each field's width in declaration order.
 */
using FileHelpers;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Cielo.V15
{
    /// <summary>
    /// Detail record D (UR agenda): one receivable unit (UR) of the payment schedule, with the
    /// account it is paid into. Fixed width; the reader takes these fields, in this order; dates
    /// are ddMMyyyy text and amounts carry two implied decimals.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class Registro1DetalheUrAgendaV15
    {
        /// <summary>
        /// The widths add up to 221 characters before ValorLiquido and 234 with it; resizing or
        /// reordering any field shifts every field after it.
        /// </summary>
        [FieldFixedLength(1)]
        public string TipoDeRegistro;

        [FieldFixedLength(10)]
        [FieldAlign(AlignMode.Right, '0')]
        public string EstabelecimentoSubmissor;

        /// <summary>
        /// Trimmed on both sides, so padding spaces around the key never reach the value.
        /// </summary>
        [FieldFixedLength(100)]
        [FieldTrim(TrimMode.Both)]
        public string ChaveUR;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoLancamento;

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Bandeira;

        /// <summary>
        /// The dates stay as text here; turning them into dates is left to whoever reads the
        /// record.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DataVencimentoOriginal;

        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DataPagamento;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string StatusDePagamento;

        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Banco;

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Agencia;

        [FieldFixedLength(20)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Conta;

        [FieldFixedLength(22)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroAntecipacao;

        /// <summary>
        /// Thirteen digits with two implied decimals, so "0000000012345" stands for 123.45 once
        /// converted.
        /// </summary>
        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorDaTaxaAdministrativa;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorBruto;

        [FieldFixedLength(10)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroEstabelecimentoPagamento;

        /// <summary>
        /// Optional, so a line ending right after the 221st character still reads, with
        /// ValorLiquido left at 0.
        /// </summary>
        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        [FieldOptional]
        public decimal ValorLiquido;
    }
}
