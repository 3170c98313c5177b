/*
 * Defines a short fixed-width balance line of 34 characters, parsed positionally in declaration
 * order by FileHelpers.
 */
using FileHelpers;

using System;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.PagSeguro.V300.Registros.Pagamento
{
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class PagSeguroV30Saldo
    {
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro;

        [FieldFixedLength(10)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Estabelecimento;

        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "yyyyMMdd")]
        public DateTime DataMovimentacao;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoEvento;

        /// <summary>
        /// Positions 22-34 are kept as raw text, unlike the detail amounts, which pass through
        /// Convert2Decimal.
        /// </summary>
        [FieldFixedLength(13)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Saldo;
    }
}
