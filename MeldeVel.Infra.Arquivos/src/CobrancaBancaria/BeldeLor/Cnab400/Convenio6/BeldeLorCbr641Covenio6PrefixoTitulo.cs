/*
 * Defines three string constants used as title prefixes: SD, AIU and AI.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab400.Convenio6
{
    public class BeldeLorCbr641Covenio6PrefixoTitulo
    {
        public const string PrefixoSd = "SD";

        public const string PrefixoAiu = "AIU";

        public const string PrefixoAi = "AI";
    }
}
