/*
 * Event payload for a selection list of type T, carrying the chosen object, its conditions
 * (initially an empty list), a database name and a stop flag.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Comum.ListaDeSelecao
{
    public class ListaDeSelecaoEventArg<T>
    {
        public ListaDeSelecaoEventArg()
        {
            CondicaoLista = new List<CondicaoListaDeSelecao>();
        }

        public T ObjetoSelecionado { get; set; }
        public List<CondicaoListaDeSelecao> CondicaoLista { get; set; }
        public string BancoDeDados { get; set; }
        public bool PararExecucao { get; set; }
    }
}
