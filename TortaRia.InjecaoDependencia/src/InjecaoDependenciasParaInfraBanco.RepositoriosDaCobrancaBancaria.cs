/*
 * Adds mappings from billing, SBO and selection-list service types to their data-access classes
 * onto the given IServiceCollection. Nothing is constructed here. The container builds each
 * instance later, when a consumer inside a scope asks for it. Some classes are mapped under more
 * than one service type, and each such mapping is a separate registration with its own instance.
 * The method is private, so it takes effect only when another member of this partial class calls
 * it.
 */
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
using MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos;
using MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Impressoes;
using MeldeVel.Dominio.CobrancaBancaria.ImportacoesBoletos;
using MeldeVel.Dominio.CobrancaBancaria.InstrucoesDeProtesto;
using MeldeVel.Dominio.CobrancaBancaria.ModalidadesDoBanco;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao;
using MeldeVel.Dominio.CobrancaBancaria.RelatoriosModeloDeFatura;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.LayoutRelatorios;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Ocorrencias;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Parametros;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using MeldeVel.Dominio.Sbo.CentrosDeCusto;
using MeldeVel.Dominio.Sbo.CodigosTransacao;
using MeldeVel.Dominio.Sbo.CondicoesDePagamento;
using MeldeVel.Dominio.Sbo.Empresas;
using MeldeVel.Dominio.Sbo.Impostos;
using MeldeVel.Dominio.Sbo.InformacoesDoSistemas;
using MeldeVel.Dominio.Sbo.NumeracaoDosDocumentos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Imagens;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.AdministracoesAprovacaoCobranca;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Arquivos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BancoCamposDaOcorrencia;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.BoletosAvulsos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.NumeroDeDocumentoCustomizados;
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
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.EncargosRecebidos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.EncargosRecebidos.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Imagens;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Impressoes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ImportacoesBoletos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.InstrucoesDeProtesto;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ModalidadesDoBanco;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ParametrosCobranca;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ProcessosDeMigracao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RelatoriosModeloDeFatura;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Renegociacoes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Renegociacoes.LayoutRelatorios;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Renegociacoes.Ocorrencias;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Renegociacoes.Parametros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RemessasDeCobranca;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RetornosBancarios.RetornosDeCobranca;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RetornosBancarios.RetornosDeDebitoCc;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Filiais;
using MeldeVel.Infra.BancoDeDados.Linq2Db.FormasDePagamento;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ParametroGerais.Certificados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CentrosDeCusto;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CodigosTransacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CondicoesDePagamento;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasRecebers;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Empresas;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Impostos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.InformacoesDoSistemas;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.NumeracaoDosDocumentos;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.InjecaoDependencia
{
    public static partial class InjecaoDependenciasParaInfraBanco
    {

        /// <summary>
        /// Registers the billing module's data-access services. Almost all are scoped, so each
        /// request scope gets one shared instance per service type, and the scope disposes it when
        /// it ends. A singleton must not take any of these as a dependency. With scope validation
        /// on, the container rejects that at resolve time, and without it the singleton would hold
        /// the first scope's instance. None of these registrations depend on one another's order.
        /// If the same service type were registered twice, the last AddScoped would win for
        /// single-instance injection, while IEnumerable injection would get both.
        /// </summary>
        private static void AdicionarScopedDosRepositoriosDoModuloCobrancabancaria(IServiceCollection serviceCollection)
        {
            // AddScoped only records the mapping, and the container later builds the class through
            // its constructor. Every constructor parameter of every class listed here must
            // therefore be registered in the container as well, or resolving the service fails
            // with InvalidOperationException.
            serviceCollection.AddScoped<ITodosOsDeArquivosCobranca, TodosOsDeArquivosCobranca>();
            serviceCollection.AddScoped<ITodasAsEmpresaLocal, TodasAsEmpresaLocal>();
            // The class is registered a second time under its own type, so consumers can ask for
            // the concrete class directly. This is a separate registration from the interface one
            // above and from the selection-list one further down. Within one scope, injecting
            // ITodasAsEmpresaLocal, TodasAsEmpresaLocal and ITodasListaDeSelecao<EmpresaLocal>
            // therefore gives three distinct instances, not one shared object. Any state one of
            // them holds is not seen by the others.
            serviceCollection.AddScoped<TodasAsEmpresaLocal>();
            // The bank-contract registrations that follow each map a different interface to a
            // different class, so one scope holds a separate instance of each of them.
            serviceCollection.AddScoped<ITodosOsContratoBancario, TodosOsContratoBancario>();
            serviceCollection.AddScoped<ITodasConfiguracoesGerais, TodasConfiguracoesGerais>();
            serviceCollection.AddScoped<ITodosOsRetornoDeDebitoCc, TodosOsRetornoDeDda>();
            serviceCollection.AddScoped<ITodosOsArquivosZip, TodosOsArquivoZip>();
            serviceCollection.AddScoped<ITodosOsRetornoDeDebitoCcLinha, TodosOsRetornoDeDdaLinha>();
            serviceCollection.AddScoped<ITodosOsContratoBancarioIdentificacaoClienteNoBanco, TodosOsContratoBancarioIdentificacaoClienteNoBanco>();
            serviceCollection.AddScoped<ITodasAsEmpresaEmailPorProjeto, TodasAsEmpresaEmailPorProjeto>();            
            serviceCollection.AddScoped<ITodosOsBoletosDeCobranca, TodosOsBoletosDeCobranca>();
            serviceCollection.AddScoped<ITodosOsBoletoDeCobrancaParcela, TodosOsBoletoDeCobrancaParcela>();
            serviceCollection.AddScoped<ITodosOsDocumentoImpressao, TodosOsDocumentoImpressao>();
            serviceCollection.AddScoped<ITodosOsContratoBancarioAcoesDaRemessa, TodosOsContratoBancarioAcoesDaRemessa>();
            serviceCollection.AddScoped<ITodosOsContratoBancarioEmpresa, TodosOsContratoBancarioEmpresa>();
            serviceCollection.AddScoped<ITodosOsContratoBancarioLayout, TodosOsContratoBancarioLayout>();
            serviceCollection.AddScoped<ITodosOsContratoBancarioLayoutCustomizado, TodosOsContratoBancarioLayoutCustomizado>();
            serviceCollection.AddScoped<ITodosOsContratoBancarioCampoCustomizado, TodosOsContratoBancarioCampoCustomizado>();
            serviceCollection.AddScoped<ITodosOsContratoBancarioLicenca, TodosOsContratoBancarioLicenca>();
            // Replacing an implementation means changing only its own line. No other registration
            // in this method refers to these service types.
            serviceCollection.AddScoped<ITodosOsBancoCampoDaOcorrencia, TodosOsBancoCampoDaOcorrencia>();
            serviceCollection.AddScoped<ITodasAsBoletoDeCobrancaSituacao, TodasAsBoletoDeCobrancaSituacao>();
            serviceCollection.AddScoped<ITodosOsBoletoDeCobrancaHistorico, TodosOsBoletoDeCobrancaHistorico>();

            // The protest-instruction, billing-parameter, remittance and return registrations
            // below follow the same scoped pattern. Each interface has exactly one implementation
            // in this method.
            serviceCollection.AddScoped<ITodasAsInstrucaoDeProtesto, TodasAsInstrucaoDeProtesto>();
            serviceCollection.AddScoped<ITodasAsInstrucaoDeProtestoDoParceiro, TodasAsInstrucaoDeProtestoDoParceiro>();
            serviceCollection.AddScoped<ITodosOsParametroCobranca, TodosOsParametroCobranca>();
            serviceCollection.AddScoped<ITodosOsParametroCobrancaBoleto, TodosOsParametroCobrancaBoleto>();
            serviceCollection.AddScoped<ITodosOsParametroCobrancaObjeto, TodosOsParametroCobrancaObjeto>();
            serviceCollection.AddScoped<ITodasAsRemessaCobranca, TodasAsRemessaCobranca>();
            serviceCollection.AddScoped<ITodasAsRemessaCobrancaBoleto, TodasAsRemessaCobrancaBoleto>();
            serviceCollection.AddScoped<ITodasAsRemessaCobrancaArquivo, TodasAsRemessaCobrancaArquivo>();
            serviceCollection.AddScoped<ITodosOsRetornoCobranca, TodosOsRetornoCobranca>();
            serviceCollection.AddScoped<ITodosOsRetornoCobrancaOcorrenciaRateioCredito, TodosOsRetornoCobrancaOcorrenciaRateioCredito>();
            serviceCollection.AddScoped<ITodosOsEncargosRecebidos, TodosOsEncargosRecebidos>();
            // Each fee filter gets its own interface and registration. A consumer that needs
            // several filters must inject each one separately, because nothing here groups them
            // under a shared service type.
            serviceCollection.AddScoped<IFiltraEncargoRecebidoPorCodigo, FiltraEncargoRecebidoPorCodigo>();
            serviceCollection.AddScoped<IFiltraEncargoRecebidoPorFilial, FiltraEncargoRecebidoPorFilial>();
            serviceCollection.AddScoped<IFiltraEncargoRecebidoPorDataDeApuracao, FiltraEncargoRecebidoPorDataDeApuracao>();
            serviceCollection.AddScoped<IFiltraEncargoRecebidoPorStatus, FiltraEncargoRecebidoPorStatus>();
            serviceCollection.AddScoped<IFiltraEncargoRecebidoPorParceiro, FiltraEncargoRecebidoPorParceiro>();
            serviceCollection.AddScoped<IFiltraEncargoRecebidoPorContrato, FiltraEncargoRecebidoPorContrato>();
            serviceCollection.AddScoped<IFiltraEncargoRecebidoPorBanco, FiltraEncargoRecebidoPorBanco>();
            serviceCollection.AddScoped<IFiltraEncargoRecebidoPorTipoDeTitulo, FiltraEncargoRecebidoPorTipoDeTitulo>();
            serviceCollection.AddScoped<IFiltraEncargoRecebidoPorOrigemDoRetorno, FiltraEncargoRecebidoPorOrigemDoRetorno>();
            serviceCollection.AddScoped<IFiltraEncargoRecebidoPorModelo, FiltraEncargoRecebidoPorModelo>();            
            // These return-processing services are scoped like the rest, so a consumer that uses
            // several of them in one scope gets one instance of each, and no more.
            serviceCollection.AddScoped<ITodosOsRetornoCobrancaLancamento, TodosOsRetornoCobrancaLancamento>();
            serviceCollection.AddScoped<ITodosOsRetornoBancoConfiguracao, TodosOsRetornoBancoConfiguracao>();
            serviceCollection.AddScoped<ITodosOsRetornoBancoConfiguracaoMotivo, TodosOsRetornoBancoConfiguracaoMotivo>();
            serviceCollection.AddScoped<ITodosOsRetornoCobrancaOcorrencia, TodosOsRetornoCobrancaOcorrencia>();
            serviceCollection.AddScoped<ITodosOsRetornoCobrancaOcorrenciaMotivo, TodosOsRetornoCobrancaOcorrenciaMotivo>();
            // A scoped service resolved from the root provider, outside any scope, is rejected
            // when scope validation is on. Without validation it lives until the root provider is
            // disposed.
            serviceCollection.AddScoped<ITodosOsCorrespondenteBancario, TodosOsCorrespondenteBancario>();
            serviceCollection.AddScoped<ITodosOsContratoBancarioCriacaoDeCampoDeUsuario, TodosOsContratoBancarioCriacaoDeCampoDeUsuario>();
            serviceCollection.AddScoped<ITodosOsNumeroDeDocumentoCustomizado, TodosOsNumeroDeDocumentoCustomizado>();
            serviceCollection.AddScoped<ITodasAsImagensCobranca, TodasAsImagensCobranca>(); 
            // Any IDisposable instance created from these registrations is disposed when its scope
            // ends. A reference kept past the scope therefore points at a disposed object.
            serviceCollection.AddScoped<ITodasAsExportacaoDeBoletoDeCobrancaStream, TodasAsExportacaoDeBoletoDeCobrancaStream>();
            serviceCollection.AddScoped<ITodasAsImpressaoBoletoOuDanfe, TodasAsImpressaoBoletoOuDanfe>();
            serviceCollection.AddScoped<ITodasAsParcelaDocumentoComBoleto, TodasAsParcelaDocumentoComBoleto>();
            serviceCollection.AddScoped<ITodasAsModalidadeDoBanco, TodasAsModalidadeDoBanco>();
            serviceCollection.AddScoped<ITodosOsRelatorioModeloDeFaturamento, TodosOsRelatorioModeloDeFaturamento>();
            serviceCollection.AddScoped<ITodosOsBoletosImportacao, TodosOsBoletosImportacao>();
            serviceCollection.AddScoped<ITodosOsBoletosImportacaoLinha, TodosOsBoletosImportacaoLinha>();
            // The renegotiation services are registered individually, so injecting
            // ITodasAsRenegociacao does not also bring in its installment, apportionment, proposal
            // or history services.
            serviceCollection.AddScoped<ITodasAsRenegociacao, TodasAsRenegociacao>();
            serviceCollection.AddScoped<ITodasAsRenegociacaoParcela, TodasAsRenegociacaoParcela>();            
            serviceCollection.AddScoped<ITodasAsRenegociacaoParcelaRateio, TodasAsRenegociacaoParcelaRateio>();
            // The approval header, line and signature services are separate registrations. A
            // consumer that needs all three must inject each interface.
            serviceCollection.AddScoped<ITodasAsAdministracaoAprovacaoCobranca, TodasAsAdministracaoAprovacaoCobranca>();
            serviceCollection.AddScoped<ITodasAsAdministracaoAprovacaoCobrancaLinha, TodasAsAdministracaoAprovacaoCobrancaLinha>();
            serviceCollection.AddScoped<ITodasAsAssinaturasAprovacaoCobranca, TodasAsAssinaturasAprovacaoCobranca>();
            serviceCollection.AddScoped<ITodasAsRenegociacaoProposta, TodasAsRenegociacaoProposta>();
            serviceCollection.AddScoped<ITodasAsRenegociacaoParametro, TodasAsRenegociacaoParametro>();
            serviceCollection.AddScoped<ITodasAsRenegociacaoHistorico, TodasAsRenegociacaoHistorico>();
            serviceCollection.AddScoped<ITodosOsContratoBancarioQuery, TodosOsContratoBancarioQuery>();
            serviceCollection.AddScoped<ITodosOsContratoBancarioLayoutBoleto, TodosOsContratoBancarioLayoutBoleto>();
            // ITodasAsEmpresaLocalCertificado and ITodosOsCertificado further down are distinct
            // service types with distinct classes, and each gets its own instance per scope.
            serviceCollection.AddScoped<ITodasAsEmpresaLocalCertificado, TodasAsEmpresaLocalCertificado>();
            serviceCollection.AddScoped<ITodosOsProcessoDeMigracao, TodosOsProcessoDeMigracao>();
            serviceCollection.AddScoped<ITodosOsTemplateEmail, TodosOsTemplateEmail>();
            serviceCollection.AddScoped<ITodosOsTemplateEmailVinculoEmpresa, TodosOsTemplateEmailVinculoEmpresa>();
            serviceCollection.AddScoped<ITodosOsTempleteEmailStatusBoleto, TodosOsTempleteEmailStatusBoleto>();
            serviceCollection.AddScoped<ITodosOsTemplateEmailTipoCobranca, TodosOsTemplateEmailTipoCobranca>();
            // Like the repositories, the remittance validation is scoped, so all consumers in one
            // scope share a single instance of it.
            serviceCollection.AddScoped<ITodaValidacaoRemessaCobranca, TodaValidacaoRemessaCobranca>();
            serviceCollection.AddScoped<ITodosOsBoletoAvulso, TodosOsBoletoAvulso>();
            serviceCollection.AddScoped<ITodosOsContratoBancarioParametrosApi, TodosOsContratoBancarioParametrosApi>();            
            serviceCollection.AddScoped<ITodosOsCertificado, TodosOsCertificado>();

            // These two contract registrations are separate from the cheque-custody group that
            // follows, even though both concern cheque custody or card data by name.
            serviceCollection.AddScoped<ITodosOsContratoBancarioParametroCustodiaDeCheque, TodosOsContratoBancarioParametroCustodiaDeCheque>();
            serviceCollection.AddScoped<ITodosOsContratoBancarioBandeiraCartao, TodosOsContratoBancarioBandeiraCartao>();

            // The cheque-custody group maps nine interfaces to nine classes, one each, all scoped.
            // Adding a tenth service type needs its own line here.
            serviceCollection.AddScoped<ITodosAsCustodiaDeCheque, TodosAsCustodiaDeCheque>();
            serviceCollection.AddScoped<ITodasAsCustodiaDeChequeOcorrencia, TodasAsCustodiaDeChequeOcorrencia>();
            serviceCollection.AddScoped<ITodasAsCustodiaDeChequeRemessa, TodasAsCustodiaDeChequeRemessa>();
            serviceCollection.AddScoped<ITodasAsCustodiaDeChequeRemessaArquivo, TodasAsCustodiaDeChequeRemessaArquivo>();
            serviceCollection.AddScoped<ITodasAsCustodiaDeChequeRemessaCheque, TodasAsCustodiaDeChequeRemessaCheque>();
            serviceCollection.AddScoped<ITodasAsCustodiaDeChequeRetorno, TodasAsCustodiaDeChequeRetorno>();
            serviceCollection.AddScoped<ITodasAsCustodiaDeChequeRetornoOcorrencia, TodasAsCustodiaDeChequeRetornoOcorrencia>();
            serviceCollection.AddScoped<ITodasAsCustodiaDeChequeRetornoOcorrenciaMotivo, TodasAsCustodiaDeChequeRetornoOcorrenciaMotivo>();
            serviceCollection.AddScoped<ITodasAsCustodiaDeChequeRetornoLancamento, TodasAsCustodiaDeChequeRetornoLancamento>();


            // A scoped registration may depend on any other scoped or transient service in this
            // method, since all of them are resolved within the same scope.
            serviceCollection.AddScoped<ITodasAsRenegociacaoLayoutRelatorio, TodasAsRenegociacaoLayoutRelatorio>();

            // This is the only transient registration in the method. Every resolution creates a
            // new instance, even within one scope, and the scope disposes each disposable instance
            // when it ends. Any scoped dependencies it takes are still shared with the rest of
            // that scope.
            serviceCollection.AddTransient<ICriarCampoCentrosDeCustoSbo, CriarCampoCentrosDeCustoSbo>();
            // When a scoped service depends on a transient one, the transient instance it receives
            // lives as long as that scoped instance, which means until the scope ends.
            serviceCollection.AddScoped<ITodasConfiguracoesGeraisCriarCampoUsuario, TodasConfiguracoesGeraisCriarCampoUsuario>();
            // Requesting ITodasInformacaoDoSistema twice in one scope returns the same
            // TodasInformacaoDoSistema instance.
            serviceCollection.AddScoped<ITodasInformacaoDoSistema, TodasInformacaoDoSistema>();
            // Registered only as its concrete type, so consumers must request
            // ConversaoDeContasAReceberEmXml by class. No interface resolves to it.
            serviceCollection.AddScoped<ConversaoDeContasAReceberEmXml>();
            // This is a second registration of the concrete class, separate from the
            // ITodasAsRemessaCobranca mapping above. Injecting the class and the interface in the
            // same scope yields two different instances.
            serviceCollection.AddScoped<TodasAsRemessaCobranca>();
            // Like every other line here except the transient one, this mapping is scoped.
            serviceCollection.AddScoped<ITodasAsSerieDoParceiroDeNegocio, TodasAsSerieDoParceiroDeNegocio>();

            // Each closed generic ITodasListaDeSelecao<T> needs its own line. Resolving the
            // interface for a T not listed here fails, because no open-generic mapping exists.
            // Several of these classes are also registered above under their own repository
            // interfaces. Those registrations are independent, so within a scope the
            // selection-list instance is not the same object as the repository instance.
            serviceCollection.AddScoped<ITodasListaDeSelecao<ContratoBancario>, TodosOsContratoBancario>();
            serviceCollection.AddScoped<ITodasListaDeSelecao<EmpresaLocal>, TodasAsEmpresaLocal>();
            // In this method, TodasAsSboCondicaoDePagamento is registered only under this
            // selection-list type. No other service type here resolves to it.
            serviceCollection.AddScoped<ITodasListaDeSelecao<SboCondicaoDePagamento>, TodasAsSboCondicaoDePagamento>();
            serviceCollection.AddScoped<ITodasListaDeSelecao<TemplateEmail>, TodosOsTemplateEmail>();
            // TodasAsFormasDePagamento is likewise registered in this method only as a selection
            // list.
            serviceCollection.AddScoped<ITodasListaDeSelecao<FormaDePagamento>, TodasAsFormasDePagamento>();
            // The implementation here is a dedicated selection-list class rather than a repository
            // registered elsewhere in this method.
            serviceCollection.AddScoped<ITodasListaDeSelecao<CodigoTransacao>, TodaListaDeSelecaoCodigoTransacaoDoSap>();
            serviceCollection.AddScoped<ITodasListaDeSelecao<Filial>, TodasAsFiliais>();
            serviceCollection.AddScoped<ITodasListaDeSelecao<SboEmpresa>, TodasAsSboEmpresa>();
            // AddScoped with two type arguments requires the class to implement the service type,
            // so a class that does not implement ITodasListaDeSelecao for that exact entity type
            // fails to compile on its line.
            serviceCollection.AddScoped<ITodasListaDeSelecao<SboImpostoVenda>, TodosOsSboImpostoVenda>();
        }
    }
}
