/*
 * Repository for service error logs: lookups by code, service name or date range, a full listing,
 * single insert, table creation on demand, and removal keyed by a date.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.LogsServicos
{
    public interface ITodosOsLogsServicosErros
    {
        LogServicoErro ObterPor(int codigo);
        List<LogServicoErro> ObterTodos();
        List<LogServicoErro> ObterPor(string nomeServico);
        List<LogServicoErro> ObterPor(DateTime dataInicio, DateTime dataFinal);
        void Incluir(LogServicoErro logServicoErro);
        void CriarTabelaCasoNecessario();
        void RemoverPor(DateTime dataLog);
    }
}
