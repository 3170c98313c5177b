/*
 * Part of the credit-administration agreement editor: it binds the agreement's fields to the form
 * controls, sets up the grids for file layouts and linked branches, and handles the form's
 * buttons. PrepararFormulario builds the field-to-control mapping that Salvar later uses to copy
 * control values into _convenioAdminCredito. The layout and branch grids edit the entity's lists
 * in place, and Salvar reads them back from the grids' data sources. Button handlers catch
 * exceptions and show them with ShowMessageError, so a failure leaves the form open with its
 * current edits.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using CheckBox = Nampula.UI.CheckBox;
using ComboBox = Nampula.UI.ComboBox;
using FolderBrowserDialog = System.Windows.Forms.FolderBrowserDialog;
using StaticText = Nampula.UI.StaticText;

namespace MeldeVel.UI.AdministracoesDeCredito.Configuracoes
{
    public partial class FormAdminCreditoConvenio : Nampula.UI.Form
    {
        #region PREPARACAO DO FORMULARIO
        private void PrepararFormulario()
        {
            // Each Para call pairs an entity property with the control that edits it. The
            // resulting object is stored in _formularioContratoConvenioAdminCredito and used by
            // Salvar, so this method must run before saving.
            _formularioContratoConvenioAdminCredito = this.DefinirControlesPara<ConvenioAdminCredito>()
                .Para(a => a.Codigo, txtID)
                .Para(a => a.Descricao, txtDescricao)
                .Para(a => a.DataConvenio, txtDataConvenio)
                .Para(a => a.Inativo, ckbInativo)
                .Para(a => a.DataInativacao, txtDataInativacao)
                .Para(a => a.EntidadeId, cbEntidade)
                .Para(a => a.Convenio, txtCodigoConvenio)
                .Para(a => a.DiasBoletosVencidos, txtDiasVencidos)
                .Para(a => a.OutrasInformacoes1, txtOutrasInfo1)
                .Para(a => a.OutrasInformacoes2, txtOutrasInfo2)
                .Para(a => a.OutrasInformacoes3, txtOutrasInfo3)
                .Para(a => a.HabilitaOnlineApi, chkHabilitaOnlineApi)
                .Para(a => a.VersaoApi, cbVersaoApi)
                .Para(a => a.ChaveAutenticacao1Api, edChaveAutenticacao1Api)
                .Para(a => a.ChaveAutenticacao2Api, edChaveAutenticacao2Api)
                .Para(a => a.ChaveAutenticacao3Api, edChaveAutenticacao3Api)
                .Para(a => a.UrlTokenApi, edUrlTokenApi)
                .Para(a => a.UrlProcessoApi, edUrlRegistroApi)
                .Para(a => a.TokenApi, edTokenApi)
                .Para(a => a.ValidadeTokenApi, edValidadeTokenApi)
                .Para(a => a.TipoAmbienteApi, cbTipoAmbienteApi)
                .Para(a => a.CertificadoApi, cbCertificadoApi)
                .Para(a => a.CadastrarPnDaConsulta, cb)
                .Para(a => a.EnderecoDeEntrega, txtEnderecoEntrega)
                .Para(a => a.EnderecoDeCobranca, txtEnderecoCobranca)
                .Para(a => a.SerieDoCliente, cbSerieDoCliente)
                .Para(a => a.Identificador, cbIdentificador)
                .Para(a => a.TipoRelatorio, cbTipoRelatorio);
        }

        /// <summary>
        /// Configura os componentes de Layout
        /// </summary>
        private void FormatarGridConvenioLayout()
        {
            // Only the columns marked PermitirEdicao can be edited. The next-file-name column is
            // read-only because the handler below computes it from the file name.
            ViewLayout.DefinirColunasCom<ConvenioAdminCreditoLayout>()
                .IncluirCampo(a => a.Ativo, "Ativo").PermitirEdicao()
                .IncluirCampo(a => a.Layout, "Layout")
                .IncluirCampo(a => a.Descricao, "Descrição")
                .IncluirCampo(a => a.TipoPeriodoEnum, "Tipo Periodo").PermitirEdicao()
                .IncluirCampo(a => a.GerarRegistroComplementar, "Informações Complementares").PermitirEdicao()
                .IncluirCampo(a => a.DiretorioParaRemessa, "Diretório de Remessas").PermitirEdicao().ComChoose(PreencherDiretorioRemessa)
                .IncluirCampo(a => a.NomeDoArquivoDeRemessa, "Nome do Arquivo").PermitirEdicao()
                .IncluirCampo(a => a.NomeDoProximoArquivoDeRemessa, "Nome do Próximo Arquivo").NaoPermitirEdicao()
                .IncluirCampo(a => a.SequenciaRemessa, "Sequência da Remessa").PermitirEdicao();

            AtualizarStatusFormulario();
            // This attaches a new handler on every call, so calling this method more than once
            // makes each file-name edit recompute the name that many times.
            ViewLayout.CellValueChanged += (s, e) =>
            {
                // Only edits to the file-name column trigger a recompute. Changing
                // SequenciaRemessa does not update the next name until the file name itself is
                // edited again.
                if (e.Column.FieldName != "NomeDoArquivoDeRemessa") return;
                if (!(s is GridView gridView)) return;
                var selecionado = gridView.GetRow(gridView.FocusedRowHandle) as ConvenioAdminCreditoLayout;
                if (selecionado != null)
                {
                    PreencherProximoNomeDeArquivo(selecionado);
                }
                // RefreshData runs even when no row is focused, so the read-only column shows any
                // value written by PreencherProximoNomeDeArquivo.
                gridView.RefreshData();
            };
        }

        private void PreencherProximoNomeDeArquivo(ConvenioAdminCreditoLayout layoutSelecionado)
        {
            try
            {
                // The service builds the name from the row's file-name pattern, a fixed 1, the
                // remittance sequence converted with To<int>, and a fixed document-number string.
                // If any of this throws, the error is shown and the previous next-file name is
                // kept.
                layoutSelecionado.NomeDoProximoArquivoDeRemessa
                    = _servicoAdminCreditoRemessa.ObterNomeDoArquivo(layoutSelecionado.NomeDoArquivoDeRemessa,
                        1,
                        layoutSelecionado.SequenciaRemessa.To<int>(),
                        "12.123.123/0001-99");
            }
            catch (Exception ex)
            {
                this.ShowMessageError(ex);
            }
        }

        private void PreencherDiretorioRemessa(object sender, EventArgs e)
        {
            try
            {
                // The pattern match skips the dialog when no row is focused or the focused row is
                // not a layout.
                if (ViewLayout.GetRow(ViewLayout.FocusedRowHandle) is ConvenioAdminCreditoLayout layoutSelecionado)
                {
                    var dlgValoresAnteriores = new FolderBrowserDialog();
                    if (dlgValoresAnteriores.ShowDialog() == DialogResult.OK)
                    {
                        // The chosen path always gets a trailing separator. For example, picking
                        // C:\Remessas stores C:\Remessas\ on Windows.
                        layoutSelecionado.DiretorioParaRemessa = $"{dlgValoresAnteriores.SelectedPath}{Path.DirectorySeparatorChar}";
                    }
                    // This also runs after the dialog is cancelled, committing any pending edit on
                    // the focused row.
                    ViewLayout.UpdateCurrentRow();
                }
            }
            catch (Exception ex)
            {
                this.ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Configura os componentes do Grid de Empresas
        /// </summary>
        private void FormatarGridEmpresas()
        {
            // Check-box multi-selection is what lets btnRemover_Click delete several marked
            // branches at once.
            ViewEmpresas.DefinirColunasCom<ConvenioAdminCreditoFilial>()
                  .IncluirCampo(a => a.FilialCodigo, "Codigo")
                  .IncluirCampo(a => a.EmpresaNome, "Empresa")
                  .IncluirCampo(a => a.FilialPadrao, "Empresa Padrão")
                  .PermitirEdicao()
                  .MultiSelecaoComCheckBox();

            AtualizarStatusFormulario();
        }
        #endregion

        #region EVENTOS

        private void cmdCancelar_Click(object sender, EventArgs e)
        {
            try
            {
                // Setting DialogResult before Close lets the caller tell a cancel apart from the
                // OK result set by Salvar.
                DialogResult = DialogResult.Cancel;
                Close();
            }
            catch (Exception ex)
            {
                this.ShowMessageError(ex);
            }
        }

        private void cmdOK_Click(object sender, EventArgs e)
        {
            try
            {
                Salvar();
            }
            catch (Exception ex)
            {
                this.ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Its exceptions go to cmdOK_Click. If the service throws, the form stays open with its
        /// edits, because Close is not reached.
        /// </summary>
        private void Salvar()
        {
            // The update-permission check runs before any control value is copied into the entity.
            _permissao.TemPermisssao(Dominio.AutorizacoesDeUsuario.Seguranca.AdminCreditoConfiguracaoConvenioAtualizar, Dominio.AutorizacoesDeUsuario.TipoDePermissaoEnum.Completa);

            _formularioContratoConvenioAdminCredito.PreencherPropriedades(_convenioAdminCredito);
            // The `as` casts give null when a grid's DataSource is not a List of the expected
            // type. In that case the entity's collection is replaced with null.
            _convenioAdminCredito.LayoutsDoConvenio = grdLayout.DataSource as List<ConvenioAdminCreditoLayout>;
            _convenioAdminCredito.FiliaisDoConvenio = grdEmpresas.DataSource as List<ConvenioAdminCreditoFilial>;

            _servicoDeConvenioAdminCredito.Salvar(_convenioAdminCredito);

            // Mode, message and DialogResult are updated only after the service save returns.
            UpdateFormMode(cmdOK, Nampula.UI.BoFormMode.fm_OK_MODE);
            ShowSucessfullMessage("Operação realizada com sucesso.");
            DialogResult = DialogResult.OK;
            Close();
        }

        private void btnImportarFiliais_Click(object sender, EventArgs e)
        {
            try
            {
                var formSelecaoFilial = new Filiais.FormSelecaoFilial();
                // Cancelling the selection returns at once. The finally block still resets the
                // cursor, which here was never changed.
                if (formSelecaoFilial.ShowDialog(this) != DialogResult.OK) return;
                var filiais = formSelecaoFilial.Filiais;

                Cursor.Current = Cursors.WaitCursor;

                // The service result replaces the whole branch list rather than appending to it,
                // and the grid is rebound to that new list.
                _convenioAdminCredito.FiliaisDoConvenio =
                    _servicoDeConvenioAdminCredito.ObterPor(filiais, _convenioAdminCredito);
                ViewEmpresas.GridControl.DataSource = _convenioAdminCredito.FiliaisDoConvenio;
                ViewEmpresas.BestFitColumns();
            }
            catch (Exception ex)
            {
                this.ShowMessageError(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }
        private void btnRemover_Click(object sender, EventArgs e)
        {
            try
            {
                // The remove permission is checked before the confirmation prompt.
                _permissao.TemPermisssao(Dominio.AutorizacoesDeUsuario.Seguranca.AdminCreditoConfiguracaoConvenioRemover, Dominio.AutorizacoesDeUsuario.TipoDePermissaoEnum.Completa);

                if (
                    MessageBox("Deseja remover as filiais selecionadas?", MessageBoxButtons.YesNo,
                        MessageBoxIcon.Question) != DialogResult.Yes) return;

                // Rows are removed only from the grid's data source. They reach storage only when
                // Salvar reads the data source back and saves it.
                ViewEmpresas.DeleteSelectedRows();
            }
            catch (Exception ex)
            {
                this.ShowMessageError(ex);
            }
        }
        private void chkHabilitaOnlineApi_CheckStateChanged(object sender, EventArgs e)
        {
            try
            {
                // The pattern match ignores events whose sender is not the Nampula check box.
                if (!(sender is CheckBox checkBox)) return;
                ExibirEsconderGrupoDeParametroApi(checkBox.Checked);
                // This runs after the visibility change, whether the box was checked or cleared.
                PreencherComboVersaoApiSeNecessario();
            }
            catch (Exception ex)
            {
                this.ShowMessageError(ex);
            }
        }


        private void ExibirEsconderGrupoDeParametroApi(bool exibir)
        {
            // The chained assignment gives all five controls the same visibility, so the labels,
            // combos and parameter group box always appear or hide together.
            cbVersaoApi.Visible =
                lbVersaoApi.Visible =
                    cbTipoAmbienteApi.Visible =
                        lbTipoAmbienteApi.Visible =
                            gbParamApi.Visible = exibir;
        }


        #endregion
    }
}
