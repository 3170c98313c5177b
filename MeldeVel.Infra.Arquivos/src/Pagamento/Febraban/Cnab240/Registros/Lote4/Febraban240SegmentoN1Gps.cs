/*
 * Lays out the GPS variant of segment N as a 240-character FileHelpers record, with fields in
 * declaration order and each padded to its width. The five amounts pass through
 * TwoDecimalsConverter. The first 134 columns (common prefix, document numbers, contributor,
 * payment date and value, receita, contributor identification and tribute code) have the same
 * widths as the other N segments in this namespace. From column 135 the layout is specific to GPS,
 * and the widths sum to 240.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240.Registros.Lote4
{
    /// <summary>
    /// Segmento N do CNAB 240 de pagamentos no padrão FEBRABAN para GPS (tributo sem código de barras): receita,
    /// contribuinte, competência e valores.
    /// </summary>
    [FixedLengthRecord]
    public class Febraban240SegmentoN1Gps
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco;
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int Sequencia;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "N";
        /// <summary>
        /// TipoDeMovimento is a one-column int, so only 0 to 9 fit.
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDeMovimento;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string CodigoDeInstrucaoParaMovimento;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NumeroDocAtribuidoPelaEmpresa;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NumeroaDocAtribuidoPeloBanco;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string Contribuinte;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataDoPagamento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoPagamento;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string CodigoDaReceitaDoTributo;
        /// <summary>
        /// The identification type is 2 columns here, so 1 is written as "01". The contributor
        /// number that follows takes 14 zero-padded columns.
        /// </summary>
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public int TipoDeIdentificacaoDoContribuinte;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string IdentificacaoDoContribuinte;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string CodigoDeIdentificacaoDoTributo;
        /// <summary>
        /// The competence is a 6-column zero-padded string, written exactly as given with no date
        /// formatting.
        /// </summary>
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string MesEAnoDeCompetencia;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorPrevistoDoPagamentoDoInss;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDeOutrasEntidades;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal AtualizacaoMonetaria;
        [FieldFixedLength(45)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string OcorrenciasDeRetorno;
    }
}
