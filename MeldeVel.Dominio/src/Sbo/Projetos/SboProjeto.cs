/*
 * Maps the OPRJ table through LinqToDB, keyed by project code, with the name and an Active flag
 * kept as raw strings.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Sbo.Projetos
{
    [Table(Name = "OPRJ")]
    public class SboProjeto
    {
        [Column(Name = "PrjCode", IsPrimaryKey = true)]
        public string PrjCode { get; set; }

        [Column(Name = "PrjName")]
        public string PrjName { get; set; }

        [Column(Name = "Active")]
        public string Active { get; set; }
    }
}
