/*
 * Registers repository and support classes with the .NET dependency-injection container, all with
 * scoped lifetime, so each scope resolves at most one instance per registered service type. Two
 * private helpers split the work. One adds general repositories, logging, authorization, WhatsApp,
 * external-accreditation and processing-lock log services. The other adds SBO-related
 * repositories, including concrete-only registrations and closed ITodasListaDeSelecao<T> mappings.
 * The helpers only append descriptors to the collection and share no state. Neither adds the same
 * service type twice, so within them the order of calls and lines does not change which
 * implementation is resolved.
 */
using MeldeVel.Dominio.Arquivos;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.Dominio.LogsCadastro;
using MeldeVel.Dominio.LogsServicos;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.Sbo;
using MeldeVel.Dominio.Templates;
using MeldeVel.Dominio.WhatsApp;
using MeldeVel.Dominio.Sbo.Adiantamentos;
using MeldeVel.Dominio.Sbo.AnexosDocumentos;
using MeldeVel.Dominio.Sbo.CartoesDeCredito;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;
using MeldeVel.Dominio.Sbo.Cheques;
using MeldeVel.Dominio.Sbo.Colaboradores;
using MeldeVel.Dominio.Sbo.CondicoesDePagamento;
using MeldeVel.Dominio.Sbo.ContasContabils;
using MeldeVel.Dominio.Sbo.Descontos;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.Empresas;
using MeldeVel.Dominio.Sbo.Impostos;
using MeldeVel.Dominio.Sbo.Itens;
using MeldeVel.Dominio.Sbo.ItensDeFormulario;
using MeldeVel.Dominio.Sbo.Municipios;
using MeldeVel.Dominio.Sbo.NumeracaoDosDocumentos;
using MeldeVel.Dominio.Sbo.PeriodosContabeis;
using MeldeVel.Dominio.Sbo.Projetos;
using MeldeVel.Dominio.Sbo.PropriedadeDados;
using MeldeVel.Dominio.Sbo.SaldosContaContabil;
using MeldeVel.Dominio.Sbo.SequenciaDocumento;
using MeldeVel.Dominio.Sbo.TransacaoBoletos;
using MeldeVel.Dominio.Sbo.Usuarios;
using MeldeVel.Dominio.Sbo.Utilizacoes;
using MeldeVel.Dominio.Sbo.Vendedores;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Arquivos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.AutorizacoesDeUsuario;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.DetalhesDaEmpresa;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Filiais;
using MeldeVel.Infra.BancoDeDados.Linq2Db.FormasDePagamento;
using MeldeVel.Infra.BancoDeDados.Linq2Db.LogsCadastro;
using MeldeVel.Infra.BancoDeDados.Linq2Db.LogsServicos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.AnexosDocumentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.PeriodosContabeis;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Adiantamentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasContabils;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CentrosDeCusto;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CartoesDeCredito;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Cheques;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CodigosTransacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Colaboradores;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CondicoesDePagamento;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Descontos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Documentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Empresas;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Itens;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ItensDeFormulario;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.LancamentosContabil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Municipios;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Impostos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.NumeracaoDosDocumentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.PropriedadeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.SequenciaDocumento;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.TransacaoBoletos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Projetos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Usuarios;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Utilizacoes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Vendedores;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Versoes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.SaldosContaContabil;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Templates;
using MeldeVel.Infra.Tipos.Log;
using Microsoft.Extensions.DependencyInjection;
using MeldeVel.Infra.BancoDeDados.Linq2Db.WhatsApp;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CredenciamentosExterno;
using MeldeVel.Dominio.CredenciamentosExterno;
using MeldeVel.Infra.BancoDeDados.Linq2Db.LogsBloqueioProcessamento;
using MeldeVel.Dominio.LogsBloqueioProcessamento;

namespace TortaRia.InjecaoDependencia;

