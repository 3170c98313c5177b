using MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo.Filtros;
using MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo;
using System;
using System.Collections.Generic;

namespace MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo
{
    /// <summary>
    /// Runs a cash-flow view and reads the lines behind one of its groups.
    /// </summary>
    public interface IServicoDeAnaliseVisaoFluxo
    {
        RetornoAnaliseDoFluxo ExecutarAnaliseDeFluxo(VisaoFluxo visaoFluxo, Action<int, int, string> barraDeProgresso = null);

        List<AnaliseVisaoFluxo> ObterPor(FiltroAnaliseVisaoFluxo filtro);

        List<AnaliseVisaoFluxo> ObterDetalhamentoAgrupadorFluxo(FiltroAnaliseVisaoFluxo filtro, VisaoFluxo visaoFluxo);
    }
}
