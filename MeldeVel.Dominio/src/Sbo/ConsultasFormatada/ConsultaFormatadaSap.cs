/*
 * Maps the CSHS table, where each row ties a form and field item to a query by its numeric id.
 * Name, category, SQL text and the form id list are marked NotColumn, so LinqToDB neither reads
 * nor writes them and callers must set them.
 */
#region

using System.Collections.Generic;
using LinqToDB.Mapping;

#endregion
namespace MeldeVel.Dominio.Sbo.ConsultasFormatada
{
    [Table("CSHS")]
    public  class ConsultaFormatadaSap
    {
       
        [Column("IndexID", IsPrimaryKey = true)]
        public  int Id { get; set; }

        [NotColumn]
        public  string Nome { get; set; }

        [NotColumn]
        public  string Categoria { get; set; }

        [Column("FormID")]
        public  string Formulario { get; set; }

        /// <summary>
        /// Not initialised, so it stays null until a caller assigns a list.
        /// </summary>
        [NotColumn]
        public  List<string> FormularioIds { get; set; }

        [Column("ItemID")]
        public  string NomeDoCampo { get; set; }

        [NotColumn]
        public  string QuerySql { get; set; }
        /// <summary>
        /// Numeric link to a query; the query's own text lives in QuerySql only once a caller
        /// copies it there.
        /// </summary>
        [Column("QueryId")]
        public  int QueryCodigo { get; set; }

        [Column("ColID")]
        public int ColunaId { get; set; }

    }
}
