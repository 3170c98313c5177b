using FileHelpers;
using TwoDecimalsConverter = MeldeVel.Infra.Arquivos.Conversores.TwoDecimalsConverter;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoMaster.Cnab240.Registros
{
    /// <summary>
    /// Fixed-width layout of 240 characters. FileHelpers reads and writes the fields in declaration
    /// order, so reordering fields or changing any width shifts every later column. The widths add
    /// up to 240, and the record type and segment letter sit in positions 8 and 14.
    /// </summary>
    [FixedLengthRecord]
    public class BancoMasterCob240SegmentoS3
    {
        #region Properties

        /// <summary>
        /// The zero padding right-aligns short values, so a bank code of "1" is written as "001".
        /// </summary>
        [FieldFixedLength(3)] [FieldAlign(AlignMode.Right, '0')]
        public string Banco;

        [FieldFixedLength(4)] [FieldAlign(AlignMode.Right, '0')]
        public string LoteDeServico;

        /// <summary>
        /// The default values mark this line as a detail record of segment S. Records built with
        /// the default constructor carry them without being set.
        /// </summary>
        [FieldFixedLength(1)] [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "3";
        
        [FieldFixedLength(5)] [FieldAlign(AlignMode.Right, '0')]
        public string SequencialRegistroLote;

        [FieldFixedLength(1)]
        public string Segmento = "S";

        /// <summary>
        /// A one-character filler. It is still declared so that the following columns keep their
        /// offsets.
        /// </summary>
        [FieldFixedLength(1)] [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        [FieldFixedLength(2)] [FieldAlign(AlignMode.Right, '0')]
        public string CodigoMovimentoRemessa;

        [FieldFixedLength(1)] [FieldAlign(AlignMode.Right, '0')]
        public string TipoImpressao;

        /// <summary>
        /// The five 40-character message lines make up 200 of the 240 characters. Longer text does
        /// not fit the column.
        /// </summary>
        [FieldFixedLength(40)] [FieldAlign(AlignMode.Left, ' ')]
        public string Mensagem5;

        [FieldFixedLength(40)] [FieldAlign(AlignMode.Left, ' ')]
        public string Mensagem6;

        [FieldFixedLength(40)] [FieldAlign(AlignMode.Left, ' ')]
        public string Mensagem7;

        [FieldFixedLength(40)] [FieldAlign(AlignMode.Left, ' ')]
        public string Mensagem8;

        [FieldFixedLength(40)] [FieldAlign(AlignMode.Left, ' ')]
        public string Mensagem9;

        /// <summary>
        /// Filler of 22 characters that brings the record to exactly 240.
        /// </summary>
        [FieldFixedLength(22)] [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos2;
        
        #endregion
    }
}
