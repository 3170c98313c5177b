/*
 * Two-character codes that ObterTipoDeInscricao writes for the payer's inscription type.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoVortx
{
    public class TipoInscricaoVortxCob
    {
        public const string NaoInformado = "00";
        public const string Cpf = "01";
        public const string Cnpj = "02";
    }
}
