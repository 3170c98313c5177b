/*
 * Registers repository and service interfaces with an IServiceCollection, mostly mapping domain
 * interfaces to classes from the Linq2Db infrastructure namespaces. The work is split into three
 * private methods, one each for third-party invoices, TaxOne and the payment module. Nearly every
 * entry is scoped, so all consumers inside one DI scope share an instance; ITodasAsParcelas and
 * ITodosOsParametros are transient. Several classes are registered more than once: under their
 * main interface, under their own class type, and under a closed ITodasListaDeSelecao<T>. Each of
 * those registrations is a separate service and yields its own instance. The methods only add
 * descriptors, so they must run before the service provider is built.
 */
using Microsoft.Extensions.DependencyInjection;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.Dominio.Localizacoes;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Transferencia;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao;
using MeldeVel.Dominio.Pagamentos.AprovacoesPagamento;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.Comprovante;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.FiliaisDoContratoDePagamento;
using MeldeVel.Dominio.Pagamentos.DDAs;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Arquivos;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.ParcelaClientes;
using MeldeVel.Dominio.Pagamentos.Parcelas;
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento;
using MeldeVel.Dominio.Pagamentos.TipoDePagamentoBanco;
using MeldeVel.Dominio.Pagamentos.VinculosDeFormaDePgotEMeioDePgto;
using MeldeVel.Dominio.Sbo.CodigosTransacao;
using MeldeVel.Dominio.Sbo.TaxOne;
using MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro.NfesObtaVan;
using MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro.NfesSkil;
using MeldeVel.Dominio.TiposDeEndereco;
using MeldeVel.Infra.Arquivos.Pagamento.Relatorios;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Bancos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.DetalhesDaEmpresa;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Filiais;
using MeldeVel.Infra.BancoDeDados.Linq2Db.FormasDePagamento;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Localizacoes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Boletos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Ocorrencias;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.Transferencias;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.TransferenciasEntreContas;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes.TransferenciasParaClientes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.AdmistracoesAprovacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.AprovacoesPagamento;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.ComprovantesDePagamento;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.ConfiguracoesDeBancos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Contratos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Contratos.FiliaisDoContratoDePagamento;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.DDAs;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.OrdensDePagamento;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parametros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.ParcelaClientes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Parcelas;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.RetornoDePagamento;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.TipoPagamentoBanco;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.TiposBoleto;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.VinculosDeFormaDePgotEMeioDePgto;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CodigosTransacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasPagar;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.TaxOne;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.TaxOne.NfesTerceiro.NfesObtaVan;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.TaxOne.NfesTerceiro.NfesSkil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.TiposDeEndereco;

namespace TortaRia.InjecaoDependencia;

public static partial class InjecaoDependenciasParaInfraBanco
{
    // Sbo
    private static void AdicionarScopedDosRepositoriosNfesTerceiro(IServiceCollection serviceCollection)
    {
        // Scoped repositories for third-party invoice sources. Each gets one instance per DI
        // scope, and resolving them from the root provider with scope validation on throws.
        serviceCollection.AddScoped<ITodasAsNfesSkil, TodasAsNfesSkil>();
        // Nfe and Nfse are separate interfaces here, so the Skil source contributes two
        // independent services. Asking for one never returns the object registered for the other,
        // even inside the same scope.
        serviceCollection.AddScoped<ITodasAsNfsesSkil, TodasAsNfsesSkil>();
        // ObtaVan follows the same Nfe/Nfse split as Skil, with one scoped service for each
        // document kind.
        serviceCollection.AddScoped<ITodasAsNfeObtaVan, TodasAsNfeObtaVan>();
        serviceCollection.AddScoped<ITodasAsNfseObtaVan, TodasAsNfseObtaVan>();
    }

    /// <summary>
    /// Scoped TaxOne repositories. Same lifetime rule as the invoice repositories: one instance per
    /// scope.
    /// </summary>
    private static void AdicionarScopedDosRepositoriosDoTaxOne(IServiceCollection serviceCollection)
    {
        // Within one scope, every consumer that asks for ITodasAsTaxOneEntidade receives the same
        // object, and the same holds for the other two TaxOne services. A new scope builds new
        // instances.
        serviceCollection.AddScoped<ITodasAsTaxOneEntidade, TodasAsTaxOneEntidade>();
        serviceCollection.AddScoped<ITodosOsTaxOneDocumento, TodosOsTaxOneDocumento>();
        serviceCollection.AddScoped<ITodasAsInvoiceProcesso, TodasAsInvoiceProcesso>();
    }

