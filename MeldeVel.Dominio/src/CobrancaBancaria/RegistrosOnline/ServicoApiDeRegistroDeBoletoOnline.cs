/*
 * Looks up online slip-registration bank APIs, by bank code or by API code, in the list that
 * RegistrosOnlineCobrancaApis gives. Each call asks ObterTodasAsApis again and filters the result
 * in memory.
 */
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline;

namespace MeldeVel.Dominio.CobrancaBancaria.RegistrosOnline
{
    public class ServicoApiDeRegistroDeBoletoOnline : IServicoApiDeRegistroDeBoletoOnline
    {
        private readonly RegistrosOnlineCobrancaApis _registrosOnlineCobrancaApis;

        public ServicoApiDeRegistroDeBoletoOnline(RegistrosOnlineCobrancaApis registrosOnlineCobrancaApis)
        {
            _registrosOnlineCobrancaApis = registrosOnlineCobrancaApis;
        }

        /// <summary>
        /// Uses exact, case-sensitive string equality on BancoCodigo. A code that no API has gives
        /// an empty list, not null.
        /// </summary>
        public List<IRegistroOnlineCobrancaApi> ObterTodosPor(string bancoCodigo) =>
            _registrosOnlineCobrancaApis.ObterTodasAsApis().Where(x => x.BancoCodigo == bancoCodigo).ToList();

        /// <summary>
        /// Returns null when no API has this code.
        /// </summary>
        public IRegistroOnlineCobrancaApi ObterPor(string codigoApi) =>
            _registrosOnlineCobrancaApis.ObterTodasAsApis().FirstOrDefault(x => x.CodigoApi == codigoApi);
    }
}
