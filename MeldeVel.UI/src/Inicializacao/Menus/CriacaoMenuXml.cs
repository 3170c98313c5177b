/*
 * Builds the add-on's menu tree in SAP Business One and routes clicks on its entries to forms.
 * CriarMenus asks ObterMenusXml for batch XML, which ObterListaMenus assembles as a tree of
 * AppMenu objects and ConverterEmXml renders recursively. While rendering, each string entry's
 * UniqueID is stored in _formularioMenu with its action, and ObterListaMenus keeps the
 * Configurações popup in _menuConfiguracao. Only after the XML is loaded does CriarMenus look up
 * that popup and attach ApplicationOnMenuEvent, which looks up the clicked UID in the same
 * dictionary.
 */
using System.Data.Common;
using System.Text;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.UI.AdministracoesDeCredito.Configuracoes;
using MeldeVel.UI.AdministracoesDeCredito.HistoricosDeAdminCredito;
using MeldeVel.UI.AdministracoesDeCredito.RemessasDeAdminCredito;
using MeldeVel.UI.AdministracoesDeCredito.RetornosDeAdminCredito;
using MeldeVel.UI.AdministracoesDeCredito.Scores;
using MeldeVel.UI.AnalisesFinanceiras.Parametros;
using MeldeVel.UI.AnalisesFinanceiras.VisaosFluxo;
using MeldeVel.UI.CobrancaEletronica.AdministracoesDeAprovacao;
using MeldeVel.UI.CobrancaEletronica.BaixarDeContasAReceber;
using MeldeVel.UI.CobrancaEletronica.BoletosBancarios;
using MeldeVel.UI.CobrancaEletronica.Configuracoes;
using MeldeVel.UI.CobrancaEletronica.ContratosBancarios;
using MeldeVel.UI.CobrancaEletronica.CustodiaDeCheques;
using MeldeVel.UI.CobrancaEletronica.CustodiaDeCheques.Remessas;
using MeldeVel.UI.CobrancaEletronica.CustodiaDeCheques.Retornos;
using MeldeVel.UI.CobrancaEletronica.DocumentosImpressao;
using MeldeVel.UI.CobrancaEletronica.DocumentosSap;
using MeldeVel.UI.CobrancaEletronica.EmpresasLocal;
using MeldeVel.UI.CobrancaEletronica.Emails;
using MeldeVel.UI.CobrancaEletronica.EncargosRecebidos;
using MeldeVel.UI.CobrancaEletronica.ImportacoesBoletosOutrosSoftware;
using MeldeVel.UI.CobrancaEletronica.InstrucoesDeProtesto;
using MeldeVel.UI.CobrancaEletronica.ProcessosDeMigracao;
using MeldeVel.UI.CobrancaEletronica.RemessasCobranca;
using MeldeVel.UI.CobrancaEletronica.Renegociacoes;
using MeldeVel.UI.CobrancaEletronica.RetornosBancario.RetornosDeCobranca;
using MeldeVel.UI.CobrancaEletronica.RetornosBancario.RetornosDeDebitoCc;
using MeldeVel.UI.ConciliacaoBancaria.Configuracoes;
using MeldeVel.UI.ConciliacaoBancaria.Processamentos;
using MeldeVel.UI.ConciliacaoDeCartao.AnaliseComissaoTarifas;
using MeldeVel.UI.ConciliacaoDeCartao.ConciliacaoPagamento;
using MeldeVel.UI.ConciliacaoDeCartao.ConciliacaoVenda;
using MeldeVel.UI.ConciliacaoDeCartao.Contratos;
using MeldeVel.UI.ConciliacaoDeCartao.Equipamentos;
using MeldeVel.UI.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato;
using MeldeVel.UI.Infra;
using MeldeVel.UI.Inicializacao.Menus.Linkes.Invent;
using MeldeVel.UI.IntegracaosVanOnline;
using MeldeVel.UI.IntegracaosVanOnline.Configurações;
using MeldeVel.UI.LogsServicos;
using MeldeVel.UI.ParametrosGerais;
using MeldeVel.UI.ParametrosGerais.Certificados;
using MeldeVel.UI.Pagamentos;
using MeldeVel.UI.Pagamentos.Administracoes;
using MeldeVel.UI.Pagamentos.AdministracoesAprovacao;
using MeldeVel.UI.Pagamentos.Bancos;
using MeldeVel.UI.Pagamentos.OrdensDePagamento;
using MeldeVel.UI.Properties;
using MeldeVel.UI.Utilitarios;
using Nampula.UI;
using Nampula.UI.Helpers;

