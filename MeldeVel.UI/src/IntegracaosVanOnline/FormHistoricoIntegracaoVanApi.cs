/*
 * Searches the VAN integration history by processing period and status and acts on what is listed.
 * Listar is the shared step: it runs when the form is shown, by button, and after each action that
 * changes history, so statuses refresh. Retornos works on the focused row, while Reenviar and
 * Salvar Arquivos take the rows ticked in the checkbox column. Obter Retornos builds the origins
 * from the factory, lets FormParamIntegracaoVanApiWebService confirm, then processes them. All
 * handlers go through Executar, which turns any exception, including the ones thrown on purpose,
 * into an error message.
 */
using System.Windows.Forms;
using MeldeVel.Dominio.IntegracaosVanOnline;
using MeldeVel.Dominio.IntegracaosVanOnline.Enums;
using MeldeVel.Dominio.IntegracaosVanOnline.Filtros;
using MeldeVel.Dominio.IntegracaosVanOnline.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI.Helpers.Extentions;

namespace MeldeVel.UI.IntegracaosVanOnline;

/// <summary>
/// The screen of TortaRia > Integração com VAN via API > Histórico de Integração com as VANs: the files
/// sent to and received from the VANs by processing date and status; the answers of the one in focus
/// open in FormHistoricoRetornosApi, the returns of a period are fetched after FormParamIntegracaoVanApiWebService,
/// and the rows checked are sent again or have their files saved, through ServicoIntegracaoVanApi.
/// </summary>
public partial class FormHistoricoIntegracaoVanApi : Nampula.UI.Form
{
    private readonly IServicoIntegracaoVanApi _servicoIntegracaoVanApi;
    private readonly ITodosHistoricoIntegracaoVanRetornoApi _todosHistoricoIntegracaoVanRetornoApi;
    private readonly IFabricaDeOrigemIntegracaoVanApi _fabricaDeOrigemIntegracaoVanApi;

    public FormHistoricoIntegracaoVanApi(IServicoIntegracaoVanApi servicoIntegracaoVanApi,
        ITodosHistoricoIntegracaoVanRetornoApi todosHistoricoIntegracaoVanRetornoApi, IFabricaDeOrigemIntegracaoVanApi fabricaDeOrigemIntegracaoVanApi)
    {
        InitializeComponent();
        _servicoIntegracaoVanApi = servicoIntegracaoVanApi;
        _todosHistoricoIntegracaoVanRetornoApi = todosHistoricoIntegracaoVanRetornoApi;
        _fabricaDeOrigemIntegracaoVanApi = fabricaDeOrigemIntegracaoVanApi;
        cbStatus.ValidValues.Add(StatusProcessamentoVanEnum.NaoInformado, "Todos");
        cbStatus.ValidValues.Add(StatusProcessamentoVanEnum.Pendente, "Pendente");
        cbStatus.ValidValues.Add(StatusProcessamentoVanEnum.Processado, "Processado");
        cbStatus.ValidValues.Add(StatusProcessamentoVanEnum.Erro, "Erro");
        cbStatus.Select(StatusProcessamentoVanEnum.NaoInformado);
        // The default window runs from seven days back through today.
        txtDataDe.DateTime = DateTime.Today.AddDays(-7);
        txtDataAte.DateTime = DateTime.Today;
        viewHistoricos.DefinirColunasCom<HistoricoIntegracaoVanApi>()
            .IncluirCampo(h => h.Id, "Código")
            .IncluirCampo(h => h.ProcessoVanEnum, "Processo")
            .IncluirCampo(h => h.StatusEnum, "Status")
            .IncluirCampo(h => h.CodigoApi, "API")
            .IncluirCampo(h => h.Banco, "Banco")
            .IncluirCampo(h => h.Agencia, "Agência")
            .IncluirCampo(h => h.Contabancaria, "Conta")
            .IncluirCampo(h => h.DataArquivo, "Data do Arquivo").ComoData()
            .IncluirCampo(h => h.DataProcesso, "Data do Processo").ComoDataHora()
            .IncluirCampo(h => h.NomeDoArquivo, "Arquivo")
            .IncluirCampo(h => h.LogProcessamento, "Log")
            .MultiSelecaoComCheckBox();
        // Listing waits for Shown rather than the constructor, so a failing search shows its
        // message over a visible form.
        Shown += (s, e) => Executar(Listar);
    }

    private void Listar()
    {
        // The cast relies on every combo value being a StatusProcessamentoVanEnum, as added in the
        // constructor. Both dates go through FirstHour and LastHour before they reach the filter.
        grdHistoricos.DataSource = _servicoIntegracaoVanApi.ObterPor(new FiltroHistoricoIntegracaoVanApi
        {
            Status = (StatusProcessamentoVanEnum)cbStatus.Selected.Value,
            DataProcessoIni = txtDataDe.DateTime.FirstHour(),
            DataProcessoFin = txtDataAte.DateTime.LastHour()
        });
        viewHistoricos.BestFitColumns();
    }

    /// <summary>
    /// Returns the rows ticked through MultiSelecaoComCheckBox, not the focused row; with nothing
    /// ticked the list is empty.
    /// </summary>
    private List<HistoricoIntegracaoVanApi> ObterSelecionados() =>
        viewHistoricos.GetRowsSelected<HistoricoIntegracaoVanApi>();

    private void Executar(Action acao)
    {
        try
        {
            acao();
        }
        catch (Exception ex)
        {
            ShowMessageError(ex, false);
        }
    }

    private void btListar_Click(object sender, EventArgs e) => Executar(Listar);

    private void btRetornos_Click(object sender, EventArgs e) => Executar(() =>
    {
        // The answers belong to the focused row only; a ticked but unfocused row is ignored here.
        var historico = viewHistoricos.GetFocusedRow() as HistoricoIntegracaoVanApi ?? throw new Exception("Nenhum histórico selecionado!");
        new FormHistoricoRetornosApi(_todosHistoricoIntegracaoVanRetornoApi.ObterPor(historico.Id)).ShowDialog(this);
    });

    private void btObterRetornos_Click(object sender, EventArgs e) => Executar(() =>
    {
        // MontaLista must run first, because OrigemDeIntegracaoVanApi is read right after it.
        _fabricaDeOrigemIntegracaoVanApi.MontaLista();
        var origens = _fabricaDeOrigemIntegracaoVanApi.OrigemDeIntegracaoVanApi;
        if (!origens.Any())
            throw new Exception("Nenhum contrato ou configuração de extrato integrado por VAN!");
        // The dialog and ProcessarRetorno receive the same origens instance, and anything but OK
        // ends the action with no processing and no relisting.
        if (new FormParamIntegracaoVanApiWebService(origens, _servicoIntegracaoVanApi).ShowDialog(this) != DialogResult.OK)
            return;
        _servicoIntegracaoVanApi.ProcessarRetorno(origens);
        Listar();
        ShowSucessfullMessage("Retornos obtidos com sucesso!");
    });

    private void btReenviar_Click(object sender, EventArgs e) => Executar(() =>
    {
        // Relisting afterwards picks up the statuses the sending wrote.
        _servicoIntegracaoVanApi.ProcessarEnvio(ObterSelecionados());
        Listar();
        ShowSucessfullMessage("Arquivos enviados com sucesso!");
    });

    private void btSalvarArquivos_Click(object sender, EventArgs e) => Executar(() =>
    {
        // Unlike the other actions, no relisting follows, so the grid stays as it was.
        _servicoIntegracaoVanApi.SalvarArquivos(ObterSelecionados());
        ShowSucessfullMessage("Arquivos salvos com sucesso!");
    });
}
