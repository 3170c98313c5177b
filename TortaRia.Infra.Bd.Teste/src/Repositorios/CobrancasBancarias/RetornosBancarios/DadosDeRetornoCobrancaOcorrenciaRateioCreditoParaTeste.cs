/*
 * Provides fixtures for credit apportionment rows, where one occurrence's credit is split across
 * branches and ledger accounts. One method builds a single RetornoCobrancaOcorrenciaRateioCredito
 * in which every field can be overridden. The other returns three rows as dictionaries keyed by
 * that entity's own property names, unlike the other fixtures of this kind.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.RetornosBancarios;

public static class DadosDeRetornoCobrancaOcorrenciaRateioCreditoParaTeste
{
    /// <summary>
    /// The defaults (occurrence 9, control "CTRL-9", our number "90001") collide with no listed
    /// row. Banco, Agencia, Conta and ContaContabil are strings, so leading zeros such as "001" and
    /// separators such as the dots in "1.01.09" are kept. OcorrenciaCodigo is an int here, while
    /// occurrence codes are strings in the bank configuration fixtures.
    /// </summary>
    public static RetornoCobrancaOcorrenciaRateioCredito ObterRetornoCobrancaOcorrenciaRateioCredito(
        int ocorrenciaCodigo = 9,
        string numeroControle = "CTRL-9",
        string nossoNumero = "90001",
        string banco = "237",
        string agencia = "1234",
        string conta = "12345",
        decimal valorCredito = 90m,
        decimal valorEncargo = 0m,
        int filialId = 1,
        string contaContabil = "1.01.09"
    )
    {
        return new RetornoCobrancaOcorrenciaRateioCredito
        {
            OcorrenciaCodigo = ocorrenciaCodigo,
            NumeroControle = numeroControle,
            NossoNumero = nossoNumero,
            Banco = banco,
            Agencia = agencia,
            Conta = conta,
            ValorCredito = valorCredito,
            ValorEncargo = valorEncargo,
            FilialId = filialId,
            ContaContabil = contaContabil
        };
    }

    public static List<Dictionary<string, object>> ObterRateiosParaTeste()
    {
        // The first two rows share occurrence 1, control "CTRL-1" and our number "10001", but
        // differ in account, branch and ledger account. They split 100 of credit as 70 plus 30,
        // with charges of 2 and 1, so summing occurrence 1 gives a credit of 100 and charges of 3.
        // Occurrence 2 has a single row of 200 with no charge.
        return
        [
            new()
            {
                ["OcorrenciaCodigo"] = 1,
                ["NumeroControle"] = "CTRL-1",
                ["NossoNumero"] = "10001",
                ["Banco"] = "001",
                ["Agencia"] = "1234",
                ["Conta"] = "12345-6",
                ["ValorCredito"] = 70m,
                ["ValorEncargo"] = 2m,
                ["FilialId"] = 1,
                ["ContaContabil"] = "1.01.01"
            },
            new()
            {
                ["OcorrenciaCodigo"] = 1,
                ["NumeroControle"] = "CTRL-1",
                ["NossoNumero"] = "10001",
                ["Banco"] = "001",
                ["Agencia"] = "1234",
                ["Conta"] = "98765-4",
                ["ValorCredito"] = 30m,
                ["ValorEncargo"] = 1m,
                ["FilialId"] = 2,
                ["ContaContabil"] = "1.01.02"
            },
            new()
            {
                ["OcorrenciaCodigo"] = 2,
                ["NumeroControle"] = "CTRL-2",
                ["NossoNumero"] = "10002",
                ["Banco"] = "341",
                ["Agencia"] = "5678",
                ["Conta"] = "55555-5",
                ["ValorCredito"] = 200m,
                ["ValorEncargo"] = 0m,
                ["FilialId"] = 1,
                ["ContaContabil"] = "1.01.03"
            }
        ];
    }
}
