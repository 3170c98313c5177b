/*
 * Maps a 141-column fixed-width line for the FileHelpers engine, which reads the fields in
 * declaration order. The dates DataDeEmissao (73-80) and DataDoCredito (81-88) sit side by side,
 * followed by the single amount. A change to any earlier width would break both date parses.
 */
using FileHelpers;
using System;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard.EEFI
{
    /// <summary>
    /// Record 043 of the Rede EEFI file, fixed width. Dates are ddMMyyyy; amounts carry two implied
    /// decimals.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class Eefi043AjusteACredito
    {
        /// <summary>
        /// Kept untrimmed, exactly as the first three columns read.
        /// </summary>
        [FieldFixedLength(3)]
        public string TipoDeRegistro;

        /// <summary>
        /// Ignored by the engine, so it takes no columns and reading leaves it at 0.
        /// </summary>
        [FieldHidden]
        public int Sequencia;

        [FieldFixedLength(9)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoPv;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoDocumento;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoResumoDoCredito;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NaturezaDoCredito;

        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataDeEmissao;

        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataDoCredito;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorDoCredito;

        [FieldFixedLength(1)]
        [FieldTrim(TrimMode.Both)]
        public string Bandeira;

        [FieldFixedLength(3)]
        [FieldTrim(TrimMode.Both)]
        public string Banco;

        [FieldFixedLength(5)]
        [FieldTrim(TrimMode.Both)]
        public string Agencia;

        [FieldFixedLength(11)]
        [FieldTrim(TrimMode.Both)]
        public string ContaCorrente;

        /// <summary>
        /// Last field, columns 122-141. Because it is optional, a line that stops at column 121
        /// still reads, leaving it null.
        /// </summary>
        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        [FieldOptional]
        public string MotivoDoCredito;
    }
}
