/*
 * Exception for a system missing on the server, with a caller-supplied message.
 */
namespace LicenseControlLib.ApiRequests.Exceptions;

public class SistemaServidorNaoEncontradoException : Exception
{
    public SistemaServidorNaoEncontradoException(string message) : base(message)
    {
    }
}
