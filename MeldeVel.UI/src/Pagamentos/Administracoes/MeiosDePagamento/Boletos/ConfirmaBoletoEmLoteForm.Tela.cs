/*
 * Lets the user review a batch of slips before generation. The grid is bound directly to the
 * caller's list, and the panel below shows the selected slip's barcode, digitable line, bank,
 * segment and beneficiary. Ticking the correction box unlocks the barcode field; leaving that
 * field writes the text into the slip and refills the panel. Remover deletes the selected slip
 * from the caller's list itself, and OK closes with DialogResult.OK only while at least one slip
 * remains.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.UI.Pagamentos.Extensoes;

namespace MeldeVel.UI.Pagamentos.Administracoes.MeiosDePagamento.Boletos
{
    /// <summary>
    /// Confirms the batch of slips before they are generated: the forecasts in a grid, the focused
    /// slip's barcode decoded (kind, bank, digitable line); a slip whose barcode is not valid can be
    /// corrected here. The user takes out the slips not to generate and confirms with OK.
    /// </summary>
    public partial class ConfirmaBoletoEmLoteForm
    {
        /// <summary>
        /// This is the same list instance the caller passed and the grid shows, so removals made
        /// here are visible to the caller after the form closes.
        /// </summary>
        private readonly List<Boleto> _listaDePrevisaoDePagamento;
        /// <summary>
        /// The slip that the barcode, Remove and panel methods act on. While it is null, the Leave
        /// and Remove handlers do nothing and the panel methods blank their fields.
        /// </summary>
        private Boleto _boletoSelecionado;
        /// <summary>
        /// Starts as an empty instance so the segment methods can read TipoDeBoleto without a null
        /// check.
        /// </summary>
        private LinhaDigitavelDoBoleto _linhaDigitavelDoBoleto = new LinhaDigitavelDoBoleto();
        private System.ComponentModel.IContainer components = null;

        private readonly DevExpress.XtraGrid.GridControl gridControlBoletos = new DevExpress.XtraGrid.GridControl { Dock = DockStyle.Fill };
        private readonly DevExpress.XtraGrid.Views.Grid.GridView gridViewBoletos;
        /// <summary>
        /// The kind options and the bank combo are disabled, so they only display the decoded
        /// values and the user cannot change them.
        /// </summary>
        private readonly Nampula.UI.OptionBtn boletoBancarioOption = new Nampula.UI.OptionBtn { Text = "Boleto bancário", Enabled = false };
        private readonly Nampula.UI.OptionBtn boletoConcessionariaOption = new Nampula.UI.OptionBtn { Text = "Concessionária", Enabled = false };
        private readonly Nampula.UI.ComboBoxSimple bancosCombo = new Nampula.UI.ComboBoxSimple { Enabled = false };
        private readonly Nampula.UI.CheckBox ckbBarras = new Nampula.UI.CheckBox { Text = "Corrigir código de barras" };
        private readonly Nampula.UI.EditText codigoDeBarrasEdit = new Nampula.UI.EditText();
        private readonly Nampula.UI.EditText linhaDigitavelEdit = new Nampula.UI.EditText();
        private readonly Nampula.UI.EditText segmentoEdit = new Nampula.UI.EditText();
        private readonly Nampula.UI.EditText beneficiarioEdit = new Nampula.UI.EditText();

        public ConfirmaBoletoEmLoteForm(List<Boleto> listaDePrevisaoDePagamento, ParametroParaBoletoEmLote parametroParaBoletoEmLote, ITodosOsBancos todosOsBancos,
            ITodosOsTiposDeFormasDePagamentoBanco todosOsTiposDeFormasDePagamentoBanco,
            ITodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento, IServicoDoContrato servicoDoContrato,
            ITodosOsSboItensDeFormulario todosOsSboItensDeFormulario, ITodosOsParametros todosOsParametros, ITodosTipoSegmentoDeBoleto todosTipoSegmentoDeBoleto,
            ITodosOsTiposDeBoleto todosOsTiposDeBoleto, IServicoDePagamento servicoDePagamento, ITodosOsParceiroContato todosOsParceiroContato,
            IFiltroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento filtroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento,
            IFiltroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto filtroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto)
        {
            _listaDePrevisaoDePagamento = listaDePrevisaoDePagamento;
            Text = "Confirmação dos Documentos com Código de Barras em Lote";
            ClientSize = new System.Drawing.Size(800, 480);

            gridViewBoletos = new DevExpress.XtraGrid.Views.Grid.GridView(gridControlBoletos);
            gridControlBoletos.MainView = gridViewBoletos;
            gridControlBoletos.DataSource = listaDePrevisaoDePagamento;
            gridViewBoletos.FocusedRowChanged += GridViewTransferencias_FocusedRowChanged;

            // All four fields start read-only; only the barcode can become editable, through the
            // checkbox.
            codigoDeBarrasEdit.Properties.ReadOnly = true;
            linhaDigitavelEdit.Properties.ReadOnly = true;
            segmentoEdit.Properties.ReadOnly = true;
            beneficiarioEdit.Properties.ReadOnly = true;
            // Each bank is listed under its Codigo and shown as "Codigo - Nome", e.g. code 1 with
            // name N displays "1 - N". PreencherTela later selects by that same code.
            bancosCombo.PreencherComboCom(todosOsBancos.ObterTodos(), b => b.Codigo, b => $"{b.Codigo} - {b.Nome}");
            // Checking the box unlocks the barcode field and unchecking locks it again. The Leave
            // handler also requires the box to be checked before it saves anything.
            ckbBarras.CheckedChanged += (s, e) => codigoDeBarrasEdit.Properties.ReadOnly = !ckbBarras.Checked;
            codigoDeBarrasEdit.Leave += CodigoDeBarrasEdit_Leave;

            // With two columns, the twelve controls below pair up row by row, giving six rows; the
            // first row holds the two kind options.
            var dados = new TableLayoutPanel { Dock = DockStyle.Bottom, Height = 200, ColumnCount = 2 };
            dados.Controls.AddRange(new Control[]
            {
                boletoBancarioOption, boletoConcessionariaOption, new Nampula.UI.StaticText { Text = "Banco" }, bancosCombo,
                ckbBarras, codigoDeBarrasEdit, new Nampula.UI.StaticText { Text = "Linha digitável" }, linhaDigitavelEdit,
                new Nampula.UI.StaticText { Text = "Segmento" }, segmentoEdit, new Nampula.UI.StaticText { Text = "Beneficiário" }, beneficiarioEdit
            });
            foreach (Control campo in dados.Controls) campo.Dock = DockStyle.Fill;

            var botoes = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36 };
            var ok = new Nampula.UI.Button { Text = "OK" };
            ok.Click += cmdOk_Click;
            var remover = new Nampula.UI.Button { Text = "Remover" };
            remover.Click += cmdRemover_Click;
            var cancelar = new Nampula.UI.Button { Text = "Cancelar", DialogResult = DialogResult.Cancel };
            botoes.Controls.AddRange(new Control[] { ok, cancelar, remover });
            // Order matters for docking, which is laid out from the last-added control back. The
            // buttons take the bottom strip first, the data panel docks above them, and the grid
            // fills the rest.
            Controls.Add(gridControlBoletos);
            Controls.Add(dados);
            Controls.Add(botoes);
            CancelButton = cancelar;
        }

        /// <summary>
        /// A corrected barcode is written to the slip and decoded again.
        /// </summary>
        private void CodigoDeBarrasEdit_Leave(object sender, EventArgs e)
        {
            // Nothing is saved unless a slip is selected and the correction box is checked, so
            // focus merely passing through the field changes nothing.
            if (_boletoSelecionado == null || !ckbBarras.Checked) return;
            _boletoSelecionado.CodigoBarras = codigoDeBarrasEdit.Text;
            AtualizarDadosBoleto();
            // Refills the panel from the slip, so it shows what the slip holds after the new
            // decode.
            PreencherTela();
        }

        private void PreencherBeneficiario() => beneficiarioEdit.Text = _boletoSelecionado?.FavorecidoInscricao;

        private void PreencherTela()
        {
            // With no slip selected, the ?. operator yields null and each field is blanked.
            codigoDeBarrasEdit.Text = _boletoSelecionado?.CodigoBarras;
            linhaDigitavelEdit.Text = _boletoSelecionado?.LinhaDigitavel;
            bancosCombo.AtribuirElementoPorCodigo(_boletoSelecionado?.CodigoBanco);
        }

        /// <summary>
        /// The segment field is shown only for a collection (arrecadação) slip, judged by the last
        /// decoded line.
        /// </summary>
        private void PreparaControlesBoleto() =>
            segmentoEdit.Visible = _linhaDigitavelDoBoleto.TipoDeBoleto == TiposDeMeioDePagamentoBoleto.BoletoDeArrecadacao;

        private void PreparaControlesBoletoArrecadacao()
        {
            if (_linhaDigitavelDoBoleto.TipoDeBoleto != TiposDeMeioDePagamentoBoleto.BoletoDeArrecadacao) return;
            segmentoEdit.Text = _linhaDigitavelDoBoleto.SegmentoDoBoleto.ToString();
        }

        /// <summary>
        /// One chained assignment gives all five controls the same visibility; the correction box,
        /// barcode and beneficiary fields are left as they are.
        /// </summary>
        private void ExibirOuOcultarControles(bool exibir) =>
            boletoBancarioOption.Visible = boletoConcessionariaOption.Visible = bancosCombo.Visible = linhaDigitavelEdit.Visible = segmentoEdit.Visible = exibir;

        private void cmdRemover_Click(object sender, EventArgs e)
        {
            if (_boletoSelecionado == null) return;
            // This removes the slip from the caller's list itself, not from a copy.
            _listaDePrevisaoDePagamento.Remove(_boletoSelecionado);
            _boletoSelecionado = null;
            // A List<T> raises no change notifications, so the grid is unbound and rebound to make
            // it re-read the shortened list.
            gridControlBoletos.DataSource = null;
            gridControlBoletos.DataSource = _listaDePrevisaoDePagamento;
        }

        private void cmdOk_Click(object sender, EventArgs e)
        {
            try
            {
                // An empty list is refused: the exception is caught just below and shown as a
                // message, and the form stays open.
                if (_listaDePrevisaoDePagamento.Count == 0)
                    throw new Exception("Não há nenhum documento para gerar!");
                // The caller gets DialogResult.OK and the current list, which may be shorter after
                // removals.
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
