/*
 * Builds its controls in code and works directly on the contract object passed in: the two text
 * boxes start from its values, the layout label is recomputed from its layout bytes after every
 * change, and one helper places the four buttons along the bottom edge.
 */
using System;
using System.IO;
using System.Windows.Forms;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.RelatoriosDesingner;
using MeldeVel.UI.Inicializacao;
using Nampula.UI;

namespace MeldeVel.UI.CobrancaEletronica.ContratosBancarios
{
    /// <summary>
    /// The invoice model printed with the contract's slips: its report layout, the query that
    /// feeds it and the name of its PDF. The layout is written to the contract as soon as it is
    /// edited or imported, the query and the name on OK; the caller puts the three back on Cancel.
    /// </summary>
    public class FormContratoBancarioRelatorioQuery : Nampula.UI.Form
    {
        private readonly ContratoBancario _contratoBancario;
        private readonly EditText _nomeDoPdf = new EditText();
        private readonly EditMemo _query = new EditMemo();
        private readonly StaticText _layout = new StaticText();

        public FormContratoBancarioRelatorioQuery(ContratoBancario contratoBancario, BoFormMode modo)
        {
            _contratoBancario = contratoBancario;
            FormMode = modo;
            Text = "Modelo de Fatura";
            ClientSize = new System.Drawing.Size(600, 400);

            Controls.Add(new StaticText { Text = "Nome do PDF", Location = new System.Drawing.Point(8, 11) });
            _nomeDoPdf.SetBounds(110, 8, 482, 20);
            _nomeDoPdf.Text = contratoBancario.NomeDoPdfRelatorioModeloFatura;
            Controls.Add(_nomeDoPdf);
            Controls.Add(new StaticText { Text = "Query", Location = new System.Drawing.Point(8, 38) });
            _query.SetBounds(8, 56, 584, 270);
            _query.Text = contratoBancario.QueryRelatorioModeloFatura;
            Controls.Add(_query);
            _layout.Location = new System.Drawing.Point(8, 336);
            Controls.Add(_layout);
            MostrarLayout();

            Botao("OK", 8, (s, e) =>
            {
                // Only OK copies the two text boxes back; Cancel just closes, while any layout
                // change already made stays on the contract.
                _contratoBancario.NomeDoPdfRelatorioModeloFatura = _nomeDoPdf.Text;
                _contratoBancario.QueryRelatorioModeloFatura = _query.Text;
                DialogResult = DialogResult.OK;
                Close();
            });
            Botao("Cancelar", 100, (s, e) => { DialogResult = DialogResult.Cancel; Close(); });
            Botao("Editar Layout", 414, (s, e) => EditarLayout());
            Botao("Importar Layout", 506, (s, e) => ImportarLayout());
        }

        /// <summary>
        /// A null or zero-length layout both show "Sem layout"; any byte count above zero shows
        /// "Layout configurado".
        /// </summary>
        private void MostrarLayout() =>
            _layout.Text = (_contratoBancario.RelatorioModeloFatura?.Length ?? 0) > 0 ? "Layout configurado" : "Sem layout";

        private void EditarLayout()
        {
            try
            {
                // The report designer is resolved on each click rather than kept in a field.
                var designer = this.Resolve<ITodosOsRelatorioDesigner>();
                // A missing layout is handed to the designer as an empty stream, and the stream it
                // returns replaces the bytes; for Codigo 12 the report is named "ModeloFatura12".
                // If the designer throws, the earlier bytes are kept.
                using (var formato = new MemoryStream(_contratoBancario.RelatorioModeloFatura ?? new byte[0]))
                    _contratoBancario.RelatorioModeloFatura = designer.EditarLayoutRelatorio(formato, "ModeloFatura" + _contratoBancario.Codigo).ToArray();
                MostrarLayout();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void ImportarLayout()
        {
            try
            {
                using (var arquivo = new OpenFileDialog { Filter = "Layout (*.frx)|*.frx|Todos (*.*)|*.*" })
                {
                    // Leaving the file dialog without OK returns before the layout or the label
                    // changes.
                    if (arquivo.ShowDialog(this) != DialogResult.OK) return;
                    // The whole file is read into memory and replaces any existing layout; the
                    // filter offers .frx first but allows any file.
                    _contratoBancario.RelatorioModeloFatura = File.ReadAllBytes(arquivo.FileName);
                }
                MostrarLayout();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void Botao(string titulo, int esquerda, EventHandler aoClicar)
        {
            var botao = new Nampula.UI.Button { Text = titulo };
            // All buttons share the row at y=368 and are 86 px wide, so left edges 8, 100, 414 and
            // 506 leave 6 px gaps within each pair: 8+86=94 to 100, and 414+86=500 to 506.
            botao.SetBounds(esquerda, 368, 86, 24);
            botao.Click += aoClicar;
            Controls.Add(botao);
        }
    }
}
