/*
 * Decides whether a set of posting dates must be blocked, which happens only when at least one
 * date falls in one of the given closing periods and the user lacks permission. The permission
 * check is wrapped in Lazy, so it runs at most once per instance, and only if some date hits a
 * closing period; later calls reuse the first answer.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.Sbo.PeriodosContabeis
{
    public class RestricaoDeLancamentoEmPeriodoDeEncerramento
    {
        private readonly List<PeriodoContabil> _periodosEmEncerramento;
        private readonly Lazy<bool> _usuarioPodeLancarEmPeriodoDeEncerramento;
        
        public RestricaoDeLancamentoEmPeriodoDeEncerramento(
            List<PeriodoContabil> periodosEmEncerramento,
            Func<bool> verificarAutorizacaoDoUsuario)
        {
            _periodosEmEncerramento = periodosEmEncerramento;
            _usuarioPodeLancarEmPeriodoDeEncerramento = new Lazy<bool>(verificarAutorizacaoDoUsuario);
        }

        public bool BloqueiaLancamentoNasDatas(IEnumerable<DateTime> datasDeLancamento)
        {
            // An empty date list or an empty period list returns false here, and the permission
            // callback is never invoked.
            if (!PossuiDataEmPeriodoDeEncerramento(datasDeLancamento)) return false;

            return !_usuarioPodeLancarEmPeriodoDeEncerramento.Value;
        }
        
        private bool PossuiDataEmPeriodoDeEncerramento(IEnumerable<DateTime> datasDeLancamento)
        {
            return datasDeLancamento.Any(data =>
                _periodosEmEncerramento.Any(periodo => periodo.ContemADataDeLancamento(data)));
        }
    }
}
