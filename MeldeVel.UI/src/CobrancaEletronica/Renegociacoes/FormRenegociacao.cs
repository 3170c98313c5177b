/*
 * Lists the renegotiations of one company, chosen from those of the logged-in database, filtered
 * by date range, customer text and status. Each listing builds a fresh FiltroRenegociacao from the
 * controls, so the grid follows the controls only after Listar or an action. Novo and Editar hand
 * a Renegociacao to FormRenegociacaoEditar and reload only when it returns OK. Aprovar, Reprovar
 * and Cancelar take the focused row, ask for a reason in a dialog and pass a one-item list to
 * IServicoRenegociacao. Each handler shows its own exceptions and skips its remaining steps.
 */
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using System.Windows.Forms;

namespace MeldeVel.UI.CobrancaEletronica.Renegociacoes;

/// <summary>
/// The renegotiations of a company (menu TortaRia > Cobrança > Renegociação), by date, customer and
/// status: Novo and Editar open FormRenegociacaoEditar, Aprovar, Reprovar and Cancelar ask their
/// reason and go through IServicoRenegociacao, as TortaRia.Web.API's Renegociacao.
/// </summary>
public partial class FormRenegociacao : Nampula.UI.Form
{
    private readonly IPermissao _permissao;
    private readonly IServicoRenegociacao _servicoRenegociacao;
    /// <summary>
    /// Kept so Empresa can turn the combo's Codigo back into the full EmpresaLocal that approval
    /// and refusal pass on.
    /// </summary>
    private readonly List<EmpresaLocal> _empresas;

    public FormRenegociacao(IPermissao permissao, IServicoRenegociacao servicoRenegociacao, IServicoDeEmpresaLocal servicoDeEmpresaLocal,
        IEmpresaLocalLogada empresaLocalLogada, ITodosOsEnumeradores todosOsEnumeradores)
    {
        InitializeComponent();
        _permissao = permissao;
        // Checked before any data is loaded into the form.
        _permissao.TemPermisssao(Seguranca.ProcessoRenegociacao, TipoDePermissaoEnum.SomenteLeitura, true);
        _servicoRenegociacao = servicoRenegociacao;
        _empresas = servicoDeEmpresaLocal.ObterPor(empresaLocalLogada.BancoDeDados);
        _empresas.ForEach(x => cboEmpresa.ValidValues.Add(x.Codigo, x.NomeDaEmpresa));
        // The first company is preselected. With none, Empresa throws when PreencherGrid runs at
        // the end of the constructor, outside any try.
        if (_empresas.Any()) cboEmpresa.Select(0, BoSearchKey.psk_Index);
        cboStatus.ValidValues.Add(0, "Todos");
        todosOsEnumeradores.ObterTodos<StatusRenegociacaoEnum>().Where(x => x.ID != StatusRenegociacaoEnum.NaoDefinido).ToList()
            .ForEach(x => cboStatus.ValidValues.Add((int)x.ID, x.Description));
        cboStatus.Select(0);
        viewRenegociacoes
            .DefinirColunasCom<Renegociacao>()
            .IncluirCampo(c => c.Codigo, "Código")
            .IncluirCampo(c => c.Data, "Data").ComoData()
            .IncluirCampo(c => c.CodigoParceiro, "Cliente")
            .IncluirCampo(c => c.NomeParceiro, "Nome")
            .IncluirCampo(c => c.ValorTotalParcelas, "Total das Parcelas").ComoDecimal()
            .IncluirCampo(c => c.ValorTotalRenegociado, "Total Renegociado").ComoDecimal()
            .IncluirCampo(c => c.QuantidadeParcela, "Parcelas")
            .IncluirCampo(c => c.StatusCombo, "Status")
            .IncluirCampo(c => c.Observacao, "Observação");
        PreencherGrid();
    }

    /// <summary>
    /// Matches the combo value to Codigo, with nothing selected read as 0. It throws when no
    /// company has that code, and the button handlers show this as an error.
    /// </summary>
    private EmpresaLocal Empresa => _empresas.FirstOrDefault(x => x.Codigo == Convert.ToInt32(cboEmpresa.Selected?.Value ?? 0))
                                    ?? throw new Exception("Nenhuma empresa selecionada!");

    private void PreencherGrid()
    {
        // An empty date editor leaves that bound null rather than reading its DateTime. The
        // customer text goes as typed, and only the selected company is searched.
        var filtro = new FiltroRenegociacao
        {
            DataInicio = txtDataDe.EditValue == null ? null : txtDataDe.DateTime,
            DataFinal = txtDataAte.EditValue == null ? null : txtDataAte.DateTime,
            ParceiroId = txtCliente.Text,
            StatusId = Convert.ToInt32(cboStatus.Selected?.Value ?? 0),
            EmpresaIds = new List<int> { Empresa.Codigo },
            PreencherCombos = true
        };
        // Bound as the service returns it, with no local sorting.
        grdRenegociacoes.DataSource = _servicoRenegociacao.ObterRenegociacaoPor(filtro);
        viewRenegociacoes.BestFitColumns();
    }

