/*
 * Lets the user pick one or more business partners from a grid whose rows come from a
 * selection-list query, then hands them back through public fields when the form closes with OK.
 * The constructor resolves the query services, sets up the grid columns and runs an initial
 * search, and pressing Enter in the search box runs it again with the typed value. The origin
 * passed in decides which fetched partners stay in the list and whether the extra-resources box is
 * shown. For the SerasaScore origin with an agreement, that box starts with the agreement's key,
 * and its text is copied out on OK.
 */
using DevExpress.Data;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Parceiros.Filtros;
using MeldeVel.Infra.BancoDeDados;
using MeldeVel.UI.Inicializacao;
using MeldeVel.UI.Pagamentos.Extensoes;
using MeldeVel.Infra.Tipos.Extensoes;
using Nampula.UI;
using Nampula.UI.Helpers.Extentions;
using MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito;
using System.Windows.Forms;

namespace MeldeVel.UI.Parceiros;

public partial class FormSelecaoDeParceiro : Nampula.UI.Form
{
    #region Construtor

    public FormSelecaoDeParceiro(FormularioOrigemEnum origemEnum = FormularioOrigemEnum.NaoInformado,
        ConvenioAdminCredito convenioSelecionado = null)
    {
        // The designer controls must exist before anything below touches them.
        InitializeComponent();

        _origemEnum = origemEnum;
        _convenioSelecionado = convenioSelecionado;

        // Must run before PrepararTela, because the initial search in PrepararTela calls
        // _listaDeSelecao and _filtroParceiroPorLimitarLinha, which are only set here.
        CarregarDadosAuxiliares();
        PrepararTela();
        UpdateFormMode(this.cmdOk, Nampula.UI.BoFormMode.fm_OK_MODE);
    }

    #endregion

    #region Atributos

    private ITodasListaDeSelecao<Parceiro> _listaDeSelecao;
    private IFiltroParceiroPorLimitarLinha _filtroParceiroPorLimitarLinha;
    private List<Parceiro> _listaDeRepositorioDeSelecao;
    private List<CondicaoListaDeSelecao> _listaDeSelecaoCondicaoLista;
    private string _colunaSelecionada;
    private readonly FormularioOrigemEnum _origemEnum;
    /// <summary>
    /// Output for the caller: filled with the checked rows when Ok is clicked; it stays empty if
    /// the form is closed any other way.
    /// </summary>
    public readonly List<Parceiro> Parceiros = new();

    private readonly ConvenioAdminCredito _convenioSelecionado;
    /// <summary>
    /// Output for the caller: stays an empty string unless the origin is SerasaScore and an
    /// agreement was supplied.
    /// </summary>
    public string RecursosAdicionais = String.Empty;

    #endregion

    #region Carregamentos Iniciais

    private void CarregarDadosAuxiliares()
    {
        _listaDeSelecao =
            InjecaoDependenciaInfraUi.Resolve<ITodasListaDeSelecao<Parceiro>>(this);
        _filtroParceiroPorLimitarLinha =
            InjecaoDependenciaInfraUi.Resolve<IFiltroParceiroPorLimitarLinha>(this);
        _listaDeSelecaoCondicaoLista = [];
    }

    #endregion

    #region Funcionalidades da Tela

    private void PrepararTela()
    {
        // FormatarGrid must come before the first search, since it defines the columns and sets
        // _colunaSelecionada, which the search reads.
        AssinarEventos();
        FormatarGrid();
        PreencherListaDeRepositorioPorPesquisaDeCampo();
        ExibirEsconderRecursosAdicionais();
        PreencherEditDeRecursosAdicionaisSeNecessario();
    }

    private void ExibirEsconderRecursosAdicionais()
    {
        recursosAdicionaisEdit.Visible = RecursosAdicionaisText.Visible = _origemEnum is FormularioOrigemEnum.SerasaScore;
    }

    private void PreencherEditDeRecursosAdicionaisSeNecessario()
    {
        // Without an agreement the box stays empty even when it is visible.
        if (_convenioSelecionado is null || _origemEnum is not FormularioOrigemEnum.SerasaScore) return;

        recursosAdicionaisEdit.Text = _convenioSelecionado.ChaveAutenticacao3Api;
    }

