/*
 * Maps one 240-column segment U line. Its fields are the title's money amounts, its occurrence and
 * credit dates, the payer's occurrence data and a correspondent bank's reference. Eight
 * back-to-back 15-column amounts fill columns 16 to 135, and each one goes through
 * TwoDecimalsConverter. The widths add up to 240 and follow declaration order, so a changed width
 * moves every later column.
 */
using FileHelpers;
using TwoDecimalsConverter = MeldeVel.Infra.Arquivos.Conversores.TwoDecimalsConverter;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoMaster.Cnab240.Registros
{
    [FixedLengthRecord]
    public class BancoMasterCob240SegmentoU
    {
        #region Propriedades

        [FieldFixedLength(3)] [FieldAlign(AlignMode.Right, '0')]
        public string Banco;

        [FieldFixedLength(4)] [FieldAlign(AlignMode.Right, '0')]
        public string LoteDeServico;

        [FieldFixedLength(5)] [FieldAlign(AlignMode.Right, '0')]
        public string SequencialRegistroLote;
        
        /// <summary>
        /// A single blank in column 13, ahead of the two-digit occurrence code in columns 14 and
        /// 15.
        /// </summary>
        [FieldFixedLength(1)] [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        [FieldFixedLength(2)] [FieldAlign(AlignMode.Right, '0')]
        public string Ocorrencia;

        /// <summary>
        /// First of the eight amounts: ValorJurosMulta 16-30, ValorDescontos 31-45,
        /// ValorAbatimentos 46-60, ValorIof 61-75, ValorPago 76-90, ValorLiquidoCredito 91-105,
        /// OutroasDespesas 106-120, OutrosCreditos 121-135.
        /// </summary>
        [FieldFixedLength(15)][FieldConverter(typeof(TwoDecimalsConverter))] [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorJurosMulta;

        [FieldFixedLength(15)][FieldConverter(typeof(TwoDecimalsConverter))] [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDescontos;

        [FieldFixedLength(15)][FieldConverter(typeof(TwoDecimalsConverter))] [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorAbatimentos;
        
        [FieldFixedLength(15)][FieldConverter(typeof(TwoDecimalsConverter))] [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorIof;
        
        [FieldFixedLength(15)][FieldConverter(typeof(TwoDecimalsConverter))] [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorPago;
        
        [FieldFixedLength(15)][FieldConverter(typeof(TwoDecimalsConverter))] [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorLiquidoCredito;
        
        [FieldFixedLength(15)][FieldConverter(typeof(TwoDecimalsConverter))] [FieldAlign(AlignMode.Right, '0')]
        public decimal OutroasDespesas;
        
        [FieldFixedLength(15)][FieldConverter(typeof(TwoDecimalsConverter))] [FieldAlign(AlignMode.Right, '0')]
        public decimal OutrosCreditos;

        /// <summary>
        /// Both dates are eight-character text, in columns 136-143 and 144-151; zero padding is
        /// added only when a shorter string is written.
        /// </summary>
        [FieldFixedLength(8)] [FieldAlign(AlignMode.Right, '0')]
        public string DataOcorrencia;

        [FieldFixedLength(8)] [FieldAlign(AlignMode.Right, '0')]
        public string DataCredito;

        /// <summary>
        /// Four columns, 152 to 155. Its date follows in 156-163, its amount in 164-178 and a
        /// 30-column free-text complement in 179-208.
        /// </summary>
        [FieldFixedLength(4)] [FieldAlign(AlignMode.Right, '0')]
        public string OcorrenciPagador;

        [FieldFixedLength(8)] [FieldAlign(AlignMode.Right, '0')]
        public string DataOcorrenciaPagador;

        [FieldFixedLength(15)][FieldConverter(typeof(TwoDecimalsConverter))] [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorOcorrenciaPagador;
        
        [FieldFixedLength(30)] [FieldAlign(AlignMode.Left, ' ')]
        public string ComplementoOcorrenciaPagador;

        [FieldFixedLength(3)] [FieldAlign(AlignMode.Right, '0')]
        public string BancoCorrespondente;

        /// <summary>
        /// Columns 212 to 231, zero-padded on the left, unlike NossoNumero in segment T, which is
        /// padded with spaces.
        /// </summary>
        [FieldFixedLength(20)] [FieldAlign(AlignMode.Right, '0')]
        public string NossoNumeroBancoCorrespondente;

        [FieldFixedLength(7)] [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos3;

        /// <summary>
        /// Record type "3" sits in column 239 and segment "U" in column 240, after seven blanks in
        /// columns 232 to 238.
        /// </summary>
        [FieldFixedLength(1)] [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "3";

        [FieldFixedLength(1)]
        public string Segmento = "U";

        #endregion
    }
}
