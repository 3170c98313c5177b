/*
 * Modal prompt for a reconciliation note: Ok stores the memo text in Observacao and closes with
 * DialogResult.OK, but only when the text is not empty.
 */
using System;
using System.Windows.Forms;
using MeldeVel.Infra.Tipos;
using MeldeVel.Infra.Tipos.Extensoes;
using Nampula.UI;

namespace MeldeVel.UI.ConciliacaoDeCartao;

public partial class ObservacaoConciliacaoCartaoForm : Nampula.UI.Form {
    public string Observacao { get; private set; }

    public ObservacaoConciliacaoCartaoForm() {
        InitializeComponent();
    }

    private void cmdOk_Click(object sender, EventArgs e) {
        try {
            Observacao = txtReason.Text;

            // Empty text becomes an exception that the catch shows as an error, keeping the form
            // open.
            if (Observacao.IsEmpty())
                throw new Exception("Por favor, infome o motivo!");
            DialogResult = DialogResult.OK;
            Close();
        } catch (Exception erro) {
            ShowMessageError(erro, false);
        }
    }

    private void cmdCancel_Click(object sender, EventArgs e) {
        try {
            // Cancel yields No, not Cancel, so callers should test for OK.
            DialogResult = DialogResult.No;
            Close();
        } catch (Exception erro) {
            ShowMessageError(erro, false);
        }
    }
}
