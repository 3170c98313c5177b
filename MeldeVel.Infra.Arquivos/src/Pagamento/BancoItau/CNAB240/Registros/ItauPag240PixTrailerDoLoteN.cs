/*
 * Defines the type-5 trailer for a batch of segment N tax lines as 240 FileHelpers columns. It
 * holds a record count followed by four totals, each 14 columns wide and passed through
 * TwoDecimalsConverter.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros
{
    /// <summary>
    /// Trailer de lote de tributos (segmento N) do SISPAG CNAB 240 do Itaú: totais de principal, outras
    /// entidades, acréscimos e arrecadação.
    /// </summary>
    [FixedLengthRecord]
    public class ItauPag240PixTrailerDoLoteN
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "341";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "5";
        [FieldFixedLength(9)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        /// <summary>
        /// Six zero-padded digits at columns 18 to 23, so 7 records are written as 000007.
        /// </summary>
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public int TotalDaQuantidadeDeRegistrosDoLote;
        /// <summary>
        /// The four totals sit at columns 24 to 37, 38 to 51, 52 to 65 and 66 to 79. Nothing here
        /// computes them, so the caller must sum the batch lines.
        /// </summary>
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal TotalValorPrincipal;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal TotalOutrasEntidades;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal TotalValorAcrescimo;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal TotalValorArrecadacao;
        /// <summary>
        /// 151 spaces cover columns 80 to 230, keeping Ocorrencias in the final ten columns.
        /// </summary>
        [FieldFixedLength(151)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Ocorrencias;
    }
}
