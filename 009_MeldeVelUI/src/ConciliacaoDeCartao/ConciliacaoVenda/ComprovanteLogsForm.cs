using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using System.Linq;

namespace MeldeVel.UI.ConciliacaoDeCartao.ConciliacaoVenda
{
    /// <summary>
    /// The history of a card receipt: its logs, newest first, with the conciliation type named.
    /// </summary>
    public class ComprovanteLogsForm : Nampula.UI.Form
    {
        public ComprovanteLogsForm(ComprovanteDeCartaoSap comprovanteDeCartao,
            ITodosComprovanteDeCartaoLog todosComprovanteDeCartaoLog,
            ITodoTipoDeConciliacaoDeCartao todoTipoDeConciliacaoDeCartao)
        {
            Text = $"Histórico do Comprovante {comprovanteDeCartao.Id}";
            ClientSize = new System.Drawing.Size(800, 400);

            var tipos = todoTipoDeConciliacaoDeCartao.ObterTodos();
            var grade = new Nampula.UI.DataGrid { Dock = System.Windows.Forms.DockStyle.Fill };
            grade.MainView = new DevExpress.XtraGrid.Views.Grid.GridView { GridControl = grade };
            grade.DataSource = todosComprovanteDeCartaoLog.ObterPorComprovante(comprovanteDeCartao.Id)
                .OrderByDescending(l => l.DataDeCricao)
                .Select(l => new
                {
                    Data = l.DataDeCricao,
                    l.Usuario,
                    Tipo = tipos.FirstOrDefault(t => t.Key == l.Origem).Value,
                    Mensagem = l.MensagemLog
                }).ToList();
            Controls.Add(grade);
        }
    }
}
