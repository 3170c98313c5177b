/*
 * Prepares the card contract form. It first fills each combo box, then ties each
 * ContratoDeCartaoDeCredito property to its editor control through one fluent chain kept in
 * _contratoDeCartaoForm, and then formats the grids. The web service layout combo always gets a
 * "Não informado" entry. When the card consolidator uses an authentication type, the operator's
 * layouts are added and a default is picked. After that, each change of layout sends the selected
 * code to ExibirEscolderChaveDeAutorizacao.
 */
using DevExpress.XtraEditors;
using FastReport;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.UI.Pagamentos.Extensoes;
using log4net.Repository.Hierarchy;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace MeldeVel.UI.ConciliacaoDeCartao.Contratos;
public partial class ContratoDeCartaoForm : Nampula.UI.Form
{
    private void FormatarContratoDeCartao()
    {
        // Every combo gets its items here, before the chain below ties it to a contract property.
        FormataComboFilialEMatriz();
        FormataComboAdquirenteVan();
        FormataComboLayout();
        FormataComboOrigemContaContabilCartao();
        FormataComboStatusDoContrato();
        FormataComboIdentificadorDeComprovante();
        FormatarComboCartaoEMeioDePagamento();
        FormatarComboCentroDeCustos();
        FormataComboOrigemNumeroComprovante();

        // Each Para call pairs a property selector with the control that edits it. A new contract
        // field needs its own Para line here to be tied to the form.
        _contratoDeCartaoForm = this
            .DefinirControlesPara<ContratoDeCartaoDeCredito>()
            .Para(c => c.Codigo, codigoEdit)
            .Para(c => c.DataInicio, dataEdit)
            .Para(c => c.Descricao, descricaoEdit)
            .Para(c => c.NumeroDoContrato, numeroDoContratoEdit)
            .Para(c => c.OperadoraCodigo, operadoraCombo)
            .Para(c => c.FilialId, filialCombo)
            .Para(c => c.OrigemConta, origemContaCombo)
            .Para(c => c.Status, statusCombo)
            .Para(c => c.ContaContabilProvisao, contaProvisaoEdit)
            .Para(c => c.ContaContabilBanco, contaBancoEdit)
            .Para(c => c.ContaContabilComissao, contaComissaoEdit)
            .Para(c => c.ContaContabilCancelamento, contaCancelamentoEdit)
            .Para(c => c.ContaContabilAntecipacao, contaAntecipacaoEdit)
            .Para(c => c.ContaContabilAjusteDebito, contaAjusteDebitoEdit)
            .Para(c => c.ContaContabilAjusteCredito, contaAjusteCreditoEdit)
            .Para(c => c.ContaContabilAluguel, contaAluguelEdit)
            .Para(c => c.IdentificarComprovantePor, IdentificarComprovantePorCombo)
            .Para(c => c.WsUrl, wsUrlEdit)
            .Para(c => c.WsChaveDeAutorizacao, wsChaveDeAutorizacaoEdit)
            .Para(c => c.WsUsuario, wsUsuarioEdit)
            .Para(c => c.WsSenha, wsSenhaEdit)
            .Para(c => c.UsarDataTransacaoCartao, chkUsarDataTransacaoCartao)
            .Para(c => c.CodigoLoja, codigoLojaEdit)
            .Para(c => c.ConciliacaoConsolidada, chkConciliacaoConsolidada)
            .Para(c => c.VariacaoParaConciliacaoManual, variacaoParaConciliacaoManualEdit)
            .Para(c => c.RemoverZeroEsquerdaComprovante, chkRemoverZeroEsquerdaComprovante)
            .Para(c => c.ValidarValoresConciliacaoAutomatica, chkValidarValoresConciliacaoAutomatica)
            .Para(c => c.GerarComprovanteCartao, chkGerarComprovanteCartao)
            .Para(c => c.UsarProjetoDoEquipamento, chkUsarProjetoDoEquipamento)
            .Para(c => c.ContaContabilCompensacao, contaCompensacaoEdit)
            .Para(c => c.CartaoCreditoId, cbCartao)
            .Para(c => c.MetodoDePagamentoCartaoId, cbFormaDePagamento)
            .Para(c => c.ContasReceberAgrupado, chkContasReceberAgrupado)
            .Para(c => c.GerarLcmAgrupadoComprovanteCartao, chkGerarLcmAgrupadoComprovanteCartao)
            .Para(c => c.WsChaveAutorizacaoRawData, wsChaveAutorizacaoRawDataEdit)
            .Para(c => c.WsChaveAutorizacaoEncryptedData, wsChaveAutorizacaoEncryptedDataEdit)
            .Para(c => c.WsCodigoDoLayout, cboLayoutWebService)
            .Para(c => c.MatrizId, matrizCombo)
            .Para(c => c.DepositoNaContaInformadaNoArquivo, chkDepositoNaContaInformadaNoArquivo)
            .Para(c => c.GravarNrComprovanteLcmDeposito, chkGravarNrComprovanteLcmDeposito)
            .Para(c => c.CentroDeCustos, cbCentroDeCustos1)
            .Para(c => c.CentroDeCustos2, cbCentroDeCustos2)
            .Para(c => c.CentroDeCustos3, cbCentroDeCustos3)
            .Para(c => c.CentroDeCustos4, cbCentroDeCustos4)
            .Para(c => c.CentroDeCustos5, cbCentroDeCustos5)
            .Para(c => c.CentroDeCustosAjustes, cbCentroDeCustosAjuste)
            .Para(c => c.CentroDeCustosAjustes2, cbCentroDeCustosAjuste2)
            .Para(c => c.CentroDeCustosAjustes3, cbCentroDeCustosAjuste3)
            .Para(c => c.CentroDeCustosAjustes4, cbCentroDeCustosAjuste4)
            .Para(c => c.CentroDeCustosAjustes5, cbCentroDeCustosAjuste5)
            .Para(c => c.HabilitarCentrosDeCustos, chkHabilitarCentrosDeCustos)
            .Para(c => c.HabilitaCentroDeCustosParaAjustes, chk_HabilitaCentroDeCustoAjuste)
            .Para(c => c.OrigemNumeroDoComprovante, cbOrigemNumeroDoComprovante);


        // Grid formatting runs last, after every control has been bound.
        FormataGrids();
    }

