/*
 * Sets up the detail grids of the credit score administration form and refills them from the score
 * row that has focus in a given grid. The Formatar methods declare each grid's columns through the
 * DefinirColunasCom chain, add the export menu and sometimes a row-count footer, and report any
 * exception on the status bar. The PreencheGrid methods read the focused score's Codigo through
 * ObterCodigoLinha, clear their grid, then bind what the shared _servicoAdministracaoCreditoScore
 * returns and fit the columns. The participations grid shows its Documento column as a CPF or CNPJ
 * mask and opens a participants dialog from a button, and the open-collection grid opens the
 * linked document from a button.
 */
using MeldeVel.Dominio.AdministracoesDeCredito.Scores;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using DevExpress.Data;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using Nampula.UI;
using Nampula.UI.Helpers.Extentions;
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace MeldeVel.UI.AdministracoesDeCredito.Scores
{
    public partial class FormAdministracaoDeCreditoScores : Nampula.UI.Form
    {
        /// <summary>
        /// Builds the contact columns and a footer that counts rows on the Telefone column; a
        /// failure only reaches the status bar, so the form keeps opening with whatever part of the
        /// grid was set up.
        /// </summary>
        private void FormatarGridContato()
        {
            try
            {
                viewContatoScore.DefinirColunasCom<AdministracaoCreditoScoreContato>()
                                .IncluirCampo(p => p.Telefone, "Telefone")
                                .IncluirCampo(p => p.WhatsApp, "WhatsApp")
                                .IncluirCampo(p => p.Email, "Email")
                                .IncluirCampo(p => p.Relacao, "Relação")
                                .IncluirCampo(p => p.UltimoContato, "Último Contato")
                                .IncluirCampo(p => p.NaoPertube, "Não Pertube");
                // The footer must be visible or the count summary added next has nowhere to show.
                viewContatoScore.OptionsView.ShowFooter = true;
                // The field name must match a column created by the chain above, because
                // AddCountSummary looks the column up by that name.
                AddCountSummary(viewContatoScore, "Telefone");
                PreencherMenuDeImportacao(viewContatoScore);
            }
            catch (Exception ex)
            {
                ApplicationSAP.GetInstance().StatusBar(ex.Message);
            }
        }

        /// <summary>
        /// Same layout as the contact grid, with the row count placed on the Consultante column.
        /// </summary>
        private void FormatarGridUltimaConsulta()
        {
            try
            {
                viewUltimaConsulta.DefinirColunasCom<AdministracaoCreditoScoreUltimaConsulta>()
                                .IncluirCampo(p => p.Consultante, "Consultante")
                                .IncluirCampo(p => p.DataOcorrencia, "Data Ocorrência")
                                .IncluirCampo(p => p.NomeDoConsultante, "Nome do Consultante");
                viewUltimaConsulta.OptionsView.ShowFooter = true;
                AddCountSummary(viewUltimaConsulta, "Consultante");
                PreencherMenuDeImportacao(viewUltimaConsulta);
            }
            catch (Exception ex)
            {
                ApplicationSAP.GetInstance().StatusBar(ex.Message);
            }
        }

        /// <summary>
        /// Unlike the contact and last-query grids, this grid gets no footer or row count.
        /// </summary>
        private void FormatarGridEmpresasAntecessoras()
        {
            try
            {
                viewEmpresaAntecessora.DefinirColunasCom<AdministracaoCreditoScoreEmpresasAntecessora>()
                    .IncluirCampo(c => c.NomeDaEmpresa, "Nome da empresa antecessora")
                    .IncluirCampo(c => c.Data, "data da empresa antecessora")
                    .IncluirCampo(c => c.CodigoNaturezaJuridica, "Código da natureza jurídica");

            PreencherMenuDeImportacao(viewEmpresaAntecessora);
        }
        catch (Exception ex)
        {
            ApplicationSAP.GetInstance().StatusBar(ex.Message);
        }
    }

        /// <summary>
        /// The value column reads ValorEmMilhares but is captioned only "Valor".
        /// </summary>
        private void FormatarGridFaturamentoPositivo()
        {
            try
            {
                viewFaturamentoPositivo.DefinirColunasCom<AdministracaoCreditoScoreFaturamentoPositivo>()
                .IncluirCampo(c => c.Score, "Score")
                .IncluirCampo(c => c.Modelo, "Modelo")
                .IncluirCampo(c => c.ValorEmMilhares, "Valor")
                .ComoDecimal(2)
                .IncluirCampo(c => c.PontuacaoDe, "Pontuação de")
                .IncluirCampo(c => c.PontuacaoAte, "Pontuação até");

                PreencherMenuDeImportacao(viewFaturamentoPositivo);
            }
            catch (Exception ex)
            {
                ApplicationSAP.GetInstance().StatusBar(ex.Message);
            }
        }
        
              /// <summary>
              /// Adds an orange arrow button on the participant-count column that opens the
              /// participants of the focused company, plus a display formatter for the document
              /// column.
              /// </summary>
              private void FormatarGridParticipacoes()
        {
            try
            {
                viewParticipacoes.DefinirColunasCom<AdministracaoCreditoScoreParticipacoes>()
                    .IncluirCampo(c => c.Documento, "Documento da empresa")
                    .IncluirCampo(c => c.NomeDaParticipacao, "Nome da empresa")
                    .IncluirCampo(c => c.CodigoDaPracaDaEmpresa, "Código de praça da empresa")
                    .ComoDecimal(2)
                    .IncluirCampo(c => c.StatusDaEmpresa, "Status da empresa")
                    .IncluirCampo(c => c.IndicatorDeNegativo, "Indicador de negativo")
                    .ComoBooleano()
                    .IncluirCampo(c => c.CidadeDaEmpresa, "Cidade da empresa")
                    .IncluirCampo(c => c.EstadoDaEmpresa, "Estado da empresa")
                    .IncluirCampo(c => c.NumeroDeParticipantes, "Número de participantes")
                    .ComSetaLaranja(new ButtonPressedEventHandler(SetaLaranjaParaParticipantes))
                    .IncluirCampo(c => c.PercentualTotalDosParticipantes, "Percentual total dos participantes na empresa")
                    .ComoDecimal(2)
                    .IncluirCampo(c => c.DataDeAtualizacao, "Data da atualização das informações")
                    .ComoData();

                    // The formatter changes only the text shown; the bound Documento value stays
                    // as stored, so sorting and export still see the raw value.
                    viewParticipacoes.CustomColumnDisplayText += viewParticipacoes_CustomColumnDisplayText;

                PreencherMenuDeImportacao(viewParticipacoes);
            }
            catch (Exception ex)
            {
                ApplicationSAP.GetInstance().StatusBar(ex.Message);
            }
        }

        /// <summary>
        /// Masks the Documento column as CPF or CNPJ by its digit count and leaves every other
        /// column and every row that fails a check untouched.
        /// </summary>
        private static void viewParticipacoes_CustomColumnDisplayText(object sender, CustomColumnDisplayTextEventArgs e)
        {
            // An int.MinValue list index marks a call that is not tied to a data-source row, so
            // there is no document to format.
            if (e.Column.FieldName != "Documento" || e.ListSourceRowIndex == int.MinValue)
                return;

            // The null-conditional turns a null cell into a null string instead of throwing, and
            // the empty check below then skips it.
            var valor = (e.Value?.ToString()).RemovaSimbolos();

            if (string.IsNullOrEmpty(valor))
                return;

            // TryParse leaves documento at 0 when the text is not a number or is all zeros; either
            // way the raw text stays on screen.
            long.TryParse(valor, out var documento);

            if (documento == 0)
                return;

            // Exactly 11 digits get the CPF mask, so "01234567890" shows as "012.345.678-90",
            // because the zero placeholders put back the leading zero lost by the number
            // conversion. The dots are escaped so they print as literals and not as decimal
            // separators.
            if (valor.Length == 11)
            {
                e.DisplayText = $"{Convert.ToUInt64(valor):000\\.000\\.000-00}";
            }
            else
                e.DisplayText = $"{Convert.ToUInt64(valor):00\\.000\\.000/0000-00}";
        }

        /// <summary>
        /// Button handler for the participant-count column; errors appear as a message box instead
        /// of the status bar.
        /// </summary>
        private void SetaLaranjaParaParticipantes(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            try
            {
                ExibirParticipantesDaEmpresaSetaLaranja();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }
 
        private void ExibirParticipantesDaEmpresaSetaLaranja()
        {
            // Returns without a message when nothing is focused or the row is not a participation.
            if (viewParticipacoes.GetRow(viewParticipacoes.FocusedRowHandle) is not AdministracaoCreditoScoreParticipacoes participacao)
                return;

            // The dialog gets the focused participation and the same service instance, and
            // ShowDialog(this) keeps this form blocked until the dialog closes.
            var formParticipanteEmpresa = new FormParticipantesDaEmpresa(participacao, _servicoAdministracaoCreditoScore);
            formParticipanteEmpresa.ShowDialog(this);
        }

        /// <summary>
        /// Button handler for the open-collection grid that asks the application to open the
        /// document behind the focused row.
        /// </summary>
        private void CriarSetaLaranjaParaDocumento(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            try
            {
                // Returns before the wait cursor is set, and the finally block still resets the
                // cursor to the default.
                if (!viewCobEmAberto.IsValidRowHandle(viewCobEmAberto.FocusedRowHandle))
                    return;

                if (viewCobEmAberto.GetRow(viewCobEmAberto.FocusedRowHandle) is not AdministracaoCreditoScoreCobrancaEmAberto cobrancaEmAberto)
                    return;

                var documentoId = cobrancaEmAberto.DocumentoId;
                var tipoDocumento = cobrancaEmAberto.TipoDocumento;

                Cursor.Current = Cursors.WaitCursor;

                var linkedButtonEventArgs = new LinkedButtonEventArgs
                {
                    LinkedObjectType = (BoLinkedObject)Math.Abs(tipoDocumento),
                    Values = new List<object> { documentoId }
                };

                Nampula.UI.Application.GetInstance().PeformLinkedButton(this, linkedButtonEventArgs);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Every formatted grid gets the same export menu through this one wrapper.
        /// </summary>
        private void PreencherMenuDeImportacao(GridView viewScore)
        {
            viewScore.CreateMenuExport();
        }

        private void AddCountSummary(GridView pGridView, string pFieldName)
        {
            GridSummaryItem summaryCount = pGridView.Columns[pFieldName].SummaryItem;
            summaryCount.SummaryType = SummaryItemType.Count;
            // N0 drops decimals and groups thousands by the current culture, so 1234 rows read
            // "Linhas 1.234" under pt-BR.
            summaryCount.DisplayFormat = "Linhas {0:N0}";
        }

        /// <summary>
        /// Returns 0 both when no valid row has focus and when the focused row is not a score, so
        /// callers pass 0 to the service in those cases.
        /// </summary>
        private int ObterCodigoLinha(GridView viewAdmiScore)
        {
            if (!viewAdmiScore.IsValidRowHandle(viewAdmiScore.FocusedRowHandle))
                return 0;
            var linhaFocada = viewAdmiScore.GetFocusedRow() as AdministracaoCreditoScore;
            if (linhaFocada == null)
                return 0;

            return linhaFocada.Codigo;
        }

        private void PreencheGridProtestoLinha(GridView viewAdmiScore)
        {
            // Clearing first means that if the service call below throws, the grid shows nothing
            // instead of the previous score's protests.
            viewProtestosScore.GridControl.DataSource = new List<AdministracaoCreditoScoreProtesto>();
            int codigo = ObterCodigoLinha(viewAdmiScore);
            viewProtestosScore.GridControl.DataSource = _servicoAdministracaoCreditoScore.ObterProtestos(codigo);
            viewProtestosScore.BestFitColumns();
        }

        private void PreencheGridDebitoLinha(GridView viewAdmiScore)
        {
            viewDebitoScore.GridControl.DataSource = new List<AdministracaoCreditoScoreDebito>();
            int codigo = ObterCodigoLinha(viewAdmiScore);
            viewDebitoScore.GridControl.DataSource = _servicoAdministracaoCreditoScore.ObterDebitos(codigo);
            viewDebitoScore.BestFitColumns();
        }

        /// <summary>
        /// The service gives a single record here, so it is wrapped in a list for the grid; the
        /// grid is not cleared first and keeps its old list if the call throws.
        /// </summary>
        private void PreencheGridCadastroLinha(GridView viewAdmiScore)
        {
            List<AdministracaoCreditoScoreCadastro> lista = new List<AdministracaoCreditoScoreCadastro>();
            int codigo = ObterCodigoLinha(viewAdmiScore);
            lista.Add(_servicoAdministracaoCreditoScore.ObterCadastro(codigo));
            viewCadastroScore.GridControl.DataSource = lista;
            viewCadastroScore.BestFitColumns();
        }

        /// <summary>
        /// Same clear, fetch, bind and fit steps as the protest grid, here for activities.
        /// </summary>
        private void PreencheGridAtividadeLinha(GridView viewAdmiScore)
        {
            viewAtividadeScore.GridControl.DataSource = new List<AdministracaoCreditoScoreAtividade>();
            int codigo = ObterCodigoLinha(viewAdmiScore);
            viewAtividadeScore.GridControl.DataSource = _servicoAdministracaoCreditoScore.ObterAtividade(codigo);
            viewAtividadeScore.BestFitColumns();
        }

        /// <summary>
        /// Same steps for the companies linked to the score.
        /// </summary>
        private void PreencheGridEmpresaLinha(GridView viewAdmiScore)
        {
            viewEmpresaScore.GridControl.DataSource = new List<AdministracaoCreditoScoreEmpresa>();
            int codigo = ObterCodigoLinha(viewAdmiScore);
            viewEmpresaScore.GridControl.DataSource = _servicoAdministracaoCreditoScore.ObterEmpresas(codigo);
            viewEmpresaScore.BestFitColumns();
        }

        /// <summary>
        /// Same steps for partners.
        /// </summary>
        private void PreencheGridSocioLinha(GridView viewAdmiScore)
        {
            viewSocioScore.GridControl.DataSource = new List<AdministracaoCreditoScoreSocio>();
            int codigo = ObterCodigoLinha(viewAdmiScore);
            viewSocioScore.GridControl.DataSource = _servicoAdministracaoCreditoScore.ObterSocios(codigo);
            viewSocioScore.BestFitColumns();
        }

        /// <summary>
        /// Same steps for the contact grid formatted above.
        /// </summary>
        private void PreencheGridContatoLinha(GridView viewAdmiScore)
        {
            viewContatoScore.GridControl.DataSource = new List<AdministracaoCreditoScoreContato>();
            int codigo = ObterCodigoLinha(viewAdmiScore);
            viewContatoScore.GridControl.DataSource = _servicoAdministracaoCreditoScore.ObterContatos(codigo);
            viewContatoScore.BestFitColumns();
        }

        /// <summary>
        /// Same steps for addresses.
        /// </summary>
        private void PreencheGridEnderecoLinha(GridView viewAdmiScore)
        {
            viewEnderecoScore.GridControl.DataSource = new List<AdministracaoCreditoScoreEndereco>();
            int codigo = ObterCodigoLinha(viewAdmiScore);
            viewEnderecoScore.GridControl.DataSource = _servicoAdministracaoCreditoScore.ObterEnderecos(codigo);
            viewEnderecoScore.BestFitColumns();
        }

        /// <summary>
        /// Same steps for the last-query grid formatted above.
        /// </summary>
        private void PreencheGridUltimaConsultaLinha(GridView viewAdmiScore)
        {
            viewUltimaConsulta.GridControl.DataSource = new List<AdministracaoCreditoScoreUltimaConsulta>();
            int codigo = ObterCodigoLinha(viewAdmiScore);
            viewUltimaConsulta.GridControl.DataSource = _servicoAdministracaoCreditoScore.ObterUltimasConsultas(codigo);
            viewUltimaConsulta.BestFitColumns();
        }

        private void PreencheGridCobrancaEmAbertoLinha(GridView viewAdmiScore)
        {
            viewCobEmAberto.GridControl.DataSource = new List<AdministracaoCreditoScoreCobrancaEmAberto>();
            int codigo = ObterCodigoLinha(viewAdmiScore);
            // Same steps, with an extra false argument passed to the service.
            viewCobEmAberto.GridControl.DataSource = _servicoAdministracaoCreditoScore.ObterCobrancasEmAberto(codigo, false);
            viewCobEmAberto.BestFitColumns();
        }

        /// <summary>
        /// Shows the raw JSON stored on the score. When no score row has focus the text box is not
        /// cleared, so it keeps the previous score's JSON.
        /// </summary>
        private void PreencheGridJsonDeRetorno(GridView viewAdmiScore)
        {
            if (!viewAdmiScore.IsValidRowHandle(viewAdmiScore.FocusedRowHandle))
                return;

            var score = viewAdmiScore.GetFocusedRow() as AdministracaoCreditoScore;

            if (score == null)
                return;

            txtJsonDeRetorno.Text = score.JsonDeRetorno;
        }

        /// <summary>
        /// Same clear, fetch, bind and fit steps for predecessor companies.
        /// </summary>
        private void PreencheGridEmpresasAntecessoras(GridView viewAdmiScore)
        {
            viewEmpresaAntecessora.GridControl.DataSource = new List<AdministracaoCreditoScoreEmpresasAntecessora>();
            int codigo = ObterCodigoLinha(viewAdmiScore);
            viewEmpresaAntecessora.GridControl.DataSource = _servicoAdministracaoCreditoScore.ObterEmpresasAntecessora(codigo);
            viewEmpresaAntecessora.BestFitColumns();
        }
    }
}
