/*
 * Maps one fixed-width cash-out line of the PagSeguro V3.00 payment file onto fields through
 * FileHelpers attributes. Fields are read left to right in declaration order, and their widths add
 * up to 193 characters.
 */
using FileHelpers;
using MeldeVel.Infra.Tipos.Extensoes;
using System;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.PagSeguro.V300.Registros.Pagamento
{
    /// <summary>
    /// AllowVariableLength lets FileHelpers accept lines whose length differs from the summed field
    /// widths instead of rejecting them.
    /// </summary>
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class PagSeguroV30Cashout
    {
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro;

        [FieldFixedLength(10), FieldAlign(AlignMode.Right, '0')]
        public string Estabelecimento;

        /// <summary>
        /// Parsed with the yyyyMMdd pattern, so these eight characters must form a valid date or
        /// the line fails to parse.
        /// </summary>
        [FieldFixedLength(8), FieldConverter(ConverterKind.Date, "yyyyMMdd")]
        public DateTime DataCashout;

        [FieldFixedLength(32), FieldAlign(AlignMode.Left, ' ')]
        public string CodigoUr;

        [FieldFixedLength(32), FieldAlign(AlignMode.Left, ' ')]
        public string CodigoCashout;

        [FieldFixedLength(32), FieldAlign(AlignMode.Left, ' ')]
        public string ArranjoPagamento;

        /// <summary>
        /// Zero-padded on the left and turned into a decimal by Convert2Decimal.
        /// </summary>
        [FieldFixedLength(15), FieldAlign(AlignMode.Right, '0'), FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorCashout;

        [FieldFixedLength(32), FieldAlign(AlignMode.Left, ' ')]
        public string TipoCashout;

        [FieldFixedLength(6), FieldAlign(AlignMode.Right, '0')]
        public string CodigoBanco;

        [FieldFixedLength(9), FieldAlign(AlignMode.Left, ' ')]
        public string BancoAgencia;

        [FieldFixedLength(16), FieldAlign(AlignMode.Left, ' ')]
        public string ContaBanco;
    }
}
