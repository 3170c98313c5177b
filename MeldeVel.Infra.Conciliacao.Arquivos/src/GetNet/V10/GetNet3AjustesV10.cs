/*
 * Maps one adjustment line of the V10 statement onto fields that FileHelpers cuts by the widths
 * below, in declaration order. Each field starts at the sum of the widths above it, so the record
 * spans 532 characters when its last field is present. Four dates are parsed as ddMMyyyy and the
 * two amounts go through Convert2Decimal. The original transaction date and all other fields stay
 * as text. UsoGetNet is optional, so a line may stop at offset 286.
 */
using System;

using FileHelpers;

using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.GetNet.V10
{
    /// <summary>
    /// Laid out as the V10.1 record (GetNet3AjustesV101), whose offsets match the ones this
    /// version's
    /// reader checks; AllowVariableLength accepts the shorter lines of this version.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class GetNet3AjustesV10
    {
        /// <summary>
        /// Offset 0: the one-character record type.
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro;
        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NumeroDaFilial;
        [FieldFixedLength(9)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroRv;
        /// <summary>
        /// Offsets 25-32; DataPagamento follows at 33-40, and both are parsed as ddMMyyyy.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataRv;
        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataPagamento;
        /// <summary>
        /// Offsets 41-60. The twenty characters stay as text, so their leading zeros survive.
        /// </summary>
        [FieldFixedLength(20)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroDocAjuste;
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;
        /// <summary>
        /// Offset 62. ValorAjuste at 63-74 is converted on its own, so this sign is not applied to
        /// the amount here.
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string SinalAjuste;
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorAjuste;
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string MotivoAjuste;
        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataDaCarta;
        [FieldFixedLength(19)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroDoCartao;
        [FieldFixedLength(9)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroRvOriginal;
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroNsu;
        /// <summary>
        /// Offsets 125-132. Unlike DataPagamentoOriginal at 143-150, this is kept as raw text with
        /// no date conversion.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DataTrnasacaoOriginal;
        /// <summary>
        /// Offsets 133-134: two characters, the width of the AC, PF and RA status codes that
        /// TabelasDaGetNet lists.
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string StatusPagamento;
        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroTerminal;
        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataPagamentoOriginal;
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Left, '0')]
        public string Moeda;
        /// <summary>
        /// Offsets 154-165, converted like ValorAjuste. The sale receipt record, by contrast, keeps
        /// its commission field as text.
        /// </summary>
        [FieldFixedLength(12)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorComissaoVenca;
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string IdentificadorProximoProduto;
        [FieldFixedLength(118)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string ConteudoDinamico;
        /// <summary>
        /// Offsets 286-531. FieldOptional lets a line end before this field without failing the
        /// read.
        /// </summary>
        [FieldFixedLength(246)]
        [FieldAlign(AlignMode.Left, ' ')]
        [FieldOptional()]
        public string UsoGetNet;
    }
}
