/*
 * Edits, for one company database, which contacts and e-mail addresses go with each project, in a
 * grid bound to the rows the service already holds for that database. The constructor loads every
 * row from the service, keeps those of this database in a binding list and stamps the same
 * database on any row the user adds. On OK the pending cell edit is committed, rows without a
 * project are dropped, the rest are grouped by project code and handed to Salvar as one
 * dictionary. The dialog closes with OK only when Salvar returns without throwing.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Sbo.Projetos;

namespace MeldeVel.UI.CobrancaEletronica.EmpresasLocal
{
    /// <summary>
    /// The contacts and e-mail addresses that a company's slips of each project go to; OK saves
    /// them, grouped by project, for the company's database.
    /// </summary>
    public class FormEmpresaLocalEmailPorProjeto : Nampula.UI.Form
    {
        private readonly DataGridView _grade = new DataGridView { Dock = DockStyle.Fill, AutoGenerateColumns = false };
        /// <summary>
        /// Holds only the rows whose BancoDeDadosDaEmpresa matches this company, and the grid
        /// writes its edits straight into these objects.
        /// </summary>
        private readonly BindingList<EmpresaEmailPorProjeto> _emails;

        public FormEmpresaLocalEmailPorProjeto(IServicoEmpresaEmailPorProjeto servicoEmpresaEmailPorProjeto, ITodosOsSboProjeto todosOsSboProjeto,
            KeyValuePair<string, string> bancoEmpresa)
        {
            Text = $"E-mails por Projeto - {bancoEmpresa.Value}";
            Width = 640;
            Height = 420;
            // The pair's Key is the database used to filter and save, while its Value only appears
            // in the title.
            var bancoDeDados = bancoEmpresa.Key;

            var projetos = todosOsSboProjeto.ObterTodosPor(bancoDeDados);
            // The combo stores the chosen project's PrjCode in Projeto and shows its PrjName.
            _grade.Columns.Add(new DataGridViewComboBoxColumn
            {
                DataPropertyName = nameof(EmpresaEmailPorProjeto.Projeto),
                HeaderText = "Projeto",
                DataSource = projetos,
                ValueMember = nameof(SboProjeto.PrjCode),
                DisplayMember = nameof(SboProjeto.PrjName),
                Width = 200
            });
            _grade.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(EmpresaEmailPorProjeto.Contato), HeaderText = "Contato", Width = 150 });
            _grade.Columns.Add(new DataGridViewTextBoxColumn { DataPropertyName = nameof(EmpresaEmailPorProjeto.Email), HeaderText = "E-mail", AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill });
            _emails = new BindingList<EmpresaEmailPorProjeto>(servicoEmpresaEmailPorProjeto.ObterTodos()
                .Where(e => e.BancoDeDadosDaEmpresa == bancoDeDados).ToList()) { AllowNew = true };
            // Without this stamp, rows typed into the grid would carry no database and would not
            // belong to this company.
            _emails.AddingNew += (sender, e) => e.NewObject = new EmpresaEmailPorProjeto { BancoDeDadosDaEmpresa = bancoDeDados };
            _grade.DataSource = _emails;

            var botoes = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            var cmdCancelar = new System.Windows.Forms.Button { Text = "Cancelar", DialogResult = DialogResult.Cancel };
            var cmdOk = new System.Windows.Forms.Button { Text = "OK" };
            cmdOk.Click += (sender, e) =>
            {
                try
                {
                    // Commits the cell still being edited, so its value is in the bound object
                    // before the rows are read.
                    _grade.EndEdit();
                    // Blank projects are skipped. For example, rows with projects P1, P1, P2 and
                    // one blank give {P1: two rows, P2: one row}.
                    servicoEmpresaEmailPorProjeto.Salvar(bancoDeDados, _emails
                        .Where(email => !string.IsNullOrWhiteSpace(email.Projeto))
                        .GroupBy(email => email.Projeto)
                        .ToDictionary(grupo => grupo.Key, grupo => grupo.ToList()));
                    // Set only after Salvar returns, so a failed save shows the error and leaves
                    // the form open with the edits intact.
                    DialogResult = DialogResult.OK;
                }
                catch (System.Exception ex)
                {
                    ShowMessageError(ex);
                }
            };
            botoes.Controls.Add(cmdCancelar);
            botoes.Controls.Add(cmdOk);
            CancelButton = cmdCancelar;
            Controls.Add(_grade);
            Controls.Add(botoes);
        }
    }
}
