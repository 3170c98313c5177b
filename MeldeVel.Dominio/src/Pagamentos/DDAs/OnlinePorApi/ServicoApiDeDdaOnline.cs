/*
 * Offers lookups over the API list from DdaOnlineApis: all of them, by bank code, or by API code.
 */
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.Pagamento.DDAs.DdaOnlinePorApis;

namespace MeldeVel.Dominio.Pagamentos.DDAs.OnlinePorApi
{
    public class ServicoApiDeDdaOnline : IServicoApiDeDdaOnline
    {
        private readonly DdaOnlineApis _ddaOnlineApis;

        public ServicoApiDeDdaOnline(DdaOnlineApis ddaOnlineApis)
        {
            _ddaOnlineApis = ddaOnlineApis;
        }

        public List<IDdaOnlineApi> ObterTodos()
        {
            return _ddaOnlineApis.ObterTodasAsApis();
        }

        /// <summary>
        /// Each method fetches ObterTodasAsApis anew, and the comparisons use ordinal,
        /// case-sensitive string equality, so "001" and "1" differ.
        /// </summary>
        public List<IDdaOnlineApi> ObterTodosPor(string bancoCodigo)
        {
            return _ddaOnlineApis.ObterTodasAsApis().Where(x => x.BancoCodigo == bancoCodigo).ToList();
        }

        /// <summary>
        /// Returns null when no API has the code, and the first match when several do.
        /// </summary>
        public IDdaOnlineApi ObterPor(string codigoApi)
        {
            return _ddaOnlineApis.ObterTodasAsApis().FirstOrDefault(x => x.CodigoApi == codigoApi);
        }
    }
}
