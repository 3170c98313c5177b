using System.Collections.Generic;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ProcessosDeMigracao.B1Bank;

/// <summary>
/// Fornece dados de teste para o detalhe (@LINHAS) dos layouts de carteira do B1 Bank.
/// </summary>
public static class DadosDeCarteiraLayoutLinhaB1BankParaTeste
{
    /// <summary>
    /// Gera um registro simulado da linha de layout associada a um layout de carteira.
    /// </summary>
    public static Dictionary<string, object?> ObterCarteiraLayoutLinhaB1Bank(
        string layoutCodigo,
        string linha = "1",
        string ativo = "Y",
        string campo = "NossoNumero",
        string posicaoIni = "38",
        string tamanho = "20",
        string sessao = "Detalhe" // pode ser Header, Detalhe, Trailler
    )
        => new()
        {
            ["Code"] = layoutCodigo,     // FK → B1Bank_Arq_Layout.Code
            ["LineId"] = linha,          // identificador da linha do layout
            ["U_Ativo"] = ativo,         // flag de ativação da linha
            ["U_nmCampo"] = campo,       // nome do campo dentro da linha
            ["U_psIni"] = posicaoIni,    // posição inicial do campo
            ["U_Tamanho"] = tamanho,     // tamanho do campo
            ["U_Sessao"] = sessao        // seção do layout
        };

    /// <summary>
    /// Retorna uma lista de múltiplas linhas vinculadas aos layouts de teste.
    /// </summary>
    public static List<Dictionary<string, object?>> ObterLinhasDosLayoutsParaTeste()
        => new()
        {
            ObterCarteiraLayoutLinhaB1Bank(
                layoutCodigo: "CARTEIRA-1",
                linha: "1",
                ativo: "Y",
                campo: "NossoNumero",
                posicaoIni: "38",
                tamanho: "20",
                sessao: "Detalhe"
            ),

            ObterCarteiraLayoutLinhaB1Bank(
                layoutCodigo: "CARTEIRA-2",
                linha: "1",
                ativo: "Y",
                campo: "Valor",
                posicaoIni: "81",
                tamanho: "15",
                sessao: "Detalhe"
            )
        };
}
