/*
 * Copies codes picked in selection lists (cost centres, transaction codes, ledger accounts,
 * company bank accounts) into the focused row of the categories or accounts grid, then refreshes
 * that grid. Cell edits mark the current configuration as edited and call AtualizarModoParaUpdate.
 * Focus changes first write the form fields back to the row being left, then load the newly
 * focused row into the form. The API section shows, hides and fills its controls from the
 * online-API checkbox, the selected API version and the environment type, loading the API
 * definition through _servicoApiDeExtratoBancarioOnline. Each event handler catches exceptions and
 * reports them through ShowMessageError instead of letting them escape.
 */
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using FastReport;
using FluentValidation;
using MeldeVel.Dominio;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;
using MeldeVel.Dominio.Sbo.CodigosTransacao;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.Framework;
using Nampula.UI;
using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;

namespace MeldeVel.UI.ConciliacaoBancaria.Configuracoes
{
	public partial class ExtratoConfiguracaoForm : Form
	{
		/// <summary>
		/// Writes the chosen cost centre's Codigo into Dimensao3 of the focused category row. It
		/// does nothing when the list returned no selection or no category row is focused.
		/// RefreshData redraws the grid so the new code shows at once.
		/// </summary>
		private void AposSelecionarCCustoCategoriaDimensao3(object arg1,
			ListaDeSelecaoEventArg<SboCentroDeCusto> centroDeCustoArg)
		{
			try
			{
				if (centroDeCustoArg.ObjetoSelecionado == null) return;

				var extratoConfiguracaoCategoria = viewDeCategorias.GetFocusedRow() as ExtratoConfiguracaoCategoria;

				if (extratoConfiguracaoCategoria == null) return;

				extratoConfiguracaoCategoria.Dimensao3 = centroDeCustoArg.ObjetoSelecionado.Codigo;

				viewDeCategorias.RefreshData();
			}
			catch (Exception e)
			{
				ShowMessageError(e, false);
			}
		}

		/// <summary>
		/// Same flow as the Dimensao3 handler, but it fills Dimensao2 of the focused category row.
		/// </summary>
		private void AposSelecionarCCustoCategoriaDimensao2(object arg1,
			ListaDeSelecaoEventArg<SboCentroDeCusto> centroDeCustoArg)
		{
			try
			{
				if (centroDeCustoArg.ObjetoSelecionado == null) return;

				var extratoConfiguracaoCategoria = viewDeCategorias.GetFocusedRow() as ExtratoConfiguracaoCategoria;

				if (extratoConfiguracaoCategoria == null) return;

				extratoConfiguracaoCategoria.Dimensao2 = centroDeCustoArg.ObjetoSelecionado.Codigo;

				viewDeCategorias.RefreshData();
			}
			catch (Exception e)
			{
				ShowMessageError(e, false);
			}
		}

		/// <summary>
		/// Same flow as the Dimensao3 handler, but it fills Dimensao1 of the focused category row.
		/// </summary>
		private void AposSelecionarCCustoCategoriaDimensao1(object arg1,
			ListaDeSelecaoEventArg<SboCentroDeCusto> centroDeCustoArg)
		{
			try
			{
				if (centroDeCustoArg.ObjetoSelecionado == null) return;

				var extratoConfiguracaoCategoria = viewDeCategorias.GetFocusedRow() as ExtratoConfiguracaoCategoria;

				if (extratoConfiguracaoCategoria == null) return;

				extratoConfiguracaoCategoria.Dimensao1 = centroDeCustoArg.ObjetoSelecionado.Codigo;

				viewDeCategorias.RefreshData();
			}
			catch (Exception e)
			{
				ShowMessageError(e, false);
			}
		}

