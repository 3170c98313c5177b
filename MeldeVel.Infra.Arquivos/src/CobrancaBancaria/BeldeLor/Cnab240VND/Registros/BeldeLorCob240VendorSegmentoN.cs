/*
 * Describes one segment N line of the vendor CNAB 240 layout for FileHelpers. Fields map to
 * columns in declaration order, and their widths add up to 240. Only ValorNoVencimento and
 * ValorPago go through TwoDecimalsConverter; every other field, including the remaining
 * 15-character amounts, stays as raw text.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab240VND.Registros
{
    using FileHelpers;

    using MeldeVel.Infra.Arquivos.Conversores;

    [FixedLengthRecord]
    public class BeldeLorCob240VendorSegmentoN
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
        public string Segmento = "N";

        [FieldFixedLength(2)]
        public string CodigoMovimentoRetorno;

        [FieldFixedLength(3)]
        public string MotivoOcorrencia;

        /// <summary>
        /// Positions 20-34. The settlement date follows at 35-42 and ValorPago at 43-57.
        /// </summary>
        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorNoVencimento;

        [FieldFixedLength(8)]
        public string DataDaBaixaOuLiquidacao;

        [FieldFixedLength(15)]
        [FieldConverter(typeof(TwoDecimalsConverter))]
        public decimal ValorPago;

        /// <summary>
        /// Five 15-character amounts, from position 58 to 132, are declared as strings, so no
        /// decimal conversion is applied to them in this record.
        /// </summary>
        [FieldFixedLength(15)]
        public string ValorDeJurosDeMora;

        [FieldFixedLength(15)]
        public string ValorDoIofSobreAtraso;

        [FieldFixedLength(15)]
        public string ValorDaMulta;

        [FieldFixedLength(15)]
        public string ValorDoDesconto;

        [FieldFixedLength(15)]
        public string ValorDaEqualizacao;

        /// <summary>
        /// The single-character contract and installment statuses sit at 133 and 134.
        /// </summary>
        [FieldFixedLength(1)]
        public string SituacaoDoContrato;

        [FieldFixedLength(1)]
        public string SituacaoDaParcela;

        [FieldFixedLength(8)]
        public string NovaDataDeVencimento;

        [FieldFixedLength(8)]
        public string NovaTaxaDoVendedor;

        [FieldFixedLength(8)]
        public string NovaTaxaDoComprador;

        [FieldFixedLength(1)]
        public string CodigoDoDesconto;

        [FieldFixedLength(8)]
        public string DataDoDesconto;

        [FieldFixedLength(15)]
        public string ValorPercentualDoDesconto;

        [FieldFixedLength(1)]
        public string CodigoParaProtesto;

        [FieldFixedLength(2)]
        public string DiasParaProtesto;

        [FieldFixedLength(15)]
        public string ValorDeAbatimento;

        [FieldFixedLength(15)]
        public string ValorConcentrado;

        [FieldFixedLength(8)]
        public string PercentualDeConcentracao;

        [FieldFixedLength(15)]
        public string DescricaoDosEncargosDoComprador;

        /// <summary>
        /// Positions 239-240 end the line at 240 characters.
        /// </summary>
        [FieldFixedLength(2)]
        public string Brancos;
    }
}
