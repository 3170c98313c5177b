/*
 * Fills the bank-statement configuration form from the data and writes the form back into the
 * data. It works on a three-level grid: configurations, then their categories, then each
 * category's accounts. The PreencherTela* methods push the chosen row's lists into the child grid.
 * The PreencherPropriedades* methods copy grid lists and combo values back into
 * _configuracaoDeExtratoCorrente and its categories. The save, remove, duplicate and new handlers
 * change the List bound to gridDeConfiguracao and then reload it. The _carregandoBancos flag and
 * the cbBancos EditValueChanged subscription are shared state, switched off during filling and
 * back on afterwards.
 */
using MeldeVel.Dominio;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.ConciliacaoBancaria.Configuracoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.Framework;
using Nampula.UI;
using Nampula.UI.Helpers.Extentions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace MeldeVel.UI.ConciliacaoBancaria.Configuracoes
{
    public partial class ExtratoConfiguracaoForm : Nampula.UI.Form
    {
        /// <summary>
        /// Rebuilds the certificate combo with a first entry of value 0 as "not informed", followed
        /// by the client's certificates, and then selects the certificate stored in the current
        /// configuration.
        /// </summary>
        private void PreencherComboCertificadoDaEmpresa()
        {
            cbCertificadoApi.Properties.Items.Clear();
            cbCertificadoApi.ValidValues.Add(0, "Nao informada");

            // A filial code of 0 lists every certificate; any other code limits the list to that
            // branch.
            var certificadosDoCliente = _empresaLogada.CodigoDaFilial != 0 ? _servicoCertificado.ObterTodosPor(_empresaLogada.CodigoDaFilial) : _servicoCertificado.ObterTodos();
            if (certificadosDoCliente.Any())
            {
                foreach (var certificadoDoCliente in certificadosDoCliente)
                {
                    // Each label shows the expiration date as dd/MM/yyyy followed by the
                    // description passed through MaxLength(30), so long descriptions do not widen
                    // the combo.
                    string textoDesc = $"Data Expiracao:{certificadoDoCliente.DataDeExpiracao:dd/MM/yyyy} - {certificadoDoCliente.Descricao.MaxLength(30)}";
                    cbCertificadoApi.ValidValues.Add(certificadoDoCliente.Codigo, textoDesc);
                }
            }

            // The null-conditional means a missing current configuration searches by a null value
            // instead of throwing.
            cbCertificadoApi.Select(_configuracaoDeExtratoCorrente?.CertificadoApi, BoSearchKey.psk_ByValue);
        }

        /// <summary>
        /// The environment combo is always rebuilt. The version combo, the selections and the
        /// key/certificate visibility are only refreshed when the current configuration has a bank
        /// code.
        /// </summary>
        private void PreencherComboVersaoApiSeNecessario()
        {
            var tiposDeAmbiente = _todosOsEnumeradores.ObterTiposDeAmbienteApi();
            cbTipoAmbienteApi.ValidValues.Clear();
            cbTipoAmbienteApi.Properties.Items.Clear();

            foreach (var tipoDeAmbiente in tiposDeAmbiente)
            {
                cbTipoAmbienteApi.ValidValues.Add(tipoDeAmbiente.ID.To<int>(), tipoDeAmbiente.Description);
            }

            // Returning here leaves cbVersaoApi with its previous items, and skips
            // CarregarApiSelecionada and the visibility toggle.
            if (string.IsNullOrEmpty(_configuracaoDeExtratoCorrente?.BancoCodigo))
                return;

            cbVersaoApi.ValidValues.Clear();
            cbVersaoApi.Properties.Items.Clear();
            // The string "0" is the "no version" value; PreencherPropriedadesApi treats "0" the
            // same as empty.
            cbVersaoApi.ValidValues.Add("0", "Nao informada");

            var versoesApiDisponiveis = _servicoApiDeExtratoBancarioOnline.ObterTodosPor(_configuracaoDeExtratoCorrente.BancoCodigo);
            if (versoesApiDisponiveis.Any())
            {
                foreach (var versaoApi in versoesApiDisponiveis)
                {
                    cbVersaoApi.ValidValues.Add(versaoApi.CodigoApi, versaoApi.DescricaoApi);
                }
            }

            // Null, empty or whitespace-only VersaoApi falls back to "0"; otherwise the trimmed
            // value is used, so " v2 " selects "v2".
            string valorSelecionado = !string.IsNullOrEmpty(_configuracaoDeExtratoCorrente.VersaoApi?.Trim()) ? _configuracaoDeExtratoCorrente.VersaoApi?.Trim() : "0";
            cbVersaoApi.Select(valorSelecionado, BoSearchKey.psk_ByValue);
            cbTipoAmbienteApi.Select(_configuracaoDeExtratoCorrente.TipoAmbienteApi, BoSearchKey.psk_ByValue);
            // Runs only after both combos have their selections, so it loads the same version that
            // is shown on screen.
            CarregarApiSelecionada(valorSelecionado);
            MostraOuEsconderChavesDeAutenticacaoApiECertificado(chkHabilitarAutenticacaoApiPorContaBacaria.Checked);

        }

        /// <summary>
        /// Copies the API combo and checkbox state into the current configuration, but only when a
        /// real version is selected. With "0" or no selection only ExtratoOnlineApi is forced to
        /// false, and the stored version, environment and certificate are left as they were.
        /// </summary>
        private void PreencherPropriedadesApi()
        {
            var versao = cbVersaoApi?.Selected?.Value?.ToString() ?? "";
            // A combo with no selection gives 0 instead of failing in Convert.ToInt32.
            var tipoAmbienteApi = Convert.ToInt32(cbTipoAmbienteApi.Selected?.Value ?? 0);
            var certificadoApi = Convert.ToInt32(cbCertificadoApi.Selected?.Value ?? 0);
            var tipoSemApiCompativel = !string.IsNullOrEmpty(versao) && versao != "0";
            if (tipoSemApiCompativel)
            {
                _configuracaoDeExtratoCorrente.VersaoApi = versao;
                _configuracaoDeExtratoCorrente.TipoAmbienteApi = tipoAmbienteApi;
                _configuracaoDeExtratoCorrente.CertificadoApi = certificadoApi;
                _configuracaoDeExtratoCorrente.ExtratoOnlineApi = chkExtratoOnlineApi.Checked;
            }
            else
            {
                _configuracaoDeExtratoCorrente.ExtratoOnlineApi = false;
            }
        }

        /// <summary>
        /// Writes the on-screen API choices into the configuration first, so the parameters dialog
        /// edits current values. Only a dialog closed with OK marks the configuration as edited.
        /// </summary>
        private void cmdParametroApi_Click(object sender, EventArgs e)
        {
            try
            {
                PreencherPropriedadesApi();

                var extratoConfiguracaoParametrosApiForm = new ExtratoConfiguracaoParametrosApiForm(_configuracaoDeExtratoCorrente, _servicoApiDeExtratoBancarioOnline);
                if (extratoConfiguracaoParametrosApiForm.ShowDialog(this) != System.Windows.Forms.DialogResult.OK)
                    return;
                _configuracaoDeExtratoCorrente.FoiEditado = true;
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
        }

        /// <summary>
        /// Handle-based overload: reads the configuration row, lets _formularioDeConfiguracao copy
        /// the form fields into it, then stores a snapshot of the categories grid list on it.
        /// </summary>
        private void PreencherPropriedades(int rowHandle)
        {
            var currentRow = viewDeConfiguracao.GetRow(rowHandle) as ExtratoConfiguracao;
            if (currentRow == null)
                return;

            _formularioDeConfiguracao.PreencherPropriedades(currentRow);

            // ToList stores a new list, so later grid rebinding does not change what the row
            // holds. If the grid is not bound to a BindingList, Categorias is left untouched.
            if (viewDeCategorias.DataSource is BindingList<ExtratoConfiguracaoCategoria> categorias)
                currentRow.Categorias = categorias.ToList();
        }

        /// <summary>
        /// Object-based overload. It closes the cell editor and commits the current row before
        /// copying, so a value still being typed in the configuration grid is not lost.
        /// </summary>
        private void PreencherPropriedades(ExtratoConfiguracao currentRow)
        {
            if (currentRow == null)
                return;

            viewDeConfiguracao.CloseEditor();
            viewDeConfiguracao.UpdateCurrentRow();
            _formularioDeConfiguracao.PreencherPropriedades(currentRow);            

            if (viewDeCategorias.DataSource is BindingList<ExtratoConfiguracaoCategoria> categorias)
                currentRow.Categorias = categorias.ToList();
        }

        /// <summary>
        /// Copies the accounts grid list into the given category; a null category or a grid not
        /// bound to a BindingList leaves it unchanged.
        /// </summary>
        private void PreencherPropriedadesCategoria(ExtratoConfiguracaoCategoria currentRow)
        {
            if (currentRow == null)
                return;

            if (viewDeContas.DataSource is BindingList<ExtratoConfiguracaoCategoriaConta> contas)
                currentRow.Contas = contas.ToList();
        }

        /// <summary>
        /// Same copy as the object overload, but resolves the category from a categories-grid row
        /// handle and does nothing for handles with no row.
        /// </summary>
        private void PreencherPropriedadesCategoria(int rowHandle)
        {
            var currentRow = viewDeCategorias.GetRow(rowHandle) as ExtratoConfiguracaoCategoria;
            if (currentRow == null)
                return;

            if (viewDeContas.DataSource is BindingList<ExtratoConfiguracaoCategoriaConta> contas)
                currentRow.Contas = contas.ToList();
        }

        #region Configuracoes
        /// <summary>
        /// Shows a configuration row. The cbBancos handler is detached while filling, so changes
        /// made by code are not taken as user edits. The finally block reattaches it and ends the
        /// grid batch updates, even after the early return.
        /// </summary>
        private void PreencherTela(int rowHandle)
        {
            try
            {
                DesativarChangedAoPreencherTela();
                viewDeCategorias.BeginDataUpdate();
                viewDeCategorias.BeginUpdate();

                var currentRow = viewDeConfiguracao.GetRow(rowHandle) as ExtratoConfiguracao;
                if (currentRow == null)
                {
                    // With no row, only the accounts grid is emptied; the categories grid keeps
                    // its previous binding.
                    gridDeContas.DataSource = new List<ExtratoConfiguracaoCategoriaConta>();
                    return;
                }

                _formularioDeConfiguracao.PreencherTela(currentRow);

                cbVanApiCodigo.Select(currentRow.VanApiCodigo);
                // The checkbox is shown only for bank code "104" and hidden for every other bank.
                chkConsideraCodigoOperacao.Visible = currentRow.BancoCodigo == "104";
                // The BindingList wraps the row's own Categorias list, so adding or removing rows
                // in the grid changes that list directly.
                gridDeCategorias.DataSource = new BindingList<ExtratoConfiguracaoCategoria>(currentRow.Categorias);
                // With no categories there is no category to focus, so the accounts grid is
                // cleared here. Otherwise it is left for the category focus logic to fill.
                if (!currentRow.Categorias.Any())
                    gridDeContas.DataSource = new List<ExtratoConfiguracaoCategoriaConta>();

                viewDeCategorias.BestFitColumns();
                viewDeCategorias.FocusedRowHandle = -100;
                viewDeCategorias.RefreshData();
            }
            finally
            {
                AtivarChangedAposPreencherTela();
                viewDeCategorias.EndDataUpdate();
                viewDeCategorias.EndUpdate();
            }
        }

        /// <summary>
        /// Must stay paired with DesativarChangedAoPreencherTela. Each call adds a subscription, so
        /// calling it twice without a detach in between would run cbBancos_EditValueChanged twice
        /// per change.
        /// </summary>
        private void AtivarChangedAposPreencherTela()
        {
            cbBancos.EditValueChanged += cbBancos_EditValueChanged;            
            _carregandoBancos = false;
        }

        private void DesativarChangedAoPreencherTela()
        {
            // The flag is set before the handler is removed, so anything that checks
            // _carregandoBancos during the fill sees the loading state.
            _carregandoBancos = true;
            cbBancos.EditValueChanged -= cbBancos_EditValueChanged;
        }
        #endregion Configuracoes

        #region Categorias
        /// <summary>
        /// Binds the accounts of the category at the given handle. A handle with no category
        /// returns early, but the finally block still closes the update batch.
        /// </summary>
        private void PreencherTelaCategorias(int rowHandle)
        {
            try
            {
                viewDeContas.BeginDataUpdate();
                viewDeContas.BeginUpdate();

                var currentRow = viewDeCategorias.GetRow(rowHandle) as ExtratoConfiguracaoCategoria;
                if (currentRow == null)
                    return;

                // Like the categories binding, this wraps the category's own Contas list, so grid
                // edits go straight into it.
                gridDeContas.DataSource = new BindingList<ExtratoConfiguracaoCategoriaConta>(currentRow.Contas);
                viewDeContas.BestFitColumns();
            }
            finally
            {
                viewDeContas.EndDataUpdate();
                viewDeContas.EndUpdate();
            }
        }

        /// <summary>
        /// A null argument falls back to ObterCorrente, which prefers the stored current
        /// configuration over the focused grid row.
        /// </summary>
        private void PreencherTela(ExtratoConfiguracao currentRow)
        {
            try
            {
                viewDeCategorias.BeginDataUpdate();
                viewDeCategorias.BeginUpdate();

                if (currentRow == null)
                    currentRow = ObterCorrente();

                gridDeCategorias.DataSource = new BindingList<ExtratoConfiguracaoCategoria>(currentRow.Categorias);
                viewDeCategorias.BestFitColumns();
            }
            finally
            {
                viewDeCategorias.EndDataUpdate();
                viewDeCategorias.EndUpdate();
            }
        }

        /// <summary>
        /// Mirror of the configuration overload one level down: a null category falls back to
        /// ObterCategoriaCorrente before its Contas are bound.
        /// </summary>
        private void PreencherTelaCategorias(ExtratoConfiguracaoCategoria currentRow)
        {
            try
            {
                viewDeContas.BeginDataUpdate();
                viewDeContas.BeginUpdate();

                if (currentRow == null)
                    currentRow = ObterCategoriaCorrente();

                gridDeContas.DataSource = new BindingList<ExtratoConfiguracaoCategoriaConta>(currentRow.Contas);
                viewDeContas.BestFitColumns();
            }
            finally
            {
                viewDeContas.EndDataUpdate();
                viewDeContas.EndUpdate();
            }
        }
        /// <summary>
        /// The field wins when it is set; the focused row is used only when it is null. The result
        /// can still be null if neither is available.
        /// </summary>
        private ExtratoConfiguracao ObterCorrente()
            => _configuracaoDeExtratoCorrente ?? viewDeConfiguracao.GetFocusedRow() as ExtratoConfiguracao;

        /// <summary>
        /// Same preference order as ObterCorrente, applied to categories.
        /// </summary>
        private ExtratoConfiguracaoCategoria ObterCategoriaCorrente()
            => _configuracaoCategoriaDeExtratoCorrente ?? viewDeCategorias.GetFocusedRow() as ExtratoConfiguracaoCategoria;

        #endregion Categorias

        #region Eventos
        /// <summary>
        /// In OK mode the button reads "Fechar" and simply closes the form. Otherwise it flushes
        /// the screen into the objects, checks the VAN filename template, saves the whole list,
        /// reloads it keeping the focused rows, and switches to OK mode.
        /// </summary>
        private void salvarButton_Click(object sender, EventArgs e)
        {
            try
            {
                _permissao.TemPermisssao(Seguranca.ConciliacaoBancariaConfigExtratoUpdate, TipoDePermissaoEnum.Completa);
                if (FormMode == BoFormMode.fm_OK_MODE)
                {
                    Close();
                    return;
                }

                // The order matters. Accounts go into the focused category first, then categories
                // into the configuration, so the category snapshot already holds the latest
                // accounts.
                PreencherPropriedadesCategoria(viewDeCategorias.FocusedRowHandle);
                PreencherPropriedades(viewDeConfiguracao.FocusedRowHandle);
                PreencherPropriedadesApi();

                // When searching for the return file by its configured name, an empty template
                // stops the save with a message before the service validation runs.
                if (chkIntegracaoVanApi.Checked && chkBuscarArquivoRetornoPorNomeConfigurado.Checked && string.IsNullOrWhiteSpace(lblTemplateNomeArquivoRetornoVan.Text))
                    throw new Exception("Informe o template do nome do arquivo de retorno de extrato para utilizar a busca pelo nome exato configurado.");

                if (chkIntegracaoVanApi.Checked && chkBuscarArquivoRetornoPorNomeConfigurado.Checked)
                    _servicoVanOnlineApi.ValidarTemplateDoNomeDoArquivoVan(lblTemplateNomeArquivoRetornoVan.Text);
                

                UseWaitCursor = true;
                var configuracoesDeExtrato = gridDeConfiguracao.DataSource as List<ExtratoConfiguracao>;
                // Focus handles are captured before Salvar so that PreencherConfiguracoesDeExtrato
                // can restore the same rows after the reload.
                var currentRowHandleConf = viewDeConfiguracao.FocusedRowHandle;
                var currentRowHandleCategorias = viewDeCategorias.FocusedRowHandle;
                _servicoDeExtratoConfiguracao.Salvar(configuracoesDeExtrato);
                PreencherConfiguracoesDeExtrato(currentRowHandleConf, currentRowHandleCategorias);
                AtualizarModoParaOk();
                ShowSucessfullMessage("Operação realizada com sucesso.");
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
            finally
            {
                UseWaitCursor = false;
            }            
        }

        /// <summary>
        /// Removes the focused configuration through the service after confirmation; an invalid
        /// handle or a non-configuration row does nothing.
        /// </summary>
        private void removerButton_Click(object sender, EventArgs e)
        {
            try
            {
                _permissao.TemPermisssao(Seguranca.ConciliacaoBancariaConfigExtratoUpdate, TipoDePermissaoEnum.Completa);
                if (!this.ConfirmQuertion("Deseja remover a configuração de extrato?"))
                    return;

                var currentRowIndex = viewDeConfiguracao.FocusedRowHandle;
                if (currentRowIndex < 0)
                    return;

                if (!(viewDeConfiguracao.GetRow(currentRowIndex) is ExtratoConfiguracao configuracaoDeExtrato))
                    return;

                UseWaitCursor = true;
                _servicoDeExtratoConfiguracao.Remover(new List<ExtratoConfiguracao>() { configuracaoDeExtrato });
                // Focus moves to the previous row, for example from handle 3 to 2, while handle 0
                // stays 0. The categories focus always resets to 0.
                var currentRowHandleConf = currentRowIndex > 0 ? currentRowIndex - 1 : 0;
                PreencherConfiguracoesDeExtrato(currentRowHandleConf, 0);
                ShowSucessfullMessage("Operação realizada com sucesso.");
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
            finally
            {
                UseWaitCursor = false;
            }
        }

        /// <summary>
        /// Duplicates only persisted configurations (Id &gt; 0). The copy is added to the in-memory
        /// list and focused, and the form is put in update mode; nothing is saved until salvar.
        /// </summary>
        private void duplicarButton_Click(object sender, EventArgs e)
        {
            try
            {
                _permissao.TemPermisssao(Seguranca.ConciliacaoBancariaConfigExtratoUpdate, TipoDePermissaoEnum.Completa);

                var currentRowIndex = viewDeConfiguracao.FocusedRowHandle;
                if (currentRowIndex < 0)
                    return;

                if (!(viewDeConfiguracao.GetRow(currentRowIndex) is ExtratoConfiguracao configuracaoCorrente) 
                    || configuracaoCorrente.Id <= 0)
                    return;

                ExtratoConfiguracao configuracaoDuplicada = ObterConfiguracaoDuplicada(configuracaoCorrente);
                if (!(gridDeConfiguracao.DataSource is List<ExtratoConfiguracao> configuracoesDeExtrato))
                    return;
                
                configuracoesDeExtrato.Add(configuracaoDuplicada);
                gridDeConfiguracao.RefreshDataSource();
                // IndexOf gives the list position and GetRowHandle turns it into the view's
                // handle, which can differ from the index when the grid is sorted.
                viewDeConfiguracao.FocusedRowHandle = viewDeConfiguracao.GetRowHandle(configuracoesDeExtrato.IndexOf(configuracaoDuplicada));
                AtualizarModoParaUpdate();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
        }

        /// <summary>
        /// Reloads the source by Id through the service instead of copying the grid object. It
        /// rebuilds BancoDescricao as "code - name" and sets Id to 0, so the copy no longer carries
        /// the source's Id.
        /// </summary>
        private ExtratoConfiguracao ObterConfiguracaoDuplicada(ExtratoConfiguracao configuracao)
        {
            var configuracaoReferencia = _servicoDeExtratoConfiguracao.ObterPor(configuracao.Id, false);
            configuracaoReferencia.BancoDescricao = configuracaoReferencia.BancoCodigo + " - " + configuracaoReferencia.BancoNome;
            configuracaoReferencia.Id = 0;
            var duplicarCategorias = this.ConfirmQuertion("Deseja copiar as categorias?");
            // Answering yes keeps the loaded categories; answering no clears them, so the copy
            // starts empty.
            if (duplicarCategorias)
                return configuracaoReferencia;

            configuracaoReferencia.Categorias.Clear();
            return configuracaoReferencia;
        }

        /// <summary>
        /// Adds a new configuration that defaults to the first bank returned with layouts and to
        /// that bank's first layout. It lives only in the bound list until salvar persists it.
        /// </summary>
        private void novoButton_Click(object sender, EventArgs e)
        {
            try
            {
                _permissao.TemPermisssao(Seguranca.ConciliacaoBancariaConfigExtratoUpdate, TipoDePermissaoEnum.Completa);
                UseWaitCursor = true;

                var primeiroBancoComLayout = _servicoDeExtratoBancario.ObterBancosComLayouties().FirstOrDefault();
                var layoutBanco = _servicoDeExtratoBancario.ObterLayoutsDoBanco(primeiroBancoComLayout.Codigo).FirstOrDefault();
                var configuracaoDeExtrato = new ExtratoConfiguracao()
                {
                    BancoCodigo = primeiroBancoComLayout.Codigo,
                    BancoNome = primeiroBancoComLayout.Nome,
                    BancoDescricao = primeiroBancoComLayout.Codigo + " - " + primeiroBancoComLayout.Nome,
                    Layout = layoutBanco.CodigoDoLayout
                };

                // If the grid is not bound to a List, the new configuration is discarded and
                // nothing is shown.
                if (!(gridDeConfiguracao.DataSource is List<ExtratoConfiguracao> configuracoesDeExtrato))
                    return;

                configuracoesDeExtrato.Add(configuracaoDeExtrato);
                gridDeConfiguracao.RefreshDataSource();
                viewDeConfiguracao.FocusedRowHandle = viewDeConfiguracao.GetRowHandle(configuracoesDeExtrato.IndexOf(configuracaoDeExtrato));
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
            finally
            {
                UseWaitCursor = false;
            }
        }

        /// <summary>
        /// Switching to OK mode together with the "Fechar" caption makes the next salvar click take
        /// the close-only branch.
        /// </summary>
        private void AtualizarModoParaOk()
        {
            UpdateFormMode(salvarButton, BoFormMode.fm_OK_MODE);
            salvarButton.Text = "Fechar";
        }

        /// <summary>
        /// Any category cell edit moves the form to update mode and refreshes the current
        /// configuration and its API fields from the screen. The current configuration is passed as
        /// is, so a null one is skipped inside PreencherPropriedades.
        /// </summary>
        private void viewDeCategorias_CellValueChanged(object sender, DevExpress.XtraGrid.Views.Base.CellValueChangedEventArgs e)
        {
            try
            {
                AtualizarModoParaUpdate();
                PreencherPropriedades(_configuracaoDeExtratoCorrente);
                PreencherPropriedadesApi();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
        }

        private void viewDeFinalidades_InitNewRow(object sender, DevExpress.XtraGrid.Views.Grid.InitNewRowEventArgs e)
        {
            try
            {
                if (!viewDeCategorias.IsValidRowHandle(e.RowHandle))
                    return;

                if (!(viewDeCategorias.GetRow(e.RowHandle) is ExtratoConfiguracaoCategoria categoria))
                    return;

                var configuracao = ObterCorrente();
                // New categories take the current configuration's Id, which is still 0 for a
                // configuration not yet saved.
                categoria.ConfiguracaoId = configuracao.Id;
                PreencherPropriedades(e.RowHandle);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
        }


        private void ViewDeContas_InitNewRow(object sender, DevExpress.XtraGrid.Views.Grid.InitNewRowEventArgs e)
        {
            try
            {
                if (!viewDeContas.IsValidRowHandle(e.RowHandle))
                    return;

                if (!(viewDeContas.GetRow(e.RowHandle) is ExtratoConfiguracaoCategoriaConta conta))
                    return;

                var categoria = ObterCategoriaCorrente();
                // New accounts take the current category's Id, resolved from the stored category
                // first and the focused row second.
                conta.CategoriaId = categoria.Id;
                PreencherPropriedadesCategoria(e.RowHandle);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex, false);
            }
        }
        #endregion Eventos
    }
}
