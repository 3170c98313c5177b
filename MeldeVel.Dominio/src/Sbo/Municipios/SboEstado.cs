/*
 * Maps rows of the OCST table through LinqToDB, exposing each state's code, name and country code
 * as strings.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Sbo.Municipios
{
    [Table(Name = "OCST")]
    public class SboEstado
    {
        [Column(Name = "Code")]
        public string Codigo { get; set; }

        [Column(Name = "Name")]
        public string Nome { get; set; }

        [Column(Name = "Country")]
        public string CodigoPais { get; set; }
    }
}
