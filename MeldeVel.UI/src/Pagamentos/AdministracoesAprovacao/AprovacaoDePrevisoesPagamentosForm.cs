using System.Windows.Forms;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Pagamentos.AprovacoesPagamento;
using MeldeVel.UI.CobrancaEletronica.Renegociacoes;
using MeldeVel.UI.Pagamentos.Extensoes;

namespace MeldeVel.UI.Pagamentos.AdministracoesAprovacao;

/// <summary>
/// The screen of TortaRia > Pagamento > Aprovação de Previsão de Pagamento: the payment forecasts and
/// transfers waiting for the connected user's signature, of his branches, by due date and origin; the
/// rows checked are approved, or rejected with a reason.
/// </summary>
public partial class AprovacaoDePrevisoesPagamentosForm : Nampula.UI.Form
{
    /// <summary>
    /// Injected once by the constructor and never replaced, so every listing and action uses the
    /// same services and the same connected user.
    /// </summary>
    private readonly IServicoAprovacaoPagamento _servicoAprovacaoPagamento;
    private readonly IServicoDeFilial _servicoDeFilial;
    private readonly IUsuarioConectado _usuarioConectado;
    private readonly IPermissao _permissao;

    public AprovacaoDePrevisoesPagamentosForm(IServicoAprovacaoPagamento servicoAprovacaoPagamento, IServicoDeFilial servicoDeFilial,
        IUsuarioConectado usuarioConectado, IPermissao permissao)
    {
        InitializeComponent();
        _servicoAprovacaoPagamento = servicoAprovacaoPagamento;
        _servicoDeFilial = servicoDeFilial;
        _usuarioConectado = usuarioConectado;
        _permissao = permissao;
        // Only the screen permission is checked here; approving and rejecting each check their own
        // permission again at click time.
        _permissao.TemPermisssao(Seguranca.PagamentoAdmAprovacaoPrevisao, TipoDePermissaoEnum.SomenteLeitura, true);

        cbOrigem.ValidValues.Add(EnumOrigemAprovacaoPagamento.Todos, "Todos");
        cbOrigem.ValidValues.Add(EnumOrigemAprovacaoPagamento.PrevisaoPagamento, "Previsão de Pagamento");
        cbOrigem.ValidValues.Add(EnumOrigemAprovacaoPagamento.TransferenciaEntreContas, "Transferência entre Contas");
        cbOrigem.ValidValues.Add(EnumOrigemAprovacaoPagamento.TransferenciaParaCliente, "Transferência para Cliente");
        cbOrigem.Select(EnumOrigemAprovacaoPagamento.Todos);
        // The checkbox multi-selection is what lets several rows be picked and sent to the service
        // in a single approval or rejection.
        viewDocumentos.DefinirColunasCom<DocumentoAprovacaoPagamento>()
            .IncluirCampo(d => d.OrigemPag, "Origem")
            .IncluirCampo(d => d.CodigoChave, "Código")
            .IncluirCampo(d => d.Numero, "Número")
            .IncluirCampo(d => d.ParceiroCodigo, "Parceiro")
            .IncluirCampo(d => d.ParceiroNome, "Nome do Parceiro")
            .IncluirCampo(d => d.MeioDePagamento, "Meio de Pagamento")
            .IncluirCampo(d => d.DataVencimento, "Vencimento").ComoData()
            .IncluirCampo(d => d.TotalPagamento, "Total").ComoDecimal()
            .IncluirCampo(d => d.Situacao, "Situação")
            .IncluirCampo(d => d.Assinaturas, "Assinaturas")
            .MultiSelecaoComCheckBox();
        // Reusing the click handler gives the first load the same error display as the button, and
        // runs it only once the form is visible rather than inside the constructor.
        Shown += btListar_Click;
    }

    private void Listar()
    {
        // An empty date editor gives null and leaves that end of the range open. For example, with
        // only Vencimento Até filled, DataDeInicio is null and DataDeTermino is that date.
        var filtro = new FiltroAprovacaoPagamento
        {
            Usuario = _usuarioConectado.UserName,
            DataDeInicio = txtVencimentoDe.EditValue == null ? null : txtVencimentoDe.DateTime,
            DataDeTermino = txtVencimentoAte.EditValue == null ? null : txtVencimentoAte.DateTime,
            OrigemAprovacao = (EnumOrigemAprovacaoPagamento)cbOrigem.Selected.Value
        };
        // Only the branch codes returned for the user go into the filter; a user with no branches
        // sends an empty list.
        filtro.FilialIds = _servicoDeFilial.ObterPorUsuario(filtro.Usuario).Select(f => f.Codigo).ToList();
        // Setting null first makes the grid drop its old binding before the new result is
        // assigned.
        grdDocumentos.DataSource = null;
        grdDocumentos.DataSource = _servicoAprovacaoPagamento.ObterDisponiveisAprovacao(filtro);
        viewDocumentos.BestFitColumns();
    }

    private List<DocumentoAprovacaoPagamento> ObterSelecionados()
    {
        // Rows that don't resolve to a DocumentoAprovacaoPagamento are dropped. An empty result
        // throws, so each handler shows the message through its catch instead of calling the
        // service with nothing.
        var documentos = viewDocumentos.GetSelectedRows().Select(l => viewDocumentos.GetRow(l) as DocumentoAprovacaoPagamento).Where(d => d != null).ToList();
        if (!documentos.Any())
            throw new Exception("Nenhum documento selecionado!");
        return documentos;
    }

    private void btListar_Click(object sender, EventArgs e)
    {
        try
        {
            Listar();
        }
        catch (Exception ex)
        {
            ShowMessageError(ex, false);
        }
    }

    private void btAprovar_Click(object sender, EventArgs e)
    {
        try
        {
            // Checked on every click before the selection is read; anything it raises goes to the
            // outer catch.
            _permissao.TemPermisssao(Seguranca.PagamentoAdmAprovarPrevisao, TipoDePermissaoEnum.SomenteLeitura, true);
            var documentos = ObterSelecionados();
            // The finally relists whether the service succeeds or fails, so the grid shows
            // whatever the service left stored. On failure the exception then reaches the outer
            // catch and the success message is skipped.
            try
            {
                _servicoAprovacaoPagamento.AprovarDocumentos(documentos, _usuarioConectado.UserName);
            }
            finally
            {
                Listar();
            }
            ShowSucessfullMessage("Pagamentos aprovados com sucesso!");
        }
        catch (Exception ex)
        {
            ShowMessageError(ex, false);
        }
    }

    private void btReprovar_Click(object sender, EventArgs e)
    {
        try
        {
            _permissao.TemPermisssao(Seguranca.PagamentoAdmReprovarPrevisao, TipoDePermissaoEnum.SomenteLeitura, true);
            var documentos = ObterSelecionados();
            // The reason is asked for only after a non-empty selection is confirmed. Cancelling
            // the dialog returns without calling the service or relisting.
            var motivo = new FormMotivoReprovacao();
            if (motivo.ShowDialog(this) != DialogResult.OK)
                return;
            try
            {
                // motivo.Motivo is read only after the dialog returned OK. The same
                // finally-then-message pattern as approval applies here.
                _servicoAprovacaoPagamento.ReprovarDocumentos(documentos, _usuarioConectado.UserName, motivo.Motivo);
            }
            finally
            {
                Listar();
            }
            ShowSucessfullMessage("Pagamentos reprovados com sucesso!");
        }
        catch (Exception ex)
        {
            ShowMessageError(ex, false);
        }
    }
}
