namespace MeldeVel.Dominio.Sbo.ReconciliacoesExternas
{
    public enum TipoReconcilicaoExternaEnum
    {
    }
}
