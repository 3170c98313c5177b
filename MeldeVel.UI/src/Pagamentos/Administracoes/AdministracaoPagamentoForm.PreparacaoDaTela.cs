/*
 * Loads the lookup data for a payment administration screen and then sets up the screen's combos,
 * grids, menus and event handlers. CarregarDadosAuxiliares fills form fields from repositories,
 * services and enumerations: branches, statuses, payment means, contracts, parameters and DDA code
 * lists. PrepararTela then builds the UI from those fields. PreencherComboGrupoParceiro, for
 * example, reads _gruposParceiro, so the data must be loaded before the screen is prepared. The
 * handlers attached here reload the new-DDA menu when the contract code changes, keep the chosen
 * note numbers in _numerosNotas, and route online API menu items by their Tag.
 */
using DevExpress.XtraEditors.Controls;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.DDAs.Dicionarios;
using MeldeVel.Dominio.Pagamentos.Enums;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.ProcessamentoOnline;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Comum.Simulacoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using MeldeVel.UI.Properties;
using Nampula.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace MeldeVel.UI.Pagamentos.Administracoes
{
    public partial class AdministracaoPagamentoForm : Nampula.UI.Form
    {
        /// <summary>
        /// Fills the form-level lookup fields in a single pass. Each field is assigned from a
        /// repository, a service or a static code list, and later preparation and filtering read
        /// these fields.
        /// </summary>
        void CarregarDadosAuxiliares()
        {

            var filiais = _todasAsFiliais.ObterTodas();
            // Starts as an empty list so _filiaisUsuario is never null when the per-user branch
            // filter is off.
            _filiaisUsuario = new List<FilialUsuario>();

            if (_exibirSomenteTituloFilialUsuario)
            {
                _filiaisUsuario = _todasFilialUsuario.ObterPor(_usuarioConectado.UserName);

                // Keeps only branches whose Codigo appears among the user's FilialCodigo values.
                // For example, with branches 1, 2 and 3 and a user linked to 1 and 3, _filiais
                // becomes [1, 3].
                _filiais = filiais.Where(x => _filiaisUsuario.Select(f => f.FilialCodigo).Contains(x.Codigo)).ToList();
            }
            else
            {
                _filiais = filiais;
            }

            // Inserted after the user filter so the "all branches" entry, keyed by
            // _codigoParaTodasAsFiliais, is always first in the list whichever branch path ran.
            _filiais.Insert(0, new Filial { Codigo = _codigoParaTodasAsFiliais, NomeDaEmpresa = "Todas as filiais" });

            _todoOsStatusDasTransferencias = _todosOsBoletoStatus.ObterTodos();

            _meiosPgto = _todosOsTiposDeMeioPgto.Todos();

            // Becomes key/value pairs of code and description for combo binding. ToDictionary
            // throws if two payment means share a Codigo.
            _tiposDePagamento = _meiosPgto.ToDictionary(x => x.Codigo, d => d.Descricao).ToList();

            // The transfer type code is converted to int with To<int> so these pairs are keyed by
            // int, like the default transfer types below.
            _todosTiposDeTransferencia = _todosTipoDeTransferencia.ObterTodos().ToDictionary(c => c.Codigo.To<int>(), c => c.Descricao).ToList();

            _todosSegmentosDeBoleto = _todosTipoSegmentoDeBoleto.ObterTodos();

            _todasFormaDePagamentoBanco = _todosOsTiposDeFormasDePagamentoBanco.ObterTodos();

            _viculoFormaDePagamento = _todosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento.Todos();

            _formasDePagamentoTipoPagamento = _todasAsFormasDePagamento.ObterPorTipo(TiposDaFormaDePagamento.Pagamento);

            _status = _todosStatusDda.ObterTodos();

            _tipoDeDesconto = DdaCodigoDeDesconto.GetDdaCodigoDeDesconto().ToList();

            _tipoDeMulta = DdaCodigoDeMulta.GetDdaCodigoDeMulta().ToList();

            _tipoJuroMota = DdaCodigoDeJurosMora.GetDdaCodigoDeJurosMora().ToList();

            _tipoDeProtesto = DdaCodigoParaProtesto.GetDdaCodigoParaProtesto().ToList();

            _todasOrigensDeOcorrencias = OrigemDaOcorrenciaDoPagamento.GetOrigemDaOcorrenciaDoPagamento().ToList();

            _usuariosSbo = _todosOsUsuariosSbo.ObterTodos();

            _dicionarioDeTodosOsContratos = _servicoDoContrato.ObterTodos();

            _tipoContaBancaria = _todosOsEnumeradores.ObterTodos<TipoContaBancariaEnum>();

            _tipoChavePix = _todosOsEnumeradores.ObterTodos<TipoChavePixEnum>();

            // Falls back to a new Parametro so later code always has a non-null parameter object.
            _parametroPagamento = _servicoDeParametro.Obter() ?? new Parametro();

            _gruposParceiro = _todosOsGrupoParceiro.ObterTodos();

            _tiposDeJuros = _todosOsEnumeradores.ObterTodos<ParcelaTipoDeJurosEnum>();

            // Enum entries are keyed by their ID as int and labelled with their Description.
            _todosTiposDeTransferenciaPadrao = _todosOsEnumeradores.ObterTodos<TipoTransferenciaPadraoEnum>().ToDictionary(c => c.ID.To<int>(), c => c.Description).ToList();

            _tipoInscricaoTerceiro = _todosOsEnumeradores.ObterTodos<EnumTipoDeInscricaoGenerico>();

            _todasSituacaoBoleto = _todasAsSituacoesDoBoleto.ObterTodos();

            _todoOsStatusDosBoletosString = _todosOsBoletoStatus.ObterTodosString();
        }

        /// <summary>
        /// Runs the grid formatting, combo filling and menu building first, then subscribes the
        /// event handlers.
        /// </summary>
        void PrepararTela()
        {
            DefinirFiltrosInicias();

            DefinaEscolhaParceiroDeNegocios();

            DefinirEscolhaProjetos();

            PreencherComboDeFilial();

            PreencherComboGrupoParceiro();

            PreencherComboFormaPagamento();

            PreencherMeioPagamentos();

            FormatarListaDeParcelas();

            FormatarListaDeTransferenciaEntreContas();

            FormatarListaDeTransferenciaParaCliente();

            // The same occurrence-grid formatting is applied to the two transfer occurrence views.
            FormatarListaOcorrenciaDoPagamento(gridViewTransfOcorrencia);

            FormatarListaOcorrenciaDoPagamento(viewTransfClienteOcorrencia);

            FormatarListaDeBoletos();

            FormatarListaDeParcelasDosPagamentos();

            FormatarListaOcorrenciaPagamentos();

            FormatarListaDeDda();

            FormatarParcelasDda();

            FormatarParcelasTransferenciaParaCliente();

            CriarMenuDeMeiosDePagamento();

            CriarMenuParaComprovantePagamento();

            CriarMenuParaComprovantePagamentoTransferenciaCliente();

            CriarMenuParaComprovantePagamentoTransferenciaEntreConta();

            CriarMenuDeVinculoAutomaticoDeDda();

            codigoDoContratoDdaEdit.EditValueChanged += CodigoDoContratoDdaEditOnEditValueChanged;

            // The linked partner and project controls start hidden.
            parceiroDeNegocioLinked.Visible = false;

            parceiroDeNegocioPrevisaoLinked.Visible = false;

            projetoLinked.Visible = false;

            DefinirEscolhasParaComoboExibirSituacaoBoleto();

            DefinirEscolhasParaComoboExibirSituacaoDeTransferencia(checkedComboBoxEditSituacaoTransf);

            DefinirEscolhasParaComoboExibirSituacaoDeTransferencia(checkedComboBoxEditSituacaoTransfCliente);

            DefinirEscolhasParaComoboDeStatusDoBoleto();

            DefinirEscolhasParaComoboDeStatusDoTransferencia(checkedComboBoxEditStatusTransf);

            DefinirEscolhasParaComoboDeStatusDoTransferencia(checkedComboBoxEditStatusTransfCliente);

            PrepararListaDeSelecaoDeContrato();

            SetContratoPadrao();

            CriarMenuAlterarSituacaoECopiarPara();

            DefinirFiltroInicialDataVencimentoDDA();

            gridViewDeParcelas.ValidatingEditor += GridViewDeParcelas_ValidatingEditor;

            buttonLimparFiltroDDAs.Click += ButtonLimparFiltroDDAs_Click;

            buttonCancelarDda.Click += ButtonCancelarDda_Click;

            buttonCancelarPagamento.Click += ButtonCancelarPagamento_Click;

            // One shared KeyDown handler serves every date filter editor listed below.
            dataLancamentoInicialEdit.KeyDown += LimparCampoData_KeyDown;
            dataLancamentoAteEdit.KeyDown += LimparCampoData_KeyDown;

            dataVencimentoInicialEdit.KeyDown += LimparCampoData_KeyDown;
            dataVencimentoAteEdit.KeyDown += LimparCampoData_KeyDown;

            dataDaPrevisaDeEdit.KeyDown += LimparCampoData_KeyDown;
            dataPrevisaoAteEdit.KeyDown += LimparCampoData_KeyDown;

            dataVencimentoAteEdit.KeyDown += LimparCampoData_KeyDown;
            dataVencimentoInicialEdit.KeyDown += LimparCampoData_KeyDown;

            dataVencimentoDdaInicialEdit.KeyDown += LimparCampoData_KeyDown;
            dataVencimentoDdaFinalEdit.KeyDown += LimparCampoData_KeyDown;

            dataLancamentoTransfDeEdit.KeyDown += LimparCampoData_KeyDown;
            dataLancamentoTransfAteEdit.KeyDown += LimparCampoData_KeyDown;

            dataVencimentoTrasnfDeEdit.KeyDown += LimparCampoData_KeyDown;
            dataVencimentoTrasnfAteEdit.KeyDown += LimparCampoData_KeyDown;

            dataPagamentoSugestaoEdit.KeyDown += LimparCampoData_KeyDown;

            buttonDesfazerVinculoDda.Click += ButtonDesfazerVinculoDda_Click;

            closeButton.Click += CloseButton_Click;

            tipoDePagamentoCombo.SelectedValueChanged += TipoDePagamentoCombo_SelectedValueChanged;

            // The handler is attached to the editor's ButtonClick event, not to a single button,
            // so it still fires for the glyph button that ImplementarChooseButtonParaNumeroNota
            // adds below.
            numeroNotaEdit.ButtonClick += NumeroNotaEditOnButtonClick;

            _numeroDoDocumentoEditTextButton.ButtonClick += NumeroDocumentoEditOnButtonClick;

            CriarMenuApiOnline();

            AlterarCampoNumeroDocumentoParaTextBoxButton();

            ImplementarChooseButtonParaNumeroNota();
        }

        /// <summary>
        /// Default DDA due-date filter runs from today to 30 days ahead. DateTime.Today has no time
        /// part, so both ends fall at midnight.
        /// </summary>
        private void DefinirFiltroInicialDataVencimentoDDA()
        {
            var dataHoje = DateTime.Today;
            var dataFuturo = dataHoje.AddDays(30);

            dataVencimentoDdaInicialEdit.DateTime = dataHoje;
            dataVencimentoDdaFinalEdit.DateTime = dataFuturo;
        }

        private void CodigoDoContratoDdaEditOnEditValueChanged(object sender, EventArgs e)
        {
            try
            {
                var editTextButton = sender as EditTextButton;
                // If sender is not an EditTextButton, the null-conditional chain passes null to
                // To<int> instead of failing on the cast.
                var codigoDoContrato = (editTextButton?.Text?.Trim()).To<int>();

                ContratoBancarioDePagamento contrato = null;

                // Only a positive code triggers a lookup. Zero or a negative code leaves contrato
                // null, and the new-DDA menu is rebuilt with that null.
                if (codigoDoContrato > 0)
                {
                    contrato = _servicoDoContrato.ObterPorCodigo(codigoDoContrato);
                }

                CriarMenuParaNovosDda(contrato);
            }
            catch (Exception exception)
            {
                // Errors are shown to the user here rather than escaping the event handler.
                ShowMessageError(exception);
            }
        }

        private void NumeroNotaEditOnButtonClick(object sender, ButtonPressedEventArgs e)
        {
            try
            {
                // The current _numerosNotas is passed in so the dialog opens with the previous
                // selection.
                var form = new FormSelecaoDocumento(_numerosNotas, "Seleção de Notas");
                var formResult = form.ShowDialog(this);

                // Only OK replaces the stored numbers. Cancel or close keeps the earlier
                // selection.
                if (formResult == DialogResult.OK)
                {
                    _numerosNotas = form.NumerosDeDocumento;
                }
            }
            catch (Exception exception)
            {
                ShowMessageError(exception);
            }
        }

        private void ImplementarChooseButtonParaNumeroNota()
        {
            // The editor's existing buttons are removed so only the glyph choose button, tagged
            // "ChooseButton", remains.
            numeroNotaEdit.Properties.Buttons.Clear();

            numeroNotaEdit.Properties.Buttons.Add(new EditorButton
            {
                Kind = ButtonPredefines.Glyph,
                Image = Resources.ChooseFromLstBtn,
                Tag = "ChooseButton",
            });
        }

        private void PreencherComboGrupoParceiro()
        {
            // A "Não Informado" entry with Codigo -1 goes first. Both partner group combos are
            // filled from this list and start with that entry selected.
            var grupoParceiro = new List<GrupoParceiro>
                { new GrupoParceiro { Codigo = -1, Nome = "Não Informado" } };

            grupoParceiro.AddRange(_gruposParceiro);

            cboGrupoParceiro.PreencherComboCom(grupoParceiro, c => c.Codigo, c => c.Nome);

            cboGrupoParceiro.AtribuirElementoPorCodigo(-1);

            cboGrupoParceiroPrevisao.PreencherComboCom(grupoParceiro, c => c.Codigo, c => c.Nome);

            cboGrupoParceiroPrevisao.AtribuirElementoPorCodigo(-1);
        }

        private void CriarMenuApiOnline()
        {
            var menu = new ContextMenuStrip();

            // The action items share menuApiOnline_Click and differ only by the process identifier
            // stored in Tag.
            var novoTipoPagamento = menu.Items.Add("Enviar Pagamento", null, menuApiOnline_Click);
            novoTipoPagamento.Tag = ProcessoEnvioPagamentoOnline;

            var consultaTipoPagamento = menu.Items.Add("Consultar Pagamento", null, menuApiOnline_Click);
            consultaTipoPagamento.Tag = ProcessoConsultaPagamentoOnline;

            // The simulated-return query item is added only when
            // TravaDeSimulacaoDeApi.Habilitada() returns true. It then sits between the query and
            // cancel items.
            if (TravaDeSimulacaoDeApi.Habilitada())
            {
                var consultaComRetornoSimulado = menu.Items.Add("Consultar Pagamento com retorno simulado", null, menuApiOnline_Click);
                consultaComRetornoSimulado.Tag = ProcessoConsultaSimuladaPagamentoOnline;
            }

            var cancelamentoTipoPagamento = menu.Items.Add("Cancelar Pagamento", null, menuApiOnline_Click);
            cancelamentoTipoPagamento.Tag = ProcessoCancelarPagamentoOnline;

            var liberacaoTipoPagamento = menu.Items.Add("Liberar Pagamento", null, menuApiOnline_Click);
            liberacaoTipoPagamento.Tag = ProcessoLiberarPagamentoOnline;

            menu.Items.Add("Visualizar JSON", null, menuVisualizarJsonApiOnline_Click);

            cmdApiOnline.ContextMenuStrip = menu;

            // Clicking the button opens the menu at the mouse position, dropping above and to the
            // left.
            cmdApiOnline.Click += ((sender, args) => cmdApiOnline.ContextMenuStrip.Show(Cursor.Position, ToolStripDropDownDirection.AboveLeft));
        }

        private void menuVisualizarJsonApiOnline_Click(object sender, EventArgs e)
        {
            try
            {
                // The permission check runs before anything is read or sent.
                _permissao.TemPermisssao(Seguranca.PagamentoAdmPagamentoPrevisaoAddBarra,
                    TipoDePermissaoEnum.SomenteLeitura,
                    true);

                var previsoesPagamentosSelecionados = ObterPrevisaoPagamentoSelecionada();
                // An empty selection raises an exception whose message the catch block shows to
                // the user.
                if (!previsoesPagamentosSelecionados.Any())
                    throw new Exception("Selecione os pagamentos para visualizar o JSON.");

                Cursor = Cursors.WaitCursor;

                var pagamentos = _servicoDePagamento.ObterPagamentosParaProcessamentoOnline(previsoesPagamentosSelecionados);

                var json = _servicoPagamentoOnline.VisualizarJson(pagamentos);

                // The cursor is reset before the JSON viewer opens so the viewer does not appear
                // with the wait cursor. The finally block also resets it when a step above throws.
                Cursor = Cursors.Default;

                FormVisualizacaoDeJson.Exibir(this, json);
            }
            catch (Exception exception)
            {
                ShowMessageError(exception);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Returns an empty list for any tag other than the simulated query. Only for
        /// ProcessoConsultaSimuladaPagamentoOnline is the user asked for simulated returns through
        /// a dialog.
        /// </summary>
        private List<string> ObterRetornosSimuladosSeNecessario(string tagPagamentoOnline)
        {
            if (tagPagamentoOnline != ProcessoConsultaSimuladaPagamentoOnline)
                return new List<string>();

            return FormRetornoSimuladoDeApi.SolicitarRetornos(this, "Consulta de pagamentos com retorno simulado");
        }
    }
}
