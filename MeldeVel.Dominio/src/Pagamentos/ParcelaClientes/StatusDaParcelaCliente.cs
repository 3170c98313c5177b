/*
 * Two customer-installment states with implicit values: Aberto is 0 and Fechado is 1.
 */
namespace MeldeVel.Dominio.Pagamentos.ParcelaClientes;

public enum StatusDaParcelaCliente
{
    Aberto,
    Fechado
}
