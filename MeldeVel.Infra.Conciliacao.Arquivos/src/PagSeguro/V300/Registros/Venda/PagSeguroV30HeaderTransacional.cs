/*
 * Maps the 56-character header line of the V3.00 transactional file into eleven fields read in
 * declaration order. The establishment is at positions 1–10, the processing date at 11–18, and the
 * period start and end at 19–26 and 27–34. The one-character partial-file indicator comes last, at
 * 55.
 */
using FileHelpers;

using System;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.PagSeguro.V300.Registros.Venda
{
    [FixedLengthRecord(FixedMode.AllowVariableLength)]
    public class PagSeguroV30HeaderTransacional
    {
        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoDeRegistro;

        [FieldFixedLength(10)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Estabelecimento;

        /// <summary>
        /// All three dates use the yyyyMMdd converter, so an invalid date in any of them fails the
        /// whole header line.
        /// </summary>
        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "yyyyMMdd")]
        public DateTime DataProcessamento;

        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "yyyyMMdd")]
        public DateTime PeriodoInicial;

        [FieldFixedLength(8)]
        [FieldConverter(ConverterKind.Date, "yyyyMMdd")]
        public DateTime PeriodoFinal;

        [FieldFixedLength(7)]
        [FieldAlign(AlignMode.Right, '0')]
        public string Sequencia;

        [FieldFixedLength(5)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string NomeOperadora;

        [FieldFixedLength(2)]
        [FieldAlign(AlignMode.Right, '0')]
        public string TipoExtrato;

        /// <summary>
        /// VersaoLayout and RealiseVersao are separate three-character strings at 49–51 and 52–54.
        /// </summary>
        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string VersaoLayout;

        [FieldFixedLength(3)]
        [FieldAlign(AlignMode.Right, '0')]
        public string RealiseVersao;

        [FieldFixedLength(1)]
        [FieldAlign(AlignMode.Left, ' ')]
        public string IndicadorArquivoParcial;
    }
}
