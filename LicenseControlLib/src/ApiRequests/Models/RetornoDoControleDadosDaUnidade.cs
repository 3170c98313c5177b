/*
 * Unit-control response that keeps its quantity as text.
 */
namespace LicenseControlLib.ApiRequests.Models;

public class RetornoDoControleDadosDaUnidade : RetornoDaLicenca
{
    public string unidade;

    public string Unidade { get => unidade; set => unidade = value; }
    public string quantidade_da_unidade { get; set; }
    /// <summary>
    /// Parsed on each read: "12" gives 12, null gives 0, and non-numeric text throws
    /// FormatException.
    /// </summary>
    public int QuantidadeDaUnidade { get => Convert.ToInt32(quantidade_da_unidade); set => quantidade_da_unidade = Convert.ToString(value); }
}
