/*
 * Statuses of settlement transactions: generated, paid or cancelled, with implicit values from 0.
 */
namespace MeldeVel.Dominio.Pagamentos.Enums
{
    public enum StatusDasTransacaosDeBaixa
    {
        Gerado,
        Pago,
        Cancelado
    }
}
