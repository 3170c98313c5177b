/*
 * Wires the bank payment contract form's lookups, combos and save flow. All of these work on the
 * shared _contratoBancarioDePagamento. ExibirEdicao loads a contract into the screen, and
 * salvarButton_Click copies screen values back into the same object before inserting or updating
 * it according to FormMode. Choosing a bank writes its code into that contract, refills the
 * remittance, return and DDA layout combos, and enables options tied to specific bank codes.
 * Account lookups are filtered by the chosen bank, and a picked account fills the agency, account
 * and check-digit edits. It also remembers the account id that saving stores.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.IntegracaosVanOnline.Vans;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Dominio.TiposDeEndereco;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using MeldeVel.UI.Sbo;
using Nampula.DI;
using Nampula.DI.B1.ChartOfAccounts;
using Nampula.DI.B1.Projects;
using Nampula.UI;
using Nampula.UI.Helpers;

namespace MeldeVel.UI.Pagamentos
{
    public partial class ContratosBancariosForm : Nampula.UI.Form
    {
        /// <summary>
        /// Binds a lookup to the risk account code and description edits, listing code and name
        /// columns.
        /// </summary>
        private void CriarListaDeSelecaoParaHistoricoContaContabil()
        {
            var contaContabil = new ChartOfAccount(Program.GetCompanyDb());
            var query = new TableQuery(contaContabil, false);
            // Only accounts flagged as postable (YES) are offered; other ledger accounts never
            // appear in the list.
            query.Where.Add(new QueryParam(contaContabil.Collumns[ChartOfAccount.FieldsName.Postable], Nampula.DI.B1.YesNoClass.ToYesNoString(Nampula.DI.B1.eYesNo.tYES)));
            
            var chooseFromListHelper = new ChooseFromListHelper(this.contaRiscoSacadoCodigoEdit,
                                                                this.contaRiscoSacadoDescricaoEdit,
                                                                query,
                                                                ChartOfAccount.FieldsName.AcctCode,
                                                                ChartOfAccount.FieldsName.AcctName,
                                                                "Conta Contábil");

            // The handler swaps the query's database name just before each fetch, so the database
            // used at construction only serves to build the query.
            chooseFromListHelper.BeforeTryGetRecord += chooseAny_BeforeTryGetRecord;
            chooseFromListHelper.VisbleColumns.Add(ChartOfAccount.FieldsName.AcctCode);
            chooseFromListHelper.VisbleColumns.Add(ChartOfAccount.FieldsName.AcctName);
        }

        /// <summary>
        /// Runs before each record fetch and points the helper's query at _empresaLogada.CompanyDb,
        /// replacing whatever database name the query was built with. A sender that is not a
        /// ChooseFromListHelper is ignored. Any exception cancels the fetch and is shown as an
        /// error.
        /// </summary>
        private void chooseAny_BeforeTryGetRecord(object sender, ChooseFromListEventArgs e)
        {
            try
            {
                var chooseFromList = (sender as ChooseFromListHelper);
                if(chooseFromList == null)
                    return;
                chooseFromList.Query.DbName = _empresaLogada.CompanyDb;
            }
            catch (Exception ex)
            {
                e.Cancel = true;
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Rebuilds the van API combo from every registered van API. Both ValidValues and
        /// Properties.Items are cleared, so repeated calls do not duplicate entries.
        /// </summary>
        private void PreencherComboVanIntegracaoApi()
        {
            var vansOnlineApis = _servicoVanOnlineApi.ObterTodas();

            cbVanApiCodigo.ValidValues.Clear();
            cbVanApiCodigo.Properties.Items.Clear();
            
            // Value 0 is the "not informed" sentinel. PreencherPropriedadesVanApi writes the same
            // 0 back when nothing is selected.
            cbVanApiCodigo.ValidValues.Add(0, "Não Informada");
            vansOnlineApis.ForEach(vanApi =>
            {
                cbVanApiCodigo.ValidValues.Add(vanApi.Id, vanApi.DescricaoApi);
            });
            
            // With no contract loaded, or a null VanApiCodigo, the combo falls back to the 0
            // sentinel entry.
            cbVanApiCodigo.Select(this._contratoBancarioDePagamento?.VanApiCodigo ?? 0, Nampula.UI.BoSearchKey.psk_ByValue);
        }
        
        /// <summary>
        /// Fills the form-item combo with a leading placeholder whose Codigo keeps its default
        /// value, so "Não Informado" maps to an empty choice.
        /// </summary>
        private void PreencherItensDeFormulario()
        {
            var todosItensDeFormulario = _todosOsSboItensDeFormulario.ObterTodos();
            
            // Insert mutates the list returned by ObterTodos, placing the placeholder at index 0
            // ahead of the real items.
            todosItensDeFormulario.Insert(0, new SboItensDeFormulario { Descricao = "Não Informado" });

            itemDeFormularioCombo.Properties.Items.Clear();
            itemDeFormularioCombo.PreencherComboCom(todosItensDeFormulario, c => c.Codigo, c => c.Descricao);
            // The combo is enabled only when a parameter is selected and its
            // DefinirItemDeFormulario is true; a null _parametroSelecionado disables it.
            itemDeFormularioCombo.Enabled = _parametroSelecionado is { DefinirItemDeFormulario: true };
        }

        /// <summary>
        /// Binds a project lookup to the project code and name edits. The query keeps only projects
        /// marked Active = YES.
        /// </summary>
        private void FormatChooseProjeto()
        {
            var projeto = new ProjectCode(Program.GetCompanyDb());
            var query = new TableQuery(projeto, false);
            query.Where.Add(new QueryParam(projeto.Collumns[ProjectCode.FieldsName.Active], Nampula.DI.B1.YesNoClass.ToYesNoString(Nampula.DI.B1.eYesNo.tYES)));
            
            var chooseFromListHelper = new ChooseFromListHelper(projetoEdit,
                                                                projetoNomeEdit,
                                                                query,
                                                                ProjectCode.FieldsName.PrjCode,
                                                                ProjectCode.FieldsName.PrjName,
                                                                "Projetos");

            chooseFromListHelper.BeforeTryGetRecord += ChooseProjeto_BeforeTryGetRecord;
            chooseFromListHelper.VisbleColumns.Add(ProjectCode.FieldsName.PrjCode);
            chooseFromListHelper.VisbleColumns.Add(ProjectCode.FieldsName.PrjName);
        }

        /// <summary>
        /// Same database swap as chooseAny_BeforeTryGetRecord, applied to the project lookup;
        /// errors cancel the fetch and are shown.
        /// </summary>
        private void ChooseProjeto_BeforeTryGetRecord(object sender, ChooseFromListEventArgs e)
        {
            try
            {
                var chooseFromList = (sender as ChooseFromListHelper);
                if(chooseFromList == null)
                    return;
                chooseFromList.Query.DbName = _empresaLogada.CompanyDb;
            }
            catch (Exception ex)
            {
                e.Cancel = true;
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Styles contract grid cells by default status. A branch default contract is drawn bold
        /// and blue, and this takes precedence when both flags are set. A company default contract
        /// is drawn bold, and every other row is regular.
        /// </summary>
        private void ViewContratos_CustomDrawCell(object sender, DevExpress.XtraGrid.Views.Base.RowCellCustomDrawEventArgs e)
        {
            try
            {
                var gridView = sender as DevExpress.XtraGrid.Views.Grid.GridView;
                // Handles that do not map to a data row are skipped. A null gridView falls through
                // to a null row below and also returns.
                if (gridView != null && !gridView.IsValidRowHandle(e.RowHandle))
                    return;

                var view = gridView?.GetRow(e.RowHandle) as ContratoBancarioDePagamento;
                
                if (view == null)
                    return;


                // A new Font is built from the current appearance font, so only the style changes
                // while the family and size are kept.
                if (view.ContratoPadraoDaFilial)
                {
                    e.Appearance.Font = new Font(e.Appearance.Font, FontStyle.Bold);
                    e.Appearance.ForeColor = Color.Blue;
                }
                else if (view.ContratoPadrao)
                {
                    e.Appearance.Font = new Font(e.Appearance.Font, FontStyle.Bold);
                }
                else
                {
                    e.Appearance.Font = new Font(e.Appearance.Font, FontStyle.Regular);
                }
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Reacts to a bank change. It loads the layouts for that bank, toggles the bank-specific
        /// checkboxes, and stores the bank code on the contract. With no ItemDoCombo selected, the
        /// code is null and every Obter* call falls back to its unfiltered overload, listing
        /// layouts of all banks.
        /// </summary>
        private void BancoCombo_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                var combo = sender as ComboBoxSimple;

                if (combo == null)
                    return;
                
                var itemSelecionado = combo.SelectedItem as ItemDoCombo;

                var layoutsRemessa = ObterLayoutsRemessa(itemSelecionado?.Codigo.ToString());
                var layoutsRetorno = ObterLayoutsRetorno(itemSelecionado?.Codigo.ToString());
                var layoutsDda = ObterLayoutDda(itemSelecionado?.Codigo.ToString());
                
                ExibirEsconderValidarInscricaoDoTitularDaContaNoCadastroDoBanco(itemSelecionado?.Codigo.ToString());
                ExibirEsconderCreditoEmContaRealTime(itemSelecionado?.Codigo.ToString());

                // The three layout combos are emptied before refilling, so layouts of the previous
                // bank cannot remain selectable.
                layoutDaRemessaCombo.Properties.Items.Clear();
                layoutRetornoCombo.Properties.Items.Clear();
                layoutDdaCombo.Properties.Items.Clear();

                // The contract already carries the new bank code when
                // PreencherComboVersaoApiSeNecessario runs.
                _contratoBancarioDePagamento.CodigoDoBanco = itemSelecionado?.Codigo.ToString();
                
                PreencherComboVersaoApiSeNecessario();

                layoutDaRemessaCombo.PreencherComboCom(layoutsRemessa, l => l.Key, l => l.Value);
                layoutRetornoCombo.PreencherComboCom(layoutsRetorno, l => l.Key, l => l.Value);
                layoutDdaCombo.PreencherComboCom(layoutsDda, l => l.Key, l => l.Value);

                // In view mode the combos are refilled without forcing a selection. In other modes
                // the first layout of each list is selected, which discards any earlier choice.
                if (FormMode == Nampula.UI.BoFormMode.fm_VIEW_MODE)
                    return;

                layoutDaRemessaCombo.SelectedIndex = 0;
                layoutRetornoCombo.SelectedIndex = 0;
                layoutDdaCombo.SelectedIndex = 0;
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Lists only DDA layouts. A null bank returns layouts of every bank; otherwise only that
        /// bank's layouts. The service result is cast to a key/text dictionary used as combo code
        /// and caption.
        /// </summary>
        private Dictionary<object, string> ObterLayoutDda(string banco = null)
        {
            var tiposLayoutRemessa = new List<int>
            {
                ((int)EnumTipoLayoutGenerico.LayoutDda).To<int>()
            };

            if (banco == null)
                return (Dictionary<object, string>)_servicoDoContrato.ObterLayouties(tiposLayoutRemessa);

            return (Dictionary<object, string>)_servicoDoContrato.ObterLayouties(tiposLayoutRemessa, banco);
        }

        /// <summary>
        /// Return layouts include combined remittance-and-return layouts, so a combined layout can
        /// appear in both the remittance and return combos.
        /// </summary>
        private Dictionary<object, string> ObterLayoutsRetorno(string banco = null)
        {
            var tiposLayoutRemessa = new List<int>
            {
                ((int)EnumTipoLayoutGenerico.LayoutRetorno).To<int>(),
                ((int)EnumTipoLayoutGenerico.LayoutRemessaERetorno).To<int>()
            };

            if (banco == null)
                return (Dictionary<object, string>)_servicoDoContrato.ObterLayouties(tiposLayoutRemessa);

            return (Dictionary<object, string>)_servicoDoContrato.ObterLayouties(tiposLayoutRemessa, banco);
        }

        /// <summary>
        /// Remittance layouts likewise include the combined remittance-and-return type, with the
        /// same null-bank fallback to all banks.
        /// </summary>
        private Dictionary<object, string> ObterLayoutsRemessa(string banco = null)
        {
            var tiposLayoutRemessa = new List<int>
            {
                ((int) EnumTipoLayoutGenerico.LayoutRemessa).To<int>(),
                ((int) EnumTipoLayoutGenerico.LayoutRemessaERetorno).To<int>()
            };

            if (banco == null)
                return (Dictionary<object, string>)_servicoDoContrato.ObterLayouties(tiposLayoutRemessa);

            return (Dictionary<object, string>)_servicoDoContrato.ObterLayouties(tiposLayoutRemessa, banco);
        }

        private void PreecherCodigosMovimentoRemessaCombo(List<CodigoDeMovimentoDeRemessa> todosCodigoMovimentoRemessa)
        {
            // Each entry is keyed by Codigo and shown as "Codigo - Descricao"; for example, code 5
            // with description X reads "5 - X".
            this.CodigoMovimentoRemessaCombo.PreencherComboCom(todosCodigoMovimentoRemessa, c => c.Codigo, c => c.Codigo + " - " + c.Descricao);
        }

        private void PreecherTipoDeEnderecoCombo(List<TipoDeEndereco> todosTiposDeEndereco)
        {
            this.TipoDeEnderecoCombo.PreencherComboCom(todosTiposDeEndereco, c => c.Codigo, c => c.Codigo + " - " + c.Descricao);
        }

        /// <summary>
        /// Creates two selection lists over the same company account collection, one searched by
        /// agency number and one by account number. Both share the before and after handlers, so
        /// picking from either edit fills agency, account, country and check digits alike.
        /// </summary>
        private void DefinirListaDeEscolhaParaContas()
        {
            var parametro = new ListaDeSelecaoParametroContaBancariaDaEmpresa("NumeroDaAgencia");
            var parametroConta = new ListaDeSelecaoParametroContaBancariaDaEmpresa("NumeroDaConta");
            
            this.agenciaEdit.CriarListaDeSelecaoPara(this, _todasContasBancariasEmpresa, parametro, AntesDeSelecionarUmaConta, AposSelecionarUmaConta);
            this.contaCorrenteEdit.CriarListaDeSelecaoPara(this, _todasContasBancariasEmpresa, parametroConta, AntesDeSelecionarUmaConta, AposSelecionarUmaConta);
        }

        /// <summary>
        /// Copies the chosen company account into the edits and keeps its id for saving.
        /// </summary>
        private void AposSelecionarUmaConta(object arg1, ListaDeSelecaoEventArg<ContaBancariaDaEmpresa> contaArg)
        {
            try
            {
                if (contaArg.ObjetoSelecionado == null)
                    return;

                // Kept in a field because saving runs later; PreencherIdContaBancaria copies it
                // onto the contract.
                _contaBancariaSelecionada = contaArg.ObjetoSelecionado.ContaBancariaId;

                // Check digits come from the dedicated fields when filled. Otherwise they come
                // from the text after the first dash. Example: account "12345-6" with an empty
                // DigitoVerificadoDaConta gives digit "6" and edit value "12345". NumeroDaConta is
                // dereferenced without a null check, so a null account number ends in the catch
                // with an error message.
                var digitoVerificadoDaContaOD = string.IsNullOrEmpty(contaArg.ObjetoSelecionado.DigitoVerificadoDaConta) && contaArg.ObjetoSelecionado.NumeroDaConta.Contains('-') ? contaArg.ObjetoSelecionado.NumeroDaConta.Split('-')[1] : contaArg.ObjetoSelecionado.DigitoVerificadoDaConta;
                var digitoVerificadoDaAgenciaOD = string.IsNullOrEmpty(contaArg.ObjetoSelecionado.DigitoVerificadoDaAgencia) && contaArg.ObjetoSelecionado.NumeroDaAgencia?.Contains('-') == true ? contaArg.ObjetoSelecionado.NumeroDaAgencia.Split('-')[1] : contaArg.ObjetoSelecionado.DigitoVerificadoDaAgencia;
                
                // Only the part before the first dash goes into the number edits. A null agency
                // number becomes an empty string.
                this.contaCorrenteEdit.EditValue = contaArg.ObjetoSelecionado.NumeroDaConta.Split('-')[0];
                this.agenciaEdit.EditValue = contaArg.ObjetoSelecionado.NumeroDaAgencia?.Split('-')[0] ?? string.Empty;
                this.paisBancoEdit.EditValue = contaArg.ObjetoSelecionado.CodigoDoPais;
                this.agenciaDigitoEdit.EditValue = digitoVerificadoDaAgenciaOD;
                this.contaDigitoEdit.EditValue = digitoVerificadoDaContaOD;
            }
            catch (Exception exception)
            {
                ShowMessageError(exception);
            }
           
        }

        /// <summary>
        /// Runs before the account list opens. Without a selected bank it stops the list and
        /// reports "Por favor selecione um banco" through the catch below. Otherwise it restricts
        /// the list to accounts whose CodigoDoBanco equals the selected bank's code.
        /// </summary>
        private void AntesDeSelecionarUmaConta(object arg1, ListaDeSelecaoEventArg<ContaBancariaDaEmpresa> contaArg)
        {
            try
            {
                var codigoDoBanco = bancoCombo.ObterCodigo<string>();

                if (codigoDoBanco == null)
                {
                    contaArg.PararExecucao = true;
                    throw new Exception("Por favor selecione um banco");
                }

                // The condition list is replaced rather than appended, so any earlier condition is
                // dropped.
                var condictions = new List<CondicaoListaDeSelecao>
                {
                    new CondicaoListaDeSelecao
                    {
                        Operacao = CondicaoOperacaoEnum.Igual,
                        Propriedade = "CodigoDoBanco",
                        ValorDaPropriedade = codigoDoBanco
                    }
                };

                contaArg.CondicaoLista = condictions;
            }
            catch (Exception exception)
            {
                ShowMessageError(exception);
            }
        }

        /// <summary>
        /// After a house bank account record is picked, copies its country, branch check digit and
        /// account check digit into the edits. Failures go to the status bar, not to a dialog.
        /// </summary>
        private void ListaEscolhaParaContaCorrente_AfterTryGetRecord(object sender, ChooseFromListEventArgs e)
        {
            try
            {
                var paisBanco = e.Record[Nampula.DI.B1.Banks.HouseBankAccount.FieldsName.Country].ToString();
                var branchChk = e.Record[Nampula.DI.B1.Banks.HouseBankAccount.FieldsName.BranchChk].ToString();
                var accountChk = e.Record[Nampula.DI.B1.Banks.HouseBankAccount.FieldsName.AccountChk].ToString();
                this.paisBancoEdit.EditValue = paisBanco;
                this.agenciaDigitoEdit.EditValue = branchChk;
                this.contaDigitoEdit.EditValue = accountChk;
            }
            catch (Exception ex)
            {
                SetTextOnStatusBar(ex.Message, Nampula.UI.BoMessageTime.bmt_Short, Nampula.UI.BoStatusBarMessageType.smt_Error);
            }
        }

        /// <summary>
        /// Cancels the account lookup while no ItemDoCombo bank is selected and shows a short
        /// status-bar error.
        /// </summary>
        private void ListaEscolhaParaContaCorrente_BeforeTryGetRecord(object sender, ChooseFromListEventArgs e)
        {
            try
            {
                if (this.bancoCombo.SelectedItem == null || !(this.bancoCombo.SelectedItem is ItemDoCombo))
                {
                    e.Cancel = true;
                    SetTextOnStatusBar("Selecione um banco", Nampula.UI.BoMessageTime.bmt_Short, Nampula.UI.BoStatusBarMessageType.smt_Error);
                    return;
                }
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Loads a contract for editing. Contracts whose PagamentoOnlineApi is false or null get
        /// their API fields reset before display: test environment, empty version and certificate
        /// 0.
        /// </summary>
        private void ExibirEdicao(ContratoBancarioDePagamento contrato)
        {
            if(contrato.PagamentoOnlineApi != true)
            {
                contrato.PagamentoOnlineApi = false;
                contrato.TipoAmbienteApi = EnumTipoAmbienteProcessoApi.Teste.To<int>();
                contrato.VersaoApi = string.Empty;
                contrato.CertificadoApi = 0;
            }

            // The contract becomes the shared instance that the bank combo handler and
            // salvarButton_Click later read and write.
            _contratoBancarioDePagamento = contrato;

            _formularioContrato.PreencherTela(contrato);

            // Layouts are selected after PreencherTela, and the bank-dependent toggles use the
            // contract's own bank code.
            SelecionarLayoutsDoContrato(contrato);
            ExibirEsconderCreditoEmContaRealTime(contrato.CodigoDoBanco);
            ExibirEsconderValidarInscricaoDoTitularDaContaNoCadastroDoBanco(contrato.CodigoDoBanco);
            MostreONomeDoProximoArquivo();
        }

        private void SelecionarLayoutsDoContrato(ContratoBancarioDePagamento contrato)
        {
            SelecionarLayout(layoutDaRemessaCombo, contrato.CodigoDoLayoutDaRemessa);
            SelecionarLayout(layoutRetornoCombo, contrato.CodigoDoLayoutDeRetorno);
            SelecionarLayout(layoutDdaCombo, contrato.CodigoDoLayoutDeDda);
        }

        /// <summary>
        /// Clears the combo first, then selects the entry whose code matches the contract's layout
        /// code.
        /// </summary>
        private static void SelecionarLayout(ComboBoxSimple comboDeLayout, string codigoDoLayout)
        {
            comboDeLayout.EditValue = null;
            comboDeLayout.AtribuirElementoPorCodigo(codigoDoLayout);
        }

        private void ExibirEsconderCreditoEmContaRealTime(string codigoDoBanco)
        {
            // Real-time account credit is enabled only when the bank code is exactly "237"; a null
            // or empty code disables it.
            chkCreditoEmContaRealtime.Enabled = !string.IsNullOrEmpty(codigoDoBanco) && codigoDoBanco.Equals("237");
        }

        private void ExibirEsconderValidarInscricaoDoTitularDaContaNoCadastroDoBanco(string codigoDoBanco)
        {
            // The account-holder registration validation option is enabled only for bank code
            // exactly "341"; a null or empty code disables it.
            cbTipoValidacaoInscricaoTitularNoBanco.Enabled = !string.IsNullOrEmpty(codigoDoBanco) && codigoDoBanco.Equals("341");
        }

        /// <summary>
        /// Saves the contract. The steps are: permission check, van file-name validation, then
        /// copying the screen into the shared contract. It then inserts or updates by FormMode,
        /// reloads the list and switches the form to display mode. Any exception stops the sequence
        /// and is shown.
        /// </summary>
        private void salvarButton_Click(object sender, EventArgs e)
        {
            try
            {
                _permissao.TemPermisssao(Seguranca.PagamentoContratoUpdate, TipoDePermissaoEnum.SomenteLeitura, true);
                
                // A false result, meaning a declined file-name suggestion, clears the controls and
                // returns without saving.
                var nomeDoArquivoValido = ValidarNomeArquivoVanComNomeArquivoRemessaSeNecessario();

                if(!nomeDoArquivoValido)
                {
                    this.LimparControles();
                    return;
                }

                // The generic screen fill comes first. The account id and the API, van and DDA
                // values are written afterwards, so they override whatever PreencherPropriedades
                // set for those fields.
                _formularioContrato.PreencherPropriedades(_contratoBancarioDePagamento);

                PreencherIdContaBancaria();
                PreencherPropriedadesApi();
                PreencherPropriedadesVanApi();
                PreencherPropriedadesDdaApi();

                // Add mode inserts and update or edit mode updates. In any other mode nothing is
                // written, yet the post-save steps and success message still run.
                if (FormMode == Nampula.UI.BoFormMode.fm_ADD_MODE)
                {
                    _servicoDoContrato.Incluir(_contratoBancarioDePagamento);
                }

                var isUpdateMode = (FormMode == Nampula.UI.BoFormMode.fm_UPDATE_MODE) || (FormMode == Nampula.UI.BoFormMode.fm_EDIT_MODE);

                if (isUpdateMode)
                    _servicoDoContrato.Atualizar(_contratoBancarioDePagamento);

                // Reloads the contract list, locks the controls, focuses the saved contract and
                // shows it read-only, in that order.
                PreencheContratoBancario();
                DesativarControles();
                FocarNoContrato(_contratoBancarioDePagamento);
                ExibirContratoModoExibicao(_contratoBancarioDePagamento);
                AtivarFormaDePagamento(false);
               
                ShowSucessfullMessage("Operação realizada com sucesso.");

            }
            catch (Exception exception)
            {
                ShowMessageError(exception);
            }
        }

        private void PreencherIdContaBancaria()
        {
            _contratoBancarioDePagamento.ContaBancariaId = _contaBancariaSelecionada;
        }

        /// <summary>
        /// Validates van file-name templates before saving. When van integration and exact-name
        /// search are both checked, an empty template throws and a filled one is checked by the van
        /// service. If integration is off, or exact-name search for payment return is on, it
        /// returns true without comparing names.
        /// </summary>
        private bool ValidarNomeArquivoVanComNomeArquivoRemessaSeNecessario()
        {
            var verificarBuscaApiPorNomeExatoDoRetorno = chkIntegracaoVanApi.Checked && chkBuscarArquivoRetornoPagamentoPorNomeConfigurado.Checked;
            
            if(verificarBuscaApiPorNomeExatoDoRetorno && string.IsNullOrWhiteSpace(lblSugestaoNomeRemessa.Text))
                throw new Exception("Informe o template do nome do arquivo de retorno de pagamento para utilizar a busca pelo nome exato configurado.");

            var verificarBuscaApiPorNomeExatoDoRetornoDda = chkIntegracaoVanApi.Checked && chkBuscarArquivoRetornoDdaPorNomeConfigurado.Checked;

            if (verificarBuscaApiPorNomeExatoDoRetornoDda && string.IsNullOrWhiteSpace(lblTemplateNomeArquivoRetornoDdaVan.Text))
                throw new Exception("Informe o template do nome do arquivo de retorno de DDA para utilizar a busca pelo nome exato configurado.");

            if (verificarBuscaApiPorNomeExatoDoRetorno)
                _servicoVanOnlineApi.ValidarTemplateDoNomeDoArquivoVan(lblSugestaoNomeRemessa.Text);

            if (verificarBuscaApiPorNomeExatoDoRetornoDda)
                _servicoVanOnlineApi.ValidarTemplateDoNomeDoArquivoVan(lblTemplateNomeArquivoRetornoDdaVan.Text);

            if (!chkIntegracaoVanApi.Checked || chkBuscarArquivoRetornoPagamentoPorNomeConfigurado.Checked)
                return true;

            // Compares the suggested remittance-name template with the typed file name. A
            // non-empty result is a question shown as Yes/No, and answering No returns false,
            // which aborts the save.
            var nomeDoArquivoSugeridoRemessaVan = _servicoVanOnlineApi.ValidarNomeArquivoRemessaComNomeArquivoVan(lblSugestaoNomeRemessa.Text, nomeDoArquivoEdit.Text);

            if (!string.IsNullOrEmpty(nomeDoArquivoSugeridoRemessaVan))
                return MessageBox(nomeDoArquivoSugeridoRemessaVan, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes;

            return true;
        }

        private void PreencherPropriedadesVanApi()
        {
            // With no selection the code falls back to 0, the same "not informed" sentinel added
            // in PreencherComboVanIntegracaoApi.
            var vanApiCodigoSelecionado = cbVanApiCodigo?.Selected?.Value.To<int?>() ?? 0;

            _contratoBancarioDePagamento.VanApiCodigo = vanApiCodigoSelecionado;
        }

        /// <summary>
        /// Copies API settings from the combos into the contract. Missing selections default to an
        /// empty version, environment 0, certificate 0 and an empty webhook version.
        /// </summary>
        private void PreencherPropriedadesApi()
        {
            var versao = cbVersaoApi?.Selected?.Value?.ToString() ?? "";
            var tipoAmbiente = Convert.ToInt32(cbTipoAmbienteApi.Selected?.Value ?? 0);
            var certificado = Convert.ToInt32(cbCertificadoApi.Selected?.Value ?? 0);

            _contratoBancarioDePagamento.VersaoApi = versao;
            _contratoBancarioDePagamento.TipoAmbienteApi = tipoAmbiente;
            _contratoBancarioDePagamento.CertificadoApi = certificado;
            _contratoBancarioDePagamento.ApiWebHookVersao = cbVersaoWebHook.Selected?.Value?.ToString() ?? string.Empty;
        }
    }
}
