/*
 * Builds and fills the grids and combos of the bank collection return form, where return files and
 * their occurrences are shown by stage: open, validated and processed. The Formatar methods set
 * the columns of each view once. They add the occurrence colouring handlers, the grid export menu
 * and the group totals, and they wire the orange arrow buttons that open the linked SAP record for
 * the focused row. PreencherComboContratos picks the first contract, and PreencherRetorno loads
 * the returns of the selected contract (_contratoSelecionado) for one status. When the add worker
 * completes, the cost-centre columns are reshaped for that contract and the open returns are
 * reloaded.
 */
using DevExpress.Data;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca.Filtros;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.Framework;
using Nampula.UI;
using Nampula.UI.Helpers.Extentions;
using System.Drawing;

namespace MeldeVel.UI.CobrancaEletronica.RetornosBancario.RetornosDeCobranca;

public partial class FormRetornoDeCobranca : Nampula.UI.Form
{
    /// <summary>
    /// Opens the incoming payment behind the focused occurrence's receivable code, only when that
    /// record lives in the database the user is logged into.
    /// </summary>
    private void CriarSetaLaranjaParaContasAReceber(object sender, ButtonPressedEventArgs buttonPressedEventArgs)
    {
        try
        {
            // The arrow is a ButtonEdit sitting on the grid control, so the grid is reached
            // through its Parent and the first view is used; any other sender ends the handler
            // silently.
            var grid = (sender as DevExpress.XtraEditors.ButtonEdit)?.Parent as DevExpress.XtraGrid.GridControl;
            var view = grid?.Views[0] as GridView;
            if (view == null) return;

            if (!view.IsValidRowHandle(view.FocusedRowHandle)) return;

            var row = view.GetRow(view.FocusedRowHandle) as RetornoCobrancaOcorrencia;
            if (row == null) return;

            var empresaId = row.EmpresaId;
            var validValues = row.CodigoContaReceber;

            // A zero company or a zero receivable code means there is nothing to open, so the
            // click does nothing instead of raising an error.
            var skipProcess = empresaId.To<int>() == 0M || validValues == 0;
            if (skipProcess) return;

            // The row's company must be found in _empresasLocals and share the logged company's
            // database; an unknown company yields a null database name, which fails the check
            // unless the logged one is null too.
            var empresaLocal = _empresasLocals.FirstOrDefault(x => x.Codigo == empresaId);
            var baseDadosCorreta = empresaLocal?.BancoDeDados == _empresaLocalLogada.BancoDeDados;

            if (!baseDadosCorreta)
                throw new Exception("Lançamento de contas a receber de base diferente da base logada!");

            var linked = new LinkedButtonEventArgs
            {
                LinkedObjectType = BoLinkedObject.lf_Receipt,
                Values = new List<object>
                {
                    validValues.To<int>()
                }
            };

            // Any exception thrown above, including the database mismatch, is caught below and
            // shown to the user instead of escaping the button event.
            Nampula.UI.Application.GetInstance().PeformLinkedButton(this, linked);
        }
        catch (Exception ex)
        {
            ShowMensagemOuStatusBarMensagem(ex);
        }
    }

