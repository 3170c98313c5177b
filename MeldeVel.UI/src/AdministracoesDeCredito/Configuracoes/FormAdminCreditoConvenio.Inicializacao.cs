/*
 * Builds the screen that edits one credit-administration agreement, working directly on the
 * agreement object it is given. The constructor fills every combo first, then sets up the form
 * binder and the grid columns, and only then copies the agreement onto the screen. This order
 * matters because the values being shown must already exist in the combos. After that it shows or
 * hides the API parameter group, loads the API versions and binds the layout and branch grids
 * straight to the agreement's own lists.
 */
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito;
using MeldeVel.Dominio.AdministracoesDeCredito.Enums;
using MeldeVel.Dominio.AdministracoesDeCredito.Remessas;
using MeldeVel.Dominio.AdministracoesDeCredito.Scores;
using MeldeVel.Dominio.AdministracoesDeCredito.ServicosLayouts;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using MeldeVel.Dominio.Sbo.NumeracaoDosDocumentos;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Pagamentos.Extensoes;

namespace MeldeVel.UI.AdministracoesDeCredito.Configuracoes
{
    /// <summary>
    /// Edits one credit-administration agreement that the list hands in (new or stored): its
    /// fields, its API parameters, its layouts and its branches; OK saves it through the service.
    /// </summary>
    public partial class FormAdminCreditoConvenio
    {
        private readonly IServicoAdministracaoCreditoScore _servicoAdministracaoCreditoScore;
        private readonly ITodasAsSerieDoParceiroDeNegocio _todasAsSerieDoParceiroDeNegocio;
        private readonly IPermissao _permissao;
        private readonly IServicoDeConvenioAdminCredito _servicoDeConvenioAdminCredito;
        private readonly IServicoDeContaCorrenteAdminCredito _servicoDeContaCorrenteAdminCredito;
        private readonly IServicoAdminCreditoRemessa _servicoAdminCreditoRemessa;
        private readonly ITodosOsEnumeradores _todosOsEnumeradores;
        private readonly IServicoCertificado _servicoCertificado;
        private readonly IServicoAdminCreditoLayout _servicoAdminCreditoLayout;
        /// <summary>
        /// The agreement that is shown and edited. The grids at the end of the constructor hold its
        /// own collections, not copies.
        /// </summary>
        private readonly ConvenioAdminCredito _convenioAdminCredito;
        /// <summary>
        /// This field is not readonly, and the constructor never assigns it directly. The
        /// constructor reads it only after PrepararFormulario has run.
        /// </summary>
        private IFormulario<ConvenioAdminCredito> _formularioContratoConvenioAdminCredito;

        public FormAdminCreditoConvenio(IServicoAdministracaoCreditoScore servicoAdministracaoCreditoScore,
            ITodasAsSerieDoParceiroDeNegocio todasAsSerieDoParceiroDeNegocio, IPermissao permissao,
            IServicoDeConvenioAdminCredito servicoDeConvenioAdminCredito,
            IServicoDeContaCorrenteAdminCredito servicoDeContaCorrenteAdminCredito,
            IServicoAdminCreditoRemessa servicoAdminCreditoRemessa, ITodosOsEnumeradores todosOsEnumeradores,
            IServicoCertificado servicoCertificado, IServicoAdminCreditoLayout servicoAdminCreditoLayout,
            ConvenioAdminCredito convenioAdminCredito)
        {
            _servicoAdministracaoCreditoScore = servicoAdministracaoCreditoScore;
            _todasAsSerieDoParceiroDeNegocio = todasAsSerieDoParceiroDeNegocio;
            _permissao = permissao;
            _servicoDeConvenioAdminCredito = servicoDeConvenioAdminCredito;
            _servicoDeContaCorrenteAdminCredito = servicoDeContaCorrenteAdminCredito;
            _servicoAdminCreditoRemessa = servicoAdminCreditoRemessa;
            _todosOsEnumeradores = todosOsEnumeradores;
            _servicoCertificado = servicoCertificado;
            _servicoAdminCreditoLayout = servicoAdminCreditoLayout;
            _convenioAdminCredito = convenioAdminCredito;

            // The controls must exist before any combo or grid is touched, so this call comes
            // first.
            InitializeComponent();
            // The combos are filled before PreencherTela, so that selecting the agreement's stored
            // values can find matching entries.
            PreencherCombos();
            PrepararFormulario();
            FormatarGridConvenioLayout();
            FormatarGridEmpresas();

            // Copies the agreement onto the screen. The next two calls read the checkbox and the
            // entity combo, so they must run after this one.
            _formularioContratoConvenioAdminCredito.PreencherTela(_convenioAdminCredito);
            // The API group's visibility follows the agreement's stored flag here, not the
            // checkbox.
            ExibirEsconderGrupoDeParametroApi(_convenioAdminCredito.HabilitaOnlineApi);
            PreencherComboVersaoApiSeNecessario();
            // The grids are bound to the agreement's own lists, so the rows they show are the same
            // objects the agreement holds.
            grdLayout.DataSource = _convenioAdminCredito.LayoutsDoConvenio;
            grdEmpresas.DataSource = _convenioAdminCredito.FiliaisDoConvenio;
        }

