/*
 * Describes the 240-character segment D detail line (record type 3) of the cheque return file for
 * FileHelpers, with exact-length checking. ValorCheque is the only converted field; the capture,
 * deposit and credit dates stay as raw eight-character strings, so callers must parse them, and no
 * date check happens on read.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoItau.Cheque.Cnab240.Regsitros.Retorno
{
    [FixedLengthRecord(FixedMode.ExactLength)]
    public class BancoItauCobCheque240SegmentoDRet
    {
        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Banco = "341";

        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')]
        public string LoteDeServico;

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "3";

        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string SequencialRegistroLote;

        [FieldFixedLength(1)]
        public string Segmento = "D";

        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string TipoMovimento;

        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoFinalidadeMovimento;

        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string FormaEntrada;

        /// <summary>
        /// The 34-character CMC7 text is left-aligned and space-padded, and it is neither checked
        /// nor split here.
        /// </summary>
        [FieldFixedLength(34), FieldAlign(AlignMode.Left, ' ')]
        public string Cmc7;


        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoInscricaoEmitente;

        [FieldFixedLength(14), FieldAlign(AlignMode.Right, '0')]
        public string InscricaoEmitente;

        /// <summary>
        /// Fifteen characters, zero-padded on the left, for the value passed through
        /// TwoDecimalsConverter.
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorCheque;

        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string DataCaptura;

        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string DataDeposito;

        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string DataCredito;

        [FieldFixedLength(20), FieldAlign(AlignMode.Left, ' ')]
        public string SeuNumero;

        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos2;

        /// <summary>
        /// The return agency is five positions wide and the return account twelve, both numeric
        /// text padded with zeros on the left.
        /// </summary>
        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string Agenciadevolucao ;

        [FieldFixedLength(12), FieldAlign(AlignMode.Right, '0')]
        public string ContaDevolucao;

        /// <summary>
        /// This 57-character span is left-aligned and padded with spaces when written.
        /// </summary>
        [FieldFixedLength(57), FieldAlign(AlignMode.Left, ' ')]
        public string Zeros;

        [FieldFixedLength(23), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos3;
    }
}
