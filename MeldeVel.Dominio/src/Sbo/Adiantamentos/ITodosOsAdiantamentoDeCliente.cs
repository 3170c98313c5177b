/*
 * Declares an insert of AdiantamentoCliente returning an int, with an optional EmpresaLocal
 * defaulting to null.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;

namespace MeldeVel.Dominio.Sbo.Adiantamentos
{
    public interface ITodosOsAdiantamentoDeCliente
    {
        int Incluir(AdiantamentoCliente adiantamentoCliente, EmpresaLocal empresaLocal = null);
    }
}
