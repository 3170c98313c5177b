/*
 * Builds the search filters and partner and project pickers for the payment administration form,
 * and loads the installment grid. The partner code and name editors on each tab get paired
 * choose-from-list pickers, limited to customers or suppliers by a hook that runs before the list
 * opens. The List button calls AplicarFiltroDeBuscaDeParcelas, which builds a FiltroDaParcela from
 * the controls, loads the installments, fetches exchange rates for their currencies, applies
 * interest, fine and discount with those rates and then binds the result to the grid. The DDA and
 * boleto-forecast filters are built the same way, adding each criterion only when its control
 * holds a value. Fields such as _numerosDocumentos, _numerosNotas, _filiaisUsuario and
 * _taxasDeCambio are shared with the rest of the form.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;
using DevExpress.XtraTab;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.DDAs.Filtros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parcelas.Filtros;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Parceiros.Filtros;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using MeldeVel.UI.Sbo;
using Nampula.DI;
using Nampula.DI.B1.Projects;
using Nampula.UI;
using Nampula.UI.Helpers;

namespace MeldeVel.UI.Pagamentos.Administracoes
{
    public partial class AdministracaoPagamentoForm
    {
        #region Manipulacao Campo Fantasia Principal
        /// <summary>
        /// Attaches two pickers, one on the code editor and one on the name editor, both over
        /// _listaDeSelecaoParaParceiro and both limited to customers by
        /// AntesDeSelecionarUmParceiroCliente. Picking from either editor writes both the code and
        /// the name, so the pair never shows a code from one partner and a name from another.
        /// </summary>
        private void PrepararListaDeSelecaoParceirosCliente(EditTextButton paramCodigoParceiroDeNegocioEdit
            , EditTextButton paramNomeDoParceiroDeNegocioEdit)
        {
            // The strings "Codigo" and "RazaoSocial" are plain literals rather than nameof, so
            // they do not follow a rename of the Parceiro properties the callbacks below read.
            var codigoDoParceiroEditCondicao = new ListaDeSelecaoParametroParceiro
                ("Codigo");
            var razaoSocialEditCondicao = new ListaDeSelecaoParametroParceiro("RazaoSocial");

            paramCodigoParceiroDeNegocioEdit.CriarListaDeSelecaoPara<Parceiro>(
                    this, _listaDeSelecaoParaParceiro,
                    codigoDoParceiroEditCondicao, AntesDeSelecionarUmParceiroCliente,
                    (arg, parceiro) =>
                    {
                        // Both editors are set, not only the one that opened the list, so the code
                        // and name stay matched.
                        paramCodigoParceiroDeNegocioEdit.EditValue = parceiro.ObjetoSelecionado.Codigo;
                        paramNomeDoParceiroDeNegocioEdit.EditValue = parceiro.ObjetoSelecionado.RazaoSocial;
                    });

            paramNomeDoParceiroDeNegocioEdit.CriarListaDeSelecaoPara<Parceiro>(
                this, _listaDeSelecaoParaParceiro,
                razaoSocialEditCondicao, AntesDeSelecionarUmParceiroCliente,
                (arg, parceiro) =>
                {
                    paramCodigoParceiroDeNegocioEdit.EditValue = parceiro.ObjetoSelecionado.Codigo;
                    paramNomeDoParceiroDeNegocioEdit.EditValue = parceiro.ObjetoSelecionado.RazaoSocial;
                });
        }

        /// <summary>
        /// Runs before the partner list opens. It builds a throwaway Parceiro of type Cliente only
        /// to read the matching CodigoDoTipoDeParceiro, so the mapping from type to code stays
        /// inside the domain class. Any failure is shown to the user and not rethrown.
        /// </summary>
        private void AntesDeSelecionarUmParceiroCliente(object arg1, ListaDeSelecaoEventArg<Parceiro> parceiroArg)
        {
            try
            {
                var parceiroDominio = new Parceiro();
                var tipoDeParceiro = TipoDeParceiro.Cliente;
                parceiroDominio.TipoDeParceiro = tipoDeParceiro;
                var TipoParceiroCodigo = parceiroDominio.CodigoDoTipoDeParceiro;

                // Assigning a new list replaces any conditions already on the argument, so the
                // list is filtered by partner type alone, with one equality condition.
                parceiroArg.CondicaoLista = new List<CondicaoListaDeSelecao>()
                {
                    new CondicaoListaDeSelecao()
                    {
                        Operacao = CondicaoOperacaoEnum.Igual,
                        Propriedade = nameof(Parceiro.CodigoDoTipoDeParceiro),
                        ValorDaPropriedade = TipoParceiroCodigo
                    }
                };

            }
            catch (Exception exception)
            {
                ShowMessageError(exception, false);
            }
        }


        /// <summary>
        /// Same pairing as the customer version, but both pickers use the supplier hook, so these
        /// editors only offer suppliers.
        /// </summary>
        private void PrepararListaDeSelecaoParceirosFornecedor(EditTextButton paramCodigoParceiroDeNegocioEdit
            , EditTextButton paramNomeDoParceiroDeNegocioEdit)
        {
            var codigoDoParceiroEditCondicao = new ListaDeSelecaoParametroParceiro
                ("Codigo");
            var razaoSocialEditCondicao = new ListaDeSelecaoParametroParceiro("RazaoSocial");

            paramCodigoParceiroDeNegocioEdit.CriarListaDeSelecaoPara<Parceiro>(
                    this, _listaDeSelecaoParaParceiro,
                    codigoDoParceiroEditCondicao, AntesDeSelecionarUmParceiroFornecedor,
                    (arg, parceiro) =>
                    {
                        paramCodigoParceiroDeNegocioEdit.EditValue = parceiro.ObjetoSelecionado.Codigo;
                        paramNomeDoParceiroDeNegocioEdit.EditValue = parceiro.ObjetoSelecionado.RazaoSocial;
                    });

            paramNomeDoParceiroDeNegocioEdit.CriarListaDeSelecaoPara<Parceiro>(
                this, _listaDeSelecaoParaParceiro,
                razaoSocialEditCondicao, AntesDeSelecionarUmParceiroFornecedor,
                (arg, parceiro) =>
                {
                    paramCodigoParceiroDeNegocioEdit.EditValue = parceiro.ObjetoSelecionado.Codigo;
                    paramNomeDoParceiroDeNegocioEdit.EditValue = parceiro.ObjetoSelecionado.RazaoSocial;
                });
        }

        /// <summary>
        /// Opens the business partner linked to the code on the active tab through the
        /// application's linked-object mechanism. Unlike the other handlers here, an exception is
        /// written to the console and then rethrown instead of being shown in a message.
        /// </summary>
        private void parceiroDeNegocioLinked_Click(object sender, EventArgs e)
        {
            try
            {
                var codigoPaceiroSelecionada = ObterCodigoPaceiroPagSelecionada(paginasDaAdministracao.SelectedTabPageIndex);
                // The null-conditional ToString turns a null EditValue into null, so a null value,
                // an empty code and the transfers page (mapped to null) all return without opening
                // anything.
                if (string.IsNullOrEmpty(codigoPaceiroSelecionada?.ToString())) return;

                LinkedButtonEventArgs linkedButtonEventArgs = new LinkedButtonEventArgs
                {
                    LinkedObjectType = BoLinkedObject.lf_BusinessPartner,
                    Values = new List<object> { codigoPaceiroSelecionada }
                };

                Nampula.UI.Application.GetInstance().PeformLinkedButton(this, linkedButtonEventArgs);
            }
            catch (Exception exception)
            {
                Console.WriteLine(exception);
                throw;
            }
        }

        /// <summary>
        /// This maps the selected tab index, in the layout's order (documents, forecasts, DDA,
        /// transfers between accounts, transfers to customers), to the partner code field of that
        /// tab. The transfers between accounts have no partner field; that page and an unknown
        /// index return null, which the caller treats as no partner.
        /// </summary>
        private object ObterCodigoPaceiroPagSelecionada(int paginaId)
        {
            switch (paginaId)
            {
                case 0:
                    return codigoParceiroDeNegocioEdit.EditValue;
                case 1:
                    return codigoParceiroDeNegocioPrevisaoEdit.EditValue;
                case 2:
                    return codigoParceiroDeNegocioDdaEdit.EditValue;
                case 4:
                    return codigoParceiroDeNegocioTransfClienteEdit.EditValue;
                default:
                    return null;
            }
        }

        private void AntesDeSelecionarUmParceiroFornecedor(object arg1, ListaDeSelecaoEventArg<Parceiro> parceiroArg)
        {
            try
            {
                var parceiroDominio = new Parceiro();
                var tipoDeParceiro = TipoDeParceiro.Fornecedor;
                parceiroDominio.TipoDeParceiro = tipoDeParceiro;
                var TipoParceiroCodigo = parceiroDominio.CodigoDoTipoDeParceiro;

                parceiroArg.CondicaoLista = new List<CondicaoListaDeSelecao>()
                {
                    new CondicaoListaDeSelecao()
                    {
                        Operacao = CondicaoOperacaoEnum.Igual,
                        Propriedade = nameof(Parceiro.CodigoDoTipoDeParceiro),
                        ValorDaPropriedade = TipoParceiroCodigo
                    }
                };
            }
            catch (Exception exception)
            {
                ShowMessageError(exception, false);
            }
        }

        #endregion

        #region Tittulo Pagamentos

        /// <summary>
        /// Both pickers share one TableQuery over the logged company's project codes. Each copies
        /// PrjCode into a code editor and PrjName into the matching name editor: one pair for the
        /// documents tab, one for the forecast tab.
        /// </summary>
        private void DefinirEscolhaProjetos()
        {
            var projecodigo = new ProjectCode(_empresaLogada.CompanyDb);
            var projectLkp = new TableQuery(projecodigo, false);
            var projetoCodigo = new ChooseFromListHelper(
                 target: projetoEdit,
                 targetName: projetoNomeEdit,
                 tableQuery: projectLkp,
                 fromName: ProjectCode.FieldsName.PrjCode,
                 toName: ProjectCode.FieldsName.PrjName,
                 queryCategoryName: "Projetos");

            var projetoPrevCodigo = new ChooseFromListHelper(
                 target: previsoesPagProjetoCodigoEdit,
                 targetName: previsoesPagProjetoNomeEdit,
                 tableQuery: projectLkp,
                 fromName: ProjectCode.FieldsName.PrjCode,
                 toName: ProjectCode.FieldsName.PrjName,
                 queryCategoryName: "Projetos");
        }


        /// <summary>
        /// Shows the wait cursor while loading. Errors from the load are shown in a message, and
        /// the finally restores the default cursor even when loading fails.
        /// </summary>
        private void buttonListar_Click(object sender, EventArgs e)
        {
            try
            {
                Cursor.Current = Cursors.WaitCursor;
                AplicarFiltroDeBuscaDeParcelas();
            }
            catch (Exception exception)
            {
                ShowMessageError(exception, false);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Public, so it can also refresh the grid from outside this handler. It has no catch, so
        /// errors reach the caller; buttonListar_Click shows them.
        /// </summary>
        public void AplicarFiltroDeBuscaDeParcelas()
        {
            try
            {
                // Redraw and data updates are suspended while the data source is replaced. The
                // finally resumes them, so a failing service call cannot leave the grid frozen
                // with the loading panel visible.
                gridViewDeParcelas.BeginUpdate();
                gridViewDeParcelas.BeginDataUpdate();
                gridViewDeParcelas.ShowLoadingPanel();

                var filtro = ObterFiltroParaParcela();

                var lista = _servicoDeParcela.ObterPor(filtro);

                // Collects the distinct currencies of the loaded installments. For example, three
                // rows in two currencies yield a two-item list, so rates are fetched once per
                // currency.
                var teste = lista.GroupBy(g=> g.Moeda)
                    .Select(p=> p.Key)
                    .ToList();

                // Rates are taken for the server's current date with the time part dropped, not
                // the client clock. The result is stored in the form field _taxasDeCambio, where
                // other members of the form can read it.
                _taxasDeCambio =_todasAsTaxaDeCambio.ObterPor(teste, _dataDoServidor.DataAgora().Date);

                // Both updates need the rates fetched just above, so they must come after that
                // call. Their results are not assigned, so any change reaches the grid only
                // through the items in lista.
                _servicoDeParcela.UpdateParcelaJurosMulta(lista, _taxasDeCambio);

                _servicoDeParcela.UpdateParcelaDesconto(lista, _taxasDeCambio);

                // Binding happens after the interest, fine and discount updates, so the grid shows
                // the adjusted values.
                gridDeParcelas.DataSource = lista;

                gridViewDeParcelas.BestFitColumns();
            }
            finally
            {
                gridViewDeParcelas.EndUpdate();
                gridViewDeParcelas.EndDataUpdate();
                gridViewDeParcelas.HideLoadingPanel();
                gridViewDeParcelas.RefreshData();
            }
        }

        /// <summary>
        /// Starts from the four date limits and adds every other criterion only when its control
        /// holds a value. Empty controls leave the filter's defaults in place.
        /// </summary>
        private FiltroDaParcela ObterFiltroParaParcela()
        {
            var filtro = new FiltroDaParcela
            {
                DataLancamentoInicio = dataLancamentoInicialEdit.DateTime.ObterNullIfDateMin(),
                DataLancamentoTermino = dataLancamentoAteEdit.DateTime.ObterNullIfDateMin(),
                DataVencimentoInicio = dataVencimentoInicialEdit.DateTime.ObterNullIfDateMin(),
                DataVencimentoTermino = dataVencimentoAteEdit.DateTime.ObterNullIfDateMin()
            };

            if (!string.IsNullOrWhiteSpace(codigoParceiroDeNegocioEdit.Text))
            {
                filtro.ParceiroCodigo = (codigoParceiroDeNegocioEdit.Text);
            }

            // A typed note number takes priority over the list chosen elsewhere. If the editor
            // holds 15, only 15 is sent. If it holds 0 and _numerosNotas has two entries, both of
            // their numbers are sent. Zero therefore always means that nothing was typed.
            var numeroNota = numeroNotaEdit.EditValue.To<int>();
            if (numeroNota != 0)
            {
                filtro.NumerosDaNotaFiscal.Add(numeroNota);
            }
            else if (_numerosNotas.Any())
            {
                filtro.NumerosDaNotaFiscal.AddRange(_numerosNotas.Select(x => x.Numero));
            }

            // Same rule for document numbers. The fallback list _numerosDocumentos is filled by
            // the dialog in NumeroDocumentoEditOnButtonClick.
            var numeroDoDocumento = _numeroDoDocumentoEditTextButton.EditValue.To<int>();
            if (numeroDoDocumento != 0)
            {
                filtro.NumeroDoDocumento.Add(numeroDoDocumento);
            }
            else if (_numerosDocumentos.Any())
            {
                filtro.NumeroDoDocumento.AddRange(_numerosDocumentos.Select(x => x.Numero));
            }

            // The branch filter applies only when the company has multiple branches. A specific
            // branch in the combo sends just that code. The "all branches" value sends the user's
            // branches when the form is restricted to them, and otherwise sends no branch filter.
            if (_detalheDaEmpresa.MultiplasFiliaisAtivada)
            {
                var codigo = filialCombo.ObterCodigo<int>();
                if (codigo != _codigoParaTodasAsFiliais)
                {
                    filtro.CodigoDaFilial = new List<int>() { codigo };
                }
                else if (_exibirSomenteTituloFilialUsuario)
                {
                    var codigosFiliais = _filiaisUsuario.Select(x => x.FilialCodigo).ToList();
                    filtro.CodigoDaFilial = codigosFiliais;
                }
            }

            if (!string.IsNullOrWhiteSpace(projetoEdit.Text))
            {
                filtro.Projeto = (projetoEdit.Text);
            }

            // The payment method code is read as a string here, while the other combos in this
            // method are read as int.
            string formaDePagamento = cbFormPagamento.ObterCodigo<string>();
            if (!string.IsNullOrEmpty(formaDePagamento))
            {
                filtro.FormaDePagamento = formaDePagamento;
            }

            if (!string.IsNullOrEmpty(txtNumRefFornecedor.Text))
            {
                filtro.NumRefFornecedor = (txtNumRefFornecedor.Text);
            }

            // Comparing with true treats a null _parametroPagamento, or a null flag, as false.
            // Documents with a payment block are excluded only when the parameter explicitly asks
            // for it.
            if (_parametroPagamento?.NaoListaDocumentoComBloqueioPagmento == true)
            {
                filtro.BloqueioDePagamento = false;
            }

            // Only positive group codes are applied; zero or a negative value means no group
            // filter.
            var codGrupoParceiro = cboGrupoParceiro.ObterCodigo<int>();
            if (codGrupoParceiro > 0)
            {
                filtro.CodigoGrupo = codGrupoParceiro;
            }

            return filtro;
        }

        /// <summary>
        /// Opens the document selection dialog seeded with the current selection. Only OK replaces
        /// _numerosDocumentos; cancelling keeps the previous list. ObterFiltroParaParcela then uses
        /// this list whenever the document editor holds 0.
        /// </summary>
        private void NumeroDocumentoEditOnButtonClick(object sender, ButtonPressedEventArgs e)
        {
            try
            {
                var formSelecaoDocumento = new FormSelecaoDocumento(_numerosDocumentos, "Seleção de Documentos");
                if (formSelecaoDocumento.ShowDialog(this) == DialogResult.OK)
                {
                    _numerosDocumentos = formSelecaoDocumento.NumerosDeDocumento;
                }
            }
            catch (Exception exception)
            {
                ShowMessageError(exception, false);
            }
        }

        /// <summary>
        /// Replaces the designer's numeroDoDocumentoEdit on the documents page with
        /// _numeroDoDocumentoEditTextButton, copying its position, size, text and anchor, and gives
        /// the replacement a single glyph button tagged "ChooseButton". After this swap,
        /// ObterFiltroParaParcela reads the replacement, not the removed editor.
        /// </summary>
        private void AlterarCampoNumeroDocumentoParaTextBoxButton()
        {
            this.paginaDocumentos.Controls.Remove(numeroDoDocumentoEdit);
            _numeroDoDocumentoEditTextButton.Location = numeroDoDocumentoEdit.Location;
            _numeroDoDocumentoEditTextButton.Size = numeroDoDocumentoEdit.Size;
            _numeroDoDocumentoEditTextButton.Text = numeroDoDocumentoEdit.Text;
            _numeroDoDocumentoEditTextButton.Anchor = numeroDoDocumentoEdit.Anchor;
            _numeroDoDocumentoEditTextButton.Properties.Buttons.Clear();
            _numeroDoDocumentoEditTextButton.Properties.Buttons.Add(new EditorButton
            {
                Kind = DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph,
                Image = Properties.Resources.ChooseFromLstBtn,
                Tag = "ChooseButton"
            });
            this.paginaDocumentos.Controls.Add(_numeroDoDocumentoEditTextButton);
        }

        #endregion

        #region DDA

        private FiltroDeDda ConstruaAListaDeDda()
        {
            var statusId = comboBoxSimpleStatusDDA.ObterCodigo<string>();

            // Unlike the other filters, the due dates are passed as raw DateTime values without
            // converting the minimum date. An empty status combo becomes -1 instead of being left
            // unset.
            FiltroDeDda filtro = new FiltroDeDda
            {
                DataVencimentoDe = dataVencimentoDdaInicialEdit.DateTime,
                DataVencimentoAte = dataVencimentoDdaFinalEdit.DateTime,
                StatusId = !string.IsNullOrEmpty(statusId) ? statusId.To<int>() : -1
            };

            // Same branch rule as the installment filter: a chosen branch, else the user's
            // branches when restricted, else no branch filter.
            if (_detalheDaEmpresa.MultiplasFiliaisAtivada)
            {
                var codigo = cboFilialDda.ObterCodigo<int>();
                if (codigo != _codigoParaTodasAsFiliais)
                {
                    filtro.CodigosDeFilial = new List<int>() { codigo };
                }
                else if (_exibirSomenteTituloFilialUsuario)
                {
                    filtro.CodigosDeFilial = _filiaisUsuario.Select(x => x.FilialCodigo).ToList();
                }
            }

            if (!string.IsNullOrWhiteSpace(codigoParceiroDeNegocioDdaEdit.Text))
            {
                filtro.CodegoFornecedor = codigoParceiroDeNegocioDdaEdit.Text;
            }

            // Only a contract with a positive code is applied, so the picker's empty selection
            // adds no contract condition.
            ContratoBancarioDePagamento contrato = ObterContratoSelecionadoDda();
            if (contrato.Codigo > 0)
            {
                filtro.CodigoDoContrato = contrato.Codigo;
            }

            return filtro;
        }

        #endregion

        #region Previsao

        /// <summary>
        /// Builds the boleto-forecast filter. This tab has no branch combo; a branch filter is set
        /// only when the form is restricted to the user's branches and the company has multiple
        /// branches.
        /// </summary>
        private FiltroBoletoPagamento ConstruaAListaDeBoletos()
        {
            FiltroBoletoPagamento filtro = new FiltroBoletoPagamento();

            if (_exibirSomenteTituloFilialUsuario == true && _detalheDaEmpresa.MultiplasFiliaisAtivada == true)
            {
                filtro.FilialIds = _filiaisUsuario.Select(x => x.FilialCodigo).ToList();
            }

            filtro.VencimentoInicio = dataDaPrevisaDeEdit.DateTime.ObterNullIfDateMin();
            filtro.VencimentoTermino = dataPrevisaoAteEdit.DateTime.ObterNullIfDateMin();

            if (!string.IsNullOrWhiteSpace(codigoParceiroDeNegocioPrevisaoEdit.Text))
            {
                filtro.ParceiroCodigo = (codigoParceiroDeNegocioPrevisaoEdit.Text);
            }

            ContratoBancarioDePagamento contrato = ObterContratoSelecionadoPrevisao();
            if (contrato.Codigo > 0)
            {
                filtro.ContratoCodigo = contrato.Codigo;
            }

            // The type, method and group combos follow the same rule: a positive code sets the
            // criterion, and zero or less leaves it unset.
            var codigoTipoPagamento = tipoDePagamentoCombo.ObterCodigo<int>();
            if (codigoTipoPagamento > 0)
            {
                filtro.TipoPagamento = codigoTipoPagamento;
            }

            var codigoFormaDePagamento = cboFormaDePag.ObterCodigo<int>();
            if (codigoFormaDePagamento > 0)
            {
                filtro.FormaPagamentoBanco = codigoFormaDePagamento;
            }

            var codigoDoGrupoParceiro = cboGrupoParceiroPrevisao.ObterCodigo<int>();
            if (codigoDoGrupoParceiro > 0)
            {
                filtro.GrupoParceiro = codigoDoGrupoParceiro;
            }

            string codigoBarras = codigoDeBarrasEdit.Text;
            if (!string.IsNullOrEmpty(codigoBarras))
            {
                filtro.CodigoBarras = codigoBarras;
            }

            string prProjeto = previsoesPagProjetoCodigoEdit.Text;
            if (!string.IsNullOrEmpty(prProjeto))
            {
                filtro.Projeto = prProjeto;
            }

            // Checked values are cast to int. With nothing checked the list is empty and
            // SituacaoIds stays unset, so no status restriction is applied from this combo.
            List<int> idsFiltroStatusEnum = checkedComboBoxEditSituacaoBoleto.Properties.GetItems().GetCheckedValues().Cast<int>().ToList();
            if (idsFiltroStatusEnum.Any())
            {
                filtro.SituacaoIds = idsFiltroStatusEnum;
            }

            // Same as above for the boleto status combo, which fills StatusIds.
            List<int> idsFiltroStatus = checkedComboBoxEditBoletoStatus.Properties.GetItems().GetCheckedValues().Cast<int>().ToList();
            if (idsFiltroStatus.Any())
            {
                filtro.StatusIds = idsFiltroStatus;
            }   

            return filtro;
        }

        /// <summary>
        /// The link button is shown only while the documents-tab partner code has non-blank text.
        /// Only this editor drives the button's visibility, even though the click handler reads the
        /// code from whichever tab is active.
        /// </summary>
        private void codigoParceiroDeNegocioEdit_EditValueChanged(object sender, EventArgs e)
        {
            parceiroDeNegocioLinked.Visible = !string.IsNullOrWhiteSpace(codigoParceiroDeNegocioEdit.Text);
        }

        /// <summary>
        /// Appends an occurrence record to the boleto's own list, keyed by its BoeKey and stamped
        /// with the connected user. The time comes from the local clock (DateTime.Now), not the
        /// server date used for exchange rates. The origin is stored as the int value of the enum.
        /// </summary>
        private void VinculaOcorrenciaDeInclusaoDePagamento(Boleto previsao)
        {
            var ocorrencia = new OcorrenciasDoPagamento
            {
                Ocorrencia = "Inclusão de Pagamento no SAP",
                ChaveBoleto = previsao.BoeKey,
                UsuarioProcesso = _usuarioConectado.UserName,
                Origem = ((int)EnumOrigemOcorrenciaDoPagamento.GeracaoPagamento),
                DataProcesso = DateTime.Now
            };

            previsao.ListaDeOcorrenciasDoPagamento.Add(ocorrencia);
        }

        /// <summary>
        /// The grid ends bound to an empty Parcela list rather than to null.
        /// </summary>
        private void LimparParcelas()
        {
            gridDeParcelas.DataSource = null;
            gridDeParcelas.DataSource = new List<Parcela>();
        }

        /// <summary>
        /// Empties the grid first and then clears the installment filters. An error in either step
        /// is shown in a message and not rethrown.
        /// </summary>
        private void limparButton_Click(object sender, EventArgs e)
        {
            try
            {
                LimparParcelas();
                LimparFiltrosDasParcelas();
            }
            catch (Exception exception)
            {
                ShowMessageError(exception, false);
            }
        }
        #endregion
    }
}
