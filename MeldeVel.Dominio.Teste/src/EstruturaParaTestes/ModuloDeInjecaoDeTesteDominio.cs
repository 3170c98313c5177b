/*
 * Fills the dependency container that domain tests use. Repositories, filters and connections to
 * external systems are registered as Moq mocks, while real domain services and validators are
 * registered so they run against those mocks. Every registration is scoped, so within one scope
 * each interface resolves to one instance that a test can fetch and configure, and a new scope
 * gets fresh mocks. TesteBase calls Registrar once for each container it builds.
 */
using FluentValidation;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro;
using MeldeVel.Dominio.Comum.VencimentosEmDiaUtils;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Emails;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.LogsCadastro;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Sbo;
using Microsoft.Extensions.DependencyInjection;
using Moq;

namespace MeldeVel.Dominio.Teste.EstruturaParaTestes;

public static class ModuloDeInjecaoDeTesteDominio
{
    public static IServiceCollection Registrar(IServiceCollection services)
    {
        // The factory creates a default, loose Moq mock the first time the interface is resolved
        // in a scope. Scoping then returns that same object for the rest of the scope, which lets
        // a test configure it after a service has already received it. Unconfigured members return
        // default values.
        services.AddScoped<ITodasAsEmpresaLocal>(_ => new Mock<ITodasAsEmpresaLocal>().Object);
        services.AddScoped<ITodasAsEmpresaEmailPorProjeto>(_ => new Mock<ITodasAsEmpresaEmailPorProjeto>().Object);
        services.AddScoped<ITodosOsBoletosDeCobranca>(_ => new Mock<ITodosOsBoletosDeCobranca>().Object);
        services.AddScoped<IControleDeTransacao>(_ => new Mock<IControleDeTransacao>().Object);
        services.AddScoped<IFiltroEmpresaLocalPorCodigoDaFilial>(_ => new Mock<IFiltroEmpresaLocalPorCodigoDaFilial>().Object);
        services.AddScoped<IFiltroEmpresaLocalPorBancoDados>(_ => new Mock<IFiltroEmpresaLocalPorBancoDados>().Object);
        services.AddScoped<IFiltroEmpresaLocalPorCodigo>(_ => new Mock<IFiltroEmpresaLocalPorCodigo>().Object);
        services.AddScoped<IFiltroEmpresaLocalPorServicoHabilitado>(_ => new Mock<IFiltroEmpresaLocalPorServicoHabilitado>().Object);
        services.AddScoped<IFiltroEmpresaLocalPorImpressaoAutomatica>(_ => new Mock<IFiltroEmpresaLocalPorImpressaoAutomatica>().Object);
        services.AddScoped<IFiltroEmpresaLocalPorEnviarEmail>(_ => new Mock<IFiltroEmpresaLocalPorEnviarEmail>().Object);
        services.AddScoped<ITodosOsCertificado>(_ => new Mock<ITodosOsCertificado>().Object);
        services.AddScoped<IUsuarioConectado>(_ => new Mock<IUsuarioConectado>().Object);
        services.AddScoped<ITodosOsDeArquivosCobranca>(_ => new Mock<ITodosOsDeArquivosCobranca>().Object);
        services.AddScoped<IServicoDeConfiguracoesDoSap>(_ => new Mock<IServicoDeConfiguracoesDoSap>().Object);
        services.AddScoped<IEmpresaDoSapConectada>(_ => new Mock<IEmpresaDoSapConectada>().Object);
        services.AddScoped<IBancoDeDadosAddon>(_ => new Mock<IBancoDeDadosAddon>().Object);
        services.AddScoped<ITodosOsLogCadastro>(_ => new Mock<ITodosOsLogCadastro>().Object);
        services.AddScoped<Filiais.ITodasAsFiliais>(_ => new Mock<Filiais.ITodasAsFiliais>().Object);
        // These two are the mocks that TestesDoServicoVencimentoDiaUtil configures through
        // ObterMock.
        services.AddScoped<IDetalhesDaEmpresa>(_ => new Mock<IDetalhesDaEmpresa>().Object);
        services.AddScoped<ITodosOsDetalhesDoFeriado>(_ => new Mock<ITodosOsDetalhesDoFeriado>().Object);
        services.AddScoped<ITodosOsContratos>(_ => new Mock<ITodosOsContratos>().Object);
        services.AddScoped<ITodosOsContratoBancario>(_ => new Mock<ITodosOsContratoBancario>().Object);
        services.AddScoped<ITodosOsExtratoConfiguracao>(_ => new Mock<ITodosOsExtratoConfiguracao>().Object);

        // Real implementations from here on; every dependency they ask for must be resolvable from
        // this collection, or resolving them throws.
        services.AddScoped<IServicoLogCadastro, ServicoLogCadastro>();
        services.AddScoped<IServicoCertificado, ServicoCertificado>();
        services.AddScoped<IServicoPropriedadeEmail, ServicoPropriedadeEmail>();

        // Registered under the generic IValidator<T> so that anything asking for a validator of
        // that entity gets these implementations.
        services.AddScoped<IValidator<Certificado>, ValidadorDeCertificado>();
        services.AddScoped<IValidator<EmpresaLocal>, ValidadorDeEmpresaLocal>();
        services.AddScoped<IServicoDeEmpresaLocal, ServicoDeEmpresaLocal>();
        services.AddScoped<IServicoVencimentoDiaUtil, ServicoVencimentoDiaUtil>();

        // Returns the same collection for chaining; TesteBase ignores the return value.
        return services;
    }
}