		/// <summary>
		/// Stores the selected transaction code's Codigo in CodigoTransacao of the focused category
		/// row. The argument is named like the cost-centre handlers, but it carries a
		/// CodigoTransacao.
		/// </summary>
		private void AposSelecionarCategoriaCodigoTransacao(object arg1,
			ListaDeSelecaoEventArg<CodigoTransacao> centroDeCustoArg)
		{
			try
			{
				if (centroDeCustoArg.ObjetoSelecionado == null) return;

				var extratoConfiguracaoCategoria = viewDeCategorias.GetFocusedRow() as ExtratoConfiguracaoCategoria;

				if (extratoConfiguracaoCategoria == null) return;

				extratoConfiguracaoCategoria.CodigoTransacao = centroDeCustoArg.ObjetoSelecionado.Codigo;

				viewDeCategorias.RefreshData();
			}
			catch (Exception e)
			{
				ShowMessageError(e, false);
			}
		}

		/// <summary>
		/// Unlike the category handlers, this one does not give up when no account row is focused.
		/// It creates a new ExtratoConfiguracaoCategoriaConta, appends it to the grid's list and
		/// then sets its Dimensao1.
		/// </summary>
		private void AposSelecionarCCustoContaBancariaDimensao1(object arg1,
			ListaDeSelecaoEventArg<SboCentroDeCusto> centroDeCustoArg)
		{
			try
			{
				if (centroDeCustoArg.ObjetoSelecionado == null) return;
				// The handle is saved here so the same row can be focused again after the refresh
				// calls below.
				var index = viewDeContas.FocusedRowHandle;
				// This is a direct cast. A focused row of another type throws
				// InvalidCastException, which the catch block reports. With no focused row the
				// result is null.
				var extratoConfiguracaoCategoriaConta =
					(ExtratoConfiguracaoCategoriaConta) viewDeContas.GetFocusedRow();

				if (extratoConfiguracaoCategoriaConta == null)
				{
					extratoConfiguracaoCategoriaConta = new ();
					// Adding to the BindingList that backs the grid makes the new row appear. Its
					// position becomes the handle to refocus; for example, with three rows already
					// present the new one is at 3.
					var data = (BindingList<ExtratoConfiguracaoCategoriaConta>) viewDeContas.DataSource;
					data.Add(extratoConfiguracaoCategoriaConta);
					index = data.Count-1;
				}
				extratoConfiguracaoCategoriaConta.Dimensao1 = centroDeCustoArg.ObjetoSelecionado.Codigo;

				viewDeContas.RefreshData();
				viewDeContas.RefreshEditor(true);
				viewDeContas.FocusedRowHandle = index;
				// Registers the change the same way a cell edit does, so a selection made through
				// the list also counts as a modification.
				AtualizarModoParaUpdate();
			}
			catch (Exception e)
			{
				ShowMessageError(e, false);
			}
		}

		/// <summary>
		/// Same create-or-reuse flow as the Dimensao1 account handler, but it copies the bank
		/// account's agency number and account number into the row.
		/// </summary>
		private void AposSelecionarContaBancariaDaEmpresa(object arg1,
			ListaDeSelecaoEventArg<ContaBancariaDaEmpresa> contaBancariaArg)
		{
			try
			{
				if (contaBancariaArg.ObjetoSelecionado == null) return;
				var index = viewDeContas.FocusedRowHandle;
				var extratoConfiguracaoCategoriaConta =
					(ExtratoConfiguracaoCategoriaConta) viewDeContas.GetFocusedRow();

				if (extratoConfiguracaoCategoriaConta == null)
				{
					extratoConfiguracaoCategoriaConta = new ();
					var data = (BindingList<ExtratoConfiguracaoCategoriaConta>) viewDeContas.DataSource;
					data.Add(extratoConfiguracaoCategoriaConta);
					index = data.Count-1;
				}
				
				extratoConfiguracaoCategoriaConta.Agencia = contaBancariaArg.ObjetoSelecionado.NumeroDaAgencia;
				extratoConfiguracaoCategoriaConta.ContaBancaria = contaBancariaArg.ObjetoSelecionado.NumeroDaConta;

				viewDeContas.RefreshData();
				viewDeContas.RefreshEditor(true);
				viewDeContas.FocusedRowHandle = index;
				AtualizarModoParaUpdate();
			}
			catch (Exception e)
			{
				ShowMessageError(e, false);
			}
		}

