/*
 * Maps a 240-column segment Y line that carries the payer's e-mail, phone and a Pix key with its
 * transaction id. The widths add up to 240. Record type "3", segment "Y" and optional-record code
 * "03" fill columns 237 to 240.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoMaster.Cnab240.Registros.Retorno
{
    [FixedLengthRecord]
    public class BancoMasterCob240SegmentoY04Retorno
    {
        #region Properties

        [FieldFixedLength(3)] [FieldAlign(AlignMode.Right, '0')]
        public string Banco;

        [FieldFixedLength(4)] [FieldAlign(AlignMode.Right, '0')]
        public string Lote;

        [FieldFixedLength(5)] [FieldAlign(AlignMode.Right, '0')]
        public string NumeroRegistro;

        [FieldFixedLength(1)] [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// Columns 14 and 15, after the blank in column 13; the e-mail follows in columns 16 to 65,
        /// padded with spaces.
        /// </summary>
        [FieldFixedLength(2)] [FieldAlign(AlignMode.Right, '0')]
        public string CodigoMovimento;

        [FieldFixedLength(50)] [FieldAlign(AlignMode.Left, ' ')]
        public string Email;

        [FieldFixedLength(2)] [FieldAlign(AlignMode.Right, '0')] 
        public string CodigoDdd;

        [FieldFixedLength(9)] [FieldAlign(AlignMode.Right, '0')] 
        public string NumeroCelular;

        /// <summary>
        /// One character in column 77, ahead of the 77-column key in columns 78 to 154 and the
        /// 35-column Txid in columns 155 to 189.
        /// </summary>
        [FieldFixedLength(1)] [FieldAlign(AlignMode.Right, '0')]
        public string TipoChave;

        [FieldFixedLength(77)] [FieldAlign(AlignMode.Left, ' ')]
        public string ChavePix;

        [FieldFixedLength(35)] [FieldAlign(AlignMode.Left, ' ')]
        public string Txid;
            
        [FieldFixedLength(47)] [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos2;

        [FieldFixedLength(1)] [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "3";

        [FieldFixedLength(1)] [FieldAlign(AlignMode.Left, ' ')]
        public string Segmento = "Y";

        [FieldFixedLength(2)] [FieldAlign(AlignMode.Right, '0')]
        public string CodigoRegistroOpcional = "03";

        #endregion

    }
}
