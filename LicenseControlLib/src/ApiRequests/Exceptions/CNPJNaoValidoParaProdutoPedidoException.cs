/*
 * Exception carrying only a caller-supplied message, with no default.
 */
namespace LicenseControlLib.ApiRequests.Exceptions;

public class CNPJNaoValidoParaProdutoPedidoException : Exception
{
    public CNPJNaoValidoParaProdutoPedidoException(string message) : base(message)
    {
    }
}
