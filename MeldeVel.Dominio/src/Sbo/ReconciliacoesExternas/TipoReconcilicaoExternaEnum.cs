/*
 * Kind of external reconciliation: by GL account (0) or by business partner (1).
 */
namespace MeldeVel.Dominio.Sbo.ReconciliacoesExternas
{
    public enum TipoReconcilicaoExternaEnum
    {
        ContaContabil = 0,
        Parceiro = 1
    }
}
