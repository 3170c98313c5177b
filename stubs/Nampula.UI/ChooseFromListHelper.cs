// Stand-in for Nampula.UI (the add-on framework's screen layer, not served): the choose-from-list
// of a code field and its description, over a table query of the company database.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using Nampula.DI;

namespace Nampula.UI
{
    /// <summary>
    /// The code field's button (Enter or a double click on a field without one) reads the query's rows whose key contains the typed
    /// text; one row is taken at once, several are offered in a list. The chosen key goes to the
    /// code field, its description to the description field. BeforeTryGetRecord may cancel or
    /// change the query; AfterTryGetRecord gets the row chosen.
    /// </summary>
    public class ChooseFromListHelper
    {
        private readonly TextEdit _campoCodigo;
        private readonly Control _campoDescricao;
        private readonly string _campoChave;
        private readonly string _campoDescricaoDaTabela;
        private readonly string _titulo;

        public ChooseFromListHelper(TextEdit target, Control targetName, TableQuery tableQuery,
            string fromName, string toName, string queryCategoryName)
        {
            _campoCodigo = target;
            _campoDescricao = targetName;
            Query = tableQuery;
            _campoChave = fromName;
            _campoDescricaoDaTabela = toName;
            _titulo = queryCategoryName;
            if (target is ButtonEdit campoComBotao)
            {
                if (campoComBotao.Properties.Buttons.Count == 0)
                    campoComBotao.Properties.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis));
                campoComBotao.ButtonClick += (s, e) => Escolher();
            }
            else
                target.DoubleClick += (s, e) => Escolher();
            target.KeyDown += (s, e) => { if (e.KeyCode == Keys.Enter) Escolher(); };
        }

        public TableQuery Query { get; }

        public List<string> VisbleColumns { get; } = new List<string>();

        public event EventHandler<ChooseFromListEventArgs> BeforeTryGetRecord;

        public event EventHandler<ChooseFromListEventArgs> AfterTryGetRecord;

        private void Escolher()
        {
            var argumentos = new ChooseFromListEventArgs();
            BeforeTryGetRecord?.Invoke(this, argumentos);
            if (argumentos.Cancel) return;

            var texto = _campoCodigo.Text ?? "";
            var linhas = Query.TableAdapter.GetData(Query).Rows.Cast<DataRow>()
                .Where(l => Convert.ToString(l[_campoChave]).IndexOf(texto, StringComparison.OrdinalIgnoreCase) >= 0)
                .ToList();
            var escolhida = linhas.Count == 1 ? linhas[0] : EscolherNaLista(linhas);
            if (escolhida == null) return;

            _campoCodigo.EditValue = Convert.ToString(escolhida[_campoChave]);
            _campoDescricao.Text = Convert.ToString(escolhida[_campoDescricaoDaTabela]);
            argumentos.Record = escolhida;
            AfterTryGetRecord?.Invoke(this, argumentos);
        }

        private DataRow EscolherNaLista(List<DataRow> linhas)
        {
            var colunas = VisbleColumns.Any() ? VisbleColumns : new List<string> { _campoChave, _campoDescricaoDaTabela };
            using (var janela = new Form { Text = _titulo, ClientSize = new System.Drawing.Size(520, 400) })
            {
                var lista = new DataGridView
                {
                    Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, MultiSelect = false,
                    SelectionMode = DataGridViewSelectionMode.FullRowSelect
                };
                colunas.ForEach(c => lista.Columns.Add(c, c));
                linhas.ForEach(l => lista.Rows.Add(colunas.Select(c => l[c]).ToArray()));
                lista.CellDoubleClick += (s, e) => { janela.DialogResult = DialogResult.OK; };
                janela.Controls.Add(lista);
                return janela.ShowDialog() == DialogResult.OK && lista.CurrentRow != null
                    ? linhas[lista.CurrentRow.Index]
                    : null;
            }
        }
    }
}
