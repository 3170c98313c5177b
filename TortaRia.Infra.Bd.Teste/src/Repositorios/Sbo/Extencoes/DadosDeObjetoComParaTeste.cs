/*
 * Creates a real COM object from the Windows Scripting.Dictionary ProgID for tests that need a
 * live COM instance, and works only on Windows.
 */
using System.Runtime.Versioning;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Extencoes
{
    [SupportedOSPlatform("windows")]
    public static class DadosDeObjetoComParaTeste
    {
        private const string IdentificadorDoDicionarioDoWindowsScripting = "Scripting.Dictionary";

        public static object ObterObjetoComReal()
        {
            // GetTypeFromProgID returns null when the ProgID is not registered, and then
            // CreateInstance throws.
            var tipoDoObjetoCom = System.Type.GetTypeFromProgID(IdentificadorDoDicionarioDoWindowsScripting);
            return System.Activator.CreateInstance(tipoDoObjetoCom);
        }
    }
}
