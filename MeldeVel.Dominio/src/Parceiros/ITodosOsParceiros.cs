/*
 * Declares the Parceiro repository: single lookups by code or CNPJ, and list lookups by codes,
 * CNPJ/CPF lists, type, financial category or composable IFiltroParceiro filters. It also covers
 * financial-category updates, insert and remove. Many methods accept an optional bancoDeDados
 * defaulting to null. Where a TipoDeParceiro parameter has a default it is NaoDefinido, except in
 * ObterParceiroParaTeste, which uses Cliente.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.Parceiros.Filtros;

namespace MeldeVel.Dominio.Parceiros
{
    public interface ITodosOsParceiros
    {
        Parceiro ObterPor(string codigoDoParceiro, string bancoDeDados = null);
        /// <summary>
        /// Takes a TipoDeParceiro alongside the code, with no default value.
        /// </summary>
        Parceiro ObterPor(string codigoDoParceiro, TipoDeParceiro tipoDeEndereco, string bancoDeDados = null);
        Parceiro ObterPorCnpj(string cnpj, TipoDeParceiro tipoDeParceiro = TipoDeParceiro.NaoDefinido, string bancoDeDados = null);
        List<Parceiro> ObterTodosPor(List<string> listaDeCodigos,string bancoDeDados = null);
        /// <summary>
        /// usarCnpjRaizNoDda defaults to false; ObterSimplesPorCnpj below has the same parameter
        /// list.
        /// </summary>
        List<Parceiro> ObterListaPorCnpj(List<string> cnpjsCpfSemFormato, string bancoDeDados = null, bool usarCnpjRaizNoDda = false, TipoDeParceiro tipoDeParceiro = TipoDeParceiro.NaoDefinido);

        /// <summary>
        /// Método utilizado para retornar uma lista de parceiros filtrado por tipo de parceiro
        /// </summary>
        /// <param name="tipoDeParceiro"></param>
        /// <param name="bancoDeDados"></param>
        /// <returns></returns>
        List<Parceiro> ObterPorTipo(TipoDeParceiro tipoDeParceiro, string bancoDeDados = null);
        /// <summary>
        /// Takes an array of user-field names besides the partner code.
        /// </summary>
        Parceiro ObterComCampoDeUsuario(string codigoParceiro, string[] camposDeUsuario, string bancoDeDados = null);
        Parceiro ObterParceiroParaTeste(TipoDeParceiro tipoDeParceiro = TipoDeParceiro.Cliente);

        List<Parceiro> ObterTodosSemCategoriaFinanceira();

        List<Parceiro> ObterTodosPorCategoriaFinanceira(string categoriaCodigo);

        /// <summary>
        /// Pairs one category code with a whole list of partners.
        /// </summary>
        void AtualizarCategoriaFinanceira(List<Parceiro> parceiros, string categoriaCodigo);

        List<Parceiro> ObterPor(params IFiltroParceiro[] filtros);

        void Incluir(Parceiro parceiros);

        void Remover(Parceiro parceiro);

        List<Parceiro> ObterSimplesPorCnpj(List<string> cnpjsCpfSemFormato, string bancoDeDados = null, bool usarCnpjRaizNoDda = false, TipoDeParceiro tipoDeParceiro = TipoDeParceiro.NaoDefinido);
    }
}
