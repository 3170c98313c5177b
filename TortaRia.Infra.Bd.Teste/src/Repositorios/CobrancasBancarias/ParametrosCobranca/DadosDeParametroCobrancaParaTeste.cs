/*
 * Builds rows of general billing parameters as dictionaries keyed by column-style names, for
 * repository tests. ObterParametro copies each of its defaulted arguments into one key with no
 * checks or conversion, and ObterParametrosParaTeste calls it with every argument spelled out to
 * return three fixed rows.
 */
using System.Collections.Generic;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ParametrosCobranca;

public static class DadosDeParametroCobrancaParaTeste
{
    /// <summary>
    /// ObterParametrosParaTeste passes these arguments by position, so adding or reordering a
    /// parameter here silently shifts the meaning of every value in those calls.
    /// </summary>
    public static Dictionary<string, object> ObterParametro(
        string computador = "PC-01",
        int empresaId = 1,
        string usuario = "manager",
        bool gerarBoletoAutomaticamente = true,
        bool imprimirBoletoComANota = false,
        bool naoExibirDocumentoImpresso = false,
        bool naoExibirJanelaDeImpressao = false,
        string impressoraDeDocumento = "IMPRESSORA-DOC-01",
        string impressoraDeBoleto = "IMPRESSORA-BOE-01",
        int modeloId = 1,
        string serie = "SERIE-01",
        string projeto = "PROJETO-01",
        bool imprimirDanfeJuntoComBoleto = false,
        int numeroCopiaBoleto = 1,
        int numeroCopiaDanfe = 1,
        bool naoExibirParcelaNaoGeradaBoleto = false,
        bool exibirParcelas = true,
        bool visualizarBoletosNoCentroDeImpressaoAposGerados = false)
    {
        // Keys are stored exactly as written, including "ProceNoShowDocPrintedssError", so a
        // lookup with any other spelling will not find the value.
        return new Dictionary<string, object>
        {
            ["Computer"] = computador,
            ["CompanyID"] = empresaId,
            ["UserName"] = usuario,
            ["AutoCreateBOE"] = gerarBoletoAutomaticamente,
            ["AutoPrintBOE"] = imprimirBoletoComANota,
            ["ProceNoShowDocPrintedssError"] = naoExibirDocumentoImpresso,
            ["NoShowPrinterBox"] = naoExibirJanelaDeImpressao,
            ["PrinterDocument"] = impressoraDeDocumento,
            ["PrinterBOE"] = impressoraDeBoleto,
            ["ModelID"] = modeloId,
            ["SeriesStr"] = serie,
            ["PrjCode"] = projeto,
            ["PrintDanfe"] = imprimirDanfeJuntoComBoleto,
            ["NrPrintBoe"] = numeroCopiaBoleto,
            ["NrPrintDanfe"] = numeroCopiaDanfe,
            ["NaoExibirParcelaNaoGeradaBoleto"] = naoExibirParcelaNaoGeradaBoleto,
            ["ExibirParcelas"] = exibirParcelas,
            ["VisualizarBoletosNoCentroDeImpressaoAposGerados"] = visualizarBoletosNoCentroDeImpressaoAposGerados
        };
    }

    public static List<Dictionary<string, object>> ObterParametrosParaTeste()
    {
        // The rows differ only in computer, company, user, the first two flags and the copy
        // counts: PC-01 and PC-03 share company 1 but have different users, and PC-02 turns off
        // automatic creation, turns on printing with the note, and asks for two copies of each
        // print.
        return
        [
            ObterParametro("PC-01", 1, "manager", true, false, false, false, "IMPRESSORA-DOC-01", "IMPRESSORA-BOE-01", 1, "SERIE-01", "PROJETO-01", false, 1, 1, false, true, false),
            ObterParametro("PC-02", 2, "manager", false, true, false, false, "IMPRESSORA-DOC-01", "IMPRESSORA-BOE-01", 1, "SERIE-01", "PROJETO-01", false, 2, 2, false, true, false),
            ObterParametro("PC-03", 1, "outro.usuario", false, false, false, false, "IMPRESSORA-DOC-01", "IMPRESSORA-BOE-01", 1, "SERIE-01", "PROJETO-01", false, 1, 1, false, true, false)
        ];
    }
}
