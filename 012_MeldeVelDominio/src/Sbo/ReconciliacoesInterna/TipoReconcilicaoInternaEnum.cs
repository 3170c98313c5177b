namespace MeldeVel.Dominio.Sbo.ReconciliacoesInterna
{
    public enum TipoReconcilicaoInternaEnum
    {
    }
}
