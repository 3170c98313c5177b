/*
 * Event handlers and helpers for the card contract form. They read and change the selected
 * contract (`_contratoSelecionado`) and the current consolidator (`_consolidadorDeCartao`), and
 * move `FormMode` to update mode when grid rows are removed. They also open modal dialogs for
 * replicating settings, installment fees and change logs. Two checkboxes show or hide groups of
 * five cost-center label/combo pairs, whose label texts `PreencherCentrosDeCusto` fills from the
 * configured dimensions. Most handlers catch every exception and show it through
 * `ShowMessageError`, so a failure leaves the form open and usable.
 */
using System.Data;
using DevExpress.XtraGrid.Views.Base;
using MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.TiposDeExtrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.Operadoras;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.LogsCadastro;
using MeldeVel.Dominio.Sbo.CartoesDeCredito;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.UI.ConciliacaoDeCartao.Extensoes;
using MeldeVel.UI.LogsCadastro;
using Nampula.UI;
using Nampula.UI.Helpers.Extentions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using Button = Nampula.UI.Button;
using CheckBox = Nampula.UI.CheckBox;
using ComboBox = Nampula.UI.ComboBox;
using ComboBoxSimple = Nampula.UI.ComboBoxSimple;
using Form = Nampula.UI.Form;
using IContainer = System.ComponentModel.IContainer;
using StaticText = Nampula.UI.StaticText;

