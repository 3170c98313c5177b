using System.Collections.Generic;

namespace MeldeVel.Dominio.Comum.ListaDeSelecao
{
    /// <summary>
    /// Lookup source for selection lists, generic over the row type each list returns.
    /// </summary>
    public interface ITodasListaDeSelecao<T>
    {
        /// <summary>
        /// Searches one field for a value; every argument may be left null (no field: the whole
        /// list).
        /// </summary>
        List<T> ObterPor(string campoDePesquisa = null, string valorParaPesquisa = null, List<CondicaoListaDeSelecao> condicaoLista = null, string bancoDeDados = null);
    }
}
