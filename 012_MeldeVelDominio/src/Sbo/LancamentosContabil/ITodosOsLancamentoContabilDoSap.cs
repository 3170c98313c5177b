namespace MeldeVel.Dominio.Sbo.LancamentosContabil
{
    public interface ITodosOsLancamentoContabilDoSap
    {
    }
}
