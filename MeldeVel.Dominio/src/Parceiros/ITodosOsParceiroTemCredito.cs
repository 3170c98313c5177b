/*
 * Declares one credit check that takes an IEmpresaLocal, a partner code and a flag for checking
 * the balance by branch.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;

namespace MeldeVel.Dominio.Parceiros
{
    public interface ITodosOsParceiroTemCredito
    {
        bool ValidaSeOParceiroTemCredito(IEmpresaLocal empresaLocal, string parceiroCodigo, bool verificarSaldoPelaFilial);
    }
}
