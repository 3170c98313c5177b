/*
 * Holds the slips maintenance screen's constructor and query side. The constructor stores the
 * services, reads the configuration, the parameters and the status, situation and charge-type
 * lists once, and then fills the user's branches before preparing the screen. The partner,
 * contract and project pick lists each choose the database to search before they open, and they
 * write both the code and the name after a choice. FiltrarBoletos turns the filter fields into a
 * FiltroBoletoCobranca and rebinds the grid, whose selected rows the send menu acts on. Sending
 * runs on a BackgroundWorker behind a modal progress bar, then either lists the failures or
 * refreshes the grid.
 */
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo.Projetos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.UI.CobrancaEletronica.ContratosBancarios;
using MeldeVel.UI.Comum.BarrasDeProgesso;
using MeldeVel.UI.Comum.ListaDeSelecao.Extencoes;
using MeldeVel.UI.Sbo;
using Nampula.UI;
using Nampula.UI.Helpers.Extentions;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace MeldeVel.UI.CobrancaEletronica.BoletosBancarios
{
    /// <summary>
    /// The screen's own state: the filters, the search through the slip service, the selection
    /// and the online-charge and send menus whose handlers stand in FormManutencaoBoleto.cs.
    /// </summary>
    public partial class FormManutencaoBoleto
    {
        private readonly IPermissao _permissao;
        private readonly IServicoDeBoletoDeCobranca _servicoDeBoletoDeCobranca;
        private readonly IServicoDeRetornoDeCobranca _servicoDeRetornoDeCobranca;
        private readonly IEmpresaLocalLogada _empresaLocalLogada;
        private readonly IServicoDeContratoBancario _servicoDeContratoBancario;
        private readonly ITodasListaDeSelecao<ContratoBancario> _listaDeSelecaoParaContratoBancario;
        private readonly ITodasListaDeSelecao<Parceiro> _todasListaDeSelecaoParceiro;
        private readonly ITodasListaDeSelecao<SboProjeto> _todasListaDeSelecaoSboProjeto;
        private readonly ITodasFilialUsuario _todasFilialUsuario;
        private readonly IUsuarioConectado _usuarioConectado;
        private readonly IServicoDeEmpresaLocal _servicoDeEmpresaLocal;
        private readonly IServicoDeTemplateEmail _servicoDeTemplateEmail;
        /// <summary>
        /// Read once in the constructor and never reloaded, so configuration changes show only on a
        /// new screen. It may be null, which AntesDeSelecionarContrato checks for.
        /// </summary>
        private readonly ConfiguracaoGeral _configuracaoGeral;
        /// <summary>
        /// Fixed at construction from the general parameters and the company details.
        /// </summary>
        private readonly bool _exibirSomenteTituloFilialUsuario;
        /// <summary>
        /// The status list fills cboStatus in FormatarComboStatus, and its entries keep the order
        /// the enumerator service returns.
        /// </summary>
        private readonly List<BaseParaEnumerador<StatusDeBoletoEnum>> _statusDeBoleto;
        private readonly List<BoletoDeCobrancaSituacao> _situacoesBoleto;
        private readonly List<BaseParaEnumerador<TipoCobrancaEnum>> _tiposDeCobranca;
        private List<FilialUsuario> _filiaisUsuario;
        /// <summary>
        /// FormatarComboStatus and FiltrarBoletos both enumerate this list without a null check, so
        /// it must be set before either of them runs.
        /// </summary>
        private List<EmpresaLocal> _empresasLocalUsuario;
        /// <summary>
        /// cmdEnviar_Click shows this menu directly, so it must be built before the Enviar button
        /// can be pressed.
        /// </summary>
        private ContextMenuStrip _optionMenu;
        /// <summary>
        /// Built by CreateChangeMenu and shown under the Cobrança Online button.
        /// </summary>
        private ContextMenuStrip _menuDeAlteracao;

        public FormManutencaoBoleto(IPermissao permissao,
            IServicoDeBoletoDeCobranca servicoDeBoletoDeCobranca,
            IServicoDeRetornoDeCobranca servicoDeRetornoDeCobranca,
            IServicoDeConfiguracoesGerais servicoDeConfiguracoesGerais,
            IEmpresaLocalLogada empresaLocalLogada,
            IServicoDeContratoBancario servicoDeContratoBancario,
            ITodasListaDeSelecao<ContratoBancario> listaDeSelecaoParaContratoBancario,
            ITodasListaDeSelecao<Parceiro> todasListaDeSelecaoParceiro,
            ITodasListaDeSelecao<SboProjeto> todasListaDeSelecaoSboProjeto,
            ITodasFilialUsuario todasFilialUsuario,
            IUsuarioConectado usuarioConectado,
            IServicoDeEmpresaLocal servicoDeEmpresaLocal,
            ITodosOsParametrosGerais todosOsParametrosGerais,
            IDetalhesDaEmpresa detalhesDaEmpresa,
            ITodosOsEnumeradores todosOsEnumeradores,
            ITodasAsBoletoDeCobrancaSituacao todasAsBoletoDeCobrancaSituacao,
            IServicoDeTemplateEmail servicoDeTemplateEmail)
        {
            // InitializeComponent runs first so that every control exists before the helpers
            // called below touch it.
            InitializeComponent();
            _permissao = permissao;
            _servicoDeBoletoDeCobranca = servicoDeBoletoDeCobranca;
            _servicoDeRetornoDeCobranca = servicoDeRetornoDeCobranca;
            _empresaLocalLogada = empresaLocalLogada;
            _servicoDeContratoBancario = servicoDeContratoBancario;
            _listaDeSelecaoParaContratoBancario = listaDeSelecaoParaContratoBancario;
            _todasListaDeSelecaoParceiro = todasListaDeSelecaoParceiro;
            _todasListaDeSelecaoSboProjeto = todasListaDeSelecaoSboProjeto;
            _todasFilialUsuario = todasFilialUsuario;
            _usuarioConectado = usuarioConectado;
            _servicoDeEmpresaLocal = servicoDeEmpresaLocal;
            _servicoDeTemplateEmail = servicoDeTemplateEmail;
            _configuracaoGeral = servicoDeConfiguracoesGerais.Obter();

            // Filtering titles by the user's branch needs both the general parameter and multiple
            // branches enabled for the company, as on the receivables screen.
            var parametroGeral = todosOsParametrosGerais.Obter();
            var detalheDaEmpresa = detalhesDaEmpresa.Obter();
            // Because && short-circuits, a null parameter or a null company detail yields false
            // instead of throwing.
            _exibirSomenteTituloFilialUsuario = parametroGeral is not null && parametroGeral.ExibirSomenteTituloFilialUsuario
                && detalheDaEmpresa is not null && detalheDaEmpresa.MultiplasFiliaisAtivada;

            // These lists are loaded before PreencherFilialUsuario and PrepararTela run, so
            // whatever those set up can already use them.
            _statusDeBoleto = todosOsEnumeradores.ObterTodos<StatusDeBoletoEnum>();
            _situacoesBoleto = todasAsBoletoDeCobrancaSituacao.ObterTodos();
            _tiposDeCobranca = todosOsEnumeradores.ObterTodos<TipoCobrancaEnum>();

            // This runs before PrepararTela, so the user's branch and company data are in place
            // when the screen is prepared.
            PreencherFilialUsuario();
            PrepararTela();
        }

        private void CriarListaDeSelecaoParaParceiroDeNegocio()
        {
            // The code field and the name field open the same partner list, one searching by
            // Codigo and the other by RazaoSocial, and they share both handlers.
            txtParceiro.CriarListaDeSelecaoPara<Parceiro>(this, _todasListaDeSelecaoParceiro, new ListaDeSelecaoParametroParceiro("Codigo"), AntesDeSelecionarParceiro, AposSelecionarParceiro);
            txtParceiroNome.CriarListaDeSelecaoPara<Parceiro>(this, _todasListaDeSelecaoParceiro, new ListaDeSelecaoParametroParceiro("RazaoSocial"), AntesDeSelecionarParceiro, AposSelecionarParceiro);
        }

        private void AntesDeSelecionarParceiro(object sender, ListaDeSelecaoEventArg<Parceiro> parceiroArg)
        {
            // Partners are always searched in the logged company's database, whatever the general
            // configuration says.
            parceiroArg.BancoDeDados = _empresaLocalLogada.BancoDeDados;
        }

        private void AposSelecionarParceiro(object sender, ListaDeSelecaoEventArg<Parceiro> parceiroArg)
        {
            // An empty or cancelled choice leaves both fields as they were.
            if (parceiroArg.ObjetoSelecionado == null)
                return;

            // Both fields are written so that the code and the name stay matched, whichever of the
            // two opened the list.
            txtParceiro.EditValue = parceiroArg.ObjetoSelecionado.Codigo;
            txtParceiroNome.EditValue = parceiroArg.ObjetoSelecionado.RazaoSocial;
        }

        private void CriarListaDeSelecaoParaContratoBancario()
        {
            txtContrato.CriarListaDeSelecaoPara<ContratoBancario>(this, _listaDeSelecaoParaContratoBancario, new ListaDeSelecaoParametroContratoBancario("Codigo"), AntesDeSelecionarContrato, AposSelecionarContrato);
            txtContratoNome.CriarListaDeSelecaoPara<ContratoBancario>(this, _listaDeSelecaoParaContratoBancario, new ListaDeSelecaoParametroContratoBancario("Descricao"), AntesDeSelecionarContrato, AposSelecionarContrato);
        }

        private void AntesDeSelecionarContrato(object sender, ListaDeSelecaoEventArg<ContratoBancario> contratoArg)
        {
            // The database is reset on every search so an earlier value never carries over. It is
            // narrowed to the logged base only when the configuration asks for it.
            contratoArg.BancoDeDados = null;
            if (_configuracaoGeral != null && _configuracaoGeral.ListarTituloEContratosSomenteDaBaseLogada)
                contratoArg.BancoDeDados = _empresaLocalLogada?.BancoDeDados;
        }

        private void AposSelecionarContrato(object sender, ListaDeSelecaoEventArg<ContratoBancario> contratoArg)
        {
            if (contratoArg.ObjetoSelecionado == null)
                return;

            // The numeric Codigo is stored as text in the field, and FiltrarBoletos converts it
            // back to int for ContratoId.
            txtContrato.EditValue = contratoArg.ObjetoSelecionado.Codigo.ToString();
            txtContratoNome.EditValue = contratoArg.ObjetoSelecionado.Descricao;
        }

        private void CriarListaDeSelecaoParaProjeto()
        {
            txtProjeto.CriarListaDeSelecaoPara<SboProjeto>(this, _todasListaDeSelecaoSboProjeto, new ListaDeSelecaoParametroSboProjeto("PrjCode"), AntesDeSelecionarProjeto, AposSelecionarProjeto);
            txtProjetoNome.CriarListaDeSelecaoPara<SboProjeto>(this, _todasListaDeSelecaoSboProjeto, new ListaDeSelecaoParametroSboProjeto("PrjName"), AntesDeSelecionarProjeto, AposSelecionarProjeto);
        }

        private void AntesDeSelecionarProjeto(object sender, ListaDeSelecaoEventArg<SboProjeto> projetoArg)
        {
            // Projects, like partners, are always read from the logged company's database.
            projetoArg.BancoDeDados = _empresaLocalLogada.BancoDeDados;
        }

        private void AposSelecionarProjeto(object sender, ListaDeSelecaoEventArg<SboProjeto> projetoArg)
        {
            if (projetoArg.ObjetoSelecionado == null)
                return;

            txtProjeto.EditValue = projetoArg.ObjetoSelecionado.PrjCode;
            txtProjetoNome.EditValue = projetoArg.ObjetoSelecionado.PrjName;
        }

        /// <summary>
        /// The status combo and the company combo: NaoInformado and "Todas" (code 0) leave that
        /// filter open.
        /// </summary>
        private void FormatarComboStatus()
        {
            // Both combos are cleared first so that calling this method again does not duplicate
            // entries.
            cboStatus.ValidValues.Clear();
            cboStatus.ValidValues.Add(StatusDeBoletoEnum.NaoInformado.To<int>(), "Não Informado");
            // NaoInformado is skipped here because it was already added first with its own label,
            // so it appears exactly once, at the top.
            _statusDeBoleto.Where(e => e.ID != StatusDeBoletoEnum.NaoInformado)
                .ToList()
                .ForEach(e => cboStatus.ValidValues.Add(e.ID.To<int>(), e.Description));
            cboStatus.Select(StatusDeBoletoEnum.NaoInformado.To<int>(), BoSearchKey.psk_ByValue);

            cboEmpresa.ValidValues.Clear();
            _empresasLocalUsuario.ForEach(e => cboEmpresa.ValidValues.Add(e.Codigo, e.NomeDaEmpresa));
            // Selecting value 0 starts the screen on "Todas", which FiltrarBoletos expands to all
            // of the user's companies.
            cboEmpresa.Select(0, BoSearchKey.psk_ByValue);
        }

        private void FormatarGridBoletos()
        {
            // Multiple selection is what lets ObterBoletosSelecionados hand several slips to the
            // send operation at once.
            ViewBoletos.OptionsSelection.MultiSelect = true;
            // With auto width off, columns keep their own widths, and FiltrarBoletos calls
            // BestFitColumns after each load to size them.
            ViewBoletos.OptionsView.ColumnAutoWidth = false;
            ViewBoletos.OptionsView.ShowGroupPanel = false;
            ViewBoletos.OptionsBehavior.Editable = false;
        }

        /// <summary>
        /// The online-charge menu: registration, queries, the JSON of one charge and one item per
        /// change operation, whose Tag AlteracaoDeCobrancaApi_CLick reads.
        /// </summary>
        private void CreateChangeMenu()
        {
            _menuDeAlteracao = new ContextMenuStrip();
            _menuDeAlteracao.Items.Add("Registrar").Click += menuRegistrarApi_click;
            _menuDeAlteracao.Items.Add("Consultar").Click += menuConsultarApi_click;
            _menuDeAlteracao.Items.Add("Consultar em Lote").Click += menuConsultarEmLoteApi_Click;
            _menuDeAlteracao.Items.Add("Consultar com Retorno Simulado").Click += menuConsultarComRetornoSimuladoApi_click;
            // Each fixed item is wired to its own handler; only the change operations below share
            // a handler.
            _menuDeAlteracao.Items.Add("Visualizar JSON").Click += menuVisualizarJsonApi_click;

            // Each item's text comes from the enum's description. A new change type needs only a
            // new array entry here, because the shared handler reads the type from Tag.
            foreach (var tipo in new[] { EnumTipoAlteracaoCobrancaOnline.AlteracaoVencimento, EnumTipoAlteracaoCobrancaOnline.PedidoDeBaixa })
            {
                var menu = _menuDeAlteracao.Items.Add(tipo.GetDescription());
                menu.Tag = tipo;
                menu.Click += AlteracaoDeCobrancaApi_CLick;
            }
        }

        private void cmdListar_Click(object sender, EventArgs e)
        {
            try
            {
                // The finally block restores the cursor even when the search throws, and the catch
                // shows the error instead of letting it escape.
                Cursor = Cursors.WaitCursor;
                FiltrarBoletos();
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

        private void cmdCobrancaOnline_Click(object sender, EventArgs e)
        {
            // The offset (0, Height) opens the menu directly beneath the button, aligned to its
            // left edge.
            _menuDeAlteracao.Show(cmdCobrancaOnline, 0, cmdCobrancaOnline.Height);
        }

        private void cmdEnviar_Click(object sender, EventArgs e)
        {
            _optionMenu.Show(cmdEnviar, 0, cmdEnviar.Height);
        }

        /// <summary>
        /// Reads the slips that match the filters. With "Todas" chosen the search covers every
        /// company the user may see.
        /// </summary>
        private void FiltrarBoletos()
        {
            // A null contract field gives ContratoId 0. The "as DateTime?" casts give null when a
            // date editor holds no date.
            var filtro = new FiltroBoletoCobranca
            {
                ParceiroCodigo = txtParceiro.EditValue?.ToString(),
                ContratoId = txtContrato.EditValue?.ToString().To<int>() ?? 0,
                Projeto = txtProjeto.EditValue?.ToString(),
                VencimentoInicio = txtVencimentoDe.EditValue as DateTime?,
                VencimentoFinal = txtVencimentoAte.EditValue as DateTime?
            };

            // The selected company narrows the search to itself; for example, picking company 3
            // gives EmpresaIds {3}. Code 0 takes every code the user has except 0, so the list [0
            // Todas, 3, 7] becomes {3, 7}.
            var empresaId = cboEmpresa.Selected?.Value.To<int>() ?? 0;
            filtro.EmpresaIds = empresaId != 0
                ? new List<int> { empresaId }
                : _empresasLocalUsuario.Where(x => x.Codigo != 0).Select(x => x.Codigo).ToList();

            // A status equal to NaoInformado's code adds nothing, leaving every status allowed;
            // any other value becomes the only status searched.
            var status = cboStatus.Selected?.Value.To<int>() ?? 0;
            if (status != StatusDeBoletoEnum.NaoInformado.To<int>())
                filtro.StatusIds.Add(status);

            // A situation value equal to the NaoInformado status code adds no situation filter;
            // any other value is searched alone.
            var situacao = cboSituacao.Selected?.Value.To<int>() ?? 0;
            if (situacao != StatusDeBoletoEnum.NaoInformado.To<int>())
                filtro.SituacaoIds.Add(situacao);

            // NaoDefinido leaves every charge type allowed.
            var tipoCobranca = cboTipoCobranca.Selected?.Value.To<int>() ?? 0;
            if (tipoCobranca != TipoCobrancaEnum.NaoDefinido.To<int>())
                filtro.TiposCobranca.Add(tipoCobranca);

            // A blank or whitespace-only number is ignored; otherwise the text is added exactly as
            // typed, without trimming.
            if (!string.IsNullOrWhiteSpace(txtNossoNumero.EditValue?.ToString()))
                filtro.NossosNumeros.Add(txtNossoNumero.EditValue.ToString());

            // Clearing the source first forces the grid to bind afresh, even when the service
            // returns the same list instance.
            grdBoletos.DataSource = null;
            grdBoletos.DataSource = _servicoDeBoletoDeCobranca.ObterPor(filtro);
            grdBoletos.RefreshDataSource();
            ViewBoletos.BestFitColumns();
        }

        private List<BoletoDeCobranca> ObterBoletosSelecionados()
        {
            return ViewBoletos.GetRowsSelected<BoletoDeCobranca>();
        }

        /// <summary>
        /// Sends the selected slips: tag 0 by e-mail and -1 by WhatsApp with no template, any other
        /// tag with that template, by the way the template sends.
        /// </summary>
        private void EnvioMenu_Click(object sender, EventArgs e)
        {
            try
            {
                // The permission check comes before anything else is read, and the catch below
                // shows whatever it raises.
                _permissao.TemPermisssao(Seguranca.TituloRegistrar, TipoDePermissaoEnum.Completa, true);

                var boletos = ObterBoletosSelecionados();
                if (boletos == null || boletos.Count == 0)
                    throw new Exception("Não há Boletos selecionados.");

                // The menu item's Tag selects the channel and the template. For example, tag 5
                // loads template 5 and sends by WhatsApp only if that template's type is
                // WhatAssap, otherwise by e-mail. Tag 0 sends by e-mail with no template, and tag
                // -1 sends by WhatsApp with no template.
                var codigo = (int)((ToolStripItem)sender).Tag;
                var template = codigo > 0 ? _servicoDeTemplateEmail.ObterPor(codigo) : null;
                var porWhatsApp = codigo == -1 || template?.TipoDeEnvioEnum == TemplateTipoEnvioEnum.WhatAssap;

                // Progress reporting must be on because the progress callback reports each step
                // through StepProgress. Cancellation support is offered to the progress form that
                // receives the worker.
                var worker = new BackgroundWorker { WorkerReportsProgress = true, WorkerSupportsCancellation = true };
                var formularioProgresso = new FormBarraDeProgresso(worker, boletos.Count);
                // These two variables are written on the worker thread and read only after the
                // modal progress form returns.
                Exception excessao = null;
                var boletosComExcessao = new List<BoletoExcecao>();

                worker.DoWork += (workSender, workEvent) =>
                {
                    try
                    {
                        // Each step reports its position against the total number of slips, with a
                        // message for the progress bar.
                        Action<int, string> progresso = (posicao, mensagem) => worker.StepProgress(posicao, boletos.Count, mensagem);
                        boletosComExcessao = porWhatsApp
                            ? _servicoDeBoletoDeCobranca.EnviarBoletoPorWhatsApp(boletos, progressoArgs: progresso, templateEmail: template)
                            : _servicoDeBoletoDeCobranca.EnviarBoletoPorEmail(boletos, progressoArgs: progresso, templateEmail: template);
                    }
                    catch (Exception ex)
                    {
                        // The exception is kept instead of being left for the worker to handle, so
                        // it can be thrown again on the UI thread once the dialog closes.
                        excessao = ex;
                    }
                };

                worker.RunWorkerAsync();
                // ShowDialog blocks until the progress form closes, and the lines after it read
                // the values the worker set.
                formularioProgresso.ShowDialog(this);

                if (excessao != null)
                    throw excessao;

                // When any slip fails, its error list is shown and the method returns without
                // refreshing the grid or showing the success message.
                if (boletosComExcessao.Any())
                {
                    new FormBoletoExcecao(boletosComExcessao, porWhatsApp ? "Erros ocorridos no envio dos títulos por WhatsApp" : null).ShowDialog();
                    return;
                }

                // The grid is reloaded so it shows the statuses the send left on the slips.
                FiltrarBoletos();
                ShowSucessfullMessage("Operação realizada com sucesso.");
            }
            catch (Exception ex)
            {
                ShowMessageError(ex);
            }
        }
    }
}
