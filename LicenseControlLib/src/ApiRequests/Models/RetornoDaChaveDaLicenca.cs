namespace LicenseControlLib.ApiRequests.Models;

/// <summary>
/// Adds the licence key that the server hands over to the licence fields.
/// </summary>
public class RetornoDaChaveDaLicenca : RetornoDaLicenca
{
    public string chave_da_licenca;
}
