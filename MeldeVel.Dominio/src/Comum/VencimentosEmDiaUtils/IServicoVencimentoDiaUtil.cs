/*
 * Declares business-day date services: moving a nullable due date to the next business day,
 * testing one date, and counting business days between two dates, with optional holiday lists.
 */
using MeldeVel.Dominio.DetalhesDaEmpresas;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.Comum.VencimentosEmDiaUtils
{
    public interface IServicoVencimentoDiaUtil
    {
        DateTime ObterProximoVencimentoDiaUtil(DateTime? vencimento, List<DetalheDoFeriado> feriados = null);
        Boolean EhDiaUtil(DateTime data);
        int ObterDiasUtil(DateTime dataInicio, DateTime dataFinal, List<DetalheDoFeriado> feriados = null);
        DateTime ObterPrimeiroDiaAposUltimoDiaUtilAnterior(DateTime data);
    }
}
