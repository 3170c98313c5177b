/*
 * Santander Pix key type codes as strings: "0" for none, "1" to "5" for key kinds.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander
{
    public class TipoChavePixSantander
    {

        public const string NaoInformado = "0";
        public const string Cpf = "1";
        public const string Cnpj = "2";
        public const string Celular = "3";
        public const string Email = "4";
        public const string ChaveAleatoria = "5";
    }
}
