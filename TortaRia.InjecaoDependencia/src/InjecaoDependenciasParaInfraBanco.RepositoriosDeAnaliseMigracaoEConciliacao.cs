/*
 * Wires the database repositories for financial analysis, VAN online integration, data migration,
 * general parameters, card reconciliation and bank reconciliation into a
 * Microsoft.Extensions.DependencyInjection service collection. Each call pairs a domain repository
 * interface with an implementation class from the matching Linq2Db infrastructure namespace. The
 * six private static methods share no state beyond the collection passed in. Because they are
 * private, only members of this partial static class can invoke them. Every registration here is
 * scoped, so the container builds at most one instance per registration inside each scope.
 */
using MeldeVel.Dominio.AnalisesFinanceiras.AnalisesDeFluxo;
using MeldeVel.Dominio.AnalisesFinanceiras.Categorias;
using MeldeVel.Dominio.AnalisesFinanceiras.Parametros;
using MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Comum.TiposDeComunicacao;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento;
using MeldeVel.Dominio.ConciliacaoDeCartao.Bandeiras;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.FiliaisDoContrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.PontosDeVenda;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.ProdutosDoContrato.TaxasParcelamento;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao.TiposDeExtrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.Equipamentos;
using MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato;
using MeldeVel.Dominio.ConciliacaoDeCartao.MotivoDeAjuste;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.Operadoras;
using MeldeVel.Dominio.ConciliacaoDeCartao.StatusDeCredito;
using MeldeVel.Dominio.ConciliacaoDeCartao.StatusDeMovimentosDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.TipoDeAjuste;
using MeldeVel.Dominio.ConciliacaoDeCartao.TipoDeCaptura;
using MeldeVel.Dominio.ConciliacaoDeCartao.TipoDeMovimentoDeVendaCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.TipoDeTransacao;
using MeldeVel.Dominio.ConciliacaoDeCartao.TiposDeAutenticacao;
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao;
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank;
using MeldeVel.Dominio.IntegracaosVanOnline;
using MeldeVel.Dominio.IntegracaosVanOnline.Vans;
using MeldeVel.Dominio.ParametroGerais;
using MeldeVel.Infra.BancoDeDados.Linq2Db.AnalisesFinanceiras.AnalisesDeFluxo;
using MeldeVel.Infra.BancoDeDados.Linq2Db.AnalisesFinanceiras.Categorias;
using MeldeVel.Infra.BancoDeDados.Linq2Db.AnalisesFinanceiras.Parametros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.AnalisesFinanceiras.VisaosFluxo;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoBancaria.Processamentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.Bandeiras;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.Contratos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.Contratos.FiliaisDoContrato;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.Contratos.PontosDeVenda;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.Contratos.ProdutosDoContrato;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.Contratos.ProdutosDoContrato.TaxasParcelamento;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.Contratos.TiposDeExtrato;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.Consolidadores;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.Equipamentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.ImportacaoMovimentoCartao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.MotivosDeAjuste;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.MovimentosCartao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.Operadoras;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.StatusDeCredito;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.StatusMovimentoDeCartao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.TipoDeCaptura;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.TiposDeAjuste;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.TiposAutenticacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.TiposComunicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.TiposDeMovimentoDeCartao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.TiposDeTransacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ProcessosDeMigracao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ProcessosDeMigracao.B1Bank;
using MeldeVel.Infra.BancoDeDados.Linq2Db.IntegracaosVanOnline;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ParametroGerais;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.InjecaoDependencia;

