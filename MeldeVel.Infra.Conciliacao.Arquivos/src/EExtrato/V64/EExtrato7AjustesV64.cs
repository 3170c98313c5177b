/*
 * Maps one fixed-width adjustment line onto fields filled in declaration order, 106 columns in
 * all. The account at 74-93 is required, and the debit value after it at 94-106 is the only
 * optional field. A line that stops before column 94 therefore still reads, while one that ends
 * inside the account does not.
 */
using FileHelpers;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.EExtrato.V64
{
    /// <summary>
    /// Adjustment record (7). Dates stay yyyyMMdd text, which the reader converts; amounts carry
    /// two implied decimals.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class EExtrato7AjustesV64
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

        [FieldFixedLength(12)]
        [FieldTrim(TrimMode.Both)]
        public string Autorizacao;

        /// <summary>
        /// Three characters at 55-57, trimmed and kept as text.
        /// </summary>
        [FieldFixedLength(3)]
        [FieldTrim(TrimMode.Both)]
        public string MotivoAjuste;

        [FieldFixedLength(8)]
        [FieldAlign(AlignMode.Right, '0')]
        public string DataDeCredito;

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Banco;

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Agencia;

        [FieldFixedLength(20)]
        [FieldTrim(TrimMode.Both)]
        public string ContaCorrente;

        /// <summary>
        /// Optional, so a line ending at column 93 still reads; with two implied decimals,
        /// 0000000002500 reads as 25.00.
        /// </summary>
        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        [FieldConverter(typeof(Convert2Decimal))]
        [FieldOptional]
        public decimal ValorDebito;
    }
}
