/*
 * Wraps a list of payment form and payment method links. It has no initializer, so the list is
 * null until assigned.
 */
using MeldeVel.Dominio;

namespace TortaRia.Web.API.ViewModels.VinculoTipoMeioPagamento
{
    public class VinculoTipoMeioPagamentoDto
    {
        public List<MeldeVel.Dominio.Pagamentos.VinculosDeFormaDePgotEMeioDePgto.VinculoDeFormaDePgtoEMeioDePgto> VinculoDeFormaDePgtoEMeioDePgtos { get; set; }
    }
}
