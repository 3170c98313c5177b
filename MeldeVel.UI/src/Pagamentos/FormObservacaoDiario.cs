/*
 * Shows three tabs, each with an editable template memo and a read-only list of the fields that
 * template may use, with their example values. The three properties read the memos' current text,
 * so the caller reads them only after ShowDialog returns OK; after Cancel they still hold whatever
 * was typed.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace MeldeVel.UI.Pagamentos
{
    /// <summary>
    /// Edits the three journal-remark templates of a payment contract (installment, transfer
    /// between accounts, transfer to customer), one tab each, with the fields that each may name
    /// and their example values beside it. OK hands the edited texts back.
    /// </summary>
    public class FormObservacaoDiario : Nampula.UI.Form
    {
        /// <summary>
        /// One memo for each template; Aba places each memo on its tab, and the properties below
        /// read it back.
        /// </summary>
        private readonly Nampula.UI.EditMemo _template = new Nampula.UI.EditMemo();
        private readonly Nampula.UI.EditMemo _templateTransfEntreContas = new Nampula.UI.EditMemo();
        private readonly Nampula.UI.EditMemo _templateTransfParaCliente = new Nampula.UI.EditMemo();

        public string Template => _template.Text;
        public string TemplateTransfEntreContas => _templateTransfEntreContas.Text;
        public string TemplateTransfParaCliente => _templateTransfParaCliente.Text;

        public FormObservacaoDiario(Dictionary<string, object> camposDaParcela,
            Dictionary<string, object> camposDaTransfEntreContas,
            Dictionary<string, object> camposDaTransfParaCliente,
            string template, string templateTransfEntreContas, string templateTransfParaCliente, string titulo)
        {
            Text = titulo;
            ClientSize = new System.Drawing.Size(760, 440);

            var abas = new DevExpress.XtraTab.XtraTabControl();
            abas.SetBounds(8, 8, 744, 390);
            Controls.Add(abas);
            abas.TabPages.Add(Aba("Parcela", _template, template, camposDaParcela));
            abas.TabPages.Add(Aba("Transferência entre Contas", _templateTransfEntreContas, templateTransfEntreContas, camposDaTransfEntreContas));
            abas.TabPages.Add(Aba("Transferência para Cliente", _templateTransfParaCliente, templateTransfParaCliente, camposDaTransfParaCliente));

            Botao("OK", 8, DialogResult.OK);
            Botao("Cancelar", 100, DialogResult.Cancel);
        }

        private static DevExpress.XtraTab.XtraTabPage Aba(string titulo, Nampula.UI.EditMemo editor, string template,
            Dictionary<string, object> campos)
        {
            var aba = new DevExpress.XtraTab.XtraTabPage { Text = titulo };
            // A null template starts as an empty memo.
            editor.Text = template ?? "";
            editor.SetBounds(4, 4, 470, 350);
            var lista = new Nampula.UI.EditMemo { ReadOnly = true };
            // Each field shows as "name = value" on its own line, so an entry Valor with 150.5
            // gives "Valor = 150.5"; a null dictionary gives an empty list.
            lista.Text = string.Join("\r\n", (campos ?? new Dictionary<string, object>()).Select(c => $"{c.Key} = {c.Value}"));
            lista.SetBounds(480, 4, 250, 350);
            aba.Controls.Add(editor);
            aba.Controls.Add(lista);
            return aba;
        }

        private void Botao(string titulo, int esquerda, DialogResult resultado)
        {
            var botao = new Nampula.UI.Button { Text = titulo };
            botao.SetBounds(esquerda, 406, 86, 24);
            // Sets DialogResult and closes, so ShowDialog returns that result.
            botao.Click += (s, e) => { DialogResult = resultado; Close(); };
            Controls.Add(botao);
        }
    }
}
