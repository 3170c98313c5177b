using System.Globalization;

namespace LicenseControlLib.ApiRequests.Models;

/// <summary>
/// One tax ID with the server's last answer about it; the text form is "CNPJ;yyyyMMddHHmmss;1"
/// (1 valid, 0 not).
/// </summary>
public class CNPJVerificado
{
    private const string FormatoDaData = "yyyyMMddHHmmss";

    public CNPJVerificado()
    {
    }

    /// <summary>
    /// Reads the text form; missing or unreadable parts leave the date at MinValue and the ID
    /// invalid, so such an entry is asked again.
    /// </summary>
    public CNPJVerificado(string valor)
    {
        var partes = (valor ?? string.Empty).Split(';');
        CNPJ = partes[0];
        if (partes.Length > 1 && DateTime.TryParseExact(partes[1], FormatoDaData, CultureInfo.InvariantCulture, DateTimeStyles.None, out var data))
            UltimaVerificacao = data;
        Valido = partes.Length > 2 && partes[2] == "1";
    }

    public string CNPJ { get; set; }
    public DateTime UltimaVerificacao { get; set; }
    public bool Valido { get; set; }

    public bool EhMesmoDia() => UltimaVerificacao.Date == DateTime.Today;

    public override string ToString() =>
        $"{CNPJ};{UltimaVerificacao.ToString(FormatoDaData, CultureInfo.InvariantCulture)};{(Valido ? 1 : 0)}";
}
