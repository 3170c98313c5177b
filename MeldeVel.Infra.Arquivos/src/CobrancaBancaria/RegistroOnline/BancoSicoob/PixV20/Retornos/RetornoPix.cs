/*
 * Mirrors a successful Sicoob Pix v2 charge reply, with JSON-matching lowercase names. The
 * constructor pre-creates each nested object, and ValorSicoobPixV20 carries the charge amount.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoSicoob.PixV20.Retornos
{
    public class RetornoSucessoSicoobPixV20
    {
        public RetornoSucessoSicoobPixV20()
        {
            // A fresh instance never has null nested objects, though a deserializer may still
            // overwrite them.
            calendario = new CalendarioSicoobPixV20();
            devedor = new DevedorSicoobPixV20();
            recebedor = new RecebedorSicoobPixV20();
            valor = new ValorSicoobPixV20();
        }

        public CalendarioSicoobPixV20 calendario { get; set; }
        public string txid { get; set; }
        public int revisao { get; set; }
        public string location { get; set; }
        public string status { get; set; }
        public DevedorSicoobPixV20 devedor { get; set; }
        public RecebedorSicoobPixV20 recebedor { get; set; }
        public ValorSicoobPixV20 valor { get; set; }
        public string chave { get; set; }
        public string solicitacaoPagador { get; set; }
        public string brcode { get; set; }
    }

    public class ValorSicoobPixV20
    {
        /// <summary>
        /// Decimal keeps money amounts free of binary floating-point rounding.
        /// </summary>
        public decimal original { get; set; }
    }
}
