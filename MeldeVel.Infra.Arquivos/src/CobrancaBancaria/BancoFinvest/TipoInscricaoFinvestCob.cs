/*
 * Codes for the payer inscription type field: "0" not informed, "1" CPF, "2" CNPJ.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoFinvest
{
    public class TipoInscricaoFinvestCob
    {
        public const string NaoInformado = "0";
        public const string Cpf = "1";
        public const string Cnpj = "2";
    }
}
