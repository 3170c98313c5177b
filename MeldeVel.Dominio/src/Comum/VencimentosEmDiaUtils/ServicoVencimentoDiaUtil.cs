using MeldeVel.Dominio.DetalhesDaEmpresas;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.Comum.VencimentosEmDiaUtils
{
    /// <summary>
    /// Business days are Monday to Friday outside the holidays of the company's holiday table.
    /// A holiday list passed in is used instead of the repository; only its entries of the
    /// company's table count.
    /// </summary>
    public class ServicoVencimentoDiaUtil : IServicoVencimentoDiaUtil
    {
        private static readonly DateTime DataMaxima = new DateTime(2099, 12, 31);

        private readonly IDetalhesDaEmpresa _detalhesDaEmpresa;
        private readonly ITodosOsDetalhesDoFeriado _todosOsDetalhesDoFeriado;

        public ServicoVencimentoDiaUtil(IDetalhesDaEmpresa detalhesDaEmpresa, ITodosOsDetalhesDoFeriado todosOsDetalhesDoFeriado)
        {
            _detalhesDaEmpresa = detalhesDaEmpresa;
            _todosOsDetalhesDoFeriado = todosOsDetalhesDoFeriado;
        }

        /// <summary>
        /// A missing due date gives 31 Dec 2099; otherwise the date itself or the first business
        /// day after it.
        /// </summary>
        public DateTime ObterProximoVencimentoDiaUtil(DateTime? vencimento, List<DetalheDoFeriado> feriados = null)
        {
            if (!vencimento.HasValue) return DataMaxima;

            var codigoDaTabela = ObterCodigoDaTabelaDeFeriado();
            var data = vencimento.Value;
            while (!EhDiaUtil(data, codigoDaTabela, feriados))
                data = data.AddDays(1);

            return data;
        }

        public bool EhDiaUtil(DateTime data)
        {
            return EhDiaUtil(data, ObterCodigoDaTabelaDeFeriado(), null);
        }

        /// <summary>
        /// Counts the business days from the start to the end date, both included. With the start
        /// after the end the count is made from the end to the start and comes back negative.
        /// </summary>
        public int ObterDiasUtil(DateTime dataInicio, DateTime dataFinal, List<DetalheDoFeriado> feriados = null)
        {
            var sinal = dataInicio > dataFinal ? -1 : 1;
            var inicio = (sinal > 0 ? dataInicio : dataFinal).Date;
            var fim = (sinal > 0 ? dataFinal : dataInicio).Date;
            var codigoDaTabela = ObterCodigoDaTabelaDeFeriado();

            var dias = 0;
            for (var data = inicio; data <= fim; data = data.AddDays(1))
            {
                if (EhDiaUtil(data, codigoDaTabela, feriados))
                    dias++;
            }

            return dias * sinal;
        }

        /// <summary>
        /// The day after the last business day before the date. For a Monday that is the
        /// Saturday before it, so the weekend is covered together with the Monday.
        /// </summary>
        public DateTime ObterPrimeiroDiaAposUltimoDiaUtilAnterior(DateTime data)
        {
            var codigoDaTabela = ObterCodigoDaTabelaDeFeriado();
            var anterior = data.AddDays(-1);
            while (!EhDiaUtil(anterior, codigoDaTabela, null))
                anterior = anterior.AddDays(-1);

            return anterior.AddDays(1);
        }

        private string ObterCodigoDaTabelaDeFeriado()
        {
            return _detalhesDaEmpresa.Obter()?.CodigoDaTabelaDeFeriado;
        }

        private bool EhDiaUtil(DateTime data, string codigoDaTabela, List<DetalheDoFeriado> feriados)
        {
            if (data.DayOfWeek == DayOfWeek.Saturday || data.DayOfWeek == DayOfWeek.Sunday)
                return false;

            if (feriados != null)
                return !feriados.Any(f => f.CodigoDaTabelaDeFeriado == codigoDaTabela
                                          && f.DataDeInicio.Date <= data.Date
                                          && f.DataDoTermino.Date >= data.Date);

            return _todosOsDetalhesDoFeriado.ObterPorData(codigoDaTabela, data.Date) == null;
        }
    }
}