		/// <summary>
		/// Any edit in the categories grid flags the whole current configuration as edited, not
		/// only the category row.
		/// </summary>
		private void ViewDeCategorias_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
		{
			try
			{
				_configuracaoDeExtratoCorrente.FoiEditado = true;
				AtualizarModoParaUpdate();
			}
			catch (Exception exception)
			{
				ShowMessageError(exception, false);
			}
		}

		/// <summary>
		/// Same behaviour for the accounts grid: an edit flags the current configuration and
		/// switches the form to update mode.
		/// </summary>
		private void ViewDeContas_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
		{
			try
			{
				_configuracaoDeExtratoCorrente.FoiEditado = true;
				AtualizarModoParaUpdate();
			}
			catch (Exception exception)
			{
				ShowMessageError(exception, false);
			}
		}

		private void ViewDeCategoria_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
		{
			try
			{
				// The form fields are written back to the previously focused category before
				// _configuracaoCategoriaDeExtratoCorrente is replaced. If the order were reversed,
				// pending edits would land on the newly focused row.
				if (viewDeCategorias.IsValidRowHandle(e.PrevFocusedRowHandle))
				{
					PreencherPropriedadesCategoria(_configuracaoCategoriaDeExtratoCorrente);
				}
                 
				// An invalid new handle, such as when the grid is emptied, leaves the current
				// category and the form unchanged.
				if (!viewDeCategorias.IsValidRowHandle(e.FocusedRowHandle))
				{
					return;
				}
                 
				_configuracaoCategoriaDeExtratoCorrente = viewDeCategorias.GetRow(e.FocusedRowHandle) as ExtratoConfiguracaoCategoria;
                PreencherTelaCategorias(e.FocusedRowHandle);
			}
			catch (Exception exception)
			{
				ShowMessageError(exception, false);
			}
		}

		/// <summary>
		/// Fills both the ledger account code and its display name on the focused category row, so
		/// the grid can show the description without a further lookup.
		/// </summary>
		private void AposSelecionarContaContabil(object sender, ListaDeSelecaoEventArg<ContaContabilDoSap> sboContaContabilArg)
		{
			try
			{
				if (sboContaContabilArg.ObjetoSelecionado == null) return;

				var extratoConfiguracaoCategoria = viewDeCategorias.GetFocusedRow() as ExtratoConfiguracaoCategoria;
				if (extratoConfiguracaoCategoria == null) return;
				extratoConfiguracaoCategoria.ContaContabil = sboContaContabilArg.ObjetoSelecionado.Codigo;
				extratoConfiguracaoCategoria.ContaContabilDescricao = sboContaContabilArg.ObjetoSelecionado.Nome;
				viewDeCategorias.RefreshData();
			}
			catch (Exception e)
			{
				ShowMessageError(e, false);
			}
		}

        /// <summary>
        /// With no bank given, it uses every layout from ObterLayouties. Otherwise it turns the
        /// bank's layouts into a dictionary keyed by CodigoDoLayout. A duplicate layout code makes
        /// ToDictionary throw ArgumentException.
        /// </summary>
        private void DefineEscolhasParaLayouts(string banco = null)
        {
            var layouts = banco == null 
                    ? _servicoDeExtratoBancario.ObterLayouties() 
                    : _servicoDeExtratoBancario.ObterLayoutsDoBanco(banco)
                                                .ToDictionary(x => x.CodigoDoLayout,x => x.DescricaoDoLayout);

            cbLayout.ValidValues.Clear();

            // A single-space key with the label "Nao informado" is always added first, so the
            // combo offers an empty choice before the real layouts.
            cbLayout.ValidValues.Add(" ", "Nao informado");

            cbLayout.Text = "";
            
            foreach (var layout in layouts)
            {
                cbLayout.ValidValues.Add(layout.Key, layout.Value);
            }
            // Reselects the saved layout by its value once the options exist. Selecting before the
            // loop would find no match.
            if (_configuracaoDeExtratoCorrente?.Layout != null)
            {
                cbLayout.Select(_configuracaoDeExtratoCorrente.Layout, BoSearchKey.psk_ByValue);    
            }
        }