    /// <summary>
    /// Opens the source document of the focused occurrence, using the row's TipoDeDocumento as the
    /// SAP linked object type.
    /// </summary>
    private void CriarSetaLaranjaParaODocumento(object sender, ButtonPressedEventArgs buttonPressedEventArgs)
    {
        try
        {
            var grid = (sender as DevExpress.XtraEditors.ButtonEdit)?.Parent as DevExpress.XtraGrid.GridControl;
            var view = grid?.Views[0] as GridView;
            if (view == null) return;

            if (!view.IsValidRowHandle(view.FocusedRowHandle)) return;

            var row = view.GetRow(view.FocusedRowHandle) as RetornoCobrancaOcorrencia;
            if (row == null) return;

            var empresaId = row.EmpresaId;
            var codigoDeDocumento = row.DocumentoId;

            // The 10000 check comes before the zero checks, so such a row raises an error even
            // when its company or document code is zero.
            if (row.TipoDeDocumento == 10000)
                throw new Exception("Tipo de documento sem origem!");

            var skipProcess = empresaId.To<int>() == 0M || codigoDeDocumento.To<int>() == 0M;
            if (skipProcess) return;

            var empresaLocal = _empresasLocals.FirstOrDefault(x => x.Codigo == empresaId);
            var baseDadosCorreta = empresaLocal?.BancoDeDados == _empresaLocalLogada.BancoDeDados;

            if (!baseDadosCorreta)
                throw new Exception("O Documento é de base diferente da base logada!");

            var linked = new LinkedButtonEventArgs
            {
                LinkedObjectType = (BoLinkedObject)Math.Abs(row.TipoDeDocumento),
                Values = new List<object>
                {
                    codigoDeDocumento.To<int>()
                }
            };

            Nampula.UI.Application.GetInstance().PeformLinkedButton(this, linked);
        }
        catch (Exception ex)
        {
            ShowMensagemOuStatusBarMensagem(ex);
        }
    }

    /// <summary>
    /// Applied at the end of each Formatar method, after the columns exist, so the export menu and
    /// colours cover the final column set.
    /// </summary>
    private static void DefinirPadroesSap(GridView view)
    {
        view.CreateMenuExport();
        view.SetColors();
    }

    /// <summary>
    /// Painting for processed occurrences; it differs from the validated view only in the
    /// Baixado branch.
    /// </summary>
    private void ViewOccProcessed_CustomDrawCell(object sender, RowCellCustomDrawEventArgs evento)
    {
        try
        {
            // Painting is skipped while the grid is hidden, and rows whose handle is invalid or
            // whose data is not an occurrence keep the default look.
            if (!grdOccProcessed.Visible) return;

            if (!ViewOccProcessed.IsValidRowHandle(evento.RowHandle)) return;

            var row = ViewOccProcessed.GetRow(evento.RowHandle) as RetornoCobrancaOcorrencia;
            if (row == null) return;

            // A divergence, an unidentified row or an unreported status paints the cell OrangeRed
            // before the status is even looked at; since the colour depends only on the row, every
            // cell of a row gets the same colour.
            if (!string.IsNullOrEmpty(row.Divergencia) || !row.Identificado ||
                row.StatusEnum == StatusDeBoletoEnum.NaoInformado)
            {
                evento.Appearance.BackColor = Color.OrangeRed;
            }
            else
            {
                switch (row.StatusEnum)
                {
                    case StatusDeBoletoEnum.Baixado:
                        // A settled occurrence with no receivable code (zero or negative) is
                        // marked OrangeRed, as nothing was posted for it.
                        if (row.CodigoContaReceber <= 0)
                        {
                            evento.Appearance.BackColor = Color.OrangeRed;
                            break;
                        }

                        // A closed instalment is Khaki when it produced an advance or a credit for
                        // the customer, otherwise White; an instalment still open is LightGreen.
                        if (row.ParcelaFechada)
                        {
                            if (row.GeraAdiantamentoParaCliente || row.GeraCreditoParaCliente)
                                evento.Appearance.BackColor = Color.Khaki;
                            else
                                evento.Appearance.BackColor = Color.White;
                            break;
                        }

                        if (!row.ParcelaFechada)
                            evento.Appearance.BackColor = Color.LightGreen;

                        break;
                    case StatusDeBoletoEnum.Liquidado:
                    case StatusDeBoletoEnum.Confirmado:
                    case StatusDeBoletoEnum.AlteracaoDeVencimento:
                    case StatusDeBoletoEnum.Cancelado:
                    case StatusDeBoletoEnum.PagamentoRegistrado:
                        evento.Appearance.BackColor = Color.LightGreen;
                        break;
                    case StatusDeBoletoEnum.LancadoCartorio:
                    case StatusDeBoletoEnum.DespesaCartorio:
                        evento.Appearance.BackColor = Color.Khaki;
                        break;
                    default:
                        evento.Appearance.BackColor = Color.White;
                        break;
                }
            }
        }
        catch (Exception ex)
        {
            // Errors while painting go only to the status bar, so a failing row cannot stop the
            // grid from drawing.
            ShowMessageErrorInStatusBar(ex);
        }
    }

