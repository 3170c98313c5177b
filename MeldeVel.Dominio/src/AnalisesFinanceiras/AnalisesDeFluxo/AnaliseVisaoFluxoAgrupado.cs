/*
 * Wide row for a grouped cash-flow analysis: one group label with its grouping type and
 * accumulated total, followed by 31 fixed name and value slots, one per period shown. A row with
 * fewer periods leaves the unused slots at their defaults, a null name and a zero value; for
 * example a twelve-month view fills slots 1 to 12 and leaves 13 to 31 empty.
 */
using MeldeVel.Dominio.AnalisesFinanceiras.Enums;

namespace MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo
{
    /// <summary>
    /// One row of a grouped analysis: the group's name and, for each period (at most 31), its
    /// name and value. The service sets PeriodoN and ValorN by reflection.
    /// </summary>
    public class AnaliseVisaoFluxoAgrupado
    {
        public string Agrupamento { get; set; }
        /// <summary>
        /// Tells which kind of grouping the Agrupamento label belongs to.
        /// </summary>
        public TipoAgrupamentoFluxoFinanceiroEnum TipoAgrupamento { get; set; }
        /// <summary>
        /// Acumulado is set separately from the slots; nothing in this class sums Valor1 to Valor31
        /// into it.
        /// </summary>
        public decimal Acumulado { get; set; }
        /// <summary>
        /// Slot properties are matched by name, PeriodoN and ValorN, so renaming one or breaking
        /// the numbering stops its slot from being filled, without a compile error.
        /// </summary>
        public string Periodo1 { get; set; }
        public decimal Valor1 { get; set; }
        public string Periodo2 { get; set; }
        public decimal Valor2 { get; set; }
        public string Periodo3 { get; set; }
        public decimal Valor3 { get; set; }
        public string Periodo4 { get; set; }
        public decimal Valor4 { get; set; }
        public string Periodo5 { get; set; }
        public decimal Valor5 { get; set; }
        public string Periodo6 { get; set; }
        public decimal Valor6 { get; set; }
        public string Periodo7 { get; set; }
        public decimal Valor7 { get; set; }
        public string Periodo8 { get; set; }
        public decimal Valor8 { get; set; }
        public string Periodo9 { get; set; }
        public decimal Valor9 { get; set; }
        public string Periodo10 { get; set; }
        public decimal Valor10 { get; set; }
        public string Periodo11 { get; set; }
        public decimal Valor11 { get; set; }
        public string Periodo12 { get; set; }
        public decimal Valor12 { get; set; }
        public string Periodo13 { get; set; }
        public decimal Valor13 { get; set; }
        public string Periodo14 { get; set; }
        public decimal Valor14 { get; set; }
        public string Periodo15 { get; set; }
        public decimal Valor15 { get; set; }
        public string Periodo16 { get; set; }
        public decimal Valor16 { get; set; }
        public string Periodo17 { get; set; }
        public decimal Valor17 { get; set; }
        public string Periodo18 { get; set; }
        public decimal Valor18 { get; set; }
        public string Periodo19 { get; set; }
        public decimal Valor19 { get; set; }
        public string Periodo20 { get; set; }
        public decimal Valor20 { get; set; }
        public string Periodo21 { get; set; }
        public decimal Valor21 { get; set; }
        public string Periodo22 { get; set; }
        public decimal Valor22 { get; set; }
        public string Periodo23 { get; set; }
        public decimal Valor23 { get; set; }
        public string Periodo24 { get; set; }
        public decimal Valor24 { get; set; }
        public string Periodo25 { get; set; }
        public decimal Valor25 { get; set; }
        public string Periodo26 { get; set; }
        public decimal Valor26 { get; set; }
        public string Periodo27 { get; set; }
        public decimal Valor27 { get; set; }
        public string Periodo28 { get; set; }
        public decimal Valor28 { get; set; }
        public string Periodo29 { get; set; }
        public decimal Valor29 { get; set; }
        public string Periodo30 { get; set; }
        public decimal Valor30 { get; set; }
        /// <summary>
        /// The last slot; a 32nd period would need both a Periodo32 and a Valor32 property, since
        /// nothing else in this class holds further periods.
        /// </summary>
        public string Periodo31 { get; set; }
        public decimal Valor31 { get; set; }
    }
}
