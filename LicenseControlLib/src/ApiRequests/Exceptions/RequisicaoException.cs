/*
 * Exception for a failed request, naming the path and keeping the inner exception.
 */
namespace LicenseControlLib.ApiRequests.Exceptions;

public class RequisicaoException : Exception
{
    public RequisicaoException(string path, Exception? innerException) : base($"Ocorreu um erro ao requisitar para {path}.", innerException)
    {
    }
}