        private void PreencherCombos()
        {
            // Enum-based combos are keyed by the numeric ID. PreencherComboVersaoApiSeNecessario
            // relies on this when it casts the entity combo's value back to EntidadeAdminEnum.
            _todosOsEnumeradores.ObterTodos<EntidadeAdminEnum>()
                .ForEach(e => cbEntidade.ValidValues.Add(e.ID.To<int>(), e.Description));
            _todosOsEnumeradores.ObterTodos<IdentificadorDoDocumentoEnum>()
                .ForEach(e => cbIdentificador.ValidValues.Add(e.ID.To<int>(), e.Description));
            _todosOsEnumeradores.ObterTodos<TipoRelatorioEnum>()
                .ForEach(e => cbTipoRelatorio.ValidValues.Add(e.ID.To<int>(), e.Description));
            _todosOsEnumeradores.ObterTodos<EnumTipoAmbienteProcessoApi>()
                .ForEach(e => cbTipoAmbienteApi.ValidValues.Add(e.ID.To<int>(), e.Description));
            // Series are keyed by their text form, unlike the enum combos, which use integer keys.
            _todasAsSerieDoParceiroDeNegocio.ObterTodosDosClientes()
                .ForEach(s => cbSerieDoCliente.ValidValues.Add(s.Serie.ToString(), s.Descricao));
            // Certificates are keyed by their code, with the description as the text shown.
            _servicoCertificado.ObterTodos()
                .ForEach(c => cbCertificadoApi.ValidValues.Add(c.Codigo, c.Descricao));
        }

        /// <summary>
        /// The versions offered are the online APIs of the entity chosen on the screen (a new
        /// agreement's entity reaches the agreement only on save), filled again each time the API
        /// is switched on.
        /// </summary>
        private void PreencherComboVersaoApiSeNecessario()
        {
            // When the API is off, the combo is left exactly as it is, including any earlier
            // entries.
            if (!chkHabilitaOnlineApi.Checked) return;

            // Clearing first stops the APIs from being listed twice when the API is switched off
            // and on again.
            cbVersaoApi.ValidValues.Clear();
            _servicoAdminCreditoLayout.ObterApisPor((EntidadeAdminEnum)(cbEntidade.Selected?.Value).To<int>())
                .ForEach(api => cbVersaoApi.ValidValues.Add(api.CodigoApi, api.CodigoApi + " - " + api.DescricaoApi));
            // Re-selects the version stored on the agreement, if it is among the APIs just loaded
            // for the chosen entity.
            cbVersaoApi.Select(_convenioAdminCredito.VersaoApi);
        }

        /// <summary>
        /// A new agreement (code 0) opens in add mode, a stored one in update mode.
        /// </summary>
        private void AtualizarStatusFormulario()
        {
            UpdateFormMode(cmdOK, _convenioAdminCredito.Codigo == 0
                ? Nampula.UI.BoFormMode.fm_ADD_MODE
                : Nampula.UI.BoFormMode.fm_UPDATE_MODE);
        }
    }
}