    private Renegociacao ObterSelecionada() =>
        viewRenegociacoes.GetFocusedRow() as Renegociacao ?? throw new Exception("Nenhuma renegociação selecionada!");

    private void AbrirRenegociacao(Renegociacao renegociacao, BoFormMode modo)
    {
        // Cancelling the editor leaves the grid as it was.
        if (new FormRenegociacaoEditar(renegociacao, modo).ShowDialog(this) == DialogResult.OK)
            PreencherGrid();
    }

    /// <summary>
    /// Listar checks no permission beyond the read check made in the constructor.
    /// </summary>
    private void btListar_Click(object sender, EventArgs e)
    {
        try { PreencherGrid(); }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    private void btNovo_Click(object sender, EventArgs e)
    {
        try
        {
            _permissao.TemPermisssao(Seguranca.ProcessoRenegociacaoIncluir, TipoDePermissaoEnum.SomenteLeitura, true);
            AbrirRenegociacao(new Renegociacao { EmpresaId = Empresa.Codigo }, BoFormMode.fm_ADD_MODE);
        }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    /// <summary>
    /// An open or refused renegotiation is edited; the others are only shown.
    /// </summary>
    private void btEditar_Click(object sender, EventArgs e)
    {
        try
        {
            // Fetched again by Codigo. This object, not the grid row, decides the mode and goes to
            // the editor.
            var renegociacao = _servicoRenegociacao.ObterRenegociacaoPor(ObterSelecionada().Codigo);
            // Aberta and Recusada open for update under the Atualizar permission, and any other
            // status opens read-only under Visualizar. For example, a Recusada renegotiation opens
            // in fm_UPDATE_MODE.
            var editavel = renegociacao.Status == StatusRenegociacaoEnum.Aberta || renegociacao.Status == StatusRenegociacaoEnum.Recusada;
            _permissao.TemPermisssao(editavel ? Seguranca.ProcessoRenegociacaoAtualizar : Seguranca.ProcessoRenegociacaoVisualizar,
                TipoDePermissaoEnum.SomenteLeitura, true);
            AbrirRenegociacao(renegociacao, editavel ? BoFormMode.fm_UPDATE_MODE : BoFormMode.fm_VIEW_MODE);
        }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    private void btAprovar_Click(object sender, EventArgs e)
    {
        try
        {
            // Permission comes first, then the focused row. With no focused row, this throws
            // before the reason dialog opens.
            _permissao.TemPermisssao(Seguranca.ProcessoRenegociacaoCancelar, TipoDePermissaoEnum.SomenteLeitura, true);
            var renegociacao = ObterSelecionada();
            var motivo = new FormMotivoAprovacao();
            // Approval goes ahead only on DialogResult.Yes. Any other result returns without
            // calling the service.
            if (motivo.ShowDialog(this) != DialogResult.Yes) return;
            _servicoRenegociacao.AprovarRenegociacao(Empresa, new List<Renegociacao> { renegociacao }, motivo.Motivo);
            // Reload and message run only after the service call returns, and an exception skips
            // both.
            PreencherGrid();
            ShowSucessfullMessage();
        }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    private void btReprovar_Click(object sender, EventArgs e)
    {
        try
        {
            _permissao.TemPermisssao(Seguranca.ProcessoRenegociacaoCancelar, TipoDePermissaoEnum.SomenteLeitura, true);
            var renegociacao = ObterSelecionada();
            var motivo = new FormMotivoReprovacao();
            // Refusal, like cancellation, goes ahead only on DialogResult.OK.
            if (motivo.ShowDialog(this) != DialogResult.OK) return;
            // Refusal gets the selected company, as approval does.
            _servicoRenegociacao.ReprovarRenegociacao(Empresa, new List<Renegociacao> { renegociacao }, motivo.Motivo);
            PreencherGrid();
            ShowSucessfullMessage();
        }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    private void btCancelar_Click(object sender, EventArgs e)
    {
        try
        {
            _permissao.TemPermisssao(Seguranca.ProcessoRenegociacaoCancelar, TipoDePermissaoEnum.SomenteLeitura, true);
            var renegociacao = ObterSelecionada();
            var motivo = new FormMotivoCancelamento();
            if (motivo.ShowDialog(this) != DialogResult.OK) return;
            // Cancellation takes no company, only the list and the reason.
            _servicoRenegociacao.CancelarRenegociacao(new List<Renegociacao> { renegociacao }, motivo.Motivo);
            PreencherGrid();
            ShowSucessfullMessage();
        }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    private void cmdOk_Click(object sender, EventArgs e) => Close();
}
