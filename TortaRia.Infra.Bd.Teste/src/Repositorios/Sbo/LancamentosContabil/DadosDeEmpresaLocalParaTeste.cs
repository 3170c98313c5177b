/*
 * Builds an EmpresaLocal whose only property set is BancoDeDados, taken from the caller's database
 * name.
 */
using MeldeVel.Dominio.CobrancaBancaria.Empresa;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.LancamentosContabil;

public static class DadosDeEmpresaLocalParaTeste
{
    public static EmpresaLocal ObterEmpresaLocal(string bancoDeDados)
    {
        return new EmpresaLocal
        {
            BancoDeDados = bancoDeDados,
        };
    }
}