        /// <summary>
        /// Fills the bank combo with banks that have layouts. Each option's value is the bank code,
        /// and its text is the code followed by " - " and the name.
        /// </summary>
        private void DefineEscolhasParaBancos()
        {
            cbBancos.PreencherComboCom(_servicoDeExtratoBancario.ObterBancosComLayouties(),
                                       s => s.Codigo,
                                       s => s.Codigo + " - " + s.Nome);
        }

		private void cancelButton_Click(object sender, EventArgs e)
		{
			try
			{
				Close();
			}
			catch (Exception exception)
			{
				ShowMessageError(exception, false);
			}
		}

		private void ViewDeConfiguracao_FocusedRowChanged(object sender, DevExpress.XtraGrid.Views.Base.FocusedRowChangedEventArgs e)
		{
			try
			{
				// Raised while the form reloads for a new configuration. The finally block clears
				// it again even when loading throws.
				_extratoConfiguracaoOnFocus = true;
				if (viewDeConfiguracao.IsValidRowHandle(e.PrevFocusedRowHandle))
				{
					// Saves the form and API fields into the configuration being left before
					// _configuracaoDeExtratoCorrente points to the new one.
					PreencherPropriedades(_configuracaoDeExtratoCorrente);
					PreencherPropriedadesApi();
				}

				// If the focused row is not an ExtratoConfiguracao, for example when nothing is
				// focused, the previous configuration stays current.
				_configuracaoDeExtratoCorrente = viewDeConfiguracao.GetFocusedRow() as ExtratoConfiguracao ?? _configuracaoDeExtratoCorrente;
				ExibirEsconderGrupoDeParametroApi(_configuracaoDeExtratoCorrente?.ExtratoOnlineApi ?? false);
				MostrarEsconderIntegracaoVanApi(_configuracaoDeExtratoCorrente?.IntegracaoVanApi ?? false);

				// A blank VersaoApi becomes "0", which CarregarApiSelecionada treats as no API.
				// Otherwise the trimmed version code is used.
				var codigo = string.IsNullOrWhiteSpace(_configuracaoDeExtratoCorrente?.VersaoApi)
								 ? "0"
								 : _configuracaoDeExtratoCorrente.VersaoApi.Trim();

				PreencherComboVersaoApiSeNecessario();
				CarregarApiSelecionada(codigo);

				ExibirConciliacaoAutomatica(_configuracaoDeExtratoCorrente?.ProcessarPeloServico ?? false);

                // Layout options are rebuilt for the new configuration's bank before PreencherTela
                // fills the form, so the saved layout can be selected.
                DefineEscolhasParaLayouts(_configuracaoDeExtratoCorrente?.BancoCodigo);
                
                PreencherTela(e.FocusedRowHandle);

                PreencherNomeArquivoRetornoVanSeNecessario(_configuracaoDeExtratoCorrente?.IntegracaoVanApi ?? false);
			}
			catch (Exception exception)
			{
				ShowMessageError(exception, false);
			}
			finally
			{
				_extratoConfiguracaoOnFocus = false;
			}
		}

		private void CarregarApiSelecionada(string codigo)
		{
			// decimal.Zero formatted with the invariant culture is "0". So both null and "0" clear
			// the two URL fields and hide the API parameters without calling the service.
			if (codigo == null || codigo == decimal.Zero.ToString(CultureInfo.InvariantCulture))
			{
				edUrlTokenApi.EditValue = string.Empty;
				edUrlProcessoApi.EditValue = string.Empty;
				ExibirEsconderParametrosApi(null);
				return;
			}

			// The definition returned for the version code is kept in _apiSelecionada, and the
			// parameter controls are then set up from it.
			_apiSelecionada = _servicoApiDeExtratoBancarioOnline.ObterPor(codigo);

			ExibirEsconderParametrosApi(_apiSelecionada);
		}

		private void chkExtratoOnlineApi_CheckStateChanged(object sender, EventArgs e)
		{
			try
			{
				var checkBox = sender as Nampula.UI.CheckBox;
				if (checkBox == null) return;

				// Toggling online API switches the API group on or off. It also refills the
				// version and certificate combos, so they are filled when the group becomes
				// visible.
				ExibirEsconderGrupoDeParametroApi(checkBox.Checked);
				PreencherComboVersaoApiSeNecessario();
				PreencherComboCertificadoDaEmpresa();
			}
			catch (Exception exception)
			{
				ShowMessageError(exception, false);
			}
		}

