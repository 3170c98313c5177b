/*
 * Maps employee rows from the OHEM table and builds a display name from the three name columns.
 */
#region

using LinqToDB.Mapping;

#endregion

namespace MeldeVel.Dominio.Sbo.Colaboradores
{
    [Table(Name = "OHEM")]
    public class Colaborador
    {
        [Column("empID")]
        public int Codigo { get; set; }

        [Column("firstName")]
        public string PrimeiroNome { get; set; }

        [Column("middleName")]
        public string MeioDoNome { get; set; }

        [Column("lastName")]
        public string Sobrenome { get; set; }

        [NotColumn]
        public string NomeCompleto
        {
            // Joins the parts with single spaces; null parts become empty text, so first "Ana",
            // middle null and last "Lima" give "Ana  Lima" with two spaces.
            get { return PrimeiroNome + " " + MeioDoNome + " " + Sobrenome; }
        }

        [Column("jobTitle")]
        public string Cargo { get; set; }

        /// <summary>
        /// An int column, so it holds the numeric user reference as stored.
        /// </summary>
        [Column("userId")]
        public int UsuarioCodigo { get; set; }
    }
}
