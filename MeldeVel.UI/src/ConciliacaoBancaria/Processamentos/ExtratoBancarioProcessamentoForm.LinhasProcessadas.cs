/*
 * Drives the grids of processed and open bank statement lines on the processing form. It colours
 * each row by its status, and it locks or unlocks the counterpart columns as the focus moves. It
 * attaches selection lists to the project column and the five dimension columns, each dimension
 * list filtered to its own dimension. Each edited cell is recorded in the shared list
 * _extratoProcessamentoLinhaAlteradas, which keeps one entry per line Id. Every selection callback
 * writes to the focused row and refreshes the view, and most edits end in AtualizarModoParaUpdate.
 * A separate path opens the SAP screen for earlier external reconciliations, fills it from the
 * focused line and starts its search.
 */
using MeldeVel.Dominio.ConciliacaoBancaria.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.Projetos;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using MeldeVel.UI.Sbo;
using System;
using System.Collections.Generic;
using System.Data;
using Nampula.UI;
using System.Drawing;
using System.Linq;
using System.Security.Cryptography;
using System.Windows.Forms;
using BoEventTypes = SAPbouiCOM.BoEventTypes;
using DataTable = System.Data.DataTable;
using SAPUI = Nampula.UI;

namespace MeldeVel.UI.ConciliacaoBancaria.Processamentos
{
	public partial class ExtratoBancarioProcessamentoForm
	{
		/// <summary>
		/// Works only on the focused row. It returns silently when there is no view, the row handle
		/// is invalid, or the row is not an ExtratoProcessamentoLinha. It shows an error when the
		/// line's account has no SAP id.
		/// </summary>
		private void ExibirTelaDeAdministrarReconciliacoesExternasAnteriores(GridView gridViewBase)
		{
			if (gridViewBase == null)
				return;

			if (!gridViewBase.IsValidRowHandle(gridViewBase.FocusedRowHandle))
				return;

			var linhaFocada = gridViewBase.GetFocusedRow() as ExtratoProcessamentoLinha;
			if (linhaFocada == null)
				return;

			// A blank account code or a code with no match in the SAP account list both come back
			// as null, so one check covers both cases.
			var idCodigoContaContabilNoSistema = ObterIdDaContaNoSap(linhaFocada.ContaContabil);

			if (string.IsNullOrWhiteSpace(idCodigoContaContabilNoSistema))
			{
				ShowMessageError(new Exception(MensagemLinhaSemDadosParaReconciliacao));
				return;
			}

			// The menu must be activated first, because the form is looked up right after this by
			// type and count 1.
			var menuItem = Nampula.UI.Application.GetInstance().GetMenu(MenuSapAdministradorReconciliacoesExternasAnteriores);
			menuItem.Activate();

			var formSap = ApplicationSAP.GetInstance().SAPApp.Forms.GetFormByTypeAndCount(FormSapAdministradorReconciliacoesExternasAnteriores, 1);

			var itemContaSuspense = formSap.Items.Item("12");
			var itemContaContabil = formSap.Items.Item("10");
			var itemIdExtatoBancario = formSap.Items.Item("18");
			var itemIdExtatoBancario2 = formSap.Items.Item("19");

			var contaSuspense = (SAPbouiCOM.EditText)itemContaSuspense.Specific;
			var contaContabil = (SAPbouiCOM.EditText)itemContaContabil.Specific;
			var idExtatoBancario = (SAPbouiCOM.EditText)itemIdExtatoBancario.Specific;
			var idExtatoBancario2 = (SAPbouiCOM.EditText)itemIdExtatoBancario2.Specific;

			// The same SAP account id goes into both account fields, and the line's ConciliacaoId,
			// converted to string, goes into both statement id fields.
			contaSuspense.Value = idCodigoContaContabilNoSistema;
			contaContabil.Value = idCodigoContaContabilNoSistema;
			idExtatoBancario.Value = linhaFocada.ConciliacaoId.To<string>();
			idExtatoBancario2.Value = linhaFocada.ConciliacaoId.To<string>();

			// Each item is updated before the search button is clicked, so the search runs with
			// the values just written.
			itemContaSuspense.Update();
			itemContaContabil.Update();
			itemIdExtatoBancario.Update();
			itemIdExtatoBancario2.Update();

			var itemDoBtnBuscar = formSap.Items.Item("1");
			itemDoBtnBuscar.Click(SAPbouiCOM.BoCellClickType.ct_Regular);
		}