public static partial class InjecaoDependenciasParaInfraBanco
{
    /// <summary>
    /// Each AddScoped call maps an interface to its implementation, so consumers in one scope share
    /// a single instance until that scope is disposed. Resolving these from the root provider is
    /// rejected when scope validation is on. A singleton that depends on one of them would keep it
    /// alive past its scope.
    /// </summary>
    private static void AdicionarScopedDosRepositoriosOutros(IServiceCollection serviceCollection)
    {

        serviceCollection.AddScoped<ITodasAsVersaoDoBancoDeDados, TodasAsVersaoDoBancoDeDados>();

        serviceCollection.AddScoped<IDataDoServidor, DataDoServidor>();

        serviceCollection.AddScoped<ITodasAsTemplateDeString, TodasAsTemplateDeString>();

        serviceCollection.AddScoped<ITodasAsExecucaoDeQuery, TodasAsExecucaoDeQuery>();

        // The factory overload ignores its provider argument and builds the logger through
        // LogFactory.GetLog with object as the type argument, so the logger is not tied to the
        // class that consumes it. The delegate runs once per scope, the first time ILog is
        // resolved there.
        serviceCollection.AddScoped<ILog>(_ => LogFactory.GetLog<object>());

        serviceCollection.AddScoped<ITodosOsLogsServicosErros, TodosOsLogsServicosErros>();

        serviceCollection.AddScoped<ITodosOsLogCadastro, TodosOsLogCadastro>();

        serviceCollection.AddScoped<ITodosOsArquivo, TodosOsArquivo>();

        serviceCollection.AddScoped<ITodasAsArvoreAutorizacaoDeUsuario, TodasAsArvoreAutorizacaoDeUsuario>();

        serviceCollection.AddScoped<ITodasAsAutorizacaoDoGrupo, TodasAsAutorizacaoDoGrupo>();

        serviceCollection.AddScoped<ITodasAsAutorizacoesGerais, TodasAsAutorizacoesGerais>();

        serviceCollection.AddScoped<ITodosOsPeriodosContabeis, TodosOsPeriodosContabeis>();

        serviceCollection.AddScoped<ITodasAsAutorizacaoDeUsuario, TodasAsAutorizacaoDeUsuario>();

        serviceCollection.AddScoped<ITodasAsMensagemWhatsApp, TodasAsMensagemWhatsApp>();        
        serviceCollection.AddScoped<IComunicacaoWhatsApp, ComunicacaoWhatsApp>();

        serviceCollection.AddScoped<ITodosOsCredenciamentoExterno, TodosOsCredenciamentoExterno>();

        serviceCollection.AddScoped<ITodosOsLogBloqueioProcessamento, TodosOsLogBloqueioProcessamento>();
    }


