/*
 * Describes the segment J line used to pay a bill by barcode, laid out as 240 fixed positions in
 * FileHelpers order. Four money fields (title value, discount plus abatement, addition and amount
 * paid) pass through TwoDecimalsConverter at 15 positions each. Its dates are strings the caller
 * formats to 8 characters. A J-52 line shares segment letter J, so a reader tells the two apart by
 * positions 18–19, which here are the first two characters of the barcode.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros.Lote2
{
    /// <summary>
    /// Segmento J do SISPAG CNAB 240 do Itaú: liquidação de títulos pelo código de barras.
    /// </summary>
    [FixedLengthRecord]
    public class ItauPag240PixSegmentoJ
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "341";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistro;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "J";
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public int TipoDeMovimento;
        /// <summary>
        /// 44 positions, 18–61, left-aligned; a shorter value is space-filled on the right.
        /// </summary>
        [FieldFixedLength(44)][FieldAlign(AlignMode.Left, ' ')] public string CodigoDeBarras;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string NomeDoFavorecido;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataDeVencimento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoTitulo;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoDescontoMaisAbatimento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoAcrescimo;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataDoPagamento;
        /// <summary>
        /// Amount paid at 153–167, followed by 15 zero positions (168–182) before SeuNumero.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoPagamento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')] public string Zeros1;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string SeuNumero;
        [FieldFixedLength(13)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        /// <summary>
        /// Positions 216–230, the same slot the bank document numbers take in segments O and N
        /// here, right before Ocorrencias.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Left, ' ')] public string NossoNumero;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Ocorrencias;
    }
}