		/// <summary>
		/// Decides whether a line can be reconciled by hand. A null line fails, and so does a line
		/// where both the account and the counterpart account are blank. For example, ContaContabil
		/// "" with ContaContabilContraPartida "X" passes this check and goes on to the amount and
		/// type test.
		/// </summary>
		private bool LinhaPermiteReconciliacaoManual(ExtratoProcessamentoLinha linha)
		{
			if (linha == null)
				return false;

			if (string.IsNullOrWhiteSpace(linha.ContaContabil) &&
				string.IsNullOrWhiteSpace(linha.ContaContabilContraPartida))
				return false;

			// A line with a zero amount still qualifies if its operation type was identified. It
			// fails only when the amount is zero and the type is Nenhuma (not identified).
			return linha.ValorLancamento != 0 ||
				   linha.TipoDeOperacaoEnum != ExtratoTipoOperacaoEnum.Nenhuma;
		}

		/// <summary>
		/// Returns null for a blank code or an unknown code; otherwise it returns the
		/// IdDaContaNoSap of the matching entry in _todasAsContaContabilDoSap.
		/// </summary>
		private string ObterIdDaContaNoSap(string codigoDaContaContabil)
		{
			return string.IsNullOrWhiteSpace(codigoDaContaContabil) ? null : _todasAsContaContabilDoSap.ObterPor(codigoDaContaContabil)?.IdDaContaNoSap;
		}

		private void ViewLinhasProcessadas_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
		{
			// When the selected configuration allows changes during processing, the column edit
			// state is left exactly as it is. The per-row locking below applies only when changes
			// are not allowed.
			if (ObterExtratoConfiguracaoSelecionado().PermitirAlteracaoNoProcessamento)
				return;

			var view = sender as GridView;

			if (view == null)
				return;

			var linhaFocada = view.GetFocusedRow() as ExtratoProcessamentoLinha;

			if (linhaFocada == null)
				return;

			// The value 3 is what the code treats as a line marked for manual mode.
			var ehMarcadaParaModoManual = linhaFocada.TipoDeLancamento == 3;

			if (!ehMarcadaParaModoManual)
			{
				// Columns are looked up by name and skipped when absent, so a view without these
				// columns does not throw.
				var colunaContaContabilContraPartida = view.Columns["ContaContabilContraPartida"];
				if (colunaContaContabilContraPartida != null)
					colunaContaContabilContraPartida.NaoPermitirEdicao();

				var colunaDescricaoContraPartida = view.Columns["DescricaoContraPartida"];
				if (colunaDescricaoContraPartida != null)
					colunaDescricaoContraPartida.NaoPermitirEdicao();
			}
			else
			{
				var colunaContaContabilContraPartida = view.Columns["ContaContabilContraPartida"];
				if (colunaContaContabilContraPartida != null)
					colunaContaContabilContraPartida.PermitirEdicao();

				var colunaDescricaoContraPartida = view.Columns["DescricaoContraPartida"];
				if (colunaDescricaoContraPartida != null)
					colunaDescricaoContraPartida.PermitirEdicao();

				// Only manual-mode rows switch the form to update mode, and they do so as soon as
				// the row is focused, before any edit.
				AtualizarModoParaUpdate();
			}
		}

