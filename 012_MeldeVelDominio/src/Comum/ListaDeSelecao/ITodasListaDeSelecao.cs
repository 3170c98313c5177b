using System.Collections.Generic;

namespace MeldeVel.Dominio.Comum.ListaDeSelecao
{
    /// <summary>
    /// Lookup source for selection lists, generic over the row type each list returns.
    /// </summary>
    public interface ITodasListaDeSelecao<T>
    {
        /// <summary>
        /// Searches one field for a value; condition list and database name are optional and may be
        /// left null.
        /// </summary>
        List<T> ObterPor(string campoDePesquisa, string valorParaPesquisa, List<CondicaoListaDeSelecao> condicaoLista = null, string bancoDeDados = null);
    }
}
