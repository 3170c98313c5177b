/*
 * Builds database object names for the add-on's tables by putting the IV_IB_ prefix before a name.
 * It also answers environment questions from one static TipoDeAmbiente shared by the whole
 * process.
 */
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.CobrancaBancaria.TipoDeAmbiente;


namespace MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados
{
    public static class ExtencoesParaObjetosDoBancoDeDados
    {
        /// <summary>
        /// Process-wide and unset until assigned; PrefixoDaMigrationCobranca and EhAmbienteCcc read
        /// it, so it must be set before either is called.
        /// </summary>
        public static ITipoDeAmbiente TipoDeAmbiente { get; set; }

        public static string PrefixoDeTabela(string objectName)
        {
            return "IV_IB_" + objectName;
        }

        public static string PrefixoDaCobranca(string objectName)
        {
            return "IV_IB_" + objectName;
        }

        public static string PrefixoDaMigrationCobranca(string objectName)
        {
            // The prefix is added only in the cloud environment; elsewhere the bare name is
            // returned, with null turned into an empty string.
            return TipoDeAmbiente.AmbienteCloud ? "IV_IB_" + objectName : objectName ?? "";
        }

        /// <summary>
        /// The billing tables that the pre-migrations create carry the add-on prefix in every
        /// environment (as TortaRia.Infra.Cobranca.Antigo's ObterPrefixoDeTabelaCobranca).
        /// </summary>
        public static string ObterPrefixoDeTabelaCobranca(this ITipoDeAmbiente tipoDeAmbiente, string objectName)
        {
            return "IV_IB_" + objectName;
        }

        public static bool EhAmbienteCcc()
        {
            return TipoDeAmbiente.AmbienteCloud;
        }
    }
}