    // Pagamentos
    private static void AdicionarScopedDosRepositoriosDoModuloPagamento(IServiceCollection serviceCollection)
    {
        // Scoped, like nearly every entry below. When a scope ends, the container disposes the
        // scoped instances it created that implement IDisposable.
        serviceCollection.AddScoped<ITodasAsFiliais, TodasAsFiliais>();

        // Transient, unlike its neighbours. Every resolution builds a new TodasAsParcelas, even
        // twice within the same request, so no state is shared between consumers.
        serviceCollection.AddTransient<ITodasAsParcelas, TodasAsParcelas>();
        serviceCollection.AddScoped<ITodasAsFormasDePagamento, TodasAsFormasDePagamento>();

        serviceCollection.AddScoped<ITodosOsCodigoTransacaoDoSap, TodosOsCodigoTransacaoDoSap>();
        // The interface carries its full namespace because MeldeVel.Dominio.Sbo.ContasPagar is not
        // among the usings. The implementation class is found through the imported Linq2Db
        // ContasPagar namespace.
        serviceCollection.AddScoped<MeldeVel.Dominio.Sbo.ContasPagar.ITodosOsContaPagarDoSap, TodosOsContaPagarDoSap>();

        serviceCollection.AddScoped<ITodosOsTiposDeMeioDePgto, TodosOsTiposDeMeioDePgto>();
        serviceCollection.AddScoped<ITodosOsVinculosDeFormaDePgtoETipoDeMeioDePgto, TodosOsVinculosDeFormaDePgtoETipoDeMeioDePgto>();

        serviceCollection.AddScoped<ITodosOsBancos, TodosOsBancos>();
        // The interface name IDetalhesDaEmpresa does not follow the ITodos… pattern. Consumers
        // must ask for it by this exact name.
        serviceCollection.AddScoped<IDetalhesDaEmpresa, TodosOsDetalhesDaEmpresa>();
        // TodasAsContasBancariasDaEmpresa also backs the company bank account selection list
        // below, as a second instance per scope.
        serviceCollection.AddScoped<ITodasAsContasBancariasDaEmpresa, TodasAsContasBancariasDaEmpresa>();
        serviceCollection.AddScoped<ITodosOsPaisesDeContasBancarias, TodosOsPaisesDeContasBancarias>();
        serviceCollection.AddScoped<ITodosOsDetalhesDoFeriado, TodosOsDetalhesDoFeriado>();

        serviceCollection.AddScoped<ITodosOsContratos, TodosOsContratos>();

        serviceCollection.AddScoped<ITodosOsBoletos, TodosOsBoletos>();

        serviceCollection.AddScoped<ITodasAsOrdensDePagamento, TodasAsOrdensDePagamento>();
        serviceCollection.AddScoped<ITodasOsPagamentosDaOrdemDePagamento, TodosOsPagamentosDaOrdemDePagamento>();
        serviceCollection.AddScoped<ITodosOsArquivosDeOrdensDePagamento, TodosOsArquivosDeOrdensDePagamento>();

        serviceCollection.AddScoped<ITodosOsRetornoDePagamento, TodosOsRetornosDePagamento>();
        serviceCollection.AddScoped<ITodasAsOcorrenciasDeRetornoDePagamento, TodasAsOcorrenciasDeRetornoDePagamento>();

        serviceCollection.AddScoped<ITodasAsSequencialApiPagamentoOnline, TodasAsSequencialApiPagamentoOnline>();

        serviceCollection.AddScoped<ITodosOsEnderecosDoParceiro, TodosOsEnderecosDoParceiro>();
        serviceCollection.AddScoped<ITodosOsDadosFiscaisDoParceiro, TodosOsDadosFiscaisDoParceiro>();
        serviceCollection.AddScoped<ITodasAsFormaDePagamentoParceiro, TodasAsFormaDePagamentoParceiro>();

        serviceCollection.AddScoped<ITodosOsMunicipios, TodosOsMunicipios>();
        serviceCollection.AddScoped<ITodosOsPaises, TodosOsPaises>();

        serviceCollection.AddScoped<ITodasAsConfiguracaoesDeBancos, TodasAsConfiguracaoesDeBancos>();
        serviceCollection.AddScoped<ITodasAsOcorrenciasDeRetorno, TodasAsOcorrenciasDeRetorno>();
        serviceCollection.AddScoped<ITodasAsFinalidadesDeTedOuDoc, TodasAsFinalidadesDeTedOuDoc>();
        serviceCollection.AddScoped<ITodosOsTiposMultiplasOcorrencias, TodosOsTiposDeMultiplasOcorrencias>();

        serviceCollection.AddScoped<ITodosOsStatusDePagamento, TodosOsStatusDePagamento>();

        serviceCollection.AddScoped<ITodasAsSituacoesDoBoleto, TodasAsSituacoesDoBoleto>();

        // In the DDA group, ITodasAsOcorrenciasDDA is registered here and a second time further
        // down.
        serviceCollection.AddScoped<ITodosStatusDda, TodosStatusDaDda>();
        serviceCollection.AddScoped<ITodosDda, TodosDda>();
        serviceCollection.AddScoped<ITodasAsOcorrenciasDDA, TodasAsOcorrenciasDDA>();

        serviceCollection.AddScoped<ITodosTipoDeTransferencia, TodosOsTipoDeTransferencia>();
        serviceCollection.AddScoped<ITodasOcorrenciasDoPagamento, TodasOcorrenciasDoPagamento>();

        serviceCollection.AddScoped<ITodosOsTiposDeBoleto, TodosOsTiposDeBoletos>();
        serviceCollection.AddScoped<ITodosTipoSegmentoDeBoleto, TodosTipoSegmentoDeBoleto>();

        serviceCollection.AddScoped<ITodosOsTiposDeFormasDePagamentoBanco, TodosOsTiposDeFormasDePagamentoBanco>();
        serviceCollection.AddScoped<ITodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento, TodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento>();

        serviceCollection.AddScoped<ITodasAsFormasDePagamentoDoContratoDePagamento, TodasAsFormasDePagamentoDoContratoDePagamento>();
        // Remittance movement codes are scoped like the surrounding payment lookups. Each scope
        // gets one instance, created the first time the service is resolved.
        serviceCollection.AddScoped<ITodosOsCodigosDeMovimentoDeRemessa, TodosOsCodigosDeMovimentoDeRemessa>();

        // ITodasAsOcorrenciasDDA is already registered above, so this adds a second descriptor.
        // Resolving the single interface returns this later one, while resolving
        // IEnumerable<ITodasAsOcorrenciasDDA> yields two instances. Removing either line changes
        // only the enumerable count.
        serviceCollection.AddScoped<ITodasAsOcorrenciasDDA, TodasAsOcorrenciasDDA>();

        serviceCollection.AddScoped<ITodosOsTipoDeEndereco, TodosOsTipoDeEndereco>();

        serviceCollection.AddScoped<ITodosOsTipoDePagamentoBanco, TodosOsTipoDePagamentoBanco>();

        serviceCollection.AddScoped<ITodasTransferenciaEntreConta, TodasTransferenciaEntreConta>();

        serviceCollection.AddScoped<ITodosOsBoletoStatus, TodosOsBoletoStatus>();

        // Also transient. Each consumer of ITodosOsParametros gets its own instance rather than
        // the per-scope one the other repositories share.
        serviceCollection.AddTransient<ITodosOsParametros, TodosOsParametros>();

        serviceCollection.AddScoped<ITodosOsComprovantes, TodosOsComprovantes>();

        serviceCollection.AddScoped<ITodasAsAdministracaoAprovacao, TodasAsAdministracaoAprovacao>();
        serviceCollection.AddScoped<ITodasAsAdministracaoAprovacaoLinha, TodasAsAdministracaoAprovacaoLinha>();
        serviceCollection.AddScoped<ITodasAsAdministracaoAprovacaoLinhaFilial, TodasAsAdministracaoAprovacaoLinhaFilial>();

        serviceCollection.AddScoped<ITodasAsAssinaturasAprovacao, TodasAsAssinaturasAprovacao>();

        // The class TodasTransferenciaParaCliente differs in prefix from its interface
        // ITodasAsTransferenciaParaCliente. Renaming either breaks this line at compile time.
        serviceCollection.AddScoped<ITodasAsTransferenciaParaCliente, TodasTransferenciaParaCliente>();
        serviceCollection.AddScoped<ITodasAsTransferenciaParaClienteParcela, TodasAsTransferenciaParaClienteParcela>();

        // Client instalments are scoped. This is unlike ITodasAsParcelas above, which is
        // transient.
        serviceCollection.AddScoped<ITodasAsParcelasClientes, TodasAsParcelasClientes>();


        serviceCollection.AddScoped<ITodosAsInscricaoEstadualFilial, TodosAsInscricaoEstadualFilial>();
        serviceCollection.AddScoped<ITodosOsGrupoParceiro, TodosOsGrupoParceiro>();
        serviceCollection.AddScoped<ITodasAsFilialDoContratoDePagamento, TodasAsFilialDoContratoDePagamento>();

        serviceCollection.AddScoped<ITodosOsRelatorioDePagamento, TodosOsRelatorioDePagamento>();

        serviceCollection.AddScoped<ITodosOsParametrosCriacaoDeCampoDeUsuario, TodosOsParametrosCriacaoDeCampoDeUsuario>();

        serviceCollection.AddScoped<ITodosOsContratoBancarioDePagamentoParametroApi, TodosOsContratoBancarioDePagamentoParametroApi>();

        serviceCollection.AddScoped<ITodosOsPagamento, TodosOsPagamento>();
        serviceCollection.AddScoped<ITodosOsPagamentoParcela, TodosOsPagamentoParcela>();

        serviceCollection.AddScoped<ITodosOsLancamentoPagamento, TodosOsLancamentoPagamento>();

        // Registered only by its class, with no interface. Consumers must depend on
        // ConversaoContasAPagarEmXml directly to receive it.
        serviceCollection.AddScoped<ConversaoContasAPagarEmXml>();

        serviceCollection.AddScoped<TodosOsComprovantes>();

        serviceCollection.AddScoped<TodosOsBoletos>();

        serviceCollection.AddScoped<TodosOsContratos>();

        // Scoped validation service for payment forecast generation. One instance is shared by all
        // consumers in a scope.
        serviceCollection.AddScoped<ITodaValidacaoGeracaoPrevisaoPagamento, TodaValidacaoGeracaoPrevisaoPagamento>();

        // The selection-list registrations reuse repository classes that are also registered under
        // their main interfaces. Each closed ITodasListaDeSelecao<T> is a separate service, so it
        // is built as a separate instance. Only one implementation per T is expected. Adding a
        // second one for the same T makes a single resolution return the last registered.
        serviceCollection.AddScoped<ITodasListaDeSelecao<MeldeVel.Dominio.Pagamentos.Contratos.ContratoBancarioDePagamento>, TodosOsContratos>();
        // The selection-list instance of TodasAsContasBancariasDaEmpresa is separate from the one
        // resolved through ITodasAsContasBancariasDaEmpresa, although both come from the same
        // class.
        serviceCollection.AddScoped<ITodasListaDeSelecao<ContaBancariaDaEmpresa>, TodasAsContasBancariasDaEmpresa>();
        // Fully qualified because ContaBancariaDoParceiro would otherwise be looked up across the
        // many imported namespaces. Keep the qualifier if the usings change.
        serviceCollection.AddScoped<ITodasListaDeSelecao<MeldeVel.Dominio.Parceiros.ContaBancariaDoParceiro>, TodasAsContasBancariasDoParceiro>();
        serviceCollection.AddScoped<ITodasListaDeSelecao<Banco>, TodosOsBancos>();
        serviceCollection.AddScoped<ITodasListaDeSelecao<Municipio>, TodosOsMunicipios>();
    }
}
