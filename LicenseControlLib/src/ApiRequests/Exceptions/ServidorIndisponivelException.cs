/*
 * Server-unreachable variant of ComDadosDaRespostaException that inherits its resource, response
 * content and ToString output, with the same default message.
 */
namespace LicenseControlLib.ApiRequests.Exceptions;

public class ServidorIndisponivelException : ComDadosDaRespostaException
{
    public ServidorIndisponivelException(
        string message = null,
        string resource = null,
        string responseContent = null,
        Exception innerException = null) :
        base(message ?? "Não foi possivel conectar ao servidor remoto", resource, responseContent, innerException)
    {

    }
}
