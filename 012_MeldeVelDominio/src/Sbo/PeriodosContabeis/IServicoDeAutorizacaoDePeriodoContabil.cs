namespace MeldeVel.Dominio.Sbo.PeriodosContabeis
{
    public interface IServicoDeAutorizacaoDePeriodoContabil
    {
    }
}
