/*
 * Maps one 240-column segment Y line that holds a sacador's identity and address for the
 * remittance action in columns 14 and 15. The widths add up to 240. Record type, segment letter
 * and the two-character optional-record code fill the last four columns, 237 to 240.
 */
using FileHelpers;
using TwoDecimalsConverter = MeldeVel.Infra.Arquivos.Conversores.TwoDecimalsConverter;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoMaster.Cnab240.Registros
{
    [FixedLengthRecord]
    public class BancoMasterCob240SegmentoY
    {
        #region Properties

        [FieldFixedLength(3)] [FieldAlign(AlignMode.Right, '0')]
        public string Banco;

        [FieldFixedLength(4)] [FieldAlign(AlignMode.Right, '0')]
        public string LoteDeServico;
        
        [FieldFixedLength(5)] [FieldAlign(AlignMode.Right, '0')]
        public string SequencialRegistroLote;

        [FieldFixedLength(1)] [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        [FieldFixedLength(2)] [FieldAlign(AlignMode.Right, '0')]
        public string AcaoRemessa;

        [FieldFixedLength(1)] [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeInscricaoSacador;

        /// <summary>
        /// Columns 17 to 31, zero-padded on the left, so an 11-digit number is written with four
        /// leading zeros.
        /// </summary>
        [FieldFixedLength(15)] [FieldAlign(AlignMode.Right, '0')]
        public string NumeroInscricaoSacador;

        [FieldFixedLength(40)] [FieldAlign(AlignMode.Left, ' ')]
        public string NomeDoSacador;

        [FieldFixedLength(40)] [FieldAlign(AlignMode.Left, ' ')]
        public string EnderecoDoSacador;

        [FieldFixedLength(15)] [FieldAlign(AlignMode.Left, ' ')]
        public string BairroSacador;

        /// <summary>
        /// Columns 127 to 134 as plain text; a hyphen in the input would take up one of the eight
        /// columns, because nothing strips it out.
        /// </summary>
        [FieldFixedLength(8)] [FieldAlign(AlignMode.Right, '0')]
        public string CepSacador;

        [FieldFixedLength(15)] [FieldAlign(AlignMode.Left, ' ')]
        public string CidadeSacador;

        [FieldFixedLength(2)] [FieldAlign(AlignMode.Left, ' ')]
        public string UfSacador;
        
        [FieldFixedLength(85)] [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos2;
        
        [FieldFixedLength(1)] [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "3";

        [FieldFixedLength(1)]
        public string Segmento = "Y";

        /// <summary>
        /// Defaults to "01" in columns 239 and 240; the segment Y return record in this program
        /// defaults to "03" here instead.
        /// </summary>
        [FieldFixedLength(2)] [FieldAlign(AlignMode.Right, '0')]
        public string CodigoRegistroOpcional = "01";
        
        #endregion
    }
}
