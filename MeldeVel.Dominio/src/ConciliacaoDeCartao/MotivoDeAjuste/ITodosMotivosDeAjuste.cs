using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.MotivoDeAjuste
{
    /// <summary>
    /// The adjustment reasons each consolidator and operator use.
    /// </summary>
    public interface ITodosMotivosDeAjuste
    {
        List<MotivoDeAjusteDaOperadora> ObterPorConsolidador(string consolidadorCodigo);
        List<MotivoDeAjusteDaOperadora> ObterPorOperadora(string consolidadorCodigo, string operadoraCodigo);
    }
}
