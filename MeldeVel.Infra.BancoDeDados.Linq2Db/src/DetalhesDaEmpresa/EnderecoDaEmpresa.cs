/*
 * Maps a row of the ADM1 table to a company address, one string property per column, each named in
 * its Column attribute; nothing here validates or converts values, so they arrive as stored.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.DetalhesDaEmpresa
{
    [Table(Name = "ADM1")]
    public class EnderecoDaEmpresa
    {
        [Column(Name = "AddrType")]
        public string TipoDoEndereco { get; set; }
        [Column(Name = "Street")] 
        public string Endereco { get; set; }
        [Column(Name = "Building")]
        public string Complemento { get; set; }
        [Column(Name = "StreetNo")]
        public string Numero { get; set; }
        [Column(Name = "Block")]
        public string Bairro { get; set; }
        [Column(Name = "City")]
        public string Cidade { get; set; }
        [Column(Name = "State")]
        public string Uf { get; set; }
        [Column(Name = "ZipCode")]
        public string Cep { get; set; }
        [Column(Name = "Country")]
        public string Pais  { get; set; }
    }
}
