/*
 * Maps rows of the NNM1 table through LinqToDB, giving a document series number with its object
 * code, subtype and name as strings.
 */
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Sbo.NumeracaoDosDocumentos
{
    [Table(Name = "NNM1")]
    public class SerieDoParceiroDeNegocio
    {
        [Column(Name = "Series")]
        public int Serie { get; set; }

        [Column(Name = "ObjectCode")]
        public string CodigoDoObjeto { get; set; }

        [Column(Name = "DocSubType")]
        public string Tipo { get; set; }

        [Column(Name = "SeriesName")]
        public string Descricao { get; set; }
    }
}
