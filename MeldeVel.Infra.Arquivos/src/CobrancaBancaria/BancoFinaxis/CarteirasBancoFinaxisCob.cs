/*
 * Holds Finaxis carteira codes; simple billing uses "10".
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoFinaxis
{
    public class CarteirasBancoFinaxisCob
    {
        public const string Simples = "10";
    }
}
