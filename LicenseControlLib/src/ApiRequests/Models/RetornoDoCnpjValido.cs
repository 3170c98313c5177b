/*
 * License response for CNPJ validation, adding nothing to its base.
 */
namespace LicenseControlLib.ApiRequests.Models;

public class RetornoDoCnpjValido : RetornoDaLicenca
{
}
