using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace MeldeVel.UI.CobrancaEletronica.EmpresasLocal
{
    /// <summary>
    /// The fields a message template may name, one a line, to read and copy.
    /// </summary>
    public class FormListaCamposDisponivelEmailNota : Nampula.UI.Form
    {
        public FormListaCamposDisponivelEmailNota(IEnumerable<string> campos, string titulo)
        {
            Text = titulo;
            Width = 420;
            Height = 480;
            Controls.Add(new TextBox
            {
                Multiline = true,
                ReadOnly = true,
                ScrollBars = ScrollBars.Both,
                Dock = DockStyle.Fill,
                Lines = campos.ToArray()
            });
        }
    }
}
