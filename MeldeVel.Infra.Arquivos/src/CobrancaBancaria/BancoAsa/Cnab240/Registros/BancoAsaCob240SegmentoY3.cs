/*
 * Describes the Y line that carries an e-mail and a mobile phone, mapped by FileHelpers into 240
 * fixed columns in field order: the shared 19-column prefix, 50 for Email, 2 for DddCelular, 9 for
 * NumeroCelular and a 160-column space filler.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoAsa.Cnab240.Registros
{
    [FixedLengthRecord()]
    public class BancoAsaCob240SegmentoY3
    {
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "3";


        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Banco;


        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')]
        public string LoteDeServico;


        [FieldFixedLength(1)]
        public string Segmento = "Y";


        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string SequencialRegistroLote;


        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;


        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoMovimentoRemessa;


        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoRegistroOpcional;


        [FieldFixedLength(50), FieldAlign(AlignMode.Left, ' ')]
        public string Email;


        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string DddCelular;


        /// <summary>
        /// Left-aligned with spaces rather than zeros, so a short number is padded on the right
        /// instead of gaining leading zeros.
        /// </summary>
        [FieldFixedLength(9), FieldAlign(AlignMode.Left, ' ')]
        public string NumeroCelular;


        [FieldFixedLength(160), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos2;
    }
}