		/// <summary>
		/// Paints every cell of a row. A positive CodigoDoExtratoNoSap gives light green, and it
		/// wins over an error log. A non-empty LogDoErro gives orange-red. Any other row keeps the
		/// view's default appearance.
		/// </summary>
		private void viewLinhasProcessadas_CustomDrawCell(object sender, RowCellCustomDrawEventArgs e)
		{
			try
			{
				var gridViewBase = sender as GridView;
				// If the sender is not a GridView, gridViewBase is null, so linha becomes null at
				// the next step and the method returns.
				if (gridViewBase != null && !gridViewBase.IsValidRowHandle(e.RowHandle))
					return;

				var linha = gridViewBase?.GetRow(e.RowHandle) as ExtratoProcessamentoLinha;
				if (linha == null)
					return;

				if (linha.CodigoDoExtratoNoSap > 0)
				{
					e.Appearance.BackColor = Color.LightGreen;
					return;
				}

				if (!String.IsNullOrEmpty(linha.LogDoErro))
				{
					e.Appearance.BackColor = Color.OrangeRed;
				}
			}
			catch (Exception ex)
			{
				ShowMessageError(ex);
			}
		}

		/// <summary>
		/// Walks the project column and the five dimension columns, calling PermitirEdicao on each
		/// when permitir is true.
		/// </summary>
		private void PermitirEditarProjetoEDimensoes(bool permitir, GridView viewLinhasProcessadas)
		{
			List<string> campos = new List<string>() { "Projeto", "Dimensao1", "Dimensao2", "Dimensao3", "Dimensao4", "Dimensao5" };

			campos.ForEach(nomeColuna =>
			{
				if (permitir) viewLinhasProcessadas.Columns[nomeColuna].PermitirEdicao();
			});
		}

		/// <summary>
		/// The project column gets a list keyed by PrjCode and the orange linked-object arrow. The
		/// five dimension columns share one cost-center list and one parameter keyed by Codigo,
		/// along with the same before-callback; only the after-callback differs, one per dimension.
		/// </summary>
		private void CriarListaDeSelecaoParaCategorias(GridView viewLinhasProcessadas)
		{
			var sboCentroDeCustoCodigo = new ListaDeSelecaoParametroSboCentroDeCusto("Codigo");
			var sboProjetoCodigo = new ListaDeSelecaoParametroSboProjeto("PrjCode");

			var costumEditColumn = viewLinhasProcessadas.Columns["Projeto"];
			costumEditColumn.CriarListaDeSelecaoPara(viewLinhasProcessadas, this, _listaDeSelecaSboProjeto, sboProjetoCodigo, null, AposSelecionarProjetoParaCategoria);
			costumEditColumn.ComoSetaLaranja(BoLinkedObject.lf_ProjectCodes);

			var centroDeCustoColumn = viewLinhasProcessadas.Columns["Dimensao1"];
			centroDeCustoColumn.CriarListaDeSelecaoPara(viewLinhasProcessadas, this, _listaDeSelecaSboCentroDeCusto, sboCentroDeCustoCodigo, AntesDeSelecionarCentroDeCusto, AposSelecionarCCustoCategoriaDimensao1);

			var centroDeCustoColumn2 = viewLinhasProcessadas.Columns["Dimensao2"];
			centroDeCustoColumn2.CriarListaDeSelecaoPara(viewLinhasProcessadas, this, _listaDeSelecaSboCentroDeCusto, sboCentroDeCustoCodigo, AntesDeSelecionarCentroDeCusto, AposSelecionarCCustoCategoriaDimensao2);

			var centroDeCustoColumn3 = viewLinhasProcessadas.Columns["Dimensao3"];
			centroDeCustoColumn3.CriarListaDeSelecaoPara(viewLinhasProcessadas, this, _listaDeSelecaSboCentroDeCusto, sboCentroDeCustoCodigo, AntesDeSelecionarCentroDeCusto, AposSelecionarCCustoCategoriaDimensao3);

			var centroDeCustoColumn4 = viewLinhasProcessadas.Columns["Dimensao4"];
			centroDeCustoColumn4.CriarListaDeSelecaoPara(viewLinhasProcessadas, this, _listaDeSelecaSboCentroDeCusto, sboCentroDeCustoCodigo, AntesDeSelecionarCentroDeCusto, AposSelecionarCCustoCategoriaDimensao4);

			var centroDeCustoColumn5 = viewLinhasProcessadas.Columns["Dimensao5"];
			centroDeCustoColumn5.CriarListaDeSelecaoPara(viewLinhasProcessadas, this, _listaDeSelecaSboCentroDeCusto, sboCentroDeCustoCodigo, AntesDeSelecionarCentroDeCusto, AposSelecionarCCustoCategoriaDimensao5);
		}

