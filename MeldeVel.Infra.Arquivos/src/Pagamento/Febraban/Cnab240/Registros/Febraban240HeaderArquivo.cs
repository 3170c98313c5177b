/*
 * Maps the first line of a FEBRABAN CNAB 240 payment file, the file header, to a FileHelpers
 * fixed-length record. The fields are read and written in declaration order and take exactly 240
 * columns. The layout matches DdaRegistroHeaderArquivo column for column. The differences are some
 * field names and types: the remessa/retorno code and the sequence number are text here where the
 * DDA header uses ints.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240.Registros
{
    /// <summary>
    /// Header de arquivo do CNAB 240 de pagamentos no padrão FEBRABAN: a primeira linha do arquivo, com a empresa,
    /// a conta e a data e hora da geração. Cada campo ocupa a sua posição fixa nas 240 colunas.
    /// </summary>
    [FixedLengthRecord]
    public class Febraban240HeaderArquivo
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco;
        /// <summary>
        /// Lot zero and record type "0" are the defaults a new header writes.
        /// </summary>
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int LoteDeServico = 0;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "0";
        [FieldFixedLength(9)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDaInscricaoDaEmpresa;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string NumeroDaInscricaoDaEmpresa;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string CodigoDoConvenio;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string Agencia;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string DigitoDaAgencia;
        [FieldFixedLength(12)][FieldAlign(AlignMode.Right, '0')] public string Conta;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string DigitoDaConta;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string DacAgenciaConta;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDaEmpresa;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDoBanco;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
        /// <summary>
        /// Kept as text, so a non-digit character is read as is rather than failing an int
        /// conversion.
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoArquivoRemessaRetorno;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataDeGeracao;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string HoraDaGeracao;
        /// <summary>
        /// Six columns of zero-padded text, so a number is converted to a string before it is
        /// assigned.
        /// </summary>
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string SequenciaNsa;
        /// <summary>
        /// The version and density defaults go out unless set, and a parsed file overwrites them
        /// with its own values.
        /// </summary>
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string VersaoDoLayoutDoArquivo = "089";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string DesidadeDoArquivo = "01600";
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string ReservadoBanco;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string ReservadoEmpresa;
        [FieldFixedLength(19)][FieldAlign(AlignMode.Left, ' ')] public string Brancos3;
        /// <summary>
        /// The last 10 columns close the line at 240.
        /// </summary>
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string CodigoOcorrencia;
    }
}
