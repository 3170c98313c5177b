/*
 * Maps the header line that opens a lot in pagamento layout 030 onto 240 fixed columns through
 * FileHelpers, in declaration order. Moving or resizing one field therefore shifts every later
 * column. When written, code and number fields are right-aligned with zeros and text fields are
 * left-aligned with spaces. CodigoDoBanco, TipoDeRegistro, TipoDeOperacao and LayoutDoLote start
 * with the values written by default. Reading replaces them with the file's text.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoAbc.Registros.Lote3
{
    /// <summary>
    /// Header de lote de layout 030 do CNAB 240 de pagamentos do Banco ABC (246).
    /// </summary>
    [FixedLengthRecord]
    public class BancoAbcPag240HeaderDoLoteV030
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "246";
        /// <summary>
        /// Columns 4-7 hold an int of four digits, so the value must stay within 0 to 9999.
        /// </summary>
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "1";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string TipoDeOperacao = "C";
        /// <summary>
        /// Columns 10-11, followed by FormaDePagamento in 12-13. Each is a two-digit int, within 0
        /// to 99.
        /// </summary>
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public int TipoDeServico;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public int FormaDePagamento;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string LayoutDoLote = "030";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDaInscricaoDaEmpresa;
        /// <summary>
        /// Columns 19-32. This is a string, not a number, so leading zeros of the inscription
        /// survive a read.
        /// </summary>
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string NumeroDaInscricaoDaEmpresa;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string Convenio;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string Agencia;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string DigitoAgencia;
        /// <summary>
        /// Columns 59-70 hold the account, zero-padded. The check digits follow in 71 and 72.
        /// </summary>
        [FieldFixedLength(12)][FieldAlign(AlignMode.Right, '0')] public string Conta;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string DigitoConta;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string DigitoAgenciaEConta;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDaEmpresa;
        [FieldFixedLength(40)][FieldAlign(AlignMode.Left, ' ')] public string Mensagem;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string Endereco;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string Numero;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Left, ' ')] public string Complemento;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string Cidade;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string Cep;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')] public string Uf;
        /// <summary>
        /// Columns 223-224 hold the indicativo, kept as zero-padded text.
        /// </summary>
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string IndicativoDeFormaDePagamento;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
        /// <summary>
        /// Columns 231-240 close the 240-column line.
        /// </summary>
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Ocorrencias;
    }
}