namespace MeldeVel.UI.ConciliacaoDeCartao.Contratos
{
    public partial class ContratoDeCartaoForm : Form
    {
        private void cmdCarregaTipoExtrato_Click(object sender, EventArgs e)
        {
            try
            {
                // If the user declines, the method returns before any lookup, and the contract's
                // current statement types stay untouched.
                if (!ConfirmQuertion($"Deseja carregar os Tipos de Extrato da Operadora, Os Tipos de Extrato que já foram configurados serão substituidos.\nContinuar?"))
                    return;

                var operadora = operadoraCombo.ObterSelecionadoGenerico<OperadoraDeCartao>();

                // An operator whose code is still the default value of its type counts as no
                // selection. Throwing here sends the message to the catch block below.
                if (operadora.Codigo == default) 
                    throw new Exception($"Selecione a aperadora!");

                // `Convert.ToInt32(true)` is 1. When the consolidator's `TemLayout` is 1, layouts
                // are looked up by the operator's `ConsolidadorCodigo`; otherwise by the
                // operator's own `Codigo`. Either way the layouts are sorted by layout code, so
                // the grid lists them in that order.
                var layouts = (_consolidadorDeCartao.TemLayout == Convert.ToInt32(true) ?
                    _servicoDeLayoutDeConciliacaoDeCartao.ObterLayoutsPorOperadora(operadora.ConsolidadorCodigo)
                    : _servicoDeLayoutDeConciliacaoDeCartao.ObterLayoutsPorOperadora(operadora.Codigo))
                    .OrderBy(x => x.CodigoDoLayout);

                var tipoExtrato = new List<TipoDeExtratoDoContrato>();

                // Each layout becomes one statement type with the same code, description and
                // reconciliation type, always created as active.
                foreach (var layout in layouts)
                {
                    tipoExtrato.Add(new TipoDeExtratoDoContrato()
                    {
                        Codigo = layout.CodigoDoLayout,
                        Descricao = layout.DescricaoDoLayout,
                        TipoEnum = layout.TipoDeConciliacao,
                        StatusEnum = StatusDoContratoEnum.Ativo
                    });
                }

                // The whole list is replaced rather than merged, so types configured earlier are
                // discarded, as the confirmation message warns.
                _contratoSelecionado.TiposDeExtrato = tipoExtrato;

                // Redraws the statement-type grid from the contract so the screen matches the new
                // list.
                PreencherTelaDeTipoDeExtrato(_contratoSelecionado);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void ContratoDeCartaoForm_Shown(object sender, EventArgs e)
        {
            // On first display the cursor starts in the contract number field.
            numeroDoContratoEdit.Focus();
        }

        private void cmdRemoveProduto_Click(object sender, EventArgs e)
        {
            try
            {
                // The selection is read before deleting so its count reflects the rows actually
                // removed.
                var selectedRows = ViewProdutos.GetSelectedRows();
                ViewProdutos.DeleteSelectedRows();

                // With rows removed, the form moves to update mode so the change can be saved. In
                // add mode it stays in add mode, which already saves a new record.
                if (selectedRows.Length > 0 && FormMode != BoFormMode.fm_ADD_MODE)
                    UpdateFormMode(cmdOK, BoFormMode.fm_UPDATE_MODE);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void cmdRemoverPv_Click(object sender, EventArgs e)
        {
            try
            {
                // Same pattern as product removal: capture the selection, delete, then mark the
                // form as changed unless it is adding.
                var selectedRows = ViewPontoDeVenda.GetSelectedRows();
                ViewPontoDeVenda.DeleteSelectedRows();

                if (selectedRows.Length > 0 && FormMode != BoFormMode.fm_ADD_MODE)
                    UpdateFormMode(cmdOK, BoFormMode.fm_UPDATE_MODE);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void cmdAtualizarUrl_Click(object sender, System.EventArgs e)
        {
            FillControls();

            // The layout is found by the consolidator code plus the contract's web service layout
            // code. If none matches, the URL field keeps its current text.
            var layout = _servicoDeLayoutDeConciliacaoDeCartao.ObterLayoutPorOperadoraECodigo(_consolidadorDeCartao.Codigo, _contratoSelecionado.WsCodigoDoLayout);

            if (layout == null) 
                return;
            
            wsUrlEdit.Text = layout.ObterWsBaseUri();
        }

        private void cmdCriarTabMovVenda_Click(object sender, EventArgs e)
        {
            try
            {
                // The table is created only when the consolidator code is "015". For any other
                // code nothing is created, yet the success message below is still shown.
                if (_consolidadorDeCartao.Codigo == "015")
                    _todosOsCamposDeUsuarioRemessaEExtrato.CriarTabelaMovimentoVendaEExtrato();

                ShowSucessfullMessage("Operação realizada com sucesso.");
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void cmdReplicar_Click_1(object sender, EventArgs e)
        {
            try
            {
                // Only add or update mode means there may be unsaved edits, so the prompt is
                // skipped in other modes. Answering No opens the replication dialog without
                // saving.
                if (FormMode == BoFormMode.fm_ADD_MODE ||
                    FormMode == BoFormMode.fm_UPDATE_MODE)
                {
                    var answer = MessageBox("Deseja salvar as configurações do contrato antes de replicar as configurações",
                            MessageBoxButtons.YesNo, MessageBoxIcon.Question);

                    if (answer == DialogResult.Yes)
                    {
                        Save();
                    }
                }

                // The dialog receives the in-memory contract, including any edits that were not
                // saved.
                FormReplicarConfigContratoCartao form = new(_contratoSelecionado);
                form.ShowDialog(this);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void cmdSolicitarAutorizacao_Click(object sender, EventArgs e)
        {
            try
            {
                // Form values are copied into the contract first, so the credential request uses
                // what is on screen.
                PreencherPropriedades(_contratoSelecionado);

                FillControls();

                var layout = _servicoDeLayoutDeConciliacaoDeCartao.ObterLayoutPorOperadoraECodigo(_consolidadorDeCartao.Codigo, _contratoSelecionado.WsCodigoDoLayout);

                // When no layout matches the contract's web service layout code, the method
                // returns without contacting the service and shows nothing.
                if (layout == null)
                    return;

                string conteudoAutorizacao = _servicoDeImportacaoDeMovimentoDeCartao.ObterCredenciamento(_contratoSelecionado);
                // The text returned by the import service is shown as is, in an information box.
                MessageBox(conteudoAutorizacao, MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void btAdicionarTaxaParcelamento_Click(object sender, EventArgs e)
        {
            try
            {
                List<ProdutoDoContrato> produtos = ObterProdutoSelecionados();

                // An empty selection is reported as an error message instead of opening the dialog
                // with no products.
                if (!produtos.Any())
                    throw new Exception("Nenhum produto selecionado!");

                // The dialog gets the product service, the card and payment-method sources, and
                // the selected products.
                TaxaParcelamentoForm taxaParcelamentoForm = new TaxaParcelamentoForm(_servicoProdutoDoContrato,
                                                                                     _todosOsSboCartaoDeCredito,
                                                                                     _todosOsSboMetodoPagamentoCartao,
                                                                                     produtos);
                taxaParcelamentoForm.ShowDialog(this);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Returns the selected rows of the products grid as `ProdutoDoContrato` objects.
        /// </summary>
        private List<ProdutoDoContrato> ObterProdutoSelecionados() =>
            ViewProdutos.GetRowsSelected<ProdutoDoContrato>();

        private void cmdLog_Click(object sender, EventArgs e)
        {
            try
            {
                // With no consolidator loaded there is nothing to filter by, so the click does
                // nothing.
                if (_consolidadorDeCartao == null) return;

                VisualizarLog(_consolidadorDeCartao);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// The filter limits the log to the logged-in company database, the `ConsolidadorDeCartao`
        /// class and this consolidator's code. `Origem` holds a heading built from its code and
        /// name.
        /// </summary>
        private void VisualizarLog(ConsolidadorDeCartao consolidadorDeCartao)
        {
            // Constrói o filtro necessário.
            var filtro = new FiltroLogCadastro()
            {
                Ambiente = _empresaLogada.CompanyDb,
                Classe = nameof(ConsolidadorDeCartao),
                Objeto = consolidadorDeCartao.Codigo,
                Origem = $"Configurações do Consolidador : {consolidadorDeCartao.Codigo} - {consolidadorDeCartao.Nome}",
            };

            // Obtém o form.
            var formLogs = new FormLogCadastroList(_servicoLogCadastro, filtro);

            formLogs.ShowDialog(this);

        }

        private void chkHabilitarCentrosDeCustos_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                // A sender that is not a `CheckBox` is ignored, so the handler cannot fail on an
                // unexpected caller.
                var checkbox = sender as CheckBox;

                if (checkbox == null)
                    return;

                MostrarEsconderCentroDeCustos(checkbox.Checked);
            }
            catch (Exception ex)
            {

                ShowMessageError(ex);
            }
        }

        private void chk_HabilitaCentroDeCustoAjuste_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                var checkbox = sender as CheckBox;

                if (checkbox == null)
                    return;

                // Only the adjustment cost-center controls change; the main group is left as it
                // is.
                MostrarEsconderCentroDeCustosAjuste(checkbox.Checked);
            }
            catch (Exception ex)
            {

                ShowMessageError(ex);
            }
        }

        private void MostrarEsconderCentroDeCustos(bool mostrar)
        {
            // Each chained assignment sets the label and its combo to the same visibility, keeping
            // the pair in step.
            lblCentroCustos1.Visible = cbCentroDeCustos1.Visible = mostrar;
            lblCentroCustos2.Visible = cbCentroDeCustos2.Visible = mostrar;
            lblCentroCustos3.Visible = cbCentroDeCustos3.Visible = mostrar;
            lblCentroCustos4.Visible = cbCentroDeCustos4.Visible = mostrar;
            lblCentroCustos5.Visible = cbCentroDeCustos5.Visible = mostrar;
        }

        private void MostrarEsconderCentroDeCustosAjuste(bool mostrar)
        {
            // The first adjustment combo is named without a number, unlike the other four, but it
            // pairs with label 1.
            lblCentroDeCustoAjuste1.Visible = cbCentroDeCustosAjuste.Visible = mostrar;
            lblCentroDeCustoAjuste2.Visible = cbCentroDeCustosAjuste2.Visible = mostrar;
            lblCentroDeCustoAjuste3.Visible = cbCentroDeCustosAjuste3.Visible = mostrar;
            lblCentroDeCustoAjuste4.Visible = cbCentroDeCustosAjuste4.Visible = mostrar;
            lblCentroDeCustoAjuste5.Visible = cbCentroDeCustosAjuste5.Visible = mostrar;
        }

        private void PreencherCentrosDeCusto()
        {
            // Dimensions are matched by the five dimension ids held by the cost-center service. An
            // id with no matching dimension gives null, which becomes an empty label.
            var dimensoes = _servicoDeSboCentroDeCusto.ObterTodasDimensaoPor();

            var dimensao1 = dimensoes.FirstOrDefault(c => c.Codigo == _servicoDeSboCentroDeCusto.DimensaoId1);
            var dimensao2 = dimensoes.FirstOrDefault(c => c.Codigo == _servicoDeSboCentroDeCusto.DimensaoId2);
            var dimensao3 = dimensoes.FirstOrDefault(c => c.Codigo == _servicoDeSboCentroDeCusto.DimensaoId3);
            var dimensao4 = dimensoes.FirstOrDefault(c => c.Codigo == _servicoDeSboCentroDeCusto.DimensaoId4);
            var dimensao5 = dimensoes.FirstOrDefault(c => c.Codigo == _servicoDeSboCentroDeCusto.DimensaoId5);

            // The adjustment labels and the main labels get the same five dimension descriptions,
            // position by position.
            lblCentroDeCustoAjuste1.Text = dimensao1?.Descricao ?? string.Empty;
            lblCentroDeCustoAjuste2.Text = dimensao2?.Descricao ?? string.Empty;
            lblCentroDeCustoAjuste3.Text = dimensao3?.Descricao ?? string.Empty;
            lblCentroDeCustoAjuste4.Text = dimensao4?.Descricao ?? string.Empty;
            lblCentroDeCustoAjuste5.Text = dimensao5?.Descricao ?? string.Empty;

            lblCentroCustos1.Text = dimensao1?.Descricao ?? string.Empty;
            lblCentroCustos2.Text = dimensao2?.Descricao ?? string.Empty;
            lblCentroCustos3.Text = dimensao3?.Descricao ?? string.Empty;
            lblCentroCustos4.Text = dimensao4?.Descricao ?? string.Empty;
            lblCentroCustos5.Text = dimensao5?.Descricao ?? string.Empty;
        }

        protected override void Dispose(bool disposing)
        {
            // `components` holds the designer-created components. They are disposed only when
            // `disposing` is true, then the base form releases its own resources.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
