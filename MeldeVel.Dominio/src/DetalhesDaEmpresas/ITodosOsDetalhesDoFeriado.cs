/*
 * Declares holiday detail lookups within a table code, either for one date or for all entries.
 */
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.DetalhesDaEmpresas
{
    public interface ITodosOsDetalhesDoFeriado
    {
        DetalheDoFeriado ObterPorData(string codigoDaTabela, DateTime data);

        List<DetalheDoFeriado> ObterTodosPor(string codigoDaTabela);
    }
}
