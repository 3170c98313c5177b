/*
 * Finds and lists billing documents to print. PreencherDocumentos turns the form's filter
 * controls, the selected document types and the company's billing parameters into a
 * FiltroDocumentoImpressao, and the print-document service returns the matches, which are bound to
 * the document grid. The rest of the file clears filters and lists, opens the billing-parameter
 * editor, fills the boleto-status combos, and passes selected grid rows back to the service. The
 * methods share form state: the chosen local company, the collected note numbers and the current
 * parameters. A company must be chosen before listing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Infra.Tipos.Extensoes;
using Nampula.UI;
using MeldeVel.UI.CobrancaEletronica.Configuracoes;


namespace MeldeVel.UI.CobrancaEletronica.DocumentosImpressao;

public partial class FormImpressaoDeDocumento : Nampula.UI.Form
{
    /// <summary>
    /// Throws if no company is chosen or no document type can be found. When no type row is
    /// selected but the parameters list objects, the first parameter object whose code is among the
    /// allowed document objects is used instead.
    /// </summary>
    private void PreencherDocumentos()
    {
        if (_empresaLocalSelecionada == null) throw new Exception("Selecione a empresa");
        var parametros = ObterParametroCobranca();

        var tiposSelecionados = ObterTiposSelecionados();
        var tiposDeDocumento = tiposSelecionados.Select(x => x.Codigo).ToList();

        if (!tiposDeDocumento.Any())
        {
            if (parametros != null && parametros.Objetos.Any())
            {
                var objetosListaDeParcelas = ObterListaDeObjetosDeDocumento();
                var codigosObjetosPermitidos = objetosListaDeParcelas.Select(x => x.Codigo).ToList();
                var tiposSelecionadosPossiveisParaParcela = parametros.Objetos.Where(x => codigosObjetosPermitidos.Contains(x.ObjetoCodigo)).Select(x => x.ObjetoCodigo).FirstOrDefault();
                // FirstOrDefault yields 0 when no parameter type matches the allowed objects;
                // that 0 is still added, so the later emptiness check passes with a 0 entry.
                tiposDeDocumento.Add(tiposSelecionadosPossiveisParaParcela);
            }
        }

        if (!tiposDeDocumento.Any()) throw new Exception("Nenhum tipo de documento foi selecionado!");

        // A combo with nothing selected yields 0 for model and empty strings for the text filters.
        // The parameter project applies only when the project edit's Text is null; an empty text
        // gives an empty project.
        var filtro = new FiltroDocumentoImpressao()
        {
            EmpresaLocal = _empresaLocalSelecionada,
            Tipos = tiposDeDocumento,
            ParceiroCodigo = txtCardCode.Text,
            ModeloEnum = (ParametroModeloEnum)(cboModel.Selected?.Value ?? decimal.Zero).To<int>(),
            FormaDePagamento = cboPayCode.Selected?.Value?.ToString() ?? "",
            Projeto = projectEdit.Text?.Trim() ?? parametros?.Projeto ?? "",
            ExibirParcelas = showInstallmentChecked.Checked,
            Parametros = parametros ?? new ParametroCobranca(),
            NaoExibirParcelaNaoGeradaBoleto = (parametros ?? new ParametroCobranca()).NaoExibirParcelaNaoGeradaBoleto,
            NumeroDaRota = txtNumeroDaRota.Text?.Trim(),
            CodEstadoEnderecoCobranca = (cboUf.Selected?.Value ?? string.Empty).ToString(),
            CodMunicipioEnderecoCobranca = (cboMunicipio.Selected?.Value ?? string.Empty).ToString(),
            GrupoDoParceiro = (cboGrupoPn.Selected?.Value ?? string.Empty).ToString(),
            PreencherCombos = true
        };

        // Restricts the list to boleto payment methods only when the parameters ask for it;
        // otherwise no payment-method type filter is set.
        if (parametros?.ListarSomenteNotasFormaDePagamentoBoleto ?? false)
            filtro.TiposDaFormaDePagamento = new List<MeiosDaFormaDePagamento>()
            {
                MeiosDaFormaDePagamento.Boleto
            };

        // Each date bound is set only when its box has text, so a blank box leaves that side of
        // the range open.
        if (!string.IsNullOrEmpty(txtTaxDateStart.Text))
            filtro.DataDocumentoInicial = txtTaxDateStart.DateTime;

        if (!string.IsNullOrEmpty(txtTaxDateEnd.Text))
            filtro.DataDocumentoFinal = txtTaxDateEnd.DateTime;

        if (!string.IsNullOrEmpty(txtDocDateStart.Text))
            filtro.DataLancamentoInicial = txtDocDateStart.DateTime;

        if (!string.IsNullOrEmpty(txtDocDateEnd.Text))
            filtro.DataLancamentoFinal = txtDocDateEnd.DateTime;

        // A typed serial number takes precedence. For example, typing 1234 filters on 1234 alone
        // and ignores numbers already gathered in _numerosNotas, which are used only when the
        // field converts to 0.
        var numeroEdit = txtSerial.EditValue.To<int>();

        //numero serial
        if (numeroEdit != 0)
            filtro.NumerosSerial.Add(numeroEdit);
        //numero docnum
        else if (_numerosNotas.Any())
            filtro.NumerosSerial.AddRange(_numerosNotas.Select(x => x.Numero));

        // A DocEntry value narrows the search to that single document id.
        if (!string.IsNullOrEmpty(txtDocEntry.Text))
        {
            filtro.DocumentoIds = new List<int>()
            {
                txtDocEntry.EditValue.To<int>()
            };
        }

        // With no status selected, the value falls back to 0 before the cast to SimNaoEnum.
        filtro.BoletoCriado = (SimNaoEnum)(cboBoeStatus?.Selected?.Value ?? decimal.Zero).To<int>();

        var filial = (cboBplId?.Selected?.Value ?? decimal.Zero).To<int>();

        // A chosen branch filters on that branch alone. With none chosen, the filter covers every
        // branch of the user when the form is limited to the user's branches. Otherwise no branch
        // filter is applied.
        if (filial > 0)
        {
            filtro.CodigosFilial = new List<int>() { filial };
        }
        else if (_exibirSomenteTituloFilialUsuario)
        {
            filtro.CodigosFilial = _filiaisUsuario.Select(filialUsuario => filialUsuario.FilialCodigo).ToList();
        }

        var documentoImpressoes = _servicoDeDocumentoImpressao.ObterPor(_empresaLocalSelecionada, filtro);

        // The sort columns are copied before rebinding and added back after ClearSorting, so the
        // new results keep the order the user had set.
        var sortOpts = docView.SortInfo.OfType<GridColumnSortInfo>().ToArray();

        docGrid.DataSource = null;
        docGrid.DataSource = documentoImpressoes;
        docView.ClearSorting();
        docView.SortInfo.AddRange(sortOpts);

        docView.BestFitColumns();

        // The new data has no selection, so the selected-documents label goes back to 0.
        AtualizarLabelDocumentosSelecionados(0);

        // An empty result only shows a status-bar message; it is not an error.
        if (documentoImpressoes.Count == 0)
            SetTextOnStatusBar("Não encontrado registros!", BoMessageTime.bmt_Short);
    }

    /// <summary>
    /// Reselects by row handle after the refresh. The handles are grid positions, so the rows at
    /// those positions in the new data are selected.
    /// </summary>
    private void PreencherDocumentosEManterSelecionados()
    {
        var linhasSelecionadas = docView.GetSelectedRows();

        PreencherDocumentos();

        linhasSelecionadas.ToList().ForEach(linha => docView.SelectRow(linha));
    }

    /// <summary>
    /// Collects the document types selected in ViewObjType, skipping rows that are not
    /// ObjetoDeDocumento. Returns an empty list when nothing is selected.
    /// </summary>
    private List<ObjetoDeDocumento> ObterTiposSelecionados()
    {
        var linhasSelecionadas = ViewObjType.GetSelectedRows();
        var objetosDeDocumentos = new List<ObjetoDeDocumento>();

        foreach (var linha in linhasSelecionadas)
        {
            var objetoDeDocumento = ViewObjType.GetRow(linha) as ObjetoDeDocumento;
            if (objetoDeDocumento != null) objetosDeDocumentos.Add(objetoDeDocumento);
        }

        return objetosDeDocumentos;
    }

    /// <summary>
    /// Clears and refills the three boleto-status options, then selects NaoDefinida. Errors are
    /// shown to the user and not rethrown.
    /// </summary>
    private void FormatarComboStatus()
    {
        try
        {
            cboBoeStatus.ValidValues.Clear();
            cboBoeStatus.ValidValues.Add(SimNaoEnum.NaoDefinida.To<int>(), "Não Definido");
            cboBoeStatus.ValidValues.Add(SimNaoEnum.Sim.To<int>(), "Gerados");
            cboBoeStatus.ValidValues.Add(SimNaoEnum.Nao.To<int>(), "Não Gerados");

            cboBoeStatus.Select(SimNaoEnum.NaoDefinida.To<int>(), BoSearchKey.psk_ByValue);
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    /// <summary>
    /// Same three options and default as FormatarComboStatus, applied to the Lc combo.
    /// </summary>
    private void FormatarComboStatusLc()
    {
        try
        {
            cboBoeStatusLc.ValidValues.Clear();
            cboBoeStatusLc.ValidValues.Add(SimNaoEnum.NaoDefinida.To<int>(), "Não Definido");
            cboBoeStatusLc.ValidValues.Add(SimNaoEnum.Sim.To<int>(), "Gerados");
            cboBoeStatusLc.ValidValues.Add(SimNaoEnum.Nao.To<int>(), "Não Gerados");

            cboBoeStatusLc.Select(SimNaoEnum.NaoDefinida.To<int>(), BoSearchKey.psk_ByValue);
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    /// <summary>
    /// Closes the form with OK as its dialog result.
    /// </summary>
    private void cmdOk_Click(object sender, EventArgs e)
    {
        try
        {
            DialogResult = DialogResult.OK;
            Close();
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    /// <summary>
    /// The editor opens in add mode when parameters exist with EmpresaId 0, and in update mode
    /// otherwise, including when there are no parameters. Parameters are reloaded only if the
    /// editor returns OK.
    /// </summary>
    private void cmdParam_Click(object sender, EventArgs e)
    {
        try
        {
            var parametros = ObterParametroCobranca();

            var parametroMode = parametros != null && parametros.EmpresaId == 0 ? BoFormMode.fm_ADD_MODE : BoFormMode.fm_UPDATE_MODE;

            var formParametroCobranca = new FormParametroCobranca(parametros, parametroMode, true);

            if (formParametroCobranca.ShowDialog(this) == DialogResult.OK)
                PreencherParametros();
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    /// <summary>
    /// Empties the grid, then reloads the billing parameters.
    /// </summary>
    private void cmdClearList_Click(object sender, EventArgs e)
    {
        try
        {
            LimparLista();
            PreencherParametros();
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    /// <summary>
    /// Unbinds the document grid and resets its selected-count label to 0.
    /// </summary>
    private void LimparLista()
    {
        docGrid.DataSource = null;
        AtualizarLabelDocumentosSelecionados(0);
    }

    /// <summary>
    /// Unbinds the lanGrid grid and resets its own selected-count label.
    /// </summary>
    private void LimparListaLc()
    {
        lanGrid.DataSource = null;
        AtualizarLabelDocumentosSelecionadosLc(0);
    }

    private void cmdClearFilter_Click(object sender, EventArgs e)
    {
        try
        {
            LimparFiltros();
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    /// <summary>
    /// Resets every filter control, the collected note numbers and the document list. It then
    /// restores the company, payment methods, parameters and type selection to their starting
    /// state.
    /// </summary>
    private void LimparFiltros()
    {
        txtPayMethodName.Text = "Não definido";
        txtCardCode.Text = string.Empty;
        txtCardName.Text = string.Empty;

        // The company fields are cleared only when a general configuration exists and does not
        // restrict listing to the logged-in database.
        if (_configuracaoGeral != null && !_configuracaoGeral.ListarDocumentoSomenteDaBaseLogada)
        {
            txtCompanyName.Text = string.Empty;
            txtCodCompany.Text = string.Empty;
        }

        txtTaxDateStart.Text = string.Empty;
        txtTaxDateEnd.Text = string.Empty;
        txtDocDateStart.Text = string.Empty;
        txtDocDateEnd.Text = string.Empty;
        txtDocEntry.Text = string.Empty;

        _numerosNotas.Clear();
        txtSerial.Text = string.Empty;

        cboModel.Select(ParametroModeloEnum.Vazio.To<int>(), BoSearchKey.psk_ByValue);
        cboPayCode.Select(string.Empty, BoSearchKey.psk_ByValue);
        cboBplId.Select(string.Empty, BoSearchKey.psk_ByValue);
        cboUf.Select(string.Empty, BoSearchKey.psk_ByValue);
        cboMunicipio.Select(string.Empty, BoSearchKey.psk_ByValue);
        cboGrupoPn.Select(string.Empty, BoSearchKey.psk_ByValue);
        showInstallmentChecked.Checked = false;
        cboBoeStatus.Select(0, BoSearchKey.psk_ByValue);

        LimparLista();

        // The company reverts to the local company on the logged-in database; it becomes null if
        // none matches.
        _empresaLocalSelecionada = _empresasLocals.FirstOrDefault(x => x.BancoDeDados == _empresaLocalLogada.BancoDeDados);

        PreencherFormasDePagamento();
        PreencherParametros();

        ViewObjType.ClearSelection();
    }

    /// <summary>
    /// Same steps as cmdClearList_Click: empty the grid, then reload the parameters.
    /// </summary>
    private void cmdListParam_Click(object sender, EventArgs e)
    {
        try
        {
            LimparLista();
            PreencherParametros();
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    /// <summary>
    /// Gathers the DocumentoImpressao behind each selected row, skipping other row types. Distinct
    /// drops repeated documents. The service then returns documents, or installments when
    /// exibirParcela is true, for the chosen company.
    /// </summary>
    private List<DocumentoOuParcela> ObterDocumentoOuLancamentoContabilSelecionados(GridView view, bool exibirParcela = false)
    {
        var documentoImpressoes = new List<DocumentoImpressao>();

        for (var i = 0; i < view.SelectedRowsCount; i++)
        {
            if (!(view.GetRow(view.GetSelectedRows()[i]) is DocumentoImpressao documentoImpressao)) continue;
            documentoImpressoes.Add(documentoImpressao);
        }

        var documentosSelecionados = documentoImpressoes.Distinct().ToList();

        return _servicoDeDocumentoImpressao.ObterDocumentosOuParcela(_empresaLocalSelecionada, documentosSelecionados,
            exibirParcela);
    }

    /// <summary>
    /// Throws a user-facing message when the list is empty, so later steps never run without
    /// documents.
    /// </summary>
    private void VerificaSeAhDocumentosSelecionados(List<DocumentoOuParcela> documentoOuParcelas)
    {
        if (documentoOuParcelas.IsEmpty())
            throw new Exception("Não há documentos selecionados.");
    }
}