public static partial class InjecaoDependenciasParaInfraBanco
{
    /// <summary>
    /// Registers the financial analysis repositories: the analysis parameters, the flow views with
    /// their filter dimensions, the view analyses and the financial categories. Order among these
    /// lines does not matter, because each targets a distinct service type and nothing is resolved
    /// until the provider is built and queried.
    /// </summary>
    private static void AdicionarScopedDosRepositoriosAnaliseFinanceira(IServiceCollection serviceCollection)
    {
        // Scoped lifetime means a consumer registered as a singleton that takes one of these
        // repositories would keep the first scope's instance past that scope's disposal. Keep
        // consumers scoped or transient.
        serviceCollection.AddScoped<ITodosOsParametroAnaliseFinanceira, TodosOsParametroAnaliseFinanceira>();
        serviceCollection.AddScoped<ITodasAsVisaoFluxo, TodasAsVisaoFluxo>();
        serviceCollection.AddScoped<ITodasAsVisaoFluxoCategoriaFinanceira, TodasAsVisaoFluxoCategoriaFinanceira>();
        serviceCollection.AddScoped<ITodasAsVisaoFluxoContaCaixa, TodasAsVisaoFluxoContaCaixa>();
        serviceCollection.AddScoped<ITodasAsVisaoFluxoFilial, TodasAsVisaoFluxoFilial>();
        serviceCollection.AddScoped<ITodasAsVisaoFluxoSituacaoBoleto, TodasAsVisaoFluxoSituacaoBoleto>();
        serviceCollection.AddScoped<ITodosOsVisaoFluxoAgrupamento, TodosOsVisaoFluxoAgrupamento>();
        serviceCollection.AddScoped<ITodosOsVisaoFluxoItemFluxo, TodosOsVisaoFluxoItemFluxo>();
        serviceCollection.AddScoped<ITodosOsVisaoFluxoProjeto, TodosOsVisaoFluxoProjeto>();
        serviceCollection.AddScoped<ITodosOsVisaoFluxoStatusBoleto, TodosOsVisaoFluxoStatusBoleto>();
        serviceCollection.AddScoped<ITodosOsVisaoFluxoUsuario, TodosOsVisaoFluxoUsuario>();
        serviceCollection.AddScoped<ITodasAsAnaliseVisaoFluxo, TodasAsAnaliseVisaoFluxo>();
        serviceCollection.AddScoped<ITodasAsCategoriaFinanceira, TodasAsCategoriaFinanceira>();
        serviceCollection.AddScoped<ITodasAsVisaoFluxoContasParaDesconsiderar, TodasAsVisaoFluxoContasParaDesconsiderar>();
        serviceCollection.AddScoped<ITodosOsVisaoFluxoTipoDeDocumento, TodosOsVisaoFluxoTipoDeDocumento>();
        // TodasAsCategoriaFinanceira is registered a second time, here as a selection list of
        // categories. Each AddScoped call is its own registration, so one scope that resolves both
        // this and ITodasAsCategoriaFinanceira gets two separate instances, not a shared one. The
        // generic argument is written with its full namespace so that it binds to the domain
        // category type whatever else the imports bring in.
        serviceCollection.AddScoped<ITodasListaDeSelecao<MeldeVel.Dominio.AnalisesFinanceiras.Categorias.CategoriaFinanceira>, TodasAsCategoriaFinanceira>();
    }

    /// <summary>
    /// Registers the three repositories for the VAN online integration: call history, return
    /// history and the VAN API definitions.
    /// </summary>
    private static void AdicionarScopedDosRepositoriosIntegracaoVanOnline(IServiceCollection serviceCollection)
    {
        serviceCollection.AddScoped<ITodosOsHistoricoIntegracaoVanApi, TodosOsHistoricoIntegracaoVanApi>();
        serviceCollection.AddScoped<ITodosHistoricoIntegracaoVanRetornoApi, TodosHistoricoIntegracaoVanRetornoApi>();
        serviceCollection.AddScoped<ITodasAsVanOnlineApi, TodasAsVanOnlineApi>();
    }

    /// <summary>
    /// Registers the data migration repositories, covering the migrated billing slips and the
    /// B1Bank slips, installments, wallets and wallet layouts with their lines.
    /// </summary>
    private static void AdicionarScopedDosRepositoriosMigracaoDados(IServiceCollection serviceCollection)
    {
        serviceCollection.AddScoped<ITodosOsBoletoMigracao, TodosOsBoletoMigracao>();
        serviceCollection.AddScoped<ITodosOsBoletoB1Bank, TodosOsBoletoB1Bank>();
        serviceCollection.AddScoped<ITodosOsBoletoParcelaB1Bank, TodosOsBoletoParcelaB1Bank>();
        serviceCollection.AddScoped<ITodosOsCarteiraB1Bank, TodosOsCarteiraB1Bank>();
        serviceCollection.AddScoped<ITodosOsCarteiraLayoutB1Bank, TodosOsCarteiraLayoutB1Bank>();
        serviceCollection.AddScoped<ITodosOsCarteiraLayoutLinhaB1Bank, TodosOsCarteiraLayoutLinhaB1Bank>();
        // ITodasListaDeSelecao is generic, so each closed type (CarteiraB1Bank here,
        // CategoriaFinanceira and ExtratoConfiguracao elsewhere in this class) is a separate
        // service and these registrations do not collide. A second AddScoped for the same closed
        // type would make the later one win when a single instance is resolved. Resolving
        // IEnumerable of that type would yield both.
        serviceCollection.AddScoped<ITodasListaDeSelecao<CarteiraB1Bank>, TodosOsCarteiraB1Bank>();
        serviceCollection.AddScoped<TodosOsBoletoMigracao>();
    }