namespace MeldeVel.UI.Inicializacao.Menus
{
    public class CriacaoMenuXml : ICriacaoMenuXml, ICriadorDeMenus
    {
        /// <summary>
        /// UniqueID of the add-on's top-level popup. It is public and static, so it can be read
        /// without an instance.
        /// </summary>
        public static string MenuAddOn = "BPMm01";

        private readonly IMsgException _msgException;
        private readonly IServicoDeParametrosGerais _servicoDeParametrosGerais;
        private readonly SAPbouiCOM.Application _sboApp;

        /// <summary>
        /// Used as the text of the top-level popup.
        /// </summary>
        private const string AppName = "TortaRia";
        private const string NameSpace = "BP";

        /// <summary>
        /// Maps a string menu's UniqueID to the action run when it is clicked. It is filled only by
        /// ConverterEmXml and read by ApplicationOnMenuEvent. Entries are added with Add, so a
        /// UniqueID rendered twice throws.
        /// </summary>
        private readonly Dictionary<string, Action> _formularioMenu =
            new Dictionary<string, Action>();

        /// <summary>
        /// Stays null until ObterListaMenus has run inside CriarMenus.
        /// </summary>
        private AppMenu _menuConfiguracao;

        public CriacaoMenuXml(IMsgException msgException)
        {
            _msgException = msgException;
            _sboApp = ApplicationSAP.GetInstance().SAPApp;
            _servicoDeParametrosGerais = InjecaoDependenciaInfraUi.Resolve<IServicoDeParametrosGerais>(this);
        }

        /// <summary>
        /// Steps must run in this order: building the XML fills _menuConfiguracao and
        /// _formularioMenu, and loading it creates the menus that the lookup below needs. Any
        /// exception is shown on the status bar and is not rethrown. If it happens before the last
        /// step, the handler is never attached and clicks on the add-on's entries do nothing.
        /// </summary>
        public void CriarMenus()
        {
            try
            {
                var xml = ObterMenusXml();
                _sboApp.LoadBatchActions(ref xml);
                // Finds the Configurações popup that the batch just created, using the id saved
                // while building the tree.
                var menuConfiguracao = Application.GetInstance().GetMenu(_menuConfiguracao.UniqueID);

                LicenseControlLib.LicenseService.Instance.CreateMenu(menuConfiguracao);
                
                ApplicationSAP.GetInstance().MenuEvent +=
                    ApplicationOnMenuEvent;
            }
            catch (Exception ex)
            {
                ApplicationSAP.GetInstance().SAPApp
                    .SetStatusBarMessage(ex.Message, SAPbouiCOM.BoMessageTime.bmt_Medium);
            }
        }

        /// <summary>
        /// The explicit interface member only forwards to CriarMenus, so both interfaces share one
        /// build path.
        /// </summary>
        void ICriadorDeMenus.CreateMenus() => CriarMenus();

        /// <summary>
        /// Registers three form watchers with FormSystemManager. A failure is shown on the status
        /// bar instead of being thrown to the caller.
        /// </summary>
        public void AddFormSystemHandler()
        {
            try
            {
                var fs = FormSystemManager.Instance();
                fs.AddFormWath(new InvoiceDocumentForm());
                fs.AddFormWath(new InvoiceReserveForm());
                fs.AddFormWath(new DownPaymentsForm());

            }
            catch (Exception ex)
            {
                ApplicationSAP.GetInstance().SAPApp
                    .SetStatusBarMessage(ex.Message, SAPbouiCOM.BoMessageTime.bmt_Medium);
            }
        }

