/*
 * Sets up the launch grid and handles the grids' link arrows, the model combo and the list button
 * for the document-printing form. FormatarGridLancamento builds the lanView columns from
 * DocumentoImpressao properties and hooks selection changes to SomarTotalizadorLc. The link
 * handlers first require the selected company's database to match the logged-in one, then pass a
 * BoLinkedObject type and key to the application's PeformLinkedButton. cmdList_Click clears the
 * list, fills the default payment method and then loads the documents, with a wait cursor shown
 * meanwhile.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using MeldeVel.Dominio;
using MeldeVel.Dominio.CobrancaBancaria;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.Tipos;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI;
using Nampula.UI.Helpers.Extentions;

namespace MeldeVel.UI.CobrancaEletronica.DocumentosImpressao
{
    public partial class FormImpressaoDeDocumento : Nampula.UI.Form
    {
        //Lançamentos
        private void FormatarGridLancamento()
        {
            // The finally block makes EndUpdate run even when defining a column throws, so the
            // view is not left locked in update mode; BestFitColumns then sizes the columns that
            // were actually added.
            try
            {
                lanView.BeginUpdate();
                // Columns are cleared first so that calling this method again rebuilds the column
                // set instead of appending to it.
                lanView.Columns.Clear();

                // The three identifier columns share one handler, and it reads the focused row
                // rather than the clicked value, so each of them opens the same document.
                // GrupoDoParceiro is shown as a combo that maps the group code, as a string, to
                // its name from _listaGrupoDeParceiros, and both totals are summed in the footer
                // with N2 formatting.
                lanView
                    .DefinirColunasCom<DocumentoImpressao>()
                    .IncluirCampo(p => p.BoletoImpresso , "Boleto Impresso")
                    .IncluirCampo(p => p.NaoGeraBoleto, "Não gera boleto")
                    .IncluirCampo(p => p.DocumentoId, "Número Transação").ComSetaLaranja(ViewLancamentoDocumentoIdLinkedClick)
                    .IncluirCampo(p => p.ParcelaId, "Nº da Linha").ComSetaLaranja(ViewLancamentoDocumentoIdLinkedClick)
                    .IncluirCampo(p => p.NumeroSerial, "Número").ComSetaLaranja(ViewLancamentoDocumentoIdLinkedClick)
                    .IncluirCampo(p => p.DocumentoTipoNome, "Tipo do Documento")
                    .IncluirCampo(p => p.Ref1Lancamento, "Nº Ref. Lançamento")
                    .IncluirCampo(p => p.DataGeracaoBoleto, "Data da Geração do Boleto").ComoDataHora()
                    .IncluirCampo(p => p.DataDoDocumento, "Data do Documento").ComoData()
                    .IncluirCampo(p => p.DataLancamento, "Data do Lançamento").ComoData()
                    .IncluirCampo(p => p.DataVencimento, "Data de Vencimento").ComoData()
                    .IncluirCampo(p => p.QuantidadeDeBoleto, "Boletos")
                    .IncluirCampo(p => p.ParceiroCodigo, "Código").ComSetaLaranja(ViewDocParceiroCodigoLinkedClick)
                    .IncluirCampo(p => p.ParceiroNome, "Nome")
                    .IncluirCampo(p => p.GrupoDoParceiro, "Grupo do PN")
                    .ComoCombo(_listaGrupoDeParceiros, p => p.Codigo.ToString(), p => p.Nome)
                    .IncluirCampo(p => p.InscricaoParceiro, "CNPJ/CPF do Parceiro")
                    .IncluirCampo(p => p.ParceiroEstado, "UF")
                    .IncluirCampo(p => p.QuantidadeDeBoletoImpresso, "Nº de Impressões do Boleto")
                    .IncluirCampo(p => p.QuantidadeEmailEnviado, "Nº de Emails enviados")
                    .IncluirCampo(p => p.QuantidadeBoletoEnviado, "Nº de Boletos enviados")
                    .IncluirCampo(p => p.ProjetoNome, "Projeto")
                    .IncluirCampo(p => p.TotalDaParcela, "Total da Parcela").ComoDecimal(2).SomarNoRodape("{0:N2}")
                    .IncluirCampo(p => p.TotalDocumento, "Total do Lançamento").ComoDecimal(2).SomarNoRodape("{0:N2}")
                    .IncluirCampo(p => p.NumeroRefCliente, "Nº de Referência do Cliente")
                    .IncluirCampo(p => p.BoletoSalvo, "Boleto Salvo no Disco")
                    .IncluirCampo(p => p.DataDeEnvio, "Data do último envio por e-mail").ComoDataHora()
                    .IncluirCampo(p => p.NumeroDaFatura, "Nº da Fatura");

                // The condition compares QuantidadeDeBoleto with 0, and the final true applies it
                // to the whole row: a row with 2 boletos is drawn in green, while a row with 0
                // keeps the default colour.
                DevExpress.XtraGrid.StyleFormatCondition style = new DevExpress.XtraGrid.StyleFormatCondition(DevExpress.XtraGrid.FormatConditionEnum.Greater, lanView.Columns["QuantidadeDeBoleto"], null, 0, 0, true);
                style.Appearance.ForeColor = Color.Green;
                lanView.FormatConditions.Add(style);

                // Changing the checkbox selection recomputes the launch totals through
                // LanView_SelectionChanged.
                lanView.SelectionChanged += LanView_SelectionChanged;

                this.lanView.CreateMenuExport();
                lanView.MultiSelecaoComCheckoBox();
            }
            finally
            {
                lanView.EndUpdate();
                lanView.BestFitColumns();
            }
        }

        private void LanView_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
        {
            // Errors from the totalizer are shown to the user rather than escaping the grid event.
            try
            {
                SomarTotalizadorLc();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        //Documentos
        private void ViewDocParceiroCodigoLinkedClick(object sender, ButtonPressedEventArgs e)
        {
            try
            {
                // Links only work within the logged-in company's database; a mismatch throws, and
                // the catch below turns that into an error message.
                if (this._empresaLocalSelecionada.BancoDeDados !=
                    this._empresaLocalLogada.BancoDeDados) throw new Exception("A empresa do documento não é a empresa corrente!");

                DevExpress.XtraEditors.ButtonEdit edit = (DevExpress.XtraEditors.ButtonEdit)sender;

                // The partner code comes from the editor's OldEditValue; a null or empty value
                // opens nothing.
                string value = edit.OldEditValue?.ToString();
                if (string.IsNullOrEmpty(value))
                {
                    return;
                }

                // The business-partner type is fixed here, unlike the document handlers, which
                // take the type from the row.
                int linkedObjectType = (int)BoLinkedObject.lf_BusinessPartner;

                LinkedButtonEventArgs linkedButtonEventArgs = new LinkedButtonEventArgs
                { LinkedObjectType = (BoLinkedObject)Math.Abs(linkedObjectType), Values = new List<object>() { value } };

                Nampula.UI.Application.GetInstance().PeformLinkedButton(this, linkedButtonEventArgs);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }
        
        private void ViewDocDocumentoIdLinkedClick(object sender, ButtonPressedEventArgs e)
        {
            try
            {
                if (this._empresaLocalSelecionada.BancoDeDados !=
                    this._empresaLocalLogada.BancoDeDados) throw new Exception("A empresa do documento não é a empresa corrente!");

                // With no valid focused row, the handler returns quietly.
                if (!docView.IsValidRowHandle(docView.FocusedRowHandle)) return;

                // The as-cast gives null for a row that is not a DocumentoImpressao, and that case
                // is skipped below.
                DocumentoImpressao row = docView.GetRow(docView.FocusedRowHandle) as DocumentoImpressao;

                if (row == null) return;

                int value = row.DocumentoId;
                int linkedObjectType = row.DocumentoTipo;

                // Math.Abs makes a negative DocumentoTipo positive before the cast, for example
                // -13 becomes type 13; the document is identified by DocumentoId.
                LinkedButtonEventArgs linkedButtonEventArgs = new LinkedButtonEventArgs { LinkedObjectType = (BoLinkedObject)Math.Abs(linkedObjectType), Values = new List<object>() { value } };
                Nampula.UI.Application.GetInstance().PeformLinkedButton(this, linkedButtonEventArgs);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// This mirrors ViewDocDocumentoIdLinkedClick but reads the focused row of lanView instead
        /// of docView.
        /// </summary>
        private void ViewLancamentoDocumentoIdLinkedClick(object sender, ButtonPressedEventArgs e)
        {
            try
            {

                if (this._empresaLocalSelecionada.BancoDeDados !=
                    this._empresaLocalLogada.BancoDeDados) throw new Exception("A empresa do documento não é a empresa corrente!");

                if (!lanView.IsValidRowHandle(lanView.FocusedRowHandle)) return;

                DocumentoImpressao row = lanView.GetRow(lanView.FocusedRowHandle) as DocumentoImpressao;

                if (row == null) return;

                int value = row.DocumentoId;
                int linkedObjectType = row.DocumentoTipo;

                LinkedButtonEventArgs linkedButtonEventArgs = new LinkedButtonEventArgs { LinkedObjectType = (BoLinkedObject)Math.Abs(linkedObjectType), Values = new List<object>() { value } };
                Nampula.UI.Application.GetInstance().PeformLinkedButton(this, linkedButtonEventArgs);
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        private void PreencherComboModelo()
        {
            // The null-conditional passes null when no company is logged in.
            var listaModelo = this._todosOsModeloDeDocumentoDoSap.ObterTodosPor(this._empresaLocalLogada?.BancoDeDados);

            this.cboModel.ValidValues.Clear();
            // Entry 0 is added first so the combo always has a neutral choice ahead of the models,
            // which are keyed by ModeloId converted to int.
            this.cboModel.ValidValues.Add(0, "Não Definido");

            foreach (var mod in listaModelo)
            {
                cboModel.ValidValues.Add(mod.ModeloId.To<int>(), mod.Nome);
            }   
        }

        private void PreencherTipoDeObjeto()
        {
            // Passing null to PreencherGridDeObjetos is the only thing this method does.
            PreencherGridDeObjetos(null);
        }

        private void cmdList_Click(object sender, EventArgs e)
        {
            try
            {
                // The wait cursor is restored in finally, so a failure while loading does not
                // leave it showing.
                this.Cursor = Cursors.WaitCursor;

                // The order is clear, then default payment method, then documents, so the
                // documents are loaded after the payment default has been set.
                LimparLista();

                PreencherFormaDePagamentoPadrao();

                PreencherDocumentos();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
            finally
            {
                this.Cursor = Cursors.Default;
            }
        }
    }
}
