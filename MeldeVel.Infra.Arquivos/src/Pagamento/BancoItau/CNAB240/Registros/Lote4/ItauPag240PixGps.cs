/*
 * Lays out one 240-column segment N detail line for a GPS payment, read and written by FileHelpers
 * in field declaration order. After the shared 17-column prefix and the tribute identifier come
 * the payment code, the competence period, the contributor identifier, four amounts and the
 * collection date. A free-text block follows, then the trailing name and reference fields. The
 * widths total exactly 240, so the field order and lengths must stay as they are for the columns
 * to line up.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros.Lote4
{
    /// <summary>
    /// Segmento N de GPS do SISPAG CNAB 240 do Itaú.
    /// </summary>
    [FixedLengthRecord]
    public class ItauPag240PixGps
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco = "341";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistro;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "N";
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public int TipoDeMovimento;
        /// <summary>
        /// "01" in columns 18 and 19 marks the GPS variant; the FGTS, GARE and IPVA classes put
        /// "11", "05" and "07" in the same place.
        /// </summary>
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string IdentificacaoDoTributo = "01";
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public string CodigoDePagamento;
        /// <summary>
        /// Six characters in columns 24 to 29, taken as given by the caller; only a shorter value
        /// is changed, by getting leading zeros.
        /// </summary>
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string Competencia;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string IdentificadorDoContribuinte;
        /// <summary>
        /// The four amounts fill columns 44 to 99, 14 columns each, through TwoDecimalsConverter;
        /// they are independent and not reconciled with each other here.
        /// </summary>
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoTributo;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorOutraEntidade;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorAtualizacaoMonetaria;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorArrecadado;
        /// <summary>
        /// A string, not a DateTime, so the caller supplies the eight characters already formatted.
        /// </summary>
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataDaArrecadacao;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        /// <summary>
        /// Fifty left-aligned columns (116 to 165) end before the contributor name, which starts at
        /// column 166 as in the other Itaú variants.
        /// </summary>
        [FieldFixedLength(50)][FieldAlign(AlignMode.Left, ' ')] public string InformacoesComplementares;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string Contribuinte;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NumeroDocAtribuidoPelaEmpresa;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Left, ' ')] public string NumeroaDocAtribuidoPeloBanco;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string Ocorrencias;
    }
}
