/*
 * Opens a modal read-only window with JSON text, pretty-printed when it parses and left as it is
 * when it doesn't. Exibir is the only way in: it builds the form, shows it over the owner and
 * disposes it on close.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace MeldeVel.UI.Comum.Simulacoes
{
    /// <summary>
    /// Shows, read-only, the JSON that a bank API call would send, indented; text that is not JSON is
    /// shown as it is.
    /// </summary>
    public class FormVisualizacaoDeJson : Nampula.UI.Form
    {
        private readonly TextBox _textoDoJson = new TextBox();

        /// <summary>
        /// Private, so every caller goes through Exibir and the form is always disposed.
        /// </summary>
        private FormVisualizacaoDeJson(string json)
        {
            Text = "Visualizar JSON";
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new Size(800, 600);

            _textoDoJson.Multiline = true;
            _textoDoJson.ReadOnly = true;
            _textoDoJson.ScrollBars = ScrollBars.Both;
            _textoDoJson.WordWrap = false;
            // A monospaced font keeps the indentation columns aligned; with word wrap off, long
            // lines scroll instead of breaking.
            _textoDoJson.Font = new Font(FontFamily.GenericMonospace, 9f);
            _textoDoJson.Dock = DockStyle.Fill;
            _textoDoJson.Text = Indentar(json);

            var fechar = new Nampula.UI.Button { Text = "Fechar", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
            Controls.Add(_textoDoJson);
            Controls.Add(fechar);
            CancelButton = fechar;
        }

        public static void Exibir(IWin32Window dono, string json)
        {
            using var formulario = new FormVisualizacaoDeJson(json);
            formulario.ShowDialog(dono);
        }

        private static string Indentar(string json)
        {
            // Null or whitespace-only text shows an empty box.
            if (string.IsNullOrWhiteSpace(json)) return string.Empty;
            try
            {
                // Objects, arrays and scalars all parse; for example {"a":1} becomes three lines
                // with the property indented.
                return JToken.Parse(json).ToString(Formatting.Indented);
            }
            catch (JsonReaderException)
            {
                // Only reader errors are caught, and then the original text is shown unchanged.
                return json;
            }
        }
    }
}
