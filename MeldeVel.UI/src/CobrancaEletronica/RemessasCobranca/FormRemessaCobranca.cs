/*
 * Shows the remittances of the contract picked in cboContrato, filtered by cboStatus, and below
 * them the slips of the focused remittance. Picking a contract refills the occurrence combo from
 * its AcoesDaRemessa, and moving the focus in the remittance grid reloads the slips. Every button
 * runs through Executar, which checks that button's permission, runs the action and then reloads
 * both grids. The combos are read when a button is pressed, never cached in fields.
 */
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using System.Windows.Forms;

namespace MeldeVel.UI.CobrancaEletronica.RemessasCobranca;

/// <summary>
/// The billing remittances of a contract (menu TortaRia > Cobrança > Arquivo de Remessa), with the
/// slips of the selected one below: Nova adds one for an occurrence of the contract, Boletos adds
/// the slips available to it, Retirar takes the selected slip out, Processar generates its files,
/// Arquivo saves them to a folder, Cancelar and Remover act on it; all through
/// IServicoDeRemessaDeCobranca, as TortaRia.Web.API's RemessasCobranca.
/// </summary>
public partial class FormRemessaCobranca : Nampula.UI.Form
{
    private readonly IPermissao _permissao;
    private readonly IServicoDeRemessaDeCobranca _servicoDeRemessaDeCobranca;
    private readonly IServicoDeContratoBancario _servicoDeContratoBancario;

    public FormRemessaCobranca(IPermissao permissao, IServicoDeRemessaDeCobranca servicoDeRemessaDeCobranca,
        IServicoDeContratoBancario servicoDeContratoBancario, ITodosOsEnumeradores todosOsEnumeradores)
    {
        InitializeComponent();
        _permissao = permissao;
        _permissao.TemPermisssao(Seguranca.Rem, TipoDePermissaoEnum.SomenteLeitura, true);
        _servicoDeRemessaDeCobranca = servicoDeRemessaDeCobranca;
        _servicoDeContratoBancario = servicoDeContratoBancario;
        // Only active contracts are offered, keyed by Codigo, which ContratoId reads back.
        _servicoDeContratoBancario.ObterTodos().Where(c => !c.Inativo).ToList().ForEach(c => cboContrato.ValidValues.Add(c.Codigo, c.Descricao));
        // NaoInformado is left out as a choice, and EmAberto is preselected below.
        todosOsEnumeradores.ObterTodos<RemessaCobrancaStatusEnum>().Where(s => s.ID != RemessaCobrancaStatusEnum.NaoInformado).ToList()
            .ForEach(s => cboStatus.ValidValues.Add((int)s.ID, s.Description));
        cboStatus.Select((int)RemessaCobrancaStatusEnum.EmAberto);
        viewRemessas
            .DefinirColunasCom<RemessaCobranca>()
            .IncluirCampo(c => c.Codigo, "Código")
            .IncluirCampo(c => c.Descricao, "Arquivo")
            .IncluirCampo(c => c.Data, "Data").ComoDataHora()
            .IncluirCampo(c => c.Ocorrencia, "Ocorrência")
            .IncluirCampo(c => c.StatusDescricao, "Status")
            .IncluirCampo(c => c.Usuario, "Usuário");
        viewBoletos
            .DefinirColunasCom<RemessaCobrancaBoleto>()
            .IncluirCampo(c => c.BoletoId, "Boleto")
            .IncluirCampo(c => c.NossoNumero, "Nosso Número")
            .IncluirCampo(c => c.ParceiroCodigo, "Cliente")
            .IncluirCampo(c => c.ParceiroNome, "Nome")
            .IncluirCampo(c => c.DocumentoId, "Documento")
            .IncluirCampo(c => c.ParcelaId, "Parcela")
            .IncluirCampo(c => c.DataVencimento, "Vencimento").ComoData()
            .IncluirCampo(c => c.ValorParcela, "Valor").ComoDecimal();
        // These are attached before the first contract is selected and the grid filled, so change
        // events raised by those steps already reach the handlers.
        cboContrato.SelectedValueChanged += (sender, e) => MostrarOcorrencias();
        viewRemessas.FocusedRowChanged += (sender, e) => MostrarBoletos();
        if (cboContrato.ValidValues.Count > 0) cboContrato.Select(0, BoSearchKey.psk_Index);
        PreencherGrid();
    }

