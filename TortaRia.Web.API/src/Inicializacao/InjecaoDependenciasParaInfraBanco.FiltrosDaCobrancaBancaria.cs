/*
 * Adds scoped service registrations to the caller's IServiceCollection. Each line maps a filter
 * interface, or a closed selection-list interface, from a MeldeVel.Dominio namespace to a class
 * under MeldeVel.Infra.BancoDeDados.Linq2Db, covering the banking collection and credit
 * administration areas. The method only appends service descriptors, and nothing is constructed
 * until a consumer resolves an interface from a scope. The method is private to a static partial
 * class, so only code in another part of InjecaoDependenciasParaInfraBanco can call it. It must
 * run before the provider is built, because a built provider never sees descriptors added later.
 * The order of lines matters only if the same interface is registered twice.
 */
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Web.API.Inicializacao
{
    public static partial class InjecaoDependenciasParaInfraBanco
    {
        /// <summary>
        /// Returns nothing and keeps no state of its own. Every AddScoped call appends to the
        /// collection passed in, and the collection that AddScoped returns is discarded because it
        /// is the same object. Calling the method twice on one collection appends every descriptor
        /// again. Single resolution would then still give one instance per scope, built from the
        /// later descriptor, while GetServices&lt;T&gt;() would return two instances for each
        /// interface.
        /// </summary>
        static void AdicionarScopedDosFiltrosDoModuloCobrancaBancaria(IServiceCollection serviceCollection)
        {
            // AddScoped<TService, TImplementation> requires TImplementation to be a class that
            // implements TService. If a class is paired with an interface it does not implement,
            // the file fails to compile instead of failing at resolution. The call does not check
            // the class's constructor, though. If FiltroRetornoDeDebitoCcPorContrato needs a
            // service that is never registered, an InvalidOperationException appears the first
            // time the interface is resolved, unless the provider is built with ValidateOnBuild.
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc.Filtros.IFiltroRetornoDeDebitoCcPorContrato, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RetornosBancarios.RetornosDeDebitoCc.Filtros.FiltroRetornoDeDebitoCcPorContrato>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc.Filtros.IFiltroRetornoDeDebitoCcPorStatus, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RetornosBancarios.RetornosDeDebitoCc.Filtros.FiltroRetornoDeDebitoCcPorStatus>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc.Filtros.IFiltroRetornoDeDebitoCcPorDataDoArquivo, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RetornosBancarios.RetornosDeDebitoCc.Filtros.FiltroRetornoDeDebitoCcPorDataDoArquivo>();
            // Example of the scoped lifetime: within one scope, two consumers that ask for
            // IFiltroRetornoDeDebitoCcPorDataDoProcesso receive the same
            // FiltroRetornoDeDebitoCcPorDataDoProcesso object, so a field that one of them sets is
            // visible to the other. A new scope, such as the next HTTP request under ASP.NET Core,
            // builds a new object.
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc.Filtros.IFiltroRetornoDeDebitoCcPorDataDoProcesso, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RetornosBancarios.RetornosDeDebitoCc.Filtros.FiltroRetornoDeDebitoCcPorDataDoProcesso>();
            // The printable document filters start here. Every type is written with its full
            // namespace, so the file needs only the dependency injection using. Moving or renaming
            // a filter interface or class therefore also means editing its full path on its line
            // here.
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros.IFiltraDocumentoImpressaoPorBoletoGerado, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros.FiltraDocumentoImpressaoPorBoletoGerado>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros.IFiltraDocumentoImpressaoPorDataDoDocumento, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros.FiltraDocumentoImpressaoPorDataDoDocumento>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros.IFiltraDocumentoImpressaoPorDocumentoIds, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros.FiltraDocumentoImpressaoPorDocumentoIds>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros.IFiltraDocumentoImpressaoPorFilial, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros.FiltraDocumentoImpressaoPorFilial>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros.IFiltraDocumentoImpressaoPorFormaDePagamento, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros.FiltraDocumentoImpressaoPorFormaDePagamento>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros.IFiltraDocumentoImpressaoPorModelo, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros.FiltraDocumentoImpressaoPorModelo>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros.IFiltraDocumentoImpressaoPorParceiro, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros.FiltraDocumentoImpressaoPorParceiro>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros.IFiltraDocumentoImpressaoPorGrupoParceiro, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros.FiltraDocumentoImpressaoPorGrupoParceiro>();
            // If a class registered here implements IDisposable or IAsyncDisposable, the scope
            // that created it disposes it when the scope ends. A consumer that disposes it
            // directly would leave other consumers in the same scope holding a disposed object.
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros.IFiltraDocumentoImpressaoPorProjeto, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros.FiltraDocumentoImpressaoPorProjeto>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros.IFiltraDocumentoImpressaoPorSerial, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros.FiltraDocumentoImpressaoPorSerial>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros.IFiltraDocumentoImpressaoPorServico, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros.FiltraDocumentoImpressaoPorServico>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros.IFiltraDocumentoImpressaoPorTipo, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros.FiltraDocumentoImpressaoPorTipo>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros.IFiltraDocumentoImpressaoPorExibirParcela, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros.FiltraDocumentoImpressaoPorExibirParcela>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros.IFiltraDocumentoImpressaoPorStatus, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros.FiltraDocumentoImpressaoPorStatus>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros.IFiltraDocumentoImpressaoPorComValor, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros.FiltraDocumentoImpressaoPorComValor>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros.IFiltraDocumentoImpressaoPorLimitarLinha, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros.FiltraDocumentoImpressaoPorLimitarLinha>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros.IFiltraDocumentoImpressaoPorDataDeVencimento, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros.FiltraDocumentoImpressaoPorDataDeVencimento>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros.IFiltraDocumentoImpressaoPorNumeroRota, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros.FiltraDocumentoImpressaoPorNumeroRota>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros.IFiltraDocumentoImpressaoPorTipoDeFormaPagamento, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros.FiltraDocumentoImpressaoPorTipoDeFormaPagamento>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros.IFiltraDocumentoImpressaoPorUfEnderecoCobranca, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros.FiltraDocumentoImpressaoPorUfEnderecoCobranca>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros.IFiltraDocumentoImpressaoPorMunicipioEnderecoCobranca, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros.FiltraDocumentoImpressaoPorMunicipioEnderecoCobranca>();
            // The container looks up each service by its exact type, so
            // IFiltraDocumentoImpressaoPorNumerosSerial and IFiltraDocumentoImpressaoPorSerial are
            // separate registrations. Removing either line breaks only the constructors that
            // request that exact interface.
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros.IFiltraDocumentoImpressaoPorNumerosSerial, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros.FiltraDocumentoImpressaoPorNumerosSerial>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros.IFiltraDocumentoImpressaoPorCodigoVendedor, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros.FiltraDocumentoImpressaoPorCodigoVendedor>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros.IFiltraDocumentoImpressaoPorModeloCodigos, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros.FiltraDocumentoImpressaoPorModeloCodigos>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros.IFiltraDocumentoImpressaoPorOrigemRenegociacao, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros.FiltraDocumentoImpressaoPorOrigemRenegociacao>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros.IFiltraDocumentoImpressaoPorDataDoLancamento, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros.FiltraDocumentoImpressaoPorDataDoLancamento>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros.IFiltraDocumentoImpressaoPorParceiroCodigos, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros.FiltraDocumentoImpressaoPorParceiroCodigos>();
            // Every line in the printable document group uses a different interface, so the lines
            // in this group can be reordered without changing which class any request receives.
            // The container keys each registration on the interface type alone.
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros.IFiltraDocumentoImpressaoPorNumeroNfeNfse, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros.FiltraDocumentoImpressaoPorNumeroNfeNfse>();


            // The boleto filters start here. A singleton that took any of them in its constructor
            // would keep one instance for the whole life of the application. With scope validation
            // on, which ASP.NET Core enables in the Development environment, building such a
            // singleton throws instead.
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros.IFiltraBoletoCobrancaPorContrato, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros.FiltraBoletoCobrancaPorContrato>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros.IFiltraBoletoCobrancaPorIdDocumento, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros.FiltraBoletoCobrancaPorIdDocumento>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros.IFiltraBoletoCobrancaPorEmissao, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros.FiltraBoletoCobrancaPorEmissao>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros.IFiltraBoletoCobrancaPorParcela, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros.FiltraBoletoCobrancaPorParcela>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros.IFiltraBoletoCobrancaPorStatus, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros.FiltraBoletoCobrancaPorStatus>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros.IFiltraBoletoCobrancaPorSituacaoIds, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros.FiltraBoletoCobrancaPorSituacaoIds>();
            // Code that runs outside a scope, such as a singleton background service, has to
            // create a scope with IServiceScopeFactory.CreateScope() and resolve
            // IFiltraBoletoCobrancaPorVencimento from scope.ServiceProvider. Resolving it from the
            // root provider either throws under scope validation or yields an instance that lives
            // until the root provider is disposed.
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros.IFiltraBoletoCobrancaPorVencimento, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros.FiltraBoletoCobrancaPorVencimento>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros.IFiltraBoletoCobrancaPorSerialNota, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros.FiltraBoletoCobrancaPorSerialNota>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros.IFiltraBoletoCobrancaPorParceiro, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros.FiltraBoletoCobrancaPorParceiro>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros.IFiltraBoletoCobrancaPorNossoNumero, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros.FiltraBoletoCobrancaPorNossoNumero>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros.IFiltraBoletoCobrancaPorMeioDePagamento, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros.FiltraBoletoCobrancaPorMeioDePagamento>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros.IFiltraBoletoCobrancaPorProjeto, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros.FiltraBoletoCobrancaPorProjeto>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros.IFiltraBoletoCobrancaPorEmpressaId, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros.FiltraBoletoCobrancaPorEmpresaId>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros.IFiltraBoletoCobrancaPorProcesso, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros.FiltraBoletoCobrancaPorProcesso>();
            // The same suffix appears in more than one family, such as PorLimitarLinha here and in
            // the printable document group. These are unrelated service types, so each family
            // needs its own class and its own line.
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros.IFiltraBoletoCobrancaPorLimitarLinha, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros.FiltraBoletoCobrancaPorLimitarLinha>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros.IFiltraBoletoCobrancaPorNumeroDeControle, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros.FiltraBoletoCobrancaPorNumeroDeControle>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros.IFiltraBoletoCobrancaPorTotalPaginados, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros.FiltraBoletoCobrancaPorTotalPaginados>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros.IFiltraBoletoCobrancaPorTipoCobranca, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros.FiltraBoletoCobrancaPorTipoCobranca>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros.IFiltraBoletoCobrancaPorNaoImprimirBoletoRenegociacao, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros.FiltraBoletoCobrancaPorNaoImprimirBoletoRenegociacao>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros.IFiltraBoletoCobrancaPorUfCobranca, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros.FiltraBoletoCobrancaPorUfCobranca>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros.IFiltraBoletoCobrancaPorCodigoMunicipioCobranca, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros.FiltraBoletoCobrancaPorCodigoMunicipioCobranca>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros.IFiltraBoletoCobrancaPorDataDoPagamento, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros.FiltraBoletoCobrancaPorDataDoPagamento>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros.IFiltraBoletoCobrancaPorTxIdsPix, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros.FiltraBoletoCobrancaPorTxIdsPix>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros.IFiltraBoletoCobrancaPorNumerosNfse, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros.FiltraBoletoCobrancaPorNumerosNfse>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros.IFiltraBoletoCobrancaPorOrder, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros.FiltraBoletoCobrancaPorOrder>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros.IFiltraBoletoCobrancaPorNumerosSerial, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros.FiltraBoletoCobrancaPorNumerosSerial>();
            // If a test or a later setup step registers IFiltraBoletoCobrancaPorLancamento again
            // after this method runs, single resolution returns the last descriptor added, for
            // example a stub. GetServices returns both instances, with
            // FiltraBoletoCobrancaPorLancamento first.
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros.IFiltraBoletoCobrancaPorLancamento, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros.FiltraBoletoCobrancaPorLancamento>();


            // The container builds each class itself. It picks the public constructor with the
            // most parameters it can fully satisfy and resolves each parameter from the same
            // scope. A remittance filter that depends on another scoped service therefore shares
            // that instance with the other services of the scope.
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca.Filtros.IFiltraRemessaCobrancaPorContrato, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RemessasDeCobranca.Filtros.FiltraRemessaCobrancaPorContrato>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca.Filtros.IFiltraRemessaCobrancaPorData, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RemessasDeCobranca.Filtros.FiltraRemessaCobrancaPorData>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca.Filtros.IFiltraRemessaCobrancaPorStatus, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RemessasDeCobranca.Filtros.FiltraRemessaCobrancaPorStatus>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca.Filtros.IFiltraRemessaCobrancaPorTipo, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RemessasDeCobranca.Filtros.FiltraRemessaCobrancaPorTipo>();


            // Consumers request only the interface, so replacing FiltroEmpresaLocalPorCodigo with
            // another class that implements IFiltroEmpresaLocalPorCodigo changes this line alone.
            // The new class's constructor dependencies must also be registered somewhere the
            // provider can see them.
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro.IFiltroEmpresaLocalPorCodigo, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.EmpresasLocal.Filtro.FiltroEmpresaLocalPorCodigo>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro.IFiltroEmpresaLocalPorCodigoDaFilial, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.EmpresasLocal.Filtro.FiltroEmpresaLocalPorCodigoDaFilial>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro.IFiltroEmpresaLocalPorServicoHabilitado, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.EmpresasLocal.Filtro.FiltroEmpresaLocalPorServicoHabilitado>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro.IFiltroEmpresaLocalPorBancoDados, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.EmpresasLocal.Filtro.FiltroEmpresaLocalPorBancoDados>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro.IFiltroEmpresaLocalPorImpressaoAutomatica, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.EmpresasLocal.Filtro.FiltroEmpresaLocalPorImpressaoAutomatica>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro.IFiltroEmpresaLocalPorEnviarEmail, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.EmpresasLocal.Filtro.FiltroEmpresaLocalPorEnviarEmail>();


            // The IFiltraRetornoCobrancaPor interfaces are distinct types from the
            // IFiltroRetornoDeDebitoCcPor interfaces registered at the top. Each family resolves
            // independently, so a consumer of one family gains nothing from the other family's
            // registrations.
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca.Filtros.IFiltraRetornoCobrancaPorContrato, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RetornosBancarios.RetornosDeCobranca.Filtros.FiltraRetornoCobrancaPorContrato>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca.Filtros.IFiltraRetornoCobrancaPorData, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RetornosBancarios.RetornosDeCobranca.Filtros.FiltraRetornoCobrancaPorData>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca.Filtros.IFiltraRetornoCobrancaPorStatus, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RemessasDeCobranca.Filtros.FiltraRetornoCobrancaPorStatus>();


            // The container does not synchronize access to scoped instances. Within one scope,
            // parallel tasks that resolve IFiltroContratoBancarioPorCodigos share one object, so
            // running them concurrently is only as safe as that class itself.
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros.IFiltroContratoBancarioPorCodigos, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ContratrosBancario.Filtros.FiltroContratoBancarioPorCodigos>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros.IFiltroContratoBancarioPorEmpresaIds, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ContratrosBancario.Filtros.FiltroContratoBancarioPorEmpresaIds>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros.IFiltroContratoBancarioPorFormaDePagamento, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ContratrosBancario.Filtros.FIltroContratoBancarioPorFormaDePagamento>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros.IFiltroContratoBancarioPorRemessaAutomatica, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ContratrosBancario.Filtros.FiltroContratoBancarioPorRemessaAutomatica>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros.IFiltroContratoBancarioPorRetornoAutomatico, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ContratrosBancario.Filtros.FiltroContratoBancarioPorRetornoAutomatico>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros.IFiltroContratoBancarioPorRegistraBoletoPelaApi, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ContratrosBancario.Filtros.FiltroContratoBancarioPorRegistraBoletoPelaApi>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros.IFiltroContratoBancarioPorStatus, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ContratrosBancario.Filtros.FiltroContratoBancarioPorStatus>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros.IFiltroContratoBancarioPorBancosIds, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ContratrosBancario.Filtros.FiltroContratoBancarioPorBancosIds>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros.IFiltroContratoBancarioPorDescricao, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ContratrosBancario.Filtros.FiltroContratoBancarioPorDescricao>();


            // Resolution is lazy. None of the renegotiation filter classes is constructed when
            // this method runs or when the provider is built, only the first time its interface is
            // requested in a given scope. A constructor that throws therefore shows up only on the
            // first code path that needs that filter.
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Filtros.IFiltraRenegociacaoPorParceiroId, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Renegociacoes.Filtros.FiltraRenegociacaoPorParceiroId>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Filtros.IFiltraRenegociacaoPorData, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Renegociacoes.Filtros.FiltraRenegociacaoPorData>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Filtros.IFiltraRenegociacaoPorStatus, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Renegociacoes.Filtros.FiltraRenegociacaoPorStatus>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Filtros.IFiltraRenegociacaoPorIds, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Renegociacoes.Filtros.FiltraRenegociacaoPorIds>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Filtros.IFiltraRenegociacaoPorEmpresaId, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Renegociacoes.Filtros.FiltraRenegociacaoPorEmpresaId>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Filtros.IFiltraRenegociacaoPorFilialId, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Renegociacoes.Filtros.FiltraRenegociacaoPorFilialId>();


            // The interfaces here come from TemplatesEmail.Filtros and the classes from
            // Emails.Filtros. The generic arguments are type references that the compiler checks,
            // not strings looked up at runtime. So each name must match its declared type exactly,
            // spelling included, or the file does not build.
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail.Filtros.IFiltroTempleteEmailPorIds, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Emails.Filtros.FiltroTempleteEmailPorIds>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail.Filtros.IFiltroTemplateEmailPorDataCadastro, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Emails.Filtros.FiltroTemplateEmailPorDataCadastro>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail.Filtros.IFiltroTempleteEmailPorInativo, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Emails.Filtros.FiltroTempleteEmailPorInativo>();


            // The loose boleto (BoletoAvulso) filters are separate service types from the
            // IFiltraBoletoCobrancaPor interfaces, even though both sit under BoletosCobranca
            // namespaces. Registering one kind never satisfies a request for the other.
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos.Filtros.IFiltraBoletoAvulsoPorCodigoParceiro, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.BoletosAvulsos.Filtros.FiltraBoletoAvulsoPorCodigoParceiro>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos.Filtros.IFiltraBoletoAvulsoPorDataBoleto, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.BoletosAvulsos.Filtros.FiltraBoletoAvulsoPorDataBoleto>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos.Filtros.IFiltraBoletoAvulsoPorEmpresa, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.BoletosAvulsos.Filtros.FiltraBoletoAvulsoPorEmpresa>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos.Filtros.IFiltraBoletoAvulsoPorFormaDePagamento, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.BoletosAvulsos.Filtros.FiltraBoletoAvulsoPorFormaDePagamento>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos.Filtros.IFiltraBoletoAvulsoPorStatusIds, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.BoletosAvulsos.Filtros.FiltraBoletoAvulsoPorStatusIds>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos.Filtros.IFiltraBoletoAvulsoPorIds, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.BoletosAvulsos.Filtros.FiltraBoletoAvulsoPorIds>();


            // The cheque custody filters are followed by separate groups for custody remittances
            // and returns. Each of those two groups registers its own Contrato, Data and Status
            // interfaces, and they share no registration with this group.
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Filtros.IFiltraCustodiaDeChequePorCodigoParceiro, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.CustodiaDeCheques.Filtros.FiltraCustodiaDeChequePorCodigoParceiro>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Filtros.IFiltraCustodiaDeChequePorStatus, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.CustodiaDeCheques.Filtros.FiltraCustodiaDeChequePorStatus>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Filtros.IFiltraCustodiaDeChequePorData, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.CustodiaDeCheques.Filtros.FiltraCustodiaDeChequePorData>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Filtros.IFiltraCustodiaDeChequePorContratoId, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.CustodiaDeCheques.Filtros.FiltraCustodiaDeChequePorContratoId>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Filtros.IFiltraCustodiaDeChequePorFilial, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.CustodiaDeCheques.Filtros.FiltraCustodiaDeChequePorFilial>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Filtros.IFiltraCustodiaDeChequePorNumerosCheques, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.CustodiaDeCheques.Filtros.FiltraCustodiaDeChequePorNumerosCheques>();


            // The remittance-side custody filters are keyed on their own Remessas.Filtros
            // interfaces. Removing this group affects only constructors that ask for those
            // interfaces, not the plain custody or return filters.
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Remessas.Filtros.IFiltraCustodiaDeChequeRemessaPorContrato, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.CustodiaDeCheques.Remessas.Filtros.FiltraCustodiaDeChequeRemessaPorContrato>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Remessas.Filtros.IFiltraCustodiaDeChequeRemessaPorData, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.CustodiaDeCheques.Remessas.Filtros.FiltraCustodiaDeChequeRemessaPorData>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Remessas.Filtros.IFiltraCustodiaDeChequeRemessaPorStatus, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.CustodiaDeCheques.Remessas.Filtros.FiltraCustodiaDeChequeRemessaPorStatus>();


            // The return-side custody filters follow the same three-interface pattern as the
            // remittance group above, each with its own class. The name pattern alone does not
            // register anything, so a new condition for one side needs its own AddScoped line.
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos.Filtros.IFiltraCustodiaDeChequeRetornoPorContrato, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.CustodiaDeCheques.Retornos.Filtros.FiltraCustodiaDeChequeRetornoPorContrato>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos.Filtros.IFiltraCustodiaDeChequeRetornoPorData, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.CustodiaDeCheques.Retornos.Filtros.FiltraCustodiaDeChequeRetornoPorData>();
            serviceCollection.AddScoped<MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos.Filtros.IFiltraCustodiaDeChequeRetornoPorStatus, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.CustodiaDeCheques.Retornos.Filtros.FiltraCustodiaDeChequeRetornoPorStatus>();

            // InstrucoesDeProtesto
            serviceCollection.AddScoped<MeldeVel.Dominio.Comum.ListaDeSelecao.ITodasListaDeSelecao<MeldeVel.Dominio.CobrancaBancaria.InstrucoesDeProtesto.InstrucaoDeProtesto>, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.InstrucoesDeProtesto.TodasAsInstrucaoDeProtesto>();

            // From here on the interfaces come from MeldeVel.Dominio.AdministracoesDeCredito
            // instead of CobrancaBancaria, but they are registered by the same method. Any caller
            // of AdicionarScopedDosFiltrosDoModuloCobrancaBancaria therefore also gets these, and
            // skipping the call leaves both areas without these registrations.
            serviceCollection.AddScoped<MeldeVel.Dominio.AdministracoesDeCredito.Filtros.IFiltraAdministracaoDeCreditoPorConvenio, MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.Filtros.FiltraAdministracaoDeCreditoPorConvenio>();
            serviceCollection.AddScoped<MeldeVel.Dominio.AdministracoesDeCredito.Filtros.IFiltraAdministracaoDeCreditoPorEmissao, MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.Filtros.FiltraAdministracaoDeCreditoPorEmissao>();
            serviceCollection.AddScoped<MeldeVel.Dominio.AdministracoesDeCredito.Filtros.IFiltraAdministracaoDeCreditoPorEmpressaId, MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.Filtros.FiltraAdministracaoDeCreditoPorEmpressaId>();
            serviceCollection.AddScoped<MeldeVel.Dominio.AdministracoesDeCredito.Filtros.IFiltraAdministracaoDeCreditoPorParceiro, MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.Filtros.FiltraAdministracaoDeCreditoPorParceiro>();
            serviceCollection.AddScoped<MeldeVel.Dominio.AdministracoesDeCredito.Filtros.IFiltraAdministracaoDeCreditoPorStatus, MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.Filtros.FiltraAdministracaoDeCreditoPorStatus>();
            serviceCollection.AddScoped<MeldeVel.Dominio.AdministracoesDeCredito.Filtros.IFiltraAdministracaoDeCreditoPorVencimento, MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.Filtros.FiltraAdministracaoDeCreditoPorVencimento>();


            // The credit administration return filters map interfaces from a Retornos.Filtros
            // namespace to classes from a RetornosAdminCredito.Filtros namespace. The two paths
            // differ, so both must be kept in step with the declared types.
            serviceCollection.AddScoped<MeldeVel.Dominio.AdministracoesDeCredito.Retornos.Filtros.IFiltraAdminCreditoRetornoPorConvenio, MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.RetornosAdminCredito.Filtros.FiltraAdminCreditoRetornoPorConvenio>();
            serviceCollection.AddScoped<MeldeVel.Dominio.AdministracoesDeCredito.Retornos.Filtros.IFiltraAdminCreditoRetornoPorData, MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.RetornosAdminCredito.Filtros.FiltraAdminCreditoRetornoPorData>();
            serviceCollection.AddScoped<MeldeVel.Dominio.AdministracoesDeCredito.Retornos.Filtros.IFiltraAdminCreditoRetornoPorStatus, MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.RetornosAdminCredito.Filtros.FiltraAdminCreditoRetornoPorStatus>();


            // Switching one of these score filters to AddTransient would give each consumer its
            // own instance, even within a scope. Switching it to AddSingleton would share one
            // instance across all scopes and turn any scoped dependency it takes into a captive
            // one.
            serviceCollection.AddScoped<MeldeVel.Dominio.AdministracoesDeCredito.Scores.Filtros.IFiltroAdministracaoCreditoScorePorData, MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.Scores.Filtros.FiltroAdministracaoCreditoScorePorData>();
            serviceCollection.AddScoped<MeldeVel.Dominio.AdministracoesDeCredito.Scores.Filtros.IFiltroAdministracaoCreditoScorePorEntidade, MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.Scores.Filtros.FiltroAdministracaoCreditoScorePorEntidade>();
            serviceCollection.AddScoped<MeldeVel.Dominio.AdministracoesDeCredito.Scores.Filtros.IFiltroAdministracaoCreditoScorePorParceiro, MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.Scores.Filtros.FiltroAdministracaoCreditoScorePorParceiro>();
            serviceCollection.AddScoped<MeldeVel.Dominio.AdministracoesDeCredito.Scores.Filtros.IFiltroAdministracaoCreditoScorePorTipoRisco, MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.Scores.Filtros.FiltroAdministracaoCreditoScorePorTipoRisco>();
            serviceCollection.AddScoped<MeldeVel.Dominio.AdministracoesDeCredito.Scores.Filtros.IFiltroAdministracaoCreditoScorePorConvenio, MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.Scores.Filtros.FiltroAdministracaoCreditoScorePorConvenio>();
            serviceCollection.AddScoped<MeldeVel.Dominio.AdministracoesDeCredito.Scores.Filtros.IFiltroAdministracaoCreditoScorePorCnpj, MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.Scores.Filtros.FiltroAdministracaoCreditoScorePorCnpj>();

            serviceCollection.AddScoped<MeldeVel.Dominio.Comum.ListaDeSelecao.ITodasListaDeSelecao<MeldeVel.Dominio.Sbo.Itens.SboItem>, MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Itens.TodosOsSboItem>();
        }
    }
}
