/*
 * Lists received charges in a grid, filtered by branch, date range, status, partner, contract,
 * title type, return origin, document model and bank, and lets the user change the status of the
 * selected rows. The constructor checks read permission, loads the lookup lists once, fills the
 * combos, wires the partner lookup and defines the grid columns. Listar copies each control's
 * value into the injected filter objects, which are reused and overwritten on every query, and
 * passes them to the charge service. Selection changes keep a count-and-sum label current. Alterar
 * checks a stronger permission, opens a status dialog and then re-queries.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos;
using MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos.Filtros;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using MeldeVel.UI.Pagamentos.Extensoes;
using MeldeVel.UI.Sbo;
using Nampula.UI;
using Application = Nampula.UI.Application;
using Cursors = System.Windows.Forms.Cursors;
using DialogResult = System.Windows.Forms.DialogResult;

namespace MeldeVel.UI.CobrancaEletronica.EncargosRecebidos
{
    public partial class FormMonitorDeEncargosRecebidos : Form
    {
        private const int Todos = 0;

        /// <summary>
        /// Runs the filtered query and applies status changes; both go through this one instance.
        /// </summary>
        private readonly IServicoDeEncargoRecebido _servicoDeEncargoRecebido;
        private readonly IPermissao _permissao;
        private readonly IFiltraEncargoRecebidoPorFilial _filtraPorFilial;
        /// <summary>
        /// The filter objects are kept for the form's lifetime and mutated in place by
        /// MontarFiltros, so they hold the last query's criteria between clicks.
        /// </summary>
        private readonly IFiltraEncargoRecebidoPorDataDeApuracao _filtraPorDataDeApuracao;
        private readonly IFiltraEncargoRecebidoPorStatus _filtraPorStatus;
        private readonly IFiltraEncargoRecebidoPorParceiro _filtraPorParceiro;
        private readonly IFiltraEncargoRecebidoPorContrato _filtraPorContrato;
        private readonly IFiltraEncargoRecebidoPorTipoDeTitulo _filtraPorTipoDeTitulo;
        private readonly IFiltraEncargoRecebidoPorOrigemDoRetorno _filtraPorOrigemDoRetorno;
        private readonly IFiltraEncargoRecebidoPorModelo _filtraPorModelo;
        private readonly IFiltraEncargoRecebidoPorBanco _filtraPorBanco;

        /// <summary>
        /// Lookup lists are read once in the constructor and never reloaded while the form is open.
        /// </summary>
        private readonly List<Filial> _filiais;
        private readonly List<ContratoBancario> _contratos;
        private readonly List<Banco> _bancos;
        private readonly List<BaseParaEnumerador<StatusDeEncargoRecebidoEnum>> _status;
        private readonly List<BaseParaEnumerador<TipoDeTituloDoEncargoEnum>> _tiposDeTitulo;
        private readonly List<BaseParaEnumerador<OrigemDoRetornoEnum>> _origensDoRetorno;
        private readonly List<ModeloDoDocumentoSap> _modelos;
        private readonly ITodasListaDeSelecao<Parceiro> _todasListaDeSelecaoParceiro;

        public FormMonitorDeEncargosRecebidos(IServicoDeEncargoRecebido servicoDeEncargoRecebido,
            IServicoDeContratoBancario servicoDeContratoBancario, ITodosOsBancos todosOsBancos,
            ITodasAsFiliais todasAsFiliais, ITodosOsEnumeradores todosOsEnumeradores,
            ITodosOsModeloDeDocumentoDoSap todosOsModelosDeDocumento, ITodasListaDeSelecao<Parceiro> todasListaDeSelecaoParceiro,
            IPermissao permissao, IFiltraEncargoRecebidoPorFilial filtraPorFilial,
            IFiltraEncargoRecebidoPorDataDeApuracao filtraPorDataDeApuracao, IFiltraEncargoRecebidoPorStatus filtraPorStatus,
            IFiltraEncargoRecebidoPorParceiro filtraPorParceiro, IFiltraEncargoRecebidoPorContrato filtraPorContrato,
            IFiltraEncargoRecebidoPorTipoDeTitulo filtraPorTipoDeTitulo, IFiltraEncargoRecebidoPorOrigemDoRetorno filtraPorOrigemDoRetorno,
            IFiltraEncargoRecebidoPorModelo filtraPorModelo, IFiltraEncargoRecebidoPorBanco filtraPorBanco)
        {
            // Must run first, because PreencherCombos, the partner lookup and the grid setup all
            // use controls it creates.
            InitializeComponent();

            _servicoDeEncargoRecebido = servicoDeEncargoRecebido;
            _permissao = permissao;
            _filtraPorFilial = filtraPorFilial;
            _filtraPorDataDeApuracao = filtraPorDataDeApuracao;
            _filtraPorStatus = filtraPorStatus;
            _filtraPorParceiro = filtraPorParceiro;
            _filtraPorContrato = filtraPorContrato;
            _filtraPorTipoDeTitulo = filtraPorTipoDeTitulo;
            _filtraPorOrigemDoRetorno = filtraPorOrigemDoRetorno;
            _filtraPorModelo = filtraPorModelo;
            _filtraPorBanco = filtraPorBanco;

            _todasListaDeSelecaoParceiro = todasListaDeSelecaoParceiro;

            // Requires read-only access to the monitor before any data is loaded; the returned
            // value is not used, so the check acts only through what the call itself does.
            _permissao.TemPermisssao(Seguranca.MonitorEncargos, TipoDePermissaoEnum.SomenteLeitura, true);

            _filiais = todasAsFiliais.ObterTodas();
            _contratos = servicoDeContratoBancario.ObterTodos();
            // Only banks referenced by some contract are loaded; Distinct keeps a bank shared by
            // several contracts from being asked for twice.
            _bancos = todosOsBancos.ObterPor(_contratos.Select(contrato => contrato.BancoId).Distinct().ToList());
            _status = todosOsEnumeradores.ObterTodos<StatusDeEncargoRecebidoEnum>();
            _tiposDeTitulo = todosOsEnumeradores.ObterTodos<TipoDeTituloDoEncargoEnum>();
            _origensDoRetorno = todosOsEnumeradores.ObterTodos<OrigemDoRetornoEnum>();
            _modelos = todosOsModelosDeDocumento.ObterTodosPor();

            // Runs after every list above is loaded, since each combo is built from one of them.
            PreencherCombos();
            CriarListaDeSelecaoDeParceiro();
            FormatarGridDeEncargos();
        }

        private void CriarListaDeSelecaoDeParceiro()
        {
            // Binds the lookup button to the partner list, keyed on Codigo, with handlers that run
            // before the list opens and after a choice.
            txtParceiro.CriarListaDeSelecaoPara(this, _todasListaDeSelecaoParceiro,
                new ListaDeSelecaoParametroParceiro(nameof(Parceiro.Codigo)),
                AntesDeSelecionarParceiro, AposSelecionarParceiro);
        }

        /// <summary>
        /// Restricts the lookup to clients by one equality condition on CodigoDoTipoDeParceiro.
        /// </summary>
        private void AntesDeSelecionarParceiro(object sender, ListaDeSelecaoEventArg<Parceiro> parceiroArg)
        {
            // The throwaway Parceiro exists only to obtain the type code that matches Cliente.
            var parceiro = new Parceiro { TipoDeParceiro = TipoDeParceiro.Cliente };

            parceiroArg.CondicaoLista = new List<CondicaoListaDeSelecao>
            {
                new CondicaoListaDeSelecao
                {
                    Operacao = CondicaoOperacaoEnum.Igual,
                    Propriedade = nameof(Parceiro.CodigoDoTipoDeParceiro),
                    ValorDaPropriedade = parceiro.CodigoDoTipoDeParceiro
                }
            };
        }

        private void AposSelecionarParceiro(object sender, ListaDeSelecaoEventArg<Parceiro> parceiroArg)
        {
            // A null selection, such as closing the list without choosing, leaves the current
            // field value untouched.
            if (parceiroArg.ObjetoSelecionado is null) return;

            txtParceiro.EditValue = parceiroArg.ObjetoSelecionado.Codigo;
        }

        /// <summary>
        /// Each combo is cleared before its entries are added, so calling this again does not
        /// duplicate them.
        /// </summary>
        private void PreencherCombos()
        {
            cboFilial.ValidValues.Clear();
            cboFilial.ValidValues.Add(Todos, "Todas");
            _filiais.ForEach(filial => cboFilial.ValidValues.Add(filial.Codigo, filial.NomeDaFilial));

            cboContrato.ValidValues.Clear();
            cboContrato.ValidValues.Add(Todos, "Todos");
            _contratos.ForEach(contrato => cboContrato.ValidValues.Add(contrato.Codigo, contrato.Descricao));

            cboStatus.ValidValues.Clear();
            cboStatus.ValidValues.Add(Todos, "Todos");
            _status.ForEach(status => cboStatus.ValidValues.Add(status.ID.To<int>(), status.Description));

            cboTipoDeTitulo.ValidValues.Clear();
            cboTipoDeTitulo.ValidValues.Add(Todos, "Todos");
            _tiposDeTitulo.ForEach(tipo => cboTipoDeTitulo.ValidValues.Add(tipo.ID.To<int>(), tipo.Description));

            cboOrigemDoRetorno.ValidValues.Clear();
            cboOrigemDoRetorno.ValidValues.Add(Todos, "Todas");
            _origensDoRetorno.ForEach(origem => cboOrigemDoRetorno.ValidValues.Add(origem.ID.To<int>(), origem.Description));

            cboModelo.ValidValues.Clear();
            cboModelo.ValidValues.Add(Todos, "Todos");
            _modelos.ForEach(modelo => cboModelo.ValidValues.Add(modelo.ModeloId, modelo.Nome));

            cboBanco.ValidValues.Clear();
            cboBanco.ValidValues.Add(string.Empty, "Todos");
            _bancos.ForEach(banco => cboBanco.ValidValues.Add(banco.Codigo, banco.Codigo + " - " + banco.Nome));

            // Leaves every combo on its "all" entry and the text and date fields empty.
            LimparFiltros();
        }

        private void LimparFiltros()
        {
            cboFilial.Select(Todos, BoSearchKey.psk_Index);
            cboContrato.Select(Todos, BoSearchKey.psk_Index);
            cboStatus.Select(Todos, BoSearchKey.psk_Index);
            cboTipoDeTitulo.Select(Todos, BoSearchKey.psk_Index);
            cboOrigemDoRetorno.Select(Todos, BoSearchKey.psk_Index);
            txtDataDeApuracaoInicio.EditValue = null;
            txtDataDeApuracaoFim.EditValue = null;
            txtParceiro.Text = string.Empty;
            cboModelo.Select(Todos, BoSearchKey.psk_Index);
            cboBanco.Select(Todos, BoSearchKey.psk_Index);
        }

        /// <summary>
        /// The charges' columns; the orange arrows open the source document and the debit note.
        /// </summary>
        private void FormatarGridDeEncargos()
        {
            // Dates use ComoData and money columns use ComoDecimal; the count-and-sum label totals
            // only the "Multa e Juros Rateado" column.
            viewEncargos
                .DefinirColunasCom<EncargoRecebido>()
                .IncluirCampo(e => e.Codigo, "Código")
                .IncluirCampo(e => e.CnpjDaFilial, "CNPJ da Filial")
                .IncluirCampo(e => e.ParceiroCodigo, "Parceiro")
                .IncluirCampo(e => e.ParceiroNome, "Nome do Parceiro")
                .IncluirCampo(e => e.NumeroDoDocumento, "Documento")
                .ComSetaLaranja(SetaLaranjaParaDocumentoDeOrigem)
                .IncluirCampo(e => e.Parcela, "Parcela")
                .IncluirCampo(e => e.TipoDeTituloEnum, "Tipo de Título")
                .IncluirCampo(e => e.NossoNumero, "Nosso Número")
                .IncluirCampo(e => e.Banco, "Banco")
                .IncluirCampo(e => e.OrigemDoRetornoEnum, "Origem do Retorno")
                .IncluirCampo(e => e.DataDoPagamento, "Data do Pagamento").ComoData()
                .IncluirCampo(e => e.DataDoCredito, "Data do Crédito").ComoData()
                .IncluirCampo(e => e.DataDeApuracao, "Data de Apuração").ComoData()
                .IncluirCampo(e => e.ValorOriginalDoTitulo, "Valor Original").ComoDecimal()
                .IncluirCampo(e => e.ValorPagoDoTitulo, "Valor Pago").ComoDecimal()
                .IncluirCampo(e => e.ValorDeMultaEJurosRateado, "Multa e Juros Rateado").ComoDecimal()
                .IncluirCampo(e => e.StatusEnum, "Status")
                .IncluirCampo(e => e.MotivoDoStatus, "Motivo do Status")
                .IncluirCampo(e => e.NotaDeDebitoId, "Nota de Débito")
                .ComSetaLaranja(SetaLaranjaParaNotaDeDebito);

            // Must run after the columns are defined, because it scans the columns this chain just
            // created.
            HabilitarSetasLaranja();
        }

        private void HabilitarSetasLaranja()
        {
            // Picks the columns whose editor is a button edit carrying a button tagged
            // "LinkedButton", the tag that marks the orange-arrow buttons.
            var colunasComLinkedButton = viewEncargos.Columns.Cast<GridColumn>()
                .Where(coluna => coluna.ColumnEdit is RepositoryItemButtonEdit botao
                    && botao.Buttons.Cast<EditorButton>().Any(editorButton => Equals(editorButton.Tag, "LinkedButton")));

            foreach (var coluna in colunasComLinkedButton)
            {
                // The grid only raises editor button clicks in editable columns, so editing is
                // allowed while ReadOnly keeps the cell value from changing.
                coluna.OptionsColumn.AllowEdit = true;
                coluna.OptionsColumn.ReadOnly = true;
            }
        }

        private void ListarEncargos()
        {
            // Criteria are read from the controls at click time, so a query always uses what is
            // currently on screen.
            var encargos = _servicoDeEncargoRecebido.ObterPor(MontarFiltros());

            // Rebinding replaces the rows, and the label is refreshed afterwards so it matches the
            // new selection.
            grdEncargos.DataSource = encargos;
            viewEncargos.BestFitColumns();

            AtualizarEncargosSelecionados();
        }

        /// <summary>
        /// Fills the shared filter instances and returns all nine of them, including those whose
        /// criteria are empty.
        /// </summary>
        private IFiltraEncargoRecebido[] MontarFiltros()
        {
            _filtraPorFilial.FilialIds = ObterSelecionado(cboFilial);
            _filtraPorContrato.ContratoIds = ObterSelecionado(cboContrato);
            _filtraPorStatus.StatusIds = ObterSelecionado(cboStatus);
            _filtraPorTipoDeTitulo.TiposDeTitulo = ObterSelecionado(cboTipoDeTitulo);
            _filtraPorOrigemDoRetorno.OrigensDoRetorno = ObterSelecionado(cboOrigemDoRetorno);

            _filtraPorDataDeApuracao.DataDeInicio = ObterData(txtDataDeApuracaoInicio);
            _filtraPorDataDeApuracao.DataDeTermino = ObterData(txtDataDeApuracaoFim);
            _filtraPorParceiro.ParceiroCodigos = ObterTextoInformado(txtParceiro);
            _filtraPorModelo.Modelos = ObterSelecionado(cboModelo);
            _filtraPorBanco.Bancos = ObterBancoSelecionado();

            return new IFiltraEncargoRecebido[]
            {
                _filtraPorFilial, _filtraPorContrato, _filtraPorStatus, _filtraPorTipoDeTitulo,
                _filtraPorOrigemDoRetorno, _filtraPorDataDeApuracao, _filtraPorParceiro, _filtraPorModelo, _filtraPorBanco
            };
        }

        private List<string> ObterBancoSelecionado()
        {
            // Null Selected or null Value both fall through to the empty-list case.
            var valor = cboBanco.Selected?.Value?.ToString();

            return string.IsNullOrEmpty(valor) ? new List<string>() : new List<string> { valor };
        }

        private static List<int> ObterSelecionado(ComboBox combo)
        {
            var valor = (combo.Selected?.Value ?? Todos).To<int>();

            return valor == Todos ? new List<int>() : new List<int> { valor };
        }

        /// <summary>
        /// Blank text gives null, so either end of the date range can be left open; other text is
        /// converted to DateTime.
        /// </summary>
        private static DateTime? ObterData(EditDateTime campo)
            => string.IsNullOrWhiteSpace(campo.Text) ? null : campo.Text.To<DateTime>();

        private static List<string> ObterTextoInformado(EditTextButton campo)
        {
            // Trimming means "  C001 " is sent as "C001", and whitespace-only input counts as
            // empty.
            var valor = campo.Text?.Trim();

            return string.IsNullOrEmpty(valor) ? new List<string>() : new List<string> { valor };
        }

        private void AtualizarEncargosSelecionados()
        {
            // Sums the rated fine-and-interest value of the selected rows; for example rows of
            // 10.50 and 4.25 show count 2 and total 14.75, formatted with two decimals by N2 in
            // the current culture.
            var encargosSelecionados = ObterEncargosSelecionados();
            var somaSelecionada = encargosSelecionados.Sum(encargo => encargo.ValorDeMultaEJurosRateado);

            lblEncargosSelecionados.Text = $"Encargos Selecionados: {encargosSelecionados.Count} Total R$ :  {somaSelecionada:N2}";
        }

        private List<EncargoRecebido> ObterEncargosSelecionados()
        {
            // IsDataRow drops group rows, which can be selected once the view is grouped, and
            // OfType drops any row that is not an EncargoRecebido.
            return viewEncargos.GetSelectedRows()
                .Where(linha => viewEncargos.IsDataRow(linha))
                .Select(linha => viewEncargos.GetRow(linha))
                .OfType<EncargoRecebido>()
                .ToList();
        }

        private List<int> ObterCodigosSelecionados()
        {
            var codigos = ObterEncargosSelecionados().Select(encargo => encargo.Codigo).ToList();

            // The message is shown by the caller's catch block, so an empty selection aborts
            // before the dialog opens.
            if (!codigos.Any()) throw new Exception("Selecione ao menos um encargo.");

            return codigos;
        }

        private void AlterarStatus(List<int> codigos)
        {
            // The dialog receives the same status list as the filter combo to choose the new
            // status.
            using (var form = new FormAlteracaoDeStatusDoEncargo(_status))
            {
                // Cancelling returns here, so there is no service call, no success message and no
                // re-query.
                if (form.ShowDialog(this) != DialogResult.OK) return;

                _servicoDeEncargoRecebido.AlterarStatus(codigos, form.NovoStatus, form.Motivo);
            }

            this.ShowSucessfullMessage("Operação realizada com sucesso.");
            // Re-queries with the filters on screen so the grid shows the new statuses; this also
            // rebinds the rows and refreshes the selection label.
            ListarEncargos();
        }

        private void AbrirDocumentoNoSap(BoLinkedObject tipoDoObjeto, int documentoId)
        {
            // Ids of zero or below are ignored, so the arrow does nothing for rows without a
            // document.
            if (documentoId <= 0) return;

            var argLinkedButton = new LinkedButtonEventArgs
            {
                LinkedObjectType = tipoDoObjeto,
                Values = new List<object> { documentoId }
            };

            // Opens the document through the application's linked-button call, passing the object
            // type and a one-item id list.
            Application.GetInstance().PeformLinkedButton(this, argLinkedButton);
        }

        /// <summary>
        /// Returns null when the focused handle is a group row or no row is focused.
        /// </summary>
        private EncargoRecebido ObterEncargoFocado()
            => viewEncargos.IsDataRow(viewEncargos.FocusedRowHandle)
                ? viewEncargos.GetRow(viewEncargos.FocusedRowHandle) as EncargoRecebido
                : null;

        private void SetaLaranjaParaDocumentoDeOrigem(object sender, ButtonPressedEventArgs e)
        {
            try
            {
                var encargo = ObterEncargoFocado();

                if (encargo is null) return;

                // The stored object type is converted to int and cast to BoLinkedObject, so it
                // must hold that enum's numeric value.
                AbrirDocumentoNoSap((BoLinkedObject)encargo.TipoDoObjeto.To<int>(), encargo.DocumentoId);
            }
            catch (Exception e2)
            {
                ShowMessageError(e2);
            }
        }

        private void SetaLaranjaParaNotaDeDebito(object sender, ButtonPressedEventArgs e)
        {
            try
            {
                var encargo = ObterEncargoFocado();
                // Handles both a null focused row and a charge with no debit note.
                if (encargo?.NotaDeDebitoId is null) return;

                // The debit note is opened as an invoice-type linked object.
                AbrirDocumentoNoSap(BoLinkedObject.lf_Invoice, encargo.NotaDeDebitoId.Value);
            }
            catch (Exception e2)
            {
                ShowMessageError(e2);
            }
        }

        private void cmdListar_Click(object sender, EventArgs e)
        {
            try
            {
                // The wait cursor is restored in the finally block, even when the query throws.
                Cursor = Cursors.WaitCursor;

                ListarEncargos();
            }
            catch (Exception e2)
            {
                ShowMessageError(e2);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        private void cmdLimpar_Click(object sender, EventArgs e)
        {
            try
            {
                LimparFiltros();
            }
            catch (Exception e2)
            {
                ShowMessageError(e2);
            }
        }

        private void cmdAlterar_Click(object sender, EventArgs e)
        {
            try
            {
                // Full access is checked on every click, before the selection is read; a refusal
                // reported through an exception is shown by the catch below.
                _permissao.TemPermisssao(Seguranca.MonitorEncargosAlterarStatus, TipoDePermissaoEnum.Completa, true);

                AlterarStatus(ObterCodigosSelecionados());
            }
            catch (Exception e2)
            {
                ShowMessageError(e2);
            }
        }

        private void cmdFechar_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Fires on every selection change, so the label total always matches the current
        /// selection.
        /// </summary>
        private void viewEncargos_SelectionChanged(object sender, DevExpress.Data.SelectionChangedEventArgs e)
            => AtualizarEncargosSelecionados();
    }
}
