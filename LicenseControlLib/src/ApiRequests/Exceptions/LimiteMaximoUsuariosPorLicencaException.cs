/*
 * Exception for reaching the per-license user limit, with a caller-supplied message.
 */
namespace LicenseControlLib.ApiRequests.Exceptions;

public class LimiteMaximoUsuariosPorLicencaException : Exception
{
    public LimiteMaximoUsuariosPorLicencaException(
        string message
        ) : base(message)
    {
    }
}
