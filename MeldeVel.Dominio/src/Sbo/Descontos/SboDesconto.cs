using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Sbo.Descontos
{
    /// <summary>
    /// A line of a SAP cash discount (CDC1): the percentage granted up to a number of days.
    /// </summary>
    [Table("CDC1")]
    public class SboDesconto
    {
        [Column("CdcCode")]
        public string Codigo { get; set; }

        [Column("NumOfDays")]
        public int NumeroDias { get; set; }

        [Column("Discount")]
        public decimal Percentual { get; set; }
    }
}
