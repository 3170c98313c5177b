/*
 * Maps the lot trailer line of a DDA return. The fields take 3+4+1+9+6+18+18+6+165+10 = 240
 * columns, and the record type defaults to "5". The two totals are decimals that pass through the
 * named converters in MeldeVel.Infra.Arquivos.Conversores, which decide how each number maps to
 * its 18 digits.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.CNAB240.Registros
{
    /// <summary>
    /// Trailer de lote do retorno de DDA  em CNAB 240.
    /// </summary>
    [FixedLengthRecord]
    public class DdaRegistroTrailerLote
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco;
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int LoteDeServico;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "5";
        [FieldFixedLength(9)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        /// <summary>
        /// Six zero-padded digits, so the count can be at most 999999.
        /// </summary>
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public int QuantidadeDeRegistrosDeLote;
        [FieldFixedLength(18)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal SomatarioDeValores;
        /// <summary>
        /// Unlike SomatarioDeValores, this total goes through FiveDecimalsConverter and not
        /// TwoDecimalsConverter.
        /// </summary>
        [FieldFixedLength(18)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(FiveDecimalsConverter))] public decimal SomatorioDeQuantidadeDeMoedas;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string NumeroAvisoDeDebito;
        [FieldFixedLength(165)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Ocorrencias;
    }
}
