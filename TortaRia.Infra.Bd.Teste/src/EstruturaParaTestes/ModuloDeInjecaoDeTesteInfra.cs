/*
 * Builds the dependency-injection container used by the database infrastructure tests. One
 * connection string feeds a scoped IDbConnectionString, and several context objects read their
 * database name, HANA flag, add-on database and cloud flag from it. On top of those sit the
 * Linq2Db repositories for billing, payments, bank reconciliation and SAP Business One data, plus
 * migration runners. Some services are swapped for test wrappers or Moq mocks so tests run without
 * a live DI API or Service Layer. Several service types are registered more than once.
 * Microsoft.Extensions.DependencyInjection resolves a single service from its last registration,
 * so the order of the lines decides what a test receives.
 */
using System;
using FluentValidation;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.CobrancaBancaria.AdministracoesDeAprovacao;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.CobrancaBancaria.BancoCamposDaOcorrencia;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos;
using MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Ocorrencias;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Remessas;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos;
using MeldeVel.Dominio.CobrancaBancaria.DanfesEXmls;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro;
using MeldeVel.Dominio.CobrancaBancaria.ImportacoesBoletos;
using MeldeVel.Dominio.CobrancaBancaria.InstrucoesDeProtesto;
using MeldeVel.Dominio.CobrancaBancaria.ModalidadesDoBanco;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao;
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.LayoutRelatorios;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Ocorrencias;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Parametros;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Dominio.CobrancaBancaria.TipoDeAmbiente;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.ConciliacaoBancaria.Processamento;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao;
using MeldeVel.Dominio.Pagamentos.AprovacoesPagamento;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.FiliaisDoContratoDePagamento;
using MeldeVel.Dominio.Pagamentos.DDAs;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Arquivos;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento;
using MeldeVel.Dominio.Pagamentos.TipoDePagamentoBanco;
using MeldeVel.Dominio.Pagamentos.VinculosDeFormaDePgotEMeioDePgto;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Sbo.Adiantamentos;
using MeldeVel.Dominio.Sbo.BoletosSap;
using MeldeVel.Dominio.Sbo.CamposDeUsuario;
using MeldeVel.Dominio.Sbo.CartoesDeCredito;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;
using MeldeVel.Dominio.Sbo.Cheques;
using MeldeVel.Dominio.Sbo.CodigosTransacao;
using MeldeVel.Dominio.Sbo.Colaboradores;
using MeldeVel.Dominio.Sbo.CondicoesDePagamento;
using MeldeVel.Dominio.Sbo.ConsultasFormatada;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.Descontos;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.InformacoesDoSistemas;
using MeldeVel.Dominio.Sbo.Itens;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Dominio.Sbo.LancamentosContabil;
using MeldeVel.Dominio.Sbo.Municipios;
using MeldeVel.Dominio.Sbo.NumeracaoDosDocumentos;
using MeldeVel.Dominio.Sbo.Projetos;
using MeldeVel.Dominio.Sbo.PropriedadeDados;
using MeldeVel.Dominio.Sbo.SaldosContaContabil;
using MeldeVel.Dominio.Sbo.SaldosContaContabil.Filtros;
using MeldeVel.Dominio.Sbo.SequenciaDocumento;
using MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro.NfesObtaVan;
using MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro.NfesSkil;
using MeldeVel.Dominio.Sbo.TransacaoBoletos;
using MeldeVel.Dominio.Sbo.Usuarios;
using MeldeVel.Dominio.Sbo.Utilizacoes;
using MeldeVel.Dominio.Sbo.Vendedores;
using MeldeVel.Dominio.Templates;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Imagens;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Bancos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.AdministracoesAprovacaoCobranca;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Arquivos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BancoCamposDaOcorrencia;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.NumeroDeDocumentoCustomizados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.BoletosAvulsos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ConfiguracoesGerais;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ContratrosBancario;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.CustodiaDeCheques;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.CustodiaDeCheques.Ocorrencias;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.CustodiaDeCheques.Remessas;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.CustodiaDeCheques.Retornos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DanfesEXmls;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Emails;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.EmpresasLocal;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.EmpresasLocal.Filtro;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Imagens;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ImportacoesBoletos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.InstrucoesDeProtesto;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ModalidadesDoBanco;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ParametrosCobranca;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ProcessosDeMigracao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ProcessosDeMigracao.B1Bank;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RemessasDeCobranca;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Renegociacoes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Renegociacoes.LayoutRelatorios;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Renegociacoes.Ocorrencias;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Renegociacoes.Parametros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RetornosBancarios.RetornosDeCobranca;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RetornosBancarios.RetornosDeDebitoCc;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoBancaria.Processamentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.DetalhesDaEmpresa;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco._00PreMigrations;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes.SBO;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Boletos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Transferencias;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.TransferenciasEntreContas;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.TransferenciasParaClientes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.AdmistracoesAprovacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.AprovacoesPagamento;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.ConfiguracoesDeBancos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Contratos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Contratos.FiliaisDoContratoDePagamento;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.DDAs;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.FormaDePagamentoBancoComMeioDePagamento.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.OrdensDePagamento;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parametros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.ParcelaClientes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.RetornoDePagamento;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.TipoPagamentoBanco;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.TiposBoleto;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.VinculosDeFormaDePgotEMeioDePgto;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Adiantamentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.BoletosSap;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CamposDeUsuario;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CartoesDeCredito;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CentrosDeCusto;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Cheques;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CodigosTransacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Colaboradores;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CondicoesDePagamento;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ConsultasFormatada;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasContabils;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Depositos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.DepositosCheque;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Descontos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Documentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Impostos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.InformacoesDoSistemas;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Itens;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ItensDeFormulario;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.LancamentosContabil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Municipios;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.NotasFiscal;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.NumeracaoDosDocumentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.PreLancamentosContabil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Projetos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.PropriedadeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.SaldosContaContabil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.SaldosContaContabil.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.SequenciaDocumento;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.TaxOne.NfesTerceiro.NfesObtaVan;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.TaxOne.NfesTerceiro.NfesSkil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.TransacaoBoletos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Usuarios;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Utilizacoes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Vendedores;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Templates;
using Microsoft.Extensions.DependencyInjection;
using Moq;
using SAPbobsCOM;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes;

