/*
 * Supplies fixed sample EmpresaEmailPorProjeto records for tests: two entries that share one
 * company database but have distinct projects, contacts and emails.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;

namespace MeldeVel.Dominio.Teste.CobrancaBancaria.Empresa;

public static class DadosDeEmpresaEmailPorProjetoParaTeste
{
    public static List<EmpresaEmailPorProjeto> ObterEmailsPorProjetoParaTeste()
    {
        // Each call builds a new list, so a test that edits it leaves other callers' data
        // unchanged.
        return
        [
            new EmpresaEmailPorProjeto
            {
                Id = 1,
                BancoDeDadosDaEmpresa = "SBO_TESTE",
                Projeto = "PRJ001",
                Contato = "Contato Projeto 1",
                Email = "projeto1@empresa.com.br"
            },
            new EmpresaEmailPorProjeto
            {
                Id = 2,
                BancoDeDadosDaEmpresa = "SBO_TESTE",
                Projeto = "PRJ002",
                Contato = "Contato Projeto 2",
                Email = "projeto2@empresa.com.br"
            }
        ];
    }
}