		/// <summary>
		/// Runs before a cost-center list opens. It replaces the list's conditions with a single
		/// DimensaoId equality, so each Dimensao column offers only the cost centers of its own
		/// dimension. For example, opening the list on Dimensao3 filters to
		/// _servicoDeSboCentroDeCusto.DimensaoId3.
		/// </summary>
		private void AntesDeSelecionarCentroDeCusto(object colunaArg, ListaDeSelecaoEventArg<SboCentroDeCusto> centroDeCustoArg)
		{
			try
			{
				var dimensaoIndex = ObterCodigoDimensao(colunaArg);

				var condicao = new CondicaoListaDeSelecao
				{
					Operacao = CondicaoOperacaoEnum.Igual,
					Propriedade = "DimensaoId",
					ValorDaPropriedade = dimensaoIndex
				};

				centroDeCustoArg.CondicaoLista = new List<CondicaoListaDeSelecao> { condicao };
			}
			catch (Exception ex)
			{
				ShowMessageError(ex);
			}
		}

		/// <summary>
		/// The argument is cast straight to GridColumn, so a caller passing any other type raises
		/// InvalidCastException. In AntesDeSelecionarCentroDeCusto that exception is caught and
		/// shown.
		/// </summary>
		private int ObterCodigoDimensao(object coluna)
		{
			var column = (GridColumn)coluna;

			// Matching is done on FieldName, not the caption. Any name other than Dimensao1 to
			// Dimensao5 falls through to the DimensaoId1 fallback.
			switch (column.FieldName)
			{
				case "Dimensao1":
					return _servicoDeSboCentroDeCusto.DimensaoId1;
				case "Dimensao2":
					return _servicoDeSboCentroDeCusto.DimensaoId2;
				case "Dimensao3":
					return _servicoDeSboCentroDeCusto.DimensaoId3;
				case "Dimensao4":
					return _servicoDeSboCentroDeCusto.DimensaoId4;
				case "Dimensao5":
					return _servicoDeSboCentroDeCusto.DimensaoId5;
			}

			// nunca deveria chegar aqui
			return _servicoDeSboCentroDeCusto.DimensaoId1;
		}

		/// <summary>
		/// Writes the chosen PrjCode into the focused row's Projeto and refreshes the view. It
		/// returns without changes when the sender is not a column, nothing was chosen, or no line
		/// is focused.
		/// </summary>
		private void AposSelecionarProjetoParaCategoria(object sender, ListaDeSelecaoEventArg<SboProjeto> projetoArg)
		{
			try
			{
				var column = sender as GridColumn;
				if (column == null)
					return;

				var view = column.View;

				if (projetoArg.ObjetoSelecionado == null)
					return;

				var linhaFocada = view.GetFocusedRow() as ExtratoProcessamentoLinha;

				if (linhaFocada == null)
					return;

				linhaFocada.Projeto = projetoArg.ObjetoSelecionado.PrjCode;

				view.RefreshData();
			}
			catch (Exception ex)
			{
				ShowMessageError(ex);
			}
		}

		/// <summary>
		/// Same flow as the other dimension callbacks, but it writes to Dimensao5. After the
		/// refresh it switches the form to update mode.
		/// </summary>
		private void AposSelecionarCCustoCategoriaDimensao5(object sender, ListaDeSelecaoEventArg<SboCentroDeCusto> centroDeCustoArg)
		{
			try
			{
				var column = sender as GridColumn;
				if (column == null)
					return;

				var view = column.View;

				if (centroDeCustoArg.ObjetoSelecionado == null)
					return;

				var linhaFocada = view.GetFocusedRow() as ExtratoProcessamentoLinha;

				if (linhaFocada == null)
					return;
				// The value is set on the row object rather than through the grid, so RefreshData
				// is needed for the grid to show it.
				linhaFocada.Dimensao5 = centroDeCustoArg.ObjetoSelecionado.Codigo;

				view.RefreshData();
				AtualizarModoParaUpdate();
			}
			catch (Exception ex)
			{
				ShowMessageError(ex);
			}
		}

