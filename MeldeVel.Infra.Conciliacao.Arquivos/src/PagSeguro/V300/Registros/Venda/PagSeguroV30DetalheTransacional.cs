/*
 * Maps one detail line of the V3.00 transactional sales file into 54 public fields. FileHelpers
 * fills them in declaration order, each taking the next fixed slice of the line, and the slices
 * add up to 688 characters. Amounts go through Convert2Decimal and the four dates through the
 * yyyyMMdd converter. Every other field stays a string, so codes keep their leading zeros.
 */
using FileHelpers;

using MeldeVel.Infra.Tipos.Extensoes;

using System;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.PagSeguro.V300.Registros.Venda
{
    /// <summary>
    /// AllowVariableLength lets lines shorter or longer than 688 characters through instead of
    /// rejecting them. FieldAlign only sets the padding side and character FileHelpers uses when
    /// writing a field.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class PagSeguroV30DetalheTransacional
    {
        /// <summary>
        /// Zero-based position 0. The offsets below follow from the widths, for example
        /// Estabelecimento 1–10 and DataTransacao 11–18.
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro;

        [FieldFixedLength(10)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Estabelecimento;

        /// <summary>
        /// A value that is not a valid yyyyMMdd date, such as all zeros, makes FileHelpers fail the
        /// line. The same holds for the other three date fields.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "yyyyMMdd")]
        public DateTime DataTransacao;

        /// <summary>
        /// The time stays a six-character string, and nothing here combines it with DataTransacao.
        /// </summary>
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string HoraTransacao;

        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "yyyyMMdd")]
        public DateTime DataVendaAjuste;

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string HoraVendaAjuste;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoEvento;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoTransacao;

        /// <summary>
        /// Keep this slice at positions 43–44 declared. Removing it would shift IdTransacao and
        /// every later field two characters left.
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Filler;

        [FieldFixedLength(32)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string IdTransacao;

        [FieldFixedLength(20)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NrPedido;

        /// <summary>
        /// Takes positions 97–109. Convert2Decimal decides how these 13 characters become the
        /// amount, and it is used for all 16 monetary fields, so changing it changes every one of
        /// them.
        /// </summary>
        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal VendaBruta;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorDaParcela;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Pagamento;

        /// <summary>
        /// Plano, NumeroParcela and Parcelas are two-character strings at 124–129, so comparisons
        /// must use the zero-padded form, such as "01".
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Plano;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroParcela;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Parcelas;

        /// <summary>
        /// Takes positions 130–137. A separate DataPrevistaPagamento comes later at 545–552, so the
        /// two dates are read from different slices.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "yyyyMMdd")]
        public DateTime PrevisaoPagamento;

        /// <summary>
        /// Eleven 13-character amounts follow back to back, covering positions 138–280.
        /// </summary>
        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal TaxaParcelaConprador;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal TarifaBoletoComprador;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorOrioginalTrasacao;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal TaxaParcelaVendedor;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal TaxaIntermediacao;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal TarifaIntermediacao;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal TarifaBoletoVendedor;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal TaxaRepasseAplicacao;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorLiquisoTransacao;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal TaxaAntecipacao;

        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorLiquisoAntecipacao;

        /// <summary>
        /// The status and payment-method codes sit at 281–284 and stay strings for the caller to
        /// interpret.
        /// </summary>
        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string StatusPagamento;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string MeioDePagamento;

        [FieldFixedLength(30)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NomeOperadoraBandeira;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string CanalEntrada;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Leitor;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string MeioCaptura;

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Banco;

        [FieldFixedLength(9)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Agencia;

        [FieldFixedLength(16)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string ContaBancaria;

        [FieldFixedLength(32)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NumeroLogico;

        [FieldFixedLength(14)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NumeroNsu;

        /// <summary>
        /// CartaoBin (398–403) and CartaoHolder (404–407) are strings, so leading zeros in the card
        /// digits survive.
        /// </summary>
        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CartaoBin;

        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CartaoHolder;

        [FieldFixedLength(6)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroAutorizacao;

        /// <summary>
        /// Right-aligned with '0', unlike the neighbouring left-aligned identifiers, so a short
        /// code is zero-padded on the left when written.
        /// </summary>
        [FieldFixedLength(32)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoCvTransacao;

        [FieldFixedLength(32)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NumeroSerieLeitor;

        [FieldFixedLength(35)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string TxId;

        [FieldFixedLength(32)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Tid;

        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "yyyyMMdd")]
        public DateTime DataPrevistaPagamento;

        [FieldFixedLength(32)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string CodigoUr;

        [FieldFixedLength(32)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string ArranjoUr;

        [FieldFixedLength(32)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string CashoutDebitado;

        /// <summary>
        /// The last three amounts sit at 649–687. Their attributes are listed in a different order
        /// from the earlier amounts, which FileHelpers does not depend on.
        /// </summary>
        [FieldFixedLength(13)]
        [FieldConverter(typeof(Convert2Decimal))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal TaxaEmissor;

        [FieldFixedLength(13)]
        [FieldConverter(typeof(Convert2Decimal))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal TaxaAdquirente;

        [FieldFixedLength(13)]
        [FieldConverter(typeof(Convert2Decimal))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal TaxaBandeira;
    }
}
