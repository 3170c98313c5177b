/*
 * Builds database-specific SQL fragments. It picks the null-replacement function for HANA or SQL
 * Server from the shared Connection and adds the IV_IB_ prefix to object names.
 */
using Nampula.DI;

namespace TortaRia.Infra.Cobranca.Antigo.Common
{
    public static class DataBaseConstants
    {
        public static string HanaIsnullFunction = "IFNULL";
        public static string SqlServerIsnullFunction = "IsNull";
        public static string ObterFuncaoIsNullDoBancoDeDados()
        {
            return Connection.Instance.IsHana
                ? HanaIsnullFunction
                : SqlServerIsnullFunction;
        }

        public static string PrefixoDeTabela(this string objectName) => $"IV_IB_{objectName}";
        public static string ObterPrefixoDeTabelaCobranca(this string nomeDaTabela) => $"IV_IB_{nomeDaTabela}";
        /// <summary>
        /// The prefix is added only in hosted environments; otherwise the name is returned as is,
        /// with null becoming an empty string.
        /// </summary>
        public static string ObterPrefixoDaMigrationCobranca(this string objectName)
            => Connection.Instance.ConnectionParameter.IsHostedEnvironment
                ? $"IV_IB_{objectName}"
                : objectName ?? "";
    }
}
