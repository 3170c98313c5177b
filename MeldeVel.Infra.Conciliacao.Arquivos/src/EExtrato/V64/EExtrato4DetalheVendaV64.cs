/*
 * Maps one fixed-width sale detail line onto fields that FileHelpers fills in declaration order,
 * so each field's width decides where every later field starts. The widths sum to 198 columns,
 * with the instalment number at 98-99 and the instalment count at 100-101. The four amounts are
 * spread over 112-170 and the account sits at 179-198. Only the account is optional, so a line may
 * end at column 178.
 */
using FileHelpers;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.EExtrato.V64
{
    /// <summary>
    /// Sale detail record (4). Dates stay yyyyMMdd text, which the reader converts; amounts carry
    /// two implied decimals.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class EExtrato4DetalheVendaV64
    {
        /// <summary>
        /// Kept untrimmed: the single character at column 1, exactly as read.
        /// </summary>
        [FieldFixedLength(1)]
        public string TipoDeRegistro;

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Operadora;

        [FieldFixedLength(15)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroPv;

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Bandeira;

        [FieldFixedLength(3)]
        [FieldTrim(TrimMode.Both)]
        public string Produto;

        [FieldFixedLength(15)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroLote;

        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DataTransacao;

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string HoraTransacao;

        [FieldFixedLength(12)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroNsu;

        [FieldFixedLength(12)]
        [FieldTrim(TrimMode.Both)]
        public string Autorizacao;

        [FieldFixedLength(19)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroDoCartao;

        /// <summary>
        /// Zero-padded only on write; it is read as text, so an instalment keeps its two-digit form
        /// with the leading zero.
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroDaParcela;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NrParcelas;

        [FieldFixedLength(2)]
        [FieldTrim(TrimMode.Both)]
        public string StatusVenda;

        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DataDeCredito;

        /// <summary>
        /// Columns 112-131, 20 wide; two implied decimals turn 00000000000000150000 into 1500.00.
        /// </summary>
        [FieldFixedLength(20)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal VendaBruta;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal TaxaAdministracao;

        /// <summary>
        /// The instalment amounts come after the sale total and the fee: net at 145-157, then gross
        /// at 158-170.
        /// </summary>
        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorLiquidoParcela;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorBrutoParcela;

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Banco;

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Agencia;

        /// <summary>
        /// May be missing at the end of the line; otherwise it is trimmed on both sides.
        /// </summary>
        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        [FieldOptional]
        public string ContaCorrente;
    }
}
