/*
 * Supplies EmpresaLocal inputs: null for the not-provided case, or an instance that carries only
 * the given database name.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Documentos;

public static class DadosDeEmpresaLocalParaTeste
{
    public static EmpresaLocal? ObterEmpresaLocalNaoInformada()
    {
        return null;
    }

    public static EmpresaLocal ObterEmpresaLocal(string bancoDeDados)
    {
        return new EmpresaLocal
        {
            BancoDeDados = bancoDeDados
        };
    }
}
