/*
 * Builds test data for reasons attached to bank return occurrences. One method builds a single
 * RetornoCobrancaOcorrenciaMotivo with defaults, and the other returns three reason rows as
 * dictionaries. In those rows, ReturnOfBankOccId, Code and Description stand for OcorrenciaId,
 * Motivo and Descricao.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.RetornosBancarios;

public static class DadosDeRetornoCobrancaOcorrenciaMotivoParaTeste
{
    /// <summary>
    /// The defaults, occurrence 9 and code "10", appear in none of the listed rows.
    /// </summary>
    public static RetornoCobrancaOcorrenciaMotivo ObterRetornoCobrancaOcorrenciaMotivo(
        int ocorrenciaId = 9,
        string motivo = "10",
        string descricao = "Novo motivo"
    )
    {
        return new RetornoCobrancaOcorrenciaMotivo
        {
            OcorrenciaId = ocorrenciaId,
            Motivo = motivo,
            Descricao = descricao
        };
    }

    public static List<Dictionary<string, object>> ObterMotivosDeOcorrenciaParaTeste()
    {
        // Occurrence 1 has two reasons and occurrence 2 has one. Codes are strings, so leading
        // zeros such as "01" are kept.
        return [
            new()
            {
                ["ReturnOfBankOccId"] = 1,
                ["Code"] = "01",
                ["Description"] = "Código inválido"
            },
            new()
            {
                ["ReturnOfBankOccId"] = 1,
                ["Code"] = "02",
                ["Description"] = "Agência inválida"
            },
            new()
            {
                ["ReturnOfBankOccId"] = 2,
                ["Code"] = "03",
                ["Description"] = "Conta inválida"
            }
        ];
    }
}
