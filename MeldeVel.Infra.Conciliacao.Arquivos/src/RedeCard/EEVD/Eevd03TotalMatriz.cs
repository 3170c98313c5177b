/*
 * Holds the head-office totals line of an EEVD file, with the same ten columns in the same order
 * as Eevd02TotalPontoVenda, each mapped by FileHelpers in field declaration order.
 */
using FileHelpers;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard.EEVD
{
    [DelimitedRecord(",")]
    public class Eevd03TotalMatriz
    {
        public string TipoDeRegistro;
        public string NumeroDaFilial;
        /// <summary>
        /// QuantidadeRv and QuantidadeCv are read as integers, while every amount below goes
        /// through Convert2Decimal.
        /// </summary>
        public int QuantidadeRv;
        public int QuantidadeCv;
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal TotalBruto;
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal TotalDesconto;
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal TotalLiquido;
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorBrutoPredatado;
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorDescontoPredatado;
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorLiquidoPredatado;
    }
}
