/*
 * Shows error records of a payment process in a read-only grid with document, description, error
 * and message columns, plus a Close button that also answers Esc.
 */
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI.Helpers.Extentions;

namespace MeldeVel.UI.Pagamentos.Administracoes
{
    /// <summary>
    /// The payments that a process (moving payments to another contract) could not handle, each
    /// with its error.
    /// </summary>
    public class LogErroProcessoPagamentoForm : Nampula.UI.Form
    {
        public LogErroProcessoPagamentoForm(List<LogErroProcessoPagamento> logsErro)
        {
            Text = "Erros do processamento dos pagamentos";
            Size = new Size(800, 400);
            var grid = new Nampula.UI.DataGrid { Dock = DockStyle.Fill };
            var view = new GridView();
            grid.MainView = view;
            view.OptionsBehavior.Editable = false;
            view.DefinirColunasCom<LogErroProcessoPagamento>()
                .IncluirCampo(l => l.CodigoDocumento, "Documento")
                .IncluirCampo(l => l.Descricao, "Descrição")
                .IncluirCampo(l => l.Erro, "Erro")
                .IncluirCampo(l => l.MensagemErro, "Mensagem");
            var fechar = new Nampula.UI.Button { Text = "Fechar", Dock = DockStyle.Bottom, DialogResult = DialogResult.Cancel };
            Controls.Add(grid);
            Controls.Add(fechar);
            // Making the Close button the form's CancelButton lets Esc close the form too. Because
            // its DialogResult is Cancel, a modal ShowDialog returns Cancel.
            CancelButton = fechar;
            // The caller's list is bound as is; an empty list gives an empty grid.
            grid.DataSource = logsErro;
            view.CreateMenuExport();
        }
    }
}
