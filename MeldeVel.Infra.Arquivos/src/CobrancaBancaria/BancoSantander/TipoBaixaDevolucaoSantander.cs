/*
 * Santander write-off and return option codes, held as strings "1" to "3".
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander
{
    public class TipoBaixaDevolucaoSantander
    {
        public const string BaixarDevolver = "1";
        public const string NaoBaixarNaoDevolver = "2";
        public const string UtilizarPerfilBeneficiario = "3";
    }
}
