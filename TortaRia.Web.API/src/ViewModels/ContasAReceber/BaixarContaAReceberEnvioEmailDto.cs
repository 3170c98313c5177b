/*
 * Pairs an email template id with the receivable installments to send it for.
 */
using MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers;

namespace TortaRia.Web.API.ViewModels.ContasAReceber
{
    public class BaixarContaAReceberEnvioEmailDto
    {
        public BaixarContaAReceberEnvioEmailDto()
        {
            // The installment list starts empty and TemplateId defaults to 0, so an unfilled
            // request names no template and no installments.
            ParcelasParaEnviarEmail = new List<BaixarContaAReceberParcela>();
        }

        public int TemplateId { get; set; }

        public List<BaixarContaAReceberParcela> ParcelasParaEnviarEmail { get; set; }
    }
}
