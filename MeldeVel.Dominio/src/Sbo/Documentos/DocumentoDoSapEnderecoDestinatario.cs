/*
 * Maps destination address columns of one document for LinqToDB, carrying DocEntry and ObjectType
 * to identify it; no table or primary key is declared here, so the query must supply both.
 */
using MeldeVel.Dominio.Sbo.CamposDeUsuario;
using LinqToDB.Mapping;

#pragma warning disable
namespace MeldeVel.Dominio.Sbo.Documentos
{
    public class DocumentoDoSapEnderecoDestinatario
    {
        [Column("DocEntry")]
        public int DocumentoId { get; set; }
        [Column("ObjectType")]
        public int TipoDocumento { get; set; }
        /// <summary>
        /// CNPJ and CPF come from TaxId0 and TaxId4 as raw strings; no formatting or check is
        /// applied here.
        /// </summary>
        [Column("TaxId0")]
        public string Cnpj { get; set; }
        [Column("TaxId4")]
        public string Cpf { get; set; }
        [Column("AddrTypeS")]
        public string TipoEndereco { get; set; }
        [Column("StreetS")]
        public string Logradouro { get; set; }
        [Column("StreetNoS")]
        public string Numero { get; set; }
        [Column("BlockS")]
        public string Bairro { get; set; }
        [Column("BuildingS")]
        public string Complemento { get; set; }
        /// <summary>
        /// Most fields read S-suffixed columns; County has no suffix, and only the two properties
        /// at the end read B-suffixed columns.
        /// </summary>
        [Column("County")]
        public string CodMunicipio { get; set; }
        [Column("CityS")]
        public string Municipio { get; set; }
        [Column("ZipCodeS")]
        public string Cep { get; set; }
        [Column("StateS")]
        public string Estado { get; set; }
        [Column("CountryS")]
        public string Pais { get; set; }
        [Column("StateB")]
        public string CodEstadoEnderecoCobranca { get; set; }
        [Column("CountyB")]
        public string CodMunicipioEnderecoCobranca { get; set; }

    }
}
