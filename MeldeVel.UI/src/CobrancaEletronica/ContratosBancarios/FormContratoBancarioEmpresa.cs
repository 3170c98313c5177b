/*
 * A dialog for editing one company's row in a bank contract. It fills a company picker with every
 * local company and stacks six text fields below it, each filled from the row passed in. OK checks
 * that a company is chosen and builds a new row from the controls, keeping the contract code of
 * the original, so the caller's row is never changed. Cancel closes the form and leaves the
 * property null.
 */
using System;
using System.Windows.Forms;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Inicializacao;
using Nampula.UI;
using ComboBox = Nampula.UI.ComboBox;

namespace MeldeVel.UI.CobrancaEletronica.ContratosBancarios
{
    /// <summary>
    /// One company's settings in the contract: its payment method, settlement and discount
    /// accounts and, when credit is split among branches, its bank branch, account and ledger
    /// account. The row is edited on a copy: OK hands it back in <see cref="ContratoBancarioEmpresa"/>.
    /// </summary>
    public class FormContratoBancarioEmpresa : Nampula.UI.Form
    {
        private readonly ComboBox _empresa = new ComboBox();
        private readonly EditText _formaDePagamento = new EditText();
        private readonly EditText _contaParaBaixa = new EditText();
        private readonly EditText _contaParaDesconto = new EditText();
        private readonly EditText _agencia = new EditText();
        private readonly EditText _conta = new EditText();
        private readonly EditText _contaContabilBanco = new EditText();
        /// <summary>
        /// Vertical position of the next field row. Campo moves it down by 26 for each row, so the
        /// order of the Campo calls sets the layout: seven rows end at 8 + 6 × 26 = 164, above the
        /// buttons at 198.
        /// </summary>
        private int _topo = 8;

        public ContratoBancarioEmpresa ContratoBancarioEmpresa { get; private set; }

        public FormContratoBancarioEmpresa(ContratoBancario contratoBancario, EmpresaLocal empresaLocal,
            ContratoBancarioEmpresa contratoBancarioEmpresa, BoFormMode modo)
        {
            Text = $"Empresa do Contrato {contratoBancario?.Codigo} - {contratoBancario?.Descricao}";
            ClientSize = new System.Drawing.Size(460, 230);

            // Each company's code is its value, shown as "code - name", so the selected Value
            // later converts back to the company code.
            this.Resolve<IServicoDeEmpresaLocal>().ObterTodas()
                .ForEach(e => _empresa.ValidValues.Add(e.Codigo, $"{e.Codigo} - {e.NomeDaEmpresa}"));
            // A new row starts on the contract's company.
            var empresaCodigo = contratoBancarioEmpresa.EmpresaCodigo > 0 ? contratoBancarioEmpresa.EmpresaCodigo : empresaLocal?.Codigo ?? 0;
            // When the row has no company code and no empresaLocal is given, code 0 is passed to
            // Select.
            _empresa.Select(empresaCodigo);

            // No value is passed here, so Campo leaves the selection made above alone; only a
            // non-null value overwrites a control's Text.
            Campo("Empresa", _empresa);
            Campo("Forma de Pagamento", _formaDePagamento, contratoBancarioEmpresa.FormaDePagamentoCodigo);
            Campo("Conta Contábil de Baixa", _contaParaBaixa, contratoBancarioEmpresa.ContaContabilParaBaixa);
            Campo("Conta de Desconto", _contaParaDesconto, contratoBancarioEmpresa.ContaContabilParaDesconto);
            Campo("Agência p/ Rateio", _agencia, contratoBancarioEmpresa.AgenciaBanco);
            Campo("Conta Bancária p/ Rateio", _conta, contratoBancarioEmpresa.ContaBanco);
            Campo("Conta Contábil do Banco", _contaContabilBanco, contratoBancarioEmpresa.ContaContabilBanco);

            var ok = Botao("OK", 8, (s, e) =>
            {
                try
                {
                    if (_empresa.Selected == null) throw new Exception("Selecione uma empresa.");

                    // Text fields are copied as typed, with no trimming, and an empty field
                    // becomes an empty string.
                    ContratoBancarioEmpresa = new ContratoBancarioEmpresa
                    {
                        ContratoCodigo = contratoBancarioEmpresa.ContratoCodigo,
                        EmpresaCodigo = _empresa.Selected.Value.To<int>(),
                        EmpresaDescricao = _empresa.Selected.Description,
                        FormaDePagamentoCodigo = _formaDePagamento.Text,
                        ContaContabilParaBaixa = _contaParaBaixa.Text,
                        ContaContabilParaDesconto = _contaParaDesconto.Text,
                        AgenciaBanco = _agencia.Text,
                        ContaBanco = _conta.Text,
                        ContaContabilBanco = _contaContabilBanco.Text
                    };
                    DialogResult = DialogResult.OK;
                    Close();
                }
                catch (Exception ex)
                {
                    // The form stays open after an error, so the user can correct the input and
                    // press OK again.
                    ShowMessageError(ex, false);
                }
            });
            // Only the OK button is handed to UpdateFormMode with the mode; Cancel is added
            // afterwards.
            UpdateFormMode(ok, modo);
            Botao("Cancelar", 100, (s, e) => { DialogResult = DialogResult.Cancel; Close(); });
        }

        /// <summary>
        /// The label sits 3 pixels lower than the control so that the two line up, and every
        /// control gets the same column at x = 170 and a width of 282.
        /// </summary>
        private void Campo(string titulo, System.Windows.Forms.Control campo, string valor = null)
        {
            Controls.Add(new StaticText { Text = titulo, Location = new System.Drawing.Point(8, _topo + 3) });
            campo.SetBounds(170, _topo, 282, 20);
            if (valor != null) campo.Text = valor;
            Controls.Add(campo);
            _topo += 26;
        }

        /// <summary>
        /// The button is returned so the constructor can pass OK to UpdateFormMode; all buttons
        /// share the row at y = 198.
        /// </summary>
        private Nampula.UI.Button Botao(string titulo, int esquerda, EventHandler aoClicar)
        {
            var botao = new Nampula.UI.Button { Text = titulo };
            botao.SetBounds(esquerda, 198, 86, 24);
            botao.Click += aoClicar;
            Controls.Add(botao);
            return botao;
        }
    }
}
