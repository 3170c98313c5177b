/*
 * Maps rows of the OCNT table through LinqToDB, exposing a municipality's integer AbsId, its state
 * and country codes, its name and its IBGE code.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Sbo.Municipios
{
    [Table(Name = "OCNT")]
    public class SboMunicipio
    {
        [Column(Name = "AbsId")]
        public int Codigo { get; set; }

        /// <summary>
        /// Holds the State column as a string, the same type as SboEstado.Codigo.
        /// </summary>
        [Column(Name = "State")]
        public string CodigoUf { get; set; }

        [Column(Name = "Country")]
        public string CodigoPais { get; set; }

        [Column(Name = "Name")]
        public string Nome { get; set; }

        [Column(Name = "IbgeCode")]
        public string CodeIbge { get; set; }
    }
}
