/*
 * Partial form code that turns the card-contract screen into a contract object and saves it. It
 * also fills the combos and account pickers, and refreshes the products, statement-type and
 * point-of-sale grids. Edits in any grid or picker move the form from view to update mode, unless
 * it is already in add mode. On OK, PreencherPropriedades copies the header fields and the three
 * grid lists into _contratoSelecionado. Save then checks the permission for the current mode and
 * sends the contract to the service to insert or update. Grids are rebound by wrapping the
 * contract's own lists in a new BindingList.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.TiposDeExtrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.Operadoras;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using MeldeVel.UI.ConciliacaoDeCartao.Extensoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using MeldeVel.UI.Sbo;
using Nampula.UI;
using Nampula.UI.Helpers.Extentions;
using LookUpEdit = DevExpress.XtraEditors.LookUpEdit;
using Control = System.Windows.Forms.Control;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.PontosDeVenda;


#pragma warning disable 1591

namespace MeldeVel.UI.ConciliacaoDeCartao.Contratos
{
    public partial class ContratoDeCartaoForm : Nampula.UI.Form
    {
        /// <summary>
        /// Hides the installment-rate column when the contract has no positive Codigo, meaning it
        /// has not been stored yet. A contract with Codigo 12 keeps the column; one with Codigo 0
        /// loses it.
        /// </summary>
        private void RemoverColunaTaxaParcelamentoDaViewProdutosCasonecessario()
        {
            // Any positive code means the contract already exists, so the column stays and the
            // method returns early.
            if (_contratoSelecionado.Codigo > 0)
                return;
            // The column is removed from the view's column collection, not only hidden, so it
            // cannot be shown again later.
            ViewProdutos.Columns.Remove(ViewProdutos.Columns["TaxasParcelamento"]);
        }

        /// <summary>
        /// Opens the installment-rate editor for the product in the focused grid row. The product
        /// is passed as a one-item list, so the editor works on that single product.
        /// </summary>
        private void AposClicarTaxaParcelamento(object sender, ButtonPressedEventArgs e)
        {
            try
            {
                var produtoDoContrato = ViewProdutos.GetFocusedRow() as ProdutoDoContrato;

                // A focused row that is not a ProdutoDoContrato, such as the new-item row, leaves
                // the handler without opening anything.
                if (produtoDoContrato == null)
                    return;

                var formTaxaParcelamento = new TaxaParcelamentoForm(
                    _servicoProdutoDoContrato,
                    _todosOsSboCartaoDeCredito,
                    _todosOsSboMetodoPagamentoCartao, 
                    new List<ProdutoDoContrato> { produtoDoContrato });
                // The editor is modal with this form as owner, so the grid waits until it closes.
                formTaxaParcelamento.ShowDialog(this);
            }
            catch (Exception ex)
            {
                this.ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Adding or removing a statement-type row marks the form as modified. Add mode is skipped
        /// because it must stay as it is so that Save inserts rather than updates.
        /// </summary>
        private void ViewTipoDeExtrato_RowCountChanged(object sender, EventArgs e)
        {
            try
            {
                // Add mode must not be replaced by update mode here, or Save would call Atualizar
                // for a contract that does not exist yet.
                if (FormMode != BoFormMode.fm_ADD_MODE)
                    UpdateFormMode(cmdOK, BoFormMode.fm_UPDATE_MODE);
            }
            catch (Exception ex)
            {
                this.ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Puts account pickers on the six code/description column pairs of the products grid. The
        /// description columns get pickers before they are hidden, so the handlers can still write
        /// names into them.
        /// </summary>
        private void ConfiguraChooseParaViewDeProdutosDoContrato()
        {
            // Each call takes the view plus the code column and the description column; the
            // pickers fill both cells of the focused row.
            CriarListaDeSelecaoParaColunasDaGrid(
                ViewProdutos,
                ViewProdutos.Columns["ContaDeProvisao"],
                ViewProdutos.Columns["ContaDeProvisaoDescricao"]);

            CriarListaDeSelecaoParaColunasDaGrid(
                ViewProdutos,
                ViewProdutos.Columns["ContaDoBanco"],
                ViewProdutos.Columns["ContaCorrenteDescricao"]);

            CriarListaDeSelecaoParaColunasDaGrid(
                ViewProdutos,
                ViewProdutos.Columns["ContaDeComissao"],
                ViewProdutos.Columns["ContaDeComissaoDescricao"]);

            CriarListaDeSelecaoParaColunasDaGrid(
                ViewProdutos,
                ViewProdutos.Columns["ContaDeAntecipacao"],
                ViewProdutos.Columns["ContaDeAntecipacaoDescricao"]);

            CriarListaDeSelecaoParaColunasDaGrid(
                ViewProdutos,
                ViewProdutos.Columns["ContaDeCancelamento"],
                ViewProdutos.Columns["ContaDeCancelamentoDescricao"]);

            CriarListaDeSelecaoParaColunasDaGrid(
                ViewProdutos,
                ViewProdutos.Columns["ContaDeCompensacao"],
                ViewProdutos.Columns["ContaDeCompensacaoDescricao"]);

            List<string> camposInvisiveis = new List<string>()
            {
                "ContaDeProvisaoDescricao",
                "ContaCorrenteDescricao",
                "ContaDeComissaoDescricao",
                "ContaDeAntecipacaoDescricao",
                "ContaDeCancelamentoDescricao",
                "ContaDeCompensacaoDescricao"
            };
            // Only the description columns are hidden; their cells are still written by the
            // pickers and still bound to the product objects.
            ViewProdutos.SetVisible(camposInvisiveis, false);
        }
        /// <summary>
        /// Same rule as the statement-type handler: a changed row count in points of sale moves the
        /// form to update mode unless it is adding.
        /// </summary>
        private void ViewPontoDeVenda_RowCountChanged(object sender, EventArgs e)
        {
            try
            {
                if (FormMode != BoFormMode.fm_ADD_MODE)
                    UpdateFormMode(cmdOK, BoFormMode.fm_UPDATE_MODE);
            }
            catch (Exception ex)
            {
                this.ShowMessageError(ex);
            }
        }
        /// <summary>
        /// Same as the other row-count handlers, for the products grid.
        /// </summary>
        private void ViewProdutos_RowCountChanged(object sender, EventArgs e)
        {
            try
            {
                if (FormMode != BoFormMode.fm_ADD_MODE)
                    UpdateFormMode(cmdOK, BoFormMode.fm_UPDATE_MODE);
            }
            catch (Exception ex)
            {
                this.ShowMessageError(ex);
            }

        }
        /// <summary>
        /// Editing any point-of-sale cell marks the form as changed, unless it is in add mode.
        /// </summary>
        private void ViewPontoDeVenda_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            try
            {
                if (FormMode != BoFormMode.fm_ADD_MODE)
                    UpdateFormMode(cmdOK, BoFormMode.fm_UPDATE_MODE);
            }
            catch (Exception ex)
            {
                this.ShowMessageError(ex);
            }
        }
        /// <summary>
        /// Editing any statement-type cell marks the form as changed, unless it is in add mode.
        /// </summary>
        private void ViewTipoDeExtrato_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            try
            {
                if (FormMode != BoFormMode.fm_ADD_MODE)
                    UpdateFormMode(cmdOK, BoFormMode.fm_UPDATE_MODE);
            }
            catch (Exception ex)
            {
                this.ShowMessageError(ex);
            }
        }
        /// <summary>
        /// Editing any product cell marks the form as changed, unless it is in add mode. The
        /// account pickers also change product cells.
        /// </summary>
        private void ViewProdutos_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            try
            {
                if (FormMode != BoFormMode.fm_ADD_MODE)
                    UpdateFormMode(cmdOK, BoFormMode.fm_UPDATE_MODE);
            }
            catch (Exception ex)
            {
                this.ShowMessageError(ex);
            }
        }
        private void FormataComboOrigemContaContabilCartao()
        {
            // The origins come back as key/value pairs; the key becomes the stored value and the
            // value is the text shown.
            var origemContasContabeis = _todasOrigemContaContabilCartao.ObterTodas();
            origemContaCombo.PreencherComboCom(origemContasContabeis,
                c => c.Key,
                c => c.Value);
        }
        private void FormataComboStatusDoContrato()
        {
            // Status entries are also key/value pairs, bound the same way as the origin combo.
            var status = _todosStatusDoContratoDeCartao.ObterTodos();
            statusCombo.PreencherComboCom(status, 
                c=>c.Key, 
                c=>c.Value);
        }
        private void FormataComboAdquirenteVan()
        {
            // Only operators of the current consolidator are loaded. They are sorted by Codigo
            // converted with To<int>, so the order is numeric rather than by text.
            var adquirentesVans = _todasAsOperadorasDoConsolidador.ObterTodasPor(_consolidadorDeCartao.Codigo).OrderBy(x => x.Codigo.To<int>()).ToList();

            // The operator's Codigo is the stored value, and the shown text joins code and name
            // with a dash.
            operadoraCombo.PreencherComboCom(adquirentesVans,
                c => c.Codigo,
                c => $"{c.Codigo} - {c.Nome}");

        }

        /// <summary>
        /// Branch and head-office combos are used only when the company has several branches
        /// enabled. Otherwise both are disabled and stay empty.
        /// </summary>
        private void FormataComboFilialEMatriz()
        {
            var habilitar = _detalheDaEmpresa.MultiplasFiliaisAtivada;
            // Both combos share the same flag, so they are always both enabled or both disabled.
            filialCombo.Enabled = matrizCombo.Enabled = habilitar;
            if (!habilitar)
                return;

            // Both combos are filled from the same _filiais list, so any branch can be picked as
            // either branch or head office.
            filialCombo.PreencherComboCom(
                _filiais,
                c => c.Codigo,
                c => $"{c.Codigo} - {c.NomeDaEmpresa}");
            matrizCombo.PreencherComboCom(
                _filiais,
                c => c.Codigo,
                c => $"{c.Codigo} - {c.NomeDaEmpresa}");
        }

        /// <summary>
        /// Each of the nine account fields on the header is a pair of a code edit and a name edit,
        /// and each pair gets its own pickers.
        /// </summary>
        private void FormataListaDeSelecaoContaContabil()
        {
            CriarListaDeSelecaoContaContabil(contaProvisaoEdit, contaProvisaoNomeEdit);
            CriarListaDeSelecaoContaContabil(contaBancoEdit, contaBancoNomeEdit);
            CriarListaDeSelecaoContaContabil(contaComissaoEdit, contaComissaoNomeEdit);
            CriarListaDeSelecaoContaContabil(contaCancelamentoEdit, contaCancelamentoNomeEdit);
            CriarListaDeSelecaoContaContabil(contaAntecipacaoEdit, contaAntecipacaoNomeEdit);
            CriarListaDeSelecaoContaContabil(contaAjusteDebitoEdit, contaAjusteDebitoNomeEdit);
            CriarListaDeSelecaoContaContabil(contaAjusteCreditoEdit, contaAjusteCreditoNomeEdit);
            CriarListaDeSelecaoContaContabil(contaAluguelEdit, contaAluguelNomeEdit);
            CriarListaDeSelecaoContaContabil(contaCompensacaoEdit, contaCompensacaoNomeEdit);
        }

        /// <summary>
        /// Gives a code edit and its name edit each a picker over ledger accounts. One searches by
        /// Codigo and the other by Nome. Either picker writes both the code and the name, so the
        /// two fields always show the same account.
        /// </summary>
        private void CriarListaDeSelecaoContaContabil(EditTextButton pCode, EditTextButton pName)
        {
            // The parameter text names the field the picker searches; the code edit searches
            // Codigo and the name edit searches Nome.
            var listaParametroCodigoContaContabil = new ListaDeSelecaoParametroSboContaContabil("Codigo");
            var listaParametroNomeContaContabil = new ListaDeSelecaoParametroSboContaContabil("Nome");


            pCode.CriarListaDeSelecaoPara(this, _listaDeSelecaoSboContaContabil,
                listaParametroCodigoContaContabil,
                AntesDeSelecionarContaContabil,
                delegate (object o, ListaDeSelecaoEventArg<ContaContabilDoSap> s)
                {
                    try
                    {
                        // Closing the picker without choosing leaves both fields unchanged and the
                        // form mode untouched.
                        if (s.ObjetoSelecionado == null)
                            return;

                        pCode.EditValue = s.ObjetoSelecionado.Codigo;
                        pName.EditValue = s.ObjetoSelecionado.Nome;

                        // Unlike the grid pickers, these header handlers change the form mode
                        // themselves, because setting EditValue in code does not go through the
                        // grid change events.
                        if (FormMode != BoFormMode.fm_ADD_MODE)
                        {
                            UpdateFormMode(cmdOK, BoFormMode.fm_UPDATE_MODE);
                        }
                    }
                    catch (Exception ex)
                    {
                        this.ShowMessageError(ex);
                    }
                });

            // The name picker uses the same filter callback and the same handling as the code
            // picker; only the search field differs.
            pName.CriarListaDeSelecaoPara(this, _listaDeSelecaoSboContaContabil,
                listaParametroNomeContaContabil,
                AntesDeSelecionarContaContabil,
                delegate (object o, ListaDeSelecaoEventArg<ContaContabilDoSap> s)
                {
                    try
                    {
                        if (s.ObjetoSelecionado == null)
                            return;

                        pCode.EditValue = s.ObjetoSelecionado.Codigo;
                        pName.EditValue = s.ObjetoSelecionado.Nome;

                        if (FormMode != BoFormMode.fm_ADD_MODE)
                        {
                            UpdateFormMode(cmdOK, BoFormMode.fm_UPDATE_MODE);
                        }
                    }
                    catch (Exception ex)
                    {
                        this.ShowMessageError(ex);
                    }
                });
        }

        /// <summary>
        /// The list is limited to the logged company's database and filtered on ContaTitulo. The
        /// filter value comes from a ContaContabilDoSap with EhContaTitulo set to true, so the
        /// stored form of the flag is taken from that class and not written here.
        /// </summary>
        private void AntesDeSelecionarContaContabil(object arg1, ListaDeSelecaoEventArg<ContaContabilDoSap> contaContabilArg)
        {
            // Runs before every ledger-account picker opens, both on header fields and in grid
            // columns, since all of them pass this method as their pre-selection callback.
            try
            {
                contaContabilArg.BancoDeDados = _empresaLogada.CompanyDb;
                ContaContabilDoSap contaContabil = new ContaContabilDoSap
                {
                    EhContaTitulo = true
                };
                contaContabilArg.CondicaoLista = new List<CondicaoListaDeSelecao>
                {
                    new CondicaoListaDeSelecao()
                    {
                        Operacao = CondicaoOperacaoEnum.Igual,
                        Propriedade = "ContaTitulo", 
                        ValorDaPropriedade = contaContabil.ContaTitulo,
                    }
                };
            }
            catch (Exception ex)
            {
                this.ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Grid version of the account picker. It fills the code and name cells of the focused row
        /// in the given view, whichever of the two columns the user picked from.
        /// </summary>
        private void CriarListaDeSelecaoParaColunasDaGrid(GridView pView,
            GridColumn colunaContaContabil,
            GridColumn colunaContaContabilNome)
        {
            var listaParametroCodigoContaContabil = new ListaDeSelecaoParametroSboContaContabil("Codigo");
            var listaParametroNomeContaContabil = new ListaDeSelecaoParametroSboContaContabil("Nome");


            colunaContaContabil.CriarListaDeSelecaoPara(pView, this, _listaDeSelecaoSboContaContabil,
                listaParametroCodigoContaContabil,
                AntesDeSelecionarContaContabil,
                delegate (object o, ListaDeSelecaoEventArg<ContaContabilDoSap> s)
                {
                    try
                    {
                        if (s.ObjetoSelecionado == null)
                            return;

                        // GetRow returns null when the focused handle has no data object behind
                        // it, as on the new-item row.
                        var row = pView.GetRow(pView.FocusedRowHandle);
                        // A new row is added first so the two cells below are written into a real
                        // product instead of being lost. AddNewRow also moves focus to the new
                        // row, so FocusedRowHandle then points to it.
                        if (row == null)
                            pView.AddNewRow();
                        // Code and name are both set through the focused handle read again after
                        // AddNewRow, not through a handle saved earlier.
                        pView.SetRowCellValue(pView.FocusedRowHandle, colunaContaContabil, s.ObjetoSelecionado.Codigo);
                        pView.SetRowCellValue(pView.FocusedRowHandle, colunaContaContabilNome, s.ObjetoSelecionado.Nome);
                    }
                    catch (Exception ex)
                    {
                        this.ShowMessageError(ex);
                    }
                });

            colunaContaContabilNome.CriarListaDeSelecaoPara(pView, this, _listaDeSelecaoSboContaContabil,
                listaParametroNomeContaContabil,
                AntesDeSelecionarContaContabil,
                delegate (object o, ListaDeSelecaoEventArg<ContaContabilDoSap> s)
                {
                    try
                    {
                        if (s.ObjetoSelecionado == null)
                            return;

                        // Same handling as the code column: a new row is created if needed, then
                        // both cells are filled.
                        var row = pView.GetRow(pView.FocusedRowHandle);
                        if (row == null)
                            pView.AddNewRow();
                        pView.SetRowCellValue(pView.FocusedRowHandle, colunaContaContabil, s.ObjetoSelecionado.Codigo);
                        pView.SetRowCellValue(pView.FocusedRowHandle, colunaContaContabilNome, s.ObjetoSelecionado.Nome);
                    }
                    catch (Exception ex)
                    {
                        this.ShowMessageError(ex);
                    }
                });
        }

        /// <summary>
        /// Saves the contract according to the form mode. In add mode the contract is inserted and
        /// in update mode it is updated, each after a permission check for that action. In any
        /// other mode the properties are still copied from the screen but nothing is sent to the
        /// service.
        /// </summary>
        private void Save()
        {
            // The screen values must be copied into _contratoSelecionado before the service call,
            // or the service would get the state as it was when loaded.
            PreencherPropriedades(_contratoSelecionado);

            switch (FormMode)
            {
                case BoFormMode.fm_ADD_MODE:
                    // The permission check comes before the service call, and it uses a different
                    // security key for inserting than for updating.
                    _permissao.TemPermisssao(Seguranca.ConciliacaoDeCartaoContratoAdd, TipoDePermissaoEnum.Completa);
                    _servicoDeContratoDeCartaoDeCredito.Incluir(_contratoSelecionado);
                    break;
                case BoFormMode.fm_UPDATE_MODE:
                    _permissao.TemPermisssao(Seguranca.ConciliacaoDeCartaoContratoUpdate, TipoDePermissaoEnum.Completa);
                    _servicoDeContratoDeCartaoDeCredito.Atualizar(_contratoSelecionado);
                    break;
            }
        }

        /// <summary>
        /// Copies header fields into _contratoSelecionado and the three grid lists into currentRow.
        /// Save passes _contratoSelecionado as currentRow, so both end up on the same object.
        /// </summary>
        private void PreencherPropriedades(ContratoDeCartaoDeCredito currentRow)
        {
            _contratoDeCartaoForm.PreencherPropriedades<ContratoDeCartaoDeCredito>(_contratoSelecionado);
            // The cast expects the BindingList set by PreencherTelaDeProdutos. A data source of
            // any other type throws InvalidCastException, which cmdOK_Click shows as an error.
            var todosOsProdutos = (BindingList<ProdutoDoContrato>)ViewProdutos.DataSource;
            // A grid with no data source leaves the contract's current list in place instead of
            // clearing it.
            if (todosOsProdutos != null)
                currentRow.Produtos = todosOsProdutos.ToList();

            var todosOsTiposDeExtrato = (BindingList<TipoDeExtratoDoContrato>)ViewTipoDeExtrato.DataSource;
            if (todosOsTiposDeExtrato != null)
                currentRow.TiposDeExtrato = todosOsTiposDeExtrato.ToList();

            var todosOsPontosDeVenda = (BindingList<PontosDeVendaDoContrato>)ViewPontoDeVenda.DataSource;
            if (todosOsPontosDeVenda != null)
                currentRow.PontosDeVenda = todosOsPontosDeVenda.ToList();
        }

        /// <summary>
        /// Closes with OK only after Save returns. Any exception from permission, mapping or the
        /// service keeps the form open and shows the message.
        /// </summary>
        private void cmdOK_Click(object sender, EventArgs e)
        {
            try
            {
                Save();
                DialogResult = DialogResult.OK;
                Close();
            }
            catch (Exception ex)
            {
                this.ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Closes without saving; changes on screen are not copied into _contratoSelecionado.
        /// </summary>
        private void cmdCancel_Click(object sender, EventArgs e)
        {
            try
            {
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                this.ShowMessageError(ex);
            }
        }
        /// <summary>
        /// After the user confirms, takes the operator chosen in the combo and stores it on the
        /// contract. The service then loads that operator's layout products into the contract, and
        /// the products grid is rebound to show them.
        /// </summary>
        private void cmdCarregaProduto_Click(object sender, EventArgs e)
        {
            try
            {
                if (!this.ConfirmQuertion("Deseja carregar os produtos da operadora, Os produtos que já foram configuradas não serão substituidos.\nContinuar?"))
                    return;

                var operador = operadoraCombo.ObterSelecionadoGenerico<OperadoraDeCartao>();
                // A missing operator code stops the load with a message, before the contract or
                // the grid is touched.
                if (operador.Codigo == null)
                    throw new Exception("Selecione a operadora!");

                // The operator code must be set on the contract before the load, since the service
                // is given only the contract.
                _contratoSelecionado.OperadoraCodigo = operador.Codigo;

                _servicoDeContratoDeCartaoDeCredito.CarregarProdutosDoLayoutParaOContrato(_contratoSelecionado);
                // Rebinding is needed because the service may change the contract's Produtos list,
                // and the grid must show the result.
                PreencherTelaDeProdutos(_contratoSelecionado);
            }
            catch (Exception ex)
            {
                this.ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Binds the products grid to a contract's product list. A null argument falls back to
        /// _contratoSelecionado.
        /// </summary>
        private void PreencherTelaDeProdutos(ContratoDeCartaoDeCredito currentRow)
        {
            try
            {
                // The Begin/End pairs hold repaints and data refreshes while the data source is
                // swapped. The finally block ends them even when binding throws.
                ViewProdutos.BeginDataUpdate();
                ViewProdutos.BeginUpdate();

                if (currentRow == null)
                    currentRow = _contratoSelecionado;

                // A BindingList built from a list wraps that list rather than copying it, so grid
                // edits change currentRow.Produtos directly. A null Produtos makes the constructor
                // throw ArgumentNullException.
                grdProdutos.DataSource = new BindingList<ProdutoDoContrato>(currentRow.Produtos);
                
                // Column widths are fitted to the new data while updates are still on hold.
                ViewProdutos.BestFitColumns();
            }
            finally
            {
                ViewProdutos.EndDataUpdate();
                ViewProdutos.EndUpdate();
            }
        }
        /// <summary>
        /// Same binding pattern as the products grid, for the contract's statement types.
        /// </summary>
        private void PreencherTelaDeTipoDeExtrato(ContratoDeCartaoDeCredito currentRow)
        {
            try
            {
                ViewTipoDeExtrato.BeginDataUpdate();
                ViewTipoDeExtrato.BeginUpdate();

                if (currentRow == null)
                    currentRow = _contratoSelecionado;

                // The grid edits the contract's TiposDeExtrato list in place through the wrapping
                // BindingList.
                grdTipoDeExtrato.DataSource = new BindingList<TipoDeExtratoDoContrato>(currentRow.TiposDeExtrato);

                ViewTipoDeExtrato.BestFitColumns();
            }
            finally
            {
                ViewTipoDeExtrato.EndDataUpdate();
                ViewTipoDeExtrato.EndUpdate();
            }
        }
        /// <summary>
        /// Same binding pattern, for the contract's points of sale.
        /// </summary>
        private void PreencherTelaDePontoDeVenda(ContratoDeCartaoDeCredito currentRow)
        {
            try
            {
                ViewPontoDeVenda.BeginDataUpdate();
                ViewPontoDeVenda.BeginUpdate();

                if (currentRow == null)
                    currentRow = _contratoSelecionado;

                // The grid edits PontosDeVenda in place, and PreencherPropriedades reads it back
                // through ViewPontoDeVenda.DataSource.
                grdPontoDeVenda.DataSource = new BindingList<PontosDeVendaDoContrato>(currentRow.PontosDeVenda);

                ViewPontoDeVenda.BestFitColumns();
            }
            finally
            {
                ViewPontoDeVenda.EndDataUpdate();
                ViewPontoDeVenda.EndUpdate();
            }
        }
    }
}
#pragma warning restore 1591
