/*
 * Builds fixed import records for the repository tests in two shapes: a domain object with
 * overridable defaults, and raw column-to-value rows for direct insertion into the table. The
 * repository tests' expected counts rest on these three rows: two share a date, two are EmAberto,
 * and every file name differs.
 */
using MeldeVel.Dominio.CobrancaBancaria.ImportacoesBoletos;
using System;
using System.Collections.Generic;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ImportacoesBoletos;

public static class DadosDeBoletosImportacaoParaTeste
{
    /// <summary>
    /// The defaults mirror the first raw row, so a call with no arguments yields the same date,
    /// file, user and status as boletos-01.csv, but with no code.
    /// </summary>
    public static BoletosImportacao ObterBoletosImportacao(
        DateTime? dataImportacao = null,
        string nomeArquivo = "boletos-01.csv",
        string nomeUsuario = "usuario-01",
        StatusBoletoImportacaoEnum status = StatusBoletoImportacaoEnum.EmAberto)
    {
        return new BoletosImportacao
        {
            DataImportacao = dataImportacao ?? new DateTime(2026, 8, 10),
            NomeArquivo = nomeArquivo,
            NomeUsuario = nomeUsuario,
            StatusEnum = status
        };
    }

    public static List<Dictionary<string, object>> ObterImportacoesParaTeste()
    {
        return
        [
            new()
            {
                // The keys act as column names for the table insert, and the status is stored as
                // its integer code through the cast.
                ["DataImportacao"] = new DateTime(2026, 8, 10),
                ["NomeArquivo"] = "boletos-01.csv",
                ["NomeUsuario"] = "usuario-01",
                ["CodigoStatus"] = (int)StatusBoletoImportacaoEnum.EmAberto
            },
            new()
            {
                ["DataImportacao"] = new DateTime(2026, 8, 11),
                ["NomeArquivo"] = "boletos-02.csv",
                ["NomeUsuario"] = "usuario-02",
                ["CodigoStatus"] = (int)StatusBoletoImportacaoEnum.Erro
            },
            new()
            {
                ["DataImportacao"] = new DateTime(2026, 8, 11),
                ["NomeArquivo"] = "boletos-03.csv",
                ["NomeUsuario"] = "usuario-03",
                ["CodigoStatus"] = (int)StatusBoletoImportacaoEnum.EmAberto
            }
        ];
    }
}