    /// <summary>
    /// This is 0 when nothing is selected, and PreencherGrid and MostrarOcorrencias treat 0 as no
    /// contract.
    /// </summary>
    private int ContratoId => Convert.ToInt32(cboContrato.Selected?.Value ?? 0);

    private RemessaCobranca RemessaSelecionada => viewRemessas.GetFocusedRow() as RemessaCobranca;

    /// <summary>
    /// Throws when the service returns no contract. Inside Executar, that stops the action with an
    /// error message.
    /// </summary>
    private ContratoBancario ObterContrato() =>
        _servicoDeContratoBancario.ObterPor(ContratoId, true) ?? throw new Exception($"Não foi encontrado contrato com o código {ContratoId}");

    private void MostrarOcorrencias()
    {
        // Cleared first, so switching to another contract, or to none, never keeps the old
        // occurrences.
        cboOcorrencia.ValidValues.Clear();
        if (ContratoId == 0) return;
        // The value is the bare occurrence code, which btNova reads, and the text shows "code -
        // name".
        ObterContrato().AcoesDaRemessa.ForEach(a => cboOcorrencia.ValidValues.Add(a.OcorrenciaCodigo, $"{a.OcorrenciaCodigo} - {a.OcorrrenciaNome}"));
        if (cboOcorrencia.ValidValues.Count > 0) cboOcorrencia.Select(0, BoSearchKey.psk_Index);
    }

    private void PreencherGrid()
    {
        // No contract binds an empty list without querying, and no status casts -1. Descending
        // Codigo puts the highest codes first, e.g. 12, 11, 10.
        grdRemessas.DataSource = ContratoId == 0 ? new List<RemessaCobranca>()
            : _servicoDeRemessaDeCobranca.ObterPor(ContratoId, (RemessaCobrancaStatusEnum)Convert.ToInt32(cboStatus.Selected?.Value ?? -1), true)
                .OrderByDescending(x => x.Codigo).ToList();
        viewRemessas.BestFitColumns();
        // Rebinding may move the focus, so the slips are refreshed to match.
        MostrarBoletos();
    }

    private void MostrarBoletos()
    {
        // Slips are ordered by Id, and the list is empty when no remittance is focused.
        grdBoletos.DataSource = RemessaSelecionada == null ? new List<RemessaCobrancaBoleto>()
            : _servicoDeRemessaDeCobranca.ObterRemessaBoletosPor(RemessaSelecionada.Codigo, true).OrderBy(x => x.Id).ToList();
        viewBoletos.BestFitColumns();
    }

    private RemessaCobranca ObterSelecionada() => RemessaSelecionada ?? throw new Exception("Nenhuma remessa selecionada!");

    /// <summary>
    /// The steps run in order: permission, action, grid reload, then the optional message. An
    /// exception at any step is shown and skips the steps after it, so a failed action neither
    /// reloads nor reports success. An action that returns early still reloads.
    /// </summary>
    private void Executar(string seguranca, Action acao, string mensagem = null)
    {
        try
        {
            _permissao.TemPermisssao(seguranca, TipoDePermissaoEnum.SomenteLeitura, true);
            acao();
            PreencherGrid();
            if (mensagem != null) ShowSucessfullMessage(mensagem);
        }
        catch (Exception ex) { ShowMessageError(ex, false); }
    }

    /// <summary>
    /// With an empty action, Listar is just the Rem check plus a reload.
    /// </summary>
    private void btListar_Click(object sender, EventArgs e) => Executar(Seguranca.Rem, () => { });

