/*
 * Maps the 400-character detail line of the NT correspondent's Bradesco CNAB400 file onto fields
 * that FileHelpers reads and writes in declaration order. Each field's width sets its columns, as
 * the summaries show, and the widths add up to exactly 400, so changing one width or the field
 * order shifts every later column. Dates stay six-character strings and are not parsed here, while
 * the three money fields pass through TwoDecimalsConverter. Codes and numbers are right-aligned
 * and zero-padded; free text is left-aligned and space-padded.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoBradesco.Cbab400NT.Registros
{
    /// <summary>
    /// A new instance starts with TipoDeRegistro "1", which sets detail lines apart from the
    /// header's "0"; when a line is read, the value comes from column 1 of the file instead. On
    /// writing, a short value is padded to its width. For example, "1310100" in Cep becomes
    /// "01310100", and a 10-character NomeSacado gets 30 trailing spaces to fill columns 80 to 119.
    /// NossoNumeroComDv and CodigoEmpresa take leading zeros in the same way, while ControleEmpresa
    /// and NumeroTitulo keep their text at the left.
    /// </summary>
    [FixedLengthRecord]
    public class BancoBradescoCob400Detalhe1NT
    {
        /// <summary>
        /// 001-001
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "1";

        /// <summary>
        /// 002-003
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string IdentificacaoTipoInscricao;

        /// <summary>
        /// 004-017
        /// </summary>
        [FieldFixedLength(14), FieldAlign(AlignMode.Right, '0')]
        public string NumInscricaoSacado;

        /// <summary>
        /// 018-042
        /// </summary>
        [FieldFixedLength(25), FieldAlign(AlignMode.Left, ' ')]
        public string ControleEmpresa;

        /// <summary>
        /// 043-054
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Right, '0')]
        public string NossoNumeroComDv;

        /// <summary>
        /// 055-060
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataEmissao;

        /// <summary>
        /// 061-066
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataVencimento;

        /// <summary>
        /// 067-079
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorTitulo;

        /// <summary>
        /// 080-119
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string NomeSacado;

        /// <summary>
        /// 120-159
        /// </summary>
        [FieldFixedLength(40), FieldAlign(AlignMode.Left, ' ')]
        public string EnderecoCobranca;

        /// <summary>
        /// 160-167
        /// </summary>
        [FieldFixedLength(8), FieldAlign(AlignMode.Right, '0')]
        public string Cep;

        /// <summary>
        /// 168-182
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Left, ' ')]
        public string CidadeCobranca;

        /// <summary>
        /// 183-184
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')]
        public string EstadoSacado;

        /// <summary>
        /// 185-196
        /// </summary>
        [FieldFixedLength(12), FieldAlign(AlignMode.Left, ' ')]
        public string Bairro;

        /// <summary>
        /// 197-202
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string DataLimite;

        /// <summary>
        /// 203-215
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDesconto;

        /// <summary>
        /// 216-217
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string EspecieTitulo;

        /// <summary>
        /// 218-227
        /// </summary>
        [FieldFixedLength(10), FieldAlign(AlignMode.Left, ' ')]
        public string NumeroTitulo;

        /// <summary>
        /// 228-247
        /// </summary>
        [FieldFixedLength(20), FieldAlign(AlignMode.Right, '0')]
        public string CodigoEmpresa;

        /// <summary>
        /// 248-260
        /// </summary>
        [FieldFixedLength(13), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorAbatimento;

        /// <summary>
        /// 261-394
        /// </summary>
        [FieldFixedLength(134), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        /// <summary>
        /// 395-400
        /// </summary>
        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string SequencialArquivo;
    }
}
