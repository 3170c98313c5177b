/*
 * Turns a FiltroSaldoContaContabil into a list of injected filter objects and passes them, as an
 * array, to the balance repository. Each criterion that is set configures its matching filter
 * instance and adds it to the list, while unset criteria add nothing, so an all-empty request
 * sends an empty array. The filter objects are fields reused on every call, so ObterFiltros
 * changes their state before each query.
 */
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.Sbo.SaldosContaContabil.Filtros;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.Sbo.SaldosContaContabil
{
    public class ServicoSaldoContaContabil : IServicoSaldoContaContabil
    {
        private readonly ITodoOsSaldoContaContabil _todoOsSaldoContaContabil;
        private readonly IFiltroSaldoContaContabilPorContaCaixa _filtroSaldoContaContabilPorContaCaixa;
        private readonly IFiltroSaldoContaContabilPorContas _filtroSaldoContaContabilPorContas;
        private readonly IFiltroSaldoContaContabilPorDataBase _filtroSaldoContaContabilPorDataBase;
        private readonly IFiltroSaldoContaContabilPorFilial _filtroSaldoContaContabilPorFilial;

        public ServicoSaldoContaContabil(
            ITodoOsSaldoContaContabil todoOsSaldoContaContabil,
            IFiltroSaldoContaContabilPorContaCaixa filtroSaldoContaContabilPorContaCaixa,
            IFiltroSaldoContaContabilPorContas filtroSaldoContaContabilPorContas,
            IFiltroSaldoContaContabilPorDataBase filtroSaldoContaContabilPorDataBase,
            IFiltroSaldoContaContabilPorFilial filtroSaldoContaContabilPorFilial
            )
        {
            _todoOsSaldoContaContabil = todoOsSaldoContaContabil;
            _filtroSaldoContaContabilPorContaCaixa = filtroSaldoContaContabilPorContaCaixa;
            _filtroSaldoContaContabilPorContas = filtroSaldoContaContabilPorContas;
            _filtroSaldoContaContabilPorDataBase = filtroSaldoContaContabilPorDataBase;
            _filtroSaldoContaContabilPorFilial = filtroSaldoContaContabilPorFilial;
        }

        public List<SaldoContaContabil> ObterPor(FiltroSaldoContaContabil filtro)
        {
            var filtros = ObterFiltros(filtro);
            return _todoOsSaldoContaContabil.ObterPor(filtros.ToArray());
        }

        private List<IFiltroSaldoContaContabil> ObterFiltros(FiltroSaldoContaContabil filtro)
        {
            var filtros = new List<IFiltroSaldoContaContabil>();
            if (filtro.ContasCaixa)
            {
                // This runs only when ContasCaixa is true, so the value assigned is always true; a
                // false request leaves the filter out instead of setting it to false.
                _filtroSaldoContaContabilPorContaCaixa.ContaCaixa = filtro.ContasCaixa;
                filtros.Add(_filtroSaldoContaContabilPorContaCaixa);
            }

            if (filtro.Contas.Any())
            {
                // Clears the list first so the filter holds exactly the requested accounts: if a
                // previous call left "1.1" and this request asks for "2.1", only "2.1" remains.
                _filtroSaldoContaContabilPorContas.Contas.Clear();
                _filtroSaldoContaContabilPorContas.Contas.AddRange(filtro.Contas);
                filtros.Add(_filtroSaldoContaContabilPorContas);
            }

            if (filtro.FilialIds.Any())
            {
                _filtroSaldoContaContabilPorFilial.FilialIds.Clear();
                _filtroSaldoContaContabilPorFilial.FilialIds.AddRange(filtro.FilialIds);
                filtros.Add(_filtroSaldoContaContabilPorFilial);
            }

            // Filters are added in the order cash, accounts, branch, base date, and that is also
            // the order of the array passed to ObterPor.
            if (!filtro.DataBase.HasValue) return filtros;
            
            // Reached only when DataBase has a value, so the conversion never receives null.
            _filtroSaldoContaContabilPorDataBase.DataBase = filtro.DataBase.To<System.DateTime>();
            filtros.Add(_filtroSaldoContaContabilPorDataBase);
            return filtros;

        }
    }
}
