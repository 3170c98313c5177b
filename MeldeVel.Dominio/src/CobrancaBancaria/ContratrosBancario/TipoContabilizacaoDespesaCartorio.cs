/*
 * Closes BaseParaEnumerador over TipoContabilizacaoDespesaCartorioEnum, so all behavior comes from
 * that base.
 */
using MeldeVel.Dominio.Comum.Enumeradores;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public class TipoContabilizacaoDespesaCartorio : BaseParaEnumerador<TipoContabilizacaoDespesaCartorioEnum>
    {
    }
}
