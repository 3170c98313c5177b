/*
 * Builds the expected user-field definitions for five cost centres, all on the same document
 * table, for repository tests to compare against. The public method calls the private builder once
 * for each number from 1 to 5, and each field differs only in its description and alias suffix.
 */
using Dominio = MeldeVel.Dominio;
using MeldeVel.Dominio.Sbo.CamposDeUsuario;


namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.CentrosDeCusto;

public static class DadosCampoDeUsuarioDoSapParaTeste
{
    private const string TabelaDeDocumentoDeCompra = "OPCH";

    public static List<Dominio.Sbo.CamposDeUsuario.CampoDeUsuarioDoSap> ObterCamposDeUsuarioCentroDeCustoParaTeste() =>
    [
        ObterCampoDeUsuarioCentroDeCusto(1),
        ObterCampoDeUsuarioCentroDeCusto(2),
        ObterCampoDeUsuarioCentroDeCusto(3),
        ObterCampoDeUsuarioCentroDeCusto(4),
        ObterCampoDeUsuarioCentroDeCusto(5)
    ];

    /// <summary>
    /// For number 3 this gives Descr "Centro de Custo 3" and AliasID "IV_IB_CentroDeCusto3",
    /// alphanumeric with EditSize 11 on table OPCH.
    /// </summary>
    private static Dominio.Sbo.CamposDeUsuario.CampoDeUsuarioDoSap ObterCampoDeUsuarioCentroDeCusto(int numeroDoCentroDeCusto)
    {
        return new Dominio.Sbo.CamposDeUsuario.CampoDeUsuarioDoSap
        {
            Descr = $"Centro de Custo {numeroDoCentroDeCusto}",
            Type = TiposDeCamposDoSap.Alphanumeric,
            SubType = SubTiposDeCamposDoSap.Nenhum,
            EditSize = 11,
            AliasID = $"IV_IB_CentroDeCusto{numeroDoCentroDeCusto}",
            TableID = TabelaDeDocumentoDeCompra
        };
    }
}
