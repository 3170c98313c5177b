/*
 * One address record with each part kept as a string, including Cep and both coordinates. This
 * keeps leading zeros and the decimal text as they are, without conversion.
 */
namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito
{
    public class AnaliseCreditoScoreEndereco
    {
        public string TipoLogradouro { get; set; }

        public string Logradouro { get; set; }

        public string Numero { get; set; }

        public string Complemento { get; set; }

        public string Bairro { get; set; }

        public string Cidade { get; set; }

        public string Uf { get; set; }

        public string Cep { get; set; }

        public string Latitude { get; set; }

        public string Longitude { get; set; }
        public string Responsavel { get; set; }
    }
}
