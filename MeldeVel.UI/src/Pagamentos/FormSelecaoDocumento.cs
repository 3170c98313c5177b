/*
 * Lets the user edit a list of document numbers as text, one number a line. NumerosDeDocumento
 * starts as the list given and is replaced by the parsed lines only when OK is clicked.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace MeldeVel.UI.Pagamentos
{
    /// <summary>
    /// The list of document numbers a screen filters by, one number a line; OK keeps the numbers
    /// typed, blank lines and text that is no number left out.
    /// </summary>
    public class FormSelecaoDocumento : Nampula.UI.Form
    {
        private readonly TextBox _txtNumeros = new TextBox { Multiline = true, ScrollBars = ScrollBars.Vertical, Dock = DockStyle.Fill };

        public FormSelecaoDocumento(List<NumeroDocumento> numerosDeDocumento, string titulo)
        {
            Text = titulo;
            Width = 300;
            Height = 400;
            NumerosDeDocumento = numerosDeDocumento;
            _txtNumeros.Lines = numerosDeDocumento.Select(n => n.Numero.ToString()).ToArray();

            var botoes = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cmdCancelar = new System.Windows.Forms.Button { Text = "Cancelar", DialogResult = DialogResult.Cancel };
            var cmdOk = new System.Windows.Forms.Button { Text = "OK", DialogResult = DialogResult.OK };
            // Each trimmed line is parsed as an int; blank and non-numeric lines are dropped and
            // duplicates are kept, so the lines "15", " 20 ", "abc" and "" give 15 and 20.
            cmdOk.Click += (sender, e) => NumerosDeDocumento = _txtNumeros.Lines
                .Select(linha => int.TryParse(linha.Trim(), out var numero) ? (int?)numero : null)
                .Where(numero => numero.HasValue)
                .Select(numero => new NumeroDocumento { Numero = numero.Value })
                .ToList();
            // The right-to-left flow puts the first-added Cancel at the right edge and OK to its
            // left.
            botoes.Controls.Add(cmdCancelar);
            botoes.Controls.Add(cmdOk);
            AcceptButton = cmdOk;
            CancelButton = cmdCancelar;
            // The fill text box is added before the bottom panel, so the panel docks first and the
            // text box takes the space that remains.
            Controls.Add(_txtNumeros);
            Controls.Add(botoes);
        }

        /// <summary>
        /// After Cancel this is still the list given to the constructor.
        /// </summary>
        public List<NumeroDocumento> NumerosDeDocumento { get; private set; }
    }
}