    /// <summary>
    /// Same colour rules as the processed view except for Baixado, where only ParcelaFechada
    /// decides: closed is White, open is LightGreen, with no check on the receivable code or on
    /// advances.
    /// </summary>
    private void ViewOccValidated_CustomDrawCell(object sender, RowCellCustomDrawEventArgs evento)
    {
        try
        {
            if (!grdOccValidated.Visible) return;

            if (!ViewOccValidated.IsValidRowHandle(evento.RowHandle)) return;

            var row = ViewOccValidated.GetRow(evento.RowHandle) as RetornoCobrancaOcorrencia;
            if (row == null) return;

            if (!string.IsNullOrEmpty(row.Divergencia) || !row.Identificado ||
                row.StatusEnum == StatusDeBoletoEnum.NaoInformado)
            {
                evento.Appearance.BackColor = Color.OrangeRed;
            }
            else
            {
                switch (row.StatusEnum)
                {
                    case StatusDeBoletoEnum.Baixado:
                        if (row.ParcelaFechada)
                        {
                            evento.Appearance.BackColor = Color.White;
                            break;
                        }

                        if (!row.ParcelaFechada)
                            evento.Appearance.BackColor = Color.LightGreen;

                        break;
                    case StatusDeBoletoEnum.Liquidado:
                    case StatusDeBoletoEnum.Confirmado:
                    case StatusDeBoletoEnum.AlteracaoDeVencimento:
                    case StatusDeBoletoEnum.Cancelado:
                    case StatusDeBoletoEnum.PagamentoRegistrado:
                        evento.Appearance.BackColor = Color.LightGreen;
                        break;
                    case StatusDeBoletoEnum.LancadoCartorio:
                    case StatusDeBoletoEnum.DespesaCartorio:
                        evento.Appearance.BackColor = Color.Khaki;
                        break;
                    default:
                        evento.Appearance.BackColor = Color.White;
                        break;
                }
            }
        }
        catch (Exception ex)
        {
            ShowMessageErrorInStatusBar(ex);
        }
    }

    private void AddGroupSummary(GridView pGridView, string pFieldName)
    {
        // Adds a Sum per group for the field, bound to the column of the same name and shown with
        // two decimals, so values 10.5 and 4.25 in one group show a total of 14.75.
        pGridView.GroupSummary.Add(SummaryItemType.Sum,
            pFieldName,
            pGridView.Columns[pFieldName],
            "{0:N2}");
    }

