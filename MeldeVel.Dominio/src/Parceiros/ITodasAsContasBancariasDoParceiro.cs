/*
 * Declares lookups of ContaBancariaDoParceiro by partner code, by one or several int codes, by a
 * country/bank/account key, or by partner and bank, plus an insert returning an int.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Parceiros
{
    public interface ITodasAsContasBancariasDoParceiro
    {
        List<ContaBancariaDoParceiro> ObterPor(string codigoDoParceiro);
        /// <summary>
        /// The ObterPor overloads are told apart by argument type: string, List&lt;int&gt;, int, or
        /// List&lt;string&gt;.
        /// </summary>
        List<ContaBancariaDoParceiro> ObterPor(List<int> codigos);
        ContaBancariaDoParceiro ObterPor(int codigo);
        List<ContaBancariaDoParceiro> ObterTodos();
        /// <summary>
        /// Only some overloads accept the optional bancoDeDados; the others take no database
        /// argument.
        /// </summary>
        List<ContaBancariaDoParceiro> ObterPor(List<string> codigosDoParceiros, string bancoDeDados = null);
        int Incluir(ContaBancariaDoParceiro contaBancariaDoParceiro);
        ContaBancariaDoParceiro ObterPorChave(string paisBanco, string codigoDobanco, string codigoDaConta, string bancoDeDados = null);
        List<ContaBancariaDoParceiro> ObterPor(string codigoDoParceiro, string codigoDoBanco, string bancoDeDados = null);
    }
}
