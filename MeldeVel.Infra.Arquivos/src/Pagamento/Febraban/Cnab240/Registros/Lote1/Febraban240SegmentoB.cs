/*
 * Maps segment B, the line that follows segment A with the payee's registration, address and the
 * document's due date and amounts. The fields take 240 columns in declaration order, with register
 * type "3" and segment "B". Five 15-column decimals go through TwoDecimalsConverter. The sequence
 * number here is a plain field named NumeroSequencialDoRegistro, where segment A uses Sequencia.
 * The lot number and the sequence are kept in step with the A line they complete.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240.Registros.Lote1
{
    /// <summary>
    /// Segmento B do CNAB 240 de pagamentos no padrão FEBRABAN: complemento do segmento A com a inscrição e o
    /// endereço do favorecido.
    /// </summary>
    [FixedLengthRecord]
    public class Febraban240SegmentoB
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco;
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        /// <summary>
        /// Five zero-padded digits. A writer gives each line in the lot its own number, so this one
        /// normally comes right after its segment A's Sequencia.
        /// </summary>
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int NumeroSequencialDoRegistro;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "B";
        [FieldFixedLength(3)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        /// <summary>
        /// Despite its name, this column precedes the payee's 14-digit registration number, which
        /// is zero-padded on the left.
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDaInscricaoDaEmpresa;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string NumerodaInscricaoDoFavorecido;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string EnderecoDoFavorecido;
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public string NumeroDoFavorecido;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Left, ' ')] public string ComplementoDoFavorecido;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Left, ' ')] public string BairroDoFavorecido;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string CidadeDoFavorecido;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string CepDoFavorecido;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Left, ' ')] public string EstadoDoFavorecido;
        /// <summary>
        /// The due date stays as 8 digits of text, with no date parsing by FileHelpers.
        /// </summary>
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataDoVencimento;
        /// <summary>
        /// ValorDoDocumento through ValorDeMulta are five amounts of 15 columns, 75 in all, each
        /// converted by TwoDecimalsConverter.
        /// </summary>
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoDocumento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDeAbatimento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoDesconto;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDeMora;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDeMulta;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Left, ' ')] public string CodigoOuDocumentoDoFavorecido;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string AvisoAoFavorecido = "0";
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string CodigoUgSiape;
        /// <summary>
        /// The ISPB code, 8 zero-padded digits, ends the line at column 240.
        /// </summary>
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string CodigoIspb;
    }
}
