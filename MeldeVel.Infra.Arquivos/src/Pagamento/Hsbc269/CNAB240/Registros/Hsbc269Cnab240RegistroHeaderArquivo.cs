/*
 * Maps the file header, the opening 240-character line of the CNAB 240 payment file, onto public
 * fields that FileHelpers reads and writes by position. Declaration order fixes each column, and
 * the widths here add up to exactly 240, so growing, shrinking or moving one field shifts every
 * later column. The constant parts (bank code, lot 0000, record type 0, layout and density) come
 * from initializers; the caller fills the company, account and generation fields.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.Hsbc269.CNAB240.Registros
{
    /// <summary>
    /// Header de arquivo do CNAB 240 de pagamentos do HSBC (269): empresa, convênio, conta, data e hora da
    /// geração e número sequencial do arquivo.
    /// </summary>
    [FixedLengthRecord]
    public class Hsbc269Cnab240RegistroHeaderArquivo
    {
        /// <summary>
        /// Right-aligned with '0', so a shorter value is left-padded with zeros. When a line is
        /// read, the parsed text replaces this initializer, so the preset only matters for records
        /// built in code.
        /// </summary>
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "269";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public string LoteDeServico = "0000";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "0";
        [FieldFixedLength(9)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDeInscricaoDaEmpresa;
        /// <summary>
        /// Fourteen columns, 19 to 32, right-aligned with zeros: an 11-digit value such as
        /// 12345678901 is written as 00012345678901.
        /// </summary>
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string NumeroInscricaooDaEmpresa;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string CodigoDoConvenioNoBanco;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string EmpresaAgenciaNumero;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string EmpresaAgenciaDigito;
        [FieldFixedLength(12)][FieldAlign(AlignMode.Right, '0')] public string EmpresaContaNumero;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string EmpresaContaDigito;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string EmpresaAgenciaContaDigito;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string EmpresaNome;
        /// <summary>
        /// Left-aligned and space-filled: "HSBC" takes positions 103 to 106, and the following 26
        /// columns are spaces.
        /// </summary>
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDoBanco = "HSBC";
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int CodigoDaRemessaOuRetorno;
        /// <summary>
        /// Generation date and time are plain text with no date converter. The caller supplies the
        /// eight and six characters already formatted, and a shorter string is only zero-padded on
        /// the left.
        /// </summary>
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataDeGeracao;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string HoraDaGeracao;
        /// <summary>
        /// Six zero-filled digits, 158 to 163, so a sequence of 42 becomes 000042.
        /// </summary>
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string NumeroSequencialDoArquivo;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string VersaoDoLayout = "089";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string DensidadeDeGravacao = "01600";
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string ReservadoBanco;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string ReservadoEmpresa;
        /// <summary>
        /// The final 29 columns, 212 to 240, complete the fixed record width.
        /// </summary>
        [FieldFixedLength(29)][FieldAlign(AlignMode.Left, ' ')] public string Brancos3;
    }
}
