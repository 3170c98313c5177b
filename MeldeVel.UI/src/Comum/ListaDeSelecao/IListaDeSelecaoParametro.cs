
using System.Collections.Generic;
using MeldeVel.Dominio.Comum.ListaDeSelecao;

namespace MeldeVel.UI.Comum.ListaDeSelecao.Extencoes
{
    /// <summary>
    /// What a selection list shows: its title, the field searched by default and its columns.
    /// </summary>
    public interface IListaDeSelecaoParametro
    {
        string NomeDaTela { get; }
        string CampoPadraoPesquisa { get; }
        List<CampoColuna> Colunas { get; }
    }
}
