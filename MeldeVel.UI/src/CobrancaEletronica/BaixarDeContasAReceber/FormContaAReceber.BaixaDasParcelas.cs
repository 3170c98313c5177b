/*
 * Drives a form for settling accounts-receivable installments. CarregarDadosAuxiliares loads the
 * lookup lists and the local company, PrepararTela lays out the grids and fills the filter lists
 * from them, and ObterFitros turns the filters into a FiltroParcelaParaBaixa for the search. The
 * selected installments and the header rates share one BaixarContaAReceber held in
 * _baixarContaAReceber, and editing an installment's amount to pay reapplies those rates through
 * the settlement service. Confirming collects the selected rows, opens FormMeioDePagamento,
 * settles them through the service, lists any installments that came back with errors, then resets
 * the payment data, returns to view mode and repeats the search. CarregarDadosAuxiliares has to
 * run before PrepararTela, because PrepararTela's combos and its company check read what it loads.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers;
using MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using Nampula.UI.Helpers.Extentions;

namespace MeldeVel.UI.CobrancaEletronica.BaixarDeContasAReceber;

public partial class FormContaAReceber : Nampula.UI.Form
{
    /// <summary>
    /// Rebuilds the municipality list for one state code, matching CodigoUf exactly.
    /// PreencherCombos calls it with string.Empty, so at first only "Não Definido" and any
    /// municipality with an empty state code are offered.
    /// </summary>
    private void PreencherComboMunicipios(string codigoUf)
    {
        // Clearing first keeps repeated calls from piling up the entries of earlier states.
        cboMunicipio.ValidValues.Clear();
        // The empty key is the "no filter" option; ObterFitros reads it back as an empty
        // CodMunicipioEnderecoCobranca.
        cboMunicipio.ValidValues.Add(string.Empty, "Não Definido");

        _listaMunicipiosSbo.Where(c => c.CodigoUf == codigoUf).ToList()
            .ForEach(m => cboMunicipio.ValidValues.Add(m.Codigo.ToString(), m.Nome));

        // Reselecting the empty entry drops a municipality chosen under the previous state.
        cboMunicipio.Select(string.Empty, Nampula.UI.BoSearchKey.psk_ByValue);
    }

    private void PreencherFormasDePagamento()
    {
        // _empresaLocalSelecionada is set by CarregarDadosAuxiliares, so calling this first stops
        // here with a message.
        if (_empresaLocalSelecionada is null) throw new Exception("Selecione a Empresa");

        cboPayCode.ValidValues.Clear();
        cboPayCode.ValidValues.Add(string.Empty, "Todos");
        foreach (var forma in _formasDePagamento)
        {
            cboPayCode.ValidValues.Add(forma.Codigo, forma.Descricao);
        }

        cboPayCode.Select(string.Empty, Nampula.UI.BoSearchKey.psk_ByValue);
    }

    private void FormatarControles()
    {
        // Ties the three header percentage editors to the matching BaixarContaAReceber properties;
        // CalcularValoresParcelaCasoNecessario later copies these header rates into edited
        // installments.
        _formularioBaixarContaAReceber =
            this.DefinirControlesPara<BaixarContaAReceber>()
            .Para(c => c.PercentualDesconto, txtDescontoPercentual)
            .Para(c => c.PercentualJuros, txtJurosPercentual)
            .Para(c => c.PercentualMulta, txtMultaPercentual);

        FormataGridParcela();
    }

    private void ViewParcelas_ValidatingEditor(object sender, DevExpress.XtraEditors.Controls.BaseContainerValidateEditorEventArgs e)
    {
        try
        {
            if (sender is not GridView view || view?.GetFocusedRow() is not BaixarContaAReceberParcela parcela)
                return;
        }
        catch (Exception exception)
        {
            SetTextOnStatusBar(exception.Message);
        }
    }

    private void AtualizarLabelDocumentosSelecionados(int totalDocSel, decimal sumTotal = 0)
    {
        // The label stays hidden for zero rows. Its total is formatted N2 in the current culture,
        // so 100 and 250.5 show as 350.50 or 350,50.
        lblSumDocTotal.Visible = totalDocSel > 0;
        lblSumDocTotal.Text = $"Parcelas Selecionadas: {totalDocSel} Total R$ :  {sumTotal:N2} ";
    }

    private void ViewParcelas_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
    {
        // Hidden before anything else, so an emptied selection, or a sender that is not a
        // GridView, leaves no stale total on screen.
        lblSumDocTotal.Visible = false;

        if (sender is not GridView gridView) return;

        List<BaixarContaAReceberParcela> rowsSelected = gridView.GetRowsSelected<BaixarContaAReceberParcela>();

        // With no rows checked the form mode is left as it is.
        if (rowsSelected.Count <= 0) return;

        // Edit mode is what makes the OK button settle instead of just closing (see
        // cmdOk_Click_1).
        AtualizarStatusFormulario();

        // Distinct, by the row type's equality, keeps a row listed twice from being summed twice;
        // the count below uses the same rule.
        decimal sumTotal = rowsSelected.Distinct().Sum(x => x.TotalDoPagamento);

        AtualizarLabelDocumentosSelecionados(rowsSelected.Distinct().Count(), sumTotal);
    }

    private void AtualizarStatusFormulario(Nampula.UI.BoFormMode boFormMode = Nampula.UI.BoFormMode.fm_EDIT_MODE)
    {
        // The default edit mode is the one selection changes use; cmdOk_Click_1 passes view mode
        // after a settlement.
        base.UpdateFormMode(cmdOk, boFormMode);
    }


    private void CalcularValoresParcelaCasoNecessario(BaixarContaAReceberParcela parcela, string fieldName)
    {
        // Only edits to the amount-to-pay column trigger a recalculation; the column's FieldName
        // arrives from the grid's CellValueChanged handler.
        if (fieldName != "TotalAPagar") return;

        // Each header rate is applied only when above zero, in the order discount, interest, fine,
        // so each service recalculation sees the rates set before it. A zero header rate leaves
        // the installment's own value as it stands.
        if (_baixarContaAReceber.PercentualDesconto > 0)
        {
            parcela.PercentualDesconto = _baixarContaAReceber.PercentualDesconto;
            // The field name passed must match the property just set, since the service is told
            // which field changed.
            _servicoDeBaixarContaAReceber.ObtemNovaParcelaPeloCampo(parcela, "PercentualDesconto");
        }

        if (_baixarContaAReceber.PercentualJuros > 0)
        {
            parcela.PercentualJuroAoMes = _baixarContaAReceber.PercentualJuros;
            _servicoDeBaixarContaAReceber.ObtemNovaParcelaPeloCampo(parcela, "PercentualJuroAoMes");
        }

        if (_baixarContaAReceber.PercentualMulta > 0)
        {
            parcela.PercentualMulta = _baixarContaAReceber.PercentualMulta;
            _servicoDeBaixarContaAReceber.ObtemNovaParcelaPeloCampo(parcela, "PercentualMulta");
        }
    }

    private void ViewDocumentoIdLinkedClick(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
    {
        try
        {
            // Without a valid focused row, as with an empty grid, the click does nothing.
            if (!viewParcelas.IsValidRowHandle(viewParcelas.FocusedRowHandle)) return;

            var parcela = viewParcelas.GetRow(viewParcelas.FocusedRowHandle) as BaixarContaAReceberParcela;

            if (parcela is null) return;

            int docuId = parcela.DocumentoId;

            int tipoDoc = parcela.TipoDocumento;

            // Math.Abs drops the sign of the document type before it is cast to the linked-object
            // type, so -5 and 5 open the same kind of object; the document id is the only key
            // value sent.
            var args = new Nampula.UI.LinkedButtonEventArgs
            {
                LinkedObjectType = (Nampula.UI.BoLinkedObject)Math.Abs(tipoDoc),
                Values = new List<object> { docuId }
            };

            Nampula.UI.Application.GetInstance().PeformLinkedButton(this, args);

        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    /// <summary>
    /// Loads every lookup list the screen uses. The order matters: the branch flag must be settled
    /// before PreencherFilialUsuario reads it, and the local company must be chosen before
    /// projects, sellers and document models are loaded from its database.
    /// </summary>
    private void CarregarDadosAuxiliares()
    {
        _parametroGeral = _todosOsParametrosGerais.Obter();
        _detalheDaEmpresa = _detalhesDaEmpresa.Obter();
        _empresasLocals = _servicoDeEmpresaLocal.ObterTodas();
        _todosOsContratos = _todosOsContratoBancario.ObterTodos();
        _situacoesBoleto = _todasAsBoletoDeCobrancaSituacao.ObterTodos();
        _statusDeBoleto = _todosOsEnumeradores.ObterTodos<StatusDeBoletoEnum>();
        _listaDeFiliais = _todasAsFiliais.ObterTodas();
        _listaEstadosSbo = _todosOsSboEstado.ObterTodosPor();
        _listaMunicipiosSbo = _todoOsSboMunicipio.ObterTodosPor();
        _configuracaoGeral = _servicoDeConfiguracoesGerais.Obter();
        // The branch restriction needs both the general parameter and multiple branches enabled in
        // the company details; a missing parameter or missing details turns it off.
        _exibirSomenteTituloFilialUsuario = _parametroGeral is not null && _parametroGeral.ExibirSomenteTituloFilialUsuario;
        _exibirSomenteTituloFilialUsuario = _exibirSomenteTituloFilialUsuario && _detalheDaEmpresa is not null && _detalheDaEmpresa.MultiplasFiliaisAtivada;

        PreencherFilialUsuario();
        // Throws when no local company matches the logged-in database, ending the load here.
        PreencherEmpresaLocalLogada();

        _projetosDaEmpresa = _todosOsSboProjeto.ObterTodosPor(_empresaLocalSelecionada.BancoDeDados);
        _vendedoresLista = _todosOsVendedoresSap.ObterTodos(_empresaLocalSelecionada);

        List<BaseParaEnumerador<TipoDeDocumentoDeBoletoEnum>> tiposDoc = _todosOsEnumeradores.ObterTodos<TipoDeDocumentoDeBoletoEnum>();
        _tiposDeDocumento = tiposDoc.Select(t => new KeyValuePair<int, string>((int)t.ID, t.Description)).ToList();
        // The credit note is added next to the enum's document types, keyed by its integer enum
        // value, so ObterListaDeObjetosDeDocumento can offer it if that key is in its fixed list.
        _tiposDeDocumento.Add(new KeyValuePair<int, string>(Convert.ToInt32(ObjetoDeDocumentoEnum.CreditNote), TipoDeObjetosDoSapExtencao.ObterNome(ObjetoDeDocumentoEnum.CreditNote)));

        _formasDePagamento = _todasAsFormasDepagamento.ObterPorTipo(TiposDaFormaDePagamento.Recebimento);
        _modelosDeDocumento = _todosOsModeloDeDocumentoDoSap.ObterTodosPor(_empresaLocalSelecionada.BancoDeDados);
        _vendedoresLista = _todosOsVendedoresSap.ObterTodos(_empresaLocalSelecionada);
        // A fresh BaixarContaAReceber, so the header rates and payment data start empty.
        _baixarContaAReceber = new();
        // Appends an entry with NaoInformado's id to the loaded boleto situations.
        _situacoesBoleto.Add(new() { Id = StatusDeBoletoEnum.NaoInformado.To<int>(), Descricao = "Não Informado" });
    }

    private void PreencherFilialUsuario()
    {
        // Reset first, so an unrestricted user ends with an empty list and ObterFitros adds no
        // branch codes for them.
        _filiaisUsuario = [];

        if (!_exibirSomenteTituloFilialUsuario) return;

        _filiaisUsuario = _todasFilialUsuario.ObterPor(_usuarioConectado.UserName);

        // Branch code 0 is added to the user's branches, so it is offered in cboBplId if such a
        // branch exists and also goes into the filter when no branch is picked.
        _filiaisUsuario?.Add(new() { FilialCodigo = 0, UsuarioCodigo = _usuarioConectado.UserName });
    }

    private void PreencherEmpresaLocalLogada()
    {
        // Among local companies on the same database the lowest Codigo wins: with codes 7 and 3 on
        // one database, 3 is chosen.
        _empresaLocalSelecionada = _empresasLocals
            .OrderBy(x => x.Codigo)
            .FirstOrDefault(x => x.BancoDeDados == _empresaLocalLogada.BancoDeDados);

        if (_empresaLocalSelecionada is null)
            throw new Exception($"Nenhuma empresa local para o banco de dados [{_empresaLocalLogada.BancoDeDados}] selecionada para o usuário");
    }

    private void cmdListar_Click(object sender, EventArgs e)
    {
        try
        {
            AplicarFiltroParcelas();
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    private void cmdLimpar_Click(object sender, EventArgs e)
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
    /// Resets every filter to its starting choice. The due dates are left empty rather than
    /// restored to the 30-day range that PrepararTela sets.
    /// </summary>
    private void LimparFiltros()
    {
        txtCardCode.EditValue = null;
        txtCardName.EditValue = null;
        txtDataVencimentoAte.EditValue = null;
        txtDataVencimentoDe.EditValue = null;
        txtDocDateEnd.EditValue = null;
        txtDocDateStart.EditValue = null;
        txtSerial.EditValue = null;
        txtProjeto.EditValue = null;
        txtProjetoNome.EditValue = null;
        txtNumeroNfeNfse.EditValue = null;
        cboVendedor.Select(0, Nampula.UI.BoSearchKey.psk_ByValue);
        // Emptying the note numbers also empties NumerosSerial in the next ObterFitros.
        _numerosNotas.Clear();
        // Back to the Documento model, the same default as PreencherCombos.
        cboModel.Select(ParametroModeloEnum.Documento.To<int>(), Nampula.UI.BoSearchKey.psk_ByValue);
        cboPayCode.Select(string.Empty, Nampula.UI.BoSearchKey.psk_ByValue);
        cboBplId.Select(string.Empty, Nampula.UI.BoSearchKey.psk_ByValue);
        cboUf.Select(string.Empty, Nampula.UI.BoSearchKey.psk_ByValue);
        cboMunicipio.Select(string.Empty, Nampula.UI.BoSearchKey.psk_ByValue);
        cboBoeStatus.Select(0, Nampula.UI.BoSearchKey.psk_ByValue);

        LimparGridParcela();
        lblSumDocTotal.Visible = false;
        // Unchecking the object types leaves the filter's Tipos empty.
        ViewObjType.ClearSelection();
    }

    private void cmdOk_Click_1(object sender, EventArgs e)
    {
        try
        {
            // Checked before the mode test, so even closing in view mode goes through the
            // permission check.
            _permissao.TemPermisssao(Seguranca.BaixarContaAReceberIncluir, TipoDePermissaoEnum.Completa);

            // In view mode, set after a settlement, OK only closes the form with an OK result.
            if (FormMode == Nampula.UI.BoFormMode.fm_VIEW_MODE)
            {
                DialogResult = System.Windows.Forms.DialogResult.OK;
                Close();
                return;
            }

            // Overwrites the dates and the installments on every confirm, so values left from a
            // previous settlement are replaced.
            PreencherPropriedadeBaixaContaAReceber();

            if (_baixarContaAReceber.Parcelas.Any() is false)
                throw new Exception("Deve ser incluído ao menos uma parcela.");

            // The rate is zeroed before the payment dialog sees the charge.
            _baixarContaAReceber.Taxa = 0;

            FormMeioDePagamento formMeioDePagamento = new(_baixarContaAReceber, _detalhesDaEmpresa, _todosOsSboItensDeFormulario);

            // Cancelling the payment dialog leaves everything as it was, still in edit mode.
            if (formMeioDePagamento.ShowDialog(this) != System.Windows.Forms.DialogResult.OK) return;

            // Settles the charge as returned by the dialog and gets back the installments that
            // failed.
            List<BaixarContaAReceberParcela> parcelasComErro =
                _servicoDeBaixarContaAReceber.Baixar(formMeioDePagamento.BaixarContaAReceber, _empresaLocalSelecionada);

            // Failed installments are shown, but the flow goes on: data reset, view mode, success
            // message and a new search all follow in either case.
            if (parcelasComErro.Any())
            {
                FormParcelasComErro formParcelasSelecionar = new(parcelasComErro); ;
                formParcelasSelecionar.ShowDialog(this);
            }

            // Only the payment means are reset; the header rates stay for the next settlement.
            LimparDadosBaixarContaAReceber();

            UpdateFormMode(cmdOk, Nampula.UI.BoFormMode.fm_VIEW_MODE);

            ShowSucessfullMessage("Operação realizada com sucesso.");

            // Repeating the search refreshes the grid after the settlement.
            AplicarFiltroParcelas();
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    private void LimparDadosBaixarContaAReceber()
    {
        _baixarContaAReceber.Cheques?.Clear();
        _baixarContaAReceber.ContaContabilTransf = string.Empty;
        _baixarContaAReceber.ReferenciaTransf = string.Empty;
        _baixarContaAReceber.ContaContabilTransfNome = string.Empty;
        _baixarContaAReceber.ContaContabilDinheiro = string.Empty;
        _baixarContaAReceber.ContaContabilDinheiroNome = string.Empty;
        _baixarContaAReceber.AlterarStatusBoletosParaLiquidado = false;
        _baixarContaAReceber.AgruparPorFilialEParceirodeNegocio = false;
    }

    private void PreencherPropriedadeBaixaContaAReceber()
    {
        // All four dates take the single posting date typed on the form.
        _baixarContaAReceber.DataTransferencia =
        _baixarContaAReceber.DataDocumento =
        _baixarContaAReceber.DataVencimento =
        _baixarContaAReceber.DataLancamento = txtDataLancamento.DateTime;
        _baixarContaAReceber.Parcelas = ObterParcelasSelecionadas();
    }

    private List<BaixarContaAReceberParcela> ObterParcelasSelecionadas()
    {
        // Rows come from the grid's checkbox multi-selection, not from the focused row.
        return viewParcelas.GetRowsSelected<BaixarContaAReceberParcela>();
    }

    private void cmdCancelar_Click(object sender, EventArgs e)
    {
        try
        {
            DialogResult = System.Windows.Forms.DialogResult.Cancel;
            Close();
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    private void parceiroDeNegocioLinked_Click(object sender, EventArgs e)
    {
        try
        {
            // Nothing opens while the partner code is null; errors go to the status bar rather
            // than a dialog.
            var parceiroDeNegocioCode = txtCardCode?.EditValue;

            if (parceiroDeNegocioCode is null) return;

            var args = new Nampula.UI.LinkedButtonEventArgs
            {
                LinkedObjectType = Nampula.UI.BoLinkedObject.lf_BusinessPartner,
                Values = [parceiroDeNegocioCode]
            };

            Nampula.UI.Application.GetInstance().PeformLinkedButton(this, args);

        }
        catch (Exception ex)
        {
            SetTextOnStatusBar(ex.Message);
        }
    }

    private void cmdResumo_Click(object sender, EventArgs e)
    {
        try
        {
            // The summary takes every row bound to the grid, not only the checked ones; after
            // LimparGridParcela the source is null and the message below is shown.
            var lista = gridParcelas.DataSource as List<BaixarContaAReceberParcela>;

            if (lista is null) throw new Exception("Nenhuma parcela para exibir resumo!");

            // Opened with Show, not ShowDialog, so this form stays usable while the summary is
            // open.
            new FormResumoParcelasContaAReceber(lista).Show(this);
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    private void FormatarComboBoeStatus()
    {
        try
        {
            cboBoeStatus.ValidValues.Clear();

            // Each option's value is a SimNaoEnum integer, cast back to SimNaoEnum as BoletoCriado
            // in ObterFitros.
            cboBoeStatus.ValidValues.Add(SimNaoEnum.NaoDefinida.To<int>(), "Não Definido");
            cboBoeStatus.ValidValues.Add(SimNaoEnum.Sim.To<int>(), "Gerados");
            cboBoeStatus.ValidValues.Add(SimNaoEnum.Nao.To<int>(), "Não Gerados");

            cboBoeStatus.Select(SimNaoEnum.NaoDefinida.To<int>(), Nampula.UI.BoSearchKey.psk_ByValue);
        }
        catch (Exception ex)
        {
            ShowMessageError(ex);
        }
    }

    private void FormatarGridTipoDeObjeto()
    {
        // Checkbox multi-selection is what ObterTiposSelecionados reads back through the selected
        // row handles.
        ViewObjType.DefinirColunasCom<ObjetoDeDocumento>()
            .IncluirCampo(c => c.Codigo, "Código")
            .IncluirCampo(c => c.Descricao, "Descrição")
            .MultiSelecaoComCheckBox();

    }

    private void PreencherGridDeObjetos()
    {
        grdObjType.DataSource = ObterListaDeObjetosDeDocumento();
        // Columns are fitted after binding, so their widths follow the loaded descriptions.
        ViewObjType.BestFitColumns();
    }

    private List<ObjetoDeDocumento> ObterListaDeObjetosDeDocumento()
    {
        // Only document types whose key is in this fixed list are offered, in the order of
        // _tiposDeDocumento; a listed key with no loaded type adds nothing, and a duplicated key
        // would appear twice.
        List<int> tiposPermitidos = [13, 203, 30];
        return [.. _tiposDeDocumento
            .Where(t => tiposPermitidos.Contains(t.Key))
            .Select(tipo => new ObjetoDeDocumento
            {
                Codigo = tipo.Key,
                Descricao = tipo.Value
            })];
    }

    private List<ObjetoDeDocumento> ObterTiposSelecionados()
    {
        var linhasSelecionadasIndex = ViewObjType.GetSelectedRows();
        // GetSelectedRows yields row handles; OfType drops any handle whose row is not an
        // ObjetoDeDocumento, null included.
        return [.. linhasSelecionadasIndex
            .Select(linhaIndex => ViewObjType.GetRow(linhaIndex))
            .OfType<ObjetoDeDocumento>()];
    }

    private void PreencherDataDeVencimento()
    {
        // Using the date part keeps the time of day out of the range: today gives a range from 30
        // days ago to today, both at midnight.
        var agora = DateTime.Now.Date;
        txtDataVencimentoDe.EditValue = agora.AddDays(-30);
        txtDataVencimentoAte.EditValue = agora;
    }

    /// <summary>
    /// Binds the charges' editors, lays out the grids and fills the filters' lists; the due-date
    /// range starts on the last 30 days.
    /// </summary>
    private void PrepararTela()
    {
        FormatarControles();
        FormatarComboStatus();
        FormatarComboBoeStatus();
        FormatarGridTipoDeObjeto();
        PreencherCombos();
        // Throws when the local company is not set yet, so CarregarDadosAuxiliares must already
        // have run.
        PreencherFormasDePagamento();
        PreencherDataDeVencimento();
    }

    private void PreencherCombos()
    {
        // The company's document models (ONFM), as in the print centre: the filter compares the
        // chosen model's id with the document's Model; 0 filters no model.
        cboModel.ValidValues.Clear();
        cboModel.ValidValues.Add(ParametroModeloEnum.Vazio.To<int>(), "Não Definido");
        _modelosDeDocumento.ForEach(m => cboModel.ValidValues.Add(m.ModeloId, m.Nome));
        cboModel.Select(ParametroModeloEnum.Documento.To<int>(), Nampula.UI.BoSearchKey.psk_ByValue);

        // With titles restricted to the user's branches, only those branches are offered.
        cboBplId.ValidValues.Clear();
        cboBplId.ValidValues.Add(string.Empty, "Todas");
        _listaDeFiliais.Where(f => !_exibirSomenteTituloFilialUsuario || _filiaisUsuario.Any(u => u.FilialCodigo == f.Codigo)).ToList()
            .ForEach(f => cboBplId.ValidValues.Add(f.Codigo.ToString(), f.NomeDaFilial));
        cboBplId.Select(string.Empty, Nampula.UI.BoSearchKey.psk_ByValue);

        cboUf.ValidValues.Clear();
        cboUf.ValidValues.Add(string.Empty, "Não Definido");
        _listaEstadosSbo.ForEach(e => cboUf.ValidValues.Add(e.Codigo, e.Nome));
        cboUf.Select(string.Empty, Nampula.UI.BoSearchKey.psk_ByValue);
        // No state is selected yet, so the municipality list starts from the empty state code.
        PreencherComboMunicipios(string.Empty);

        cboVendedor.ValidValues.Clear();
        cboVendedor.ValidValues.Add(VendedorPadrao, "Todos");
        _vendedoresLista.ForEach(v => cboVendedor.ValidValues.Add(v.Codigo, v.Nome));
        cboVendedor.Select(VendedorPadrao, Nampula.UI.BoSearchKey.psk_ByValue);
    }

    /// <summary>
    /// The search as the filters stand; a branch chosen narrows it to that branch, otherwise a user
    /// restricted to their branches sees only those.
    /// </summary>
    private FiltroParcelaParaBaixa ObterFitros()
    {
        // Date editors left empty give null bounds through the as DateTime? casts, and blank text
        // boxes pass their empty text.
        var filtro = new FiltroParcelaParaBaixa
        {
            EmpresaLocal = _empresaLocalSelecionada,
            ParceiroCodigo = txtCardCode.Text,
            DataDocumentoInicial = txtDocDateStart.EditValue as DateTime?,
            DataDocumentoFinal = txtDocDateEnd.EditValue as DateTime?,
            DataVencimentoInicial = txtDataVencimentoDe.EditValue as DateTime?,
            DataVencimentoFinal = txtDataVencimentoAte.EditValue as DateTime?,
            CodEstadoEnderecoCobranca = cboUf.Selected?.Value?.ToString(),
            CodMunicipioEnderecoCobranca = cboMunicipio.Selected?.Value?.ToString(),
            ModeloEnum = (ParametroModeloEnum)(cboModel.Selected?.Value).To<int>(),
            FormaDePagamento = cboPayCode.Selected?.Value?.ToString(),
            Projeto = txtProjeto.Text,
            CodigoVendedor = (cboVendedor.Selected?.Value).To<int>(),
            NumeroNfeNfse = txtNumeroNfeNfse.Text,
            StatusBoletoId = (cboStatus.Selected?.Value).To<int>(),
            BoletoCriado = (SimNaoEnum)(cboBoeStatus.Selected?.Value).To<int>()
        };

        // An empty value is the "Todas" entry of cboBplId.
        var filial = cboBplId.Selected?.Value?.ToString();
        if (!string.IsNullOrEmpty(filial))
            filtro.CodigosFilial.Add(filial.To<int>());
        else if (_exibirSomenteTituloFilialUsuario)
            filtro.CodigosFilial.AddRange(_filiaisUsuario.Select(f => f.FilialCodigo));

        // Note numbers come from _numerosNotas; an empty list adds none.
        filtro.NumerosSerial.AddRange(_numerosNotas.Select(n => n.Numero));
        // With no object type checked, Tipos stays empty.
        filtro.Tipos.AddRange(ObterTiposSelecionados().Select(t => t.Codigo));
        return filtro;
    }

    /// <summary>
    /// The installments' columns; the charges follow DesativaControlesCasoNecessario, the amount to
    /// pay is edited and reapplies the header rates, and the document opens in SAP.
    /// </summary>
    private void FormataGridParcela()
    {
        viewParcelas.DefinirColunasCom<BaixarContaAReceberParcela>()
            .IncluirCampo(c => c.DocumentoId, "Nº Documento").ComSetaLaranja(ViewDocumentoIdLinkedClick)
            .IncluirCampo(c => c.ParcelaId, "Parcela")
            .IncluirCampo(c => c.CodigoParceiro, "Parceiro")
            .IncluirCampo(c => c.NomeParceiro, "Nome do Parceiro")
            .IncluirCampo(c => c.DataDocumento, "Data do Documento").ComoData()
            .IncluirCampo(c => c.DataVencimento, "Vencimento").ComoData()
            .IncluirCampo(c => c.DiasAtraso, "Dias em Atraso")
            .IncluirCampo(c => c.ValorParcela, "Valor da Parcela").ComoDecimal()
            .IncluirCampo(c => c.PercentualDesconto, "% Desconto").ComoDecimal()
            .IncluirCampo(c => c.ValorDesconto, "Desconto").ComoDecimal()
            .IncluirCampo(c => c.PercentualJuroAoMes, "% Juros ao Mês").ComoDecimal()
            .IncluirCampo(c => c.TotalJuros, "Juros").ComoDecimal()
            .IncluirCampo(c => c.PercentualMulta, "% Multa").ComoDecimal()
            .IncluirCampo(c => c.ValorMulta, "Multa").ComoDecimal()
            .IncluirCampo(c => c.TotalAPagar, "Total a Pagar", false).ComoDecimal()
            .IncluirCampo(c => c.TotalDoPagamento, "Total do Pagamento").ComoDecimal().SomarNoRodape()
            .MultiSelecaoComCheckBox();

        // The grid refresh after the recalculation shows the values the service changed on the
        // row, and the footer sum of TotalDoPagamento follows.
        viewParcelas.CellValueChanged += (sender, e) =>
        {
            // Rows that are not installments, such as a null row, are skipped.
            if (viewParcelas.GetRow(e.RowHandle) is not BaixarContaAReceberParcela parcela) return;
            CalcularValoresParcelaCasoNecessario(parcela, e.Column.FieldName);
            viewParcelas.RefreshData();
        };
    }

    /// <summary>
    /// Empties the grid only; the installments of the last search stay in _baixarContaAReceber.
    /// </summary>
    private void LimparGridParcela()
    {
        gridParcelas.DataSource = null;
        lblSumDocTotal.Visible = false;
    }

    /// <summary>
    /// The components container is disposed only on an explicit dispose, before the base form
    /// releases its own resources.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
        if (disposing && components != null)
        {
            components.Dispose();
        }
        base.Dispose(disposing);
    }
}
