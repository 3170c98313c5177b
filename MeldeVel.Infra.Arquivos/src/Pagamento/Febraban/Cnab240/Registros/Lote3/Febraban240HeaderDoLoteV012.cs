/*
 * Lays out the lot header with layout version "012" as one 240-character FileHelpers record. The
 * fields are taken in declaration order and padded to their widths: numbers with leading zeros,
 * text with trailing spaces. Apart from that default it matches Febraban240HeaderDoLoteV040 column
 * for column, with every field at the same position and width.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240.Registros.Lote3
{
    /// <summary>
    /// Header de lote do CNAB 240 de pagamentos no padrão FEBRABAN: abre cada lote com o tipo de serviço, a forma
    /// de lançamento e os dados da empresa pagadora.
    /// </summary>
    [FixedLengthRecord]
    public class Febraban240HeaderDoLoteV012
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco;
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "1";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string TipoDeOperacao = "C";
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public int TipoDeServico;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public int FormaDePagamento;
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string LayoutDoLote = "012";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDaInscricaoDaEmpresa;
        /// <summary>
        /// The company inscription is 14 columns wide, so an 11-digit number is written with three
        /// leading zeros.
        /// </summary>
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string NumeroDaInscricaoDaEmpresa;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string CodigoDoConvenio;
        /// <summary>
        /// Agencia and Conta are zero-padded strings of 5 and 12 columns. Their check digits are
        /// single left-aligned columns, so a digit left empty is written as a space.
        /// </summary>
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string Agencia;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string DigitoDaAgencia;
        [FieldFixedLength(12)][FieldAlign(AlignMode.Right, '0')] public string Conta;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string DigitoDaConta;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string DigitoAgenciaEConta;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDaEmpresa;
        [FieldFixedLength(40)][FieldAlign(AlignMode.Left, ' ')] public string MensagemAviso1;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string EnderecoDaEmpresa;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string Numero;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Left, ' ')] public string Complemento;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string Cidade;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string Cep;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')] public string Estado;
        /// <summary>
        /// IndicativoDeFormaDePagamento is a 2-column zero-padded string, so "1" is written as
        /// "01".
        /// </summary>
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string IndicativoDeFormaDePagamento;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
        /// <summary>
        /// Ocorrencias fills the last 10 columns, 231 to 240.
        /// </summary>
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Ocorrencias;
    }
}
