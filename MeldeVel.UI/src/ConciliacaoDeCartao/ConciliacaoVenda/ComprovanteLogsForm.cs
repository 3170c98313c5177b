/*
 * Shows the log of one SAP card receipt in a grid filling the window, titled with its receipt
 * number and partner name. The entries are read by the receipt's Id and sorted by creation date,
 * newest first. Origem is shown as a combo that turns each key from ObterTodos into its value.
 */
using System.Linq;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.UI.Pagamentos.Extensoes;

namespace MeldeVel.UI.ConciliacaoDeCartao.ConciliacaoVenda
{
    /// <summary>
    /// The log of a card receipt of SAP: each message with its date, user and the kind of
    /// reconciliation it came from, newest first.
    /// </summary>
    public class ComprovanteLogsForm : Nampula.UI.Form
    {
        public ComprovanteLogsForm(ComprovanteDeCartaoSap comprovante, ITodosComprovanteDeCartaoLog todosComprovanteDeCartaoLog,
            ITodoTipoDeConciliacaoDeCartao todoTipoDeConciliacaoDeCartao)
        {
            Text = $"Histórico do Comprovante {comprovante.Comprovante} - {comprovante.NomeDoParceiro}";
            ClientSize = new System.Drawing.Size(760, 380);

            var grade = new Nampula.UI.DataGrid { Dock = System.Windows.Forms.DockStyle.Fill };
            var visao = new DevExpress.XtraGrid.Views.Grid.GridView { GridControl = grade };
            grade.MainView = visao;
            Controls.Add(grade);

            visao.DefinirColunasCom<ComprovanteDeCartaoLog>()
                .IncluirCampo(l => l.DataDeCricao, "Data").ComoDataHora()
                .IncluirCampo(l => l.Origem, "Origem").ComoCombo(todoTipoDeConciliacaoDeCartao.ObterTodos(), t => t.Key, t => t.Value)
                .IncluirCampo(l => l.Usuario, "Usuário")
                .IncluirCampo(l => l.MensagemLog, "Mensagem");
            grade.DataSource = todosComprovanteDeCartaoLog.ObterPorComprovante(comprovante.Id)
                .OrderByDescending(l => l.DataDeCricao).ToList();
            // Runs after the data is bound, so the column widths fit the log's own text.
            visao.BestFitColumns();
        }
    }
}
