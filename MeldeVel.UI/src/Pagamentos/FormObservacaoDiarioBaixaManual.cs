/*
 * Edits a single remark template beside a read-only field list and a preview pane. The field list
 * and the preview both come from ITodasAsTemplateDeString, fed the field values given to the
 * constructor. The preview is built only when Visualizar is clicked, from the text in the editor
 * at that moment.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using MeldeVel.Dominio.Templates;

namespace MeldeVel.UI.Pagamentos
{
    /// <summary>
    /// Edits the template of the journal remark of a manual settlement: the fields it may name are
    /// listed beside it, and "Visualizar" shows the remark that the example installment gives.
    /// OK hands the edited text back in <see cref="Template"/>.
    /// </summary>
    public class FormObservacaoDiarioBaixaManual : Nampula.UI.Form
    {
        private readonly ITodasAsTemplateDeString _todasAsTemplateDeString;
        /// <summary>
        /// The example values, kept so the preview can be built each time Visualizar is clicked.
        /// </summary>
        private readonly Dictionary<string, object> _camposEValores;
        private readonly Nampula.UI.EditMemo _template = new Nampula.UI.EditMemo();
        private readonly Nampula.UI.EditMemo _campos = new Nampula.UI.EditMemo();
        private readonly Nampula.UI.EditMemo _visualizacao = new Nampula.UI.EditMemo();

        /// <summary>
        /// Reads the editor's current text, so it is meaningful after ShowDialog returns OK.
        /// </summary>
        public string Template => _template.Text;

        public FormObservacaoDiarioBaixaManual(ITodasAsTemplateDeString todasAsTemplateDeString,
            Dictionary<string, object> camposEValores, string template, string titulo)
        {
            _todasAsTemplateDeString = todasAsTemplateDeString;
            _camposEValores = camposEValores;
            Text = titulo;
            ClientSize = new System.Drawing.Size(760, 420);

            _template.SetBounds(8, 8, 480, 220);
            _template.Text = template;
            _campos.SetBounds(496, 8, 256, 374);
            _campos.ReadOnly = true;
            // The field list is built once, when the form opens.
            _campos.Text = string.Join("\r\n", _todasAsTemplateDeString.ObterTemplateDoCampos(camposEValores));
            _visualizacao.SetBounds(8, 236, 480, 146);
            _visualizacao.ReadOnly = true;
            Controls.Add(_template);
            Controls.Add(_campos);
            Controls.Add(_visualizacao);

            Botao("OK", 8, (s, e) => { DialogResult = DialogResult.OK; Close(); });
            Botao("Cancelar", 100, (s, e) => { DialogResult = DialogResult.Cancel; Close(); });
            Botao("Visualizar", 192, (s, e) =>
            {
                try
                {
                    // Renders the current, unsaved text with the example values; any error is
                    // shown and the form stays open.
                    _visualizacao.Text = _todasAsTemplateDeString.ObterTemplateDaString(_camposEValores, _template.Text);
                }
                catch (System.Exception ex)
                {
                    ShowMessageError(ex);
                }
            });
        }

        private void Botao(string titulo, int esquerda, System.EventHandler aoClicar)
        {
            var botao = new Nampula.UI.Button { Text = titulo };
            botao.SetBounds(esquerda, 390, 86, 24);
            botao.Click += aoClicar;
            Controls.Add(botao);
        }
    }
}
