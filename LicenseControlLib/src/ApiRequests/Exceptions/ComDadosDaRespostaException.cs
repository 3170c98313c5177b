/*
 * Exception that keeps the requested resource and the raw response body next to its message, and
 * prints them through ToString.
 */
namespace LicenseControlLib.ApiRequests.Exceptions;

public class ComDadosDaRespostaException : Exception
{
    /// <summary>
    /// A null message falls back to the fixed connection-failure text; resource and response
    /// content may stay null.
    /// </summary>
    public ComDadosDaRespostaException(
        string message = null,
        string resource = null,
        string responseContent = null,
        Exception innerException = null) :
        base(message ?? "Não foi possivel conectar ao servidor remoto", innerException)
    {
        Resource = resource;
        ResponseContent = responseContent;
    }

    public string Resource { get; }
    public string ResponseContent { get; }

    /// <summary>
    /// Joins lines with CRLF; the Resource line is always written, while the response content and
    /// inner exception lines appear only when present.
    /// </summary>
    public override string ToString()
    {
        var lines = new List<string>
        {
            $"{GetType().Name}: {Message}",
            $"Resource: {Resource}"
        };

        if (!string.IsNullOrEmpty(ResponseContent))
        {
            lines.Add($"Response Content: {ResponseContent}");
        }

        lines.Add($"StackTrace: {StackTrace}");

        if (InnerException != null)
        {
            lines.Add($"InnerException: {InnerException}");
        }

        return string.Join("\r\n", lines);
    }
}
