/*
 * Lays out a 344-column fixed-width line for the FileHelpers engine. Fields are read in
 * declaration order, and each offset is the sum of the earlier widths. No member is hidden and no
 * date is parsed. The three amounts at columns 226-264 are the only converted values.
 */
using FileHelpers;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard.EEFI
{
    /// <summary>
    /// Record 045 of the Rede EEFI file, fixed width. Dates are ddMMyyyy; amounts carry two implied
    /// decimals.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class Eefi045DebitosLiquidados
    {
        /// <summary>
        /// Untrimmed, so the record code is kept exactly as read.
        /// </summary>
        [FieldFixedLength(3)]
        public string TipoDeRegistro;

        [FieldFixedLength(9)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoPvOriginal;

        [FieldFixedLength(9)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoRvOriginal;

        [FieldFixedLength(12)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoNsu;

        [FieldFixedLength(16)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoCartao;

        [FieldFixedLength(6)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroAutorizacao;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string DataDoRvOriginal;

        /// <summary>
        /// DataDaOrdemDeDebito (76-95) comes before Bandeira, while NumeroDaOrDemDeDebito (106-125)
        /// comes after NumeroDoPv, so the two are not adjacent.
        /// </summary>
        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string DataDaOrdemDeDebito;

        [FieldFixedLength(1)]
        [FieldTrim(TrimMode.Both)]
        public string Bandeira;

        [FieldFixedLength(9)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoPv;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDaOrDemDeDebito;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string DataDaLiquidacao;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string MovitoDoAjuste;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string DataDaTransacaoCv;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDaCarta;

        /// <summary>
        /// Columns 206-225, twenty wide here. It is neither trimmed nor converted, so any padding
        /// stays in the text.
        /// </summary>
        [FieldFixedLength(20)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DataDaCarta;

        /// <summary>
        /// Columns 226-238, followed by ValorDaOd (239-251) and ValorLiquidado (252-264). Each is
        /// padded on the left with '0' when written.
        /// </summary>
        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorDaTransacaoOriginal;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorDaOd;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorLiquidado;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NrProcessoChargeback;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string NrProcessoRentencao;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string CodigoMeioDeRentencao;

        /// <summary>
        /// Last field, columns 325-344. Because it is optional, a line that stops before column 325
        /// still reads, leaving it null.
        /// </summary>
        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        [FieldOptional]
        public string MeioDeCompensacao;
    }
}
