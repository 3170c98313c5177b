/*
 * Action handlers and helpers of a slip printing form with two tabs: documents, shown in docView,
 * and manual journal entries, shown in lanView. Each tab has its own filters, but both share one
 * selected company. Picking a company in either code field runs SelecionarEmpresa, which copies it
 * to both tabs, clears both lists and reloads the payment forms and the collection parameters that
 * seed the filters. Generating, printing, viewing, exporting, registering and sending all take a
 * grid's ticked rows, check a permission and call the slip service, then reload the grid with the
 * same row positions ticked. Long runs go through ComBarraDeProgresso, which runs the work on a
 * BackgroundWorker behind a modal progress window.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Grid;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.WhatsApps;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.Projetos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.CobrancaEletronica.BoletosBancarios;
using MeldeVel.UI.Comum.BarrasDeProgesso;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using MeldeVel.UI.Inicializacao;
using MeldeVel.UI.Pagamentos.Extensoes;
using MeldeVel.UI.Sbo;
using Nampula.UI;
using Nampula.UI.Helpers.Extentions;

namespace MeldeVel.UI.CobrancaEletronica.DocumentosImpressao
{
    public partial class FormImpressaoDeDocumento
    {
        /// <summary>
        /// Shows a wait cursor while the action runs. Any exception becomes an error message, and
        /// the finally block always restores the cursor.
        /// </summary>
        private void Executar(Action acao)
        {
            try
            {
                Cursor = Cursors.WaitCursor;
                acao();
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// The user's branches, when titles are limited to them; else none.
        /// </summary>
        private void PreencherFilialUsuario()
        {
            // The list is reset first, so when the limit is off the result is an empty list and
            // not branches from an earlier call.
            _filiaisUsuario = new List<FilialUsuario>();
            if (!_exibirSomenteTituloFilialUsuario) return;
            // Resolved through the form's injection container on each call and queried by the
            // connected user's name.
            _filiaisUsuario = InjecaoDependenciaInfraUi.Resolve<ITodasFilialUsuario>(this).ObterPor(_usuarioConectado.UserName);
        }

        /// <summary>
        /// Both tabs start on the company of the logged database.
        /// </summary>
        private void PreencherEmpresaLocalLogada()
        {
            // Falls back to the first registered company when none matches the logged database;
            // First throws if no company is registered.
            var empresa = _empresasLocals.FirstOrDefault(x => x.BancoDeDados == _empresaLocalLogada.BancoDeDados) ?? _empresasLocals.First();
            // Goes through SelecionarEmpresa so the code fields, lists and parameters all match
            // the chosen company.
            SelecionarEmpresa(empresa.Codigo.ToString());
        }

        /// <summary>
        /// SelecionarEmpresa writes into both code fields, which raises these handlers again; its
        /// equality check ends that loop.
        /// </summary>
        private void txtCodCompany_EditValueChanged(object sender, EventArgs e) => Executar(() => SelecionarEmpresa(txtCodCompany.Text));

        private void txtCodCompanyLc_EditValueChanged(object sender, EventArgs e) => Executar(() => SelecionarEmpresa(txtCodCompanyLc.Text));

        /// <summary>
        /// One company serves both tabs: its code and name show on each, and the payment forms and
        /// parameters are read again for it.
        /// </summary>
        private void SelecionarEmpresa(string codigo)
        {
            // Matches on the code as text after trimming, e.g. " 3 " selects company 3. An unknown
            // code or a null leaves everything as it was.
            var empresa = _empresasLocals.FirstOrDefault(x => x.Codigo.ToString() == codigo?.Trim());
            // Returning early for the same company stops the echo from the mirrored fields and
            // keeps the lists from being cleared for nothing.
            if (empresa == null || empresa == _empresaLocalSelecionada) return;

            _empresaLocalSelecionada = empresa;
            // Setting both fields raises both change handlers; each finds this company already
            // selected and returns.
            txtCodCompany.Text = txtCodCompanyLc.Text = empresa.Codigo.ToString();
            txtCompanyName.Text = txtCompanyNameLc.Text = empresa.NomeDaEmpresa;
            // The former company's lists are dropped before its payment forms and parameters are
            // replaced.
            LimparLista();
            LimparListaLc();
            PreencherFormasDePagamento();
            PreencherParametros();
        }

        /// <summary>
        /// Another company may be picked only when documents are not limited to the logged
        /// database; the branch filters show only with multiple branches.
        /// </summary>
        private void MostrarObjetos()
        {
            // With no general configuration loaded, another company may be chosen.
            var outraEmpresa = _configuracaoGeral == null || !_configuracaoGeral.ListarDocumentoSomenteDaBaseLogada;
            txtCodCompany.Enabled = txtCodCompanyLc.Enabled = outraEmpresa;
            txtCompanyName.Enabled = txtCompanyNameLc.Enabled = false;
            // A null company detail hides both branch combos.
            cboBplId.Visible = cboBplIdLc.Visible = _detalhesDaEmpresa?.MultiplasFiliaisAtivada ?? false;
        }

        private void FormatarListaDeSelecaoDeEmpresa() => FormatarListaDeSelecaoDeEmpresa(txtCodCompany);

        private void FormatarListaDeSelecaoDeEmpresaLc() => FormatarListaDeSelecaoDeEmpresa(txtCodCompanyLc);

        /// <summary>
        /// The button lists the registered companies; the one picked is selected.
        /// </summary>
        private void FormatarListaDeSelecaoDeEmpresa(EditTextButton campo)
        {
            campo.Properties.Buttons.Add(new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis));
            // The menu is rebuilt on each click from the current company list. Picking an item
            // writes the code into the field, whose change handler then selects that company.
            campo.ButtonClick += (sender, e) =>
            {
                var menu = new ContextMenuStrip();
                foreach (var empresa in _empresasLocals)
                    menu.Items.Add($"{empresa.Codigo} - {empresa.NomeDaEmpresa}", null, (item, args) => campo.Text = empresa.Codigo.ToString());
                menu.Show(campo, 0, campo.Height);
            };
        }

        private void FormatarListaDeSelecaoParceiro() => FormatarListaDeSelecaoParceiro(txtCardCode, txtCardName);

        private void FormatarListaDeSelecaoParceiroLc() => FormatarListaDeSelecaoParceiro(txtCardCodeLc, txtCardNameLc);

        /// <summary>
        /// Partners are searched in the selected company's database, by code or by name.
        /// </summary>
        private void FormatarListaDeSelecaoParceiro(EditTextButton codigo, EditTextButton nome)
        {
            var lista = InjecaoDependenciaInfraUi.Resolve<ITodasListaDeSelecao<Parceiro>>(this);
            // Before the search opens it is pointed at the selected company's database, or at null
            // when no company is chosen.
            Action<object, ListaDeSelecaoEventArg<Parceiro>> antes = (sender, args) => args.BancoDeDados = _empresaLocalSelecionada?.BancoDeDados;
            // A pick in either field fills both the code and the name.
            Action<object, ListaDeSelecaoEventArg<Parceiro>> depois = (sender, args) =>
            {
                codigo.Text = args.ObjetoSelecionado.Codigo;
                nome.Text = args.ObjetoSelecionado.RazaoSocial;
            };
            codigo.CriarListaDeSelecaoPara(this, lista, new ListaDeSelecaoParametroParceiro(), antes, depois);
            // The name field uses the same list and handlers but searches by RazaoSocial.
            nome.CriarListaDeSelecaoPara(this, lista, new ListaDeSelecaoParametroParceiro("RazaoSocial"), antes, depois);
        }

        private void FormatarListaDeSelecaoProjeto() => FormatarListaDeSelecaoProjeto(projectEdit, projectNameEdit);

        private void FormatarListaDeSelecaoProjetoLc() => FormatarListaDeSelecaoProjeto(projectEditLc, projectNameEditLc);

        private void FormatarListaDeSelecaoProjeto(EditTextButton codigo, EditTextButton nome)
        {
            var lista = InjecaoDependenciaInfraUi.Resolve<ITodasListaDeSelecao<SboProjeto>>(this);
            // Projects are also searched in the selected company's database. A pick in either
            // field fills PrjCode and PrjName.
            Action<object, ListaDeSelecaoEventArg<SboProjeto>> antes = (sender, args) => args.BancoDeDados = _empresaLocalSelecionada?.BancoDeDados;
            Action<object, ListaDeSelecaoEventArg<SboProjeto>> depois = (sender, args) =>
            {
                codigo.Text = args.ObjetoSelecionado.PrjCode;
                nome.Text = args.ObjetoSelecionado.PrjName;
            };
            codigo.CriarListaDeSelecaoPara(this, lista, new ListaDeSelecaoParametroSboProjeto(), antes, depois);
            nome.CriarListaDeSelecaoPara(this, lista, new ListaDeSelecaoParametroSboProjeto("PrjName"), antes, depois);
        }

        /// <summary>
        /// Branch filters (the user's branches only, when titles are limited to them) and the
        /// municipalities of the chosen state.
        /// </summary>
        private void PreencherFiltros()
        {
            // Branches always come from the logged database, not from the selected company.
            var filiais = _todasAsFiliais.ObterTodas(_empresaLocalLogada.BancoDeDados);
            if (_exibirSomenteTituloFilialUsuario)
                filiais = filiais.Where(f => _filiaisUsuario.Any(u => u.FilialCodigo == f.Codigo)).ToList();

            foreach (var combo in new[] { cboBplId, cboBplIdLc })
            {
                combo.ValidValues.Clear();
                // The empty-value entry means no branch filter and is the one selected.
                combo.ValidValues.Add(string.Empty, "Todas as Filiais");
                filiais.ForEach(filial => combo.ValidValues.Add(filial.Codigo, filial.NomeDaFilial));
                combo.Select(string.Empty);
            }

            // Handlers are attached here, so the municipalities follow the chosen state and the
            // payment form's name follows its code.
            cboUf.SelectedValueChanged += (sender, e) => PreencherComboMunicipio();
            cboPayCode.SelectedValueChanged += (sender, e) => txtPayMethodName.Text = cboPayCode.Selected?.Description;
        }

        private void PreencherComboUf()
        {
            cboUf.ValidValues.Clear();
            cboUf.ValidValues.Add(string.Empty, "Todos");
            _listaEstadosSbo.ForEach(estado => cboUf.ValidValues.Add(estado.Codigo, estado.Nome));
            cboUf.Select(string.Empty);
        }

        private void PreencherComboMunicipio()
        {
            var uf = cboUf.Selected?.Value?.ToString();
            cboMunicipio.ValidValues.Clear();
            cboMunicipio.ValidValues.Add(string.Empty, "Todos");
            _listaMunicipiosSbo.Where(m => m.CodigoUf == uf).ToList().ForEach(m => cboMunicipio.ValidValues.Add(m.Codigo, m.Nome));
            cboMunicipio.Select(string.Empty);
        }

        private void PreencherComboGrupoDeParceiros()
        {
            foreach (var combo in new[] { cboGrupoPn, cboGrupoPnLcm })
            {
                combo.ValidValues.Clear();
                combo.ValidValues.Add(string.Empty, "Todos");
                // The same partner groups fill the documents' and the entries' combos.
                _listaGrupoDeParceiros.ForEach(grupo => combo.ValidValues.Add(grupo.Codigo, grupo.Nome));
                combo.Select(string.Empty);
            }
        }

        /// <summary>
        /// The slip payment forms of the selected company, on both tabs.
        /// </summary>
        private void PreencherFormasDePagamento()
        {
            // Receipt forms paid by slip, read from the selected company's database; both tabs get
            // the same list.
            var formas = _todasAsFormasDepagamento.ObterPorTipo(TiposDaFormaDePagamento.Recebimento, MeiosDaFormaDePagamento.Boleto, _empresaLocalSelecionada?.BancoDeDados);
            foreach (var combo in new[] { cboPayCode, cboFormaDePagamento })
            {
                combo.ValidValues.Clear();
                combo.ValidValues.Add(string.Empty, "Não definido");
                formas.ForEach(forma => combo.ValidValues.Add(forma.Codigo, forma.Descricao));
                combo.Select(string.Empty);
            }
        }

        /// <summary>
        /// The payment form of the parameters is taken when none is chosen.
        /// </summary>
        private void PreencherFormaDePagamentoPadrao()
        {
            // A payment form the user already chose is kept.
            if (!string.IsNullOrEmpty(cboPayCode.Selected?.Value?.ToString())) return;
            // Reads the parameters again and uses only the payment form of their slip part.
            var forma = ObterParametroCobranca().ParametroBoleto?.FormaDePagamento;
            if (!string.IsNullOrEmpty(forma)) cboPayCode.Select(forma);
        }

        /// <summary>
        /// The user's parameters for this computer and the selected company (new ones, not saved,
        /// when there are none), with their document kinds and slip settings.
        /// </summary>
        private ParametroCobranca ObterParametroCobranca()
        {
            var empresaId = _empresaLocalSelecionada?.Codigo ?? 0;
            // Looked up by company, user and machine name. When nothing is found, a new unsaved
            // object is filled with those keys, and its Id is used as it stands to read the kinds.
            var parametro = _todosOsParametrosDeCobranca.ObterPreferindoComputador(empresaId, _usuarioConectado.UserName, _informacoesAmbiente.NomeMaquina)
                            ?? new ParametroCobranca { EmpresaId = empresaId, Computador = _informacoesAmbiente.NomeMaquina, Usuario = _usuarioConectado.UserName };
            parametro.Objetos = _todosOsParametroCobrancaObjeto.ObterPor(parametro.Id);
            // Slip settings are keyed by company and user only, not by machine; a new object is
            // created when none exists.
            parametro.ParametroBoleto = _todosOsParametroCobrancaBoleto.ObterPor(empresaId, _usuarioConectado.UserName)
                                        ?? new ParametroCobrancaBoleto { EmpresaId = empresaId, UsuarioNome = _usuarioConectado.UserName };
            // Tipos holds the ObjetoCodigo values of Objetos.
            parametro.Tipos = parametro.Objetos.Select(x => x.ObjetoCodigo).ToList();
            return parametro;
        }

        /// <summary>
        /// The filters the parameters give: model, project, installments, document kinds and
        /// payment form.
        /// </summary>
        private void PreencherParametros()
        {
            var parametros = ObterParametroCobranca();
            PreencherGridDeObjetos(parametros);
            cboModel.Select(parametros.ModeloId);
            // Only the documents' tab takes the parameter's project; the entries' tab keeps its
            // own.
            projectEdit.Text = parametros.Projeto;
            showInstallmentChecked.Checked = parametros.ExibirParcelas;
            checkBoxVisualizarBoletos.Checked = checkBoxVisualizarBoletosLc.Checked = parametros.VisualizarBoletosNoCentroDeImpressaoAposGerados;
            // The form is cleared first because PreencherFormaDePagamentoPadrao keeps any chosen
            // form; this way the parameters' form always applies for the new company.
            cboPayCode.Select(string.Empty);
            PreencherFormaDePagamentoPadrao();
        }

        /// <summary>
        /// Lists the document kinds and ticks those of the parameters.
        /// </summary>
        private void PreencherGridDeObjetos(ParametroCobranca parametros)
        {
            var objetos = ObterListaDeObjetosDeDocumento();
            grdObjType.DataSource = objetos;
            // Clears ticks left by a former company before the parameters' kinds are ticked.
            ViewObjType.ClearSelection();
            var codigos = parametros?.Objetos?.Select(x => x.ObjetoCodigo).ToList() ?? new List<int>();
            // Rows are matched by position in the bound list. For example, if the parameters hold
            // the code of the second listed kind, row 1 is ticked.
            for (var linha = 0; linha < objetos.Count; linha++)
                if (codigos.Contains(objetos[linha].Codigo)) ViewObjType.SelectRow(linha);
        }

        /// <summary>
        /// The kinds of document whose installments take slips: outgoing invoices and manual
        /// journal entries.
        /// </summary>
        private List<ObjetoDeDocumento> ObterListaDeObjetosDeDocumento()
        {
            var tipos = new List<TipoDeDocumentoDeBoletoEnum> { TipoDeDocumentoDeBoletoEnum.NotaFiscalDeSaida, TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual };
            // Enumerator entries are narrowed to these two kinds and turned into code and
            // description rows, in the order ObterTodos returns them.
            return _todosOsEnumeradores.ObterTodos<TipoDeDocumentoDeBoletoEnum>()
                .Where(x => tipos.Contains(x.ID))
                .Select(x => new ObjetoDeDocumento { Codigo = (int)x.ID, Descricao = x.Description })
                .ToList();
        }

        private void FormatarGridTipoDeObjeto()
        {
            ViewObjType.DefinirColunasCom<ObjetoDeDocumento>()
                .IncluirCampo(p => p.Codigo, "Código")
                .IncluirCampo(p => p.Descricao, "Tipo de Documento");
            // The checkbox column is where the ticks set by PreencherGridDeObjetos show.
            ViewObjType.MultiSelecaoComCheckoBox();
        }

        private void FormatarGridDocumento()
        {
            try
            {
                // BeginUpdate and EndUpdate sit in try/finally, so the view is always unlocked
                // even if building the columns throws.
                docView.BeginUpdate();
                // Clearing first keeps a second call from duplicating the columns.
                docView.Columns.Clear();
                docView.DefinirColunasCom<DocumentoImpressao>()
                    .IncluirCampo(p => p.BoletoImpresso, "Boleto Impresso")
                    .IncluirCampo(p => p.NaoGeraBoleto, "Não gera boleto")
                    .IncluirCampo(p => p.DocumentoId, "Nº Interno").ComSetaLaranja(ViewDocDocumentoIdLinkedClick)
                    .IncluirCampo(p => p.NumeroSerial, "Número")
                    .IncluirCampo(p => p.ParcelaId, "Parcela")
                    .IncluirCampo(p => p.DocumentoTipoNome, "Tipo do Documento")
                    .IncluirCampo(p => p.DataDoDocumento, "Data do Documento").ComoData()
                    .IncluirCampo(p => p.DataLancamento, "Data do Lançamento").ComoData()
                    .IncluirCampo(p => p.DataVencimento, "Data de Vencimento").ComoData()
                    .IncluirCampo(p => p.QuantidadeDeBoleto, "Boletos")
                    .IncluirCampo(p => p.ParceiroCodigo, "Código").ComSetaLaranja(ViewDocParceiroCodigoLinkedClick)
                    .IncluirCampo(p => p.ParceiroNome, "Nome")
                    .IncluirCampo(p => p.InscricaoParceiro, "CNPJ/CPF do Parceiro")
                    .IncluirCampo(p => p.ParceiroEstado, "UF")
                    .IncluirCampo(p => p.ProjetoNome, "Projeto")
                    .IncluirCampo(p => p.TotalDaParcela, "Total da Parcela").ComoDecimal(2).SomarNoRodape("{0:N2}")
                    .IncluirCampo(p => p.TotalDocumento, "Total do Documento").ComoDecimal(2).SomarNoRodape("{0:N2}")
                    .IncluirCampo(p => p.DataDeEnvio, "Data do último envio por e-mail").ComoDataHora();
                // Each change of ticked rows recounts the label; any error there is shown as a
                // message.
                docView.SelectionChanged += (sender, e) => Executar(SomarTotalizador);
                docView.CreateMenuExport();
                docView.MultiSelecaoComCheckoBox();
            }
            finally
            {
                docView.EndUpdate();
            }
        }

        /// <summary>
        /// Counts the ticked rows and sums their TotalDaParcela, e.g. rows of 100.00 and 50.50 give
        /// 2 and 150.50.
        /// </summary>
        private void SomarTotalizador() => AtualizarLabelDocumentosSelecionados(Selecionados(docView).Count, Selecionados(docView).Sum(d => d.TotalDaParcela));

        private void SomarTotalizadorLc() => AtualizarLabelDocumentosSelecionadosLc(Selecionados(lanView).Count, Selecionados(lanView).Sum(d => d.TotalDaParcela));

        /// <summary>
        /// Selected row handles become row objects; a handle whose row is not a DocumentoImpressao,
        /// null included, is dropped.
        /// </summary>
        private static List<DocumentoImpressao> Selecionados(GridView view) =>
            view.GetSelectedRows().Select(view.GetRow).OfType<DocumentoImpressao>().ToList();

        /// <summary>
        /// The total defaults to zero, so a call with only a count resets the label after a reload.
        /// </summary>
        private void AtualizarLabelDocumentosSelecionados(int quantidade, decimal total = 0m) =>
            lblSumDocTotal.Text = $"Documentos selecionados: {quantidade}   Total: {total:N2}";

        private void AtualizarLabelDocumentosSelecionadosLc(int quantidade, decimal total = 0m) =>
            lblSumDocTotalLc.Text = $"Lançamentos selecionados: {quantidade}   Total: {total:N2}";

        /// <summary>
        /// The company's open journal entries that the filters of the entries' tab find.
        /// </summary>
        private void PreencherLancamentos()
        {
            // Stops with a message when no company is selected.
            if (_empresaLocalSelecionada == null) throw new Exception("Selecione a empresa");
            var parametros = ObterParametroCobranca();
            var filtro = new FiltroDocumentoImpressao
            {
                EmpresaLocal = _empresaLocalSelecionada,
                Tipos = new List<int> { TipoDeDocumentoDeBoletoEnum.LancamentoContabilManual.To<int>() },
                EhLancamentoLcm = true,
                ParceiroCodigo = txtCardCodeLc.Text,
                Projeto = projectEditLc.Text?.Trim() ?? "",
                FormaDePagamento = cboFormaDePagamento.Selected?.Value?.ToString() ?? "",
                GrupoDoParceiro = (cboGrupoPnLcm.Selected?.Value ?? string.Empty).ToString(),
                BoletoCriado = (SimNaoEnum)(cboBoeStatusLc.Selected?.Value ?? decimal.Zero).To<int>(),
                Parametros = parametros,
                ExibirParcelas = true,
                PreencherCombos = true
            };
            // A date bound applies only when its field has text; an empty field leaves that side
            // of the range open.
            if (!string.IsNullOrEmpty(txtTaxDateStartLc.Text)) filtro.DataDocumentoInicial = txtTaxDateStartLc.DateTime;
            if (!string.IsNullOrEmpty(txtTaxDateEndLc.Text)) filtro.DataDocumentoFinal = txtTaxDateEndLc.DateTime;
            if (!string.IsNullOrEmpty(txtDocDateStartLc.Text)) filtro.DataLancamentoInicial = txtDocDateStartLc.DateTime;
            if (!string.IsNullOrEmpty(txtDocDateEndLc.Text)) filtro.DataLancamentoFinal = txtDocDateEndLc.DateTime;
            // A typed transaction id limits the search to that one entry.
            if (!string.IsNullOrEmpty(txtTransacaoId.Text)) filtro.DocumentoIds = new List<int> { txtTransacaoId.Text.To<int>() };
            if (!string.IsNullOrEmpty(txtNumeroLc.Text)) filtro.NumerosSerial.Add(txtNumeroLc.Text.To<int>());

            // The branch chosen in the combo; the "Todas as Filiais" entry yields 0.
            var filial = (cboBplIdLc.Selected?.Value ?? decimal.Zero).To<int>();
            // A chosen branch wins. With none, users limited to their branches get all of theirs;
            // otherwise no branch filter is set.
            if (filial > 0)
                filtro.CodigosFilial = new List<int> { filial };
            else if (_exibirSomenteTituloFilialUsuario)
                filtro.CodigosFilial = _filiaisUsuario.Select(f => f.FilialCodigo).ToList();

            var lancamentos = _servicoDeDocumentoImpressao.ObterPorLcm(_empresaLocalSelecionada, filtro);
            // The grid is unbound before the new list is bound.
            lanGrid.DataSource = null;
            lanGrid.DataSource = lancamentos;
            lanView.BestFitColumns();
            // Freshly bound rows start unticked, so the label is reset to zero.
            AtualizarLabelDocumentosSelecionadosLc(0);

            if (lancamentos.Count == 0)
                SetTextOnStatusBar("Não encontrado registros!", BoMessageTime.bmt_Short);
        }

        private void PreencherLancamentosEManterSelecionados()
        {
            // Row handles are saved rather than rows, so the same positions are ticked after the
            // reload even if different rows now sit there.
            var linhasSelecionadas = lanView.GetSelectedRows();
            PreencherLancamentos();
            linhasSelecionadas.ToList().ForEach(linha => lanView.SelectRow(linha));
        }

        private void LimparFiltrosLc()
        {
            txtCardCodeLc.Text = txtCardNameLc.Text = string.Empty;
            projectEditLc.Text = projectNameEditLc.Text = string.Empty;
            txtTaxDateStartLc.Text = txtTaxDateEndLc.Text = string.Empty;
            txtDocDateStartLc.Text = txtDocDateEndLc.Text = string.Empty;
            txtTransacaoId.Text = txtNumeroLc.Text = string.Empty;
            cboBplIdLc.Select(string.Empty);
            cboGrupoPnLcm.Select(string.Empty);
            cboFormaDePagamento.Select(string.Empty);
            cboBoeStatusLc.Select(0);
            LimparListaLc();
        }

        /// <summary>
        /// The documents' tab sends by the same two channels as the entries' tab (EnvioMenuLcm_Click).
        /// </summary>
        private void EnvioMenu_Click(object sender, EventArgs e)
        {
            try
            {
                // The permission is checked before anything else; an exception from it lands in
                // the catch below.
                _permissao.TemPermisssao(Seguranca.CentroImpressaoEnviar, TipoDePermissaoEnum.Completa);
                Cursor = Cursors.WaitCursor;
                if (_empresaLocalSelecionada == null) throw new Exception("Selecione a empresa");

                // The clicked item's Tag picks the channel: 1 means WhatsApp, and anything else, a
                // missing Tag included, means e-mail.
                var whatsApp = (sender as ToolStripItem)?.Tag.To<int?>().GetValueOrDefault() == 1;
                _servicoDeBoletoDeCobranca.ChamadoPeloServico = false;
                // Read on the UI thread before the work starts, because the work runs on the
                // worker thread.
                var exibirParcela = showInstallmentChecked.Checked;
                var excecoes = ComBarraDeProgresso(progresso =>
                {
                    var documentos = ObterDocumentoOuLancamentoContabilSelecionados(docView, exibirParcela);
                    return whatsApp
                        ? _servicoDeBoletoDeCobranca.EnviarBoletoPorWhatsApp(_empresaLocalSelecionada, documentos, ObterParametroCobranca(), SeHouveParceirosComErrosTelefone, exibirParcela, (p, m) => progresso(p, documentos.Count, m))
                        : _servicoDeBoletoDeCobranca.EnviarBoletoPorEmail(_empresaLocalSelecionada, documentos, ObterParametroCobranca(), SeHouveParceirosComErros, exibirParcela, (p, m) => progresso(p, documentos.Count, m));
                });

                // When any failure occurs, it is listed in its own window and the grid is not
                // reloaded.
                if (excecoes.Any())
                {
                    new FormBoletoExcecao(excecoes, whatsApp ? "Erros ocorridos no envio dos títulos por WhatsApp" : null).ShowDialog();
                    return;
                }

                // The reload keeps the same rows ticked.
                PreencherDocumentosEManterSelecionados();
                ShowSucessfullMessage("Operação realizada com sucesso.");
            }
            catch (Exception exception)
            {
                ShowMessageError(exception, false);
            }
            finally
            {
                Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Runs the work behind the progress window and hands back its result; an error of the
        /// work is thrown here once the window closes.
        /// </summary>
        private T ComBarraDeProgresso<T>(Func<Action<int, int, string>, T> trabalho)
        {
            // Both progress reporting and cancellation are enabled, and the worker is handed to
            // the progress form.
            var worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
            var frm = new FormBarraDeProgresso(worker, 1);
            Exception excecao = null;
            var resultado = default(T);
            worker.DoWork += (s, a) =>
            {
                // Adapts the callback to StepProgress, passing the current step, the total and the
                // message.
                try { resultado = trabalho((progresso, total, mensagem) => worker.StepProgress(progresso, total, mensagem)); }
                catch (Exception ex) { excecao = ex; }
            };
            worker.RunWorkerAsync();
            // ShowDialog returns only when the progress form closes; the captured result and error
            // are read after that.
            frm.ShowDialog(this);
            if (excecao != null) throw excecao;
            return resultado;
        }

        /// <summary>
        /// Partners without e-mail: the user decides whether the sending goes on without them.
        /// </summary>
        private void SeHouveParceirosComErros(object sender, EnviarEmailArgs args)
        {
            // With no partners missing an e-mail address, the send goes on without a question.
            if (args.ParceirosEmail == null || !args.ParceirosEmail.Any()) return;
            var parceiros = string.Join(Environment.NewLine, args.ParceirosEmail.Select(p => $"{p.ParceiroCodigo} - {p.ParceiroNome}"));
            // The handler runs during the worker's send, so the question goes through Invoke to
            // the UI thread. Answering no sets Cancelar.
            args.Cancelar = !(bool)Invoke(new Func<bool>(() => ConfirmQuertion($"Parceiros sem e-mail cadastrado:{Environment.NewLine}{parceiros}{Environment.NewLine}Continuar o envio?")));
        }

        private void SeHouveParceirosComErrosTelefone(object sender, EnviarWhatsAppArgs args)
        {
            // Same as the e-mail case, for partners without a phone number.
            if (args.ParceiroSemTelefones == null || !args.ParceiroSemTelefones.Any()) return;
            var parceiros = string.Join(Environment.NewLine, args.ParceiroSemTelefones.Select(p => $"{p.ParceiroCodigo} - {p.ParceiroNome}"));
            args.Cancelar = !(bool)Invoke(new Func<bool>(() => ConfirmQuertion($"Parceiros sem telefone cadastrado:{Environment.NewLine}{parceiros}{Environment.NewLine}Continuar o envio?")));
        }

        private static ContextMenuStrip MenuDoBotao(Control botao, params (string texto, Action acao)[] itens)
        {
            var menu = new ContextMenuStrip();
            // Each item runs its own action; clicking the button opens the menu right under it.
            foreach (var (texto, acao) in itens)
                menu.Items.Add(texto, null, (sender, e) => acao());
            botao.Click += (sender, e) => menu.Show(botao, 0, botao.Height);
            return menu;
        }

        private void CriaMenuImpressao()
        {
            // On the documents' tab, printing follows the installments checkbox; Carnê passes true
            // for carne.
            MenuDoBotao(cmdPrintBOE, ("Boletos", () => Imprimir(docView, showInstallmentChecked.Checked, false, PreencherDocumentosEManterSelecionados)),
                ("Carnê", () => Imprimir(docView, showInstallmentChecked.Checked, true, PreencherDocumentosEManterSelecionados)));
            // Grouping, grouping by due date and viewing after creation come from this tab's
            // checkboxes.
            cmdCreateBOE.Click += (sender, e) => GerarBoletos(docView, showInstallmentChecked.Checked, createGroupedBoeCheckBox.Checked, groupByDueDateCheckBox.Checked, checkBoxVisualizarBoletos.Checked, PreencherDocumentosEManterSelecionados);
            cmdViewerBOE.Click += (sender, e) => Visualizar(docView, showInstallmentChecked.Checked);
            cmdEnviar.Click += (sender, e) => _optionMenu.Show(cmdEnviar, 0, cmdEnviar.Height);
        }

        private void CriaMenuImpressaoLcm()
        {
            // On the entries' tab every action passes true for exibirParcela.
            MenuDoBotao(cmdPrintLc, ("Boletos", () => Imprimir(lanView, true, false, PreencherLancamentosEManterSelecionados)),
                ("Carnê", () => Imprimir(lanView, true, true, PreencherLancamentosEManterSelecionados)));
            cmdCreateLc.Click += (sender, e) => GerarBoletos(lanView, true, createGroupedBoeCheckBoxLc.Checked, groupByDueDateCheckBoxLc.Checked, checkBoxVisualizarBoletosLc.Checked, PreencherLancamentosEManterSelecionados);
            cmdViewLc.Click += (sender, e) => Visualizar(lanView, true);
            cmdEnviarLc.Click += (sender, e) => _optionMenuLcm.Show(cmdEnviarLc, 0, cmdEnviarLc.Height);
        }

        private void CriaMenuExportacao() =>
            MenuDoBotao(cmdExport, ("Boletos em PDF", () => Exportar(docView, showInstallmentChecked.Checked, false)),
                ("Boletos em lote", () => Exportar(docView, showInstallmentChecked.Checked, true)));

        private void CriaMenuExportacaoLcm() =>
            MenuDoBotao(cmdExportLc, ("Boletos em PDF", () => Exportar(lanView, true, false)),
                ("Boletos em lote", () => Exportar(lanView, true, true)));

        private void CriarMenuRegistrar() =>
            MenuDoBotao(cmdRegistrar, ("Registrar online", () => RegistrarOuConsultar(docView, true, PreencherDocumentosEManterSelecionados)),
                ("Consultar online", () => RegistrarOuConsultar(docView, false, PreencherDocumentosEManterSelecionados)));

        private void CriarMenuRegistrarLc() =>
            MenuDoBotao(cmdRegistrarLc, ("Registrar online", () => RegistrarOuConsultar(lanView, true, PreencherLancamentosEManterSelecionados)),
                ("Consultar online", () => RegistrarOuConsultar(lanView, false, PreencherLancamentosEManterSelecionados)));

        /// <summary>
        /// Every action goes through this check: a company must be selected and, through
        /// VerificaSeAhDocumentosSelecionados, the ticked rows are checked.
        /// </summary>
        private List<DocumentoOuParcela> DocumentosParaProcessar(GridView view, bool exibirParcela)
        {
            if (_empresaLocalSelecionada == null) throw new Exception("Selecione a empresa");
            var documentos = ObterDocumentoOuLancamentoContabilSelecionados(view, exibirParcela);
            VerificaSeAhDocumentosSelecionados(documentos);
            return documentos;
        }

        /// <summary>
        /// Slips for the selected installments, one each or grouped (by due date when asked);
        /// those that could not be made are listed, and the new ones may be shown at once.
        /// </summary>
        private void GerarBoletos(GridView view, bool exibirParcela, bool agrupado, bool agrupadoPorVencimento, bool visualizar, Action recarregar) => Executar(() =>
        {
            _permissao.TemPermisssao(Seguranca.CentroImpressaoGerarBoleto, TipoDePermissaoEnum.Completa);
            var documentos = DocumentosParaProcessar(view, exibirParcela);
            // Grouped slips get the progress callback directly. Single slips get the document
            // count as the total.
            var gerados = ComBarraDeProgresso(progresso => agrupado
                ? _servicoDeBoletoDeCobranca.GerarBoletoAgrupado(documentos, _empresaLocalSelecionada, agrupado: true, agrupadoPorData: agrupadoPorVencimento, barraProgresso: progresso)
                : _servicoDeBoletoDeCobranca.GerarBoleto(documentos, _empresaLocalSelecionada, barraProgresso: (p, m) => progresso(p, documentos.Count, m)));

            // Item2 lists the failures, each shown as document/installment, partner and message.
            // Item1 holds the slips created.
            if (gerados.Item2.Any())
                MessageBox(string.Join(Environment.NewLine, gerados.Item2.Select(x => $"{x.DocumentoId}/{x.Parcela} {x.ParceiroNome}: {x.MensagemErro}")), MessageBoxButtons.OK, MessageBoxIcon.Warning);
            // The reload runs even when some slips failed, so the ones created show.
            recarregar();
            // Viewing runs only when asked and at least one slip was created; it reads the ticked
            // rows again.
            if (visualizar && gerados.Item1.Any()) Visualizar(view, exibirParcela);
        });

        private void Imprimir(GridView view, bool exibirParcela, bool carne, Action recarregar) => Executar(() =>
        {
            _permissao.TemPermisssao(Seguranca.CentroImpressao, TipoDePermissaoEnum.Completa);
            var documentos = DocumentosParaProcessar(view, exibirParcela);
            _servicoDeBoletoDeCobranca.ImprimirBoletos(_empresaLocalSelecionada, documentos, ObterParametroCobranca(), null, carne);
            recarregar();
        });

        /// <summary>
        /// The slips go as PDF files into a temporary folder, which is then opened.
        /// </summary>
        private void Visualizar(GridView view, bool exibirParcela) => Executar(() =>
        {
            // Viewing needs only read permission, unlike the other actions.
            _permissao.TemPermisssao(Seguranca.CentroImpressaoVisualizar, TipoDePermissaoEnum.SomenteLeitura);
            var documentos = DocumentosParaProcessar(view, exibirParcela);
            // A new folder named Boletos plus the current time in yyyyMMddHHmmss, so runs in
            // different seconds never share files.
            var pasta = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Boletos" + DateTime.Now.ToString("yyyyMMddHHmmss"));
            System.IO.Directory.CreateDirectory(pasta);
            // The export writes into this folder because the property is set just before the call.
            _servicoDeBoletoDeCobranca.DiretorioOuNomeDoArquivoParaExportacao = pasta;
            _servicoDeBoletoDeCobranca.ExportarBoletos(documentos, exibirParcela);
            // Opens the folder through the shell.
            System.Diagnostics.Process.Start(pasta);
        });

        private void Exportar(GridView view, bool exibirParcela, bool emLote) => Executar(() =>
        {
            _permissao.TemPermisssao(Seguranca.CentroImpressaoExportar, TipoDePermissaoEnum.Completa);
            var documentos = DocumentosParaProcessar(view, exibirParcela);
            // Reset to null so this export does not reuse a folder left by Visualizar.
            _servicoDeBoletoDeCobranca.DiretorioOuNomeDoArquivoParaExportacao = null;
            if (emLote)
            {
                var parametro = ObterParametroCobranca();
                // The batch takes the DANFE option and both copy counts from the parameters, and
                // returns the file path that is then shown.
                var arquivo = _servicoDeBoletoDeCobranca.ExportarBoletosLote(documentos, parametro.ImprimirDanfeJuntoComBoleto, parametro.NumeroCopiaBoleto, parametro.NumeroCopiaDanfe);
                ShowSucessfullMessage($"Boletos exportados em {arquivo}");
                return;
            }

            _servicoDeBoletoDeCobranca.ExportarBoletos(documentos, exibirParcela);
            ShowSucessfullMessage("Boletos exportados com sucesso.");
        });

        /// <summary>
        /// Registers the slips with their banks' online services, or asks the banks for their
        /// state; the slips that failed are listed.
        /// </summary>
        private void RegistrarOuConsultar(GridView view, bool registrar, Action recarregar) => Executar(() =>
        {
            _permissao.TemPermisssao(Seguranca.CentroImpressaoRegistrar, TipoDePermissaoEnum.Completa);
            // Installments apply only on the documents' tab with the checkbox ticked; for the
            // entries' tab this passes false.
            var documentos = DocumentosParaProcessar(view, view == docView && showInstallmentChecked.Checked);
            var excecoes = ComBarraDeProgresso(progresso => registrar
                ? _servicoDeBoletoDeCobranca.RegistrarCobrancaOnline(documentos, progresso)
                : _servicoDeBoletoDeCobranca.ConsultarCobrancaOnline(_servicoDeRetornoDeCobranca, documentos, progresso));
            // Any failure shows the list with a title for the step taken, and the reload is
            // skipped.
            if (excecoes.Any())
            {
                new FormBoletoExcecao(excecoes, registrar ? "Erros no registro online" : "Erros na consulta online").ShowDialog(this);
                return;
            }

            recarregar();
            ShowSucessfullMessage("Operação realizada com sucesso.");
        });
    }
}