    /// <summary>
    /// Reloads one returns view for a single status of the selected contract; with no contract
    /// selected the grid is left empty.
    /// </summary>
    private void PreencherRetorno(RetornoCobrancaStatusEnum statusEnum, GridView pView)
    {
        try
        {
            CheckForIllegalCrossThreadCalls = false;

            // The data source is cleared first, so an empty or failed load never leaves the
            // previous list on screen.
            pView.GridControl.DataSource = null;

            if (_contratoSelecionado != null)
            {
                var filtroRetorno = new FiltroRetornoCobranca
                {
                    ContratoId = _contratoSelecionado.Codigo,
                    StatusIds = new List<int> { statusEnum.To<int>() }
                };

                // The validated view also lists returns processed with occurrences, so the filter
                // then carries two status ids.
                if (statusEnum == RetornoCobrancaStatusEnum.Validado)
                    filtroRetorno.StatusIds.Add(RetornoCobrancaStatusEnum.ProcessadoComOcorrencia.To<int>());

                // Each date bound is applied only when its text box is filled, so either end of
                // the period may stay open.
                if (!string.IsNullOrEmpty(txtReturnDateStart.Text))
                    filtroRetorno.DataInicio = txtReturnDateStart.Text.To<DateTime>();

                if (!string.IsNullOrEmpty(txtReturnDateEnd.Text))
                    filtroRetorno.DataFinal = txtReturnDateEnd.Text.To<DateTime>();

                var retornos = _servicoDeRetornoDeCobranca.ObterPor(filtroRetorno);
                // Highest return number first; codes 3, 7 and 5 are shown as 7, 5, 3.
                retornos = retornos.OrderByDescending(s => s.Codigo).ToList();

                pView.GridControl.DataSource = retornos;
            }

            pView.BestFitColumns();
        }
        finally
        {
            // Runs even when loading throws, so focus is always reset to the handle -100 after
            // every reload.
            pView.FocusedRowHandle = -100;
        }
    }

    /// <summary>
    /// Fills the contract combo and selects its first entry; any error, including the case with no
    /// contracts, is only reported on the status bar and leaves the combo as it was.
    /// </summary>
    private void PreencherComboContratos()
    {
        try
        {
            // By default the contracts already held in _contatosBancarios are used; when the user
            // may see only their branches' titles, the list is queried again for the user's
            // companies.
            var contratosBancarios = _contatosBancarios;

            if (_exibirSomenteTituloFilialUsuario)
            {
                var filtroContratoBancario = new FiltroContratoBancario
                {
                    EmpresasIds = _empresasLocalUsuario.Select(x => x.Codigo).ToList()
                };

                contratosBancarios = _servicoDeContratoBancario.ObterPor(filtroContratoBancario);
            }

            // Contracts of the SemRegistro modality are always dropped, and the emptiness check
            // comes after this filter.
            contratosBancarios = contratosBancarios
                .Where(c => c.ModalidadeEnum != ModalidadeDeBoletoEnum.SemRegistro)
                .ToList();

            if (!contratosBancarios.Any())
                throw new Exception("Não há nenhum contrato disponível!");

            cboContrato.ValidValues.Clear();

            foreach (var contratoBancario in contratosBancarios)
            {
                cboContrato.ValidValues.Add(contratoBancario.Codigo, contratoBancario.Descricao);
            }

            cboContrato.Select(contratosBancarios.FirstOrDefault()?.Codigo, BoSearchKey.psk_ByValue);

            // Called after the contract selection, so the modality combo is formatted with a
            // contract already chosen.
            FormatarComboModalidade();

            // The portfolio modality label and combo are shown or hidden together, following one
            // configuration flag.
            staticModePortfolio.Visible = _configuracaoGeral.PermiteSelecionarModalidadeDaCarteiraNoRetorno;
            cboModePortfolio.Visible = _configuracaoGeral.PermiteSelecionarModalidadeDaCarteiraNoRetorno;
        }
        catch (Exception ex)
        {
            ApplicationSAP.GetInstance().StatusBar(ex.Message, BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Error);
        }
    }

    private void PreencherComboStatus()
    {
        cboStatusRetorno.ValidValues.Clear();

        foreach (var status in _statusRetornoCobranca)
        {
            cboStatusRetorno.ValidValues.Add(status.ID.To<int>(), status.Description);
        }

        cboStatusRetorno.Select(RetornoCobrancaStatusEnum.Todos.To<int>(), BoSearchKey.psk_Index);
    }

