/*
 * Maps the 240-column file trailer: bank, lot, counts of lots and records, and record type "9" in
 * column 240, with widths adding up to 240.
 */
using FileHelpers;
using TwoDecimalsConverter = MeldeVel.Infra.Arquivos.Conversores.TwoDecimalsConverter;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoMaster.Cnab240.Registros
{
    [FixedLengthRecord]
    public class BancoMasterCob240Trailer
    {
        #region Properties

        [FieldFixedLength(3)] [FieldAlign(AlignMode.Right, '0')]
        public string Banco;

        /// <summary>
        /// Padding uses '9' on the left, so an empty value becomes "9999" and "1" becomes "9991".
        /// </summary>
        [FieldFixedLength(4)] [FieldAlign(AlignMode.Right, '9')]
        public string LoteDeServico;

        [FieldFixedLength(9)] [FieldAlign(AlignMode.Right, ' ')]
        public string Brancos;

        [FieldFixedLength(6)] [FieldAlign(AlignMode.Right, '0')] 
        public string QuantidadeLote;

        [FieldFixedLength(6)] [FieldAlign(AlignMode.Right, '0')] 
        public string QuantidadeRegistro;

        [FieldFixedLength(6)] [FieldAlign(AlignMode.Right, '0')] 
        public string Zeros;
        
        [FieldFixedLength(205)] [FieldAlign(AlignMode.Right, ' ')] 
        public string Brancos2;
        
        [FieldFixedLength(1)] [FieldAlign(AlignMode.Right, '9')] 
        public string TipoDeRegistro = "9";
        #endregion
    }
}
