/*
 * Maps one V8 sale line onto FileHelpers fields cut by fixed width in declared order, each offset
 * being the sum of the widths above it, for 400 characters in all. The two dates are parsed as
 * DateTime with ddMMyyyy, NumeroParcelas as int, and the four amounts through Convert2Decimal,
 * while HoraTransacao and ValorComissaoVenda stay as text. No field here is marked FieldOptional,
 * the last one included.
 */
using System;

using FileHelpers;

using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.GetNet.V8
{
    /// <summary>
    /// Laid out as the V10.1 record (GetNet2ComprovanteVendaV101), whose offsets match the ones
    /// this version's
    /// reader checks; AllowVariableLength accepts the shorter lines of this version.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class GetNet2ComprovanteVendaV8
    {
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro;
        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NumeroDaFilial;
        [FieldFixedLength(9)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroRv;
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroNsu;
        /// <summary>
        /// Offsets 37 to 44; the exact ddMMyyyy pattern means a zero-filled date fails conversion
        /// of the line, while HoraTransacao beside it stays as six raw characters.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataTransacao;
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string HoraTransacao;
        /// <summary>
        /// Offsets 51 to 69; this field is left-aligned with spaces, whereas the adjustment
        /// record's NumeroDoCartao is right-aligned with zeros.
        /// </summary>
        [FieldFixedLength(19)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NumeroCartao;
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorTransacao;
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorSaque;
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorTaxaEmbarque;
        /// <summary>
        /// Parsed as int, so "03" becomes 3, while NumeroDaParcela right after it stays text.
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public int NumeroParcelas;
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroDaParcela;
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorDaParcela;
        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataDoPagamento;
        [FieldFixedLength(10)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroAutorizacao;
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string FormaDeCaptura;
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string StatusTransacao;
        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NumeroPv;
        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NumeroTerminal;
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Left, '0')]
        public string Moeda;
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string OrigemEmissaoCartao;
        /// <summary>
        /// Offset 171; the sign is kept apart from ValorTransacao at offsets 70 to 81.
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string SinalTransacao;
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Bandeira;
        /// <summary>
        /// Offsets 175 to 186, kept as text, although the adjustment record converts its commission
        /// amount to decimal.
        /// </summary>
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string ValorComissaoVenda;
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string IndicadorProximoProduto;
        /// <summary>
        /// Offsets 189 to 306. A second indicator and content pair follows at 307 to 308 and 309 to
        /// 358.
        /// </summary>
        [FieldFixedLength(118)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string ConteudoDinamico;
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string IndicadorProximoProduto2;
        [FieldFixedLength(50)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string ConteudoDinamico2;
        /// <summary>
        /// Offsets 359 to 399, the end of the 400-character line.
        /// </summary>
        [FieldFixedLength(41)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string UsoGetNet;
    }
}
