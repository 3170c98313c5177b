/*
 * Shows the active e-mail templates in a read-only grid built in code and returns the one chosen.
 * Ok, or a double click on a cell, reads the current row into TemplateSelecionado and closes the
 * dialog with OK only when a template is found; Cancelar and Esc close it without a selection.
 */
using System.Windows.Forms;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;

namespace MeldeVel.UI.CobrancaEletronica.EmpresasLocal
{
    /// <summary>
    /// Picks one of the active e-mail templates; OK hands back the template of the focused row.
    /// </summary>
    public class FormSelecaoTemplateEmail : Nampula.UI.Form
    {
        /// <summary>
        /// Columns are added by hand because AutoGenerateColumns is off; single full-row selection
        /// means CurrentRow is the only candidate.
        /// </summary>
        private readonly DataGridView _grade = new DataGridView
        {
            Dock = DockStyle.Fill,
            ReadOnly = true,
            AllowUserToAddRows = false,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect,
            MultiSelect = false,
            AutoGenerateColumns = false
        };

        public FormSelecaoTemplateEmail(IServicoDeTemplateEmail servicoDeTemplateEmail)
        {
            Text = "Seleção de Template de E-mail";
            Width = 480;
            Height = 400;
            _grade.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(TemplateEmail.Codigo), HeaderText = "Código" });
            _grade.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(TemplateEmail.Descricao), HeaderText = "Descrição", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            // Only active templates are listed.
            _grade.DataSource = servicoDeTemplateEmail.ObterTodosAtivos();

            var botoes = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cmdCancelar = new System.Windows.Forms.Button { Text = "Cancelar", DialogResult = DialogResult.Cancel };
            var cmdOk = new System.Windows.Forms.Button { Text = "OK" };
            cmdOk.Click += (sender, e) =>
            {
                // Without a current row or a bound TemplateEmail, the dialog stays open because
                // DialogResult is not set.
                TemplateSelecionado = _grade.CurrentRow?.DataBoundItem as TemplateEmail;
                if (TemplateSelecionado == null) return;
                DialogResult = DialogResult.OK;
            };
            // A double click goes through the same Ok handler, so it follows the same check.
            _grade.CellDoubleClick += (sender, e) => cmdOk.PerformClick();
            // The panel flows right to left, so Cancelar, added first, ends up at the far right.
            botoes.Controls.Add(cmdCancelar);
            botoes.Controls.Add(cmdOk);
            // Esc triggers Cancelar; no AcceptButton is set, so Enter does not confirm.
            CancelButton = cmdCancelar;
            Controls.Add(_grade);
            Controls.Add(botoes);
        }

        /// <summary>
        /// Stays null unless the dialog closed with OK.
        /// </summary>
        public TemplateEmail TemplateSelecionado { get; private set; }
    }
}