		private void CbVersaoApiOnSelectedValueChanged(object sender, EventArgs e)
		{
			try
			{
				var comboBox = sender as Nampula.UI.ComboBox;
				if (comboBox == null) return;
				// With nothing selected the code falls back to "0", which hides the API
				// parameters.
				var codigo = comboBox?.Selected?.Value?.ToString() ?? "0";
				CarregarApiSelecionada(codigo);
			}
			catch (Exception exception)
			{
				ShowMessageError(exception, false);
			}
		}

		/// <summary>
		/// The environment choice decides whether the test or production URLs are shown. So the API
		/// is reloaded, and the return-directory editor is enabled or disabled again.
		/// </summary>
		private void CbTipoAmbienteApi_EditValueChanged(object sender, EventArgs e)
		{
			try
			{
				if (sender is not Nampula.UI.ComboBox) return;

				var codigoVersaoApiSelecionada = cbVersaoApi.Selected?.Value?.ToString();
				CarregarApiSelecionada(codigoVersaoApiSelecionada);
				HabilitarDiretorioDeRetorno(chkExtratoOnlineApi.Checked);

				// The authentication keys and certificate are only re-shown when per-bank-account
				// authentication is enabled.
				if (chkHabilitarAutenticacaoApiPorContaBacaria.Checked)
				{
					MostraOuEsconderChavesDeAutenticacaoApiECertificado(chkHabilitarAutenticacaoApiPorContaBacaria.Checked);
				}
			}
			catch (Exception exception)
			{
				ShowMessageError(exception, false);
			}
		}

		private void HabilitarDiretorioDeRetorno(bool ehExtratoOnlineApi)
		{
			// When nothing is selected, 0 is converted to int and cast to the enum.
			var tipoAmbiente = (EnumTipoAmbienteProcessoApi)(cbTipoAmbienteApi.Selected?.Value ?? 0).To<int>();
			// The return directory is editable when online API is off, or, with online API on,
			// only in a simulation environment. For example, online API on with the Teste
			// environment disables it, unless Teste counts as simulation in EhSimulacao.
			diretorioRetornoEdit.Enabled = !ehExtratoOnlineApi || tipoAmbiente.EhSimulacao();
		}

		private void ExibirEsconderGrupoDeParametroApi(bool exibir)
		{
			// A chained assignment gives every API control the same visibility in one statement.
			lbTipoAmbienteApi.Visible =
				cbTipoAmbienteApi.Visible =
					cbVersaoApi.Visible =
						lbVersaoApi.Visible =
							chkHabilitarAutenticacaoApiPorContaBacaria.Visible =
								cmdContasApi.Visible =
									gbParamApi.Visible = exibir;

			HabilitarDiretorioDeRetorno(exibir);
			// The file-based and VAN options are disabled whenever the API group is shown, so the
			// two ways of obtaining statements are not set at the same time.
			filtroParaArquivoEdit.Enabled = !exibir;
			chkIntegracaoVanApi.Enabled = !exibir;
			cbVanApiCodigo.Enabled = !exibir;
			chkBuscarArquivoRetornoPorNomeConfigurado.Enabled = !exibir;
			lblTemplateNomeArquivoRetornoVan.Enabled = !exibir;
		}