        /// <summary>
        /// Acts only in the before-action phase, so each click runs its action once. UIDs that are
        /// not in the map, such as popups and SAP's own menus, are ignored. Errors are shown
        /// through _msgException, and one level of InnerException is unwrapped when present.
        /// </summary>
        private void ApplicationOnMenuEvent(object sender, ApplicationEventArgs eEvent)
        {
            try
            {
                if (!eEvent.MenuEvent.BeforeAction)
                    return;
                if (_formularioMenu.TryGetValue(eEvent.MenuEvent.MenuUID, out var value))
                {
                    value.Invoke();
                }
            }
            catch (Exception ex)
            {
                _msgException.Show(ex.InnerException ?? ex);
            }
        }

        /// <summary>
        /// Gets the form from the dependency container, passing this instance as context, and shows
        /// it. A failure is reported in a message box. The closed generic method group serves as
        /// the Action stored for each entry.
        /// </summary>
        private void ShowForm<T>() where T : Form
        {
            try
            {
                var form = InjecaoDependenciaInfraUi.Resolve<T>(this);
                form.Show();
            }
            catch (Exception ex)
            {
                _sboApp.MessageBox(ex.Message);
            }
        }

        /// <summary>
        /// Returns only two root entries: the printing entry and the add-on popup. Every other
        /// entry is nested inside menuAddOn.SubMenus by the builder methods below. Each root is
        /// attached under an existing SAP menu through SetFatherUid.
        /// </summary>
        private Dictionary<AppMenu, Action> ObterListaMenus()
        {
            Dictionary<AppMenu, Action> menus = new Dictionary<AppMenu, Action>();

            var menuImpressao = new AppMenu
            {
                UniqueID = "BPCED02",
                Type = BoMenuType.mt_STRING,
                StrName = "Centro de Impressão de Documentos",
                Enabled = true
            };
            // AppMenu keeps default reference equality, so setting its parent after it is used as
            // a key does not affect the lookup.
            menus.Add(menuImpressao, ShowForm<FormImpressaoDeDocumento>);
            menuImpressao.SetFatherUid("2048", true);

            // Image receives the path of a temp PNG written by ObterIconeDoMenu, and
            // ConverterEmXml places that path in the XML.
            var menuAddOn = new AppMenu
            {
                UniqueID = MenuAddOn,
                Type = BoMenuType.mt_POPUP,
                StrName = AppName,
                Image = ObterIconeDoMenu(Resources.tortaRia16_N),
                Enabled = true
            };
            menuAddOn.SetFatherUid("43520", true);
            menus.Add(menuAddOn, null);

            CriarMenuCobranca(menuAddOn);

            CriarMenuPagamento(menuAddOn);

            CriarMenuConciliacaoDeCartao(menuAddOn);

            CriarMenuConciliacaoBancaria(menuAddOn);
            
            CriarMenuAnaliseFinanceira(menuAddOn);
            
            CriarMenuIntegracaoViaVan(menuAddOn);
            
            // Kept so that CriarMenus can pass the created popup to the license library.
            _menuConfiguracao = CriarMenuDeConfiguracoes(menuAddOn);

            CriarMenuLogsServico(menuAddOn);

            return menus;
        }

        /// <summary>
        /// Reads the general parameters once, when the tree is built. The entry is added only when
        /// SalvaLogNoBanco is true, and a null parameter object or a false value leaves it out.
        /// Changing the setting later has no effect until the menus are rebuilt.
        /// </summary>
        private void CriarMenuLogsServico(AppMenu menuAddOn)
        {
            var parametroGeral = _servicoDeParametrosGerais.Obter();
            if (parametroGeral?.SalvaLogNoBanco != true) return;
            menuAddOn.AddStringMenu("Logs dos Erros de Serviços", ShowForm<LogsServicosForm>);
        }