    private void FormatarColunasCentroDeCusto(GridView pGridView, RetornoCobrancaStatusEnum status, ContratoBancario contratoBancario)
    {
        // All five profit-centre columns are hidden first, so a contract without cost centres
        // leaves them hidden and the method returns early.
        var dimensionsColumn = new List<string> { "CentroDeLucro", "CentroDeLucro2", "CentroDeLucro3", "CentroDeLucro4", "CentroDeLucro5" };
        pGridView.SetVisible(dimensionsColumn, false);

        if (!contratoBancario.HabilitaCentroDeCusto)
            return;

        var empresaLocal = _empresasLocals.FirstOrDefault(e => e.Codigo == contratoBancario.EmpresaId);
        // Each column gets the centres of its own dimension id, and its caption and visibility
        // come from the dimension list of the contract's company.
        var dimensions = _servicoDeSboCentroDeCusto.ObterTodasDimensaoPor(empresaLocal);
        FormataColunaCentroDeCusto(pGridView, dimensions, nameof(RetornoCobrancaOcorrencia.CentroDeLucro), _servicoDeSboCentroDeCusto.DimensaoId1, empresaLocal);
        FormataColunaCentroDeCusto(pGridView, dimensions, nameof(RetornoCobrancaOcorrencia.CentroDeLucro2), _servicoDeSboCentroDeCusto.DimensaoId2, empresaLocal);
        FormataColunaCentroDeCusto(pGridView, dimensions, nameof(RetornoCobrancaOcorrencia.CentroDeLucro3), _servicoDeSboCentroDeCusto.DimensaoId3, empresaLocal);
        FormataColunaCentroDeCusto(pGridView, dimensions, nameof(RetornoCobrancaOcorrencia.CentroDeLucro4), _servicoDeSboCentroDeCusto.DimensaoId4, empresaLocal);
        FormataColunaCentroDeCusto(pGridView, dimensions, nameof(RetornoCobrancaOcorrencia.CentroDeLucro5), _servicoDeSboCentroDeCusto.DimensaoId5, empresaLocal);

        // FormataColunaCentroDeCusto makes every column editable, so this final call decides
        // editing: never for processed returns, and otherwise only when the contract allows
        // changing the cost centre.
        var permiteEdicao = status != RetornoCobrancaStatusEnum.Processado && contratoBancario.PermiteAlterarCentroDeCustoDocumentoRetorno;
        pGridView.SetEditable(dimensionsColumn, permiteEdicao);
    }

    private void FormataColunaCentroDeCusto(GridView pGridView, List<SboDimensao> dimensions, string columnName, int dimensionId, EmpresaLocal empresaLocal)
    {
        // Turns one column into a combo of the dimension's cost centres, bound through
        // KeyValuePair Key and Value.
        var centroCustosDimension = _servicoDeSboCentroDeCusto.ObterTodosCentroDeCustoPor(dimensionId, empresaLocal);

        var column = pGridView.Columns[columnName];
        // A missing column throws here, and Single below throws unless the dimension id matches
        // exactly one entry; either error stops the formatting of the remaining columns.
        if (column == null)
            throw new Exception($"Não foi encontrado coluna com o nome: {columnName}");
        column.ComoCombo(nameof(KeyValuePair<string, string>.Key), nameof(KeyValuePair<string, string>.Value), centroCustosDimension.ToList());

        var dimension = dimensions.Single(p => p.Codigo == dimensionId);
        column.Caption = dimension.Descricao;
        column.Visible = dimension.EhAtivo;

        column.PermitirEdicao();
    }

    /// <summary>
    /// The manual bank-debit columns are shown on both returns views when the contract allows it,
    /// but become editable only on the validated view.
    /// </summary>
    private void HabilitaDebitoNoBancoPorContrato(ContratoBancario contratoBancario)
    {
        var columnsName = new List<string> { "DefinirManual", "DebitoDoBancoManual" };
        ViewValidated.SetVisible(columnsName, contratoBancario.PermitirInformarDebitoDaContaDoBanco);
        ViewProcessed.SetVisible(columnsName, contratoBancario.PermitirInformarDebitoDaContaDoBanco);

        ViewValidated.SetEditable(new List<string>
        {
            nameof(RetornoCobrancaOcorrencia.DebitoDoBanco),
            nameof(RetornoCobrancaOcorrencia.DebitoDoBancoManual)
        }, contratoBancario.PermitirInformarDebitoDaContaDoBanco);
    }

