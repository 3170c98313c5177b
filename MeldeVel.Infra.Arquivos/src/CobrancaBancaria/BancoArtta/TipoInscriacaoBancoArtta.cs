/*
 * String codes for the payer inscription type used in the remittance records.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoArtta
{
    public class TipoInscriacaoBancoArtta
    {
        public const string NaoInformado = "0";
        public const string Cpf = "1";
        public const string Cnpj = "2";
        public const string Outros = "9";
    }
}