    private void FormataComboLayout()
    {
        // Clearing first means a repeated call starts from an empty list instead of adding to the
        // old items.
        cboLayoutWebService.Properties.Items.Clear();

        // The placeholder has an empty key, so choosing it leaves no layout code. It takes the
        // first position, ahead of the operator layouts.
        Dictionary<string, string> layoutDefault = new()
        {
            [""] = "Não informado"
        };
        cboLayoutWebService.PreencherComboCom(layoutDefault.ToList(), layoutDefault => layoutDefault.Key, layoutDefault => layoutDefault.Value);

        // With authentication type Nenhuma, the combo holds only the placeholder. The return also
        // comes before the event subscription, so no change handler is attached in that case.
        if (_consolidadorDeCartao.TipoDeAutenticacaoEnum == MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums.TipoDeAutenticacaoGenerico.Nenhuma) return;

        _layoutsCartao = _servicoDeLayoutDeConciliacaoDeCartao.ObterLayoutsPorOperadora(_consolidadorDeCartao.Codigo);
        cboLayoutWebService.PreencherComboCom(_layoutsCartao, cartao => cartao.CodigoDoLayout, cartao => cartao.DescricaoDoLayout);
        // The user can pick a layout only when there is a real choice. For example, two layouts
        // enable the combo, while a single layout leaves it disabled with that layout as the only
        // option.
        cboLayoutWebService.Enabled = _layoutsCartao.Count > 1;

        // A contract with no layout code defaults to the first layout. SelectedIndex 1 points at
        // that layout because index 0 holds the placeholder.
        if (string.IsNullOrEmpty(_contratoSelecionado.WsCodigoDoLayout) && _layoutsCartao.Any())
        {
            // Any() was checked just above, so FirstOrDefault returns an item here.
            _contratoSelecionado.WsCodigoDoLayout = _layoutsCartao.FirstOrDefault()?.CodigoDoLayout;
            cboLayoutWebService.SelectedIndex = 1;
        }

        // The handler is attached only after the default selection, so setting SelectedIndex above
        // does not trigger it.
        cboLayoutWebService.SelectedValueChanged += CboLayoutWebService_SelectedValueChanged;
    }

    private void CboLayoutWebService_SelectedValueChanged(object sender, EventArgs e)
    {
        // The layout code is read from the combo's current selection, so the placeholder yields
        // the empty code.
        var codigoDoLayout = ObterCodigoLayoutSelecionado();
        ExibirEscolderChaveDeAutorizacao(codigoDoLayout);
    }
}
