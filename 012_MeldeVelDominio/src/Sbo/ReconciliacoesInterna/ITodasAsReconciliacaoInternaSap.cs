namespace MeldeVel.Dominio.Sbo.ReconciliacoesInterna
{
    public interface ITodasAsReconciliacaoInternaSap
    {
    }
}
