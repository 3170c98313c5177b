using System.Collections.Generic;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ProcessosDeMigracao.B1Bank;

/// <summary>
/// Fornece dados de teste para os layouts das carteiras B1 Bank.
/// </summary>
public static class DadosDeCarteiraLayoutB1BankParaTeste
{
    /// <summary>
    /// Gera um registro simulado de layout de carteira bancária
    /// </summary>
    public static Dictionary<string, object?> ObterCarteiraLayoutB1Bank(
        string carteiraCodigo,
        string banco = "001",
        string nomeDoBanco = "Banco Um",
        string carteira = "17",
        string layout = "240"
    )
        => new()
        {
            ["Code"] = carteiraCodigo,   // FK → B1Bank.Code (chave simulada)
            ["U_cdBanco"] = banco,            // código do banco
            ["U_nmBanco"] = nomeDoBanco,      // nome do banco
            ["U_numCart"] = carteira,         // número da carteira
            ["U_TamLay"] = layout             // tamanho do layout
        };

    /// <summary>
    /// Retorna uma lista de múltiplos layouts vinculados às carteiras de teste.
    /// </summary>
    public static List<Dictionary<string, object?>> ObterLayoutsParaTeste()
        => new()
        {
            ObterCarteiraLayoutB1Bank(
                carteiraCodigo: "CARTEIRA-1",
                banco: "001",
                nomeDoBanco: "Banco Um",
                carteira: "17",
                layout: "240"
            ),

            ObterCarteiraLayoutB1Bank(
                carteiraCodigo: "CARTEIRA-2",
                banco: "341",
                nomeDoBanco: "Banco Dois",
                carteira: "109",
                layout: "400"
            )
        };
}