    private void AssinarEventos()
    {
        procurarEdit.KeyDown += ProcurarEdit_KeyDown;
        viewParceiro.ColumnPositionChanged += ViewParceiroOnColumnPositionChanged;
    }

    private void FormatarGrid()
    {
        try
        {
            // The five fields registered here match the five property names used in
            // ObterCondicaoSelecao.
            viewParceiro
                .DefinirColunasCom<Parceiro>()
                .IncluirCampo(c => c.Codigo, "Código")
                .IncluirCampo(c => c.RazaoSocial, "Razão Social")
                .IncluirCampo(c => c.NomeFantasia, "Nome Fantasia")
                .IncluirCampo(c => c.CpfCnpj, "CPF/CNPJ")
                .IncluirCampo(c => c.EstadoUf, "UF");

            // An empty list is bound first so the columns exist and can be best-fitted before any
            // data arrives.
            viewParceiro.GridControl.DataSource = new List<Parceiro>();
            viewParceiro.BestFitColumns();
            _colunaSelecionada = viewParceiro.VisibleColumns[0].FieldName;
            this.viewParceiro.MultiSelecaoComCheckoBox();

            // For SerasaScore the button reads "Consultar" while at least one row is checked and
            // "Ok" otherwise; other origins always show "Ok".
            viewParceiro.SelectionChanged += (s, e) =>
            {
                var linhasSelecionadas = viewParceiro.GetSelectedRows();

                cmdOk.Text = _origemEnum == FormularioOrigemEnum.SerasaScore && linhasSelecionadas.Any()
                    ? "Consultar"
                    : "Ok";
            };
        }
        catch (Exception e)
        {
            // Setup errors go to the status bar instead of a dialog, so the form still opens.
            Nampula.UI.ApplicationSAP.GetInstance().StatusBar(e.Message, BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Error);
        }
    }

    #endregion

    #region Acao do Botao

    private void cmdOk_Click(object sender, System.EventArgs e)
    {
        try
        {
            // If filling throws, the error is shown and the form stays open without setting
            // DialogResult.
            PreencherParceiro();
            PreencherRecursosAdicionaisSeNecessario();

            DialogResult = DialogResult.OK;
            Close();
        }
        catch (Exception exception)
        {
            ShowMessageError(exception);
        }
    }

    private void PreencherRecursosAdicionaisSeNecessario()
    {
        if(_convenioSelecionado is null || _origemEnum is not FormularioOrigemEnum.SerasaScore) return;

        RecursosAdicionais = recursosAdicionaisEdit.Text;
    }

    private void PreencherParceiro()
    {
        // Every selected row is returned, so the caller may receive several partners.
        var parceiros = viewParceiro.GetRowsSelected<Parceiro>();

        Parceiros.AddRange(parceiros);
    }

    #endregion

    #region Funcionalidades da Grid

    private void PreencherListaDeRepositorioPorPesquisaDeCampo(string valorParaPesquisa = null)
    {
        try
        {
            if (string.IsNullOrEmpty(_colunaSelecionada))
            {
                _colunaSelecionada = viewParceiro.VisibleColumns[1].FieldName;
            }

            // A null value from the search box becomes an empty string before the conditions are
            // built.
            if (string.IsNullOrEmpty(valorParaPesquisa)) valorParaPesquisa = String.Empty;

            _listaDeSelecaoCondicaoLista = ObterCondicaoSelecao(valorParaPesquisa);

            // Both string arguments are passed empty; the filtering is carried only by the
            // condition list.
            var registrosDoBancoDeDados =
                _listaDeSelecao.ObterPor(String.Empty, String.Empty, _listaDeSelecaoCondicaoLista).ToList();

            // SerasaScore keeps active partners typed as Cliente or Ambos. RemessaDadosFiscais
            // keeps active partners typed as Cliente whose CPF/CNPJ passes ValidarCpfCnpj. Any
            // other origin keeps every fetched row.
            _listaDeRepositorioDeSelecao = _origemEnum switch
            {
                FormularioOrigemEnum.SerasaScore => registrosDoBancoDeDados
                    .Where(x => x.Ativo && x.TipoDeParceiro is TipoDeParceiro.Cliente or TipoDeParceiro.Ambos).ToList(),

                FormularioOrigemEnum.RemessaDadosFiscais => registrosDoBancoDeDados
                    .Where(x => x.Ativo && x.TipoDeParceiro is TipoDeParceiro.Cliente &&
                                x.CpfCnpj.ValidarCpfCnpj()).ToList(),

                _ => _listaDeRepositorioDeSelecao = registrosDoBancoDeDados
            };

            PreencherGridComBaseNaListaDoRepositorio();
        }

        catch (Exception e)
        {
            ShowMessageError(e);
        }
    }

