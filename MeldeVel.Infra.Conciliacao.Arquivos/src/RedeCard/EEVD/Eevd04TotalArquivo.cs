/*
 * Holds the whole-file totals line of an EEVD file: the same ten columns as the branch and
 * head-office totals, plus a final record count, mapped by FileHelpers in field order.
 */
using FileHelpers;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard.EEVD
{
    [DelimitedRecord(",")]
    public class Eevd04TotalArquivo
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
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorBrutoPredatado;
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorDescontoPredatado;
        [FieldConverter(typeof(Convert2Decimal))]
        public decimal ValorLiquidoPredatado;
        /// <summary>
        /// This last column is read as an integer and is the only field these totals records have
        /// beyond the shared ten.
        /// </summary>
        public int TotalRegistroArquivo;
    }
}
