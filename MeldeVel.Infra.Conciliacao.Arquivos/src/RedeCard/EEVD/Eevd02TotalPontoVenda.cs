/*
 * Holds a per-branch totals line of an EEVD file; FileHelpers maps its comma-separated columns to
 * these fields in declaration order, so the field order is the column order.
 */
using FileHelpers;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard.EEVD
{
    [DelimitedRecord(",")]
    public class Eevd02TotalPontoVenda
    {
        public string TipoDeRegistro;
        public string NumeroDaFilial;
        public int QuantidadeRv;
        public int QuantidadeCv;
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal TotalBruto;
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal TotalDesconto;
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal TotalLiquido;
        /// <summary>
        /// The three predatado amounts follow the three totals as separate columns and go through
        /// the same Convert2Decimal converter.
        /// </summary>
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorBrutoPredatado;
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorDescontoPredatado;
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorLiquidoPredatado;
    }
}