    private void btNova_Click(object sender, EventArgs e) => Executar(Seguranca.RemAdd, () =>
    {
        var ocorrencia = Convert.ToString(cboOcorrencia.Selected?.Value);
        if (string.IsNullOrEmpty(ocorrencia)) throw new Exception("Nenhuma ocorrência selecionada");
        // The code is left-padded to two characters, so "1" becomes "01" and "12" stays "12". The
        // other arguments are fixed values.
        _servicoDeRemessaDeCobranca.AdicionarRemessa(ocorrencia.PadLeft(2, '0'), ObterContrato(), DateTime.MinValue, 0,
            TipoProtestoNegativacaoEnum.NaoProtestar, 0);
    }, "Remessa adicionada com sucesso");

    /// <summary>
    /// The slips of the contract in the statuses that the remittance's occurrence takes.
    /// </summary>
    private void btBoletos_Click(object sender, EventArgs e) => Executar(Seguranca.RemAdd, () =>
    {
        var remessa = ObterSelecionada();
        var filtro = new FiltroBoletoCobranca { ContratoId = remessa.ContratoId, PreencherCobos = true };
        // Ocorrencia is cut at its first '-' and trimmed, so "01 - name" gives "01". The actions
        // come from the contract selected in cboContrato.
        ObterContrato().AcoesDaRemessa.Where(a => a.OcorrenciaCodigo == remessa.Ocorrencia.Split('-')[0].Trim()).ToList()
            .ForEach(a => filtro.StatusIds.Add(a.Status));
        var boletos = _servicoDeRemessaDeCobranca.ObterBoletoDisponivelParaRemessa(filtro);
        // When nothing is available, the action stops here, before validation or insert.
        if (!boletos.Any()) throw new Exception("Nenhum boleto disponível para a remessa");
        // Slips returned by ValidaBoletoParaRemessaDeDebitoCc are dropped by BoletoId. The rest
        // are added, even when none remain.
        var invalidos = _servicoDeRemessaDeCobranca.ValidaBoletoParaRemessaDeDebitoCc(boletos, remessa).Select(b => b.BoletoId).ToList();
        _servicoDeRemessaDeCobranca.AdicionarBoletosRemessa(remessa, boletos.Where(b => !invalidos.Contains(b.BoletoId)).ToList());
    }, "Boleto(s) adicionado(s) com sucesso");

    private void btRetirar_Click(object sender, EventArgs e) => Executar(Seguranca.RemDelete, () =>
    {
        // RemoverRemessaBoletos receives the link row's Id, not its BoletoId.
        var boleto = viewBoletos.GetFocusedRow() as RemessaCobrancaBoleto ?? throw new Exception("Nenhum boleto selecionado para remover");
        _servicoDeRemessaDeCobranca.RemoverRemessaBoletos(new List<int> { boleto.Id });
    });

    private void btProcessar_Click(object sender, EventArgs e) =>
        Executar(Seguranca.RemProcess, () => _servicoDeRemessaDeCobranca.Processar(ObterSelecionada()), "Remessa(s) Processada(s) com sucesso");

    private void btArquivo_Click(object sender, EventArgs e) => Executar(Seguranca.RemSaveFile, () =>
    {
        var remessa = ObterSelecionada();
        using var pasta = new FolderBrowserDialog();
        // Cancelling saves nothing and shows no message, though the grids still reload. The using
        // declaration disposes the dialog.
        if (pasta.ShowDialog(this) != DialogResult.OK) return;
        _servicoDeRemessaDeCobranca.SalvarArquivo(remessa, pasta.SelectedPath);
    });

    private void btCancelar_Click(object sender, EventArgs e) =>
        Executar(Seguranca.RemCancel, () => _servicoDeRemessaDeCobranca.Cancelar(ObterSelecionada()), "Remessa(s) Cancelada(s) com sucesso");

    private void btRemover_Click(object sender, EventArgs e) => Executar(Seguranca.RemDelete, () =>
    {
        var remessa = ObterSelecionada();
        // Declining removes nothing, but the grids reload anyway.
        if (ConfirmQuertion("Deseja remover a remessa selecionada?")) _servicoDeRemessaDeCobranca.Remover(remessa);
    });

    private void cmdOk_Click(object sender, EventArgs e) => Close();
}
