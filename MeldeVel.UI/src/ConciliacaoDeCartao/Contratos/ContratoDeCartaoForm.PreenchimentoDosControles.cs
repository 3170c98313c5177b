/*
 * Loads the card contract shown on this form and puts it on screen, and keeps the OK button's mode
 * in step with user edits. FillControls picks the contract by form mode, either filling defaults
 * for a new one or reloading a saved one with its lines, then populates every section. After that
 * it sets the OK button's mode, which Binds_Controls_EditValueChanged later moves to update mode
 * on any edit. FormatControls loads the card and payment-method lists, and web-service controls
 * appear only when the consolidator does not communicate by text file.
 */
using System;
using System.Linq;
using MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Dominio.Sbo.CartoesDeCredito;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;

namespace MeldeVel.UI.ConciliacaoDeCartao.Contratos
{
    public partial class ContratoDeCartaoForm : Form
    {
        private void FillControls()
        {

            switch (FormMode)
            {
                case BoFormMode.fm_ADD_MODE:
                    // Defaults are filled only while no consolidator code is set, so a new
                    // contract that already holds values keeps them.
                    if (string.IsNullOrEmpty(_contratoSelecionado.ConsolidadorCodigo))
                    {
                        _contratoSelecionado.ConsolidadorCodigo = _consolidadorDeCartao.Codigo;
                        _contratoSelecionado.OrigemContaEnum = Dominio.ConciliacaoDeCartao.Enums.OrigemContaContabilCartaoEnum.Fatura;
                        _contratoSelecionado.IdentificarComprovantePorEnum = Dominio.ConciliacaoDeCartao.Enums.TipoDeIdentificadorDeComprovanteEnum.Tefs;
                        _contratoSelecionado.StatusEnum = Dominio.ConciliacaoDeCartao.ContratoDeCartao.StatusDoContratoEnum.Ativo;
                        _contratoSelecionado.DataInicio = DateTime.Today;
                        _contratoSelecionado.DataCadastro = DateTime.Today;

                        if (_consolidadorDeCartao.TipoDeComunicacaoEnum != MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums.TipoDeComunicacaoGenerico.ArquivoTexto)
                        {
                            // The web-service URL comes from the first layout for this
                            // consolidator; with no layouts FirstOrDefault gives null and WsUrl is
                            // set to null.
                            var layoutDaOperadora = _servicoDeLayoutDeConciliacaoDeCartao.ObterLayoutsPorOperadora(_consolidadorDeCartao.Codigo);
                            var layoutPadrao = layoutDaOperadora.FirstOrDefault();
                            _contratoSelecionado.WsUrl = layoutPadrao?.ObterWsBaseUri();
                        }
                    }
                    break;

                case BoFormMode.fm_UPDATE_MODE:
                    // Replaces the field with a fresh copy of the contract, including its lines,
                    // fetched by its code.
                    _contratoSelecionado = _servicoDeContratoDeCartaoDeCredito.ObterPorComLinhas(_contratoSelecionado.Codigo);
                    break;

                default:
                    // Any other mode leaves the screen unfilled and skips the mode and visibility
                    // updates below.
                    return;
            }
            _contratoDeCartaoForm.PreencherTela(_contratoSelecionado);
            PreencherTelaDeProdutos(_contratoSelecionado);
            PreencherTelaDeTipoDeExtrato(_contratoSelecionado);
            PreencherTelaDePontoDeVenda(_contratoSelecionado);
            MostrarEsconderFiliaisDoContrato(_contratoSelecionado.ConciliacaoConsolidada);
            MostrarEsconderCentroDeCustos(_contratoSelecionado.HabilitarCentrosDeCustos);
            MostrarEsconderCentroDeCustosAjuste(_contratoSelecionado.HabilitaCentroDeCustosParaAjustes);
            PreencherCentrosDeCusto();
            // Once the screen is filled, a saved contract starts in view mode and a new one stays
            // in add mode.
            UpdateFormMode(cmdOK, FormMode != BoFormMode.fm_ADD_MODE ? BoFormMode.fm_VIEW_MODE : BoFormMode.fm_ADD_MODE);
            ExibirControlesDoWebService();
            HabilitarDesabilitarCartaoEFormaDePagamento(_contratoSelecionado.GerarComprovanteCartao);
        }

        private void ExibirControlesDoWebService()
        {
            // The second tab and the web-service group box use the same test, so they show or hide
            // together.
            tblContract.TabPages[1].PageVisible = _consolidadorDeCartao.TipoDeComunicacaoEnum != MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums.TipoDeComunicacaoGenerico.ArquivoTexto;
            gbWebService.Visible = _consolidadorDeCartao.TipoDeComunicacaoEnum != MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums.TipoDeComunicacaoGenerico.ArquivoTexto;
            ExibirOcutarControles(false);
            // Whether the authorization key shows depends on the contract's layout code.
            ExibirEscolderChaveDeAutorizacao(_contratoSelecionado.WsCodigoDoLayout);
        }

        private void SetEventChangeValueBindsControls()
        {
            // Hooks each bound control's change event to one handler; check boxes use
            // CheckedChanged, and other editor types are matched by their own class.
            foreach (var control in _contratoDeCartaoForm.Controles.ToList())
            {
                if (control.Controle is EditText)
                    ((EditText)control.Controle).EditValueChanged += Binds_Controls_EditValueChanged;

                if (control.Controle is DevExpress.XtraEditors.ComboBoxEdit)
                    ((DevExpress.XtraEditors.ComboBoxEdit)control.Controle).EditValueChanged += Binds_Controls_EditValueChanged;

                if (control.Controle is EditMemo)
                    ((EditMemo)control.Controle).EditValueChanged += Binds_Controls_EditValueChanged;

                if (control.Controle is CheckBox)
                    ((CheckBox)control.Controle).CheckedChanged += Binds_Controls_EditValueChanged;
            }
        }

        private void Binds_Controls_EditValueChanged(object sender, EventArgs e)
        {
            // A new contract stays in add mode; only an existing one moves to update mode when a
            // value changes.
            if (FormMode != BoFormMode.fm_ADD_MODE)
                UpdateFormMode(cmdOK, BoFormMode.fm_UPDATE_MODE);
        }

        private void FormatControls()
        {
            // The button shows only for the consolidator whose code is exactly "015".
            cmdCriarTabMovVenda.Visible = _consolidadorDeCartao.Codigo == "015";
            _cartoesDeCredito = _todosOsSboCartaoDeCredito.ObterTodos();
            _metodoDePagamento = _todosOsSboMetodoPagamentoCartao.ObterTodos();
            // An entry with code 0 is appended to each loaded list before the contract controls
            // are formatted with them.
            _cartoesDeCredito.Add(new SboCartaoDeCredito() { Codigo = 0, Descricao = "Não Informado" });
            _metodoDePagamento.Add(new SboMetodoPagamentoCartao() { Codigo = 0, Descricao = "Não Informado" });

            FormatarContratoDeCartao();
            FormataListaDeSelecaoContaContabil();
        }

        private void HabilitarDesabilitarCartaoEFormaDePagamento(bool habilitar)
        {
            // The chained assignment gives all three controls the same enabled state.
            cbCartao.Enabled = cbFormaDePagamento.Enabled = chkContasReceberAgrupado.Enabled = habilitar;

            // Disabling also clears the grouped-receivables box, so it cannot stay checked while
            // it cannot be changed.
            if (!habilitar)
                chkContasReceberAgrupado.Checked = false;
        }
    }
}
