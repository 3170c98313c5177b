/*
 * Lists the descriptions of every payment API by creating one instance of each direct subclass of
 * BasePagamentoOnline and reading its ProcessoOnlineApi. PagamentoOnline uses it to find the
 * description that matches a CodigoApi.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis
{
    public class PagamentoOnlineApis
    {
        public List<IPagamentoOnlineApi> ObterTodasAsApis()
        {
            var apis = new List<IPagamentoOnlineApi>();

            var assembly = typeof(BasePagamentoOnline).Assembly;

            var tipos = assembly.GetTypes().Where(x => x.BaseType == typeof(BasePagamentoOnline));

            foreach (var tipo in tipos)
            {
                if (!(Activator.CreateInstance(tipo) is BasePagamentoOnline instancia))
                {
                    continue;
                }

                // The cast throws InvalidCastException if a handler's ProcessoOnlineApi does not
                // implement IPagamentoOnlineApi.
                apis.Add((IPagamentoOnlineApi)instancia.ProcessoOnlineApi);
            }

            return apis;
        }
    }
}
