/*
 * Holds one compile-time string constant shared by the service code.
 */
namespace MeldeVel.Service.Configuration
{
    public class ConstantesDosServicos
    {
        public const string BancoDeDadosDoAddOn = "IntegrationBank";
    }
}
