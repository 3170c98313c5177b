/*
 * Creates a company bank account for tests that sets only the bank code. The code is "001" unless
 * the caller passes another, and other properties keep their defaults.
 */
using MeldeVel.Dominio.DetalhesDaEmpresas;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.ComprovantesDePagamento;

public static class DadosDeContaBancariaDaEmpresaParaTeste
{
    public static ContaBancariaDaEmpresa ObterContaBancariaDaEmpresa(string codigoDoBanco = "001")
    {
        var conta = new ContaBancariaDaEmpresa()
        {
            CodigoDoBanco = codigoDoBanco
        };

        return conta;
    }
}
