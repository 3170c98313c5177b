/*
 * Drives the parameter panels of the bank payment contract form for two online integrations, DDA
 * and payment APIs, and opens the contract's registration log. Each side follows the same path. A
 * version combo is filled from a service keyed by the contract's bank code, alongside an
 * environment combo. A method then takes the chosen API object and sets label texts, visibility,
 * enabled state and password masking of the credential fields, and fills the endpoint URLs for the
 * test or production environment. Certificate combos list the branch's certificates and preselect
 * the one stored on the contract. Most methods dereference the shared _contratoBancarioDePagamento
 * field without a null check, so it must be loaded before these handlers run.
 */
namespace MeldeVel.UI.Pagamentos
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Linq;
    using System.Windows.Forms;

    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraGrid.Columns;
    using DevExpress.XtraGrid.Views.Grid;

    using MeldeVel.Dominio.Comum.Enumeradores;
    using MeldeVel.Dominio.LogsCadastro;
    using MeldeVel.Dominio.Pagamentos.Contratos;
    using MeldeVel.Dominio.ParametroGerais.Certificados;
    using MeldeVel.Infra.Arquivos.Pagamento;
    using MeldeVel.Infra.Arquivos.Pagamento.DDAs;
    using MeldeVel.Infra.Arquivos.Pagamento.DDAs.DdaOnlinePorApis;
    using MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis;
    using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
    using MeldeVel.Infra.Tipos;
    using MeldeVel.Infra.Tipos.Extensoes;
    using MeldeVel.UI.LogsCadastro;

    using Nampula.DI;
    using Nampula.UI;


    public partial class ContratosBancariosForm : Nampula.UI.Form
    {
        /// <summary>
        /// A null API collapses the DDA panel by hiding its labels, editors and buttons; otherwise
        /// every field is driven by flags and labels on the API object, so the form needs no
        /// per-bank code.
        /// </summary>
        private void ExibirEsconderParametrosDdaApi(IDdaOnlineApi apiSelecionada)
        {
            if (apiSelecionada == null)
            {
                // Chained assignment: false flows right to left into every Visible property in one
                // statement.
                lbDdaChaveAutenticacao1Api.Visible =
                    edDdaChaveAutenticacao1Api.Visible =
                    lbDdaChaveAutenticacao2Api.Visible =
                    edDdaChaveAutenticacao2Api.Visible =
                    lbDdaUrlTokenApi.Visible =
                    edDdaUrlTokenApi.Visible =
                    lbDdaUrlProcessoApi.Visible =
                    edDdaUrlProcessoApi.Visible =
                    lbDdaTokenApi.Visible =
                    edDdaTokenApi.Visible =
                    lbDdaValidadeTokenApi.Visible =
                    edDdaValidadeTokenApi.Visible =
                    lbDdaCertificadoApi.Visible =
                    cbDdaCertificadoApi.Visible =
                    cmdTesteComunicacaoDdaAPI.Visible =
                    lbDdaNrUltimoRegistroApi.Visible =
                    edDdaNrUltimoRegistroApi.Visible =
                    cmdParametroDdaApi.Visible =
                    cmdCredenciamentoDdaApi.Visible = false;
            }
            else
            {
                // With nothing selected the null-coalescing fallback gives 0, which is converted
                // with To<int> and cast to the environment enum.
                var ambienteSelecionado = (EnumTipoAmbienteProcessoApi)(cbDdaTipoAmbienteApi.Selected?.Value ?? 0).To<int>();

                // Only the Teste environment switches the URL editors to the API's test URIs; any
                // other value, including the fallback, uses the production URIs.
                var ehHomologacao = ambienteSelecionado == EnumTipoAmbienteProcessoApi.Teste;

                lbDdaChaveAutenticacao1Api.Text = apiSelecionada.LabelChaveAutenticacao1;
                // One flag drives the label's and editor's visibility and the editor's Enabled
                // state together, so a hidden key can never be left editable.
                lbDdaChaveAutenticacao1Api.Visible = edDdaChaveAutenticacao1Api.Visible =
                    edDdaChaveAutenticacao1Api.Enabled = apiSelecionada.HabilitaChaveAutenticacao1;
                // Keys the API marks as secrets are masked with the system password character.
                edDdaChaveAutenticacao1Api.Properties.UseSystemPasswordChar = apiSelecionada.ChaveAutenticacao1EhSenha;

                lbDdaChaveAutenticacao2Api.Text = apiSelecionada.LabelChaveAutenticacao2;
                lbDdaChaveAutenticacao2Api.Visible = edDdaChaveAutenticacao2Api.Visible =
                    edDdaChaveAutenticacao2Api.Enabled = apiSelecionada.HabilitaChaveAutenticacao2;
                edDdaChaveAutenticacao2Api.Properties.UseSystemPasswordChar = apiSelecionada.ChaveAutenticacao2EhSenha;

                lbDdaChaveAutenticacao3Api.Text = apiSelecionada.LabelChaveAutenticacao3;
                lbDdaChaveAutenticacao3Api.Visible = edDdaChaveAutenticacao3Api.Visible =
                    edDdaChaveAutenticacao3Api.Enabled = apiSelecionada.HabilitaChaveAutenticacao3;
                edDdaChaveAutenticacao3Api.Properties.UseSystemPasswordChar = apiSelecionada.ChaveAutenticacao3EhSenha;

                // The URL editors get a value even when hidden, so the value follows the
                // environment whether or not the user can see it.
                lbDdaUrlProcessoApi.Visible = edDdaUrlProcessoApi.Visible = apiSelecionada.ExibirUriRegistro;
                edDdaUrlProcessoApi.EditValue = ehHomologacao ? apiSelecionada.UriRegistroTeste : apiSelecionada.UriRegistro;
                lbDdaUrlProcessoApi.Text = apiSelecionada.LabelUriRegistro;

                lbDdaUrlTokenApi.Visible = edDdaUrlTokenApi.Visible = apiSelecionada.ExibirUriToken;
                edDdaUrlTokenApi.EditValue = ehHomologacao ? apiSelecionada.UriTokenTeste : apiSelecionada.UriToken;
                lbDdaTokenApi.Text = apiSelecionada.LabelToken;

                lbDdaTokenApi.Visible = edDdaTokenApi.Visible = apiSelecionada.ExibirToken;

                lbDdaValidadeTokenApi.Visible = edDdaValidadeTokenApi.Visible = apiSelecionada.ExibirGravarValidadeToken;

                // The test and parameter buttons and the last-record fields show for any selected
                // API. Only credentialing depends on an API flag.
                cmdTesteComunicacaoDdaAPI.Visible = true;
                // These show for any selected API; credentialing alone is gated by the API's
                // HabilitaCredenciamento flag.
                cmdParametroDdaApi.Visible = true;
                cmdCredenciamentoDdaApi.Visible = apiSelecionada.HabilitaCredenciamento;

                lbDdaNrUltimoRegistroApi.Visible = edDdaNrUltimoRegistroApi.Visible = true;

                if (apiSelecionada.HabilitaCertificado)
                {
                    // The certificate list is refilled only when the API uses certificates, so the
                    // stored selection is re-applied against current branch data.
                    PreencherComboCertificadoDdaDaEmpresa();
                }

                lbDdaCertificadoApi.Text = apiSelecionada.LabelCertificado;
                lbDdaCertificadoApi.Visible = cbDdaCertificadoApi.Visible = apiSelecionada.HabilitaCertificado;
            }
        }

        /// <summary>
        /// Rebuilds the DDA certificate combo from scratch: the "Nao informada" entry with key 0,
        /// then one entry per certificate of the contract's branch, then re-selects the contract's
        /// stored DdaCertificadoApi.
        /// </summary>
        private void PreencherComboCertificadoDdaDaEmpresa()
        {
            // Both the editor items and the ValidValues list are cleared so repeated calls do not
            // duplicate entries.
            this.cbDdaCertificadoApi.Properties.Items.Clear();
            this.cbDdaCertificadoApi.ValidValues.Clear();

            // Key 0 stands for no certificate and is always the first option, even when the branch
            // has none.
            this.cbDdaCertificadoApi.ValidValues.Add(0, "Nao informada");

            var certificados = this._servicoCertificado.ObterTodosPor(this._contratoBancarioDePagamento.CodigoDaFilial);

            if (certificados.Any())
            {
                foreach (Certificado certificado in certificados)
                {
                    // The label shows the expiry date as dd/MM/yyyy followed by the description
                    // passed through MaxLength(80), so long descriptions do not widen the combo.
                    var descricaoCert = $"Data Expiracao:{certificado.DataDeExpiracao:dd/MM/yyyy} - {certificado.Descricao.MaxLength(80)}";
                    this.cbDdaCertificadoApi.ValidValues.Add(certificado.Codigo, descricaoCert);
                }
            }

            this.cbDdaCertificadoApi.Select(this._contratoBancarioDePagamento?.DdaCertificadoApi);
        }

        /// <summary>
        /// Fills the environment combo every time, but fills the DDA version combo, restores the
        /// stored selections and loads the chosen API only when the contract has a bank code.
        /// </summary>
        private void PreencherComboVersaoApiDdaSeNecessario()
        {
            // Simulation environments are excluded, so only real environments can be chosen here.
            var tiposAmbiente = _todosOsEnumeradores.ObterTiposDeAmbienteApiSemSimulacao();
            cbDdaTipoAmbienteApi.ValidValues.Clear();
            cbDdaTipoAmbienteApi.Properties.Items.Clear();

            foreach (BaseParaEnumerador<EnumTipoAmbienteProcessoApi> tipoAmbiente in tiposAmbiente)
            {
                cbDdaTipoAmbienteApi.ValidValues.Add(tipoAmbiente.ID.To<int>(), tipoAmbiente.Description);
            }

            // Without a bank code no API list can be looked up, so the version combo keeps
            // whatever it held before.
            if (string.IsNullOrEmpty(this._contratoBancarioDePagamento.CodigoDoBanco))
                return;

            cbDdaVersaoApi.ValidValues.Clear();
            cbDdaVersaoApi.Properties.Items.Clear();

            // String key "0" marks no version; the same sentinel is used when the contract has
            // none stored.
            cbDdaVersaoApi.ValidValues.Add("0", "Nao informada");

            var apisOnline = this._servicoApiDeDdaOnline.ObterTodosPor(this._contratoBancarioDePagamento.CodigoDoBanco);
            if (apisOnline.Any())
            {
                foreach (IDdaOnlineApi apiOnlineDDA in apisOnline)
                {
                    cbDdaVersaoApi.ValidValues.Add(apiOnlineDDA.CodigoApi, apiOnlineDDA.DescricaoApi);
                }
            }

            // A stored version is trimmed before use, and a null or blank value becomes "0"; for
            // example " 2 " selects "2" and "   " selects "0".
            var versaoApi = !string.IsNullOrEmpty(this._contratoBancarioDePagamento.DdaVersaoApi?.Trim())
                ? this._contratoBancarioDePagamento.DdaVersaoApi?.Trim() : "0";

            // Selections are applied after both combos are filled so the stored keys can be
            // matched.
            cbDdaVersaoApi.Select(versaoApi);
            cbDdaTipoAmbienteApi.Select(this._contratoBancarioDePagamento.DdaTipoAmbienteApi);
            CarregarApiDdaSelecionada(versaoApi);
        }

        /// <summary>
        /// One flag toggles the version combo, environment combo, their labels and the parameter
        /// group box together.
        /// </summary>
        private void ExibirEsconderGrupoDeParametroDdaApi(bool exibir)
        {
            this.cbDdaVersaoApi.Visible = this.lbDdaVersaoApi.Visible = exibir;
            this.cbDdaTipoAmbienteApi.Visible = this.lbDdaTipoAmbienteApi.Visible = exibir;
            this.gbDdaParamApi.Visible = exibir;
        }

        /// <summary>
        /// Fired when the DDA online checkbox changes state; the combos are refilled whether the
        /// box was checked or unchecked.
        /// </summary>
        private void chkDdaOnlineApi_CheckStateChanged(object sender, EventArgs e)
        {
            try
            {
                // Ignores senders that are not the framework checkbox type, since cb.Checked is
                // needed below.
                if (!(sender is Nampula.UI.CheckBox cb))
                    return;

                ExibirEsconderGrupoDeParametroDdaApi(cb.Checked);
                PreencherComboVersaoApiDdaSeNecessario();
                PreencherComboCertificadoDdaDaEmpresa();
            }
            catch (Exception ex)
            {
                this.ShowMessageError(ex, false);
            }
        }

        /// <summary>
        /// Opens the log only when a contract is loaded; a null contract does nothing.
        /// </summary>
        private void cmdLog_Click(object sender, EventArgs e)
        {
            try
            {
                if (this._contratoBancarioDePagamento == null)
                {
                    return;
                }

                this.VisualizarLog(this._contratoBancarioDePagamento);
            }
            catch (Exception exception)
            {
                this.ShowMessageError(exception, false);
            }
        }

        /// <summary>
        /// The filter ties the log to this contract by company database, class name and contract
        /// code; Origem is the caption text built from code and description.
        /// </summary>
        private void VisualizarLog(ContratoBancarioDePagamento contrato)
        {
            FiltroLogCadastro filtroLogCadastro = new FiltroLogCadastro
            {
                Ambiente = this._empresaLogada.CompanyDb,
                Classe = nameof(ContratoBancarioDePagamento),
                Objeto = contrato.Codigo.ToString(),
                Origem = $"Contrato de Pagamento: {contrato.Codigo} - {contrato.Descricao}"
            };

            FormLogCadastroList form = new FormLogCadastroList(this._servicoLogCadastro, filtroLogCadastro);
            // Shown modally with this form as owner, so the contract form is blocked until the log
            // window closes.
            form.ShowDialog(this);
        }

        /// <summary>
        /// When no item is selected the code falls back to "0", which CarregarApiSelecionada treats
        /// as no API.
        /// </summary>
        private void CbVersaoApi_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (sender is Nampula.UI.ComboBox cb)
                {
                    string codigoApi = cb.Selected?.Value?.ToString() ?? "0";
                    CarregarApiSelecionada(codigoApi);
                }
            }
            catch (Exception ex)
            {
                this.ShowMessageError(ex, false);
            }
        }

        /// <summary>
        /// An environment change reloads the API currently chosen in the version combo so its URLs
        /// switch between test and production.
        /// </summary>
        private void CbTipoAmbienteApi_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (sender is Nampula.UI.ComboBox)
                {
                    // This can be null when no version is selected; CarregarApiSelecionada handles
                    // null as no API.
                    string codigoApi = this.cbVersaoApi.Selected?.Value?.ToString();
                    CarregarApiSelecionada(codigoApi);
                }
            }
            catch (Exception ex)
            {
                this.ShowMessageError(ex, false);
            }
        }

        /// <summary>
        /// "0" (decimal zero in invariant culture) and null both mean no API: the URL editors are
        /// blanked before the panel is hidden; any other code is resolved through the payment API
        /// service.
        /// </summary>
        private void CarregarApiSelecionada(string codigo)
        {
            if (codigo == null || codigo == decimal.Zero.ToString(System.Globalization.CultureInfo.InvariantCulture))
            {
                this.edUrlTokenApi.EditValue = string.Empty;
                this.edUrlProcessoApi.EditValue = string.Empty;
                ExibirEsconderParametrosApi(null);
            }
            else
            {
                var api = this._servicoApiDePagamentoOnline.ObterPor(codigo);
                ExibirEsconderParametrosApi(api);
            }
        }

        /// <summary>
        /// Same flow as the DDA version, applied to the payment API panel, plus the webhook
        /// controls.
        /// </summary>
        private void ExibirEsconderParametrosApi(IPagamentoOnlineApi apiSelecionada)
        {
            if (apiSelecionada == null)
            {
                // Chained assignment hides every payment API control, including the webhook
                // checkbox and its version combo.
                this.lbChaveAutenticacao1Api.Visible = this.edChaveAutenticacao1Api.Visible = this.lbChaveAutenticacao2Api.Visible =
                    this.edChaveAutenticacao2Api.Visible = this.lbUrlToken.Visible = this.edUrlTokenApi.Visible = this.lbUrlProcessoApi.Visible =
                    this.edUrlProcessoApi.Visible = this.lbToken.Visible = this.edTokenApi.Visible =
                        this.lbValidadeToken.Visible = this.edValidadeTokenApi.Visible =
                            this.lbCertificado.Visible = this.cbCertificadoApi.Visible =
                                this.cmdTesteComunicacaoAPI.Visible = this.cmdParametroApi.Visible = this.chkHabilitarWebHook.Visible =
                                    this.lbVersaoWebHook.Visible = this.cbVersaoWebHook.Visible = this.cmdCredenciamentoApi.Visible = false;
            }
            else
            {
                // Same fallback as the DDA panel: no selection becomes 0 before the enum cast.
                var ambienteSelecionado = (EnumTipoAmbienteProcessoApi)(cbTipoAmbienteApi.Selected?.Value ?? 0).To<int>();
                var ehHomologacao = ambienteSelecionado == EnumTipoAmbienteProcessoApi.Teste;

                this.lbChaveAutenticacao1Api.Text = apiSelecionada.LabelChaveAutenticacao1;
                (this.edChaveAutenticacao1Api.Visible, this.lbChaveAutenticacao1Api.Visible, this.edChaveAutenticacao1Api.Enabled) = (
                    apiSelecionada.HabilitaChaveAutenticacao1, apiSelecionada.HabilitaChaveAutenticacao1, apiSelecionada.HabilitaChaveAutenticacao1);
                // Tuple assignment above set visibility and Enabled from the same flag; masking
                // follows the API's secret flag.
                this.edChaveAutenticacao1Api.Properties.UseSystemPasswordChar = apiSelecionada.ChaveAutenticacao1EhSenha;

                this.lbChaveAutenticacao2Api.Text = apiSelecionada.LabelChaveAutenticacao2;
                (this.edChaveAutenticacao2Api.Visible, this.lbChaveAutenticacao2Api.Visible, this.edChaveAutenticacao2Api.Enabled) = (
                    apiSelecionada.HabilitaChaveAutenticacao2, apiSelecionada.HabilitaChaveAutenticacao2, apiSelecionada.HabilitaChaveAutenticacao2);
                this.edChaveAutenticacao2Api.Properties.UseSystemPasswordChar = apiSelecionada.ChaveAutenticacao2EhSenha;

                this.lbChaveAutenticacao3Api.Text = apiSelecionada.LabelChaveAutenticacao3;
                (this.edChaveAutenticacao3Api.Visible, this.lbChaveAutenticacao3Api.Visible, this.edChaveAutenticacao3Api.Enabled) = (
                    apiSelecionada.HabilitaChaveAutenticacao3, apiSelecionada.HabilitaChaveAutenticacao3, apiSelecionada.HabilitaChaveAutenticacao3);
                this.edChaveAutenticacao3Api.Properties.UseSystemPasswordChar = apiSelecionada.ChaveAutenticacao3EhSenha;

                this.lbUrlProcessoApi.Visible = this.edUrlProcessoApi.Visible = apiSelecionada.ExibirUriRegistro;
                // Test URIs are used only for the Teste environment.
                this.edUrlProcessoApi.EditValue = ehHomologacao ? apiSelecionada.UriRegistroTeste : apiSelecionada.UriRegistro;
                this.lbUrlProcessoApi.Text = apiSelecionada.LabelUriRegistro;

                this.lbUrlToken.Visible = this.edUrlTokenApi.Visible = apiSelecionada.ExibirUriToken;
                this.edUrlTokenApi.EditValue = ehHomologacao ? apiSelecionada.UriTokenTeste : apiSelecionada.UriToken;
                this.lbToken.Text = apiSelecionada.LabelToken;

                this.lbToken.Visible = this.edTokenApi.Visible = apiSelecionada.ExibirToken;

                this.lbValidadeToken.Visible = this.edValidadeTokenApi.Visible = apiSelecionada.ExibirGravarValidadeToken;

                this.cmdTesteComunicacaoAPI.Visible = true;
                this.cmdParametroApi.Visible = true;
                // The webhook checkbox is shown for every API, while its version combo depends on
                // the checkbox state.
                this.chkHabilitarWebHook.Visible = true;
                this.cmdCredenciamentoApi.Visible = apiSelecionada.HabilitaCredenciamento;

                // Re-syncs the webhook version combo with the current checkbox state, since the
                // null branch may have hidden it.
                this.ExibirEsconderComboVersaoWebHook(this.chkHabilitarWebHook.Checked);

                if (apiSelecionada.HabilitaCertificado)
                {
                    PreencherComboCertificadoDaEmpresa();
                }

                this.lbCertificado.Text = apiSelecionada.LabelCertificado;
                this.lbCertificado.Visible = this.cbCertificadoApi.Visible = apiSelecionada.HabilitaCertificado;
            }
        }

        /// <summary>
        /// Same rebuild as the DDA certificate combo, but it fills cbCertificadoApi and re-selects
        /// the contract's CertificadoApi.
        /// </summary>
        private void PreencherComboCertificadoDaEmpresa()
        {
            this.cbCertificadoApi.Properties.Items.Clear();
            this.cbCertificadoApi.ValidValues.Clear();

            // Key 0 is the no-certificate option and stays first.
            this.cbCertificadoApi.ValidValues.Add(0, "Nao informada");

            var certificados = this._servicoCertificado.ObterTodosPor(this._contratoBancarioDePagamento.CodigoDaFilial);

            if (certificados.Any())
            {
                foreach (Certificado certificado in certificados)
                {
                    var descricaoCert = $"Data Expiracao:{certificado.DataDeExpiracao:dd/MM/yyyy} - {certificado.Descricao.MaxLength(80)}";
                    this.cbCertificadoApi.ValidValues.Add(certificado.Codigo, descricaoCert);
                }
            }

            // Re-selection happens after the list is rebuilt so the stored certificate code can
            // match an entry.
            this.cbCertificadoApi.Select(this._contratoBancarioDePagamento?.CertificadoApi);
        }
    }
}
