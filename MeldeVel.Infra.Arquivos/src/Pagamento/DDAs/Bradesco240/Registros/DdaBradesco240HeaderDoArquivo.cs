/*
 * Maps the 240-column file header of the Bradesco DDA return file for FileHelpers, which reads
 * fields in declaration order, so each field's width fixes where the next one starts. The widths
 * add up to exactly 240. The reader takes only DataDeGeracao and HoraDaGeracao from this record.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.Bradesco240.Registros
{
    [FixedLengthRecord()]
    public class DdaBradesco240HeaderDoArquivo
    {
        /// <summary>
        /// Columns 1 to 3, together with the lot and record type after them, form the eight
        /// characters the reader compares against "23700000".
        /// </summary>
        [FieldFixedLength(03)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoDoBanco;

        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoDoLote;

        [CampoObrigatorio]
        [FieldFixedLength(1)]
        public string TipoDeRegistro = "0";

        [FieldFixedLength(9)]
        [FieldAlign(AlignMode.Right, ' ')]
        public string Brancos1;

        /// <summary>
        /// Declared as int with width 1, so column 18 must hold a digit for the line to parse.
        /// </summary>
        [CampoObrigatorio]
        [FieldFixedLength(1)]
        public int TipoDaInscricaoDaEmpresa;

        [FieldFixedLength(14)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroDaInscricaoDaEmpresa;

        [FieldFixedLength(20)]
        [FieldAlign(AlignMode.Right, ' ')]
        public string CodigoConvenioNoBanco;

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Agencia;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, ' ')]
        public string DigitoAgencia;

        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Right, '0')]
        public string ContaCorrente;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, ' ')]
        public string DigitoContaCorrente;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Dac;

        [FieldFixedLength(30)]
        public string NomeDaEmpresa;

        [FieldFixedLength(30)]
        public string NomeDoBanco;

        [FieldFixedLength(10)]
        [FieldAlign(AlignMode.Right, ' ')]
        public string Brancos2;

        /// <summary>
        /// Column 143, the remittance/return code; it defaults to the return file type.
        /// </summary>
        [FieldFixedLength(1)]
        public int CodigoDoRetorno = System.Convert.ToInt32(MeldeVel.Infra.Arquivos.Arquivos.EnumTipoDeArquivo.Retorno);

        /// <summary>
        /// Columns 144 to 151 and 152 to 157. They are kept as strings and parsed as ddMMyyyy and
        /// HHmmss only when the reader builds the file date.
        /// </summary>
        [FieldFixedLength(8)]
        public string DataDeGeracao;

        [FieldFixedLength(6)]
        public string HoraDaGeracao;

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroSequencialArquivo;

        /// <summary>
        /// Columns 164 to 166 are parsed as an int, so they must be numeric.
        /// </summary>
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public int LayoutArquivo;

        /// <summary>
        /// Pads the record out to column 240.
        /// </summary>
        [FieldFixedLength(74)]
        [FieldAlign(AlignMode.Right, ' ')]
        public string Brancos3;
    }
}