        /// <summary>
        /// Returns the popup itself, not the add-on menu, because the caller stores it in
        /// _menuConfiguracao.
        /// </summary>
        private AppMenu CriarMenuDeConfiguracoes(AppMenu menuAddOn)
        {
            var menuConfiguracoes = menuAddOn.AddPopupMenu("Configurações");
            menuConfiguracoes.AddStringMenu("Parâmetros Gerais", ShowForm<ConfiguracaoGeralParametroForm>);
            menuConfiguracoes.AddStringMenu("Cadastro de Certificados", ShowForm<ListaCertificadosForm>);
            menuConfiguracoes.AddStringMenu("Criar Permissões TortaRia", CriarPermissaoTortaRia);
            menuConfiguracoes.AddStringMenu("Links da Fabrikam", ShowForm<FormLinksInvent>);
            return menuConfiguracoes;
        }

        /// <summary>
        /// Runs Security.CheckNewPermision while the helper shows a waiting message. The success
        /// text appears only if no exception was thrown. The inner catch reports errors from
        /// creating the permissions, and the outer catch reports errors raised by the helper
        /// itself.
        /// </summary>
        private void CriarPermissaoTortaRia()
        {
            try
            {
                Nampula.UI.Helpers.WaitingStatusHelper.WaintigFor(() => 
                {
                    try
                    {
                        var security = new Security();
                        security.CheckNewPermision();
                        Application.GetInstance().SetTextOnStatusBar("Permissões criadas com sucesso!",
                            BoMessageTime.bmt_Medium, BoStatusBarMessageType.smt_Success);
                    }
                    catch (Exception ex)
                    {
                        Application.GetInstance().SetTextOnStatusBar(ex.Message, BoMessageTime.bmt_Medium);
                    }
                },"[TortaRia] Aguarde... Criando permissões do TortaRia ...");
            }
            catch (Exception ex)
            {

                Application.GetInstance().SetTextOnStatusBar(ex.Message, BoMessageTime.bmt_Medium);
            }
        }

        /// <summary>
        /// Same pattern as the other builders: a popup with its entries first, then a nested
        /// Configurações popup.
        /// </summary>
        private void CriarMenuIntegracaoViaVan(AppMenu menuAddOn)
        {
            
            var menuIntegracao = menuAddOn.AddPopupMenu("Integração com VAN via API");
            menuIntegracao.AddStringMenu("Histórico de Integração com as VANs",ShowForm<FormHistoricoIntegracaoVanApi>);
            var menuConfiguracoesIntegracao = menuIntegracao.AddPopupMenu("Configurações");
            menuConfiguracoesIntegracao.AddStringMenu("VANs", ShowForm<FormVanOnlineApiLista>);
        }

        /// <summary>
        /// Adds the financial-analysis popup with one view entry and a Configurações popup holding
        /// two entries.
        /// </summary>
        private void CriarMenuAnaliseFinanceira(AppMenu menuAddOn)
        {
            var menuAnaliseFinanceira = menuAddOn.AddPopupMenu("Análises Financeiras");
            menuAnaliseFinanceira.AddStringMenu("Visões para Análises de Fluxo Financeiro",
                ShowForm<FormVisaoDeFluxoLista>);
            var menuConfiguracoes = menuAnaliseFinanceira.AddPopupMenu("Configurações");
            menuConfiguracoes.AddStringMenu("Parâmetros", ShowForm<FormParametroAnaliseFinanceira>);
            menuConfiguracoes.AddStringMenu("Vínculo de Categoria a Parceiros", ShowForm<FormVinculoCategoriaParceiros>);
        }

        /// <summary>
        /// Adds the bank reconciliation popup, which holds one processing entry and a Configurações
        /// popup.
        /// </summary>
        private void CriarMenuConciliacaoBancaria(AppMenu menuAddOn)
        {
            var menuConciliacao = menuAddOn.AddPopupMenu("Conciliação Bancária");
            menuConciliacao.AddStringMenu("Processamento de Extrato",
                ShowForm<ExtratoBancarioProcessamentoForm>);
            
            var menuConfiguracoes = menuConciliacao.AddPopupMenu("Configurações");
            menuConfiguracoes.AddStringMenu("Configurações de Extrato", ShowForm<ExtratoConfiguracaoForm>);
        }

