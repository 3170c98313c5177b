namespace MeldeVel.Dominio.Sbo.ReconciliacoesExternas
{
    public interface ITodasAsReconciliacaoExternaSap
    {
    }
}
