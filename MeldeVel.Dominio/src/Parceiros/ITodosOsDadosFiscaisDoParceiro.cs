/*
 * Declares reads of DadosFiscaisDoParceiro by partner code, by partner plus address code or
 * address type, by CNPJ, or for many partners and one TipoDeEnderecoEnum. Every method takes an
 * optional bancoDeDados defaulting to null.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.TiposDeEndereco;

namespace MeldeVel.Dominio.Parceiros
{
    public interface ITodosOsDadosFiscaisDoParceiro
    {
        /// <summary>
        /// Returns a single record, whereas the overload below returns a list for the same partner
        /// code.
        /// </summary>
        DadosFiscaisDoParceiro ObterPadraoPor(string codigoDoParceiro, string bancoDeDados = null);
        List<DadosFiscaisDoParceiro> ObterPor(string codigoDoParceiro, string bancoDeDados = null);
        DadosFiscaisDoParceiro ObterPor(string codigoDoParceiro, string codigoDoEndereco, string bancoDeDados = null);
        List<DadosFiscaisDoParceiro> ObterTodosPor(string bancoDeDados = null);
        List<DadosFiscaisDoParceiro> ObterPorCnpj(string cnpj, string bancoDeDados = null);
        List<DadosFiscaisDoParceiro> ObterTodosPor(List<string> codigosDosParceiros, TipoDeEnderecoEnum tipoDeEnderecoEnum, string bancoDeDados = null);
        DadosFiscaisDoParceiro ObterPor(string codigoDoParceiro, TipoDeEnderecoEnum tipoDeEnderecoEnum, string bancoDeDados = null);
    }
}
