/*
 * Two-character codes sent in the remittance for the payer's registration type.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoFinaxis;

public class TipoInscricaoFinaxisCob
{
    public const string NaoInformado = "00";
    public const string Cpf = "01";
    public const string Cnpj = "02";
}
