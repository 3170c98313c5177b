/*
 * Maps stored queries from the OUQR table, each with a key, category number, name and SQL text.
 */
#region

using LinqToDB.Mapping;
#endregion
namespace MeldeVel.Dominio.Sbo.ConsultasFormatada
{
    [Table("OUQR")]
    public  class ConsultaFormatadaQuerySap
    {
       
       [Column("IntrnalKey", IsPrimaryKey = true)]
        public int Codigo { get; set; }

        [Column("QCategory")]
        public int CategoriaCodigo { get; set; }

        [Column("QName")]
        public string Nome { get; set; }

        /// <summary>
        /// Holds the SQL as text only; nothing in this class runs it.
        /// </summary>
        [Column("QString")]
        public string QuerySql { get; set; }
    }
}
