/*
 * Repository for processing-block logs: single insert, and lookup by a list of object id strings.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.LogsBloqueioProcessamento
{
    public interface ITodosOsLogBloqueioProcessamento
    {
        void Incluir(LogBloqueioProcessamento logBloqueioProcessamento);
        List<LogBloqueioProcessamento> ObterBloqueiosProcessamentosPorObjetosIds(List<string> objetosIds);
    }
}
