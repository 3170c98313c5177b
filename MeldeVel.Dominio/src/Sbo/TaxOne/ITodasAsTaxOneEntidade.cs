/*
 * Contract that reads TaxOne entities for one company database name.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.TipoDeAmbiente;
using MeldeVel.Dominio.Integridade;

namespace MeldeVel.Dominio.Sbo.TaxOne
{
    public interface ITodasAsTaxOneEntidade
    {
        List<TaxOneEntidade> ObterPor(string empresaDb);
    }
}
