/*
 * Maps rows of SRGC for LinqToDB, reading a database name, company name and version string per
 * row.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Sbo.Empresas
{
    [Table("SRGC")]
    public class SboEmpresa
    {
        [Column("dbName")]
        public string BancoDeDados { get; set; }

        [Column("cmpName")]
        public string NomeDaEmpresa { get; set; }

        [Column("versStr")]
        public string Versao { get; set; }
    }
}
