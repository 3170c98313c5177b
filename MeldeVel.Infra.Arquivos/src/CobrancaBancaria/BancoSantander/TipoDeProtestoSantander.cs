/*
 * Santander protest codes as strings: "0" to "3" for protest options, "9" for automatic
 * cancellation.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander
{
    public class TipoDeProtestoSantander
    {
        public const string NaoProtestar = "0";
        public const string ProtestarEmDiasCorridos = "1";
        public const string ProtestarEmDiasUteis = "2";
        public const string UtilizarPerfilBeneficiario = "3";
        public const string CancelamentoProtestoAutomatico = "9";
    }
}
