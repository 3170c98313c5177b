/*
 * Lists and edits, per bank, how each return occurrence maps to a slip modality, status and
 * situation. Opening checks the permission, loads the logged company's licensed contracts, fills
 * the bank combo with their banks once each, then shows the first bank's settings. The grid's data
 * source list is the working copy: Novo and Remover change it in place, Importar replaces it with
 * the occurrences from a contract's layout, and Salvar writes it for the selected bank and reloads
 * it. Listar reloads from the service and drops unsaved changes.
 */
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.UI.Pagamentos.Extensoes;

namespace MeldeVel.UI.CobrancaEletronica.Configuracoes;

/// <summary>
/// What each return occurrence of a bank does to the slip (menu TortaRia > Cobrança > Configurações
/// > Parâmetros do Retorno), as TortaRia.Web.API's RetornoConfiguracao: the banks of the contracts with a licence,
/// the bank's settings edited in the grid, imported from the layout of a contract whose licence
/// comes from the bank, and saved through IServicoDeRetornoBancoConfiguracao.
/// </summary>
public partial class FormRetornoConfiguracao : Nampula.UI.Form
{
    private readonly IPermissao _permissao;
    private readonly IServicoDeRetornoBancoConfiguracao _servicoDeRetornoBancoConfiguracao;
    /// <summary>
    /// Kept for Importar, which picks a contract from this list instead of reading the contracts
    /// again.
    /// </summary>
    private readonly List<ContratoBancario> _contratos;

    public FormRetornoConfiguracao(
        IPermissao permissao,
        IServicoDeRetornoBancoConfiguracao servicoDeRetornoBancoConfiguracao,
        IServicoDeContratoBancario servicoDeContratoBancario,
        IServicoDeEmpresaLocal servicoDeEmpresaLocal,
        IEmpresaLocalLogada empresaLocalLogada,
        ITodosOsBancos todosOsBancos,
        ITodasAsBoletoDeCobrancaSituacao todasAsBoletoDeCobrancaSituacao,
        ITodosOsEnumeradores todosOsEnumeradores)
    {
        InitializeComponent();
        _permissao = permissao;
        _permissao.TemPermisssao(Seguranca.CobrancaConfiguracaoParamRetorno, TipoDePermissaoEnum.Completa, true);
        _servicoDeRetornoBancoConfiguracao = servicoDeRetornoBancoConfiguracao;

        var empresas = servicoDeEmpresaLocal.ObterTodas();
        // Contracts come from the company whose database is the logged one. The loop then finds
        // each contract's company among all companies, so the bank is read from that company's
        // database.
        _contratos = servicoDeContratoBancario.ObterTodosComLicenca(empresas.FirstOrDefault(x => x.BancoDeDados == empresaLocalLogada.BancoDeDados));
        foreach (var contrato in _contratos)
        {
            var empresa = empresas.FirstOrDefault(e => e.Codigo == contrato.EmpresaId);
            // A contract whose company is not in the list adds no bank.
            if (empresa == null) continue;
            var banco = todosOsBancos.ObterPor(contrato.BancoId, empresa.BancoDeDados);
            // Only one entry is added per bank Id, so two contracts of the same bank add it once.
            if (banco != null && !cboBanco.ValidValues.Any(v => Convert.ToInt32(v.Value) == banco.Id))
                cboBanco.ValidValues.Add(banco.Id, $"{banco.Codigo} - {banco.Nome}");
        }

        // Modality and slip status show as combos of enumerator values keyed by their int ID, and
        // situation as a combo of the stored situations keyed by Id.
        viewConfiguracoes
            .DefinirColunasCom<RetornoBancoConfiguracao>()
            .IncluirCampo(c => c.OcorrenciaCodigo, "Ocorrência", false)
            .IncluirCampo(c => c.OcorrenciaNome, "Descrição", false)
            .IncluirCampo(c => c.ModalidadeId, "Modalidade", false)
            .ComoCombo(todosOsEnumeradores.ObterTodos<ModalidadeDeBoletoEnum>(), m => (int)m.ID, m => m.Description)
            .IncluirCampo(c => c.BoletoStatus, "Status do Boleto", false)
            .ComoCombo(todosOsEnumeradores.ObterTodos<StatusDeBoletoEnum>(), s => (int)s.ID, s => s.Description)
            .IncluirCampo(c => c.Situacao, "Situação", false)
            .ComoCombo(todasAsBoletoDeCobrancaSituacao.ObterTodos(), s => s.Id, s => s.Descricao);

        // Selecting the first bank before PreencherGrid lets the screen open with that bank's
        // settings. With no bank, BancoId is 0 and the grid gets an empty list.
        if (cboBanco.ValidValues.Count > 0)
            cboBanco.Select(0, Nampula.UI.BoSearchKey.psk_Index);
        PreencherGrid();
    }

