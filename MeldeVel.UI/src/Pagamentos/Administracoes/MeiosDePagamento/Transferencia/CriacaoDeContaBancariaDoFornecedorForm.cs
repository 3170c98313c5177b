/*
 * Collects a partner bank account in a dialog and saves it. The caller sets
 * ContaBancariaDoParceiro and then calls InicieComportamento, which loads the account type and Pix
 * key type combos and sets the default-account box from that object. The OK handler copies every
 * field back into the same object, validates it, inserts it through the partner-account repository
 * and stores the returned code on it. The caller reads the saved account from that same property
 * once the dialog returns OK.
 */
using System;
using System.Windows.Forms;
using FluentValidation;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.UI.Pagamentos.Extensoes;

namespace MeldeVel.UI.Pagamentos.Administracoes.MeiosDePagamento.Transferencia
{
    /// <summary>
    /// Adds a bank account to the supplier of the payment: the caller hands in the account with
    /// its partner, InicieComportamento fills the type combos, OK validates and stores it.
    /// </summary>
    public class CriacaoDeContaBancariaDoFornecedorForm : Nampula.UI.Form
    {
        private readonly ITodasAsContasBancariasDoParceiro _todasAsContasBancariasDoParceiro;
        private readonly IValidator<ContaBancariaDoParceiro> _validador;
        private readonly ITodosOsEnumeradores _todosOsEnumeradores;
        private readonly Nampula.UI.EditText _banco = new Nampula.UI.EditText();
        private readonly Nampula.UI.EditText _agencia = new Nampula.UI.EditText();
        private readonly Nampula.UI.EditText _digitoDaAgencia = new Nampula.UI.EditText();
        private readonly Nampula.UI.EditText _conta = new Nampula.UI.EditText();
        private readonly Nampula.UI.EditText _digitoDaConta = new Nampula.UI.EditText();
        private readonly Nampula.UI.ComboBoxSimple _tipoDeConta = new Nampula.UI.ComboBoxSimple();
        private readonly Nampula.UI.ComboBoxSimple _tipoDeChavePix = new Nampula.UI.ComboBoxSimple();
        private readonly Nampula.UI.EditText _chavePix = new Nampula.UI.EditText();
        private readonly Nampula.UI.CheckBox _contaPadrao = new Nampula.UI.CheckBox { Text = "Conta padrão" };

        /// <summary>
        /// Must be set before InicieComportamento, which reads its ContaPadrao, and before OK. The
        /// OK handler writes the typed fields and the new Codigo into this same object, so the
        /// caller sees them without another lookup.
        /// </summary>
        public ContaBancariaDoParceiro ContaBancariaDoParceiro { get; set; }

        public CriacaoDeContaBancariaDoFornecedorForm(ITodasAsContasBancariasDoParceiro todasAsContasBancariasDoParceiro,
            IValidator<ContaBancariaDoParceiro> validador, ITodosOsEnumeradores todosOsEnumeradores)
        {
            _todasAsContasBancariasDoParceiro = todasAsContasBancariasDoParceiro;
            _validador = validador;
            _todosOsEnumeradores = todosOsEnumeradores;
            Text = "Nova Conta Bancária do Fornecedor";
            ClientSize = new System.Drawing.Size(340, 320);

            // Rows sit 28 pixels apart, starting at 12. The nine rows end at 264, the buttons sit
            // from 272 to 296, and the fixed 320 height leaves a 24-pixel margin, so adding a row
            // here also needs a taller ClientSize.
            var topo = 12;
            // The check box gets an empty label so that it still lines up in the field column at x
            // 120.
            foreach (var (titulo, campo) in new (string, Control)[] { ("Banco", _banco), ("Agência", _agencia), ("Dígito da Agência", _digitoDaAgencia),
                ("Conta", _conta), ("Dígito da Conta", _digitoDaConta), ("Tipo de Conta", _tipoDeConta), ("Tipo de Chave Pix", _tipoDeChavePix),
                ("Chave Pix", _chavePix), ("", _contaPadrao) })
            {
                var rotulo = new Nampula.UI.StaticText { Text = titulo };
                rotulo.SetBounds(8, topo + 3, 110, 18);
                campo.SetBounds(120, topo, 200, 20);
                Controls.Add(rotulo);
                Controls.Add(campo);
                topo += 28;
            }

            // OK carries no DialogResult, so the dialog stays open unless the handler sets OK
            // after a successful save. A validation or insert error is shown, and the user can
            // correct the fields.
            var ok = new Nampula.UI.Button { Text = "OK" };
            ok.SetBounds(8, topo + 8, 86, 24);
            ok.Click += cmdOk_Click;
            var cancelar = new Nampula.UI.Button { Text = "Cancelar", DialogResult = DialogResult.Cancel };
            cancelar.SetBounds(100, topo + 8, 86, 24);
            Controls.Add(ok);
            Controls.Add(cancelar);
            CancelButton = cancelar;
        }

        public void InicieComportamento()
        {
            _tipoDeConta.PreencherComboCom(_todosOsEnumeradores.ObterTodos<TipoContaBancariaEnum>(), t => t.ID, t => t.Description);
            _tipoDeChavePix.PreencherComboCom(_todosOsEnumeradores.ObterTodos<TipoChavePixEnum>(), t => t.ID, t => t.Description);
            // A null ContaBancariaDoParceiro makes this line throw, so the property has to be set
            // before this call.
            _contaPadrao.Checked = ContaBancariaDoParceiro.ContaPadrao;
        }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            try
            {
                // The fields are written into the caller's object before validation, so after a
                // failed validation or insert that object already holds the rejected values.
                ContaBancariaDoParceiro.CodigoDoBanco = _banco.Text;
                ContaBancariaDoParceiro.NumeroDaAgencia = _agencia.Text;
                ContaBancariaDoParceiro.DigitoVerificadoDaAgencia = _digitoDaAgencia.Text;
                ContaBancariaDoParceiro.NumeroDaConta = _conta.Text;
                ContaBancariaDoParceiro.DigitoVerificadoDaConta = _digitoDaConta.Text;
                ContaBancariaDoParceiro.TipoConta = _tipoDeConta.ObterCodigo<TipoContaBancariaEnum>();
                ContaBancariaDoParceiro.TipoChavePix = _tipoDeChavePix.ObterCodigo<TipoChavePixEnum>();
                ContaBancariaDoParceiro.ChavePix = _chavePix.Text;
                ContaBancariaDoParceiro.ContaPadrao = _contaPadrao.Checked;

                // ValidateAndThrow raises a ValidationException when a rule fails, which skips the
                // insert and lands in the catch. Incluir runs only on a valid account, and its
                // return value becomes the account's Codigo.
                _validador.ValidateAndThrow(ContaBancariaDoParceiro);
                ContaBancariaDoParceiro.Codigo = _todasAsContasBancariasDoParceiro.Incluir(ContaBancariaDoParceiro);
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
