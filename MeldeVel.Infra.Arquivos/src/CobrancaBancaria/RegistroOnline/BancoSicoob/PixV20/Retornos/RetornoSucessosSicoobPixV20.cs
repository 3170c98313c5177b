
/*
 * Shapes for the calendario and devedor parts of a charge reply, mirroring the fields the
 * registration body sends; dates stay as raw strings for the caller to parse.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicoob.PixV20.Retornos
{
    public class CalendarioSicoobPixV20
    {
        public string criacao { get; set; }
        public string dataDeVencimento { get; set; }
        public int validadeAposVencimento { get; set; }
    }

    public class DevedorSicoobPixV20
    {
        public string logradouro { get; set; }
        public string cidade { get; set; }
        public string uf { get; set; }
        public string cep { get; set; }
        public string cnpj { get; set; }
        public string nome { get; set; }
    }
}
