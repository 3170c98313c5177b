/*
 * Handles UI events for the bank statement processing form. These open the statement configuration
 * form focused on the current configuration, show or hide the update button when the tab changes,
 * and open the processing history of the focused grid row. Every handler catches exceptions and
 * reports them through ShowMessageError, so failures never leave the event. Button visibility
 * reads FormMode and the selected configuration's flags, so that configuration must already be set
 * when tabs switch.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ConciliacaoBancaria;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.ConciliacaoBancaria.ExtratosOnline;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento.Filtros;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.IntegracaosVanOnline.Vans;
using MeldeVel.Dominio.LogsCadastro;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using MeldeVel.UI.ConciliacaoBancaria.Configuracoes;
using Nampula.UI;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.CodigosTransacao;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Sbo.Projetos;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;

namespace MeldeVel.UI.ConciliacaoBancaria.Processamentos
{
	public partial class ExtratoBancarioProcessamentoForm : Nampula.UI.Form
	{
		private void ExtratoConfiguracaoLinkedButton_Click(object sender, EventArgs e)
		{
			try
			{
				var form = new ExtratoConfiguracaoForm(_servicoApiDeExtratoBancarioOnline, _servicoLogCadastro, _servicoDeExtratoConfiguracao, _servicoDeExtratoBancario, _servicoDeSboCentroDeCusto, _empresaLogada, _todosOsSboItensDeFormulario, _servicoCertificado, _permissao, _servicoVanOnlineApi, _todosOsEnumeradores, _listaDeSelecaoSboContaContabil, _listaDeSelecaSboProjeto, _listaDeSelecaSboCodigoTransacao, _listaDeSelecaSboCentroDeCusto, _listaDeSelecaContaBancariaDaEmpresa, _todasAsFiliais, _listaDeSelecaoFilial, _todasContasBancariasDaEmpresa);

				// The configuration is passed to FocarNoBancoSelecionado before Show, so the new
				// form opens with that bank already focused.
				var extratoConfiguracao = ObterExtratoConfiguracaoSelecionado();
				form.FocarNoBancoSelecionado(extratoConfiguracao);
				form.Show();
				form.BringToFront();
			}
			catch (Exception ex)
			{
				ShowMessageError(ex);
			}
		}

		private void tbcRetornoBancario_Selected(object sender, TabPageEventArgs e)
		{
			try
			{
				var ePageIndex = e.PageIndex;
				MostarEsconderAtualizar(ePageIndex);
			}
			catch (Exception ex)
			{
				ShowMessageError(ex);
			}
		}

		/// <summary>
		/// Tab 1 shows the button in edit mode when the configuration allows changes or project and
		/// dimension edits. Tab 0 shows it in edit mode only with
		/// PermitirAlterarOperacaoNoProcessamento. Any other tab hides it. For example, tab 1 in
		/// edit mode with only AlterProjetoEDimensoesProcessamento true shows the button. A null
		/// selected configuration throws here.
		/// </summary>
		private void MostarEsconderAtualizar(int ePageIndex)
		{
			switch (ePageIndex)
			{
				case 1:
					cmdAtualizar.Visible = ePageIndex is 1 or 0 &&
										   FormMode == Nampula.UI.BoFormMode.fm_EDIT_MODE &&
										   (_extratoConfiguracaoSelecionado.PermitirAlteracaoNoProcessamento ||
										    _extratoConfiguracaoSelecionado.AlterProjetoEDimensoesProcessamento);
					break;
				case 0:
					cmdAtualizar.Visible = ePageIndex == 0 &&
										   FormMode == Nampula.UI.BoFormMode.fm_EDIT_MODE &&
										   _extratoConfiguracaoSelecionado.PermitirAlterarOperacaoNoProcessamento;
					break;
				default:
					cmdAtualizar.Visible = false;
					break;
			}
			
		}

		private void AoClicarSetaBancoCodigo(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
		{
			try
			{
				// The button editor's parent is taken as the hosting GridControl. If it is not
				// one, gridView is null, the next line throws, and the catch reports it.
				var gridControl = (sender as ButtonEdit)?.Parent as GridControl;
				var gridView = gridControl?.MainView as GridView;

				var rowFocado = gridView.FocusedRowHandle;
				var row = gridView.GetRow(rowFocado) as ExtratoProcessamento;

				// The row is null when the focused handle is not an ExtratoProcessamento data row,
				// and then no history form opens.
				if (row != null)
				{
					var idExtrato = row.Id;
					// The filter limits the history form to entries of this statement's Id.
					var filtro = new FiltraExtratoProcessamentoHistorico
					{
						ExtratoId = idExtrato
					};

					var form = new ExtratoProcessamentoHistoricoForm(_todosOsProcessamentoExtratoHistorico);
					form.ExibirTodosOsExtratosProcessamentoHistorico(filtro);
					form.Show();
				}
			}
			catch (Exception ex)
			{
				ShowMessageError(ex);
			}
		}

		protected override void Dispose(bool disposing)
		{
			// Designer components are released only on explicit disposal, not from a finalizer.
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}
	}
}
