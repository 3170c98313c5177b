/*
 * Builds a manual payment from the chosen way of payment, date, account, reference, company
 * account, form item and grouping flag, and passes it to the payment service together with the
 * instalments given to the constructor. The constructor fills the combos and lays out one row per
 * field through AdicionarCampo, which advances the shared _topo so that the buttons and the window
 * height follow the last row. On OK only the fields that belong to the chosen way of payment are
 * copied. The service's list of instalments it could not settle becomes ParcelasComErro.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.PagamentosManual;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.UI.Pagamentos.Extensoes;

namespace MeldeVel.UI.Pagamentos.Administracoes
{
    /// <summary>
    /// Settles the selected instalments by a manual payment (cash, transfer or cheque): asks the
    /// way of payment, its account, date and form item, and hands them to the payment service.
    /// The instalments the service could not settle are left in ParcelasComErro.
    /// </summary>
    public class PagamentoManualForm : Nampula.UI.Form
    {
        private readonly IServicoDePagamento _servicoDePagamento;
        private readonly List<Parcela> _parcelas;
        private readonly Nampula.UI.ComboBoxSimple _tipoCombo = new Nampula.UI.ComboBoxSimple();
        private readonly Nampula.UI.EditDateTime _dataDoPagamentoEdit = new Nampula.UI.EditDateTime();
        private readonly Nampula.UI.EditText _contaContabilEdit = new Nampula.UI.EditText();
        private readonly Nampula.UI.EditText _referenciaEdit = new Nampula.UI.EditText();
        private readonly Nampula.UI.ComboBoxSimple _contaCorrenteCombo = new Nampula.UI.ComboBoxSimple();
        private readonly Nampula.UI.ComboBoxSimple _itemDeFormularioCombo = new Nampula.UI.ComboBoxSimple();
        private readonly Nampula.UI.CheckBox _agruparCheck = new Nampula.UI.CheckBox { Text = "Agrupar por filial e parceiro de negócio" };
        /// <summary>
        /// Top of the next row. It starts at 12 and AdicionarCampo adds 26 per row, so the
        /// constructor must add every field before it places the buttons and sizes the window from
        /// this value.
        /// </summary>
        private int _topo = 12;

        /// <summary>
        /// Empty until OK succeeds, and also empty after Cancel, so an empty list on its own does
        /// not mean the payment ran.
        /// </summary>
        public List<Parcela> ParcelasComErro { get; private set; } = new List<Parcela>();

        public PagamentoManualForm(ITodosOsBancos todosOsBancos, ITodasAsContasBancariasDaEmpresa todasAsContasBancariasDaEmpresa,
            IEmpresaDoSapConectada empresaDoSapConectada, IServicoDePagamento servicoDePagamento, ITodosOsSboItensDeFormulario todosOsSboItensDeFormulario,
            ITodasListaDeSelecao<ContaContabilDoSap> todasListaDeSelecaoSboContaContabil, ITodosOsEnumeradores todosOsEnumeradores,
            IDetalhesDaEmpresa detalhesDaEmpresa, List<Parcela> parcelas)
        {
            _servicoDePagamento = servicoDePagamento;
            _parcelas = parcelas;
            Text = "Pagamento Manual";

            var tipos = new[] { TipoDePagamentoManualEnum.Dinheiro, TipoDePagamentoManualEnum.Transferencia, TipoDePagamentoManualEnum.Cheque };
            _tipoCombo.PreencherComboCom(tipos, t => t, t => t.ToString());
            _tipoCombo.AtribuirElementoPorCodigo(TipoDePagamentoManualEnum.Dinheiro);
            _contaCorrenteCombo.PreencherComboCom(todasAsContasBancariasDaEmpresa.ObterTodas(), c => c.ContaBancariaId, c => $"{c.CodigoDoBanco} - {c.NomeDaConta}");
            var itens = todosOsSboItensDeFormulario.ObterTodos();
            // An entry with code 0 is put first and then selected, so "Não Informado" is the
            // default and OK sends item 0 unless the user picks another.
            itens.Insert(0, new SboItensDeFormulario { Codigo = 0, Descricao = "Não Informado" });
            _itemDeFormularioCombo.PreencherComboCom(itens, i => i.Codigo, i => i.Descricao);
            _itemDeFormularioCombo.AtribuirElementoPorCodigo(0);
            // The date is the first instalment DataPagamento that is not DateTime.MinValue. When
            // none has one, FirstOrDefault yields default(DateTime), which is MinValue, and the
            // test falls back to today. For instalments with no date, a date and then another
            // date, the first real date wins.
            _dataDoPagamentoEdit.DateTime = parcelas.Select(p => p.DataPagamento).FirstOrDefault(d => d != DateTime.MinValue) is var data && data != default ? data : DateTime.Today;

            AdicionarCampo("Tipo de Pagamento", _tipoCombo);
            AdicionarCampo("Data do Pagamento", _dataDoPagamentoEdit);
            AdicionarCampo("Conta Contábil", _contaContabilEdit);
            AdicionarCampo("Referência", _referenciaEdit);
            AdicionarCampo("Conta Corrente (cheque)", _contaCorrenteCombo);
            AdicionarCampo("Item de Formulário", _itemDeFormularioCombo);
            AdicionarCampo("", _agruparCheck);

            var ok = new Nampula.UI.Button { Text = "OK" };
            ok.SetBounds(8, _topo + 8, 86, 24);
            ok.Click += cmdOk_Click;
            var cancelar = new Nampula.UI.Button { Text = "Cancelar", DialogResult = DialogResult.Cancel };
            cancelar.SetBounds(100, _topo + 8, 86, 24);
            Controls.Add(ok);
            Controls.Add(cancelar);
            CancelButton = cancelar;
            // With seven rows, _topo ends at 12 + 7 × 26 = 194, the buttons span 202 to 226, and
            // the height of 238 leaves 12 pixels below them.
            ClientSize = new System.Drawing.Size(480, _topo + 44);
        }

        private void AdicionarCampo(string titulo, Control campo)
        {
            var rotulo = new Nampula.UI.StaticText { Text = titulo };
            rotulo.SetBounds(8, _topo + 3, 140, 18);
            campo.SetBounds(150, _topo, 310, 20);
            Controls.Add(rotulo);
            Controls.Add(campo);
            _topo += 26;
        }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            try
            {
                var tipo = _tipoCombo.ObterSelecionado<TipoDePagamentoManualEnum>();
                var pagamentoManual = new PagamentoManual
                {
                    TipoDePagamentoManualEnum = tipo,
                    DataPagamento = _dataDoPagamentoEdit.DateTime,
                    ItemDeFormulario = Convert.ToInt32(_itemDeFormularioCombo.ObterSelecionado<SboItensDeFormulario>()?.Codigo ?? 0),
                    AgruparPorFilialEParceirodeNegocio = _agruparCheck.Checked,
                    Parcelas = _parcelas
                };
                // The account text goes to the cash field or the transfer field according to the
                // type, and the reference is read only for a transfer. The final branch covers
                // cheque, the only other type in the combo, which uses the company account combo
                // instead.
                if (tipo == TipoDePagamentoManualEnum.Dinheiro)
                    pagamentoManual.ContaContabilDinheiro = _contaContabilEdit.Text;
                else if (tipo == TipoDePagamentoManualEnum.Transferencia)
                {
                    pagamentoManual.ContaContabilTransf = _contaContabilEdit.Text;
                    pagamentoManual.ReferenciaTransf = _referenciaEdit.Text;
                }
                else
                {
                    pagamentoManual.ContaCorrenteCheque = _contaCorrenteCombo.ObterSelecionado<ContaBancariaDaEmpresa>();
                    // With no company account selected, both values stay null rather than
                    // throwing.
                    pagamentoManual.NumeroDaContaCheque = pagamentoManual.ContaCorrenteCheque?.NumeroDaConta;
                    pagamentoManual.CodigoDoBancoCheque = pagamentoManual.ContaCorrenteCheque?.CodigoDoBanco;
                }

                // The dialog closes with OK even when some instalments failed, so the caller has
                // to check ParcelasComErro. An exception from the service keeps the dialog open
                // and shows the error.
                ParcelasComErro = _servicoDePagamento.BaixarPorPagamentoManual(pagamentoManual);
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
