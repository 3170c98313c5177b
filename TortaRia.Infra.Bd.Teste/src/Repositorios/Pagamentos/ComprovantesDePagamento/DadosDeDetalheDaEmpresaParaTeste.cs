/*
 * Creates a company detail for tests with code 1, branch name "Empresa Teste" and multiple
 * branches off by default. Each of these can be overridden, and nothing else is set.
 */
using MeldeVel.Dominio.DetalhesDaEmpresas;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.ComprovantesDePagamento;

public static class DadosDeDetalheDaEmpresaParaTeste
{
    public static DetalheDaEmpresa ObterDetalheDaEmpresa(int codigo = 1, string nomeDaFilial = "Empresa Teste", 
        bool multiplasFiliaisAtivada = false)
    {
        var detalhe = new DetalheDaEmpresa()
        {
            Codigo = codigo,
            NomeDaFilial = nomeDaFilial,
            MultiplasFiliaisAtivada = multiplasFiliaisAtivada
        };

        return detalhe;
    }
}
