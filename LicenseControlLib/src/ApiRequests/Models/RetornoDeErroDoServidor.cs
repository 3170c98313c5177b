/*
 * Server error payload; Mensagem and Codigo are aliases that read and write the snake_case
 * properties.
 */
namespace LicenseControlLib.ApiRequests.Models;

public class RetornoDeErroDoServidor
{
    public string message { get; set; }
    public string Mensagem { get => message; set => message = value; }
    public string error_code { get; set; }
    public string Codigo { get => error_code; set => error_code = value; }
}
