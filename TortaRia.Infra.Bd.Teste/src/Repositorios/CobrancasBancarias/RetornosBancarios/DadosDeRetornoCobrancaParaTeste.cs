/*
 * Supplies fixtures for bank return headers. ObterRetornoCobranca builds one RetornoCobranca with
 * overridable status, contract, file name, bank debit, dates, processing user and five profit
 * centre codes. ObterRetornosDeCobrancaParaTeste returns three header rows as dictionaries in
 * another naming, such as ContractBank, TotalDebitBank and OcrCode. These rows also carry flags
 * that the single-entity builder does not set. The rows differ from one another in status,
 * contract, file name case, flags, retry count, user and year.
 */
using System;
using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.RetornosBancarios;

public static class DadosDeRetornoCobrancaParaTeste
{
    /// <summary>
    /// Contract 30 and file name "retorno-novo.ret" appear in no listed row, so a default entity
    /// does not clash with them. When null, both dates fall back to the same fixed date, because
    /// DateTime optional parameters need constant defaults. The default 15 is an int literal that
    /// converts implicitly to decimal.
    /// </summary>
    public static RetornoCobranca ObterRetornoCobranca(
        int status = 1,
        int contratoId = 30,
        string descricao = "retorno-novo.ret",
        decimal debitoDoBanco = 15,
        DateTime? dataArquivo = null,
        DateTime? dataProcesso = null,
        string usuarioProcesso = "manager",
        string centroDeLucro = "1.01.01",
        string centroDeLucro2 = "1.01.02",
        string centroDeLucro3 = "1.01.03",
        string centroDeLucro4 = "1.01.04",
        string centroDeLucro5 = "1.01.05"
    )
    {
        // Only these twelve properties are set, and every other property of RetornoCobranca keeps
        // whatever the entity gives it by default.
        return new RetornoCobranca
        {
            Status = status,
            ContratoId = contratoId,
            Descricao = descricao,
            DebitoDoBanco = debitoDoBanco,
            DataArquivo = dataArquivo ?? new DateTime(2026, 08, 14),
            DataProcesso = dataProcesso ?? new DateTime(2026, 08, 14),
            UsuarioProcesso = usuarioProcesso,
            CentroDeLucro = centroDeLucro,
            CentroDeLucro2 = centroDeLucro2,
            CentroDeLucro3 = centroDeLucro3,
            CentroDeLucro4 = centroDeLucro4,
            CentroDeLucro5 = centroDeLucro5
        };
    }

    public static List<Dictionary<string, object>> ObterRetornosDeCobrancaParaTeste()
    {
        // Rows 1 and 3 carry the same file name, differing only in case, under contracts 10 and
        // 20. Rows 1 and 2 share contract 10 and have different file names.
        return [
            new()
            {
                // Only row 2 sets DebitBankManual and EnableCenterCost, with TotalDebitBankManual
                // equal to its TotalDebitBank of 20. Only row 3 sets both Not… flags, is dated a
                // year earlier and has another user. ErroProcessamento is false in every row, and
                // NrTentativaProcessamento runs 0, 1, 2.
                ["Status"] = 1,
                ["ContractBank"] = 10,
                ["Description"] = "retorno-001.ret",
                ["TotalDebitBank"] = 10m,
                ["DebitBankManual"] = false,
                ["TotalDebitBankManual"] = 0m,
                ["EnableCenterCost"] = false,
                ["OcrCode"] = "1.01.01",
                ["OcrCode2"] = "1.01.02",
                ["OcrCode3"] = "1.01.03",
                ["OcrCode4"] = "1.01.04",
                ["OcrCode5"] = "1.01.05",
                ["NotAccountExpense"] = false,
                ["NotAddJournalEntryWithoutValue"] = false,
                ["ReturnDateFile"] = new DateTime(2026, 08, 10),
                ["ErroProcessamento"] = false,
                ["NrTentativaProcessamento"] = 0,
                ["UsuarioProcesso"] = "manager",
                ["DataProcesso"] = new DateTime(2026, 08, 10, 10, 00, 00)
            },
            new()
            {
                ["Status"] = 2,
                ["ContractBank"] = 10,
                ["Description"] = "retorno-002.ret",
                ["TotalDebitBank"] = 20m,
                ["DebitBankManual"] = true,
                ["TotalDebitBankManual"] = 20m,
                ["EnableCenterCost"] = true,
                ["OcrCode"] = "2.01.01",
                ["OcrCode2"] = "2.01.02",
                ["OcrCode3"] = "2.01.03",
                ["OcrCode4"] = "2.01.04",
                ["OcrCode5"] = "2.01.05",
                ["NotAccountExpense"] = false,
                ["NotAddJournalEntryWithoutValue"] = false,
                ["ReturnDateFile"] = new DateTime(2026, 08, 11),
                ["ErroProcessamento"] = false,
                ["NrTentativaProcessamento"] = 1,
                ["UsuarioProcesso"] = "manager",
                ["DataProcesso"] = new DateTime(2026, 08, 11, 10, 00, 00)
            },
            new()
            {
                ["Status"] = 3,
                ["ContractBank"] = 20,
                ["Description"] = "RETORNO-001.RET",
                ["TotalDebitBank"] = 30m,
                ["DebitBankManual"] = false,
                ["TotalDebitBankManual"] = 0m,
                ["EnableCenterCost"] = false,
                ["OcrCode"] = "3.01.01",
                ["OcrCode2"] = "3.01.02",
                ["OcrCode3"] = "3.01.03",
                ["OcrCode4"] = "3.01.04",
                ["OcrCode5"] = "3.01.05",
                ["NotAccountExpense"] = true,
                ["NotAddJournalEntryWithoutValue"] = true,
                ["ReturnDateFile"] = new DateTime(2025, 08, 10),
                ["ErroProcessamento"] = false,
                ["NrTentativaProcessamento"] = 2,
                ["UsuarioProcesso"] = "outro.usuario",
                ["DataProcesso"] = new DateTime(2025, 08, 10, 10, 00, 00)
            }
        ];
    }
}
