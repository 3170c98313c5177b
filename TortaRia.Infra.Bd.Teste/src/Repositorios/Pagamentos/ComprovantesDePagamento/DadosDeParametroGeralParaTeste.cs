/*
 * Creates general parameters for tests that set only the PDF DPI adjustment flag, which is off by
 * default, and leave every other setting at its default.
 */
using MeldeVel.Dominio.ParametroGerais;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.ComprovantesDePagamento;

public static class DadosDeParametroGeralParaTeste
{
    public static ParametroGeral ObterParametroGeral(bool ajustarDpiNoPdf = false)
    {
        var parametro = new ParametroGeral()
        {
            AjustarDpiNoPdf = ajustarDpiNoPdf
        };

        return parametro;
    }
}
