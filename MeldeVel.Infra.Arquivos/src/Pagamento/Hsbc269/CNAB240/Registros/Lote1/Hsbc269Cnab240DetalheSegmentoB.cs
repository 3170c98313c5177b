/*
 * Maps the B segment, the detail line that adds the favoured party's registration number and
 * address, plus the document's due date and value breakdown. It uses the same first 14 columns as
 * the A segment, so the lot and sequence values written to both must match for the same payment.
 * Five amount columns share TwoDecimalsConverter and fill positions 136 to 210.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.Hsbc269.CNAB240.Registros.Lote1
{
    /// <summary>
    /// Segmento B do CNAB 240 de pagamentos do HSBC (269): inscrição e endereço do favorecido.
    /// </summary>
    [FixedLengthRecord]
    public class Hsbc269Cnab240DetalheSegmentoB
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "269";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public string LoteDeServico;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        /// <summary>
        /// The sequence within the lot is a string here but an int in the B Pix segment, so callers
        /// of this class format it themselves.
        /// </summary>
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string NumeroSequencialDoRegistroNoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "B";
        [FieldFixedLength(3)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        /// <summary>
        /// The registration type is at position 18 and the 14-digit number at 19 to 32; a shorter
        /// number is left-padded with zeros.
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoInscricaoDoFavorecido;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string InscricaoDoFavorecido;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string FavorecidoEndereco;
        /// <summary>
        /// The house number uses five zero-filled columns, so "7" becomes "00007".
        /// </summary>
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string FavorecidoNumero;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Left, ' ')] public string FavorecidoComplemento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Left, ' ')] public string FavorecidoBairro;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string FavorecidoCidade;
        /// <summary>
        /// The CEP takes eight columns, 118 to 125, zero-padded on the left; the two-letter UF
        /// follows at 126 to 127.
        /// </summary>
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string FavorecidoCep;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')] public string FavorecidoUf;
        /// <summary>
        /// The due date is plain text, not parsed, in eight columns, 128 to 135.
        /// </summary>
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataVencimento;
        /// <summary>
        /// Document value, rebate, discount, late interest and fine follow in that order, each 15
        /// columns through TwoDecimalsConverter.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoDocumento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoAbatimento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoDesconto;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDaMora;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDaMulta;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Left, ' ')] public string CodigoDocumentoFavorecido;
        /// <summary>
        /// Preset to 0 at position 226, where the A segment keeps its own flag at 230.
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string AvisoAoFavorecido = "0";
        /// <summary>
        /// Six zero-filled columns, 227 to 232, followed by eight blanks that end the line.
        /// </summary>
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string CodigoUg;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Left, ' ')] public string Brancos2;
    }
}
