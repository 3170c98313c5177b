/*
 * Declares reads of EnderecoDoParceiro for one partner, optionally narrowed by TipoDeEnderecoEnum,
 * as well as one address, all addresses, or many partners at once. Every method takes an optional
 * bancoDeDados.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.TiposDeEndereco;

namespace MeldeVel.Dominio.Parceiros
{
    public interface ITodosOsEnderecosDoParceiro
    {
        List<EnderecoDoParceiro> ObterPor(string codigoDoParceiro, string bancoDeDados = null);
        List<EnderecoDoParceiro> ObterPor(string codigoDoParceiro, TipoDeEnderecoEnum tipoDeEnderecoEnum, string bancoDeDados = null);
        /// <summary>
        /// Needs partner code, address code and address type together to return one address.
        /// </summary>
        EnderecoDoParceiro ObterPor(string codigoDoParceiro, string codigoDoEndereco, TipoDeEnderecoEnum tipoDeEnderecoEnum, string bancoDeDados = null);
        List<EnderecoDoParceiro> ObterTodosPor(string bancoDeDados = null);
        List<EnderecoDoParceiro> ObterTodosPor(List<string> codigosDosParceiros, TipoDeEnderecoEnum tipoDeEnderecoEnum, string bancoDeDados = null);
    }
}
