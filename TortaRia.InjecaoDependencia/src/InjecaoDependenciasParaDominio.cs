/*
 * Registers the domain layer's services and FluentValidation validators in a
 * Microsoft.Extensions.DependencyInjection IServiceCollection through one public extension method.
 * That method first runs the service routine and then the validator routine. The service routine
 * adds shared services and then calls one private routine per module, and the validator routine
 * does the same per module. Nearly every mapping is scoped, so one instance is shared within a
 * scope, while three payment services are transient. Nothing is constructed here: each call only
 * appends a descriptor. None uses TryAdd, so a type registered again keeps both descriptors, and
 * the later one wins when a single instance is resolved.
 */
using System.Collections.Generic;
using FluentValidation;
using MeldeVel.Dominio.AdministracoesDeCredito;
using MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito;
using MeldeVel.Dominio.AdministracoesDeCredito.Remessas;
using MeldeVel.Dominio.AdministracoesDeCredito.Remessas.DadosCadastrais;
using MeldeVel.Dominio.AdministracoesDeCredito.Remessas.Filtros;
using MeldeVel.Dominio.AdministracoesDeCredito.Retornos;
using MeldeVel.Dominio.AdministracoesDeCredito.Scores;
using MeldeVel.Dominio.AdministracoesDeCredito.Scores.RelatoriosScore;
using MeldeVel.Dominio.AdministracoesDeCredito.ServicosLayouts;
using MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo;
using MeldeVel.Dominio.AnalisesFinanceiras.Parametros;
using MeldeVel.Dominio.AnalisesFinanceiras.Parametros.VinculoParceirosCategorias;
using MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo;
using MeldeVel.Dominio.Arquivos;
using MeldeVel.Dominio.CobrancaBancaria.AdministracoesDeAprovacao;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.CobrancaBancaria.BaixarContasARebers;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Remessas;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos;
using MeldeVel.Dominio.CobrancaBancaria.DadosFiscais;
using MeldeVel.Dominio.CobrancaBancaria.DanfesEXmls;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos;
using MeldeVel.Dominio.CobrancaBancaria.ImportacoesBoletos;
using MeldeVel.Dominio.CobrancaBancaria.InstrucoesDeProtesto;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao;
using MeldeVel.Dominio.CobrancaBancaria.RegistrosOnline;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.LayoutRelatorios;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Parametros;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc;
using MeldeVel.Dominio.CobrancaBancaria.ServicoDeLayouts;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Dominio.CobrancaBancaria.WhatsApps;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Comum.VencimentosEmDiaUtils;
using MeldeVel.Dominio.ConciliacaoBancaria;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.ConciliacaoBancaria.ExtratosOnline;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento;
using MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.FiliaisDoContrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.PontosDeVenda;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato.TaxasParcelamento;
using MeldeVel.Dominio.ConciliacaoDeCartao.Equipamentos;
using MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.Layouts;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao;
using MeldeVel.Dominio.Emails;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.FiltrosDinamicos;
using MeldeVel.Dominio.IntegracaosVanOnline;
using MeldeVel.Dominio.IntegracaosVanOnline.Layouts;
using MeldeVel.Dominio.IntegracaosVanOnline.Vans;
using MeldeVel.Dominio.LogsBloqueioProcessamento;
using MeldeVel.Dominio.LogsCadastro;
using MeldeVel.Dominio.LogsServicos;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.AlteracoesDeSituacaoDeTransferencia;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Dominio.Pagamentos.Administracoes.OrdensDePagamentoADisposicao;
using MeldeVel.Dominio.Pagamentos.Administracoes.PagamentosManual;
using MeldeVel.Dominio.Pagamentos.Administracoes.PixQrCodes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Administracoes.TributosSemCodigoDeBarras;
using MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao;
using MeldeVel.Dominio.Pagamentos.AprovacoesPagamento;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.BloqueioDePagamento;
using MeldeVel.Dominio.Pagamentos.Comprovante;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.FiliaisDoContratoDePagamento;
using MeldeVel.Dominio.Pagamentos.DDAs;
using MeldeVel.Dominio.Pagamentos.DDAs.OnlinePorApi;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Arquivos;
using MeldeVel.Dominio.Pagamentos.PagamentosOnline;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.RelatoriosPagamento;
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento;
using MeldeVel.Dominio.Pagamentos.VinculosDeFormaDePgotEMeioDePgto;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using MeldeVel.Dominio.PreferenciasDosUsuarios;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.PeriodosContabeis;
using MeldeVel.Dominio.Sbo.SaldosContaContabil;
using MeldeVel.Dominio.WebHook;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.OnlineApis;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.ImportacoesBoletoAvulsos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.ImportacoesBoletos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.RelatorioRenegociacoes;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.OnlinePorApis;
using MeldeVel.Infra.Arquivos.Pagamento.Comprovantes;
using MeldeVel.Infra.Arquivos.Pagamento.DDAs.DdaOnlinePorApis;
using MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis;
using MeldeVel.Infra.Arquivos.VansOnlinePorApi;
using MeldeVel.Infra.Arquivos.WebHook;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Emails;
using MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.WebServices.ConciliacaoDeCartao;
using MeldeVel.Infra.Tipos.Formatadoess;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.InjecaoDependencia
{
   /// <summary>
   /// Holds no state, and every method only writes to the collection passed in. Calling the entry
   /// point twice on one collection therefore appends every descriptor a second time, rather than
   /// being ignored.
   /// </summary>
   public static class InjecaoDependenciasParaDominio
    {
        /// <summary>
        /// Extension method on IServiceCollection, called as
        /// services.CarregarInjecaoDependenciaDominio() while the host builds its container. It
        /// returns void, so it cannot be chained like the library's own Add methods. It must run
        /// before the provider is built, since a provider that is already built does not see
        /// descriptors added later.
        /// </summary>
        public static void CarregarInjecaoDependenciaDominio(this IServiceCollection serviceCollection)
        {
            // Services go in before validators. The two groups register no common service type, so
            // swapping these calls would not change which implementation resolves. Order only
            // picks a winner when the same type is registered more than once.
            AdicionarScopedParaServicos(serviceCollection);
            AdicionarScopedParaValidadores(serviceCollection);
        }

        /// <summary>
        /// Adds each module's IValidator&lt;T&gt; mappings, one call per module. Each validator is
        /// keyed by its entity type, and no type repeats across these routines, so their order has
        /// no effect on resolution.
        /// </summary>
        private static void AdicionarScopedParaValidadores(IServiceCollection serviceCollection)
        {
            AdicionarScopedDosValidadoresDoModuloPagamentoEletronico(serviceCollection);
            AdicionarScopedDosValidadoresDoModuloConciliacaoDeCartao(serviceCollection);
            AdicionarScopedDosValidadoresDoModuloDeConciliacaoBancaria(serviceCollection);
            AdicionarScopedDosValidadoresDoModuloCobrancaBancaria(serviceCollection);
            AdicionarScopedDosValidadoresDoModuloIntegracaoVanOnline(serviceCollection);
            AdicionarScopedDosValidadoresDoModuloAnaliseFinanceira(serviceCollection);
        }

        /// <summary>
        /// Besides the flow-view validator, this also registers the partner-category link service.
        /// The service routine never registers IServicoVinculoParceiroCategoria, so that service is
        /// resolvable only because this validator routine runs.
        /// </summary>
        private static void AdicionarScopedDosValidadoresDoModuloAnaliseFinanceira(IServiceCollection serviceCollection)
        {
            // A consumer asking for IValidator<VisaoFluxo> gets a ValidadorDeVisaoFluxo shared by
            // everything resolved in the same scope.
            serviceCollection.AddScoped<IValidator<VisaoFluxo>, ValidadorDeVisaoFluxo>();

            serviceCollection.AddScoped<IServicoVinculoParceiroCategoria, ServicoVinculoParceiroCategoria>();

        }

        /// <summary>
        /// The single validator for the online VAN integration entity. Requests are matched by the
        /// exact type IValidator&lt;VanOnlineApi&gt;.
        /// </summary>
        private static void AdicionarScopedDosValidadoresDoModuloIntegracaoVanOnline(IServiceCollection serviceCollection)
        {
            serviceCollection.AddScoped<IValidator<VanOnlineApi>, ValidadorDeVanOnlineApi>();
        }

        /// <summary>
        /// Validators for the billing module. It also holds validators for certificates,
        /// credit-administration agreements, general configuration and credit remittance filter
        /// lines. Look here first when one of those validators seems unregistered, because the
        /// grouping follows this routine, not the entity's module.
        /// </summary>
        private static void AdicionarScopedDosValidadoresDoModuloCobrancaBancaria(IServiceCollection serviceCollection)
        {
            serviceCollection.AddScoped<IValidator<EmpresaEmailPorProjeto>, ValidadorDeEmpresaEmailPorProjeto>();
            serviceCollection.AddScoped<IValidator<EmpresaLocal>, ValidadorDeEmpresaLocal>();
            serviceCollection.AddScoped<IValidator<ContratoBancario>, ValidadorDeContratoBancario>();
            serviceCollection.AddScoped<IValidator<RetornoBancoConfiguracao>, ValidadorDeRetornoBancoConfiguracao>();
            serviceCollection.AddScoped<IValidator<RetornoBancoConfiguracaoMotivo>, ValidadorDeRetornoBancoConfiguracaoMotivo>();
            serviceCollection.AddScoped<IValidator<BoletosImportacaoLinha>, ValidadorDeBoletosImportacaoLinha>();
            serviceCollection.AddScoped<IValidator<Renegociacao>, ValidadorDeRenegociacao>();
            // The key is the entity type AdministracaoAprovacaoCobranca. The payment-side
            // AdministracaoAprovacao has its own separate key in the payment validator routine.
            serviceCollection.AddScoped<IValidator<AdministracaoAprovacaoCobranca>, ValidadorAdministracaoAprovacaoCobranca>();
            serviceCollection.AddScoped<IValidator<RenegociacaoParametro>, ValidadorDeRenegociacaoParametro>();
            serviceCollection.AddScoped<IValidator<TemplateEmail>, ValidadorDeTemplateEmail>();
            serviceCollection.AddScoped<IValidator<BoletoDeCobrancaSituacao>, ValidadorBoletoDeCobrancaSituacao>();
            serviceCollection.AddScoped<IValidator<BoletoAvulso>, ValidadorBoletoAvulso>();
            serviceCollection.AddScoped<IValidator<BaixarContaAReceber>, ValidadorBaixaContaAReceber>();
            serviceCollection.AddScoped<IValidator<Certificado>, ValidadorDeCertificado>();
            serviceCollection.AddScoped<IValidator<ConvenioAdminCredito>, ValidadorDeConvenioAdminCredito>();
            serviceCollection.AddScoped<IValidator<ConfiguracaoGeral>, ValidadorConfiguracaoGeral>();
            serviceCollection.AddScoped<IValidator<FiltroAdminCreditoRemessaLinha>, ValidadorDeFiltrosRemessaAdminCredito>();
        }

        /// <summary>
        /// Validators for a statement configuration, its categories and the categories' accounts.
        /// Each is keyed by its own entity type, so code validating a category account must ask for
        /// IValidator&lt;ExtratoConfiguracaoCategoriaConta&gt;, not the parent's validator.
        /// </summary>
        private static void AdicionarScopedDosValidadoresDoModuloDeConciliacaoBancaria(IServiceCollection serviceCollection)
        {
            serviceCollection.AddScoped<IValidator<ExtratoConfiguracao>, ValidadorDeExtratoConfiguracao>();
            serviceCollection.AddScoped<IValidator<ExtratoConfiguracaoCategoria>, ValidadorDeExtratoConfiguracaoCategoria>();
            serviceCollection.AddScoped<IValidator<ExtratoConfiguracaoCategoriaConta>, ValidadorDeExtratoConfiguracaoCategoriaConta>();
        }

        /// <summary>
        /// Validators for card contracts, their products, points of sale and branches, equipment
        /// and its history, installment fees and the card consolidator. Each one resolves only
        /// through its own entity key.
        /// </summary>
        private static void AdicionarScopedDosValidadoresDoModuloConciliacaoDeCartao(IServiceCollection serviceCollection)
        {
            serviceCollection.AddScoped<IValidator<ContratoDeCartaoDeCredito>, ValidadorDeContratoDeCartao>();
            serviceCollection.AddScoped<IValidator<ProdutoDoContrato>, ValidadorDeProdutoDoContrato>();
            serviceCollection.AddScoped<IValidator<PontosDeVendaDoContrato>, ValidadorDePontosDeVendaDoContrato>();
            serviceCollection.AddScoped<IValidator<FilialDoContrato>, ValidadorDeFilialDoContrato>();
            serviceCollection.AddScoped<IValidator<EquipamentoDeCartaoHistorico>, ValidadorDeEquipamentoDeCartaoHistorico>();
            // Keyed on the concrete List<TaxaParcelamento>, not on a single TaxaParcelamento or on
            // IEnumerable. The container matches the requested type exactly and does not apply the
            // variance declared on IValidator. A constructor asking for
            // IValidator<IEnumerable<TaxaParcelamento>> or IValidator<TaxaParcelamento> would not
            // receive this validator.
            serviceCollection.AddScoped<IValidator<List<TaxaParcelamento>>, ValidadorTaxaParcelamento>();
            serviceCollection.AddScoped<IValidator<ConsolidadorDeCartao>, ValidadorConsolidadorDeCartao>();
            serviceCollection.AddScoped<IValidator<EquipamentoDeCartao>, ValidacaoDeEquipamentoDeCartao>();
        }

        /// <summary>
        /// Validators for the electronic payment module: payment means, contracts, orders, partner
        /// bank accounts and contacts, bank configuration, return occurrences, approval
        /// administration, parameters, manual payments and bank entities.
        /// </summary>
        private static void AdicionarScopedDosValidadoresDoModuloPagamentoEletronico(IServiceCollection serviceCollection)
        {
            serviceCollection.AddScoped<IValidator<VinculoDeFormaDePgtoEMeioDePgto>, ValidadorDeVinculoDeFormaDePgtoEMeioDePgto>();
            // A consumer asking for IValidator<Boleto> receives ValidadorDePagamento. The lookup
            // key is the entity type, not the validator's name.
            serviceCollection.AddScoped<IValidator<Boleto>, ValidadorDePagamento>();
            serviceCollection.AddScoped<IValidator<MeioDePagamentoBoleto>, ValidadorDeMeioDePagamentoBoleto>();
            serviceCollection.AddScoped<IValidator<ContratoBancarioDePagamento>, ValidadorDeContratoBancarioDePagamento>();
            serviceCollection.AddScoped<IValidator<FormaDePagamentoDoContratoDePagamento>, ValidadorDeFormaDePagamentoDoContratoDePagamento>();
            serviceCollection.AddScoped<IValidator<OrdemDePagamento>, ValidadorDeOrdemDePagamento>();
            // Registered under the singular entity ContaBancariaDoParceiro, even though the
            // validator class name is plural. Consumers must ask for
            // IValidator<ContaBancariaDoParceiro>.
            serviceCollection.AddScoped<IValidator<ContaBancariaDoParceiro>, ValidadorDeContasBancariasDoParceiro>();
            serviceCollection.AddScoped<IValidator<MeioDePagamentoTransferencia>, ValidadorDeMeioDePagamentoTransferencia>();
            serviceCollection.AddScoped<IValidator<MeioDePagamentoTributoSemCodigoDeBarra>, ValidadorDeMeioDePagamentoTributoSemCodigoDeBarra>();
            serviceCollection.AddScoped<IValidator<ConfiguracaoDeBanco>, ValidadorDeConfiguracaoDeBanco>();
            serviceCollection.AddScoped<IValidator<FinalidadeDocOuTed>, ValidadorDeFinalidadeDeDocOuTed>();
            serviceCollection.AddScoped<IValidator<OcorrenciaDeRetorno>, ValidadorDeOcorrenciasDeRetorno>();
            serviceCollection.AddScoped<IValidator<TransferenciaEntreConta>, ValidadorDeTransferenciaEntreConta>();
            serviceCollection.AddScoped<IValidator<MeioDePagamentoOrdemDePagamentoADisposicao>, ValidadorDeMeioDePagamentoOrdemDePagamentoADisposicao>();
            serviceCollection.AddScoped<IValidator<AdministracaoAprovacao>, ValidadorDeAdministracaoAprovacao>();
            serviceCollection.AddScoped<IValidator<Parametro>, ValidadorParametro>();
            serviceCollection.AddScoped<IValidator<MeioDePagamentoPixQrCode>, ValidadorDeMeioDePagamentoPixQrCode>();
            serviceCollection.AddScoped<IValidator<ParceiroContato>, ValidadorContatoDoParceiro>();
            serviceCollection.AddScoped<IValidator<FilialDoContratoDePagamento>, ValidadorFilialContratoDePagamento>();
            serviceCollection.AddScoped<IValidator<PagamentoManual>, ValidadorPagamentoManual>();
            serviceCollection.AddScoped<IValidator<EntidadeBancaria>, ValidadorEntidadeBancaria>();

        }

        /// <summary>
        /// Adds the services shared across modules, then calls one routine per module. Shared types
        /// include file handling, ledger balances, branches, registration logs, enumerators,
        /// business-day due dates, the clock, user preferences, dynamic filters and email.
        /// </summary>
        private static void AdicionarScopedParaServicos(IServiceCollection serviceCollection)
        {
            // The domain file service and the infrastructure file service have separate
            // interfaces. Replacing one with a later registration leaves the other untouched.
            serviceCollection.AddScoped<IServicoDeArquivo, ServicoDeArquivo>();
            serviceCollection.AddScoped<IServicoSaldoContaContabil, ServicoSaldoContaContabil>();
            serviceCollection.AddScoped<IServicoDeFilial, ServicoDeFilial>();
            serviceCollection.AddScoped<IServicoDeInfraArquivo, ServicoDeInfraArquivo>();

            // The registration log service is scoped, so all entities saved within one scope share
            // one instance.
            serviceCollection.AddScoped<IServicoLogCadastro, ServicoLogCadastro>();

            serviceCollection.AddScoped<ITodosOsEnumeradores, TodosOsEnumeradores>();
            // The business-day due-date service is scoped like the rest. Any consumer in the same
            // scope receives the same instance.
            serviceCollection.AddScoped<IServicoVencimentoDiaUtil, ServicoVencimentoDiaUtil>();
            // Scoped rather than singleton, so every object resolved in one scope shares one
            // IRelogio. A test or host can substitute its own clock by adding an IRelogio
            // descriptor after this call, because the last descriptor wins.
            serviceCollection.AddScoped<IRelogio, Relogio>();
            serviceCollection.AddScoped<IServicoDePreferenciasDoUsuario, ServicoDePreferenciasDoUsuario>();
            serviceCollection.AddScoped<IServicoDeFiltroDinamico, ServicoDeFiltroDinamico>();
            // This validator sits among the shared services rather than in the validator routine.
            // It still resolves the same way, as a scoped IValidator<FiltroDinamico>.
            serviceCollection.AddScoped<IValidator<FiltroDinamico>, ValidadorDeFiltroDinamico>();
            serviceCollection.AddScoped<IServicoPropriedadeEmail, ServicoPropriedadeEmail>();

            // The email factory, each transport (SMTP, Microsoft Graph, Gmail) and the Microsoft
            // OAuth2 service each get their own interface. The container only builds what a
            // resolved constructor asks for, so a registered transport costs nothing until
            // something depends on it.
            serviceCollection.AddScoped<IFabricaEnvioDeEmail, FabricaEnvioDeEmail>();
            serviceCollection.AddScoped<IComunicacaoSmtp, ComunicacaoSmtp>();
            serviceCollection.AddScoped<IComunicacaoMicrosoftGraph, ComunicacaoMicrosoftGraph>();
            serviceCollection.AddScoped<IComunicacaoGmail, ComunicacaoGmail>();
            serviceCollection.AddScoped<IMicrosoftOAuth2Servico, MicrosoftOAuth2Servico>();

            // Module routines follow. Each only appends descriptors, and none registers a type
            // that another module routine also registers, so their order does not change which
            // implementation resolves.
            AdicionarScopedDosServicosDoModuloPagamentoEletronico(serviceCollection);
            AdicionarScopedDosServicosDoModuloConciliacaoDeCartao(serviceCollection);
            AdicionarScopedDosServicosDoModuloConciliacaoBancaria(serviceCollection);
            AdicionarScopedDosServicosDoModuloCobrancaBancaria(serviceCollection);
            AdicionarScopedDosServicosDoModuloConfiguracoesGerais(serviceCollection);
            AdicionarScopedDosServicosDoModuloAdministracaoAprovacoes(serviceCollection);
            AdicionarScopedDosServicosDoModuloIntegracaoVanOnline(serviceCollection);
            AdicionarScopedDosServicosDoModuloAnaliseFinanceira(serviceCollection);
            AdicionarScopedDosServicosDoModuloAdministracoesDeCredito(serviceCollection);
            AdicionarScopedDosServicosSbo(serviceCollection);
        }

        /// <summary>
        /// SAP configuration and document services. The SBO cost-center service is not registered
        /// here; it is added in the billing routine.
        /// </summary>
        private static void AdicionarScopedDosServicosSbo(IServiceCollection serviceCollection)
        {
            serviceCollection.AddScoped<IServicoDeConfiguracoesDoSap, ServicoDeConfiguracoesDoSap>();
            serviceCollection.AddScoped<IServicoDocumentoSap, ServicoDocumentoSap>();

        }

        /// <summary>
        /// Financial analysis parameters, flow views and flow-view analysis. The flow-view
        /// validator and the partner-category link service are registered in the analysis validator
        /// routine instead.
        /// </summary>
        private static void AdicionarScopedDosServicosDoModuloAnaliseFinanceira(IServiceCollection serviceCollection)
        {
            serviceCollection.AddScoped<IServicoParametroAnaliseFinanceira, ServicoParametroAnaliseFinanceira>();
            serviceCollection.AddScoped<IServicoDeVisaoFluxo, ServicoDeVisaoFluxo>();
            serviceCollection.AddScoped<IServicoDeAnaliseVisaoFluxo, ServicoDeAnaliseVisaoFluxo>();
        }

        /// <summary>
        /// Online VAN integration. Interface mappings for the API service, origin factory,
        /// integration service and VAN entity service sit alongside one concrete type.
        /// </summary>
        private static void AdicionarScopedDosServicosDoModuloIntegracaoVanOnline(IServiceCollection serviceCollection)
        {

            serviceCollection.AddScoped<IServicoApiDeIntegracaoVanOnline, ServicoApiDeIntegracaoVanOnline>();
            serviceCollection.AddScoped<IFabricaDeOrigemIntegracaoVanApi, FabricaDeOrigemIntegracaoVanApi>();
            serviceCollection.AddScoped<IServicoIntegracaoVanApi, ServicoIntegracaoVanApi>();
            serviceCollection.AddScoped<IIntegracaoVanOnline, IntegracaoVanOnline>();
            serviceCollection.AddScoped<IServicoVanOnlineApi, ServicoVanOnlineApi>();
            // Self-registration with no interface. IntegracaoVanOnlineApis can only be injected by
            // asking for that class type, and it is scoped like the mapped services.
            serviceCollection.AddScoped<IntegracaoVanOnlineApis>();
        }

        /// <summary>
        /// Approval administration has one service in this module. The matching payment and billing
        /// validators are registered in their own validator routines.
        /// </summary>
        private static void AdicionarScopedDosServicosDoModuloAdministracaoAprovacoes(IServiceCollection serviceCollection)
        {
            serviceCollection.AddScoped<IServicoAdministracaoAprovacao, ServicoAdministracaoAprovacao>();
        }

        /// <summary>
        /// General configuration services: processing logs, general parameters and certificates.
        /// The certificate validator sits in the billing validator routine.
        /// </summary>
        private static void AdicionarScopedDosServicosDoModuloConfiguracoesGerais(IServiceCollection serviceCollection)
        {
            serviceCollection.AddScoped<IServicoProcessamentoLogs, ServicoProcessamentoLogs>();
            serviceCollection.AddScoped<IServicoDeParametrosGerais, ServicoDeParametrosGerais>();
            serviceCollection.AddScoped<IServicoCertificado, ServicoCertificado>();
        }

        /// <summary>
        /// The largest routine. It covers billing services, boleto import readers, renegotiation,
        /// online boleto registration, printing, check custody, webhooks and WhatsApp messaging. It
        /// also registers one validator and the local company type.
        /// </summary>
        private static void AdicionarScopedDosServicosDoModuloCobrancaBancaria(IServiceCollection serviceCollection)
        {
            serviceCollection.AddScoped<IServicoDeDocumentoImpressao, ServicoDeDocumentoImpressao>();
            // Two current-account types are registered here under different interfaces:
            // IServicoDeContaCorrente and IContaCorrenteCobranca. Each key yields its own scoped
            // instance.
            serviceCollection.AddScoped<IServicoDeContaCorrente, ServicoDeContaCorrente>();
            serviceCollection.AddScoped<IContaCorrenteCobranca, ContaCorrenteCobranca>();
            serviceCollection.AddScoped<IServicoDeContratoBancario, ServicoDeContratoBancario>();
            serviceCollection.AddScoped<IServicoCobrancaLayout, ServicoCobrancaLayout>();
            serviceCollection.AddScoped<IServicoDeRetornoDeDebitoCc, ServicoDeRetornoDeDebitoCc>();
            serviceCollection.AddScoped<IServicoEmpresaEmailPorProjeto, ServicoEmpresaEmailPorProjeto>();
            serviceCollection.AddScoped<IServicoDeArquivoCobranca, ServicoDeArquivoCobranca>();
            serviceCollection.AddScoped<IServicoDeEmpresaLocal, ServicoDeEmpresaLocal>();
            serviceCollection.AddScoped<IServicoDeBoletoDeCobranca, ServicoDeBoletoDeCobranca>();
            serviceCollection.AddScoped<IServicoDeParametroDeCobranca, ServicoDeParametroDeCobranca>();
            serviceCollection.AddScoped<IServicoDeRetornoBancoConfiguracao, ServicoDeRetornoBancoConfiguracao>();
            serviceCollection.AddScoped<IServicoDeInstrucaoDeProtesto, ServicoDeInstrucaoDeProtesto>();
            // The SBO cost-center service is registered in the billing routine rather than in the
            // SBO routine. Removing this routine would leave that service unregistered.
            serviceCollection.AddScoped<IServicoDeSboCentroDeCusto, ServicoDeSboCentroDeCusto>();
            serviceCollection.AddScoped<IServicoDeRetornoDeCobranca, ServicoDeRetornoDeCobranca>();
            serviceCollection.AddScoped<IServicoDeEncargoRecebido, ServicoDeEncargoRecebido>();
            serviceCollection.AddScoped<IServicoDeRemessaDeCobranca, ServicoDeRemessaDeCobranca>();
            serviceCollection.AddScoped<IServicoDeConfiguracoesGerais, ServicoDeConfiguracoesGerais>();
            serviceCollection.AddScoped<IServicoDeDocumentoImpressao, ServicoDeDocumentoImpressao>();
            serviceCollection.AddScoped<IServicoDeDanfeXml, ServicoDeDanfeXml>();
            serviceCollection.AddScoped<IServicoDeLocalizacaoDeArquivoFiscal, ServicoDeLocalizacaoDeArquivoFiscal>();
            serviceCollection.AddScoped<IServicoDeDadosFiscais, ServicoDeDadosFiscais>();
            serviceCollection.AddScoped<IServicoDeEnvioDeEmail, ServicoDeEnvioDeEmail>();
            serviceCollection.AddScoped<IServicoImportacaoBoletos, ServicoImportacaoBoletos>();
            // The boleto import line reader has its own interface. The line entity it produces,
            // BoletosImportacaoLinha, is validated through the key registered in the billing
            // validator routine.
            serviceCollection.AddScoped<ILayoutLeitorBoletoImportacao, LayoutLeitorBoletoImportacao>();
            serviceCollection.AddScoped<IServicoRenegociacao, ServicoRenegociacao>();
            serviceCollection.AddScoped<IServicoDeAdministracaoAprovacaoCobranca, ServicoDeAdministracaoAprovacaoCobranca>();
            serviceCollection.AddScoped<IServicoDeRenegociacaoParametro, ServicoDeRenegociacaoParametro>();
            serviceCollection.AddScoped<IRegistroOnlineCobranca, RegistroOnlineCobranca>();
            serviceCollection.AddScoped<IServicoApiDeRegistroDeBoletoOnline, ServicoApiDeRegistroDeBoletoOnline>();
            serviceCollection.AddScoped<IImpressaoBoleto, ImpressaoBoleto>();
            serviceCollection.AddScoped<IServicoDeMigracaoDeDados, ServicoDeMigracaoDeDados>();
            serviceCollection.AddScoped<IServicoDeTemplateEmail, ServicoDeTemplateEmail>();
            serviceCollection.AddScoped<IImpressaoDeRelatorioRenegociacao, ImpressaoDeRelatorioRenegociacao>();

            serviceCollection.AddScoped<IServicoDeBoletoAvulso, ServicoDeBoletoAvulso>();
            // Avulso boleto imports use their own reader interface, separate from
            // ILayoutLeitorBoletoImportacao above. Changing one reader does not affect the other.
            serviceCollection.AddScoped<ILeitorDeBoletoAvulsoImportacao, LeitorDeBoletoAvulsoImportacao>();
            serviceCollection.AddScoped<IServicoDeBaixarContaAReceber, ServicoDeBaixarContaAReceber>();
            // The webhook integration is reachable through IIntegracaoWebHook.
            // IntegracaoWebHookApis and RegistrosOnlineCobrancaApis below are concrete
            // self-registrations, injectable only by their class type.
            serviceCollection.AddScoped<IIntegracaoWebHook, IntegracaoWebHook>();
            serviceCollection.AddScoped<IServicoWebHook, ServicoWebHook>();
            serviceCollection.AddScoped<IntegracaoWebHookApis>();
            serviceCollection.AddScoped<RegistrosOnlineCobrancaApis>();
            serviceCollection.AddScoped<IServicoCustodiaCheque, ServicoCustodiaCheque>();
            serviceCollection.AddScoped<IServicoCustodiaDeChequeRemessa, ServicoCustodiaDeChequeRemessa>();
            serviceCollection.AddScoped<IServicoCustodiaDeChequeRetorno, ServicoCustodiaDeChequeRetorno>();
            serviceCollection.AddScoped<IServicoWhatsAppMensagem, ServicoWhatsAppMensagem>();
            serviceCollection.AddScoped<IServicoRenegociacaoLayoutRelatorio, ServicoRenegociacaoLayoutRelatorio>();
            // A validator added inside a service routine. Consumers ask for
            // IValidator<RenegociacaoLayoutRelatorio> exactly as for validators registered in the
            // validator routines.
            serviceCollection.AddScoped<IValidator<RenegociacaoLayoutRelatorio>, ValidadorDeRenegociacaoLayoutRelatorio>();
            // EmpresaLocal is registered both as itself and as IEmpresaLocal. These are two
            // independent descriptors, so in one scope a consumer of EmpresaLocal and a consumer
            // of IEmpresaLocal receive different instances. State set through one is not seen
            // through the other.
            serviceCollection.AddScoped<EmpresaLocal>();
            serviceCollection.AddScoped<IEmpresaLocal, EmpresaLocal>();
        }

        /// <summary>
        /// Credit administration: agreements, layouts, remittances, returns, current accounts, the
        /// online integration, scores, score reports and partner data remittances.
        /// </summary>
        private static void AdicionarScopedDosServicosDoModuloAdministracoesDeCredito(IServiceCollection serviceCollection)
        {
            serviceCollection.AddScoped<IServicoDeConvenioAdminCredito, ServicoDeConvenioAdminCredito>();
            serviceCollection.AddScoped<IServicoAdminCreditoLayout, ServicoAdminCreditoLayout>();
            serviceCollection.AddScoped<IServicoAdminCreditoRemessa, ServicoAdminCreditoRemessa>();
            serviceCollection.AddScoped<IServicoDeAdminCredito, ServicoDeAdminCredito>();
            // IAdministracaoCredito and IServicoDeAdminCredito are separate keys with separate
            // implementations. Each is built once per scope only when something asks for it.
            serviceCollection.AddScoped<IAdministracaoCredito, AdministracaoCredito>();
            serviceCollection.AddScoped<IServicoAdminCreditoRetorno, ServicoAdminCreditoRetorno>();
            serviceCollection.AddScoped<IServicoDeContaCorrenteAdminCredito, ServicoDeContaCorrenteAdminCredito>();
            serviceCollection.AddScoped<IIntegracaoAdminCreditoOnline, IntegracaoAdminCreditoOnline>();
            serviceCollection.AddScoped<IServicoAdministracaoCreditoScore, ServicoAdministracaoCreditoScore>();
            serviceCollection.AddScoped<IServicoRelatorioScore, ServicoRelatorioScore>();
            serviceCollection.AddScoped<IServicoRemessaDadosParceiros, ServicoRemessaDadosParceiros>();
            serviceCollection.AddScoped<IServicoDeConvenioAdminCredito, ServicoDeConvenioAdminCredito>();
        }

        /// <summary>
        /// Bank reconciliation: statement services, statement files, configuration, processing and
        /// online statement import through an API service and an origin factory.
        /// </summary>
        private static void AdicionarScopedDosServicosDoModuloConciliacaoBancaria(IServiceCollection serviceCollection)
        {
            serviceCollection.AddScoped<IServicoDeExtratoBancario, ServicoDeExtratoBancario>();
            serviceCollection.AddScoped<IExtratoArquivo, ExtratoArquivo>();
            serviceCollection.AddScoped<IServicoDeExtratoConfiguracao, ServicoDeExtratoConfiguracao>();
            serviceCollection.AddScoped<IServicoDeProcessamentoDeExtrato, ServicoDeProcessamentoDeExtrato>();
            serviceCollection.AddScoped<IServicoApiDeExtratoBancarioOnline, ServicoApiDeExtratoBancarioOnline>();
            serviceCollection.AddScoped<IFabricaDeOrigemDeImportacaoDeExtratoApi, FabricaDeOrigemDeImportacaoDeExtratoApi>();
            serviceCollection.AddScoped<IExtratoBancarioOnline, ExtratoBancarioOnline>();
            // Concrete self-registration. ExtratoBancarioOnlineApis can only be injected by asking
            // for that class type.
            serviceCollection.AddScoped<ExtratoBancarioOnlineApis>();

        }

        /// <summary>
        /// Card reconciliation: layouts, plain and JSON file readers, the web service, plain and
        /// JSON layout identification, contracts, imports, movements, equipment,
        /// remittance/statement and contract products.
        /// </summary>
        private static void AdicionarScopedDosServicosDoModuloConciliacaoDeCartao(IServiceCollection serviceCollection)
        {
            serviceCollection.AddScoped<IServicoDeLayoutDeConciliacaoDeCartao, ServicoDeLayoutDeConciliacaoDeCartao>();
            // Conversor is bound to the broad IConversor key. Any IConversor registration appended
            // later would replace it wherever a single instance is resolved.
            serviceCollection.AddScoped<IConversor, Conversor>();
            serviceCollection.AddScoped<IConciliacaoCartaoWebService, ConciliacaoCartaoWebService>();
            serviceCollection.AddScoped<IConciliacaoCartaoArquivo, ConciliacaoDeCartaoAquivo>();
            // The JSON file reader and the JSON layout identifier have their own interfaces. The
            // plain and JSON paths resolve independently, each scoped.
            serviceCollection.AddScoped<IConciliacaoCartaoArquivoJson, ConciliacaoDeCartaoArquivoJson>();
            serviceCollection.AddScoped<IConciliacaoCartao, ConciliacaoCartao>();
            serviceCollection.AddScoped<IConciliacaoDeCartaoIdentificaLayout, ConciliacaoDeCartaoIdentificaLayout>();
            serviceCollection.AddScoped<IServicoDeContratoDeCartaoDeCredito, ServicoDeContratoDeCartaoDeCredito>();
            serviceCollection.AddScoped<IServicoDeImportacaoDeMovimentoDeCartao, ServicoDeImportacaoDeMovimentoDeCartao>();
            serviceCollection.AddScoped<IServicoDeMovimentoDeCartao, ServicoDeMovimentoDeCartao>();
            serviceCollection.AddScoped<IServicoDeEquipamentoDeCartao, ServicoDeEquipamentoDeCartao>();
            serviceCollection.AddScoped<IConciliacaoDeCartaoIdentificaLayoutJson, ConciliacaoDeCartaoIdentificaLayoutJson>();
            serviceCollection.AddScoped<IFabricaDeOrigemDeImportacaoDeCartao, FabricaDeOrigemDeImportacaoDeCartao>();
            serviceCollection.AddScoped<IServicoRemessaEExtrato, ServicoRemessaEExtrato>();
            serviceCollection.AddScoped<IServicoProdutoDoContrato, ServicoProdutoDoContrato>();
        }

        /// <summary>
        /// This routine mixes lifetimes. ServicoDePagamento, ServicoDeParcela and
        /// ServicoDeParametro are transient, so each resolution builds a new instance. Everything
        /// else here is scoped.
        /// </summary>
        private static void AdicionarScopedDosServicosDoModuloPagamentoEletronico(IServiceCollection serviceCollection)
        {
            // Transient: two consumers in the same scope get separate ServicoDePagamento
            // instances. A scoped consumer keeps the one it received for as long as that consumer
            // lives.
            serviceCollection.AddTransient<IServicoDePagamento, ServicoDePagamento>();
            serviceCollection.AddScoped<IServicoDeAutorizacaoDePeriodoContabil, ServicoDeAutorizacaoDePeriodoContabil>();
            serviceCollection.AddScoped<IServicoDeOrdemDePagamento, ServicoDeOrdemDePagamento>();
            // The concrete class is its own service type, which is the same as the single-type
            // overload. There is no interface key, so consumers must depend on
            // ServicoDeVinculoDeFormaPgtoEMeioPgto itself.
            serviceCollection.AddScoped<ServicoDeVinculoDeFormaPgtoEMeioPgto, ServicoDeVinculoDeFormaPgtoEMeioPgto>();
            serviceCollection.AddScoped<IServicoDeParceiro, ServicoDeParceiro>();
            // Self-registered. ServicoDeConfiguracaoDosBancos is injectable only by its class type
            // and is shared within a scope.
            serviceCollection.AddScoped<ServicoDeConfiguracaoDosBancos>();
            // Transient, like ServicoDePagamento. Every constructor that takes IServicoDeParcela
            // gets its own ServicoDeParcela, even within one scope.
            serviceCollection.AddTransient<IServicoDeParcela, ServicoDeParcela>();
            serviceCollection.AddScoped<IServicoDeRetornoDePagamento, ServicoDeRetornoDePagamento>();
            // ServicoDeDda is registered here as itself and again below under IServicoDeDda. The
            // descriptors are separate, so one scope can hold two ServicoDeDda instances, one per
            // key.
            serviceCollection.AddScoped<ServicoDeDda>();
            // Resolving ContratoBancarioDePagamento makes the container construct this type
            // through its constructor, once per scope. Its validator is registered under
            // IValidator<ContratoBancarioDePagamento> in the payment validator routine.
            serviceCollection.AddScoped<ContratoBancarioDePagamento>();
            serviceCollection.AddScoped<IServicoDoContrato, ServicoDoContrato>();
            serviceCollection.AddScoped<IServicoDeGeracaoDeArquivoDeRemessa, ServicoDeGeracaoDeArquivoDeRemessa>();
            serviceCollection.AddScoped<IServicoDeTransferenciaEntreConta, ServicoDeTransferenciaEntreConta>();
            serviceCollection.AddScoped<IServicoComprovanteDePagamento, ServicoComprovanteDePagamento>();
            serviceCollection.AddScoped<IServicoDeTransferenciaParaCliente, ServicoDeTransferenciaParaCliente>();
            serviceCollection.AddScoped<IServicoDeAlteracaoDeSituacaoDeTransferencia, ServicoDeAlteracaoDeSituacaoDeTransferencia>();
            serviceCollection.AddScoped<IServicoDeParcelasCliente, ServicoDeParcelasCliente>();
            serviceCollection.AddScoped<IServicoDeDda, ServicoDeDda>();
            serviceCollection.AddScoped<IImpressaoDeComprovante, ImpressaoDeComprovante>();
            serviceCollection.AddScoped<IServicoRelatorioPagamento, ServicoRelatorioPagamento>();
            serviceCollection.AddScoped<IServicoApiDePagamentoOnline, ServicoApiDePagamentoOnline>();
            serviceCollection.AddScoped<IPagamentoOnline, PagamentoOnline>();
            // Transient: each resolution of IServicoDeParametro creates a fresh
            // ServicoDeParametro. Nothing is shared between consumers, even inside one scope.
            serviceCollection.AddTransient<IServicoDeParametro, ServicoDeParametro>();
            serviceCollection.AddScoped<IServicoPagamentoOnline, ServicoPagamentoOnline>();
            serviceCollection.AddScoped<IServicoAprovacaoPagamento, ServicoAprovacaoPagamento>();
            // PagamentoOnlineApis and NomeDeArquivoDeRemessa below are concrete
            // self-registrations, scoped and injectable only by their own class types.
            serviceCollection.AddScoped<PagamentoOnlineApis>();
            serviceCollection.AddScoped<NomeDeArquivoDeRemessa>();
            serviceCollection.AddScoped<IServicoOcorrenciaPagamento, ServicoOcorrenciaPagamento>();

            // Online DDA chain: a concrete Apis type plus interface mappings for the API service,
            // the online DDA and its origin factory, mirroring the online statement and VAN
            // chains.
            serviceCollection.AddScoped<DdaOnlineApis>();
            serviceCollection.AddScoped<IServicoApiDeDdaOnline, ServicoApiDeDdaOnline>();
            serviceCollection.AddScoped<IDdaOnline, DdaOnline>();
            serviceCollection.AddScoped<IFabricaDeOrigemDeImportacaoDeDdaApi, FabricaDeOrigemDeImportacaoDeDdaApi>();
            // The processing-block log and payment-block services have separate interfaces. Each
            // is built once per scope, only when a constructor in that scope asks for it.
            serviceCollection.AddScoped<IServicoDeLogBloqueioProcessamento, ServicoDeLogBloqueioProcessamento>();
            serviceCollection.AddScoped<IServicoDeBloqueioDePagamento, ServicoDeBloqueioDePagamento>();
        }
    }
}