/// <summary>
/// Holds only the static Registrar method. Tests call it with their own IServiceCollection and
/// connection string before building the provider.
/// </summary>
public static class ModuloDeInjecaoDeTesteInfra
{
    /// <summary>
    /// Adds every test registration to the given collection and returns that same collection so
    /// calls can be chained. It reads nothing from the connection string itself. Every value
    /// derived from it is read lazily inside factory lambdas when a service is first resolved, so a
    /// malformed string fails at resolution time, not here.
    /// </summary>
    public static IServiceCollection Registrar(IServiceCollection services, string connectionString)
    {
        // Scoped, so each scope gets its own parsed copy of the same string. The factories below
        // that call GetRequiredService<IDbConnectionString>() read CompanyDb, IsHana,
        // BancoDeDadosDoAddon or AmbienteCloud from this object. A change to how it parses the
        // string reaches all of them.
        services.AddScoped<IDbConnectionString>(_ => new DbConnectionStringDeTeste(connectionString));
        services.AddScoped<IDataConnectionFactory, DataConnectionFactory>();
        services.AddScoped<IBancoDeDadosParaTeste, BancoDeDadosParaTeste>();
        services.AddScoped<ITodosOsBancos, TodosOsBancos>();

        // Built per scope, so its CompanyDb always matches the IDbConnectionString of the scope
        // that resolves it.
        services.AddScoped<IEmpresaLogada>(sp => new EmpresaLogadaParaTeste
        {
            CompanyDb = sp.GetRequiredService<IDbConnectionString>().CompanyDb
        });

        // As a singleton, this factory runs once per built provider and reads the scoped
        // IDbConnectionString through the provider it receives. CompanyDb and IsHana are then
        // frozen for the provider's lifetime; later scopes reuse this object and do not re-read
        // the string.
        services.AddSingleton<IEmpresaDoSapConectada>(sp => new EmpresaDoSapConectadaParaTeste(false, false)
        {
            CompanyDb = sp.GetRequiredService<IDbConnectionString>().CompanyDb,
            IsHana = sp.GetRequiredService<IDbConnectionString>().IsHana
        });

        // Scoped, and takes its database name from BancoDeDadosDoAddon rather than CompanyDb. The
        // add-on tables can therefore live in a different database from the company data, if the
        // connection string says so.
        services.AddScoped<IBancoDeDadosAddon>(sp => new BancoDeDadosAddon
        {
            BancoDeDados = sp.GetRequiredService<IDbConnectionString>().BancoDeDadosDoAddon
        });

        // One fixed user with UserId 1, shared by every scope of the provider. Code that stamps or
        // filters records by the connected user sees the same identity in all tests.
        services.AddSingleton<IUsuarioConectado>(_ => new UsuarioConectadoParaTeste
        {
            UserName = "manager",
            Password = "SENHA_DE_TESTE",
            UserId = 1
        });

        // Singleton like the connected SAP company, so AmbienteCloud is read once from the first
        // scope that triggers it. Later scopes keep that value.
        services.AddSingleton<ITipoDeAmbiente>(sp => new TipoDeAmbiente
        {
            AmbienteCloud = sp.GetRequiredService<IDbConnectionString>().AmbienteCloud
        });

        // Repositories for business partners and their contacts, groups, addresses, payment
        // methods and bank accounts. All are scoped, so a test scope shares one instance of each.
        services.AddScoped<ITodosOsParceiros, TodosOsParceiros>();
        services.AddScoped<ITodosOsBoletoReceberDoSap, TodosOsBoletoReceberDoSap>();
        services.AddScoped<ITodosOsColaborador, TodosOsColaborador>();
        services.AddScoped<ITodosOsParceiroContato, TodosOsParceiroContato>();
        services.AddScoped<ITodosOsGrupoParceiro, TodosOsGrupoParceiro>();
        services.AddScoped<ITodosOsEnderecosDoParceiro, TodosOsEnderecosDoParceiro>();
        services.AddScoped<ITodasAsFormaDePagamentoParceiro, TodasAsFormaDePagamentoParceiro>();
        services.AddScoped<ITodasAsContasBancariasDoParceiro, TodasAsContasBancariasDoParceiro>();

        // Billing repositories for bank modalities, protest instructions, billing files and
        // images.
        services.AddScoped<ITodasAsModalidadeDoBanco, TodasAsModalidadeDoBanco>();
        services.AddScoped<ITodasAsInstrucaoDeProtesto, TodasAsInstrucaoDeProtesto>();
        services.AddScoped<ITodasAsInstrucaoDeProtestoDoParceiro, TodasAsInstrucaoDeProtestoDoParceiro>();
        services.AddScoped<ITodosOsDeArquivosCobranca, TodosOsDeArquivosCobranca>();
        services.AddScoped<ITodasAsImagensCobranca, TodasAsImagensCobranca>();

        services.AddScoped<ITodosOsBancoCampoDaOcorrencia, TodosOsBancoCampoDaOcorrencia>();

        // Approval-administration, local-company and e-mail template repositories for billing.
        services.AddScoped<ITodasConfiguracoesGerais, TodasConfiguracoesGerais>();
        services.AddScoped<ITodasAsAdministracaoAprovacaoCobranca, TodasAsAdministracaoAprovacaoCobranca>();
        services.AddScoped<ITodasAsAdministracaoAprovacaoCobrancaLinha, TodasAsAdministracaoAprovacaoCobrancaLinha>();
        services.AddScoped<ITodasAsAssinaturasAprovacaoCobranca, TodasAsAssinaturasAprovacaoCobranca>();
        services.AddScoped<ITodasAsEmpresaLocal, TodasAsEmpresaLocal>();
        // Registers the concrete type apart from its interface. Microsoft DI keeps these as
        // separate registrations, so resolving TodasAsEmpresaLocal and ITodasAsEmpresaLocal in the
        // same scope yields two distinct instances. The same applies to the other
        // concrete-plus-interface pairs in this method.
        services.AddScoped<TodasAsEmpresaLocal>();
        services.AddScoped<ITodasAsEmpresaLocalCertificado, TodasAsEmpresaLocalCertificado>();
        services.AddScoped<ITodasAsEmpresaEmailPorProjeto, TodasAsEmpresaEmailPorProjeto>();
        services.AddScoped<ITodosOsTemplateEmail, TodosOsTemplateEmail>();
        services.AddScoped<ITodosOsTemplateEmailVinculoEmpresa, TodosOsTemplateEmailVinculoEmpresa>();
        services.AddScoped<ITodosOsTempleteEmailStatusBoleto, TodosOsTempleteEmailStatusBoleto>();
        services.AddScoped<ITodosOsTemplateEmailTipoCobranca, TodosOsTemplateEmailTipoCobranca>();

        services.AddScoped<IFiltroEmpresaLocalPorBancoDados, FiltroEmpresaLocalPorBancoDados>();

        // Bank contract repository and its related tables, for identification, remittance actions,
        // card brands, custom fields, layouts, licences and API parameters.
        services.AddScoped<ITodosOsContratoBancario, TodosOsContratoBancario>();
        // These lines use fully qualified type names because their namespaces are not among the
        // imports at the top of the file.
        services.AddScoped<MeldeVel.Dominio.IntegracaosVanOnline.Vans.ITodasAsVanOnlineApi, MeldeVel.Infra.BancoDeDados.Linq2Db.IntegracaosVanOnline.TodasAsVanOnlineApi>();
        services.AddScoped<MeldeVel.Dominio.LogsServicos.ITodosOsLogsServicosErros, MeldeVel.Infra.BancoDeDados.Linq2Db.LogsServicos.TodosOsLogsServicosErros>();
        services.AddScoped<MeldeVel.Dominio.Sbo.ITodasAsVersaoDoBancoDeDados, MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.TodasAsVersaoDoBancoDeDados>();
        services.AddScoped<MeldeVel.Dominio.ParametroGerais.Certificados.ITodosOsCertificado, MeldeVel.Infra.BancoDeDados.Linq2Db.ParametroGerais.Certificados.TodosOsCertificado>();
        services.AddScoped<MeldeVel.Dominio.IntegracaosVanOnline.ITodosOsHistoricoIntegracaoVanApi, MeldeVel.Infra.BancoDeDados.Linq2Db.IntegracaosVanOnline.TodosOsHistoricoIntegracaoVanApi>();
        services.AddScoped<MeldeVel.Dominio.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato.ITodosOsCamposDeUsuarioRemessaEExtrato, MeldeVel.Infra.BancoDeDados.Linq2Db.ConciliacaoDeCartao.Integracoes.MovimentosDeVenda.EExtrato.TodosOsCamposDeUsuarioRemessaEExtrato>();
        services.AddScoped<ITodosOsContratoBancarioIdentificacaoClienteNoBanco, TodosOsContratoBancarioIdentificacaoClienteNoBanco>();
        services.AddScoped<ITodosOsContratoBancarioAcoesDaRemessa, TodosOsContratoBancarioAcoesDaRemessa>();
        services.AddScoped<ITodosOsContratoBancarioBandeiraCartao, TodosOsContratoBancarioBandeiraCartao>();
        services.AddScoped<ITodosOsContratoBancarioCampoCustomizado, TodosOsContratoBancarioCampoCustomizado>();
        services.AddScoped<ITodosOsContratoBancarioCriacaoDeCampoDeUsuario, TodosOsContratoBancarioCriacaoDeCampoDeUsuario>();
        services.AddScoped<ITodosOsContratoBancarioEmpresa, TodosOsContratoBancarioEmpresa>();
        services.AddScoped<ITodosOsContratoBancarioLayout, TodosOsContratoBancarioLayout>();
        services.AddScoped<ITodosOsContratoBancarioLayoutBoleto, TodosOsContratoBancarioLayoutBoleto>();
        services.AddScoped<ITodosOsContratoBancarioLayoutCustomizado, TodosOsContratoBancarioLayoutCustomizado>();
        services.AddScoped<ITodosOsContratoBancarioLicenca, TodosOsContratoBancarioLicenca>();
        services.AddScoped<ITodosOsContratoBancarioParametroCustodiaDeCheque, TodosOsContratoBancarioParametroCustodiaDeCheque>();
        services.AddScoped<ITodosOsContratoBancarioParametrosApi, TodosOsContratoBancarioParametrosApi>();
        services.AddScoped<ITodosOsContratoBancarioQuery, TodosOsContratoBancarioQuery>();
        services.AddScoped<ITodosOsCorrespondenteBancario, TodosOsCorrespondenteBancario>();

        // A FluentValidation validator registered under IValidator<BoletoDeCobrancaSituacao>.
        // Whatever takes that interface in its constructor receives
        // ValidadorBoletoDeCobrancaSituacao.
        services.AddScoped<IValidator<BoletoDeCobrancaSituacao>, ValidadorBoletoDeCobrancaSituacao>();
        // Repositories for billing slips, including situation, export stream, installments,
        // history and custom document numbers.
        services.AddScoped<ITodasAsBoletoDeCobrancaSituacao, TodasAsBoletoDeCobrancaSituacao>();
        services.AddScoped<ITodasAsExportacaoDeBoletoDeCobrancaStream, TodasAsExportacaoDeBoletoDeCobrancaStream>();
        services.AddScoped<ITodasAsParcelaDocumentoComBoleto, TodasAsParcelaDocumentoComBoleto>();
        services.AddScoped<ITodosOsBoletoDeCobrancaHistorico, TodosOsBoletoDeCobrancaHistorico>();
        services.AddScoped<ITodosOsBoletoDeCobrancaParcela, TodosOsBoletoDeCobrancaParcela>();
        services.AddScoped<ITodosOsBoletosDeCobranca, TodosOsBoletosDeCobranca>();
        services.AddScoped<ITodosOsNumeroDeDocumentoCustomizado, TodosOsNumeroDeDocumentoCustomizado>();

        services.AddScoped<ITodosOsBoletoAvulso, TodosOsBoletoAvulso>();

        services.AddScoped<ITodosOsBoletosImportacao, TodosOsBoletosImportacao>();
        services.AddScoped<ITodosOsBoletosImportacaoLinha, TodosOsBoletosImportacaoLinha>();

        services.AddScoped<ITodosOsParametroCobranca, TodosOsParametroCobranca>();
        services.AddScoped<ITodosOsParametroCobrancaBoleto, TodosOsParametroCobrancaBoleto>();
        services.AddScoped<ITodosOsParametroCobrancaObjeto, TodosOsParametroCobrancaObjeto>();

        services.AddScoped<ITodosOsProcessoDeMigracao, TodosOsProcessoDeMigracao>();
        services.AddScoped<ITodosOsBoletoMigracao, TodosOsBoletoMigracao>();
        services.AddScoped<TodosOsBoletoMigracao>();
        services.AddScoped<ITodosOsBoletoB1Bank, TodosOsBoletoB1Bank>();
        services.AddScoped<ITodosOsBoletoParcelaB1Bank, TodosOsBoletoParcelaB1Bank>();
        services.AddScoped<ITodosOsCarteiraB1Bank, TodosOsCarteiraB1Bank>();
        services.AddScoped<ITodosOsCarteiraLayoutB1Bank, TodosOsCarteiraLayoutB1Bank>();
        services.AddScoped<ITodosOsCarteiraLayoutLinhaB1Bank, TodosOsCarteiraLayoutLinhaB1Bank>();

        // Bank return configuration and billing return repositories, covering entries,
        // occurrences, reasons and credit apportionment.
        services.AddScoped<ITodosOsRetornoBancoConfiguracao, TodosOsRetornoBancoConfiguracao>();
        services.AddScoped<ITodosOsRetornoBancoConfiguracaoMotivo, TodosOsRetornoBancoConfiguracaoMotivo>();
        services.AddScoped<ITodosOsRetornoCobranca, TodosOsRetornoCobranca>();
        services.AddScoped<ITodosOsRetornoCobrancaLancamento, TodosOsRetornoCobrancaLancamento>();
        services.AddScoped<ITodosOsRetornoCobrancaOcorrencia, TodosOsRetornoCobrancaOcorrencia>();
        services.AddScoped<ITodosOsRetornoCobrancaOcorrenciaMotivo, TodosOsRetornoCobrancaOcorrenciaMotivo>();
        services.AddScoped<ITodosOsRetornoCobrancaOcorrenciaRateioCredito, TodosOsRetornoCobrancaOcorrenciaRateioCredito>();

        // Both interfaces are mapped to the implementation types exactly as named here.
        services.AddScoped<ITodosOsRetornoDeDebitoCc, TodosOsRetornoDeDda>();
        services.AddScoped<ITodosOsRetornoDeDebitoCcLinha, TodosOsRetornoDeDdaLinha>();

        // Billing remittance repositories. TodasAsRemessaCobranca is also resolvable as its
        // concrete type, with a separate instance per scope.
        services.AddScoped<ITodasAsRemessaCobranca, TodasAsRemessaCobranca>();
        services.AddScoped<TodasAsRemessaCobranca>();
        services.AddScoped<ITodasAsRemessaCobrancaArquivo, TodasAsRemessaCobrancaArquivo>();
        services.AddScoped<ITodasAsRemessaCobrancaBoleto, TodasAsRemessaCobrancaBoleto>();
        services.AddScoped<ITodaValidacaoRemessaCobranca, TodaValidacaoRemessaCobranca>();

        // Cheque custody repositories, covering occurrences, remittances with their files and
        // cheques, and returns with entries, occurrences and reasons.
        services.AddScoped<ITodosAsCustodiaDeCheque, TodosAsCustodiaDeCheque>();
        services.AddScoped<ITodasAsCustodiaDeChequeOcorrencia, TodasAsCustodiaDeChequeOcorrencia>();
        services.AddScoped<ITodasAsCustodiaDeChequeRemessa, TodasAsCustodiaDeChequeRemessa>();
        services.AddScoped<ITodasAsCustodiaDeChequeRemessaArquivo, TodasAsCustodiaDeChequeRemessaArquivo>();
        services.AddScoped<ITodasAsCustodiaDeChequeRemessaCheque, TodasAsCustodiaDeChequeRemessaCheque>();
        services.AddScoped<ITodasAsCustodiaDeChequeRetorno, TodasAsCustodiaDeChequeRetorno>();
        services.AddScoped<ITodasAsCustodiaDeChequeRetornoLancamento, TodasAsCustodiaDeChequeRetornoLancamento>();
        services.AddScoped<ITodasAsCustodiaDeChequeRetornoOcorrencia, TodasAsCustodiaDeChequeRetornoOcorrencia>();
        services.AddScoped<ITodasAsCustodiaDeChequeRetornoOcorrenciaMotivo, TodasAsCustodiaDeChequeRetornoOcorrenciaMotivo>();

        services.AddScoped<ITodosOsDocumentoImpressao, TodosOsDocumentoImpressao>();

        // This pair is registered again further down, in the opposite order. The later lines
        // decide resolution, but they map to the same types with the same lifetime, so the result
        // does not change.
        services.AddScoped<ITodosOsDocumentoDoSapEnderecoDestinatario, TodosOsDocumentoDoSapEnderecoDestinatario>();
        services.AddScoped<TodosOsDocumentoDoSapEnderecoDestinatario>();

        // Renegotiation repositories, covering installments, apportionment, proposals, report
        // layouts, history and parameters.
        services.AddScoped<ITodasAsRenegociacao, TodasAsRenegociacao>();
        services.AddScoped<ITodasAsRenegociacaoParcela, TodasAsRenegociacaoParcela>();
        services.AddScoped<ITodasAsRenegociacaoParcelaRateio, TodasAsRenegociacaoParcelaRateio>();
        services.AddScoped<ITodasAsRenegociacaoProposta, TodasAsRenegociacaoProposta>();
        services.AddScoped<ITodasAsRenegociacaoLayoutRelatorio, TodasAsRenegociacaoLayoutRelatorio>();
        services.AddScoped<ITodasAsRenegociacaoHistorico, TodasAsRenegociacaoHistorico>();
        services.AddScoped<ITodasAsRenegociacaoParametro, TodasAsRenegociacaoParametro>();

        // IDataDoServidor is registered again later with the same type and lifetime. A single
        // resolve behaves the same, but IEnumerable<IDataDoServidor> would contain two entries.
        services.AddScoped<IDataDoServidor, DataDoServidor>();

        services.AddScoped<ITodasAsAdministracaoAprovacao, TodasAsAdministracaoAprovacao>();
        services.AddScoped<ITodasAsAdministracaoAprovacaoLinha, TodasAsAdministracaoAprovacaoLinha>();
        services.AddScoped<ITodasAsAdministracaoAprovacaoLinhaFilial, TodasAsAdministracaoAprovacaoLinhaFilial>();

        services.AddScoped<ITodosOsParametros, TodosOsParametros>();

        // Also registered again later with the same mapping and lifetime.
        services.AddScoped<IDetalhesDaEmpresa, TodosOsDetalhesDaEmpresa>();

        // Factory registration that creates a fresh InformacoesAmbiente for each scope, using its
        // parameterless constructor. It is repeated identically later.
        services.AddScoped<IInformacoesAmbiente>(_ => new InformacoesAmbiente());

        // Payment repositories. A later registration makes ITodasAsParcelas transient, so each
        // resolve gets a new TodasAsParcelas rather than one per scope.
        services.AddScoped<ITodosOsPagamento, TodosOsPagamento>();
        services.AddScoped<ITodasAsParcelas, TodasAsParcelas>();

        services.AddScoped<ITodasAsParcelasClientes, TodasAsParcelasClientes>();

        // Payment installment, status, slip, transfer and approval signature repositories. Most of
        // these interfaces are registered again in the block that follows the extract entries,
        // with the same mappings and lifetimes.
        services.AddScoped<ITodosOsPagamentoParcela, TodosOsPagamentoParcela>();
        services.AddScoped<ITodosOsStatusDePagamento, TodosOsStatusDePagamento>();
        services.AddScoped<ITodosOsBoletoStatus, TodosOsBoletoStatus>();
        services.AddScoped<ITodaValidacaoGeracaoPrevisaoPagamento, TodaValidacaoGeracaoPrevisaoPagamento>();
        services.AddScoped<ITodasAsSituacoesDoBoleto, TodasAsSituacoesDoBoleto>();
        services.AddScoped<ITodosOsBoletos, TodosOsBoletos>();
        services.AddScoped<ITodasOcorrenciasDoPagamento, TodasOcorrenciasDoPagamento>();
        services.AddScoped<ITodosTipoDeTransferencia, TodosOsTipoDeTransferencia>();
        services.AddScoped<ITodasTransferenciaEntreConta, TodasTransferenciaEntreConta>();
        services.AddScoped<ITodasAsTransferenciaParaCliente, TodasTransferenciaParaCliente>();
        services.AddScoped<ITodasAsTransferenciaParaClienteParcela, TodasAsTransferenciaParaClienteParcela>();
        services.AddScoped<ITodasAsAssinaturasAprovacao, TodasAsAssinaturasAprovacao>();

        // Bank configuration, TED/DOC purpose, return occurrence and multiple-occurrence type
        // repositories. Each is registered again later with identical mappings.
        services.AddScoped<ITodasAsConfiguracaoesDeBancos, TodasAsConfiguracaoesDeBancos>();
        services.AddScoped<ITodasAsFinalidadesDeTedOuDoc, TodasAsFinalidadesDeTedOuDoc>();
        services.AddScoped<ITodasAsOcorrenciasDeRetorno, TodasAsOcorrenciasDeRetorno>();
        services.AddScoped<ITodosOsTiposMultiplasOcorrencias, TodosOsTiposDeMultiplasOcorrencias>();

        services.AddScoped<ITodosOsCamposDeUsuariosDoSap, TodosOsCamposDeUsuariosDoSap>();
        services.AddScoped<TodosOsCamposDeUsuariosDoSap>();
        // Registered as a concrete scoped type so the Service Layer variant below and tests share
        // one configurable Service Layer API per scope.
        services.AddScoped<ServiceLayerApiConfiguravelParaTeste>();
        services.AddScoped<TodosOsCamposDeUsuariosDoSapSl>(sp =>
            ActivatorUtilities.CreateInstance<TodosOsCamposDeUsuariosDoSapSl>(sp,
                sp.GetRequiredService<ServiceLayerApiConfiguravelParaTeste>()));
        services.AddScoped<ITodosOsCamposDeUsuariosDoSap>(sp =>
            new CamposDeUsuariosDoSapSemDiApiParaTeste(
                ActivatorUtilities.CreateInstance<TodosOsCamposDeUsuariosDoSap>(sp)));

        // The same implementation backs both the specific repository interface and the
        // selection-list interface. These are separate registrations, so the two interfaces get
        // different instances within a scope. The same holds for the other ITodasListaDeSelecao
        // pairs below.
        services.AddScoped<ITodosOsSboMetodoPagamentoCartao, TodosOsSboMetodoPagamentoCartao>();
        services.AddScoped<ITodasListaDeSelecao<SboMetodoPagamentoCartao>, TodosOsSboMetodoPagamentoCartao>();
        services.AddScoped<ITodosOsSboCartaoDeCredito, TodosOsSboCartaoDeCredito>();
        services.AddScoped<ITodasListaDeSelecao<SboCartaoDeCredito>, TodosOsSboCartaoDeCredito>();
        services.AddScoped<ConversaoParceiroEmXml>();
        services.AddScoped<ITodasAsTemplateDeString, TodasAsTemplateDeString>();
        services.AddScoped<ITodasAsExecucaoDeQuery, TodasAsExecucaoDeQuery>();

        services.AddScoped<ITodosOsDadosFiscaisDoParceiro, TodosOsDadosFiscaisDoParceiro>();

        services.AddScoped<ITodosOsTipoDeTransporteSap, TodosOsTipoDeTransporteSap>();

        services.AddScoped<ITodosOsModeloDeDocumentoDoSap, TodosOsModeloDeDocumentoDoSap>();

        // The destination-address pair appears here a third time, again with identical mappings
        // and lifetimes.
        services.AddScoped<ITodasAsLinhaDocumentoDoSap, TodasAsLinhaDocumentoDoSap>();
        services.AddScoped<TodosOsDocumentoDoSapEnderecoDestinatario>();
        services.AddScoped<ITodosOsDocumentoDoSapEnderecoDestinatario, TodosOsDocumentoDoSapEnderecoDestinatario>();

        services.AddScoped<ITodosOsDocumentoDoSapEnderecoPagamento, TodosOsDocumentoDoSapEnderecoPagamento>();

        // SAP document and installment repositories are registered only as concrete types, in both
        // a plain and an Sl variant. Tests must ask for the exact class they want.
        services.AddScoped<TodosOsDocumentosDoSap>();
        services.AddScoped<TodosOsDocumentosDoSapSl>();

        services.AddScoped<TodasAsParcelasDosDocumentosDoSap>();
        services.AddScoped<TodasAsParcelasDosDocumentosDoSapSl>();

        // Each scope gets a fresh Moq mock with default loose behaviour. Its members return
        // default values, such as null, zero or empty tasks, unless a test configures them. The
        // identical registration near the end of the method is the one actually used.
        services.AddScoped<IServiceLayerApi>(_ => new Mock<IServiceLayerApi>().Object);
        // Overridden three lines below, so IControleDeTransacao never resolves to a bare
        // ControleDeTransacoes.
        services.AddScoped<IControleDeTransacao, ControleDeTransacoes>();
        services.AddScoped<ControleDeTransacoes>();
        // The wrapper receives the scope's ControleDeTransacoes from the concrete registration
        // above. A test that resolves ControleDeTransacoes directly and code that goes through
        // IControleDeTransacao therefore work on the same underlying transaction object.
        services.AddScoped(sp => new ControleDeTransacaoComCompanyConfiguravelParaTeste(sp.GetRequiredService<ControleDeTransacoes>()));
        // The last registration for IControleDeTransacao. It forwards to the scoped wrapper, so
        // everything that depends on the interface in one scope shares the same wrapper instance.
        services.AddScoped<IControleDeTransacao>(sp => sp.GetRequiredService<ControleDeTransacaoComCompanyConfiguravelParaTeste>());
        
        // Journal entry repositories registered as concrete types in plain and Sl variants.
        services.AddScoped<ConversaoDeLancamentoContabilEmXml>();
        services.AddScoped<TodosOsLancamentoContabilLinhaDoSap>();
        services.AddScoped<TodosOsLancamentoContabilLinhaDoSapSl>();
        services.AddScoped<TodosOsLancamentoContabilDoSap>();
        services.AddScoped<TodosOsLancamentoContabilDoSapSl>();
        // The interface maps to the Sl variant. Code that depends on
        // ITodosOsLancamentoContabilLinhaDoSap gets the Service Layer path, even though the plain
        // class is also resolvable by its concrete type.
        services.AddScoped<ITodosOsLancamentoContabilLinhaDoSap, TodosOsLancamentoContabilLinhaDoSapSl>();
        
        // The SBO company abstraction resolves to a test implementation, and the factory is the
        // regular SboCompanyFactory.
        services.AddScoped<ISboCompany<ICompany>, SboCompanyParaTeste>();
        services.AddScoped<ISboCompanyFactory, SboCompanyFactory>();

        // Migration runners and the migration factory and divergence checker. Tests can create or
        // upgrade the schema of the database named in the connection string before exercising the
        // repositories.
        services.AddScoped<IMeldeVelMigrationRunner, MeldeVelMigrationRunner>();
        services.AddScoped<ITortaRiaCobrancaPreMigrationRunner, TortaRiaCobrancaPreMigrationRunner>();
        services.AddScoped<IMigrationRunnerParaTestes, MigrationRunnerParaTestes>();
        services.AddScoped<IMeldeVelCobrancaMigrationRunner, MeldeVelCobrancaMigrationRunner>();
        services.AddScoped<IFabricaDeMigracoes, FabricaDeMigracoes>();
        services.AddScoped<IVerificadorDeDivergenciaDeMigracoes, VerificadorDeDivergenciaDeMigracoes>();

        // User-table and SBO version repositories. The user-field repository is not here; it is
        // supplied further down as a mock.
        services.AddScoped<ITableUserRepository, UserTableRepository>();
        services.AddScoped<IVersionInfoSbo, VersionInfoSbo>();
        services.AddScoped<IVersionRepositorySbo, VersionRepositorySbo>();

        // Filter objects for bank payment methods and payment means, plus the link and type
        // repositories.
        services.AddScoped<IFiltroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento,
            FiltroFormaDePagamentoBancoComMeioDePagamentoPorMeioDePagamento>();
        services.AddScoped<IFiltroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto,
            FiltroFormaDePagamentoBancoComMeioDePagamentoPorSegmentoDoBoleto>();
        services.AddScoped<ITodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento,
            TodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento>();
        services.AddScoped<ITodosOsTiposDeFormasDePagamentoBanco,
            TodosOsTiposDeFormasDePagamentoBanco>();

        services.AddScoped<ITodosOsSboCheque, TodosOsSboCheque>();
        services.AddScoped<ITodasAsContaContabilDoSap, TodosOsSboContaContabil>();
        services.AddScoped<ITodasListaDeSelecao<ContaContabilDoSap>, TodosOsSboContaContabil>();
        services.AddScoped<ITodasAsContaDeteminacaoRazaoSap, TodasAsContaDeteminacaoRazaoSap>();
        // Replaced three lines below by a mock. The real TodasAsConsultaFormatadaDoSap is never
        // resolved through this interface.
        services.AddScoped<ITodasAsConsultaFormatadaDoSap, TodasAsConsultaFormatadaDoSap>();
        services.AddScoped<ITodasAsPropriedadeDadoUsuario, TodasAsPropriedadeDadoUsuario>();
        services.AddScoped<ITodosOsDonosDoDocumentoDoSap, TodosOsDonosDoDocumentoDoSap>();
        // Last registration for the interface: a loose Moq mock per scope. Every formatted-query
        // lookup returns default values unless a test sets it up.
        services.AddScoped<ITodasAsConsultaFormatadaDoSap>(_ =>
            new Mock<ITodasAsConsultaFormatadaDoSap>().Object);
        // SAP discount, invoice sequence, enumerator, payment terms, dimension, cost centre and
        // form item repositories. Several are also exposed as selection lists.
        services.AddScoped<ITodosOsSboDesconto, TodosOsSboDesconto>();
        services.AddScoped<ITodosOsSboSequenciaNotaFiscal, TodosOsSboSequenciaNotaFiscal>();
        services.AddScoped<ITodosOsEnumeradores, TodosOsEnumeradores>();
        services.AddScoped<ITodasAsSboCondicaoDePagamento, TodasAsSboCondicaoDePagamento>();
        services.AddScoped<ITodasAsSboDimensao, TodasAsSboDimensao>();
        services.AddScoped<ITodasListaDeSelecao<SboCentroDeCusto>, TodosOsSboCentroDeCusto>();
        services.AddScoped<ITodosOsSboCentroDeCusto, TodosOsSboCentroDeCusto>();
        services.AddScoped<ICriarCampoCentrosDeCustoSbo, CriarCampoCentrosDeCustoSbo>();
        services.AddScoped<ITodosOsSboItensDeFormulario, TodosOsSboItensDeFormulario>();
        services.AddScoped<ITodasListaDeSelecao<SboItensDeFormulario>, TodosOsSboItensDeFormulario>();
        
        // SAP item and user repositories, each also registered as a selection list and so given a
        // separate instance per interface.
        services.AddScoped<ITodosOsSboItem, TodosOsSboItem>();
        services.AddScoped<ITodasListaDeSelecao<SboItem>, TodosOsSboItem>();
        
        services.AddScoped<ITodosOsUsuariosSbo, TodosOsUsuariosSbo>();
        services.AddScoped<ITodasListaDeSelecao<UsuarioSbo>, TodosOsUsuariosSbo>();

        // SAP sales employee, project, invoice usage and system information repositories.
        services.AddScoped<ITodosOsVendedoresSap, TodosOsVendedoresSap>();

        services.AddScoped<ITodosOsSboProjeto, TodosOsSboProjeto>();
        services.AddScoped<ITodasListaDeSelecao<SboProjeto>, TodosOsSboProjeto>();
        services.AddScoped<ITodasAsUtilizacaoNotaFiscalSap, TodasAsUtilizacaoNotaFiscalSap>();

        services.AddScoped<ITodasInformacaoDoSistema, TodasInformacaoDoSistema>();

        // Invoice XML repositories registered only as concrete types, in plain and Sl variants.
        services.AddScoped<TodasAsNotasFiscalXmlDoSap>();
        services.AddScoped<TodasAsNotasFiscalXmlDoSapSl>();

        // Municipality, state and business-partner series repositories, mapped to the
        // implementation names exactly as written.
        services.AddScoped<ITodoOsSboMunicipio, TodoOsSboMunicipio>();
        services.AddScoped<ITodosOsSboEstado, TodoOsSboEstado>();

        services.AddScoped<ITodasAsSerieDoParceiroDeNegocio, TodasAsSerieDoParceiroDeNegocio>();

        // Slip transaction repositories, the account balance repository, and the balance filters
        // by cash account, account list, base date and branch.
        services.AddScoped<ITodosOsSboTransacaoBoleto, TodosOsSboTransacaoBoleto>();
        services.AddScoped<ITodosOsSboTransacaoBoletoLinha, TodosOsSboTransacaoBoletoLinha>();
        services.AddScoped<ITodoOsSaldoContaContabil, TodoOsSaldoContaContabil>();
        services.AddScoped<IFiltroSaldoContaContabilPorContaCaixa, FiltroSaldoContaContabilPorContaCaixa>();
        services.AddScoped<IFiltroSaldoContaContabilPorContas, FiltroSaldoContaContabilPorContas>();
        services.AddScoped<IFiltroSaldoContaContabilPorDataBase, FiltroSaldoContaContabilPorDataBase>();
        services.AddScoped<IFiltroSaldoContaContabilPorFilial, FiltroSaldoContaContabilPorFilial>();

        // Withholding and sales tax repositories, resolvable only by concrete type.
        services.AddScoped<TodosOsSboImpostoRetidoNaFonte>();
        services.AddScoped<TodosOsSboImpostoVenda>();

        // Third-party NF-e and NFS-e repositories.
        services.AddScoped<ITodasAsNfeObtaVan, TodasAsNfeObtaVan>();
        services.AddScoped<ITodasAsNfesSkil, TodasAsNfesSkil>();
        services.AddScoped<ITodasAsNfsesSkil, TodasAsNfsesSkil>();

        // Cheque deposit and draft journal entry repositories, concrete types only. The
        // draft-entry line repository has no Sl variant registered.
        services.AddScoped<TodosOsDepositoChequeSap>();
        services.AddScoped<TodosOsDepositoChequeSapSl>();
        services.AddScoped<TodosOsPreLancamentoContabilSap>();
        services.AddScoped<TodosOsPreLancamentoContabilSapSl>();
        services.AddScoped<TodosOsPreLancamentoContabilLinhaSap>();

        // SAP transaction codes. The selection list uses a dedicated
        // TodaListaDeSelecaoCodigoTransacaoDoSap rather than the repository class.
        services.AddScoped<ITodosOsCodigoTransacaoDoSap, TodosOsCodigoTransacaoDoSap>();
        services.AddScoped<ITodasListaDeSelecao<CodigoTransacao>, TodaListaDeSelecaoCodigoTransacaoDoSap>();

        services.AddScoped<ITodosOsArquivosZip, TodosOsArquivoZip>();

        services.AddScoped<ITodasAsFilialDoContratoDePagamento, TodasAsFilialDoContratoDePagamento>();
        services.AddScoped<ITodosOsContratos, TodosOsContratos>();

        services.AddScoped<ITodasListaDeSelecao<ContratoBancarioDePagamento>, TodosOsContratos>();
        services.AddScoped<ITodasListaDeSelecao<ExtratoConfiguracao>, TodaListaDeSelecaoExtratoConfiguracao>();

        // Payment-contract payment methods, online API sequences, remittance movement codes and
        // API parameters.
        services.AddScoped<ITodasAsFormasDePagamentoDoContratoDePagamento, TodasAsFormasDePagamentoDoContratoDePagamento>();
        services.AddScoped<ITodasAsSequencialApiPagamentoOnline, TodasAsSequencialApiPagamentoOnline>();
        services.AddScoped<ITodosOsCodigosDeMovimentoDeRemessa, TodosOsCodigosDeMovimentoDeRemessa>();
        services.AddScoped<ITodosOsContratoBancarioDePagamentoParametroApi, TodosOsContratoBancarioDePagamentoParametroApi>();

        // DDA repositories and payment-type repositories for banks.
        services.AddScoped<ITodosDda, TodosDda>();
        services.AddScoped<ITodasAsOcorrenciasDDA, TodasAsOcorrenciasDDA>();
        services.AddScoped<ITodosStatusDda, TodosStatusDaDda>();
        services.AddScoped<ITodosOsTipoDePagamentoBanco, TodosOsTipoDePagamentoBanco>();

        // Slip types and segments, payment means types and their links to payment methods.
        services.AddScoped<ITodosOsTiposDeBoleto, TodosOsTiposDeBoletos>();
        services.AddScoped<ITodosTipoSegmentoDeBoleto, TodosTipoSegmentoDeBoleto>();
        services.AddScoped<ITodosOsTiposDeMeioDePgto, TodosOsTiposDeMeioDePgto>();
        services.AddScoped<ITodosOsVinculosDeFormaDePgtoETipoDeMeioDePgto, TodosOsVinculosDeFormaDePgtoETipoDeMeioDePgto>();

        // Payment return, payment entry, return occurrence and payment order repositories,
        // including order files and the payments in an order.
        services.AddScoped<ITodosOsRetornoDePagamento, TodosOsRetornosDePagamento>();
        services.AddScoped<ITodosOsLancamentoPagamento, TodosOsLancamentoPagamento>();
        services.AddScoped<ITodasAsOcorrenciasDeRetornoDePagamento, TodasAsOcorrenciasDeRetornoDePagamento>();
        services.AddScoped<ITodasAsOrdensDePagamento, TodasAsOrdensDePagamento>();
        services.AddScoped<ITodosOsArquivosDeOrdensDePagamento, TodosOsArquivosDeOrdensDePagamento>();
        services.AddScoped<ITodasOsPagamentosDaOrdemDePagamento, TodosOsPagamentosDaOrdemDePagamento>();

        // Supplier advance repository.
        services.AddScoped<ITodosOsAdiantamentoFornecedor, TodosOsAdiantamentoFornecedor>();

        // Mostly repeats earlier payment registrations with the same mappings and lifetimes.
        // Single resolution is unchanged, but enumerating these interfaces yields duplicate
        // entries. The two extract-processing lines at the end are registered here for the first
        // time.
        services.AddScoped<ITodosOsBoletos, TodosOsBoletos>();
        services.AddScoped<ITodasAsConfiguracaoesDeBancos, TodasAsConfiguracaoesDeBancos>();
        services.AddScoped<ITodasAsOcorrenciasDeRetorno, TodasAsOcorrenciasDeRetorno>();
        services.AddScoped<ITodasAsFinalidadesDeTedOuDoc, TodasAsFinalidadesDeTedOuDoc>();
        services.AddScoped<ITodosOsTiposMultiplasOcorrencias, TodosOsTiposDeMultiplasOcorrencias>();
        services.AddScoped<ITodosOsStatusDePagamento, TodosOsStatusDePagamento>();
        services.AddScoped<ITodasAsSituacoesDoBoleto, TodasAsSituacoesDoBoleto>();
        services.AddScoped<ITodosTipoDeTransferencia, TodosOsTipoDeTransferencia>();
        services.AddScoped<ITodasOcorrenciasDoPagamento, TodasOcorrenciasDoPagamento>();
        services.AddScoped<ITodasTransferenciaEntreConta, TodasTransferenciaEntreConta>();
        services.AddScoped<ITodosOsBoletoStatus, TodosOsBoletoStatus>();
        services.AddScoped<ITodosOsProcessamentoExtratoHistorico, TodosOsExtratoProcessamentoHistorico>();
        services.AddScoped<ITodosOsExtratoProcessamentoLinha, TodosOsExtratoProcessamentoLinha>();

        // Overrides the earlier scoped registration. ITodosOsParametros is now transient, so
        // consumers in the same scope each get their own instance.
        services.AddTransient<ITodosOsParametros, TodosOsParametros>();
        
        // Further repeats of approval, transfer, installment and payment registrations. They keep
        // the same mappings and scoped lifetime as before.
        services.AddScoped<ITodasAsAdministracaoAprovacao, TodasAsAdministracaoAprovacao>();
        services.AddScoped<ITodasAsAdministracaoAprovacaoLinha, TodasAsAdministracaoAprovacaoLinha>();
        services.AddScoped<ITodasAsAdministracaoAprovacaoLinhaFilial, TodasAsAdministracaoAprovacaoLinhaFilial>();

        services.AddScoped<ITodasAsAssinaturasAprovacao, TodasAsAssinaturasAprovacao>();
        services.AddScoped<ITodasAsTransferenciaParaCliente, TodasTransferenciaParaCliente>();

        services.AddScoped<ITodasAsTransferenciaParaClienteParcela, TodasAsTransferenciaParaClienteParcela>();

        services.AddScoped<ITodasAsParcelasClientes, TodasAsParcelasClientes>();

        services.AddScoped<ITodosOsPagamento, TodosOsPagamento>();
        services.AddScoped<ITodosOsPagamentoParcela, TodosOsPagamentoParcela>();

        services.AddScoped<ITodaValidacaoGeracaoPrevisaoPagamento, TodaValidacaoGeracaoPrevisaoPagamento>();
        
        // Overrides the earlier scoped registration. ITodasAsParcelas becomes transient, with a
        // new instance for every resolve.
        services.AddTransient<ITodasAsParcelas, TodasAsParcelas>();

        // Bank-statement configuration repositories, covering categories, category accounts,
        // accounts, account history and API parameters, plus statement processing.
        services.AddScoped<ITodosOsExtratoConfiguracao, TodosOsExtratoConfiguracao>();
        services.AddScoped<ITodosOsExtratoConfiguracaoCategoria, TodosOsExtratoConfiguracaoCategoria>();
        services.AddScoped<ITodosOsExtratoConfiguracaoCategoriaConta, TodosOsExtratoConfiguracaoCategoriaConta>();
        services.AddScoped<ITodosOsExtratoConfiguracaoContas, TodosOsExtratoConfiguracaoContas>();
        services.AddScoped<ITodosOsExtratoConfiguracaoHistoricoContaContabil,
            TodosOsExtratoConfiguracaoHistoricoContaContabil>();
        services.AddScoped<ITodosOsExtratoConfiguracaoParametroApi, TodosOsExtratoConfiguracaoParametroApi>();
        services.AddScoped<ITodosOsExtratoProcessamento, TodosOsExtratoProcessamento>();

        // Same as the earlier IDataDoServidor registration; it changes nothing for a single
        // resolve.
        services.AddScoped<IDataDoServidor, DataDoServidor>();

        services.AddScoped<IDetalhesDaEmpresa, TodosOsDetalhesDaEmpresa>();

        services.AddScoped<IInformacoesAmbiente>(_ => new InformacoesAmbiente());

        // Deposit repositories in plain and Sl variants, concrete types only.
        services.AddScoped<TodosOsDepositoSap>();
        services.AddScoped<TodosOsDepositoSapSl>();

        // Singleton, so one MapeamentoCache is shared by every scope of the built provider.
        // Anything it caches persists across tests that reuse the same provider.
        services.AddSingleton<MapeamentoCache>();

        // The last IServiceLayerApi registration, again a fresh loose mock per scope. Service
        // Layer calls made through this interface hit no server and return default values.
        services.AddScoped<IServiceLayerApi>(_ => new Mock<IServiceLayerApi>().Object);

        // Each scope gets a mock that reports SAP version 10 or later. Code that branches on the
        // SAP version always takes the version-10 path, and any other member of ITodosSboVersion
        // returns its default value.
        services.AddScoped<ITodosSboVersion>(_ =>
        {
            var versionMock = new Mock<ITodosSboVersion>();
            
            // Only EhSap10OuSuperior is configured, to return true.
            versionMock.Setup(x => x.EhSap10OuSuperior())
                .Returns(true);

            return versionMock.Object;
        });
        
        // Each scope gets a mock user-field repository in which ColumnExists returns true for any
        // pair of strings, including null or empty ones. Code that checks for a column before
        // using or creating it always finds the column present.
        services.AddScoped<IUserFieldRepository>(_ =>
        {
            var userFieldRepository = new Mock<IUserFieldRepository>();

            // It.IsAny<string>() matches every argument, so no table or column name falls through
            // to Moq's default false.
            userFieldRepository.Setup(x => x.ColumnExists(It.IsAny<string>(), It.IsAny<string>()))
                .Returns(true);

            return userFieldRepository.Object;
        });

        // Scoped local company whose BancoDeDados is the CompanyDb from the same scope's
        // connection string.
        services.AddScoped<IEmpresaLocalLogada>(sp => new EmpresaLocalLogadaParaTeste
        {
            BancoDeDados = sp.GetRequiredService<IDbConnectionString>().CompanyDb
        });

        // Forwards IEmpresaLocal to the same scoped object as IEmpresaLocalLogada, so both
        // interfaces see one shared state. The cast works only if that object also implements
        // IEmpresaLocal; if not, resolving IEmpresaLocal throws InvalidCastException.
        services.AddScoped<IEmpresaLocal>(sp => (IEmpresaLocal)sp.GetRequiredService<IEmpresaLocalLogada>());
        
        // Scoped, with EhHana copied from the connection string's IsHana. Code that picks SQL
        // dialect or connection behaviour from this object follows the database type named in the
        // string.
        services.AddScoped<ITiposDeConexaoComBancoDeDados>(sp => new TiposDeConexaoComBancoDeDados
        {
            EhHana = sp.GetRequiredService<IDbConnectionString>().IsHana
        });

        // Returns the collection it was given, now holding all the registrations above, so the
        // caller can keep configuring it or build the provider.
        return services;
    }
}
