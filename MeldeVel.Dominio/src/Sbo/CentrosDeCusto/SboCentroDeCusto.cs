/*
 * Maps each row of the OOCR table through LinqToDB attributes into a cost centre's code, name,
 * dimension number and raw active flag.
 */
#region

using LinqToDB.Mapping;

#endregion

namespace MeldeVel.Dominio.Sbo.CentrosDeCusto
{
    [Table(Name = "OOCR")]
    public class SboCentroDeCusto
    {
        [Column("OcrCode")]
        public string Codigo { get; set; }

        [Column("OcrName")]
        public string Nome { get; set; }

        [Column("DimCode")]
        public int DimensaoId { get; set; }

        [Column("Active")]
        public string Ativo { get; set; }

        /// <summary>
        /// Reads true only for exactly "Y", so null, "N" or any other text counts as inactive.
        /// </summary>
        public bool EhAtivo => Ativo == "Y";
    }
}
