/*
 * Filters the API registrations from IntegracaoWebHookApis by type, by bank code and type, or by
 * API code and type. Every call asks ObterTodasAsApis again, and nothing is cached.
 */
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.WebHook;
using MeldeVel.Infra.Arquivos.WebHook.Enums;

namespace MeldeVel.Dominio.WebHook
{
    public class ServicoWebHook : IServicoWebHook
    {
        private readonly IntegracaoWebHookApis _integracaoWebHookApis;

        public ServicoWebHook(IntegracaoWebHookApis integracaoWebHookApis)
        {
            _integracaoWebHookApis = integracaoWebHookApis;
        }

        /// <summary>
        /// Returns a new list, which is empty rather than null when nothing matches.
        /// </summary>
        public List<IIntegracaoWebHookApi> ObterTodos(TipoWebHookEnum tipoWebHook)
        {
            return _integracaoWebHookApis.ObterTodasAsApis().Where(x => x.TipoWebHookEnum == tipoWebHook).ToList();
        }

        public List<IIntegracaoWebHookApi> ObterTodosPor(string bancoCodigo, TipoWebHookEnum tipoWebHook)
        {
            return _integracaoWebHookApis.ObterTodasAsApis().Where(x => x.BancoCodigo == bancoCodigo && x.TipoWebHookEnum == tipoWebHook).ToList();
        }

        /// <summary>
        /// Returns the first match in source order, or null when none matches. String comparisons
        /// are ordinal and case-sensitive.
        /// </summary>
        public IIntegracaoWebHookApi ObterPor(string codigoApi, TipoWebHookEnum tipoWebHook)
        {
            return _integracaoWebHookApis.ObterTodasAsApis().FirstOrDefault(x => x.CodigoApi == codigoApi && x.TipoWebHookEnum == tipoWebHook);
        }
    }
}
