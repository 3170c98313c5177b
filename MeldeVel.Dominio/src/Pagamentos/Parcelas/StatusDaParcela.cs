/*
 * Two installment states with implicit values: Aberto is 0 and Fechado is 1.
 */
namespace MeldeVel.Dominio.Pagamentos.Parcelas;

public enum StatusDaParcela
{
    Aberto,
    Fechado
}
