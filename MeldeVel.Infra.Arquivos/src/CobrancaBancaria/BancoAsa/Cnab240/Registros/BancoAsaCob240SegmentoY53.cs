/*
 * Maps the Y line that sets maximum and minimum values to be paid, each given both as an amount
 * and as a percentage, into 240 fixed columns in field order. After the shared 19-column prefix
 * come 2 + 2 + 1 columns of payment and value type codes, 15 + 15 for the maximum pair, 1 for the
 * minimum type and 15 + 15 for the minimum pair, then a 155-column space filler.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoAsa.Cnab240.Registros
{
    /// <summary>
    /// Registro detalhe cobrança com valores a serem pagos
    /// </summary>
    [FixedLengthRecord()]
    public class BancoAsaCob240SegmentoY53
    {
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')] public string TipoDeRegistro = "3";


        [FieldFixedLength(3), FieldAlign(AlignMode.Right, '0')]
        public string Banco;


        [FieldFixedLength(4), FieldAlign(AlignMode.Right, '0')]
        public string LoteDeServico;


        [FieldFixedLength(1)] public string Segmento = "Y";


        [FieldFixedLength(5), FieldAlign(AlignMode.Right, '0')]
        public string SequencialRegistroLote;


        [FieldFixedLength(1), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos;


        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoMovimentoRemessa;


        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public string CodigoRegistroOpcional;


        /// <summary>
        /// Valores possíveis para esse campo = 99 (Outros)
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Left, ' ')]
        public string TipoDePagamento;


        /// <summary>
        /// Declared decimal but given no FieldConverter, so the FileHelpers default decimal
        /// conversion applies to these 2 columns rather than the converters used by the value
        /// fields.
        /// </summary>
        [FieldFixedLength(2), FieldAlign(AlignMode.Right, '0')]
        public decimal QuantidadePagamento;


        /// <summary>
        /// Valores possíveis para esse campo = 5 (Livre)
        /// </summary>
        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeValor;


        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorMaximo;


        /// <summary>
        /// Percentages use FiveDecimalsConverter while the amounts beside them use
        /// TwoDecimalsConverter, so the same 15 columns encode the two kinds of value differently.
        /// </summary>
        [FieldFixedLength(15), FieldConverter(typeof(FiveDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorMaximoPercentual;


        [FieldFixedLength(1), FieldAlign(AlignMode.Right, '0')]
        public string TipoDeValorMinimo;


        [FieldFixedLength(15), FieldConverter(typeof(TwoDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorMinimo;


        [FieldFixedLength(15), FieldConverter(typeof(FiveDecimalsConverter)), FieldAlign(AlignMode.Right, '0')]
        public decimal ValorMinimoPercentual;


        [FieldFixedLength(155), FieldAlign(AlignMode.Left, ' ')]
        public string Brancos2;
    }
}