		/// <summary>
		/// Sets Dimensao4 of the focused line from the chosen cost center's Codigo.
		/// </summary>
		private void AposSelecionarCCustoCategoriaDimensao4(object sender, ListaDeSelecaoEventArg<SboCentroDeCusto> centroDeCustoArg)
		{
			try
			{
				var column = sender as GridColumn;
				if (column == null)
					return;

				var view = column.View;

				if (centroDeCustoArg.ObjetoSelecionado == null)
					return;

				var linhaFocada = view.GetFocusedRow() as ExtratoProcessamentoLinha;

				if (linhaFocada == null)
					return;
				linhaFocada.Dimensao4 = centroDeCustoArg.ObjetoSelecionado.Codigo;

				view.RefreshData();
				AtualizarModoParaUpdate();
			}
			catch (Exception ex)
			{
				ShowMessageError(ex);
			}
		}

		/// <summary>
		/// Sets Dimensao3 of the focused line from the chosen cost center's Codigo.
		/// </summary>
		private void AposSelecionarCCustoCategoriaDimensao3(object sender, ListaDeSelecaoEventArg<SboCentroDeCusto> centroDeCustoArg)
		{
			try
			{
				var column = sender as GridColumn;
				if (column == null)
					return;

				var view = column.View;

				if (centroDeCustoArg.ObjetoSelecionado == null)
					return;

				var linhaFocada = view.GetFocusedRow() as ExtratoProcessamentoLinha;

				if (linhaFocada == null)
					return;
				linhaFocada.Dimensao3 = centroDeCustoArg.ObjetoSelecionado.Codigo;

				view.RefreshData();
				AtualizarModoParaUpdate();
			}
			catch (Exception ex)
			{
				ShowMessageError(ex);
			}
		}

		/// <summary>
		/// Sets Dimensao2 of the focused line from the chosen cost center's Codigo.
		/// </summary>
		private void AposSelecionarCCustoCategoriaDimensao2(object sender, ListaDeSelecaoEventArg<SboCentroDeCusto> centroDeCustoArg)
		{
			try
			{
				var column = sender as GridColumn;
				if (column == null)
					return;

				var view = column.View;

				if (centroDeCustoArg.ObjetoSelecionado == null)
					return;

				var linhaFocada = view.GetFocusedRow() as ExtratoProcessamentoLinha;

				if (linhaFocada == null)
					return;
				linhaFocada.Dimensao2 = centroDeCustoArg.ObjetoSelecionado.Codigo;

				view.RefreshData();
				AtualizarModoParaUpdate();
			}
			catch (Exception ex)
			{
				ShowMessageError(ex);
			}
		}

		/// <summary>
		/// Sets Dimensao1 of the focused line from the chosen cost center's Codigo.
		/// </summary>
		private void AposSelecionarCCustoCategoriaDimensao1(object sender, ListaDeSelecaoEventArg<SboCentroDeCusto> centroDeCustoArg)
		{
			try
			{
				var column = sender as GridColumn;
				if (column == null)
					return;

				var view = column.View;

				if (centroDeCustoArg.ObjetoSelecionado == null)
					return;

				var linhaFocada = view.GetFocusedRow() as ExtratoProcessamentoLinha;

				if (linhaFocada == null)
					return;
				linhaFocada.Dimensao1 = centroDeCustoArg.ObjetoSelecionado.Codigo;

				view.RefreshData();
				AtualizarModoParaUpdate();
			}
			catch (Exception ex)
			{
				ShowMessageError(ex);
			}
		}