    /// <summary>
    /// Only the general parameters repository is registered here, under its single interface.
    /// </summary>
    private static void AdicionarScopedDosRepositoriosDoModuloConfiguracoesGerais(IServiceCollection serviceCollection)
    {
        serviceCollection.AddScoped<ITodosOsParametrosGerais, TodosOsParametrosGerais>();
    }

    /// <summary>
    /// Registers the card reconciliation repositories: contracts and their statement types,
    /// products, points of sale, branches and installment rates, plus lookup tables, imports,
    /// movements, receipts, equipment and the sales and statement integration. Each interface
    /// appears once, so none of these lines overrides another.
    /// </summary>
    private static void AdicionarScopedDosRepositoriosDoModuloConciliacaoDeCartao(IServiceCollection serviceCollection)
    {
        serviceCollection.AddScoped<ITodosTipoDeComunicacao, TodosTipoDeComunicacao>();
        serviceCollection.AddScoped<ITodosTipoDeAutenticacao, TodosTipoDeAutenticacao>();
        serviceCollection.AddScoped<ITodosOsContratosDeCartaoDeCredito, TodosOsContratosDeCartaoDeCredito>();
        serviceCollection.AddScoped<ITodosOsTiposDeExtratoDoContrato, TodosOsTiposDeExtratoDoContrato>();
        serviceCollection.AddScoped<ITodosOsProdutosDoContrato, TodosOsProdutosDoContrato>();
        serviceCollection.AddScoped<ITodosPontosDeVendaDoContrato, TodosPontosDeVendaDoContrato>();
        serviceCollection.AddScoped<ITodosConsolidadorDeCartao, TodosConsolidadorDeCartao>();
        serviceCollection.AddScoped<ITodasAsOperadoras, TodasAsOperadoras>();
        serviceCollection.AddScoped<ITodasAsBandeiras, TodasAsBandeiras>();
        serviceCollection.AddScoped<ITodosTiposDeAjuste, TodosTiposDeAjuste>();
        serviceCollection.AddScoped<ITodosMotivosDeAjuste, TodosMotivosDeAjuste>();
        serviceCollection.AddScoped<ITodosTiposDeTransacao, TodosTiposDeTransacao>();
        serviceCollection.AddScoped<ITodosStatusDeCreditoDaOperadora, TodosStatusDeCreditoDaOperadora>();
        serviceCollection.AddScoped<ITodosTiposDeCaptura, TodosTiposDeCaptura>();
        serviceCollection.AddScoped<ITodasImportacaoDeMovimentoDeCartao, TodasImportacaoDeMovimentoDeCartao>();
        serviceCollection.AddScoped<ITodasImportacaoDeMovimentoDeCartaoLinha, TodasImportacaoDeMovimentoDeCartaoLinha>();
        serviceCollection.AddScoped<ITodosOsMovimentoDeCartaoHistorico, TodosOsMovimentoDeCartaoHistorico>();
        serviceCollection.AddScoped<ITodosMovimentoDeCartao, TodosMovimentoDeCartao>();
        // The class bound to ITodosComprovanteDeCartaoDoSap does not follow the interface's name.
        // Swapping which implementation answers that interface is done by changing only this line.
        serviceCollection.AddScoped<ITodosComprovanteDeCartaoDoSap, TodosOsComprovanteCartaoDoSapSemDi>();
        serviceCollection.AddScoped<ITodosComprovanteDeCartao, TodosComprovanteDeCartao>();
        serviceCollection.AddScoped<ITodasOrigemContaContabilCartao, TodasOrigemContaContabilCartao>();
        serviceCollection.AddScoped<ITodosStatusDoContratoDeCartao, TodosStatusDoContratoDeCartao>();
        serviceCollection.AddScoped<ITodoTipoDeConciliacaoDeCartao, TodoTipoDeConciliacaoDeCartao>();
        serviceCollection.AddScoped<ITodosStatusDoMovimentoDeCartao, TodosStatusDoMovimentoDeCartao>();
        serviceCollection.AddScoped<ITodosTipoDeMovimentoDeVendaComCartao, TodosTipoDeMovimentoDeVendaComCartao>();
        serviceCollection.AddScoped<ITodosTipoDeIdenticadorDeComprovante, TodosTipoDeIdenticadorDeComprovante>();
        serviceCollection.AddScoped<ITodosTipoDeConsolidadorDeCartao, TodosTipoDeConsolidadorDeCartao>();
        serviceCollection.AddScoped<ITodosComprovanteDeCartaoLog, TodosComprovanteDeCartaoLog>();
        serviceCollection.AddScoped<ITodasAsFilialDoContrato, TodasAsFilialDoContrato>();
        serviceCollection.AddScoped<ITodosOsEquipementoDeCartao, TodosOsEquipementoDeCartao>();
        serviceCollection.AddScoped<ITodosOsEquipementoDeCartaoHistorico, TodosOsEquipementoDeCartaoHistorico>();
        // Installment rates belong to the contract products namespace but are registered as their
        // own repository, so they are injected apart from ITodosOsProdutosDoContrato.
        serviceCollection.AddScoped<ITodasAsTaxaParcelamento, TodasAsTaxaParcelamento>();

        //Integração de venda e Extrato
        serviceCollection.AddScoped<ITodosOsMovimentoDeVendaEExtrato, TodosOsMovimentoDeVendaEExtrato>();
        // Remittances and their lines have separate repositories. A consumer that works with both
        // resolves each one from the same scope.
        serviceCollection.AddScoped<ITodasAsRemessaEExtrato, TodasAsRemessaEExtrato>();
        serviceCollection.AddScoped<ITodasAsRemessaEExtratoLinha, TodasAsRemessaEExtratoLinha>();
        serviceCollection.AddScoped<ITodosOsCamposDeUsuarioRemessaEExtrato, TodosOsCamposDeUsuarioRemessaEExtrato>();
        // As with the migration repository, the line repository is also exposed as its concrete
        // type. Both this registration and ITodasAsRemessaEExtratoLinha exist, and each yields its
        // own instance per scope.
        serviceCollection.AddScoped<TodasAsRemessaEExtratoLinha>();
    }

