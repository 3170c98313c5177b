/*
 * Declares lookups of company bank accounts: all of them, by country, by country plus bank code,
 * or by a list of bank codes.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.DetalhesDaEmpresas
{
    public interface ITodasAsContasBancariasDaEmpresa
    {
        List<ContaBancariaDaEmpresa> ObterTodas();

        List<ContaBancariaDaEmpresa> ObterPorPais(string codigoDoPais);

        List<ContaBancariaDaEmpresa> ObterPorBanco(string codigoDoPais, string codigoDoBanco);

        List<ContaBancariaDaEmpresa> ObterTodasPor(List<string> codigoDosBancos);
    }
}
