/*
 * Declares an empty class with no members, so it holds no filter values.
 */
namespace MeldeVel.Dominio.Pagamentos.ParcelaClientes.Filtros
{
    public class FiltrosParcelasCliente
    {
    }
}