    /// <summary>
    /// Runs when the add worker ends, successful or not: the buttons disabled during the run are
    /// re-enabled and the occurrence grid is cleared.
    /// </summary>
    private void AddReturnBackGround_RunWorkerCompleted(object sender, System.ComponentModel.RunWorkerCompletedEventArgs e)
    {
        cmdAdd.Enabled = true;
        cmdRemove.Enabled = true;
        cmdValidade.Enabled = true;

        grdOccOpen2.DataSource = null;

        if (_contratoSelecionado == null) return;

        // The cost-centre columns of all three returns views are refreshed for the current
        // contract before the open returns are reloaded.
        FormatarColunasCentroDeCusto(ViewOpen, RetornoCobrancaStatusEnum.Aberto, _contratoSelecionado);
        FormatarColunasCentroDeCusto(ViewValidated, RetornoCobrancaStatusEnum.Validado, _contratoSelecionado);
        FormatarColunasCentroDeCusto(ViewProcessed, RetornoCobrancaStatusEnum.Processado, _contratoSelecionado);

        PreencherRetorno(RetornoCobrancaStatusEnum.Aberto, ViewOpen);
    }

    private void FormatarGridRetornoAberto() => FormatarGridRetorno(ViewOpen);

    /// <summary>
    /// The validated returns are the ones whose bank debit may still be set by hand; the columns
    /// show when the contract allows it (HabilitaDebitoNoBancoPorContrato).
    /// </summary>
    private void FormatarGridRetornoValidado()
    {
        FormatarGridRetorno(ViewValidated);
        ViewValidated.Columns[nameof(RetornoCobranca.DefinirManual)].PermitirEdicao();
    }

    private void FormatarGridRetornoProcessado() => FormatarGridRetorno(ViewProcessed);

    /// <summary>
    /// One line a return file; an edited row is saved at once (pGridView_RowUpdated).
    /// </summary>
    private void FormatarGridRetorno(GridView view)
    {
        // Columns are defined through RetornoCobranca property selectors with their captions;
        // dates, date-times and two-decimal amounts get their own formats.
        view.DefinirColunasCom<RetornoCobranca>()
            .IncluirCampo(r => r.Codigo, "Nº Retorno")
            .IncluirCampo(r => r.Descricao, "Arquivo")
            .IncluirCampo(r => r.DataArquivo, "Data do Arquivo").ComoData()
            .IncluirCampo(r => r.StatusDescricao, "Status")
            .IncluirCampo(r => r.DebitoDoBanco, "Débito do Banco").ComoDecimal(2)
            .IncluirCampo(r => r.DefinirManual, "Definir Manual")
            .IncluirCampo(r => r.DebitoDoBancoManual, "Débito do Banco Manual").ComoDecimal(2)
            .IncluirCampo(r => r.UsuarioProcesso, "Usuário")
            .IncluirCampo(r => r.DataProcesso, "Data do Processamento").ComoDataHora();

        // The manual debit columns start hidden; HabilitaDebitoNoBancoPorContrato shows them later
        // for contracts that allow it.
        view.SetVisible(new List<string> { nameof(RetornoCobranca.DefinirManual), nameof(RetornoCobranca.DebitoDoBancoManual) }, false);
        // Each call adds one more RowUpdated handler, so every view must be formatted only once or
        // a row edit would be saved more than once.
        view.RowUpdated += pGridView_RowUpdated;
        DefinirPadroesSap(view);
    }

    private void FormatarGridOcorrenciaAberta() => FormatarGridOcorrencia(ViewOccOpen2);

