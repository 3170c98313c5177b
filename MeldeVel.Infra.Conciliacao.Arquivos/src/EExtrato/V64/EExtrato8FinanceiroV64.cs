/*
 * Maps one fixed-width financial movement line onto fields filled in declaration order, 93 columns
 * in all. It carries a single amount, the credit at 53-65, and no authorisation or card data; the
 * entry type sits at 43-44. Only the trailing account may be left off.
 */
using FileHelpers;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.EExtrato.V64
{
    /// <summary>
    /// Financial movement record (8). Dates stay yyyyMMdd text, which the reader converts; amounts
    /// carry two implied decimals.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class EExtrato8FinanceiroV64
    {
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

        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DataTransacao;

        [FieldFixedLength(12)]
        [FieldTrim(TrimMode.Both)]
        public string NumeroNsu;

        /// <summary>
        /// Trimmed two-character text, kept as read rather than converted to a number.
        /// </summary>
        [FieldFixedLength(2)]
        [FieldTrim(TrimMode.Both)]
        public string TipoLancamento;

        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DataDeCredito;

        /// <summary>
        /// Columns 53-65; two implied decimals, so 0000000100000 reads as 1000.00.
        /// </summary>
        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorCredito;

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Banco;

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Agencia;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        [FieldOptional]
        public string ContaCorrente;
    }
}
