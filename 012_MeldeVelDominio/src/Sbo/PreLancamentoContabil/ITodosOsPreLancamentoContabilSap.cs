namespace MeldeVel.Dominio.Sbo.PreLancamentoContabil
{
    public interface ITodosOsPreLancamentoContabilSap
    {
    }
}
