/*
 * Maps the file trailer, the closing 240-character line of the CNAB 240 file, onto positional
 * FileHelpers fields. Only the three counters are set by the caller, and the 205 blank columns at
 * the end bring the width to 240.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.Hsbc269.CNAB240.Registros
{
    /// <summary>
    /// Trailer de arquivo do CNAB 240 de pagamentos do HSBC (269): quantidades de lotes e de registros.
    /// </summary>
    [FixedLengthRecord]
    public class Hsbc269Cnab240RegistroTrailerDoArquivo
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "269";
        /// <summary>
        /// The constant lot number 9999 and record type 9 mark this line as the file trailer.
        /// </summary>
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public string LoteDeServico = "9999";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "9";
        [FieldFixedLength(9)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        /// <summary>
        /// The counts are strings, so the caller formats them; zero padding turns 3 into 000003.
        /// </summary>
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string QuantidadeLotesDoArquivo;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string QuantidadeRegistrosDoArquivo;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string QuantidadeDeContas;
        [FieldFixedLength(205)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
    }
}
