/*
 * Amount block of a reply; value arrives as text and is parsed on payment.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BancoBTG.ApiPixV14.Retornos
{
    public class Amount
    {
        public string value { get; set; }
        public bool allowCustomerChangeValue { get; set; }
    }
}
