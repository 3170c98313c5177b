/*
 * Closes BaseParaEnumerador over EnumTipoAmbienteProcessoApi, imported from the online processing
 * namespace, and adds nothing.
 */
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public class TipoAmbienteBoletoApi : BaseParaEnumerador<EnumTipoAmbienteProcessoApi>
    {
    }
}