        /// <summary>
        /// Besides Configurações, this popup has a second nested popup for sales integrations.
        /// </summary>
        private void CriarMenuConciliacaoDeCartao(AppMenu menuAddOn)
        {
            var menuConciliacaoDeCartao = menuAddOn.AddPopupMenu("Conciliação de Cartão");
            menuConciliacaoDeCartao.AddStringMenu("Conciliação de Cartão - Vendas",
                ShowForm<ConciliacaoDeVendaForm>);
            menuConciliacaoDeCartao.AddStringMenu("Conciliação de Cartão - Pagamentos",
                ShowForm<ConciliacaoDePagamentoForm>);
            menuConciliacaoDeCartao.AddStringMenu("Análise de Comissões", ShowForm<AnaliseComissaoTarifaForm>);
            var menuConfiguracoes = menuConciliacaoDeCartao.AddPopupMenu("Configurações");
            menuConfiguracoes.AddStringMenu("Administração de Consolidadores", ShowForm<ContratoDeCartaoFormList>);
            menuConfiguracoes.AddStringMenu("Equipamentos de Cartão de Crédito",
                ShowForm<EquipamentoDeCartaoFormList>);

            var menuIntegracoesVendas = menuConciliacaoDeCartao.AddPopupMenu("Integrações Vendas");
            menuIntegracoesVendas.AddStringMenu("Remessa E-Extrato", ShowForm<FormRemessaDeVendaEExtrato>);
        }

        /// <summary>
        /// Only string entries get actions; the Configurações popup works purely as a container.
        /// </summary>
        private void CriarMenuPagamento(AppMenu menuAddOn)
        {
            var menuPagamento = menuAddOn.AddPopupMenu("Pagamento");
            menuPagamento.AddStringMenu("Administração de Pagamentos", ShowForm<AdministracaoPagamentoForm>);
            menuPagamento.AddStringMenu("Aprovação de Previsão de Pagamento", ShowForm<AprovacaoDePrevisoesPagamentosForm>);
            menuPagamento.AddStringMenu("Ordem de Pagamento Eletrônico", ShowForm<OrdemDePagamentoForm>);
            menuPagamento.AddStringMenu("Retorno da Ordem de Pagamento Eletrônico", ShowForm<RetornoOrdemDePagamentoForm>);
            var menuConfiguracoes = menuPagamento.AddPopupMenu("Configurações");
            menuConfiguracoes.AddStringMenu("Configuração de Dados Bancários", ShowForm<ConfiguracaoBancariaForm>);
            menuConfiguracoes.AddStringMenu("Contratos de Pagamento", ShowForm<ContratosBancariosForm>);
            menuConfiguracoes.AddStringMenu("Parâmetros Gerais", ShowForm<ParametrosGeraisForm>);
            menuConfiguracoes.AddStringMenu("Vínculo de Tipos de Meios de Pagamento c/ Formas e Pagamento",
                ShowForm<VinculosMeiosPagamentoForm>);
            menuConfiguracoes.AddStringMenu("Administração de Aprovação", ShowForm<AdministracaoDeAprovacaoListaForm>);
            
          
        }

