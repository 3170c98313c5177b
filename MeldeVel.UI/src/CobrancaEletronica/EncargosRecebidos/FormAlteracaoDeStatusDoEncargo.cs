/*
 * Builds a small dialog in code with a status combo and a reason memo, filled from the statuses
 * passed in. Ok validates both inputs, copies them into NovoStatus and Motivo and closes with OK;
 * Cancelar closes with Cancel. A validation error is shown as a message and leaves the dialog
 * open, so the caller reads the properties only after an OK result.
 */
using System;
using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Infra.Tipos.Extensoes;
using DialogResult = System.Windows.Forms.DialogResult;

namespace MeldeVel.UI.CobrancaEletronica.EncargosRecebidos
{
    /// <summary>
    /// Asks the monitor for the new status of the selected charges and the reason for the change;
    /// OK only with a status chosen and a reason written.
    /// </summary>
    public class FormAlteracaoDeStatusDoEncargo : Nampula.UI.Form
    {
        private readonly Nampula.UI.ComboBox cboStatus = new Nampula.UI.ComboBox();
        private readonly Nampula.UI.EditMemo txtMotivo = new Nampula.UI.EditMemo();
        private readonly Nampula.UI.Button cmdOk = new Nampula.UI.Button();
        private readonly Nampula.UI.Button cmdCancelar = new Nampula.UI.Button();

        public FormAlteracaoDeStatusDoEncargo(List<BaseParaEnumerador<StatusDeEncargoRecebidoEnum>> status)
        {
            Text = "Alteração de Status do Encargo";
            ClientSize = new System.Drawing.Size(360, 200);
            var lblStatus = new Nampula.UI.StaticText { Text = "Novo Status", Location = new System.Drawing.Point(12, 15) };
            cboStatus.SetBounds(110, 12, 238, 20);
            var lblMotivo = new Nampula.UI.StaticText { Text = "Motivo", Location = new System.Drawing.Point(12, 45) };
            txtMotivo.SetBounds(110, 42, 238, 110);
            cmdOk.Text = "OK";
            cmdOk.SetBounds(12, 165, 80, 24);
            cmdCancelar.Text = "Cancelar";
            cmdCancelar.SetBounds(98, 165, 80, 24);
            Controls.AddRange(new System.Windows.Forms.Control[] { lblStatus, cboStatus, lblMotivo, txtMotivo, cmdOk, cmdCancelar });

            // Each status is stored with its ID converted to int as the value and its Description
            // as the text; Ok casts that value back to the enum.
            status.ForEach(s => cboStatus.ValidValues.Add(s.ID.To<int>(), s.Description));
            cmdOk.Click += cmdOk_Click;
            cmdCancelar.Click += (sender, e) => { DialogResult = DialogResult.Cancel; Close(); };
        }

        /// <summary>
        /// Keeps the enum's default value unless the dialog closed with OK.
        /// </summary>
        public StatusDeEncargoRecebidoEnum NovoStatus { get; private set; }

        public string Motivo { get; private set; }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            try
            {
                // The status is checked first, so with both inputs empty only the status message
                // is shown.
                if (cboStatus.Selected is null) throw new Exception("Selecione o novo status.");
                // A reason made only of spaces counts as missing.
                if (string.IsNullOrWhiteSpace(txtMotivo.Text)) throw new Exception("Informe o motivo da alteração.");

                NovoStatus = (StatusDeEncargoRecebidoEnum)cboStatus.Selected.Value.To<int>();
                // The reason is kept exactly as typed, without trimming.
                Motivo = txtMotivo.Text;
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
        }
    }
}
