/*
 * Edits bank payment settings in three grids: banks on top and, below them, the return occurrences
 * and DOC/TED purposes of whichever bank has focus. _configuracoes is the list the bank grid is
 * bound to, and new banks are appended to it directly. The detail grids are bound to the focused
 * bank's own lists, so rows added there go straight into that bank. Saving commits pending edits
 * from all three grids, stamps the bank code onto each child row, validates the bank and then
 * every child, sends only the focused bank to the service, and reloads everything.
 */
using FluentValidation;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.UI.Pagamentos.Extensoes;

namespace MeldeVel.UI.Pagamentos.Bancos;

/// <summary>
/// The screen of TortaRia > Pagamento > Configurações > Configuração de Dados Bancários: the payment
/// settings of each bank (TED and DOC limits, purpose, which occurrence counts when a return has more
/// than one) with the bank's return occurrences and DOC/TED purposes; the bank in focus is validated
/// and saved with its occurrences and purposes.
/// </summary>
public partial class ConfiguracaoBancariaForm : Nampula.UI.Form
{
    private readonly ServicoDeConfiguracaoDosBancos _servicoDeConfiguracaoDosBancos;
    private readonly IValidator<ConfiguracaoDeBanco> _validadorDeConfiguracao;
    private readonly IValidator<OcorrenciaDeRetorno> _validadorDeOcorrencia;
    private readonly IValidator<FinalidadeDocOuTed> _validadorDeFinalidade;
    private readonly IPermissao _permissao;
    /// <summary>
    /// Replaced on every Listar call, so after a save any other new or edited banks that were not
    /// saved are discarded.
    /// </summary>
    private List<ConfiguracaoDeBanco> _configuracoes;

    public ConfiguracaoBancariaForm(ServicoDeConfiguracaoDosBancos servicoDeConfiguracaoDosBancos, ITodosOsTiposMultiplasOcorrencias todosOsTiposMultiplasOcorrencias,
        IValidator<ConfiguracaoDeBanco> validadorDeConfiguracao, IValidator<OcorrenciaDeRetorno> validadorDeOcorrencia,
        IValidator<FinalidadeDocOuTed> validadorDeFinalidade, IPermissao permissao)
    {
        InitializeComponent();
        _servicoDeConfiguracaoDosBancos = servicoDeConfiguracaoDosBancos;
        _validadorDeConfiguracao = validadorDeConfiguracao;
        _validadorDeOcorrencia = validadorDeOcorrencia;
        _validadorDeFinalidade = validadorDeFinalidade;
        _permissao = permissao;
        // The read-only level is enough to open the screen; saving checks the Completa level.
        _permissao.TemPermisssao(Seguranca.PagamentoConfigBanco, TipoDePermissaoEnum.SomenteLeitura, true);

        // The trailing ComoCombo applies to the Múltiplas Ocorrências column, mapping each key of
        // ObterTodos to TiposDeMultiplasOcorrencias and showing its value.
        viewBancos.DefinirColunasCom<ConfiguracaoDeBanco>()
            .IncluirCampo(c => c.CodigoDoBanco, "Banco", false).ComoboComboDeBancos()
            .IncluirCampo(c => c.ValorMinimoDoTed, "Valor Mínimo do TED", false).ComoDecimal()
            .IncluirCampo(c => c.ValorMaximoDoDoc, "Valor Máximo do DOC", false).ComoDecimal()
            .IncluirCampo(c => c.FinalidadeDocOuTed, "Finalidade DOC/TED", false)
            .IncluirCampo(c => c.MultiplasOcorrencias, "Múltiplas Ocorrências", false)
            .ComoCombo(todosOsTiposMultiplasOcorrencias.ObterTodos(), t => (TiposDeMultiplasOcorrencias)t.Key, t => t.Value);
        viewOcorrencias.DefinirColunasCom<OcorrenciaDeRetorno>()
            .IncluirCampo(o => o.Codigo, "Código", false)
            .IncluirCampo(o => o.Descricao, "Descrição", false)
            .IncluirCampo(o => o.CodigoDoStatus, "Status", false)
            .IncluirCampo(o => o.SituacaoDoBoleto, "Situação", false)
            .IncluirCampo(o => o.Layout, "Layout", false);
        viewFinalidades.DefinirColunasCom<FinalidadeDocOuTed>()
            .IncluirCampo(f => f.Codigo, "Código", false)
            .IncluirCampo(f => f.Descricao, "Descrição", false);
        // Every focus change rebinds both detail grids to the lists of the newly focused bank.
        viewBancos.FocusedRowChanged += (s, e) => MostrarDetalhes();
        Listar();
    }