    private void ProcurarEdit_KeyDown(object sender, KeyEventArgs e)
    {
        try
        {
            if (e.KeyCode != Keys.Enter) return;

            // EditValue may be null when the box is empty, hence the null-conditional.
            var valorParaPesquisa = procurarEdit.EditValue?.ToString();

            PreencherListaDeRepositorioPorPesquisaDeCampo(valorParaPesquisa);
        }

        catch (Exception exception)
        {
            ShowMessageError(exception);
        }
    }

    private void ViewParceiroOnColumnPositionChanged(object sender, EventArgs e)
    {
        try
        {
            // Records the field of the column whose position changed. In this form,
            // _colunaSelecionada is read only by the emptiness check at the start of each search.
            _colunaSelecionada = ((GridColumn)sender).FieldName;
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    #endregion

    #region Funcionalidades Auxiliares

    private void PreencherGridComBaseNaListaDoRepositorio()
    {
        try
        {
            // Clearing the source before assigning the new list makes the grid rebind even when
            // the list reference is unchanged.
            viewParceiro.GridControl.DataSource = null;
            viewParceiro.GridControl.DataSource = _listaDeRepositorioDeSelecao;
            viewParceiro.BestFitColumns();
        }
        catch (Exception e)
        {
            ShowMessageError(e);
        }
    }

    private List<CondicaoListaDeSelecao> ObterCondicaoSelecao(string dadosPesquisa)
    {
        // The limit is written onto the shared filter instance on every search. That instance is
        // then attached to the last condition.
        _filtroParceiroPorLimitarLinha.LimiteRegistro = 1000;

        // Five equality conditions join with Or on the same value, so a row matches when any one
        // of those fields equals it. For example, searching "SP" matches a row whose EstadoUf is
        // "SP" even if none of its other fields do.
        var listaDeSelecaoCondicaoLista = new List<CondicaoListaDeSelecao>
        {
            new()
            {
                Propriedade = "Codigo",
                Operacao = CondicaoOperacaoEnum.Igual,
                ValorDaPropriedade = dadosPesquisa,
                CriterioConsulta = CriterioConsultaEnum.Or
            },
            new()
            {
                Propriedade = "RazaoSocial",
                Operacao = CondicaoOperacaoEnum.Igual,
                ValorDaPropriedade = dadosPesquisa,
                CriterioConsulta = CriterioConsultaEnum.Or
            },

            new()
            {
                Propriedade = "NomeFantasia",
                Operacao = CondicaoOperacaoEnum.Igual,
                ValorDaPropriedade = dadosPesquisa,
                CriterioConsulta = CriterioConsultaEnum.Or
            },
            new()
            {
                Propriedade = "CpfCnpj",
                Operacao = CondicaoOperacaoEnum.Igual,
                ValorDaPropriedade = dadosPesquisa,
                CriterioConsulta = CriterioConsultaEnum.Or
            },
            new()
            {
                Propriedade = "EstadoUf",
                Operacao = CondicaoOperacaoEnum.Igual,
                ValorDaPropriedade = dadosPesquisa,
                CriterioConsulta = CriterioConsultaEnum.Or
            },
            new()
            {
                Filtros = new List<object> { _filtroParceiroPorLimitarLinha }
            }
        };

        return listaDeSelecaoCondicaoLista;
    }

    #endregion
}