    /// <summary>
    /// Registers the bank reconciliation repositories: statement configurations with their
    /// categories, accounts, ledger account history and API parameters, then the statement
    /// processing runs, their lines and history.
    /// </summary>
    private static void AdicionarScopedDosRepositoriosDoModuloConciliacaoBancaria(IServiceCollection serviceCollection)
    {
        serviceCollection.AddScoped<ITodosOsExtratoConfiguracao, TodosOsExtratoConfiguracao>();
        serviceCollection.AddScoped<ITodosOsExtratoConfiguracaoCategoria, TodosOsExtratoConfiguracaoCategoria>();
        serviceCollection.AddScoped<ITodosOsExtratoConfiguracaoCategoriaConta, TodosOsExtratoConfiguracaoCategoriaConta>();
        serviceCollection.AddScoped<ITodosOsExtratoConfiguracaoHistoricoContaContabil, TodosOsExtratoConfiguracaoHistoricoContaContabil>();
        serviceCollection.AddScoped<ITodosOsExtratoConfiguracaoContas, TodosOsExtratoConfiguracaoContas>();
        serviceCollection.AddScoped<ITodosOsExtratoProcessamento, TodosOsExtratoProcessamento>();
        serviceCollection.AddScoped<ITodosOsExtratoProcessamentoLinha, TodosOsExtratoProcessamentoLinha>();
        serviceCollection.AddScoped<ITodosOsProcessamentoExtratoHistorico, TodosOsExtratoProcessamentoHistorico>();
        serviceCollection.AddScoped<ITodosOsExtratoConfiguracaoParametroApi, TodosOsExtratoConfiguracaoParametroApi>();
        serviceCollection.AddScoped<ITodasListaDeSelecao<ExtratoConfiguracao>, TodaListaDeSelecaoExtratoConfiguracao>();
    }
}
