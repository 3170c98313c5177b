/*
 * Fills and configures the combo boxes and web-service credential controls of the card contract
 * form. The chosen layout decides which authorization-key, user, password and request controls are
 * shown, and it also supplies their labels and password masking. Cost-center combos are rebuilt
 * from one list of cost centers, split across five dimensions, and then the selected contract's
 * saved codes are reselected. Card, payment-method and voucher-identifier combos are filled from
 * data held by the form. The methods read class fields, so _layoutsCartao, _contratoSelecionado
 * and the service fields must be set before these methods run.
 */
using MeldeVel.Infra.Tipos.Extensoes;
using System.ComponentModel.DataAnnotations;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using FluentValidation.Results;
using MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Dominio.Sbo.CartoesDeCredito;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;
using DevExpress.XtraGrid.Columns;
using MeldeVel.Dominio.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.UI.Pagamentos.Extensoes;
using Microsoft.Extensions.DependencyInjection;
using Nampula.DI;
using Nampula.UI;
using static MeldeVel.Dominio.Comum.Enumeradores.ITodosOsEnumeradores;

namespace MeldeVel.UI.ConciliacaoDeCartao.Contratos;

public partial class ContratoDeCartaoForm : Form
{
    /// <summary>
    /// Each label and editor pair gets its visibility from a flag on the layout whose code matches
    /// wsCodigoDoLayout. An unknown code or a null layout list gives a null layout, so every
    /// optional control is hidden, the labels become empty, masking is turned off and the URL box
    /// is disabled.
    /// </summary>
    private void ExibirEscolderChaveDeAutorizacao(string wsCodigoDoLayout)
    {
        // With text-file communication the method returns before touching any control, so every
        // control keeps its current state.
        if (_consolidadorDeCartao.TipoDeComunicacaoEnum == MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums.TipoDeComunicacaoGenerico.ArquivoTexto) return;

        // The null-conditional operator means a missing layout list behaves like a code with no
        // match.
        var layout = _layoutsCartao?.FirstOrDefault(f => f.CodigoDoLayout == wsCodigoDoLayout);

        wsChaveDeAutorizacaoStatic.Visible = wsChaveDeAutorizacaoEdit.Visible = layout != null && layout.HabilitaChaveAutenticacao1;
        wsChaveDeAutorizacaoStatic.Text = layout?.LabelChaveAutenticacao1 ?? "";
        // The password character is set even when the control is hidden, so a later change in
        // visibility keeps the right masking.
        wsChaveDeAutorizacaoEdit.Properties.UseSystemPasswordChar = layout != null && layout.ChaveAutenticacao1EhSenha;
        wsChaveAutorizacaoRawDataStatic.Visible = wsChaveAutorizacaoRawDataEdit.Visible = layout != null && layout.HabilitaChaveAutenticacao2;
        wsChaveAutorizacaoRawDataStatic.Text = layout?.LabelChaveAutenticacao2 ?? "";
        wsChaveAutorizacaoRawDataEdit.Properties.UseSystemPasswordChar = layout != null && layout.ChaveAutenticacao2EhSenha;
        wsChaveAutorizacaoEncryptedDataStatic.Visible = wsChaveAutorizacaoEncryptedDataEdit.Visible = layout != null && layout.HabilitaChaveAutenticacao3;
        wsChaveAutorizacaoEncryptedDataStatic.Text = layout?.LabelChaveAutenticacao3 ?? "";
        wsChaveAutorizacaoEncryptedDataEdit.Properties.UseSystemPasswordChar = layout != null && layout.ChaveAutenticacao3EhSenha;

        wsUsuarioStatic.Visible = wsUsuarioEdit.Visible = layout != null && layout.HabilitaWsUsuario;
        wsSenhaStatic.Visible = wsSenhaEdit.Visible = layout != null && layout.HabilitaWsSenha;

        // The request button follows its own layout flag, separate from the key fields.
        cmdSolicitarAutorizacao.Visible = layout != null && layout.HabilitaSolicitarAutorizacao;

        // The URL box stays visible and is only enabled or disabled.
        wsUrlEdit.Enabled = layout != null && layout.HabilitaWsBaseUrl;
    }

    /// <summary>
    /// Maps the combo's display text back to a layout code by matching the description. When
    /// descriptions repeat, the first match wins, and no match returns an empty string, which the
    /// method above treats as no layout.
    /// </summary>
    private string ObterCodigoLayoutSelecionado()
    {
        var itemSelecionado = cboLayoutWebService.SelectedItem.ToString();
        return _layoutsCartao.FirstOrDefault(c => c.DescricaoDoLayout == itemSelecionado)?.CodigoDoLayout ?? string.Empty;
    }

