/*
 * Supplies test fixtures for bank return configuration in two shapes: one method builds a single
 * RetornoBancoConfiguracao, and the other returns three rows as string-keyed dictionaries. The
 * dictionary keys do not use the entity's property names. For example, "Bank" stands for BancoId,
 * "ModeId" for ModalidadeId and "BoeStatusId" for BoletoStatus, so the two shapes match by field
 * meaning, not by name.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.RetornosBancarios;

public static class DadosDeRetornoBancoConfiguracaoParaTeste
{
    /// <summary>
    /// Every argument has a default, so a test passes only the fields it cares about. Called with
    /// no arguments, it gives bank 1, code "02", situation 1, mode 1 and status 2, which are the
    /// values of the first row of ObterConfiguracoesParaTeste.
    /// </summary>
    public static RetornoBancoConfiguracao ObterRetornoBancoConfiguracao(
        int bancoId = 1,
        string ocorrenciaCodigo = "02",
        string ocorrenciaNome = "Entrada confirmada",
        int situacao = 1,
        int modalidadeId = 1,
        int boletoStatus = 2
    )
    {
        return new RetornoBancoConfiguracao
        {
            BancoId = bancoId,
            OcorrenciaCodigo = ocorrenciaCodigo,
            OcorrenciaNome = ocorrenciaNome,
            Situacao = situacao,
            ModalidadeId = modalidadeId,
            BoletoStatus = boletoStatus,
        };
    }

    public static List<Dictionary<string, object>> ObterConfiguracoesParaTeste()
    {
        // Each call builds a new list and new dictionaries, so a test may change the result
        // without touching another test's copy. Two rows share bank 1 and differ in occurrence
        // code, situation and status, while the third uses bank 341 and mode 2.
        return [
            new()
            {
                ["Bank"] = 1,
                ["OccurrenceCode"] = "02",
                ["OccurrenceName"] = "Entrada confirmada",
                ["Situation"] = 1,
                ["ModeId"] = 1,
                ["BoeStatusId"] = 2
            },
            new()
            {
                ["Bank"] = 1,
                ["OccurrenceCode"] = "06",
                ["OccurrenceName"] = "Liquidação",
                ["Situation"] = 2,
                ["ModeId"] = 1,
                ["BoeStatusId"] = 3
            },
            new()
            {
                ["Bank"] = 341,
                ["OccurrenceCode"] = "03",
                ["OccurrenceName"] = "Entrada rejeitada",
                ["Situation"] = 3,
                ["ModeId"] = 2,
                ["BoeStatusId"] = 7
            }
        ];
    }
}
