/*
 * Builds fixture data for debit return lines in two forms: a typed RetornoDeDebitoCcLinha whose
 * eight set properties can each be overridden through optional parameters, and a list of
 * dictionaries keyed by property name that holds three preset lines. The two methods share no
 * state, and each call creates new objects, so a test can change what it receives without
 * affecting other calls.
 */
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.RetornosBancarios;

public static class DadosDeRetornoDeDebitoCcLinhaParaTeste
{
    /// <summary>
    /// The defaults give a line for RetornoId 9 with control number CTRL-D9, values that none of
    /// the dictionary rows below use, so this line can be told apart from them. Properties not
    /// named in the initializer keep whatever RetornoDeDebitoCcLinha gives them when it is
    /// constructed.
    /// </summary>
    public static RetornoDeDebitoCcLinha ObterRetornoDeDebitoCcLinha(
        int retornoId = 9,
        int situacao = 1,
        bool identificado = true,
        string ocorrencia = "Nova ocorrência",
        string clienteNaEmpresa = "C0009",
        decimal valorDebito = 90,
        string numeroDeControle = "CTRL-D9",
        string clienteNaEmpresaNovo = "C0009-N"
        )
        => new RetornoDeDebitoCcLinha()
        {
            RetornoId = retornoId,
            Situacao = situacao,
            Identificado = identificado,
            Ocorrencia = ocorrencia,
            ClienteNaEmpresa = clienteNaEmpresa,
            ClienteNaEmpresaNovo = clienteNaEmpresaNovo,
            ValorDebito = valorDebito,
            NumeroDeControle = numeroDeControle
        };

    /// <summary>
    /// Returns three rows. The first two share RetornoId 1, so there are two lines for that return
    /// and one for RetornoId 2. The rows also differ in Situacao, Identificado and Processado.
    /// </summary>
    public static List<Dictionary<string, object>> ObterLinhasDeDebitoParaTeste() =>
    [
        new()
        {
            // The rows do not all have the same keys: only the second row has ErroDeProcessamento
            // and only the third has ClienteNaEmpresaNovo. A row that lacks one of these keys has
            // no entry for it at all, not an entry holding null.
            ["RetornoId"] = 1,
            ["Situacao"] = 1,
            ["Identificado"] = true,
            ["TipoOcorrencia"] = "D",
            ["Ocorrencia"] = "Débito efetuado",
            ["ClienteNaEmpresa"] = "C0001",
            ["AgenciaDebito"] = "1234",
            ["ClienteNoBanco"] = "CLI-1",
            ["DataVencimento"] = new DateTime(2026, 8, 20),
            ["ValorDebito"] = 100m,
            ["DataMovimento"] = new DateTime(2026, 8, 10),
            ["CodigoMoeda"] = "BRL",
            ["NumeroDeControle"] = "CTRL-D1",
            ["CodigoDeRetorno"] = 0,
            ["CodigoMovimento"] = 1,
            ["NomeDoCliente"] = "Cliente Um",
            ["TipoCnpjCpf"] = 2,
            ["CnpjCpf"] = "12345678901",
            ["CidadeDoCliente"] = "São Paulo",
            ["UfDoCliente"] = "SP",
            ["Processado"] = false
        },
        new()
        {
            ["RetornoId"] = 1,
            ["Situacao"] = 2,
            ["Identificado"] = false,
            ["TipoOcorrencia"] = "E",
            ["Ocorrencia"] = "Débito rejeitado",
            ["ClienteNaEmpresa"] = "C0002",
            ["AgenciaDebito"] = "1234",
            ["ClienteNoBanco"] = "CLI-2",
            ["DataVencimento"] = new DateTime(2026, 8, 21),
            ["ValorDebito"] = 200m,
            ["DataMovimento"] = new DateTime(2026, 8, 11),
            ["CodigoMoeda"] = "BRL",
            ["NumeroDeControle"] = "CTRL-D2",
            ["CodigoDeRetorno"] = 1,
            ["CodigoMovimento"] = 2,
            ["NomeDoCliente"] = "Cliente Dois",
            ["TipoCnpjCpf"] = 2,
            ["CnpjCpf"] = "98765432100",
            ["CidadeDoCliente"] = "Rio de Janeiro",
            ["UfDoCliente"] = "RJ",
            ["Processado"] = false,
            ["ErroDeProcessamento"] = "Saldo insuficiente"
        },
        new()
        {
            ["RetornoId"] = 2,
            ["Situacao"] = 1,
            ["Identificado"] = true,
            ["TipoOcorrencia"] = "D",
            ["Ocorrencia"] = "Débito efetuado",
            ["ClienteNaEmpresa"] = "C0003",
            ["ClienteNaEmpresaNovo"] = "C0003-N",
            ["AgenciaDebito"] = "5678",
            ["ClienteNoBanco"] = "CLI-3",
            ["DataVencimento"] = new DateTime(2026, 8, 22),
            ["ValorDebito"] = 300m,
            ["DataMovimento"] = new DateTime(2026, 8, 12),
            ["CodigoMoeda"] = "BRL",
            ["NumeroDeControle"] = "CTRL-D3",
            ["CodigoDeRetorno"] = 0,
            ["CodigoMovimento"] = 1,
            ["NomeDoCliente"] = "Cliente Três",
            ["TipoCnpjCpf"] = 1,
            ["CnpjCpf"] = "12345678000199",
            ["CidadeDoCliente"] = "Belo Horizonte",
            ["UfDoCliente"] = "MG",
            ["Processado"] = true
        }
    ];
}