		/// <summary>
		/// Fills both the counterpart account code and its description from one selection. This
		/// keeps the pair consistent, since clearing the code elsewhere also clears the
		/// description.
		/// </summary>
		private void AposSelecionarContaContabil(object sender, ListaDeSelecaoEventArg<ContaContabilDoSap> sboContaContabilArg)
		{
			try
			{
				var column = sender as GridColumn;
				if (column == null)
					return;

				var view = column.View;

				if (sboContaContabilArg.ObjetoSelecionado == null)
					return;

				var linhaFocada = view.GetFocusedRow() as ExtratoProcessamentoLinha;

				if (linhaFocada == null)
					return;

				linhaFocada.ContaContabilContraPartida = sboContaContabilArg.ObjetoSelecionado.Codigo;
				linhaFocada.DescricaoContraPartida = sboContaContabilArg.ObjetoSelecionado.Nome;

				view.RefreshData();
			}
			catch (Exception ex)
			{
				ShowMessageError(ex);
			}
		}

		/// <summary>
		/// Reads the row from ViewLinhasAbertas whatever the sender is. It switches to update mode
		/// even when the row is not an ExtratoProcessamentoLinha.
		/// </summary>
		private void viewLinhasAbertas_CellValueChanged(object sender, CellValueChangedEventArgs e)
		{
			try
			{
				var objview = ViewLinhasAbertas.GetRow(e.RowHandle);
				var linha = objview as ExtratoProcessamentoLinha;
				if (linha != null)
				{
					// Emptying the counterpart account also blanks its description, so no
					// description is left without an account.
					if (string.IsNullOrEmpty(e.Value?.ToString()) && e.Column.FieldName.Equals("ContaContabilContraPartida"))
						linha.DescricaoContraPartida = string.Empty;

					// Removes any earlier entry with the same Id before appending, so editing
					// three columns of one line leaves a single entry that holds the latest state.
					if (_extratoProcessamentoLinhaAlteradas.Exists(x => x.Id == linha.Id))
					{
						_extratoProcessamentoLinhaAlteradas = _extratoProcessamentoLinhaAlteradas.Where(x => x.Id != linha.Id).ToList();
					}

					_extratoProcessamentoLinhaAlteradas.Add(linha); //o save altera as linhas alteradas linha.Id == 0 o ef acaba por adicionar várias vezes para cada coluna. agora ao salvar só atualiza na lista o valor da ultima coluna alterada.
				}
				AtualizarModoParaUpdate();
			}
			catch (Exception ex)
			{
				ShowMessageError(ex);
			}
		}

		/// <summary>
		/// Mirrors the open-lines handler for ViewLinhasProcessadas and records edits into the same
		/// shared changed-lines list.
		/// </summary>
		private void viewLinhasProcessadas_CellValueChanged(object sender, CellValueChangedEventArgs e)
		{
			try
			{
				var objview = ViewLinhasProcessadas.GetRow(e.RowHandle);
				var linha = objview as ExtratoProcessamentoLinha;
				if (linha != null)
				{
					if (string.IsNullOrEmpty(e.Value?.ToString()) && e.Column.FieldName.Equals("ContaContabilContraPartida"))
						linha.DescricaoContraPartida = string.Empty;

					// Entries are matched by Id alone, so any lines that share an Id also share
					// one slot in the list.
					if (_extratoProcessamentoLinhaAlteradas.Exists(x => x.Id == linha.Id))
					{
						_extratoProcessamentoLinhaAlteradas = _extratoProcessamentoLinhaAlteradas.Where(x => x.Id != linha.Id).ToList();
					}

					_extratoProcessamentoLinhaAlteradas.Add(linha); //o save altera as linhas alteradas linha.Id == 0 o ef acaba por adicionar várias vezes para cada coluna. agora ao salvar só atualiza na lista o valor da ultima coluna alterada.
				}
				AtualizarModoParaUpdate();
			}
			catch (Exception ex)
			{
				ShowMessageError(ex);
			}
		}

		/// <summary>
		/// Puts cmdAtualizar into update mode, then shows or hides the update control according to
		/// the selected tab index of tbcRetornoBancario.
		/// </summary>
		private void AtualizarModoParaUpdate()
		{
			UpdateFormMode(cmdAtualizar, BoFormMode.fm_UPDATE_MODE);
			MostarEsconderAtualizar(tbcRetornoBancario.SelectedTabPageIndex);
		}
	}
}
