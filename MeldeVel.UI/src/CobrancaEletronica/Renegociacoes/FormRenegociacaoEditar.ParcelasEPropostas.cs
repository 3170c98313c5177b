/*
 * Handles the editing part of the renegotiation form: choosing a branch and a business partner,
 * adding and removing installments, generating proposals, saving, and a few button and checkbox
 * handlers. Most actions follow the same order. First,
 * _formularioRenegociacao.PreencherPropriedades copies the screen fields into _renegociacao. Then
 * _servicoRenegociacao recalculates values or changes the lists. Then
 * PreencherGridParcelasEPropostas rebinds the grids, and PreencherTela writes the recalculated
 * fields back to the screen. The grids are bound to the entity's own ParcelaRenegociadas and
 * Propostas lists, so reading a grid's DataSource gives back those same lists until something
 * assigns new ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Parametros;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using MeldeVel.UI.Inicializacao;
using MeldeVel.UI.Pagamentos.Extensoes;
using MeldeVel.UI.Sbo;
using Nampula.UI;
using DialogResult = System.Windows.Forms.DialogResult;

namespace MeldeVel.UI.CobrancaEletronica.Renegociacoes
{
    public partial class FormRenegociacaoEditar : Form
    {
        /// <summary>
        /// Fills the payment method combo with the methods linked to the given partner, plus the
        /// method the renegotiation already has. For example, links with codes A, A and B group to
        /// A and B, so the combo shows "Nenhum" followed by every known method whose code is A, B
        /// or the current one.
        /// </summary>
        private void PrepararSelecaoFormaDePagamento(string codigoDoParceio)
        {
            var codigoFormaDePagamentoParceiro = _listaFormaPagamentoParceiros
                .Where(c => c.CodigoParceiro == codigoDoParceio)
                .GroupBy(c => c.CodigoPagamento)
                .Select(c => c.Key);

            // Clears the old options so a previously chosen partner's methods do not remain; the
            // empty-code entry lets the user pick no method.
            cboFormaPgto.ValidValues.Clear();
            cboFormaPgto.ValidValues.Add("", "Nenhum");
            foreach (var formaDePagamento in _formasDePagamento.Where(c => codigoFormaDePagamentoParceiro.Contains(c.Codigo) || c.Codigo == _renegociacao.FormaDePagamento))
                cboFormaPgto.ValidValues.Add(formaDePagamento.Codigo, formaDePagamento.Descricao);

            // Selects the stored method, or the empty "Nenhum" entry when the renegotiation has
            // none.
            cboFormaPgto.Select(_renegociacao?.FormaDePagamento ?? "");
        }

        /// <summary>
        /// Sets up the branch lookup on both the code field and the name field. The two callbacks
        /// do the same work, so picking from either field fills both fields.
        /// </summary>
        private void PrepararListaDeSelecaoFilial()
        {
            var todasListaDeSelecao = InjecaoDependenciaInfraUi.Resolve<ITodasListaDeSelecao<Filial>>(this);
            var param = new ListaDeSelecaoParametroFilial(nameof(Filial.Codigo));
            txtCodigoFilial.CriarListaDeSelecaoPara(this, todasListaDeSelecao, param, listaDeSelecao: (s, o) =>
            {
                try
                {
                    // A lookup closed without a selection leaves the screen and the entity
                    // untouched.
                    if (o.ObjetoSelecionado == null) return;

                    txtCodigoFilial.EditValue = o.ObjetoSelecionado.Codigo;
                    txtNomeFilial.EditValue = o.ObjetoSelecionado.NomeDaEmpresa;
                    
                    // Installments are searched by branch in cmdAdicionar_Click, so a new branch
                    // discards the installments and proposals already loaded.
                    LimparDadoParcelaEPropostar();
                    
                    AtualizarStatusFormulario();
                }
                catch (Exception e)
                {
                    // Errors are shown on the status bar instead of escaping from the lookup
                    // callback.
                    SetTextOnStatusBar(e.Message, BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Error);
                }
            });
            // Same lookup, searched by the branch name; both callbacks write NomeDaEmpresa into
            // the name field.
            param = new ListaDeSelecaoParametroFilial(nameof(Filial.NomeDaFilial));
            txtNomeFilial.CriarListaDeSelecaoPara(this, todasListaDeSelecao, param, listaDeSelecao: (s, o) =>
            {
                try
                {
                    if (o.ObjetoSelecionado == null) return;

                    txtCodigoFilial.EditValue = o.ObjetoSelecionado.Codigo;
                    txtNomeFilial.EditValue = o.ObjetoSelecionado.NomeDaEmpresa;

                    LimparDadoParcelaEPropostar();

                    AtualizarStatusFormulario();
                }
                catch (Exception e)
                {
                    SetTextOnStatusBar(e.Message, BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Error);
                }
            });
        }

        /// <summary>
        /// Order matters here. The screen is copied into the entity first so header edits survive.
        /// The lists are then emptied and the charges recalculated on empty lists. The grids are
        /// rebound to the cleared lists, and the recalculated totals are pushed back to the screen.
        /// </summary>
        private void LimparDadoParcelaEPropostar()
        {
            _formularioRenegociacao.PreencherPropriedades(_renegociacao);
            _renegociacao.ParcelaRenegociadas.Clear();
            _renegociacao.Propostas.Clear();
            _servicoRenegociacao.CalcularValoresEncargos(_renegociacao);
            PreencherGridParcelasEPropostas();
            _formularioRenegociacao.PreencherTela(_renegociacao);
        }

        /// <summary>
        /// Sets up the partner lookup on the code and name fields. AntesDeSelecionarParceiro runs
        /// before each search to set the database and the filter.
        /// </summary>
        private void PrepararListaDeSelecaoParceiro()
        {
            var listaDeSelecaoParceiroNegocio = InjecaoDependenciaInfraUi.Resolve<ITodasListaDeSelecao<Parceiro>>(this);

            var paramLookupCodigoParceiroNegocio = new ListaDeSelecaoParametroParceiro(nameof(Parceiro.Codigo));
            var paramLookupNomeParceiroNegocio = new ListaDeSelecaoParametroParceiro(nameof(Parceiro.RazaoSocial));

            txtCodigoParceiroNegocio.CriarListaDeSelecaoPara(this, listaDeSelecaoParceiroNegocio, paramLookupCodigoParceiroNegocio, AntesDeSelecionarParceiro, (s, o) =>
            {
                try
                {
                    if (o.ObjetoSelecionado == null) return;
                    
                    txtCodigoParceiroNegocio.EditValue = o.ObjetoSelecionado.Codigo;
                    txtNomeParceiroNegocio.EditValue = o.ObjetoSelecionado.RazaoSocial;
                    
                    
                    LimparDadoParcelaEPropostar();
                    // Runs after the clear so the combo is rebuilt from the new partner's linked
                    // payment methods; the selected value comes from the entity that
                    // LimparDadoParcelaEPropostar just refreshed.
                    PrepararSelecaoFormaDePagamento(o.ObjetoSelecionado.Codigo);
                    
                    AtualizarStatusFormulario();
                }
                catch (Exception e)
                {
                    SetTextOnStatusBar(e.Message, BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Error);
                }
            });

            txtNomeParceiroNegocio.CriarListaDeSelecaoPara(this, listaDeSelecaoParceiroNegocio, paramLookupNomeParceiroNegocio, AntesDeSelecionarParceiro, (s, o) =>
            {
                try
                {
                    if (o.ObjetoSelecionado == null) return;
                   
                    txtCodigoParceiroNegocio.EditValue = o.ObjetoSelecionado.Codigo;
                    txtNomeParceiroNegocio.EditValue = o.ObjetoSelecionado.RazaoSocial;
                    
                    LimparDadoParcelaEPropostar();
                    PrepararSelecaoFormaDePagamento(o.ObjetoSelecionado.Codigo);
                    
                    AtualizarStatusFormulario();
                }
                catch (Exception e)
                {
                    SetTextOnStatusBar(e.Message, BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Error);
                }
            });
        }

        /// <summary>
        /// Points the search at the local company's database and limits it to one partner type. The
        /// type code is read from a throwaway Parceiro set to Cliente, so the filter value comes
        /// from the domain type rather than from a literal.
        /// </summary>
        private void AntesDeSelecionarParceiro(object arg1, ListaDeSelecaoEventArg<Parceiro> parceiroArg)
        {
            try
            {
                parceiroArg.BancoDeDados = _empresaLocalSelecionada.BancoDeDados;
                
                var parceiro = new Parceiro { TipoDeParceiro = TipoDeParceiro.Cliente };
                
                parceiroArg.CondicaoLista = new List<CondicaoListaDeSelecao>
                {
                    new () { Operacao = CondicaoOperacaoEnum.Igual, Propriedade = nameof(Parceiro.CodigoDoTipoDeParceiro), ValorDaPropriedade = parceiro.CodigoDoTipoDeParceiro }
                };
            }
            catch (Exception e)
            {
                // A failure here is shown to the user in a message box.
                ShowMessageError(e);
            }
        }
        
        /// <summary>
        /// Closes with Cancel without copying the screen into the entity or saving.
        /// </summary>
        private void cmdCancelar_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.Cancel;
            Close();
        }

        /// <summary>
        /// In OK or view mode nothing is pending, so the button just closes with OK. Otherwise it
        /// saves, reports success, switches to OK mode and reloads the renegotiation by its Codigo,
        /// so the grids show the stored data.
        /// </summary>
        private void cmdOk_Click(object sender, EventArgs e)
        {
            try
            {
                if (_statusFormulario == BoFormMode.fm_OK_MODE || _statusFormulario == BoFormMode.fm_VIEW_MODE)
                {
                    DialogResult = DialogResult.OK;
                    Close();
                    return;
                }
                Salvar();
                
                ShowSucessfullMessage("Operação realizada com sucesso.");
                AtualizarStatusFormulario(BoFormMode.fm_OK_MODE);
                
                _renegociacao = _servicoRenegociacao.ObterRenegociacaoPor(_renegociacao.Codigo);
                PreencherGridParcelasEPropostas();
            }
            catch (Exception ex)
            {
                // If saving throws, AtualizarStatusFormulario(fm_OK_MODE) is skipped and the form
                // stays open in its current mode.
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// The header fields are taken from the screen first, then the grid lists and recalculated
        /// totals, and only then is the whole entity passed to the service.
        /// </summary>
        private void Salvar()
        {
            _formularioRenegociacao.PreencherPropriedades(_renegociacao);
            PreencherPropriedades();
            _servicoRenegociacao.Salvar(_renegociacao);
        }

        private void PreencherPropriedades()
        {
            // The lists are read back from the grids' DataSource; the as casts give null if a grid
            // is bound to anything other than a List of that type.
            _renegociacao.ParcelaRenegociadas = ObterTodasAsParcelas();
            _renegociacao.Propostas = ObterRenegociacaoPropostas();
            
            // Recalculates just before saving so the saved totals match the lists being saved.
            _servicoRenegociacao.CalcularValoresRenegociados(_renegociacao);
        }

        private List<RenegociacaoProposta> ObterRenegociacaoPropostas() => gridPropostas.DataSource as List<RenegociacaoProposta>;

        private List<RenegociacaoParcela> ObterTodasAsParcelas() => gridParcelas.DataSource as List<RenegociacaoParcela>;

        /// <summary>
        /// Setting DataSource to null first makes each grid rebind even when the same list instance
        /// is assigned again after it was changed in place.
        /// </summary>
        private void PreencherGridParcelasEPropostas()
        {
            gridParcelas.DataSource = null;
            gridPropostas.DataSource = null;
            
            gridParcelas.DataSource = _renegociacao.ParcelaRenegociadas;
            gridPropostas.DataSource = _renegociacao.Propostas;
            
            AtualizarTotalizadores();
        }

        /// <summary>
        /// Builds a search filter from the branch, the partner, the due date range and two document
        /// types (outgoing invoices and journal entries). It then opens the installment picker
        /// modally and merges the rows the user confirms.
        /// </summary>
        private void cmdAdicionar_Click(object sender, EventArgs e)
        {
            try
            {
                FiltroRenegociacaoParcela filtroRenegociacaoParcela = new FiltroRenegociacaoParcela();
                // The ?? 0 only applies when the control itself is null; a null EditValue is still
                // passed to To<int>.
                filtroRenegociacaoParcela.FilialId = txtCodigoFilial?.EditValue.To<int>() ?? 0;
                filtroRenegociacaoParcela.CodigoCliente = txtCodigoParceiroNegocio?.EditValue?.ToString();
                filtroRenegociacaoParcela.DataVencientoDe = dataVencimentoDe?.DateTime;
                filtroRenegociacaoParcela.DataVencimentoAte = dataVencimentoAte?.DateTime;
                filtroRenegociacaoParcela.TiposDocumento = new List<int> { Convert.ToInt32(ObjetoDeDocumentoEnum.NotaFiscalDeSaida), Convert.ToInt32(ObjetoDeDocumentoEnum.LancamentoContabil) };

                var fromParcelasLista = new FormRenegociacaoParcelasLista(filtroRenegociacaoParcela);
                var resultado = fromParcelasLista.ShowDialog(this) == DialogResult.OK;
                if (resultado)
                {
                    PreencherGridParcelas(fromParcelasLista.RenegociacaoParcelas);
                    
                    // Runs the interest field's change handler with this click's arguments, so its
                    // work covers the newly added installments.
                    EditTextJurosGlobal_EditValueChanged(sender, e);
                    AtualizarStatusFormulario();
                }
                // Column widths are refitted even when the picker was cancelled.
                viewParcelas.BestFitColumns();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Merges the picked installments with those already in the grid through
        /// ObterParcelasSemDuplicar. It then recalculates, takes the salesperson from the result
        /// and refreshes the screen. Existing proposals were built for the old set of installments,
        /// so they are cleared before the grids are rebound.
        /// </summary>
        private void PreencherGridParcelas(List<RenegociacaoParcela> parcelasParaAdicionar)
        {
            _formularioRenegociacao.PreencherPropriedades(_renegociacao);
            var parcelasJaAdicionadas = ObterParcelasJaAdicionadas();
            _renegociacao.ParcelaRenegociadas = _servicoRenegociacao.ObterParcelasSemDuplicar(parcelasParaAdicionar, parcelasJaAdicionadas, _renegociacao);
            _servicoRenegociacao.CalcularValoresRenegociados(_renegociacao);
            SetaVendedorDocumento(_renegociacao);
            _formularioRenegociacao.PreencherTela(_renegociacao);
            
            _renegociacao.Propostas.Clear();
            PreencherGridParcelasEPropostas();
        }

        private void SetaVendedorDocumento(Renegociacao renegociacao)
        {
            // The salesperson comes from the first installment; with no installments left, for
            // example after removing them all, it becomes -1.
            renegociacao.CodigoVendedor = renegociacao.ParcelaRenegociadas.FirstOrDefault()?.CodigoVendedor ?? -1;
            PrepararListaDeSelecaoVendedores();
        }

        /// <summary>
        /// Initial fill of the screen: defaults (add mode only), header fields, grids and branch
        /// fields, then a due date range covering the whole current month. For example, any day in
        /// a month gives that month's 1st through its last day.
        /// </summary>
        private void PreencherControles()
        {
            PreencherDadosPadrao();
            _formularioRenegociacao.PreencherTela(_renegociacao);
            PreencherGridParcelasEPropostas();
            txtCodigoFilial.EditValue = _filialSelecionada?.Codigo;
            // Falls back to the local company's name when there is no selected branch or its name
            // is empty.
            txtNomeFilial.EditValue = string.IsNullOrEmpty(_filialSelecionada?.NomeDaEmpresa) ? _empresaLocalSelecionada.NomeDaEmpresa : _filialSelecionada?.NomeDaEmpresa;
            
            var dataAtual = DateTime.Today;
            dataVencimentoDe.EditValue = dataAtual.FirstDayOfMonth();
            dataVencimentoAte.EditValue = dataAtual.LastDayOfMonth();
        }

        private void PreencherDadosPadrao()
        {
            // Only a new renegotiation gets defaults; an existing one keeps its stored values.
            if (_statusFormulario != BoFormMode.fm_ADD_MODE) return;
            // The percentages are copied only when renegotiation parameters were loaded; otherwise
            // the entity keeps its current percentages.
            if (_renegociacaoParametro != null)
            {
                _renegociacao.PercentualMulta = _renegociacaoParametro.PercentualMulta;
                _renegociacao.PercentualJuros = _renegociacaoParametro.PercentualJuros;
                _renegociacao.PercentualTaxa = _renegociacaoParametro.PercentualTaxa;
                _renegociacao.PercentualDesconto = _renegociacaoParametro.PercentualDesconto;
            }
            _renegociacao.QuantidadeParcela = 1;
            // Both the renegotiation date and the proposal due date start at the current moment.
            _renegociacao.Data = _renegociacao.DataVencimentoProposta = DateTime.Now;
            _renegociacao.DiasIntervaloParcela = 30;
            // When no branch is set and exactly one is available, that branch is chosen
            // automatically.
            if (_renegociacao.FilialId == 0 && _listaDeFilial.Count == 1)
            {
                var filial = _listaDeFilial.FirstOrDefault();
                _renegociacao.FilialId = filial?.Codigo.To<int>() ?? 0;
                txtNomeFilial.EditValue = filial?.NomeDaEmpresa;
            }
        }

        /// <summary>
        /// Same list as ObterTodasAsParcelas, named for its use in the duplicate check.
        /// </summary>
        private List<RenegociacaoParcela> ObterParcelasJaAdicionadas() => ObterTodasAsParcelas();

        /// <summary>
        /// Removes the selected installments from the entity's list, drops the proposals and
        /// recalculates. Rows that already have a Codigo above zero are passed to
        /// RemoverParcelasPor straight away, before OK is pressed; rows with no code are only taken
        /// out of the list.
        /// </summary>
        private void cmdRemover_Click(object sender, EventArgs e)
        {
            try
            {
                var parcelasParaRemover = ObterParcelasSelecionadas();
                parcelasParaRemover.ForEach(parcela => _renegociacao.ParcelaRenegociadas.Remove(parcela));

                _renegociacao.Propostas.Clear();
                _servicoRenegociacao.CalcularValoresRenegociados(_renegociacao);
                
                EditTextJurosGlobal_EditValueChanged(sender, e);
                
                _servicoRenegociacao.RemoverParcelasPor(parcelasParaRemover.Where(c => c.Codigo > 0).ToList());
                
                // The first installment may have changed, so the salesperson is taken again from
                // what is left.
                SetaVendedorDocumento(_renegociacao);
                
                _formularioRenegociacao.PreencherTela(_renegociacao);
                PreencherGridParcelasEPropostas();
                AtualizarStatusFormulario();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }

        /// <summary>
        /// Collects the grid's selected rows that hold an installment and skips any row that does
        /// not. It throws when none are found, so the remove button shows an error instead of doing
        /// nothing.
        /// </summary>
        private List<RenegociacaoParcela> ObterParcelasSelecionadas()
        {
            var parcelas = new List<RenegociacaoParcela>();
            var selectedLines = viewParcelas.GetSelectedRows();
            foreach (var selectedRow in selectedLines)
            {
                var parcela = viewParcelas.GetRow(selectedRow) as RenegociacaoParcela;
                if (parcela == null) continue;
                parcelas.Add(parcela);
            }

            if (!parcelas.Any())
                throw new Exception("Nenhuma linha selecionada!");

            return parcelas;
        }

        /// <summary>
        /// Copies the screen into the entity before GerarPropostar so the proposals use the current
        /// header fields, such as the installment count and interval; then it rebinds the grids.
        /// </summary>
        private void cmdGerar_Click(object sender, EventArgs e)
        {
            try
            {
                _formularioRenegociacao.PreencherPropriedades(_renegociacao);
                _servicoRenegociacao.GerarPropostar(_renegociacao);
                PreencherGridParcelasEPropostas();
                AtualizarStatusFormulario();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }
        
        /// <summary>
        /// Opens the business partner linked to the code field; it does nothing when no partner
        /// code is entered.
        /// </summary>
        private void parceiroDeNegocioLinked_Click(object sender, EventArgs e)
        {
            try
            {
                var codigoParceiro = txtCodigoParceiroNegocio?.EditValue;
                if (codigoParceiro == null) return;
                LinkedButtonEventArgs args = new LinkedButtonEventArgs
                {
                    LinkedObjectType = BoLinkedObject.lf_BusinessPartner,
                    Values = new List<object>
                    {
                        codigoParceiro
                    }
                };
                Application.GetInstance().PeformLinkedButton(this, args);
            }
            catch (Exception exception)
            {
                // The exception is written to the console and then rethrown to the caller, not
                // shown to the user.
                Console.WriteLine(exception);
                throw;
            }
        }
        
        /// <summary>
        /// When a fixed due day is checked, the interval in days between installments is disabled;
        /// if the sender is not a CheckBox, nothing happens.
        /// </summary>
        private void chkAplicarDiaFixoVencimento_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                if (sender is not CheckBox el) return;
                txtDiasIntervaloParcela.Enabled = !el.Checked;
            }
            catch (Exception exception)
            {
                ShowMessageError(exception);
            }
        }

        /// <summary>
        /// Disposes the designer components only when called with disposing set to true;
        /// base.Dispose runs in both cases.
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
}
