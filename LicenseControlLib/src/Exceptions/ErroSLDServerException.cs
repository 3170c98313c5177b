/*
 * Exception with a fixed Portuguese message that embeds the SLD link that failed and asks to check
 * proxy settings and the allow list. The second constructor also keeps the underlying exception as
 * InnerException.
 */
using System;

namespace LicenseControlLib.Exceptions
{
    public class ErroSLDServerException : Exception
    {
        public ErroSLDServerException(string sldLink) : base("Ocorreu um erro ao requisitar o servidor de SLD no caminho: [" + sldLink + "], favor verificar as configurãções de proxy e se o mesmo esta na lista de permissões.")
        {

        }
        public ErroSLDServerException(string sldLink, Exception inner) : base("Ocorreu um erro ao requisitar o servidor de SLD no caminho: [" + sldLink + "], favor verificar as configurãções de proxy e se o mesmo esta na lista de permissões.", inner)
        {

        }
    }
}
