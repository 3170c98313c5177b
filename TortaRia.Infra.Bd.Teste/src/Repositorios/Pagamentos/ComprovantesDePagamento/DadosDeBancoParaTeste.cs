/*
 * Builds a Banco for tests with a fixed Id of 1 and country "BR", while the code and name can be
 * overridden.
 */
using MeldeVel.Dominio.Bancos;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.ComprovantesDePagamento;

public static class DadosDeBancoParaTeste
{
    public static Banco ObterBanco(string codigo = "001", string nome = "Banco Teste")
    {
        return new Banco
        {
            Id = 1,
            Codigo = codigo,
            Nome = nome,
            Pais = "BR"
        };
    }
}
