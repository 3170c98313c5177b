/*
 * Creates a Filial for tests. The branch name is written to both NomeDaFilial and AliasName, so
 * the two always match, while code and company name come from separate parameters.
 */
using MeldeVel.Dominio.Filiais;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.ComprovantesDePagamento;

public static class DadosDeFilialParaTeste
{
    public static Filial ObterFilial(int codigo = 1, string nomeDaFilial = "Filial Teste", 
        string nomeDaEmpresa = "Empresa Teste")
    {
        var filial = new Filial()
        {
            Codigo = codigo,
            NomeDaFilial = nomeDaFilial,
            AliasName = nomeDaFilial,
            NomeDaEmpresa = nomeDaEmpresa
        };

        return filial;
    }
}
