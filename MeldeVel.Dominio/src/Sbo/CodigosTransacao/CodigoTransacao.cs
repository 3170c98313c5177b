/*
 * Maps the OTRC table of transaction codes to a code and description pair.
 */
#region

using LinqToDB.Mapping;

#endregion

namespace MeldeVel.Dominio.Sbo.CodigosTransacao
{
    [Table(Name = "OTRC")]
    public class CodigoTransacao
    {
        /// <summary>
        /// Marked as primary key, so LinqToDB identifies rows by this code.
        /// </summary>
        [Column("TrnsCode", IsPrimaryKey = true)]
        public string Codigo { get; set; }

        [Column("TrnsCodDsc")]
        public string Descricao { get; set; }
    }
}
