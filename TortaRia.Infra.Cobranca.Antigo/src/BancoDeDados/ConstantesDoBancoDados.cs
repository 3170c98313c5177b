namespace TortaRia.Infra.Cobranca.Antigo.BancoDeDados
{
    public class ConstantesDoBancoDados
    {
        /// <summary>
        /// Same database name that DbMeldeVel uses when not in a hosted environment.
        /// </summary>
        public const string BancoDeDadosDoAddOn = "IntegrationBank";
    }
}
