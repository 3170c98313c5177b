/*
 * Maps the lot trailer that closes each batch in the CNAB 240 file onto positional FileHelpers
 * fields. The two decimal columns are written and read through the shared TwoDecimalsConverter and
 * FiveDecimalsConverter, not through FileHelpers' default decimal format.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.Hsbc269.CNAB240.Registros
{
    /// <summary>
    /// Trailer de lote do CNAB 240 de pagamentos do HSBC (269): quantidade de registros e soma dos valores.
    /// </summary>
    [FixedLengthRecord]
    public class Hsbc269Cnab240RegistroTrailerDoLote
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "269";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public string LoteDeServico;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "5";
        [FieldFixedLength(9)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        /// <summary>
        /// An int in six zero-filled columns, 18 to 23, so a count of 12 is written as 000012.
        /// </summary>
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public int QuantidadeDeRegistrosDeLote;
        /// <summary>
        /// The sum of the lot's payment values, 18 columns at 24 to 41. TwoDecimalsConverter
        /// decides its text, and the currency sum at 42 to 59 uses FiveDecimalsConverter.
        /// </summary>
        [FieldFixedLength(18)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal SomatarioDeValores;
        [FieldFixedLength(18)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(FiveDecimalsConverter))] public decimal SomatorioQuantidadeDeMoedas;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string NumeroAvisoDeDebito;
        /// <summary>
        /// 165 blank columns, 66 to 230, keep the 10-column Ocorrencias at 231 to 240.
        /// </summary>
        [FieldFixedLength(165)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Ocorrencias;
    }
}
