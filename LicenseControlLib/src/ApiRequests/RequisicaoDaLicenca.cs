/*
 * Carries what the licence server is told about this installation and flattens it into the
 * snake_case object that ServidorDeLicencaApi serialises as the request body. The environment data
 * is fixed at construction, while the licence hash and tax IDs are set afterwards.
 */
using LicenseControlLib.ApiRequests.Interfaces;

namespace LicenseControlLib.ApiRequests;

/// <summary>
/// What the licence server is told about this installation: product, SAP identifiers, versions,
/// user and the company tax IDs.
/// </summary>
public class RequisicaoDaLicenca : IRequisicaoDaLicenca, IComIdDaLicenca
{
    public RequisicaoDaLicenca(DadosDoAmbiente dadosDoAmbiente)
    {
        // A null argument gets an empty DadosDoAmbiente, so InSnakeCase can read its properties
        // without a null check.
        DadosDoAmbiente = dadosDoAmbiente ?? new DadosDoAmbiente();
    }

    public DadosDoAmbiente DadosDoAmbiente { get; }
    public string HashLicenseId { get; set; }
    public List<string> Cnpjs { get; set; } = new List<string>();
    public string Cnpj { get; set; }

    public object InSnakeCase() => new
    {
        hash_license_id = HashLicenseId,
        produto = DadosDoAmbiente.ProductName,
        numero_do_sistema = DadosDoAmbiente.SystemNumber,
        numero_da_instalacao = DadosDoAmbiente.InstallNumber,
        chave_de_hardware = DadosDoAmbiente.HardwareKey,
        versao_do_sap = DadosDoAmbiente.SapVersion,
        versao_do_banco = DadosDoAmbiente.DataBaseVersion,
        versao_do_addon = DadosDoAmbiente.AddOnVersion,
        banco_de_dados = DadosDoAmbiente.DataBase,
        usuario = DadosDoAmbiente.LoggedUser,
        cnpjs = Cnpjs,
        cnpj = Cnpj
    };
}
