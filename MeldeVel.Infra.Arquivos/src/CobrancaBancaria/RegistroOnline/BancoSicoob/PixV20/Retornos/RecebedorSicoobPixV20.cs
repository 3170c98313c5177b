/*
 * Holds the receiver data from a Sicoob Pix v2 reply; the lowercase property names match the JSON
 * keys.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicoob.PixV20.Retornos
{
    public class RecebedorSicoobPixV20
    {
        public string logradouro { get; set; }
        public string cidade { get; set; }
        public string uf { get; set; }
        public string cep { get; set; }
        public string cnpj { get; set; }
        public string nome { get; set; }
    }
}
