/*
 * Maps the OQCN table of query categories to a numeric key and a name.
 */
#region

using LinqToDB.Mapping;

#endregion
namespace MeldeVel.Dominio.Sbo.ConsultasFormatada
{
    [Table("OQCN")]
    public  class ConsultaFormatadaCategoriaSap
    {
      
        /// <summary>
        /// Primary key used to identify each category row.
        /// </summary>
        [Column("CategoryId", IsPrimaryKey = true)]
        public int Codigo { get; set; }

        [Column("CatName")]
        public string Nome { get; set; }

    }
}
