/*
 * Builds a HANA connection parameter from a server string that may carry a tenant before '@'.
 */
namespace MeldeVel.Infra.Tipos.Extensoes
{
    public static class ServidorHanaExtensoes
    {
        private const char SeparadorDeTenant = '@';

        public static string ParametroDeServidorHana(this string servidor)
        {
            // "TENANT@host:30015" yields Server=host:30015;DATABASENAME=TENANT. "@host" drops the
            // empty tenant. No '@', including null, yields just Server= with the input.
            var indice = servidor?.IndexOf(SeparadorDeTenant) ?? -1;

            if (indice < 0)
                return $"Server={servidor}";

            var nomeTenant = servidor?.Substring(0, indice);
            var servidorSemTenant = servidor?.Substring(indice + 1);
            return string.IsNullOrWhiteSpace(nomeTenant) ?
                $"Server={servidorSemTenant}" :
                $"Server={servidorSemTenant};DATABASENAME={nomeTenant}";
        }
    }
}
