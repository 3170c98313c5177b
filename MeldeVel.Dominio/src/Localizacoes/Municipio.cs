/*
 * Maps rows of table OCNT, renaming its columns AbsId, State, Country, Name and IbgeCode to
 * Portuguese properties. Every value, including both codes, is a string.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Localizacoes
{
    [Table("OCNT")]
    public class Municipio
    {
        [Column(Name = "AbsId")]
        public string Codigo { get; set; }
        [Column(Name = "State")]
        public string Estado { get; set; }
        [Column(Name = "Country")]
        public string Pais { get; set; }
        [Column(Name = "Name")]
        public string Nome { get; set; }
        [Column(Name = "IbgeCode")]
        public string CodigoIbge { get; set; }
    }
}