    /// <summary>
    /// Only the second and third key controls are toggled together here. The first key, user and
    /// password controls are left as they are.
    /// </summary>
    private void ExibirOcutarControles(bool visivel)
    {
        wsChaveAutorizacaoRawDataStatic.Visible = wsChaveAutorizacaoRawDataEdit.Visible = wsChaveAutorizacaoEncryptedDataEdit.Visible = wsChaveAutorizacaoEncryptedDataStatic.Visible = visivel;
    }

    private void FormatarComboCartaoEMeioDePagamento()
    {
        // Codes are boxed to object so a single value selector fits the helper.
        cbCartao.PreencherComboCom(_cartoesDeCredito, c => (object)c.Codigo, c => c.Descricao);
        cbFormaDePagamento.PreencherComboCom(_metodoDePagamento, c => (object)c.Codigo, c => c.Descricao);
    }

    #region [ Centro de Custo ]

    #region [ FormatarComboCentroDeCustos ]

    /// <summary>
    /// Every combo is cleared before it is filled, so calling this again does not duplicate
    /// entries. Each combo then starts with an empty-code "Não Informado" entry before the cost
    /// centers of its dimension are added. Each dimension fills one main combo and one adjustment
    /// combo in the same loop.
    /// </summary>
    private void FormatarComboCentroDeCustos()
    {
        cbCentroDeCustos1.ValidValues.Clear();
        cbCentroDeCustos2.ValidValues.Clear();
        cbCentroDeCustos3.ValidValues.Clear();
        cbCentroDeCustos4.ValidValues.Clear();
        cbCentroDeCustos5.ValidValues.Clear();

        cbCentroDeCustosAjuste.ValidValues.Clear();
        cbCentroDeCustosAjuste2.ValidValues.Clear();
        cbCentroDeCustosAjuste3.ValidValues.Clear();
        cbCentroDeCustosAjuste4.ValidValues.Clear();
        cbCentroDeCustosAjuste5.ValidValues.Clear();

        cbCentroDeCustos1.ValidValues.Add("", "Não Informado");
        cbCentroDeCustos2.ValidValues.Add("", "Não Informado");
        cbCentroDeCustos3.ValidValues.Add("", "Não Informado");
        cbCentroDeCustos4.ValidValues.Add("", "Não Informado");
        cbCentroDeCustos5.ValidValues.Add("", "Não Informado");

        cbCentroDeCustosAjuste.ValidValues.Add("", "Não Informado");
        cbCentroDeCustosAjuste2.ValidValues.Add("", "Não Informado");
        cbCentroDeCustosAjuste3.ValidValues.Add("", "Não Informado");
        cbCentroDeCustosAjuste4.ValidValues.Add("", "Não Informado");
        cbCentroDeCustosAjuste5.ValidValues.Add("", "Não Informado");

        // Fetched once and filtered five times by dimension id. A cost center whose dimension
        // matches none of the five ids appears in no combo.
        var centroDeCustos = _servicoDeSboCentroDeCusto.ObterTodosCentroDeCusto(null);

        var dimensao1 = centroDeCustos.Where(c => c.DimensaoId == _servicoDeSboCentroDeCusto.DimensaoId1);

        foreach (var centro in dimensao1)
        {
            cbCentroDeCustos1.ValidValues.Add(centro.Codigo, centro.Nome);
            cbCentroDeCustosAjuste.ValidValues.Add(centro.Codigo, centro.Nome);
        }

        // Selection happens after the fill, so the saved code is already among the valid values.
        // An empty saved code leaves the combo without an explicit selection.
        if (!string.IsNullOrEmpty(_contratoSelecionado.CentroDeCustos))
        {
            cbCentroDeCustos1.Select(_contratoSelecionado.CentroDeCustos);
        }

        var dimensao2 = centroDeCustos.Where(c => c.DimensaoId == _servicoDeSboCentroDeCusto.DimensaoId2);

        foreach (var centro in dimensao2)
        {
            cbCentroDeCustos2.ValidValues.Add(centro.Codigo, centro.Nome);
            cbCentroDeCustosAjuste2.ValidValues.Add(centro.Codigo, centro.Nome);
        }

        if (!string.IsNullOrEmpty(_contratoSelecionado.CentroDeCustos2))
        {
            cbCentroDeCustos2.Select(_contratoSelecionado.CentroDeCustos2);
        }

        var dimensao3 = centroDeCustos.Where(c => c.DimensaoId == _servicoDeSboCentroDeCusto.DimensaoId3);

        foreach (var centro in dimensao3)
        {
            cbCentroDeCustos3.ValidValues.Add(centro.Codigo, centro.Nome);
            cbCentroDeCustosAjuste3.ValidValues.Add(centro.Codigo, centro.Nome);
        }

        if (!string.IsNullOrEmpty(_contratoSelecionado.CentroDeCustos3))
        {
            cbCentroDeCustos3.Select(_contratoSelecionado.CentroDeCustos3);
        }

        var dimensao4 = centroDeCustos.Where(c => c.DimensaoId == _servicoDeSboCentroDeCusto.DimensaoId4);

        foreach (var centro in dimensao4)
        {
            cbCentroDeCustos4.ValidValues.Add(centro.Codigo, centro.Nome);
            cbCentroDeCustosAjuste4.ValidValues.Add(centro.Codigo, centro.Nome);
        }

        if (!string.IsNullOrEmpty(_contratoSelecionado.CentroDeCustos4))
        {
            cbCentroDeCustos4.Select(_contratoSelecionado.CentroDeCustos4);
        }

        var dimensao5 = centroDeCustos.Where(c => c.DimensaoId == _servicoDeSboCentroDeCusto.DimensaoId5);

        foreach (var centro in dimensao5)
        {
            cbCentroDeCustos5.ValidValues.Add(centro.Codigo, centro.Nome);
            cbCentroDeCustosAjuste5.ValidValues.Add(centro.Codigo, centro.Nome);
        }

        if (!string.IsNullOrEmpty(_contratoSelecionado.CentroDeCustos5))
        {
            cbCentroDeCustos5.Select(_contratoSelecionado.CentroDeCustos5);
        }

        // Runs last so that all five adjustment combos are already filled before their saved codes
        // are selected.
        PreencheCentrosDeCustoAjuste();
    }

