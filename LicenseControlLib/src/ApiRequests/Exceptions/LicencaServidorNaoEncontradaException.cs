/*
 * Exception for a license missing on the server; a null message uses a fixed default.
 */
namespace LicenseControlLib.ApiRequests.Exceptions;

public class LicencaServidorNaoEncontradaException : Exception
{
    public LicencaServidorNaoEncontradaException(
        string message = null) : base(message ?? "Licença não encontrada no servidor")
    {
    }
}
