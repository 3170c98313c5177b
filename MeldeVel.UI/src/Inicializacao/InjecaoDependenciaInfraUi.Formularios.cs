/*
 * Registers the menu builder and the application screens with the
 * Microsoft.Extensions.DependencyInjection container by implementing the partial method
 * AdicionarScopedParaForms of the static partial class InjecaoDependenciaInfraUi. The menu builder
 * is added as scoped under two interfaces. Every screen is added as a transient concrete type, so
 * a screen is looked up by its own class rather than through an interface. When a screen is
 * resolved, the container builds it through a public constructor and fills each parameter from its
 * other registrations. FormRemessaDeVendaEExtrato, for example, receives its remittance service,
 * its status filter and its permission checker this way.
 */
using TortaRia.InjecaoDependencia.Licenciamentos;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Licenciamentos;
using MeldeVel.Dominio.LogsCadastro;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.RelatoriosDesingner;
using MeldeVel.Dominio.Sbo.Adiantamentos;
using MeldeVel.Dominio.Sbo.AnexosDocumentos;
using MeldeVel.Dominio.Sbo.Autorizacao;
using MeldeVel.Dominio.Sbo.BoletosSap;
using MeldeVel.Dominio.Sbo.CamposDeUsuario;
using MeldeVel.Dominio.Sbo.ConsultasFormatada;
using MeldeVel.Dominio.Sbo.ContasPagar;
using MeldeVel.Dominio.Sbo.ContasRecebers;
using MeldeVel.Dominio.Sbo.DepositosCheque;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.ExtratosBancarios;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Dominio.Sbo.NotasFiscal;
using MeldeVel.Dominio.Sbo.PreLancamentoContabil;
using MeldeVel.Dominio.Sbo.ReconciliacoesExternas;
using MeldeVel.Dominio.Sbo.ReconciliacoesInterna;
using MeldeVel.Dominio.Sbo.Depositos;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.BancoDeDados.Linq2Db;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.OrdensDePagamento.ContasAPagar;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Adiantamentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.AnexosDocumentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Autorizacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.BoletosSap;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CamposDeUsuario;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ConsultasFormatada;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasPagar;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasRecebers;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.DepositosCheque;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Documentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ExtratosBancarios;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.LancamentosContabil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.NotasFiscal;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.PreLancamentosContabil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ReconciliacoesExternas;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ReconciliacoesInterna;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Depositos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.AutorizacoesDeUsuario;
using MeldeVel.Service.Servicos.Licenciamento;
using MeldeVel.UI.CobrancaEletronica.BaixarDeContasAReceber;
using MeldeVel.UI.CobrancaEletronica.BoletosBancarios;
using MeldeVel.UI.CobrancaEletronica.Configuracoes;
using MeldeVel.UI.CobrancaEletronica.ContratosBancarios;
using MeldeVel.UI.CobrancaEletronica.CustodiaDeCheques;
using MeldeVel.UI.CobrancaEletronica.CustodiaDeCheques.Remessas;
using MeldeVel.UI.CobrancaEletronica.CustodiaDeCheques.Retornos;
using MeldeVel.UI.CobrancaEletronica.DocumentosImpressao;
using MeldeVel.UI.CobrancaEletronica.Emails;
using MeldeVel.UI.CobrancaEletronica.EmpresasLocal;
using MeldeVel.UI.CobrancaEletronica.EncargosRecebidos;
using MeldeVel.UI.CobrancaEletronica.ImportacoesBoletosOutrosSoftware;
using MeldeVel.UI.CobrancaEletronica.InstrucoesDeProtesto;
using MeldeVel.UI.CobrancaEletronica.ProcessosDeMigracao;
using MeldeVel.UI.CobrancaEletronica.RemessasCobranca;
using MeldeVel.UI.CobrancaEletronica.Renegociacoes;
using MeldeVel.UI.CobrancaEletronica.RetornosBancario.RetornosDeCobranca;
using MeldeVel.UI.CobrancaEletronica.RetornosBancario.RetornosDeDebitoCc;
using MeldeVel.UI.CobrancaEletronica.AdministracoesDeAprovacao;
using MeldeVel.UI.Inicializacao.Menus;
using MeldeVel.UI.Inicializacao.Migracoes;
using MeldeVel.UI.ParametrosGerais;
using MeldeVel.UI.ParametrosGerais.Certificados;
using MeldeVel.UI.AnalisesFinanceiras.Parametros;
using MeldeVel.UI.AnalisesFinanceiras.VisaosFluxo;
using MeldeVel.UI.RelatoriosDesingner;
using Microsoft.Extensions.DependencyInjection;
using NLog;
using MeldeVel.UI.Licenciamento;
using MeldeVel.UI.LogsServicos;
using MeldeVel.UI.Pagamentos.Bancos;
using System;
using MeldeVel.UI.AdministracoesDeCredito.Scores;
using MeldeVel.UI.AdministracoesDeCredito.HistoricosDeAdminCredito;
using MeldeVel.UI.AdministracoesDeCredito.RemessasDeAdminCredito;
using MeldeVel.UI.AdministracoesDeCredito.RetornosDeAdminCredito;
using MeldeVel.UI.AdministracoesDeCredito.Configuracoes;
using TortaRia.InjecaoDependencia;
using MeldeVel.UI.Pagamentos;
using MeldeVel.UI.CobrancaEletronica.EncargosRecebidos;
using MeldeVel.UI.LogsServicos;
using MeldeVel.UI.Pagamentos.Administracoes;
using MeldeVel.UI.Pagamentos.Administracoes.MeiosDePagamento.Boletos;
using MeldeVel.UI.Pagamentos.Administracoes.MeiosDePagamento.Transferencia;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.UI.Pagamentos.OrdensDePagamento;
using MeldeVel.UI.ConciliacaoBancaria.Configuracoes;
using MeldeVel.UI.ConciliacaoBancaria.Processamentos;
using MeldeVel.UI.ConciliacaoDeCartao.Contratos;
using MeldeVel.UI.ConciliacaoDeCartao;
using MeldeVel.UI.ConciliacaoDeCartao.ConciliacaoVenda;
using MeldeVel.UI.ConciliacaoDeCartao.ConciliacaoPagamento;
using MeldeVel.UI.ConciliacaoDeCartao.AnaliseComissaoTarifas;
using MeldeVel.UI.ConciliacaoDeCartao.Equipamentos;
using MeldeVel.UI.IntegracaosVanOnline;
using MeldeVel.UI.IntegracaosVanOnline.Configurações;
using MeldeVel.UI.Pagamentos.AdministracoesAprovacao;
using MeldeVel.UI.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato;
using MeldeVel.UI.Inicializacao.Menus.Linkes.Invent;

