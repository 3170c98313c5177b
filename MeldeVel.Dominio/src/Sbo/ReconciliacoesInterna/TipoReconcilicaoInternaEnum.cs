/*
 * Kind of internal reconciliation: by account (0) or by partner (1).
 */
namespace MeldeVel.Dominio.Sbo.ReconciliacoesInterna
{
    public enum TipoReconcilicaoInternaEnum
    {
        PorConta = 0,
        PorParceiro = 1
    }
}
