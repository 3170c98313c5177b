using System.Collections.Generic;
using System.Windows.Forms;

namespace MeldeVel.UI.Pagamentos
{
    /// <summary>
    /// Shows, one a line, the fields that a customised e-mail template may name, so that the user
    /// can copy them into the template.
    /// </summary>
    public class ListaCamposDisponivelEmailCustomizadoForm : Nampula.UI.Form
    {
        private readonly Nampula.UI.EditMemo _campos = new Nampula.UI.EditMemo();
        private readonly Nampula.UI.Button _fechar = new Nampula.UI.Button();

        public ListaCamposDisponivelEmailCustomizadoForm(List<string> campos, string titulo)
        {
            Text = titulo;
            ClientSize = new System.Drawing.Size(420, 460);
            _campos.SetBounds(8, 8, 404, 410);
            _campos.ReadOnly = true;
            _campos.Text = string.Join("\r\n", campos);
            _fechar.Text = "Fechar";
            _fechar.SetBounds(8, 426, 86, 24);
            _fechar.Click += (s, e) => Close();
            Controls.Add(_campos);
            Controls.Add(_fechar);
        }
    }
}
