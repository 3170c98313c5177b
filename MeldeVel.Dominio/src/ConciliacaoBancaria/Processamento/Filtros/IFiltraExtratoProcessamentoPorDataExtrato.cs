using MeldeVel.Dominio.Filtros;

namespace MeldeVel.Dominio.ConciliacaoBancaria.Processamento.Filtros
{
    /// <summary>
    /// Statements whose statement date falls within the period; either end may be open.
    /// </summary>
    public interface IFiltraExtratoProcessamentoPorDataExtrato : IFiltraExtratoProcessamento, IFiltroPorPeriodo
    {
    }
}
