/*
 * Creates a Parceiro for tests with a default code, name, bank, branch and checking account. The
 * razaoSocial argument fills both RazaoSocial and NomeFantasia, so a test cannot give them
 * different values through this method.
 */
using MeldeVel.Dominio.Parceiros;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.ComprovantesDePagamento;

public static class DadosDeParceiroParaTeste
{
    public static Parceiro ObterParceiro(
        string codigo = "F000001",
        string razaoSocial = "Favorecido Teste LTDA",
        string bancoPadrao = "001",
        string agenciaPadrao = "6789",
        string contaCorrentePadrao = "12345")
    {
        var parceiro = new Parceiro()
        {
            Codigo = codigo,
            NomeFantasia = razaoSocial,
            RazaoSocial = razaoSocial,
            BancoPadrao = bancoPadrao,
            AgenciaPadrao = agenciaPadrao,
            ContaCorrentePadrao = contaCorrentePadrao
        };

        return parceiro;
    }
}
