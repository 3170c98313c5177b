using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.BeldeLor.ApiV20
{
    /// <summary>
    /// Translation of the API's error codes into the text shown to the user. No file of the
    /// program gives the bank's table, so it holds no entry and every error keeps the bank's own
    /// message (a missing code answers an entry whose Key is null).
    /// </summary>
    public static class TabelasRegistroBoletoOnlineBeldeLorV20
    {
        private static readonly List<KeyValuePair<string, string>> Erros = new List<KeyValuePair<string, string>>();

        public static KeyValuePair<string, string> ObterErroPorCodigo(string codigo)
        {
            return Erros.FirstOrDefault(e => e.Key == codigo);
        }
    }
}