        /// <summary>
        /// Built first under the add-on popup. The check-custody and credit-administration popups
        /// are inserted between the string entries.
        /// </summary>
        private void CriarMenuCobranca(AppMenu menuAddOn)
        {
            var menuCobranca = menuAddOn.AddPopupMenu("Cobrança");
            // Opens the same form as the root entry BPCED02, so the form can be reached from two
            // places. Its UniqueID comes from AddStringMenu and must differ from BPCED02.
            menuCobranca.AddStringMenu("Centro de Impressão de Documentos", ShowForm<FormImpressaoDeDocumento>);
            menuCobranca.AddStringMenu("Títulos Bancários", ShowForm<FormManutencaoBoleto>);
            menuCobranca.AddStringMenu("Monitor de Encargos Recebidos", ShowForm<FormMonitorDeEncargosRecebidos>);
            menuCobranca.AddStringMenu("Contas a Receber", ShowForm<FormContaAReceber>);

            CriarMenuCustodiaCheque(menuCobranca);

            CriarMenuAdminCredito(menuCobranca);

            menuCobranca.AddStringMenu("Renegociação", ShowForm<FormRenegociacao>);
            menuCobranca.AddStringMenu("Cobranças Avulsas", ShowForm<FormBoletoAvulsoAdministracao>);
            menuCobranca.AddStringMenu("Arquivo de Remessa", ShowForm<FormRemessaCobranca>);
            menuCobranca.AddStringMenu("Arquivo de Retorno", ShowForm<FormRetornoDeCobranca>);
            menuCobranca.AddStringMenu("Retorno de Cadastramento de Débito Automático",
                ShowForm<RetornoDeDebitoCcForm>);
            var menuIntegracao = menuCobranca.AddPopupMenu("Integração");
            menuIntegracao.AddStringMenu("Assistente para Importação de Boletos de Outros Softwares",
                ShowForm<FormImportacaoBoletosOutroSoftware>);
            menuIntegracao.AddStringMenu("Assistente para Migração de Dados", ShowForm<FormProcessoDeMigracao>);
            var menuConfiguracoes = menuCobranca.AddPopupMenu("Configurações");
            menuConfiguracoes.AddStringMenu("Empresas", ShowForm<FormEmpresaLocalLista>);
            menuConfiguracoes.AddStringMenu("Contrato Bancário", ShowForm<FormContratoBancarioLista>);
            menuConfiguracoes.AddStringMenu("Situações do Boleto Bancário", ShowForm<FormSituacaoDeBoletoLista>);
            menuConfiguracoes.AddStringMenu("Parâmetros do Retorno", ShowForm<FormRetornoConfiguracao>);
            menuConfiguracoes.AddStringMenu("Parâmetros Gerais", ShowForm<FormConfiguracaoGeral>);
            menuConfiguracoes.AddStringMenu("Parâmetros Renegociação", ShowForm<FormRenegociacaoParametroLista>);
            menuConfiguracoes.AddStringMenu("Administração de Aprovação de Renegociação", ShowForm<FormAdministracaoDeAprovacaoCobrancaListar>);
            menuConfiguracoes.AddStringMenu("Instruções de Protesto", ShowForm<FormInstrucaoDeProtesto>);
            menuConfiguracoes.AddStringMenu("Instruções de Protesto / Cliente", ShowForm<FormInstrucaoDeProtestoPorParceiro>);
            menuConfiguracoes.AddStringMenu("Configuração de Templates", ShowForm<FormTemplateEmailLista>);
        }

        /// <summary>
        /// Adds a popup nested in Cobrança with three string entries.
        /// </summary>
        private void CriarMenuCustodiaCheque(AppMenu menuCobranca)
        {
            var menuCustodiaDeCheques = menuCobranca.AddPopupMenu("Custódia de Cheques");
            menuCustodiaDeCheques.AddStringMenu("Administração da Custódia de Cheques",
                ShowForm<FormAdministracaoCustodiaDeCheque>);
            menuCustodiaDeCheques.AddStringMenu("Remessa de Custódia de Cheques", ShowForm<FormRemessaCustodiaCheque>);
            menuCustodiaDeCheques.AddStringMenu("Retorno de Custódia de Cheques", ShowForm<FormRetornoCustodiaCheque>);
        }

        /// <summary>
        /// Adds a popup nested in Cobrança with five entries and a Configurações popup of its own.
        /// </summary>
        private void CriarMenuAdminCredito(AppMenu menuDeCobranca)
        {
            var menuAdminCredito = menuDeCobranca.AddPopupMenu("Administração de Crédito");
            menuAdminCredito.AddStringMenu("Análise de Crédito", ShowForm<FormAdministracaoDeCreditoScores>);
            menuAdminCredito.AddStringMenu("Arquivos de Administração de Crédito", ShowForm<FormArquivosAdministracaoDeCredito>);
            menuAdminCredito.AddStringMenu("Remessa Administração de Crédito", ShowForm<FormRemessaAdminCredito>);
            menuAdminCredito.AddStringMenu("Retorno Administração de Crédito", ShowForm<FormRetornoAdminCredito>);
            
            menuAdminCredito.AddStringMenu("Remessa de Dados Cadastrais", ShowForm<FormRemessaDadosCadastrais>);
            
            var menuConfiguracoes = menuAdminCredito.AddPopupMenu("Configurações");
            menuConfiguracoes.AddStringMenu("Convênio Administração de Crédito", ShowForm<FormAdminCreditoConvenioLista>);
            
        }

