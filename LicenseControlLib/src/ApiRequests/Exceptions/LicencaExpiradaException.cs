/*
 * Exception whose message names the product whose license expired.
 */
namespace LicenseControlLib.ApiRequests.Exceptions;

public class LicencaExpiradaException : Exception
{
    public LicencaExpiradaException(string produto) : base($"Licença expirada para produto {produto}")
    {
    }
}
