/*
 * Supplies fixture data for debit return headers: one method builds a RetornoDeDebitoCc from
 * defaults that can be overridden, and the other returns three preset rows as dictionaries keyed
 * by property name.
 */
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.RetornosBancarios;

public static class DadosDeRetornoDeDebitoCcParaTeste
{
    /// <summary>
    /// The dates are nullable because a DateTime cannot be a compile-time parameter default, and a
    /// null argument is replaced with one fixed date.
    /// </summary>
    public static RetornoDeDebitoCc ObterRetornoDeDebitoCc(int contratoId = 30,
        string descricao = "debito-novo.ret",
        DateTime? dataDoArquivo = null,
        DateTime? dataDoProcesso = null,
        string usuarioProcesso = "manager",
        int status = 1)
    {
        dataDoArquivo ??= new DateTime(2026, 8, 14);
        dataDoProcesso ??= new DateTime(2026, 8, 14);
        // After the null-coalescing assignments above, both dates always hold a value, so
        // GetValueOrDefault returns the supplied or fixed date and never DateTime's default.
        return new RetornoDeDebitoCc()
        {
            ContratoId = contratoId,
            Descricao = descricao,
            DataDoArquivo = dataDoArquivo.GetValueOrDefault(),
            DataDoProcesso = dataDoProcesso.GetValueOrDefault(),
            UsuarioProcesso = usuarioProcesso,
            Status = status
        };
    }

    public static List<Dictionary<string, object>> ObterRetornosDeDebitoParaTeste() =>
    [
        new()
        {
            // ContratoId 10 appears twice and 20 once. Each row has its own Status, file name and
            // file date, and its process time is ten o'clock on the day of its file date.
            ["ContratoId"] = 10,
            ["Descricao"] = "debito-001.ret",
            ["DataDoArquivo"] = new DateTime(2026, 8, 10),
            ["DataDoProcesso"] = new DateTime(2026, 8, 10, 10, 0, 0),
            ["UsuarioProcesso"] = "manager",
            ["Status"] = 1
        },
        new()
        {
            ["ContratoId"] = 10,
            ["Descricao"] = "debito-002.ret",
            ["DataDoArquivo"] = new DateTime(2026, 8, 11),
            ["DataDoProcesso"] = new DateTime(2026, 8, 11, 10, 0, 0),
            ["UsuarioProcesso"] = "manager",
            ["Status"] = 2
        },
        new()
        {
            ["ContratoId"] = 20,
            ["Descricao"] = "debito-003.ret",
            ["DataDoArquivo"] = new DateTime(2026, 8, 12),
            ["DataDoProcesso"] = new DateTime(2026, 8, 12, 10, 0, 0),
            ["UsuarioProcesso"] = "outro.usuario",
            ["Status"] = 3
        }
    ];
}
