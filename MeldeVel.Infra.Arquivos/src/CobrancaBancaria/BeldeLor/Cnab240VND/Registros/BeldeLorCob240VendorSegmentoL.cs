/*
 * Describes one segment L line of the vendor CNAB 240 layout, for FileHelpers to read or write.
 * Fields map to columns in declaration order, so each field starts right after the widths before
 * it, and all widths add up to 240. When written, right-aligned '0' fields are zero-padded on the
 * left and left-aligned ' ' fields are space-padded on the right. DateTime fields use
 * eight-character ddMMyyyy text, and decimal amounts and rates go through the project's
 * converters.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab240VND.Registros
{
    using FileHelpers;

    using MeldeVel.Infra.Arquivos.Conversores;

    using System;

    /// <summary>
    /// Inserting, removing or reordering a field shifts every later column and breaks the
    /// 240-character total.
    /// </summary>
    [FixedLengthRecord]
    public class BeldeLorCob240VendorSegmentoL
    {
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Banco;

        /// <summary>
        /// Positions 4-7. For example, batch "1" is written as "0001".
        /// </summary>
        [FieldFixedLength(4)]
        [FieldAlign(AlignMode.Right, '0')]
        public string LoteDeServico;

        /// <summary>
        /// Position 8 is preset to "3" and position 14 to "L", so a new instance already carries
        /// its record and segment type.
        /// </summary>
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro = "3";

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string SequencialRegistroLote;

        [FieldFixedLength(1)]
        public string Segmento = "L";

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoMovimentoRemessa;

        [FieldFixedLength(15)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroDoDocumento;

        [FieldFixedLength(10)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NumeroDoContrato;

        /// <summary>
        /// Positions 43-50. The ddMMyyyy format puts the two-digit day first, then the month, then
        /// the four-digit year.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataEmissaoTitulo;

        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataFinanciamento;

        /// <summary>
        /// Positions 59-73, formatted by TwoDecimalsConverter. The two rates after it use
        /// FiveDecimalsConverter in eight characters each, at 74-81 and 82-89.
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorNominal;

        [FieldFixedLength(8)]
        [FieldConverter(typeof(FiveDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal TaxaVendedor;

        [FieldFixedLength(8)]
        [FieldConverter(typeof(FiveDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal TaxaComprador;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string MoedaDoVendedor;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string MoedaDoComprador;

        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataPrimeiroVencimento;

        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "ddMMyyyy")]
        public DateTime DataVencimentoFinal;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeVencimento;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string PeriodicidadeDoVencimento;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string QuantidadeDeParcelas;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string FormaDePagamento;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeEqualizacao;    //Campo com 1 caracter por layout - R & S

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string ModalidadeDaEqualizacao; //Campo com 1 caracter por layout - R & S

        /// <summary>
        /// These dates are plain strings rather than DateTime, so the caller supplies already
        /// formatted text. With zero padding, an empty value is written as eight zeros.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DataPrimeiraRepactuacao;

        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DataUltimaRepactuacao;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string PeriodicidadeDaRepactuacao;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoDaMulta;

        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DataDaMulta;

        /// <summary>
        /// Positions 145-159, preceded by its code at 136 and its date at 137-144. The discount
        /// group repeats the same 1+8+15 shape at 160-183.
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorPercentualDaMulta;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoDoDesconto;

        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DataDoDesconto;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorPercentualDoDesconto;

        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NovaDataDeVencimento;

        /// <summary>
        /// Unlike TaxaVendedor and TaxaComprador, which are decimals with a converter, the new
        /// rates are eight-character strings with no conversion.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NovaTaxaDoVendedor;

        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string NovaTaxaDoComprador;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string FormaDePagamentoDoIof;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string PrazoParaDebitoETransferencia;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string CodigoParaProtesto;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DiasParaProtesto;

        /// <summary>
        /// Positions 214-228, followed by the title type at 229-230.
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        [FieldAlign(AlignMode.Right, '0')]
        public decimal ValorDeAbatimento;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string EspecieDoTitulo;

        /// <summary>
        /// Positions 231-240 close the line at exactly 240 characters, and left alignment fills
        /// unset space with blanks.
        /// </summary>
        [FieldFixedLength(10)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string Brancos2;
    }
}