    /// <summary>
    /// Registrations here fall into three groups: concrete classes added without an interface, then
    /// interface-to-class mappings, then closed ITodasListaDeSelecao&lt;T&gt; mappings at the end.
    /// </summary>
    private static void AdicionarScopedDosRepositoriosSbo(IServiceCollection serviceCollection)
    {
        serviceCollection.AddScoped<TodosOsSboTransacaoBoletoLinha>();
        serviceCollection.AddScoped<TodosOsSboTransacaoBoleto>();

        serviceCollection.AddScoped<TodosOsTipoDeTransporteSap>();

        // TodasAsFormasDePagamento is registered as itself here and again as
        // ITodasListaDeSelecao<FormaDePagamento> at the end, which gives two separate instances
        // per scope.
        serviceCollection.AddScoped<TodasAsFormasDePagamento>();

        serviceCollection.AddScoped<TodosOsCodigoTransacaoDoSap>();

        serviceCollection.AddScoped<TodosOsSboImpostoRetidoNaFonte>();

        serviceCollection.AddScoped<TodosOsDocumentoDoSapEnderecoDestinatario>();

        // Within these helpers the XML conversion has only this concrete registration, so
        // consumers must depend on the class rather than on an interface.
        serviceCollection.AddScoped<ConversaoDeLancamentoContabilEmXml>();
        
        serviceCollection.AddScoped<ITodosSboVersion, TodosSboVersion>();

        serviceCollection.AddScoped<ITodasAsTaxaDeCambio, TodasAsTaxaDeCambio>();

        serviceCollection.AddScoped<ITodosOsSboProjeto, TodosOsSboProjeto>();

        serviceCollection.AddScoped<ITodasAsContaContabilDoSap, TodosOsSboContaContabil>();

        serviceCollection.AddScoped<ITodosOsDocumentoDoSapEnderecoDestinatario, TodosOsDocumentoDoSapEnderecoDestinatario>();

        serviceCollection.AddScoped<ITodosOsDocumentoDoSapEnderecoPagamento, TodosOsDocumentoDoSapEnderecoPagamento>();

        serviceCollection.AddScoped<ITodosOsTipoDeTransporteSap, TodosOsTipoDeTransporteSap>();

        serviceCollection.AddScoped<ITodasAsSboEmpresa, TodasAsSboEmpresa>();

        serviceCollection.AddScoped<ITodosOsSboItensDeFormulario, TodosOsSboItensDeFormulario>();

        serviceCollection.AddScoped<ITodosOsSboItem, TodosOsSboItem>();

        serviceCollection.AddScoped<ITodasAsSboDimensao, TodasAsSboDimensao>();

        serviceCollection.AddScoped<ITodosOsSboCentroDeCusto, TodosOsSboCentroDeCusto>();

        serviceCollection.AddScoped<ITodosOsSboImpostoRetidoNaFonte, TodosOsSboImpostoRetidoNaFonte>();

        serviceCollection.AddScoped<ITodosOsParceiroTemCredito, TodosOsParceiroTemCredito>();

        serviceCollection.AddScoped<ITodasAsSboCondicaoDePagamento, TodasAsSboCondicaoDePagamento>();

        serviceCollection.AddScoped<ITodosOsSboMetodoPagamentoCartao, TodosOsSboMetodoPagamentoCartao>();

        serviceCollection.AddScoped<ITodosOsSboCartaoDeCredito, TodosOsSboCartaoDeCredito>();

        serviceCollection.AddScoped<ITodosOsModeloDeDocumentoDoSap, TodosOsModeloDeDocumentoDoSap>();

        serviceCollection.AddScoped<ITodasFilialUsuario, TodasFilialUsuario>();

        serviceCollection.AddScoped<ITodosOsSboDesconto, TodosOsSboDesconto>();

        serviceCollection.AddScoped<ITodosOsSboTransacaoBoletoLinha, TodosOsSboTransacaoBoletoLinha>();

        serviceCollection.AddScoped<ITodosOsSboTransacaoBoleto, TodosOsSboTransacaoBoleto>();

        serviceCollection.AddScoped<ITodasAsContaDeteminacaoRazaoSap, TodasAsContaDeteminacaoRazaoSap>();

        serviceCollection.AddScoped<ITodosOsDiretorioAnexo, TodosOsDiretorioAnexo>();

        serviceCollection.AddScoped<ITodasAsSerieDoParceiroDeNegocio, TodasAsSerieDoParceiroDeNegocio>();
        serviceCollection.AddScoped<ITodasAsLinhaDocumentoDoSap, TodasAsLinhaDocumentoDoSap>();

        serviceCollection.AddScoped<ITodasAsMoedas, TodasAsMoedas>();
        serviceCollection.AddScoped<ITodosOsUsuariosSbo, TodosOsUsuariosSbo>();

        serviceCollection.AddScoped<ITodosOsSboImpostoVenda, TodosOsSboImpostoVenda>();
        serviceCollection.AddScoped<ITodosOsSboSequenciaNotaFiscal, TodosOsSboSequenciaNotaFiscal>();
        serviceCollection.AddScoped<ITodasAsUtilizacaoNotaFiscalSap, TodasAsUtilizacaoNotaFiscalSap>();
        serviceCollection.AddScoped<ITodosOsVendedoresSap, TodosOsVendedoresSap>();

        serviceCollection.AddScoped<ITodoOsSaldoContaContabil, TodoOsSaldoContaContabil>();

        serviceCollection.AddScoped<ITodosOsSboEstado, TodoOsSboEstado>();

        serviceCollection.AddScoped<ITodoOsSboMunicipio, TodoOsSboMunicipio>();

        serviceCollection.AddScoped<ITodosOsAdiantamentoFornecedor, TodosOsAdiantamentoFornecedor>();

        serviceCollection.AddScoped<ICriarCampoItemDeFluxoSbo, CriarCampoItemDeFluxoSbo>();

        serviceCollection.AddScoped<ITodasAsPropriedadeDadoUsuario, TodasAsPropriedadeDadoUsuario>();

        serviceCollection.AddScoped<ITodosOsDonosDoDocumentoDoSap, TodosOsDonosDoDocumentoDoSap>();
        serviceCollection.AddScoped<ITodosOsColaborador, TodosOsColaborador>();

        serviceCollection.AddScoped<ITodosGrupoDoUsuario, TodosGrupoDoUsuario>();
        serviceCollection.AddScoped<ITodosOsSboCheque, TodosOsSboCheque>();

        serviceCollection.AddScoped<ITodasListaDeSelecao<SboProjeto>, TodosOsSboProjeto>();
        serviceCollection.AddScoped<ITodasListaDeSelecao<SboCentroDeCusto>, TodosOsSboCentroDeCusto>();
        serviceCollection.AddScoped<ITodasListaDeSelecao<ContaContabilDoSap>, TodosOsSboContaContabil>();
        serviceCollection.AddScoped<ITodasListaDeSelecao<SboImpostoVenda>, TodosOsSboImpostoVenda>();
        serviceCollection.AddScoped<ITodasListaDeSelecao<SboEmpresa>, TodasAsSboEmpresa>();
        // Among these helpers TodasAsFiliais appears only through this mapping, so here it is
        // reachable solely as ITodasListaDeSelecao<Filial>.
        serviceCollection.AddScoped<ITodasListaDeSelecao<Filial>, TodasAsFiliais>();
        serviceCollection.AddScoped<ITodasListaDeSelecao<SboItem>, TodosOsSboItem>();
        serviceCollection.AddScoped<ITodasListaDeSelecao<FormaDePagamento>, TodasAsFormasDePagamento>();

        // Card payment methods, credit cards, SBO users and form items are also exposed as list
        // services. Each again creates an instance separate from the one behind its own interface
        // registered above.
        serviceCollection.AddScoped<ITodasListaDeSelecao<SboMetodoPagamentoCartao>, TodosOsSboMetodoPagamentoCartao>();
        serviceCollection.AddScoped<ITodasListaDeSelecao<SboCartaoDeCredito>, TodosOsSboCartaoDeCredito>();
        serviceCollection.AddScoped<ITodasListaDeSelecao<UsuarioSbo>, TodosOsUsuariosSbo>();
        serviceCollection.AddScoped<ITodasListaDeSelecao<SboItensDeFormulario>, TodosOsSboItensDeFormulario>();
    }
}
