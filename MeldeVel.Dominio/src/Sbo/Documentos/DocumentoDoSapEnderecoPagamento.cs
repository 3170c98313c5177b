/*
 * Holds a document's billing address and tax ids as read through LinqToDB, each property bound by
 * its Column attribute to a differently named column, so the column name in the attribute, not the
 * property name, is what the query uses.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Sbo.Documentos
{
    public class DocumentoDoSapEnderecoPagamento
    {
        [Column("DocEntry")]
        public int DocumentoId { get; set; }
        [Column("ObjectType")]
        public int TipoDocumento { get; set; }
        /// <summary>
        /// Both tax ids are separate string columns, and nothing here requires that only one of
        /// them is filled.
        /// </summary>
        [Column("TaxId0")]
        public string Cnpj { get; set; }
        [Column("TaxId4")]
        public string Cpf { get; set; }
        [Column("AddrTypeB")]
        public string TipoEndereco { get; set; }
        [Column("StreetB")]
        public string Logradouro { get; set; }
        [Column("StreetNoB")]
        public string Numero { get; set; }
        [Column("BlockB")]
        public string Bairro { get; set; }
        [Column("BuildingB")]
        public string Complemento { get; set; }
        [Column("CountyB")]
        public string CodMunicipio { get; set; }
        [Column("CityB")]
        public string Municipio { get; set; }
        [Column("ZipCodeB")]
        public string Cep { get; set; }
        [Column("StateB")]
        public string Estado { get; set; }
        [Column("CountryB")]
        public string Pais { get; set; }

    }
}
