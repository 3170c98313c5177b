/*
 * Lists the VAN API records in a grid and edits the focused one through the fields below it. The
 * constructor fills both combos, declares the grid columns and a two-way field map, then lists.
 * Each focus change reloads that record into _van, the state every button reads or replaces.
 * Handlers run through Executar, so exceptions become error messages.
 */
using System.Windows.Forms;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.IntegracaosVanOnline.Layouts;
using MeldeVel.Dominio.IntegracaosVanOnline.Vans;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.UI.Pagamentos.Extensoes;

namespace MeldeVel.UI.IntegracaosVanOnline.Configurações;

/// <summary>
/// The screen of TortaRia > Integração com VAN via API > Configurações > VANs: the VANs reached through
/// their APIs, listed as the service gives them (keys encrypted); the VAN in focus is read again with
/// its keys in plain text into the fields below, where it is changed and saved (the service validates
/// it and stores the keys encrypted), tested against its API, or removed.
/// </summary>
public partial class FormVanOnlineApiLista : Nampula.UI.Form
{
    private readonly IServicoVanOnlineApi _servicoVanOnlineApi;
    private readonly IFormulario<VanOnlineApi> _formulario;
    /// <summary>
    /// Record the fields edit. Remover trusts its Id, and a blank record from Novo or an empty grid
    /// is refused there.
    /// </summary>
    private VanOnlineApi _van = new VanOnlineApi();

    public FormVanOnlineApiLista(IServicoVanOnlineApi servicoVanOnlineApi, IServicoApiDeIntegracaoVanOnline servicoApiDeIntegracaoVanOnline,
        ITodosOsEnumeradores todosOsEnumeradores)
    {
        InitializeComponent();
        _servicoVanOnlineApi = servicoVanOnlineApi;
        // The combo's value is a CodigoApi, and the map below writes it into VersaoApi.
        servicoApiDeIntegracaoVanOnline.ObterTodos().ForEach(a => cbApi.ValidValues.Add(a.CodigoApi, a.DescricaoApi));
        todosOsEnumeradores.ObterTodos<EnumTipoAmbienteProcessoApi>().ForEach(t => cbAmbiente.ValidValues.Add((int)t.ID, t.Description));
        // The grid shows only the first key; the second key and the token URL appear only in the
        // fields.
        viewVans.DefinirColunasCom<VanOnlineApi>()
            .IncluirCampo(v => v.Id, "Código")
            .IncluirCampo(v => v.VersaoApi, "API")
            .IncluirCampo(v => v.DescricaoApi, "Descrição")
            .IncluirCampo(v => v.TipoAmbienteApiEnum, "Ambiente")
            .IncluirCampo(v => v.ChaveAutenticacao1Api, "Chave 1")
            .IncluirCampo(v => v.UrlProcessoApi, "URL do Processo")
            .IncluirCampo(v => v.Inativo, "Inativo").ComoBooleano();
        // The same map serves both ways: PreencherTela pushes a record into the controls, and
        // PreencherPropriedades pulls the controls back into it.
        _formulario = this.DefinirControlesPara<VanOnlineApi>()
            .Para(v => v.VersaoApi, cbApi)
            .Para(v => v.DescricaoApi, txtDescricao)
            .Para(v => v.TipoAmbienteApi, cbAmbiente)
            .Para(v => v.ChaveAutenticacao1Api, txtChave1)
            .Para(v => v.ChaveAutenticacao2Api, txtChave2)
            .Para(v => v.UrlTokenApi, txtUrlToken)
            .Para(v => v.UrlProcessoApi, txtUrlProcesso)
            .Para(v => v.Inativo, chkInativo);
        viewVans.FocusedRowChanged += (s, e) => Executar(MostrarVan);
        // Runs last because Listar calls MostrarVan, which needs _formulario to exist.
        Listar();
    }

    private void Listar()
    {
        grdVans.DataSource = _servicoVanOnlineApi.ObterTodas();
        viewVans.BestFitColumns();
        // Keeps the fields in step with the focus after every reload; an empty list leaves a blank
        // record.
        MostrarVan();
    }

    private void MostrarVan()
    {
        // The row is only used for its Id, and the record is read again. With no focused row, a
        // blank one is shown.
        _van = viewVans.GetFocusedRow() is VanOnlineApi van ? _servicoVanOnlineApi.ObterPor(van.Id) : new VanOnlineApi();
        _formulario.PreencherTela(_van);
    }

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

    private void btNovo_Click(object sender, EventArgs e)
    {
        _van = new VanOnlineApi();
        _formulario.PreencherTela(_van);
    }

    private void btSalvar_Click(object sender, EventArgs e) => Executar(() =>
    {
        // Copies the edits into _van before saving; Listar then replaces _van with the record
        // re-read from the grid focus.
        _formulario.PreencherPropriedades(_van);
        _servicoVanOnlineApi.Salvar(_van);
        Listar();
        ShowSucessfullMessage("VAN salva com sucesso!");
    });

    private void btTestar_Click(object sender, EventArgs e) => Executar(() =>
    {
        // Tests the values as typed, without saving them; the edits stay in _van for a later
        // Salvar.
        _formulario.PreencherPropriedades(_van);
        ShowSucessfullMessage(_servicoVanOnlineApi.TesteDeComunicacao(_van));
    });

    private void btRemover_Click(object sender, EventArgs e) => Executar(() =>
    {
        // An Id of 0 means nothing stored is loaded, so the remove stops before the confirmation.
        if (_van.Id == 0)
            throw new Exception("Nenhuma VAN selecionada!");
        if (MessageBox("Deseja remover a VAN selecionada?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) != DialogResult.Yes)
            return;
        _servicoVanOnlineApi.Remover(_van);
        Listar();
        ShowSucessfullMessage("Operação realizada com sucesso.");
    });
}