namespace MeldeVel.UI.Inicializacao
{
    public static partial class InjecaoDependenciaInfraUi
    {
        /// <summary>
        /// The registrations that name the screens and the menu that opens them, kept apart so that
        /// the container and its Resolve build before every screen does.
        /// </summary>
        static partial void AdicionarScopedParaForms(IServiceCollection serviceCollection)
        {
            // The container creates one CriacaoMenuXml per scope for ICriacaoMenuXml.
            // Registrations are kept per service type, so within one scope ICriacaoMenuXml and
            // ICriadorDeMenus each get their own CriacaoMenuXml instance, and state held by one is
            // not seen through the other.
            serviceCollection.AddScoped<ICriacaoMenuXml, CriacaoMenuXml>();
            // Registering the same class for a second interface does not alias the first
            // registration. If another ICriadorDeMenus registration were added after this one, a
            // single resolve would return that last one, while IEnumerable<ICriadorDeMenus> would
            // return both.
            serviceCollection.AddScoped<ICriadorDeMenus, CriacaoMenuXml>();
            // Forms are transient, so each resolve opens a new instance. Transient disposables
            // resolved from the root provider are kept by that provider until it is disposed. A
            // closed form is therefore not released by the container while the provider lives.
            serviceCollection.AddTransient<FormImpressaoDeDocumento>();
            // Each screen is registered as its own concrete type with no interface, so callers
            // resolve it by class. The container picks the public constructor with the most
            // parameters it can satisfy. It throws InvalidOperationException at resolve time when
            // no constructor can be satisfied.
            serviceCollection.AddTransient<LogsServicosForm>();
            serviceCollection.AddTransient<ConfiguracaoGeralParametroForm>();
            serviceCollection.AddTransient<ListaCertificadosForm>();
            serviceCollection.AddTransient<FormLinksInvent>();
            serviceCollection.AddTransient<FormHistoricoIntegracaoVanApi>();
            serviceCollection.AddTransient<FormVanOnlineApiLista>();
            serviceCollection.AddTransient<FormVisaoDeFluxoLista>();
            serviceCollection.AddTransient<FormParametroAnaliseFinanceira>();
            serviceCollection.AddTransient<FormVinculoCategoriaParceiros>();
            serviceCollection.AddTransient<ExtratoBancarioProcessamentoForm>();
            serviceCollection.AddTransient<ExtratoConfiguracaoForm>();
            // These are the card reconciliation list screens, imported from the
            // ConciliacaoDeCartao namespaces. FormFiliaisDoContrato,
            // FormReplicarConfigContratoCartao and TaxaParcelamentoForm are not in this list.
            // Their constructors take a contract or a list of products.
            serviceCollection.AddTransient<ConciliacaoDeVendaForm>();
            serviceCollection.AddTransient<ConciliacaoDePagamentoForm>();
            serviceCollection.AddTransient<AnaliseComissaoTarifaForm>();
            serviceCollection.AddTransient<ContratoDeCartaoFormList>();
            serviceCollection.AddTransient<EquipamentoDeCartaoFormList>();
            // Because this form is transient, each opening of Remessa E-Extrato gets a new form
            // with the services the container resolves for it. Listar writes the chosen status
            // onto the IFiltroRemessaEExtratoPorStatus it received before each query. If that
            // filter is one shared instance, it carries whatever status the last open form set.
            serviceCollection.AddTransient<FormRemessaDeVendaEExtrato>();
            // These are the payment screens from the MeldeVel.UI.Pagamentos namespaces, followed
            // by the bank configuration, bank contract and general parameter screens. Their order
            // in the list does not matter to the container, since each class is a distinct service
            // type.
            serviceCollection.AddTransient<AdministracaoPagamentoForm>();
            serviceCollection.AddTransient<AprovacaoDePrevisoesPagamentosForm>();
            serviceCollection.AddTransient<OrdemDePagamentoForm>();
            serviceCollection.AddTransient<RetornoOrdemDePagamentoForm>();
            serviceCollection.AddTransient<ConfiguracaoBancariaForm>();
            serviceCollection.AddTransient<ContratosBancariosForm>();
            serviceCollection.AddTransient<ParametrosGeraisForm>();

            serviceCollection.AddTransient<VinculosMeiosPagamentoForm>();
            // Pagamentos.AdministracoesAprovacao is resolved relative to the enclosing MeldeVel.UI
            // namespace. The name therefore binds to
            // MeldeVel.UI.Pagamentos.AdministracoesAprovacao.AdministracaoDeAprovacaoListaForm,
            // however many other imported namespaces are in scope.
            serviceCollection.AddTransient<Pagamentos.AdministracoesAprovacao.AdministracaoDeAprovacaoListaForm>();

            // These are the electronic billing screens from the MeldeVel.UI.CobrancaEletronica
            // namespaces imported above: bank slips, remittances and returns, renegotiation,
            // migration, local companies and configuration. Each resolve gives a new instance,
            // like the rest of the list.
            serviceCollection.AddTransient<FormManutencaoBoleto>();
            serviceCollection.AddTransient<FormMonitorDeEncargosRecebidos>();
            serviceCollection.AddTransient<FormContaAReceber>();
            serviceCollection.AddTransient<FormRenegociacao>();
            serviceCollection.AddTransient<FormBoletoAvulsoAdministracao>();
            serviceCollection.AddTransient<FormRemessaCobranca>();
            serviceCollection.AddTransient<FormRetornoDeCobranca>();
            serviceCollection.AddTransient<RetornoDeDebitoCcForm>();
            serviceCollection.AddTransient<FormImportacaoBoletosOutroSoftware>();
            serviceCollection.AddTransient<FormProcessoDeMigracao>();
            serviceCollection.AddTransient<FormEmpresaLocalLista>();
            serviceCollection.AddTransient<FormContratoBancarioLista>();
            serviceCollection.AddTransient<FormSituacaoDeBoletoLista>();
            serviceCollection.AddTransient<FormRetornoConfiguracao>();
            serviceCollection.AddTransient<FormConfiguracaoGeral>();
            serviceCollection.AddTransient<FormRenegociacaoParametroLista>();

            // These are the approval, protest instruction, e-mail template and cheque custody
            // screens, matching the AdministracoesDeAprovacao, InstrucoesDeProtesto, Emails and
            // CustodiaDeCheques namespaces imported above.
            serviceCollection.AddTransient<FormAdministracaoDeAprovacaoCobrancaListar>();
            serviceCollection.AddTransient<FormInstrucaoDeProtesto>();
            serviceCollection.AddTransient<FormInstrucaoDeProtestoPorParceiro>();
            serviceCollection.AddTransient<FormTemplateEmailLista>();
            serviceCollection.AddTransient<FormAdministracaoCustodiaDeCheque>();
            serviceCollection.AddTransient<FormRemessaCustodiaCheque>();
            serviceCollection.AddTransient<FormRetornoCustodiaCheque>();

            // These are the credit administration screens from the
            // MeldeVel.UI.AdministracoesDeCredito namespaces: scores, files, remittances, returns,
            // registration data and the configuration list.
            serviceCollection.AddTransient<FormAdministracaoDeCreditoScores>();
            serviceCollection.AddTransient<FormArquivosAdministracaoDeCredito>();
            serviceCollection.AddTransient<FormRemessaAdminCredito>();
            serviceCollection.AddTransient<FormRetornoAdminCredito>();
            serviceCollection.AddTransient<FormRemessaDadosCadastrais>();
            serviceCollection.AddTransient<FormAdminCreditoConvenioLista>();

            // A transient form resolved inside a scope is disposed when that scope is disposed. A
            // form kept open after its scope ends is therefore disposed underneath it.
            serviceCollection.AddTransient<DadosBoletoForm>();
            serviceCollection.AddTransient<DadosDaTransferenciaForm>();
        }
    }
}
