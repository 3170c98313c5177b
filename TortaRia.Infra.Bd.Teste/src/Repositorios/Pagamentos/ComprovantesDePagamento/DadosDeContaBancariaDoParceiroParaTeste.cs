/*
 * Creates a partner bank account for tests linked to the given partner code, which has no default.
 * The bank code is "001" and the default-account flag is on unless overridden.
 */
using MeldeVel.Dominio.Parceiros;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.ComprovantesDePagamento;

public static class DadosDeContaBancariaDoParceiroParaTeste
{
    public static ContaBancariaDoParceiro ObterContaBancariaDoParceiro(string codigoDoParceiro, 
        string codigoDoBanco = "001", bool contaPadrao = true)
    {
        var conta = new ContaBancariaDoParceiro()
        {
            CodigoDoParceiro = codigoDoParceiro,
            CodigoDoBanco = codigoDoBanco,
            ContaPadrao = contaPadrao
        };

        return conta;
    }
}