        /// <summary>
        /// The icon file name is fixed, so every build overwrites the same temp file.
        /// </summary>
        private string ObterIconeDoMenu(System.Drawing.Bitmap iconImage)
        {
            var name = "BP_main_ico";
            return FileNameForIcon(iconImage, name);
        }

        /// <summary>
        /// Writes the bitmap to the temp folder as TortaRia_&lt;name&gt;.png and returns the full
        /// path. Any existing file is deleted first, so Save always writes a new file.
        /// </summary>
        private string FileNameForIcon(System.Drawing.Bitmap iconImage, string name)
        {
            var path = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "TortaRia_" + name + ".png");
            // remove existing file
            if (System.IO.File.Exists(path))
                System.IO.File.Delete(path);

            iconImage.Save(path);
            return path;
        }

        /// <summary>
        /// Wraps the rendered menus in an Application element for LoadBatchActions. This also fills
        /// _formularioMenu and _menuConfiguracao as a side effect.
        /// </summary>
        private string ObterMenusXml()
        {
            var listaMenus = ObterListaMenus();

            var xml = @"<Application>" + ConverterEmXml(listaMenus) + @"</Application>";

            return xml;
        }

        /// <summary>
        /// Called with no fatherId for the roots and called recursively for each entry that has
        /// children. Child entries are written inside their parent's Menu element, and fatherId is
        /// set to the parent's UniqueID.
        /// </summary>
        private string ConverterEmXml(Dictionary<AppMenu, Action> menus,
            string fatherId = null)
        {
            var sb = new StringBuilder();
            sb.Append("<Menus>");

            // Only the root level gets a remove block. It lists roots that already exist, so that
            // the add block that follows recreates them.
            if (fatherId == null)
            {
                sb.Append("<action type=\"remove\">");
                foreach (var menu in menus)
                {
                    if (_sboApp.Menus.Exists(menu.Key.UniqueID))
                        sb.Append(
                            $"<Menu FatherUID=\"{menu.Key.FatherUID}\" String=\"{menu.Key.StrName}\" UniqueID=\"{menu.Key.UniqueID}\" />");
                }

                sb.Append("</action>");
            }

            sb.Append("<action type = \"add\">");
            foreach (var menu in menus)
            {
                // Booleans and the enum are written as integers, so Enabled=true becomes
                // Enabled="1". For nested entries, fatherId overrides the entry's own FatherUID.
                // For example, a child of BPMm01 gets FatherUID="BPMm01" whatever its FatherUID
                // field holds.
                sb.Append(@"<Menu " +
                          $"   Checked=\"{Convert.ToInt32(menu.Key.Checked)}\" " +
                          $"   Enabled=\"{Convert.ToInt32(menu.Key.Enabled)}\" " +
                          @"   FatherUID=""" + (fatherId ?? menu.Key.FatherUID) + @""" " +
                          @"   String=""" + menu.Key.StrName + @""" " +
                          $"   Type=\"{Convert.ToInt32(menu.Key.Type)}\" " +
                          @"   UniqueID=""" + menu.Key.UniqueID + @""" " +
                          @"   Image=""" + menu.Key.Image + @""" >");

                if (menu.Key.SubMenus.Any())
                {
                    sb.Append(ConverterEmXml(menu.Key.SubMenus, menu.Key.UniqueID));
                }

                // Popups are not registered, because clicking one only opens it. String entries at
                // every depth end up in the single flat map.
                if (menu.Key.Type == BoMenuType.mt_STRING)
                {
                    _formularioMenu.Add(menu.Key.UniqueID, menu.Value);
                }

                sb.Append(@"</Menu>");
            }

            sb.Append("</action>");

            sb.Append("</Menus>");

            return sb.ToString();
        }
    }
}
