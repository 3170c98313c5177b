/*
 * Base for the batch parameter dialogs. Its constructor loads the contracts and form items,
 * presets the date and project, and lays out the common rows. A derived constructor appends its
 * own rows and then calls AdicionarBotoes. On OK the base checks that a contract or the
 * branch-default option is chosen before the derived PreencherParametro builds the result. All
 * rows share _topo, so the order of these calls decides the layout.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.UI.Pagamentos.Extensoes;

namespace MeldeVel.UI.Pagamentos.Administracoes
{
    /// <summary>
    /// What the batch generations of payments ask first: the contract (the branch's active
    /// contracts when a branch is filtered, or the branch default of each instalment), the payment
    /// date (the suggested one, or each instalment's due date), the form item and the project.
    /// Each dialog turns them into its own parameter.
    /// </summary>
    public abstract class ParametrosEmLoteForm : Nampula.UI.Form
    {
        protected readonly Nampula.UI.ComboBoxSimple ContratoCombo = new Nampula.UI.ComboBoxSimple();
        protected readonly Nampula.UI.EditDateTime DataDoPagamentoEdit = new Nampula.UI.EditDateTime();
        protected readonly Nampula.UI.ComboBoxSimple ItemDeFormularioCombo = new Nampula.UI.ComboBoxSimple();
        protected readonly Nampula.UI.EditText ProjetoEdit = new Nampula.UI.EditText();
        protected readonly Nampula.UI.CheckBox PagarNoContratoPadraoDaFilialCheck = new Nampula.UI.CheckBox { Text = "Pagar no contrato padrão da filial" };
        protected readonly Nampula.UI.CheckBox RestringirProjetoCheck = new Nampula.UI.CheckBox { Text = "Restringir projeto" };
        protected readonly Nampula.UI.CheckBox SugerirVencimentoCheck = new Nampula.UI.CheckBox { Text = "Vencimento como data de pagamento" };
        /// <summary>
        /// Top of the next row, shared by AdicionarCampo and AdicionarBotoes; a field added after
        /// AdicionarBotoes would land over the buttons.
        /// </summary>
        private int _topo = 12;

        protected ParametrosEmLoteForm(string titulo, IServicoDoContrato servicoDoContrato, ITodosOsSboItensDeFormulario todosOsSboItensDeFormulario,
            int filial, string projeto, DateTime? dataDePagamentoSugerida)
        {
            Text = titulo;
            // Only a first size; AdicionarBotoes resets the height from _topo.
            ClientSize = new System.Drawing.Size(480, 260);
            // A filial of 0 or less lists every contract, while a positive one lists only those
            // that ObterPorFilial returns.
            var contratos = filial > 0 ? servicoDoContrato.ObterPorFilial(filial) : servicoDoContrato.ObterTodos();
            // Contracts marked Inativo never reach the combo.
            ContratoCombo.PreencherComboCom(contratos.Where(c => !c.Inativo), c => c.Codigo, c => $"{c.Codigo} - {c.DescricaoComContaEBanco}");
            var itens = todosOsSboItensDeFormulario.ObterTodos();
            // Code 0 "Não Informado" is inserted first and then selected, so the item sent is 0
            // unless another is picked.
            itens.Insert(0, new SboItensDeFormulario { Codigo = 0, Descricao = "Não Informado" });
            ItemDeFormularioCombo.PreencherComboCom(itens, i => i.Codigo, i => i.Descricao);
            ItemDeFormularioCombo.AtribuirElementoPorCodigo(0);
            DataDoPagamentoEdit.DateTime = dataDePagamentoSugerida ?? DateTime.Today;
            ProjetoEdit.Text = projeto;

            AdicionarCampo("Contrato", ContratoCombo);
            AdicionarCampo("", PagarNoContratoPadraoDaFilialCheck);
            AdicionarCampo("Data do Pagamento", DataDoPagamentoEdit);
            AdicionarCampo("", SugerirVencimentoCheck);
            AdicionarCampo("Item de Formulário", ItemDeFormularioCombo);
            AdicionarCampo("Projeto", ProjetoEdit);
            AdicionarCampo("", RestringirProjetoCheck);
        }

        protected void AdicionarCampo(string titulo, Control campo)
        {
            var rotulo = new Nampula.UI.StaticText { Text = titulo };
            rotulo.SetBounds(8, _topo + 3, 120, 18);
            campo.SetBounds(130, _topo, 330, 20);
            Controls.Add(rotulo);
            Controls.Add(campo);
            _topo += 26;
        }

        /// <summary>
        /// Adds OK and Cancel under the last field; the dialog's constructor calls it once its own
        /// fields are in.
        /// </summary>
        protected void AdicionarBotoes()
        {
            var ok = new Nampula.UI.Button { Text = "OK" };
            ok.SetBounds(8, _topo + 8, 86, 24);
            ok.Click += cmdOk_Click;
            var cancelar = new Nampula.UI.Button { Text = "Cancelar", DialogResult = DialogResult.Cancel };
            cancelar.SetBounds(100, _topo + 8, 86, 24);
            Controls.Add(ok);
            Controls.Add(cancelar);
            CancelButton = cancelar;
            // The seven common rows leave _topo at 194, which gives a height of 238; each extra
            // row adds 26.
            ClientSize = new System.Drawing.Size(480, _topo + 44);
        }

        protected ContratoBancarioDePagamento ContratoSelecionado => ContratoCombo.ObterSelecionado<ContratoBancarioDePagamento>();

        /// <summary>
        /// Called only after the contract check passes and before DialogResult is set, so an
        /// exception here is shown and the dialog stays open.
        /// </summary>
        protected abstract void PreencherParametro();

        private void cmdOk_Click(object sender, EventArgs e)
        {
            try
            {
                // ContratoSelecionado can be null only when the branch-default box is checked, so
                // PreencherParametro may receive a null contract in that case.
                if (ContratoSelecionado == null && !PagarNoContratoPadraoDaFilialCheck.Checked)
                    throw new Exception("Selecione o contrato ou marque o pagamento no contrato padrão da filial!");
                PreencherParametro();
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }
    }
}
