
/*
 * Hooks either a ButtonEdit or a grid column editor to the same Selecionar routine. Selecionar
 * runs the before-handler, queries the list with the default search field, and then either takes a
 * single match or opens FormListaDeSelecao. Only after a pick does it call the after-handler. The
 * conditions and database set by the before-handler apply both to the first query and to every new
 * search typed in the window.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.Comum.ListaDeSelecao;

namespace MeldeVel.UI.Comum.ListaDeSelecao.Extencoes
{
    /// <summary>
    /// Turns a field, or a grid column, into a search: its button (or Enter on it) looks the typed
    /// text up in the list's default field; one match is taken at once, several are offered in the
    /// selection window. The before-handler may add conditions, a database or stop the search; the
    /// after-handler gets the object picked.
    /// </summary>
    public static class ListaDeSelecaoExtencoes
    {
        public static void CriarListaDeSelecaoPara<T>(this ButtonEdit campo, Form formulario, ITodasListaDeSelecao<T> lista,
            IListaDeSelecaoParametro parametro, Action<object, ListaDeSelecaoEventArg<T>> antesDeSelecionar = null,
            Action<object, ListaDeSelecaoEventArg<T>> listaDeSelecao = null)
        {
            // The ellipsis is only added when the field has no buttons, so an existing button
            // layout is kept.
            if (campo.Properties.Buttons.Count == 0)
                campo.Properties.Buttons.Add(new EditorButton(ButtonPredefines.Ellipsis));
            campo.ButtonClick += (sender, e) => Selecionar(campo, formulario, lista, parametro, campo.Text, antesDeSelecionar, listaDeSelecao);
            campo.KeyDown += (sender, e) =>
            {
                // Enter or Tab start a search, and so does the button.
                if (e.KeyCode != Keys.Enter && e.KeyCode != Keys.Tab) return;
                // Empty text is skipped here but not on the button click, which searches with an
                // empty text.
                if (string.IsNullOrWhiteSpace(campo.Text)) return;
                Selecionar(campo, formulario, lista, parametro, campo.Text, antesDeSelecionar, listaDeSelecao);
            };
        }

        public static void CriarListaDeSelecaoPara<T>(this GridColumn coluna, GridView view, Form formulario, ITodasListaDeSelecao<T> lista,
            IListaDeSelecaoParametro parametro, Action<object, ListaDeSelecaoEventArg<T>> antesDeSelecionar = null,
            Action<object, ListaDeSelecaoEventArg<T>> listaDeSelecao = null)
        {
            // An existing button editor on the column is reused; otherwise a new one is created
            // and assigned.
            if (!(coluna.ColumnEdit is RepositoryItemButtonEdit editor))
            {
                editor = new RepositoryItemButtonEdit();
                coluna.ColumnEdit = editor;
            }
            editor.Buttons.Add(new EditorButton(ButtonPredefines.Ellipsis));
            editor.ButtonClick += (sender, e) =>
            {
                // Other buttons on the same editor keep their own behaviour.
                if (e.Button.Kind != ButtonPredefines.Ellipsis) return;
                // While editing, the active editor's value is read; otherwise the focused row's
                // cell value is used.
                var texto = Convert.ToString((sender as BaseEdit)?.EditValue ?? view.GetFocusedRowCellValue(coluna));
                Selecionar(sender, formulario, lista, parametro, texto, antesDeSelecionar, listaDeSelecao);
            };
            // This makes the view pick up the new or changed column editor.
            view.LayoutChanged();
        }

        private static void Selecionar<T>(object origem, Form formulario, ITodasListaDeSelecao<T> lista, IListaDeSelecaoParametro parametro,
            string texto, Action<object, ListaDeSelecaoEventArg<T>> antesDeSelecionar, Action<object, ListaDeSelecaoEventArg<T>> listaDeSelecao)
        {
            // A fresh argument object per search, so conditions from an earlier search never carry
            // over.
            var argumentos = new ListaDeSelecaoEventArg<T>();
            antesDeSelecionar?.Invoke(origem, argumentos);
            // The before-handler can cancel, and then no query runs.
            if (argumentos.PararExecucao) return;
            // A null text becomes an empty string and a null result an empty list.
            var encontrados = lista.ObterPor(parametro.CampoPadraoPesquisa, texto ?? "", argumentos.CondicaoLista, argumentos.BancoDeDados) ?? new List<T>();
            // Exactly one match skips the window; zero or several matches open it, so an empty
            // result still lets the user search again.
            if (encontrados.Count == 1)
            {
                argumentos.ObjetoSelecionado = encontrados[0];
            }
            else
            {
                // The new-search delegate captures the same conditions and database as the first
                // query.
                using (var janela = new FormListaDeSelecao<T>(parametro, encontrados, pesquisa =>
                           lista.ObterPor(parametro.CampoPadraoPesquisa, pesquisa, argumentos.CondicaoLista, argumentos.BancoDeDados)))
                {
                    // On cancel the method returns without calling the after-handler.
                    if (janela.ShowDialog(formulario) != DialogResult.OK) return;
                    argumentos.ObjetoSelecionado = janela.Selecionado;
                }
            }
            // The after-handler receives the original sender, either the field or the column
            // editor.
            listaDeSelecao?.Invoke(origem, argumentos);
        }
    }
}
