/*
 * Describes one segment M line of the vendor CNAB 240 layout for FileHelpers, with fields in
 * declaration order and widths summing to 240. No field has FieldAlign, so FileHelpers' default
 * alignment applies. Most values, including dates and rates, are held as raw strings, and only the
 * seven amounts go through TwoDecimalsConverter.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab240VND.Registros
{
    using FileHelpers;

    using MeldeVel.Infra.Arquivos.Conversores;

    [FixedLengthRecord]
    public class BeldeLorCob240VendorSegmentoM
    {
        [FieldFixedLength(3)]
        public string Banco;

        [FieldFixedLength(4)]
        public string LoteDeServico;

        [FieldFixedLength(1)]
        public string TipoDeRegistro = "3";

        [FieldFixedLength(5)]
        public string SequencialRegistroLote;

        [FieldFixedLength(1)]
        public string Segmento = "M";

        /// <summary>
        /// Positions 15-16, followed by a three-character reason at 17-19. Unlike segment L, there
        /// is no blank column after the segment letter.
        /// </summary>
        [FieldFixedLength(2)]
        public string CodigoMovimentoRetorno;

        [FieldFixedLength(3)]
        public string MotivoOcorrencia;

        [FieldFixedLength(10)]
        public string NumeroDoContrato;

        [FieldFixedLength(15)]
        public string NumeroDoDocumento;

        [FieldFixedLength(1)]
        public string FormaDePagamento;

        [FieldFixedLength(2)]
        public string QuantidadeDeParcelas;

        [FieldFixedLength(2)]
        public string NumeroDaParcela;

        /// <summary>
        /// Dates and rates here are eight-character strings, so no date or number conversion is
        /// applied to them when reading or writing.
        /// </summary>
        [FieldFixedLength(8)]
        public string DataPrimeiroVencimento;

        [FieldFixedLength(8)]
        public string DataVencimentoUltimaParcela;

        [FieldFixedLength(8)]
        public string TaxaDoVendedor;

        [FieldFixedLength(8)]
        public string TaxaDoComprador;

        [FieldFixedLength(2)]
        public string MoedaDoVendedor;

        [FieldFixedLength(2)]
        public string MoedaDoComprador;

        [FieldFixedLength(8)]
        public string TaxaAnualDoVendedor;

        [FieldFixedLength(8)]
        public string TaxaAnualDoComprador;

        [FieldFixedLength(1)]
        public string TipoDeEqualizacao;

        [FieldFixedLength(1)]
        public string ModalidadeDaEqualizacao;

        [FieldFixedLength(1)]
        public string TipoDeLancamentoDaEqualizacao;

        [FieldFixedLength(1)]
        public string FormaDePagamentoDoIof;

        /// <summary>
        /// Seven 15-character amounts run back to back from position 106 to 210, ending with
        /// ValorLiquido at 196-210.
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorNominal;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorFinanciado;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorDaEqualizacao;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorDoIof;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorDeResgate;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorDaTarifaBancaria;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorLiquido;

        /// <summary>
        /// Positions 211-235, then the title type at 236-237 and three blanks at 238-240.
        /// </summary>
        [FieldFixedLength(25)]
        public string UsoEmpresaBeneficiario;

        [FieldFixedLength(2)]
        public string EspecieDoTitulo;

        [FieldFixedLength(3)]
        public string Brancos;
    }
}