    /// <summary>
    /// This is 0 when nothing is selected, and PreencherGrid treats 0 as no bank.
    /// </summary>
    private int BancoId => Convert.ToInt32(cboBanco.Selected?.Value ?? 0);

    /// <summary>
    /// The grid's data source read back as the list, so Novo, Remover and Salvar change the shown
    /// rows directly.
    /// </summary>
    private List<RetornoBancoConfiguracao> Configuracoes => (List<RetornoBancoConfiguracao>)grdConfiguracoes.DataSource;

    private void PreencherGrid()
    {
        // The data source is replaced outright, so any unsaved edits in the grid are discarded.
        grdConfiguracoes.DataSource = BancoId > 0 ? _servicoDeRetornoBancoConfiguracao.ObterPor(BancoId) : new List<RetornoBancoConfiguracao>();
        viewConfiguracoes.BestFitColumns();
    }

    private void btListar_Click(object sender, EventArgs e)
    {
        try { PreencherGrid(); }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    /// <summary>
    /// The occurrences of the layout of the bank's first contract whose licence comes from the bank.
    /// </summary>
    private void btImportar_Click(object sender, EventArgs e)
    {
        try
        {
            // Only the first contract of the selected bank whose licence origin is the bank is
            // used. If none is found, the exception's message is shown and the grid is left
            // unchanged.
            var contrato = _contratos.FirstOrDefault(x => x.BancoId == BancoId && x.OrigemDaLicencaEnum == OrigemDaLicencaDoContratoEnum.OrigemBanco)
                ?? throw new Exception($"Não foram encontrados contratos bancarios para esse banco [{BancoId}] com licença origem Banco configurada!");
            // The imported rows only replace the grid; nothing is stored until Salvar.
            grdConfiguracoes.DataSource = _servicoDeRetornoBancoConfiguracao.ObterDoLayoutDoBanco(contrato);
            viewConfiguracoes.BestFitColumns();
        }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    private void btNovo_Click(object sender, EventArgs e)
    {
        // The new row carries the selected bank's Id, and focusing Count - 1 points at it as the
        // last item of the list.
        Configuracoes.Add(new RetornoBancoConfiguracao { BancoId = BancoId });
        grdConfiguracoes.RefreshDataSource();
        viewConfiguracoes.FocusedRowHandle = Configuracoes.Count - 1;
    }

    private void btRemover_Click(object sender, EventArgs e)
    {
        // If no configuration row is focused, for example when the grid is empty, there is nothing
        // to remove.
        if (viewConfiguracoes.GetFocusedRow() is not RetornoBancoConfiguracao configuracao) return;
        Configuracoes.Remove(configuracao);
        grdConfiguracoes.RefreshDataSource();
    }

    private void btSalvar_Click(object sender, EventArgs e)
    {
        try
        {
            // Saving needs its own update permission, checked on each click in addition to the one
            // checked at opening.
            _permissao.TemPermisssao(Seguranca.CobrancaConfiguracaoParamRetornoAtualizar, TipoDePermissaoEnum.Completa, true);
            // Ends any cell edit in progress so its value is in the list before the list is sent.
            viewConfiguracoes.CloseEditor();
            // The rows are saved under the bank selected at the moment of the click, and the grid
            // is then reloaded from the service for that bank.
            _servicoDeRetornoBancoConfiguracao.Salvar(BancoId, Configuracoes);
            PreencherGrid();
            ShowSucessfullMessage();
        }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    /// <summary>
    /// Closes without saving, so any rows not yet saved are lost.
    /// </summary>
    private void cmdOk_Click(object sender, EventArgs e) => Close();
}
