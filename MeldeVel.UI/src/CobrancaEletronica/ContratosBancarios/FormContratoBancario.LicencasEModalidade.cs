/*
 * Partial form code for the bank contract screen that handles remittance actions, licences and the
 * billing mode. When focus leaves a row in the commands grid, the statuses ticked for that command
 * are saved into `_acoesDaRemessa`, and the focused command's statuses are then loaded into the
 * status grid. Licences come from the bank import dialog and are removed from the licences grid.
 * After each licence change, `PreencherGridDeLicencas` rebinds the grid and rebuilds the mode
 * combo from the modes that remain. Choosing a mode runs `SetDefaultLicense`, which enables, hides
 * or blocks controls through `SetEnable` and then fills the licence data and layout combos.
 */
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using FastReport.Data;
using FluentValidation;
using MeldeVel.Dominio.CobrancaBancaria;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using CheckBox = Nampula.UI.CheckBox;

namespace MeldeVel.UI.CobrancaEletronica.ContratosBancarios
{
    public partial class FormContratoBancario : Nampula.UI.Form
    {
        private void ViewActions_FocusedRowChanged(object sender, FocusedRowChangedEventArgs e)
        {
            try
            {
                GridView gridView = sender as GridView;

                // A negative previous handle means no data row was focused before, so there is
                // nothing to save. The statuses ticked in the status grid still belong to the
                // command that just lost focus.
                if (e.PrevFocusedRowHandle >= 0)
                {
                    object row = gridView?.GetRow(e.PrevFocusedRowHandle);
                    if (row is ContratoBancarioComandoDaRemessa comandoAnt)
                    {
                        // The command's action list is rebuilt from the ticked statuses rather
                        // than merged. Unticked statuses disappear from the list.
                        if (_acoesDaRemessa.ContainsKey(comandoAnt.Codigo))
                        {
                            // This is a copy of the old list, so existing action codes can still
                            // be looked up after the dictionary entry is replaced below.
                            List<ContratoBancarioAcoesDaRemessa> tmpAcoinsDentroComandoAnterior = _acoesDaRemessa[comandoAnt.Codigo].ToList();
                            _acoesDaRemessa[comandoAnt.Codigo] = new List<ContratoBancarioAcoesDaRemessa>();

                            List<ContratoBancarioComandoDaRemessaStatus> tmpStatus = (List<ContratoBancarioComandoDaRemessaStatus>)ViewStatus.GridControl.DataSource;
                            if (tmpStatus.Any())
                            {
                                foreach (var comando in tmpStatus.Where(x => x.Sel))
                                {

                                    // An action keeps its stored `Codigo` when the same command
                                    // and status were already present; otherwise it gets 0. For
                                    // example, command 5 holds status 2 (code 17) and status 3
                                    // (code 18). The user now ticks statuses 2 and 4. The result
                                    // is status 2 with code 17 and status 4 with code 0, and
                                    // status 3 is dropped.
                                    var acaoExiste = tmpAcoinsDentroComandoAnterior.FirstOrDefault(a => a.OcorrenciaCodigo == comandoAnt.Codigo && a.Status == comando.Codigo);
                                    int acaoCodigoLinhaJaExiste = acaoExiste?.Codigo ?? 0;
                                    _acoesDaRemessa[comandoAnt.Codigo].Add(new ContratoBancarioAcoesDaRemessa()
                                    {
                                        Codigo = acaoCodigoLinhaJaExiste,
                                        ContratoCodigo = _contratoBancario.Codigo,
                                        Status = comando.Codigo,
                                        OcorrenciaCodigo = comandoAnt.Codigo,
                                        OcorrrenciaNome = comandoAnt.Descricao,
                                        AlteraVencimento = comandoAnt.AlteraVencimento,
                                        AlteraCampo = comandoAnt.AlteraCampo,
                                        AlteraDesconto = comandoAnt.AlteraDesconto,
                                        AlteraAbatimento = comandoAnt.AteraAbatimento,
                                        ProcessamentoAutomatico = comandoAnt.ProcessamentoAutomatico,
                                        InclusaoDeProtestoNegativacao = comandoAnt.InclusaoDeProtestoNegativacao,
                                        InclusaoDeVendor = comandoAnt.InclusaoDeVendor,
                                    });
                                }
                            }

                        }
                        else
                        {
                            // This is the first time the command is left, so every ticked status
                            // becomes a new action with the default `Codigo`.
                            _acoesDaRemessa.Add(comandoAnt.Codigo, new List<ContratoBancarioAcoesDaRemessa>());

                            List<ContratoBancarioComandoDaRemessaStatus> tmpStatus = (List<ContratoBancarioComandoDaRemessaStatus>)ViewStatus.GridControl.DataSource;
                            if (tmpStatus.Any())
                            {
                                foreach (var item in tmpStatus.Where(x => x.Sel))
                                {
                                    _acoesDaRemessa[comandoAnt.Codigo].Add(new ContratoBancarioAcoesDaRemessa()
                                    {
                                        ContratoCodigo = _contratoBancario.Codigo,
                                        Status = item.Codigo,
                                        OcorrenciaCodigo = comandoAnt.Codigo,
                                        OcorrrenciaNome = comandoAnt.Descricao,
                                        AlteraVencimento = comandoAnt.AlteraVencimento,
                                        AlteraCampo = comandoAnt.AlteraCampo,
                                        AlteraDesconto = comandoAnt.AlteraDesconto,
                                        AlteraAbatimento = comandoAnt.AteraAbatimento,
                                        ProcessamentoAutomatico = comandoAnt.ProcessamentoAutomatico,
                                        InclusaoDeProtestoNegativacao = comandoAnt.InclusaoDeProtestoNegativacao,
                                        InclusaoDeVendor = comandoAnt.InclusaoDeVendor,
                                    });
                                }
                            }
                        }
                    }
                }

                // If the newly focused row is not a command, the method returns here. The status
                // grid then keeps showing the previous command's statuses.
                var selt = (gridView?.GetRow(e.FocusedRowHandle)) as ContratoBancarioComandoDaRemessa;
                if (selt == null)
                    return;

                // The statuses are rebuilt for the focused command and stored on it. The same list
                // is bound to the status grid, so ticks land on the command's own list.
                var status = ObterComandosDaRemessaStatus(selt);

                selt.Status = status;
                grdStatus.DataSource = status;

                ViewStatus.BestFitColumns();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// A changed flag of a command or a ticked status is a change of the contract; the
        /// actions are folded in from the grids when the contract is filled.
        /// </summary>
        private void ViewActions_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            try
            {
                AtualizaFormularioParaModoUpdate();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Same as the command grid: a ticked or unticked status only marks the contract as
        /// changed.
        /// </summary>
        private void ViewStatus_CellValueChanged(object sender, CellValueChangedEventArgs e)
        {
            try
            {
                AtualizaFormularioParaModoUpdate();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// The example name shown beside the pattern is recomputed each time the pattern field is
        /// validated.
        /// </summary>
        private void txtFileName_Validated(object sender, EventArgs e)
        {
            try
            {
                PreencherProximoNomeDeArquivo();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void PreencherProximoNomeDeArquivo()
        {
            txtNextFileName.Text = ObterExemploDeNomeDeArquivoDeRemessa();
        }

        private string ObterExemploDeNomeDeArquivoDeRemessa()
        {
            // The service receives the typed pattern, a fixed 1, and the value of the sequence
            // field converted with `To<int>`. The returned name is only displayed; nothing is
            // saved here.
            var proximoNomeDeArquivo = _servicoDeRemessaDeCobranca.ObterNomeDoArquivo(txtRemittanceFileName.Text, 1, txtSequencialRemittance.EditValue.To<int>());
            return proximoNomeDeArquivo;
        }

        /// <summary>
        /// Rebuilds the mode combo from the modes that have a licence plus NaoDefinido, which is always
        /// offered. The licences grid refresh calls it again.
        /// </summary>
        private void CriarEAdicionarMenuLicencas()
        {
            ContextMenuStrip contextMenu = new ContextMenuStrip();

            // The add-licence button has no direct action. Its click opens this menu, whose only
            // item is importing from the bank.
            ToolStripMenuItem menuDoBanco = new ToolStripMenuItem("Importar do Banco");
            contextMenu.Items.Add(menuDoBanco);
            menuDoBanco.Click += MenuDoBanco_Click;

            cmdAddLicense.ContextMenuStrip = contextMenu;

            List<BaseParaEnumerador<ModalidadeDeBoletoEnum>> enumeradores = _todosOsEnumeradores
                .ObterTodos<ModalidadeDeBoletoEnum>()
                .Where(p => _contratoBancario.Licencas.Any(c => c.ModalidadeEnum == p.ID) || p.ID == ModalidadeDeBoletoEnum.NaoDefinido)
                .ToList();

            var BaseParaEnumeradores = enumeradores.ToDictionary(p => p.ID, p => p.Description).ToList();

            // The combo is cleared first, so repeated refreshes after licence changes do not
            // duplicate entries.
            cboMode.ValidValues.Clear();

            cboMode.SelectedValueChanged += new EventHandler(cboMode_SelectedValueChanged);
            BaseParaEnumeradores.ForEach(m =>
            {
                cboMode.ValidValues.Add(m.Key, m.Value);
            });

            // A contract flagged as `OutrosRecebiveis` shows that mode even if its stored mode is
            // different.
            cboMode.Select(ObterModalidadeSelecionadaDoContrato());
        }

        /// <summary>
        /// The `EhOutrosRecebiveis` flag takes precedence over `ModalidadeEnum` when deciding which
        /// mode the combo starts on.
        /// </summary>
        private ModalidadeDeBoletoEnum ObterModalidadeSelecionadaDoContrato()
        {
            return _contratoBancario.EhOutrosRecebiveis
                ? ModalidadeDeBoletoEnum.OutrosRecebiveis
                : _contratoBancario.ModalidadeEnum;
        }

        private void MenuDoBanco_Click(object sender, EventArgs e)
        {
            try
            {
                // Contracts whose licence origin is a file cannot take bank licences. The
                // exception text reaches the user through `ShowMessageError`.
                if (_contratoBancario.OrigemDaLicencaEnum == OrigemDaLicencaDoContratoEnum.OrigemArquivo)
                {
                    throw new Exception("Licença não permitida para contrato com licença origem arquivo vinculada");
                }
                var frmContratoBancarioLicencaBanco = new FormContratoBancarioLicencaBanco(_contratoBancario, _servicoDeContaCorrente, _todosOsEnumeradores, _todasListaDeSelecaoEmpresaLocal);

                // On cancel, nothing is refreshed. After OK, the grid, the company fields and the
                // fine/interest checks are all refilled from `_contratoBancario`.
                if (frmContratoBancarioLicencaBanco.ShowDialog(this) != DialogResult.OK)return;

                // `_atualizandoLicenca` is true while the refill runs and is set back to false
                // afterwards.
                _atualizandoLicenca = true;
                PreencherGridDeLicencas();
                PreecherControlesDaEmpresa();
                PreencherMultaJurosPercentualSeNecessario();
                AtualizaFormularioParaModoUpdate();
                _atualizandoLicenca = false;

            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void PreencherMultaJurosPercentualSeNecessario()
        {
            try
            {
                // With no licences, a default-constructed licence is used, so the bank and layout
                // checks run on empty values.
                var licenca = _contratoBancario.Licencas.FirstOrDefault() ?? new ContratoBancarioLicenca();

                // Both checks are overwritten together. They are ticked only when the first
                // licence is Santander and has a PIX layout; in every other case both are
                // unticked.
                chkCodigoMultaPercentual.Checked = chkCodigoJuroTaxaMensal.Checked = _servicoDeContratoBancario.EhSantander(licenca.BancoCodigo) && _servicoDeContratoBancario.EhLayoutPix(licenca.LayoutRemessa);

                DesabilitarJurosMensalSeNecessario();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void DesabilitarJurosMensalSeNecessario()
        {
            var licenca = _contratoBancario.Licencas.FirstOrDefault() ?? new ContratoBancarioLicenca();

            // Monthly interest stays enabled unless the first licence's properties set
            // `NaoHabilitaJurosMes`.
            chkCodigoJuroTaxaMensal.Enabled = !licenca.PropriedadeDaLicenca.NaoHabilitaJurosMes;
         }

        private void PreecherControlesDaEmpresa()
        {
            try
            {
                // A missing `EmpresaLocal` ends up in the catch below, and the fields keep their
                // previous values.
                txtCompany.EditValue = _contratoBancario.EmpresaLocal.Codigo;
                txtCompanyName.EditValue = _contratoBancario.EmpresaLocal.NomeDaEmpresa;
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// The licences' columns, by the names that PreencherPropriedadesDaLicenca shows, hides and
        /// relabels; the branch and the other information are typed in the grid.
        /// </summary>
        private void FormatarGridLicencas()
        {
            // The Modalidade column shows a combo that maps each mode's integer ID to its
            // description. Only Agência and Outras Informações accept edits.
            ViewLicense.DefinirColunasCom<ContratoBancarioLicenca>()
                .IncluirCampo(l => l.ModalidadeId, "Modalidade").ComoCombo(_todasAsModalidadeDeBoleto, m => m.ID.To<int>(), m => m.Description)
                .IncluirCampo(l => l.NomeDoArquivo, "Arquivo")
                .IncluirCampo(l => l.OrigemBanco, "Origem Banco").ComoBooleano()
                .IncluirCampo(l => l.BancoCodigo, "Banco")
                .IncluirCampo(l => l.CarteiraCodigo, "Carteira")
                .IncluirCampo(l => l.CarteiraNome, "Nome da Carteira")
                .IncluirCampo(l => l.LayoutRemessa, "Layout de Remessa")
                .IncluirCampo(l => l.Agencia, "Agência").PermitirEdicao()
                .IncluirCampo(l => l.OutrasInformacoes, "Outras Informações").PermitirEdicao()
                .IncluirCampo(l => l.SacadorAvalista, "Sacador Avalista")
                .IncluirCampo(l => l.CnpjCpfSacador, "CNPJ/CPF do Sacador");
        }

        private void PreencherGridDeLicencas()
        {
            // The grid is bound directly to the contract's licence list, so edits in the editable
            // columns change the licences in place.
            grdLicense.DataSource = _contratoBancario.Licencas;
            ViewLicense.RefreshData();
            ViewLicense.BestFitColumns();
            // The mode combo is rebuilt here, so it only lists modes that still have a licence
            // after an import or removal.
            CriarEAdicionarMenuLicencas();
        }

        private void cmdAddLicense_Click(object sender, EventArgs e)
        {
            try
            {
                var ctrl = sender as Control;
                if (ctrl == null)
                    return;

                // The menu built by `CriarEAdicionarMenuLicencas` is shown 10 pixels inside the
                // button's top-left corner.
                ctrl.ContextMenuStrip.Show(ctrl, new System.Drawing.Point(10, 10));
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void cmdRemoveLicense_Click(object sender, EventArgs e)
        {
            try
            {
                var selected = ViewLicense.GetFocusedRow();
                var contratoLicenca = selected as ContratoBancarioLicenca;
                if (contratoLicenca == null)
                    throw new Exception("Não há licença selecionda.");

                if (MessageBox("Deseja remover a licença?", MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.No)
                    return;

                // The kept licences must differ from the selected one in both `ModalidadeId` and
                // `Codigo`. Any licence sharing either value is also removed. With (mode 1, code
                // 10), (1, 11), (2, 10) and (2, 12), removing (1, 10) keeps only (2, 12).
                var Licencas = _contratoBancario.Licencas.Where(l => l.ModalidadeId != contratoLicenca.ModalidadeId && l.Codigo != contratoLicenca.Codigo).ToList();
                _contratoBancario.Licencas = Licencas;
                PreencherGridDeLicencas();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void SetEnable(ModalidadeDeBoletoEnum modalidade)
        {
            // `OutrosRecebiveis` is the only mode that switches the form into its reduced set of
            // controls.
            var habilitarCamposGerarBoleto = modalidade == ModalidadeDeBoletoEnum.OutrosRecebiveis;
            // File and remittance fields are enabled only for modes other than `NaoDefinido`,
            // `SemRegistro` and `OutrosRecebiveis`. With `SemRegistro`, the file, bill and journal
            // tabs are all disabled.
            var visibilidadeFile = modalidade != ModalidadeDeBoletoEnum.NaoDefinido && modalidade != ModalidadeDeBoletoEnum.SemRegistro && !habilitarCamposGerarBoleto;

            tblFile.PageEnabled = tbRemittanceAction.PageEnabled = txtBranch.Enabled = txtTransferorCode.Enabled = txtAccount.Enabled =
                    txtOtherInfo1.Enabled = txtOtherInfo2.Enabled = chkBankGenerateOurNumber.Enabled =
                    txtBeginOurNumber.Enabled = txtNextOurNumber.Enabled = txtEndOurNumber.Enabled = placePaymentEdit.Enabled = visibilidadeFile;

            // Bill and journal tabs stay enabled for `OutrosRecebiveis` as well, even though its
            // file fields are disabled.
            tblBillOfExchange.PageEnabled = tblJournalEntry.PageEnabled = visibilidadeFile || habilitarCamposGerarBoleto;

            if (habilitarCamposGerarBoleto) BloquearCamposSemRelacaoComOutrosRecebiveis();
            else LiberarCamposSemRelacaoComOutrosRecebiveis();
        }

        private void BloquearCamposSemRelacaoComOutrosRecebiveis()
        {
            ExibirAbasSemRelacaoComOutrosRecebiveis(exibir: false);
            // The tab selection moves to the companies page, since the tab selected before may be
            // among those just hidden.
            accountDeterminationTabControl.SelectedTabPage = companiesPage;

            foreach (var campo in ObterCamposDoBoletoSemRelacaoComOutrosRecebiveis())
            {
                campo.Enabled = false;
                // Checkboxes are also unticked. Unblocking later re-enables them but does not
                // restore their ticks.
                if (campo is CheckBox checkBox) checkBox.Checked = false;
            }

            // This flag records that the controls were blocked, so
            // `LiberarCamposSemRelacaoComOutrosRecebiveis` only acts after a real block.
            _camposBloqueadosParaOutrosRecebiveis = true;
        }

        private void LiberarCamposSemRelacaoComOutrosRecebiveis()
        {
            // Unless the form was blocked for `OutrosRecebiveis`, switching between other modes
            // leaves these tabs and controls as they are.
            if (!_camposBloqueadosParaOutrosRecebiveis) return;
            ExibirAbasSemRelacaoComOutrosRecebiveis(exibir: true);
            foreach (var campo in ObterCamposDoBoletoSemRelacaoComOutrosRecebiveis()) campo.Enabled = true;

            _camposBloqueadosParaOutrosRecebiveis = false;
        }

        private void ExibirAbasSemRelacaoComOutrosRecebiveis(bool exibir)
        {
            tblFile.PageVisible = tbRemittanceAction.PageVisible = boeDiscountFinePage.PageVisible =
                boeLayoutPage.PageVisible = accountGeneralPage.PageVisible = parametersPage.PageVisible =
                xtraTabPage1.PageVisible = xtraTabPage2.PageVisible = exibir;
        }

        private List<Control> ObterCamposDoBoletoSemRelacaoComOutrosRecebiveis()
        {
            var camposHabilitados = new List<Control>()
            {
                chkImprimirModeloFaturaComBoleto,
                cmdModeloFatura,
                txtMinimumPay,
            };

            // `Controls` lists only the page's direct children, so controls nested inside
            // containers on the page are not blocked. The three listed controls stay usable for
            // `OutrosRecebiveis`.
            return boeGeneralPage.Controls.Cast<Control>().Where(campo => !camposHabilitados.Contains(campo)).ToList();
        }

        private void cboMode_SelectedValueChanged(object sender, EventArgs e)
        {
            try
            {
                var mode = (ModalidadeDeBoletoEnum)cboMode.Selected.Value;

                // For file-origin contracts, `SetDefaultLicense` runs only on the first change
                // while the form is open. Later changes return here and also skip the recurrence
                // and card-brand updates below.
                if (_contratoBancario.OrigemDaLicencaEnum == OrigemDaLicencaDoContratoEnum.OrigemArquivo)
                {
                    if (_excessaoLicencaDisparada) return;
                    _excessaoLicencaDisparada = true;
                    SetDefaultLicense(mode);
                }
                else
                {
                    SetDefaultLicense(mode);
                }
                HabilitarDadosDeRecorrencia(mode);
                // The card-brand button appears only for the `Api` mode, and only when the API
                // parameters button is visible. `ApiRecorrente` does not show it.
                cmdConfiguracaoBandeiraCartao.Visible = cmdParametrosApi.Visible && mode == ModalidadeDeBoletoEnum.Api;
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }
        /// <summary>
        /// Both API modes show the customer ID button. Nothing here hides it again when another
        /// mode is chosen.
        /// </summary>
        private void HabilitarDadosDeRecorrencia(ModalidadeDeBoletoEnum mode)
        {
            List<ModalidadeDeBoletoEnum> modalidadeApi = new List<ModalidadeDeBoletoEnum>()
            {
                ModalidadeDeBoletoEnum.ApiRecorrente,
                ModalidadeDeBoletoEnum.Api,
            };

            var ApiSelecionada = modalidadeApi.Contains(mode);
            if (!ApiSelecionada) return;

            cmdCustomerIdBank.Visible = true;
        }

        private void SetDefaultLicense(ModalidadeDeBoletoEnum pMode)
        {
            // `SetEnable` runs before the `NaoDefinido` check, so even an undefined mode updates
            // the enabled and hidden controls.
            SetEnable(pMode);

            if (pMode == ModalidadeDeBoletoEnum.NaoDefinido)
                return;

            // First throws if no licence has this mode; the combo lists only modes that have a
            // licence, plus NaoDefinido, which returns above.
            ContratoBancarioLicenca licenca = _contratoBancario.Licencas.First(p => p.ModalidadeEnum == pMode);

            // Only a new contract gets the default pattern. Its placeholders are what
            // `ObterNomeDoArquivo` fills when building the example name.
            if (FormMode == BoFormMode.fm_ADD_MODE)
                txtRemittanceFileName.Text = "CB{Date:ddMMyy}{SeqFile:N0}{SeqRem:N0}.TST";

            PreencherPropriedadesDaLicenca(licenca);

            // Each layout combo selects the contract's stored value, or the combo's first valid
            // value when the stored value is empty. Taking the first value needs the combo to have
            // at least one entry.
            cboLayoutRemittance.Select(!string.IsNullOrEmpty(_contratoBancario.LayoutDeRemessa) ? _contratoBancario.LayoutDeRemessa : cboLayoutRemittance.ValidValues.Item(0).Value);
            cboLayoutReturn.Select(!string.IsNullOrEmpty(_contratoBancario.LayoutDeRetorno) ? _contratoBancario.LayoutDeRetorno : cboLayoutReturn.ValidValues.Item(0).Value);
            cboLayoutBillOfExchange.Select(!string.IsNullOrEmpty(_contratoBancario.LayoutDoBoleto) ? _contratoBancario.LayoutDoBoleto : cboLayoutBillOfExchange.ValidValues.Item(0).Value);
            cboDucumentType.Select(!string.IsNullOrEmpty(_contratoBancario.EspecieDeDocumento) ? _contratoBancario.EspecieDeDocumento : cboDucumentType.ValidValues.Item(0).Value);
        }

        /// <summary>
        /// A single flag shows or hides the CIP code and bank-use labels and editors together.
        /// </summary>
        private void ExibirEsconderUsoDoBancoCodigoCip(bool exibir)
            => cipCodeStatic.Visible = useBankStatic.Visible = useBankCodeEdit.Visible = cipCodeEdit.Visible = exibir;
    }
}