    /// <summary>
    /// Null when no row has focus, for example with an empty list; callers guard it with ?. or
    /// throw.
    /// </summary>
    private ConfiguracaoDeBanco BancoEmFoco => viewBancos.GetFocusedRow() as ConfiguracaoDeBanco;

    private void Listar()
    {
        _configuracoes = _servicoDeConfiguracaoDosBancos.ObterConfigurados(true);
        grdBancos.DataSource = _configuracoes;
        viewBancos.BestFitColumns();
        // Without this call the detail grids would keep showing lists belonging to objects from
        // the previous load.
        MostrarDetalhes();
    }

    private void MostrarDetalhes()
    {
        grdOcorrencias.DataSource = BancoEmFoco?.Ocorrencias;
        grdFinalidades.DataSource = BancoEmFoco?.Finalidades;
    }

    private void btNovoBanco_Click(object sender, EventArgs e)
    {
        // A new bank starts with empty child lists, so the detail grids and the ForEach calls in
        // btSalvar never meet null.
        _configuracoes.Add(new ConfiguracaoDeBanco { Ocorrencias = new List<OcorrenciaDeRetorno>(), Finalidades = new List<FinalidadeDocOuTed>() });
        grdBancos.RefreshDataSource();
        // Focus moves to the appended bank at index Count - 1; for example, with three banks
        // loaded the new one is the fourth row.
        viewBancos.FocusedRowHandle = _configuracoes.Count - 1;
        MostrarDetalhes();
    }

    private void btNovaOcorrencia_Click(object sender, EventArgs e)
    {
        // With no bank in focus nothing is added. The refresh is needed because a List<T> raises
        // no change notification to the grid.
        BancoEmFoco?.Ocorrencias.Add(new OcorrenciaDeRetorno());
        grdOcorrencias.RefreshDataSource();
    }

    private void btNovaFinalidade_Click(object sender, EventArgs e)
    {
        BancoEmFoco?.Finalidades.Add(new FinalidadeDocOuTed());
        grdFinalidades.RefreshDataSource();
    }

    private void btSalvar_Click(object sender, EventArgs e)
    {
        try
        {
            _permissao.TemPermisssao(Seguranca.PagamentoConfigBanco, TipoDePermissaoEnum.Completa, true);
            // PostEditor commits any cell still being edited, so typed values reach the objects
            // before they are copied and validated.
            viewBancos.PostEditor();
            viewOcorrencias.PostEditor();
            viewFinalidades.PostEditor();
            var banco = BancoEmFoco ?? throw new Exception("Por favor selecione um banco");
            // Child rows take the bank's code before validation, so their validators see it and a
            // changed bank code is carried down to them.
            banco.Ocorrencias.ForEach(o => o.CodigoDoBanco = banco.CodigoDoBanco);
            banco.Finalidades.ForEach(f => f.CodigoDoBanco = banco.CodigoDoBanco);
            // The bank is validated first, then its occurrences, then its purposes. The first
            // ValidationException stops the chain, so nothing is saved unless all of them pass.
            _validadorDeConfiguracao.ValidateAndThrow(banco);
            banco.Ocorrencias.ForEach(o => _validadorDeOcorrencia.ValidateAndThrow(o));
            banco.Finalidades.ForEach(f => _validadorDeFinalidade.ValidateAndThrow(f));
            // Only the focused bank is flagged and sent; other banks edited in the grid are
            // neither flagged nor saved.
            banco.FoiEditado = true;
            _servicoDeConfiguracaoDosBancos.Salvar(new List<ConfiguracaoDeBanco> { banco });
            // Reloading replaces _configuracoes and rebinds the grids to fresh objects from the
            // service.
            Listar();
            ShowSucessfullMessage("Configuração salva com sucesso!");
        }
        catch (Exception ex)
        {
            ShowMessageError(ex, false);
        }
    }
}
