/*
 * Maps one 240-column CNAB detail line of segment Y for FileHelpers fixed-length reading and
 * writing. It holds the bank, batch and record sequence, a movement code and payment type, and a
 * maximum and a minimum limit, each written in two forms.
 */
using FileHelpers;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBanese.Cnab240.Registros {

    /// <summary>
    /// Field widths add up to exactly 240 columns, so widening one field requires shrinking the
    /// trailing filler by the same amount.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBaneseCob240SegmentoY53 {
        /// <summary>
        /// FileHelpers lays out columns in field declaration order, so moving a field shifts every
        /// column after it.
        /// </summary>
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Banco;
        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Right, '0')]
        public string LoteDeServico;
        /// <summary>
        /// Defaults to record type 3, unlike the file trailer's 9.
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "3";
        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string SequencialRegistroLote;
        [FieldFixedLength(1)]
        public string Segmento = "Y";
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoMovimentoRemessa;
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoRegistroOpcional;
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string TipoDePagamento;
        /// <summary>
        /// Declared as a decimal but has no converter, unlike the 15-column amounts, in a
        /// two-column zero-padded field.
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal QuantidadePagamento;
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeValor;
        /// <summary>
        /// Each limit takes two 15-column fields, one using the two-decimal converter and one using
        /// the five-decimal converter.
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(Conversores.TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorMaximo;
        [FieldFixedLength(15)]
        [FieldConverter(typeof(Conversores.FiveDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorMaximoPercentual;
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeValorMinimo;
        [FieldFixedLength(15)]
        [FieldConverter(typeof(Conversores.TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorMinimo;
        /// <summary>
        /// The fields up to and including this one take 85 columns, which leaves 155 for the
        /// filler.
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(Conversores.FiveDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorMinimoPercentual;
        /// <summary>
        /// Filler that pads the record to 240 columns.
        /// </summary>
        [FieldFixedLength(155)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos2;

    }
}
