/*
 * Lays out the GARE-SP variant of segment N as a 240-character FileHelpers record, with fields in
 * declaration order, numbers zero-padded and text space-padded. The first 134 columns share the
 * widths of the other N segments. After them come the due date, state inscription, active debt,
 * reference period and installment, then three amounts through TwoDecimalsConverter. The widths
 * reach 240 only because juros and multa take 14 columns each and the filler takes just one.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240.Registros.Lote4
{
    /// <summary>
    /// Segmento N do CNAB 240 de pagamentos no padrão FEBRABAN para GARE-SP (ICMS): receita, contribuinte,
    /// inscrição estadual e valores.
    /// </summary>
    [FixedLengthRecord]
    public class Febraban240SegmentoN4GareSp
    {
        [FieldFixedLength(3)][FieldAlign(AlignMode.Right, '0')] public string CodigoDoBanco;
        [FieldFixedLength(4)][FieldAlign(AlignMode.Right, '0')] public int CodigoDoLote;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";
        [FieldFixedLength(5)][FieldAlign(AlignMode.Right, '0')] public int Sequencia;
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Segmento = "N";
        [FieldFixedLength(1)][FieldAlign(AlignMode.Right, '0')] public int TipoDeMovimento;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string CodigoDeInstrucaoParaMovimento;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NumeroDocAtribuidoPelaEmpresa;
        [FieldFixedLength(20)][FieldAlign(AlignMode.Left, ' ')] public string NumeroaDocAtribuidoPeloBanco;
        [FieldFixedLength(30)][FieldAlign(AlignMode.Left, ' ')] public string Contribuinte;
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string DataDoPagamento;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDoPagamento;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string CodigoDaReceitaDoTributo;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public int TipoDeIdentificacaoDoContribuinte;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')] public string IdentificacaoDoContribuinte;
        [FieldFixedLength(2)][FieldAlign(AlignMode.Right, '0')] public string CodigoDeIdentificacaoDoTributo;
        /// <summary>
        /// Vencimento is an 8-column zero-padded string in columns 135 to 142.
        /// </summary>
        [FieldFixedLength(8)][FieldAlign(AlignMode.Right, '0')] public string Vencimento;
        /// <summary>
        /// The state inscription (12 columns), active debt (13) and installment (13) are all
        /// strings, so their text is written as given with leading zeros.
        /// </summary>
        [FieldFixedLength(12)][FieldAlign(AlignMode.Right, '0')] public string InscricaoEstadual;
        [FieldFixedLength(13)][FieldAlign(AlignMode.Right, '0')] public string DividaAtiva;
        [FieldFixedLength(6)][FieldAlign(AlignMode.Right, '0')] public string PeriodoDeReferencia;
        [FieldFixedLength(13)][FieldAlign(AlignMode.Right, '0')] public string NumeroDaParcela;
        [FieldFixedLength(15)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDaReceita;
        /// <summary>
        /// Juros and multa are 14 columns, one fewer than ValorDaReceita and the amounts in the
        /// other N segments. Widening either one needs a column taken from the 1-column filler
        /// below to keep the record at 240.
        /// </summary>
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDosJurosEncargos;
        [FieldFixedLength(14)][FieldAlign(AlignMode.Right, '0')][FieldConverter(typeof(TwoDecimalsConverter))] public decimal ValorDaMulta;
        /// <summary>
        /// This single filler column (230) keeps OcorrenciasDeRetorno at columns 231 to 240.
        /// </summary>
        [FieldFixedLength(1)][FieldAlign(AlignMode.Left, ' ')] public string Brancos1;
        [FieldFixedLength(10)][FieldAlign(AlignMode.Left, ' ')] public string OcorrenciasDeRetorno;
    }
}