    private void FormatarGridOcorrenciaValidada()
    {
        FormatarGridOcorrencia(ViewOccValidated);
        // The colouring handler is attached only to the validated and processed occurrence views;
        // the open occurrences keep default colours.
        ViewOccValidated.CustomDrawCell += ViewOccValidated_CustomDrawCell;
    }

    private void FormatarGridOcorrenciaProcessada()
    {
        FormatarGridOcorrencia(ViewOccProcessed);
        ViewOccProcessed.CustomDrawCell += ViewOccProcessed_CustomDrawCell;
    }

    /// <summary>
    /// One line an occurrence of the return; the orange arrows open the partner, the document,
    /// the incoming payment, the advance and the notary-expense entry.
    /// </summary>
    private void FormatarGridOcorrencia(GridView view)
    {
        // The ComSetaLaranja columns wire the partner, document, receivable, advance and
        // notary-expense arrows, each handler reading the focused row of this view.
        view.DefinirColunasCom<RetornoCobrancaOcorrencia>()
            .IncluirCampo(o => o.OcorrenciaCodigo, "Ocorrência")
            .IncluirCampo(o => o.OcorrenciaDescricao, "Descrição da Ocorrência")
            .IncluirCampo(o => o.StatusDescricao, "Status")
            .IncluirCampo(o => o.SituacaoDescricao, "Situação")
            .IncluirCampo(o => o.Divergencia, "Divergência")
            .IncluirCampo(o => o.NossoNumero, "Nosso Número")
            .IncluirCampo(o => o.NumeroControle, "Nº de Controle")
            .IncluirCampo(o => o.ParceiroCodigo, "Código do PN").ComSetaLaranja(CriarSetaLaranjaParaParceiro)
            .IncluirCampo(o => o.ParceiroNome, "Nome do PN")
            .IncluirCampo(o => o.DocumentoId, "Documento").ComSetaLaranja(CriarSetaLaranjaParaODocumento)
            .IncluirCampo(o => o.SerialNf, "Nº da Nota")
            .IncluirCampo(o => o.ParcelaId, "Parcela")
            .IncluirCampo(o => o.DataOcorrencia, "Data da Ocorrência").ComoData()
            .IncluirCampo(o => o.DataCredito, "Data do Crédito").ComoData()
            .IncluirCampo(o => o.ValorDaParcela, "Valor da Parcela").ComoDecimal(2)
            .IncluirCampo(o => o.ValorPago, "Valor Pago").ComoDecimal(2)
            .IncluirCampo(o => o.Juros, "Juros").ComoDecimal(2)
            .IncluirCampo(o => o.Multa, "Multa").ComoDecimal(2)
            .IncluirCampo(o => o.Desconto, "Desconto").ComoDecimal(2)
            .IncluirCampo(o => o.TaxaBancaria, "Tarifa").ComoDecimal(2)
            .IncluirCampo(o => o.ValorCredito, "Valor do Crédito").ComoDecimal(2)
            .IncluirCampo(o => o.CodigoContaReceber, "Contas a Receber").ComSetaLaranja(CriarSetaLaranjaParaContasAReceber)
            .IncluirCampo(o => o.CodigoAdiantamento, "Adiantamento").ComSetaLaranja(CriarSetaLaranjaParaOAdiantamento)
            .IncluirCampo(o => o.CodigoLcmDespesasCartorio, "LCM Despesas Cartório").ComSetaLaranja(CriarSetaLaranjaParaLcmDespesasCartorio)
            .IncluirCampo(o => o.EmpresaDescricao, "Empresa")
            .IncluirCampo(o => o.LogDoProcessamento, "Log do Processamento");

        // Group totals cover only the paid amount and the credited amount.
        AddGroupSummary(view, nameof(RetornoCobrancaOcorrencia.ValorPago));
        AddGroupSummary(view, nameof(RetornoCobrancaOcorrencia.ValorCredito));
        DefinirPadroesSap(view);
    }
}