		private void ExibirEsconderParametrosApi(IExtratoBancarioOnlineApi apiSelecionada)
		{
			// All parameter controls are hidden when no API definition is loaded or the online-API
			// box is unchecked.
			if (apiSelecionada == null || !chkExtratoOnlineApi.Checked)
			{
				lbChaveAutenticacao1Api.Visible = edChaveAutenticacao1Api.Visible =
					lbChaveAutenticacao2Api.Visible = edChaveAutenticacao2Api.Visible =
						lbUrlToken.Visible = edUrlTokenApi.Visible =
							lbUrlProcessoApi.Visible = edUrlProcessoApi.Visible =
								lbToken.Visible = edTokenApi.Visible =
									lbValidadeToken.Visible = edValidadeTokenApi.Visible =
										lbCertificado.Visible = cbCertificadoApi.Visible =
											cmdTesteComunicacaoAPI.Visible =
												cmdCredenciarApi.Visible =
													cmdParametroApi.Visible = false;
			}
			else
			{
				var tipoAmbiente = (EnumTipoAmbienteProcessoApi)(cbTipoAmbienteApi.Selected?.Value ?? 0).To<int>();
				// Only the Teste environment selects the test URIs. Every other environment shows
				// the production UriRegistro and UriToken.
				var ambienteDeHomologacao = tipoAmbiente == EnumTipoAmbienteProcessoApi.Teste;

				lbChaveAutenticacao1Api.Text = apiSelecionada.LabelChaveAutenticacao1;
				edChaveAutenticacao1Api.Visible = edChaveAutenticacao1Api.Enabled = apiSelecionada.HabilitaChaveAutenticacao1;
				// Each label follows its editor's visibility. ChaveAutenticacao1EhSenha then
				// decides whether the typed value is masked.
				lbChaveAutenticacao1Api.Visible = edChaveAutenticacao1Api.Visible;
                edChaveAutenticacao1Api.Properties.UseSystemPasswordChar = apiSelecionada.ChaveAutenticacao1EhSenha;
                

				lbChaveAutenticacao2Api.Text = apiSelecionada.LabelChaveAutenticacao2;
				edChaveAutenticacao2Api.Visible = edChaveAutenticacao2Api.Enabled = apiSelecionada.HabilitaChaveAutenticacao2;
				lbChaveAutenticacao2Api.Visible = edChaveAutenticacao2Api.Visible;
                edChaveAutenticacao2Api.Properties.UseSystemPasswordChar = apiSelecionada.ChaveAutenticacao2EhSenha;

                lbChaveAutenticacao3Api.Text = apiSelecionada.LabelChaveAutenticacao3;
                edChaveAutenticacao3Api.Visible = edChaveAutenticacao3Api.Enabled = apiSelecionada.HabilitaChaveAutenticacao3;
                lbChaveAutenticacao3Api.Visible = edChaveAutenticacao3Api.Visible;
                edChaveAutenticacao3Api.Properties.UseSystemPasswordChar = apiSelecionada.ChaveAutenticacao3EhSenha;

                lbUrlProcessoApi.Visible = edUrlProcessoApi.Visible = apiSelecionada.ExibirUriRegistro;
				edUrlProcessoApi.EditValue = ambienteDeHomologacao ? apiSelecionada.UriRegistroTeste : apiSelecionada.UriRegistro;
				lbUrlProcessoApi.Text = apiSelecionada.LabelUriRegistro;

				lbUrlToken.Visible = edUrlTokenApi.Visible = apiSelecionada.ExibirUriToken;
				edUrlTokenApi.EditValue = ambienteDeHomologacao ? apiSelecionada.UriTokenTeste : apiSelecionada.UriToken;
				lbUrlToken.Text = apiSelecionada.LabelUriToken;


				lbToken.Text = apiSelecionada.LabelToken;
				lbToken.Visible = edTokenApi.Visible = apiSelecionada.ExibirToken;

				lbValidadeToken.Visible = edValidadeTokenApi.Visible = apiSelecionada.ExibirGravarValidadeToken;
                
                // The communication-test and parameter buttons show for any loaded API. The
                // accreditation button depends on HabilitaCredenciamento.
                cmdTesteComunicacaoAPI.Visible = true;
				cmdParametroApi.Visible = true;

				cmdCredenciarApi.Visible = apiSelecionada.HabilitaCredenciamento;
				
				// The certificate combo is refilled only for APIs that use a certificate. The
				// label and combo are then shown or hidden by the same flag.
				if(apiSelecionada.HabilitaCertificado)
					PreencherComboCertificadoDaEmpresa();
				lbCertificado.Text = apiSelecionada.LabelCertificado;

				lbCertificado.Visible = cbCertificadoApi.Visible = apiSelecionada.HabilitaCertificado;
			}
		}
	}
}
