/*
 * Supplies a branch row for seeding, commands that clear and refill the company tax id, and a
 * mocked company-details service whose multi-branch flag the test chooses.
 */
using MeldeVel.Dominio.DetalhesDaEmpresas;
using Moq;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.TaxOne;

public static class DadosDeFilialParaTeste
{
    internal const string TabelaDeFilial = "OBPL";

    internal const string CnpjDaFilialPrincipal = "11222333000181";
    internal const string CnpjDaEmpresaNosDadosIniciaisDaOadm = "03882840000113";
    internal const string CnpjDoDetalheDaEmpresa = "44555666000199";

    /// <summary>
    /// The UPDATE has no WHERE, so it clears the tax id in every OADM row;
    /// ComandoParaRestaurarOCnpjDaEmpresa writes CnpjDaEmpresaNosDadosIniciaisDaOadm back the same
    /// way.
    /// </summary>
    internal const string ComandoParaRemoverOCnpjDaEmpresa = "UPDATE \"OADM\" SET \"TaxIdNum\" = NULL";
    internal const string ComandoParaRestaurarOCnpjDaEmpresa =
        $"UPDATE \"OADM\" SET \"TaxIdNum\" = '{CnpjDaEmpresaNosDadosIniciaisDaOadm}'";

    private const string NomeDaFilialPrincipal = "Filial Principal";

    public static Dictionary<string, object?> ObterColunasDaFilialPrincipal()
    {
        // BPLId reuses DadosDeDocumentoDeVendaParaTeste.FilialPrincipal, so document rows seeded
        // with the default branch carry this branch's id.
        return new Dictionary<string, object?>
        {
            ["BPLId"] = DadosDeDocumentoDeVendaParaTeste.FilialPrincipal,
            ["BPLName"] = NomeDaFilialPrincipal,
            ["TaxIdNum"] = CnpjDaFilialPrincipal,
        };
    }

    public static IDetalhesDaEmpresa ObterDetalhesDaEmpresa(bool multiplasFiliaisAtivada)
    {
        // The mock answers Obter with the same DetalheDaEmpresa instance for any string, null
        // included; only the multi-branch flag changes between calls.
        var detalhesDaEmpresa = new Mock<IDetalhesDaEmpresa>();

        detalhesDaEmpresa
            .Setup(detalhes => detalhes.Obter(It.IsAny<string>()))
            .Returns(new DetalheDaEmpresa
            {
                Cnpj = CnpjDoDetalheDaEmpresa,
                MultiplasFiliaisAtivada = multiplasFiliaisAtivada,
            });

        return detalhesDaEmpresa.Object;
    }
}