    #endregion FormatarComboCentroDeCustos

    #region [ PreencheCentrosDeCustoAjuste ]

    /// <summary>
    /// Selects the contract's saved adjustment codes and skips empty ones. This depends on
    /// FormatarComboCentroDeCustos having filled the combos first.
    /// </summary>
    private void PreencheCentrosDeCustoAjuste()
    {
        if (!string.IsNullOrEmpty(_contratoSelecionado.CentroDeCustosAjustes)) cbCentroDeCustosAjuste.Select(_contratoSelecionado.CentroDeCustosAjustes);
        if (!string.IsNullOrEmpty(_contratoSelecionado.CentroDeCustosAjustes2)) cbCentroDeCustosAjuste2.Select(_contratoSelecionado.CentroDeCustosAjustes2);
        if (!string.IsNullOrEmpty(_contratoSelecionado.CentroDeCustosAjustes3)) cbCentroDeCustosAjuste3.Select(_contratoSelecionado.CentroDeCustosAjustes3);
        if (!string.IsNullOrEmpty(_contratoSelecionado.CentroDeCustosAjustes4)) cbCentroDeCustosAjuste4.Select(_contratoSelecionado.CentroDeCustosAjustes4);
        if (!string.IsNullOrEmpty(_contratoSelecionado.CentroDeCustosAjustes5)) cbCentroDeCustosAjuste5.Select(_contratoSelecionado.CentroDeCustosAjustes5);
    }

    #endregion

    #endregion

    private void FormataComboIdentificadorDeComprovante()
    {
        var tipoIdendicadorDeComprovantes = _todosTipoDeIdenticadorDeComprovante.ObterTodos();

        // Each entry's Key becomes the stored value and its Value becomes the text shown.
        IdentificarComprovantePorCombo.PreencherComboCom(tipoIdendicadorDeComprovantes, c => c.Key, c => c.Value);
    }

    private void FormataComboOrigemNumeroComprovante()
    {
        var tipoIdentificadorDeComprovantes = _todosOsEnumeradores.ObterTodos<OrigemNumeroDoComprovanteEnum>();

        // Each enum entry's ID is converted to int for the stored value, and its Description is
        // shown as the text.
        cbOrigemNumeroDoComprovante.PreencherComboCom(tipoIdentificadorDeComprovantes, c => c.ID.To<int>(), c => c.Description);
    }
}
