/*
 * Exposes the API implementations held by ExtratoBancarioOnlineApis, either as the full list,
 * filtered by bank code, or as a single entry looked up by API code. Each method calls
 * ObterTodasAsApis again instead of caching the result.
 */
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis;

namespace MeldeVel.Dominio.ConciliacaoBancaria.ExtratosOnline
{
    public class ServicoApiDeExtratoBancarioOnline : IServicoApiDeExtratoBancarioOnline
    {
        private readonly ExtratoBancarioOnlineApis _extratoBancarioOnlineApis;

        public ServicoApiDeExtratoBancarioOnline(ExtratoBancarioOnlineApis extratoBancarioOnlineApis)
        {
            _extratoBancarioOnlineApis = extratoBancarioOnlineApis;
        }

        public List<IExtratoBancarioOnlineApi> ObterTodos()
        {
            return _extratoBancarioOnlineApis.ObterTodasAsApis();
        }

        public List<IExtratoBancarioOnlineApi> ObterTodosPor(string bancoCodigo)
        {
            // Uses exact, case-sensitive string equality on BancoCodigo and returns an empty list
            // when no API matches.
            return _extratoBancarioOnlineApis.ObterTodasAsApis().Where(x => x.BancoCodigo == bancoCodigo).ToList();
        }

        public IExtratoBancarioOnlineApi ObterPor(string codigoApi)
        {
            // Returns the first API with that CodigoApi, or null when none has it.
            return _extratoBancarioOnlineApis.ObterTodasAsApis().FirstOrDefault(x => x.CodigoApi == codigoApi);
        }
    }
}
