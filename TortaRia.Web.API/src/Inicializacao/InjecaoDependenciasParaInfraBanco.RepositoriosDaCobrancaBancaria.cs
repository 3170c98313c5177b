/*
 * Adds to the ASP.NET Core service collection the repositories and queries of bank collection,
 * cheque custody, renegotiation, credit administration and SAP Business One lookups. Each pairs an
 * interface from the MeldeVel.Dominio namespaces with a class from the MeldeVel.Infra namespaces,
 * all scoped. Running these lines only records descriptors. No class is built until something
 * resolves it, so a constructor that needs an unregistered type fails at that resolve and not at
 * startup. A few classes are added under more than one service type, and the notes beside them say
 * what that means for sharing state.
 */
using Microsoft.Extensions.DependencyInjection;
using MeldeVel.Dominio.AdministracoesDeCredito;
using MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito;
using MeldeVel.Dominio.AdministracoesDeCredito.Remessas;
using MeldeVel.Dominio.AdministracoesDeCredito.Retornos;
using MeldeVel.Dominio.AdministracoesDeCredito.Scores;
using MeldeVel.Dominio.AdministracoesDeCredito.Scores.RelatoriosScore;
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
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Impressoes;
using MeldeVel.Dominio.CobrancaBancaria.ImportacoesBoletos;
using MeldeVel.Dominio.CobrancaBancaria.InstrucoesDeProtesto;
using MeldeVel.Dominio.CobrancaBancaria.ModalidadesDoBanco;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao;
using MeldeVel.Dominio.CobrancaBancaria.RelatoriosModeloDeFatura;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.LayoutRelatorios;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Ocorrencias;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Parametros;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.Emails;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.FormasDePagamento;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using MeldeVel.Dominio.Sbo.CodigosTransacao;
using MeldeVel.Dominio.Sbo.CondicoesDePagamento;
using MeldeVel.Dominio.Sbo.Empresas;
using MeldeVel.Dominio.Sbo.Impostos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Imagens;
using MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito;
using MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.ConveniosAdminCredito;
using MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.RemessasAdminCredito;
using MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.RetornosAdminCredito;
using MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.Scores;
using MeldeVel.Infra.Arquivos.AdministracoesDeCredito.RelatoriosScore;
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
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Emails;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.EmpresasLocal;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Imagens;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Impressoes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ImportacoesBoletos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.InstrucoesDeProtesto;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ModalidadesDoBanco;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ParametrosCobranca;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ProcessosDeMigracao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RelatoriosModeloDeFatura;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RemessasDeCobranca;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Renegociacoes;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Renegociacoes.LayoutRelatorios;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Renegociacoes.Ocorrencias;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Renegociacoes.Parametros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RetornosBancarios.RetornosDeCobranca;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RetornosBancarios.RetornosDeDebitoCc;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Emails;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Filiais;
using MeldeVel.Infra.BancoDeDados.Linq2Db.FormasDePagamento;
using MeldeVel.Infra.BancoDeDados.Linq2Db.ParametroGerais.Certificados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CodigosTransacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.CondicoesDePagamento;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ContasRecebers;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Empresas;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.Impostos;

namespace TortaRia.Web.API.Inicializacao
{
    public static partial class InjecaoDependenciasParaInfraBanco
    {
        /// <summary>
        /// Registers every repository of the collection module with a scoped lifetime, so each HTTP
        /// request gets its own instance of each registered service, and all its consumers in that
        /// request share it. Singletons must not take these as constructor dependencies. With scope
        /// validation on, as in the Development environment, resolving them from the root provider
        /// throws.
        /// </summary>
        private static void AdicionarScopedDosRepositoriosDoModuloCobrancabancaria(
            IServiceCollection serviceCollection)
        {
            // Registration order matters only when the same service type is added more than once.
            // A single resolve then gets the last registration, while IEnumerable<T> gets all of
            // them in order. Each service type in this method is registered once, so reordering
            // lines has no effect.
            serviceCollection.AddScoped<ITodosOsDeArquivosCobranca, TodosOsDeArquivosCobranca>();
            // AddScoped<TService, TImplementation> requires the implementation to derive from the
            // service type. A class that stops implementing its interface therefore breaks the
            // build on its line here instead of failing at run time, and the same check covers
            // every two-type line in this method.
            serviceCollection.AddScoped<ITodasAsEmpresaLocal, TodasAsEmpresaLocal>();
            // This concrete registration is separate from the interface mapping above and the
            // selection-list mapping further down. Resolving ITodasAsEmpresaLocal,
            // TodasAsEmpresaLocal and ITodasListaDeSelecao<EmpresaLocal> in one request therefore
            // yields three distinct instances, so state held in one is not visible through the
            // others.
            serviceCollection.AddScoped<TodasAsEmpresaLocal>();
            serviceCollection.AddScoped<ITodosOsContratoBancario, TodosOsContratoBancario>();
            serviceCollection.AddScoped<ITodasConfiguracoesGerais, TodasConfiguracoesGerais>();
            // The interface and implementation names differ here and on the next line (DebitoCc
            // against Dda). Search by the class name, not the interface name, when locating the
            // implementation.
            serviceCollection.AddScoped<ITodosOsRetornoDeDebitoCc, TodosOsRetornoDeDda>();
            serviceCollection.AddScoped<ITodosOsRetornoDeDebitoCcLinha, TodosOsRetornoDeDdaLinha>();
            // The bank contract is split into many single-purpose repositories: identification,
            // remittance actions, companies, layouts, custom fields, license, user fields, query,
            // boleto layout, API and cheque-custody parameters. A consumer that needs several must
            // take each interface as its own dependency.
            serviceCollection.AddScoped<ITodosOsContratoBancarioIdentificacaoClienteNoBanco, TodosOsContratoBancarioIdentificacaoClienteNoBanco>();
            serviceCollection.AddScoped<ITodasAsEmpresaEmailPorProjeto, TodasAsEmpresaEmailPorProjeto>();
            serviceCollection.AddScoped<ITodosOsBoletosDeCobranca, TodosOsBoletosDeCobranca>();
            serviceCollection.AddScoped<ITodosOsBoletoDeCobrancaParcela, TodosOsBoletoDeCobrancaParcela>();
            serviceCollection.AddScoped<ITodosOsDocumentoImpressao, TodosOsDocumentoImpressao>();
            serviceCollection.AddScoped<ITodosOsContratoBancarioAcoesDaRemessa, TodosOsContratoBancarioAcoesDaRemessa>();
            // When a class has several public constructors, the container picks the one with the
            // most parameters it can satisfy from the registrations. A constructor that needs an
            // unregistered type fails only when that class is resolved.
            serviceCollection.AddScoped<ITodosOsContratoBancarioEmpresa, TodosOsContratoBancarioEmpresa>();
            serviceCollection.AddScoped<ITodosOsContratoBancarioLayout, TodosOsContratoBancarioLayout>();
            serviceCollection.AddScoped<ITodosOsContratoBancarioLayoutCustomizado, TodosOsContratoBancarioLayoutCustomizado>();
            serviceCollection.AddScoped<ITodosOsContratoBancarioCampoCustomizado, TodosOsContratoBancarioCampoCustomizado>();
            serviceCollection.AddScoped<ITodosOsContratoBancarioLicenca, TodosOsContratoBancarioLicenca>();
            serviceCollection.AddScoped<ITodosOsBancoCampoDaOcorrencia, TodosOsBancoCampoDaOcorrencia>();
            serviceCollection.AddScoped<ITodasAsBoletoDeCobrancaSituacao, TodasAsBoletoDeCobrancaSituacao>();
            serviceCollection.AddScoped<ITodosOsBoletoDeCobrancaHistorico, TodosOsBoletoDeCobrancaHistorico>();
            serviceCollection.AddScoped<ITodasAsInstrucaoDeProtesto, TodasAsInstrucaoDeProtesto>();
            serviceCollection.AddScoped<ITodasAsInstrucaoDeProtestoDoParceiro, TodasAsInstrucaoDeProtestoDoParceiro>();
            serviceCollection.AddScoped<ITodosOsParametroCobranca, TodosOsParametroCobranca>();
            serviceCollection.AddScoped<ITodosOsParametroCobrancaBoleto, TodosOsParametroCobrancaBoleto>();
            serviceCollection.AddScoped<ITodosOsParametroCobrancaObjeto, TodosOsParametroCobrancaObjeto>();
            serviceCollection.AddScoped<ITodasAsRemessaCobranca, TodasAsRemessaCobranca>();
            serviceCollection.AddScoped<ITodasAsRemessaCobrancaBoleto, TodasAsRemessaCobrancaBoleto>();
            serviceCollection.AddScoped<ITodasAsRemessaCobrancaArquivo, TodasAsRemessaCobrancaArquivo>();
            // The return repositories are split by record kind: header, credit split, posting,
            // per-bank configuration with its reasons, and occurrence with its reasons. Each can
            // be injected without the others.
            serviceCollection.AddScoped<ITodosOsRetornoCobranca, TodosOsRetornoCobranca>();
            serviceCollection.AddScoped<ITodosOsRetornoCobrancaOcorrenciaRateioCredito, TodosOsRetornoCobrancaOcorrenciaRateioCredito>();
            serviceCollection.AddScoped<ITodosOsRetornoCobrancaLancamento, TodosOsRetornoCobrancaLancamento>();
            serviceCollection.AddScoped<ITodosOsRetornoBancoConfiguracao, TodosOsRetornoBancoConfiguracao>();
            serviceCollection.AddScoped<ITodosOsRetornoBancoConfiguracaoMotivo, TodosOsRetornoBancoConfiguracaoMotivo>();
            serviceCollection.AddScoped<ITodosOsRetornoCobrancaOcorrencia, TodosOsRetornoCobrancaOcorrencia>();
            serviceCollection.AddScoped<ITodosOsRetornoCobrancaOcorrenciaMotivo, TodosOsRetornoCobrancaOcorrenciaMotivo>();
            // Two namespaces ending in Emails are imported, one under CobrancasBancaria and one
            // directly under Linq2Db, along with other near-twin namespaces. If a class with the
            // same simple name existed in two imported namespaces, every line naming it here would
            // stop compiling with an ambiguous-reference error. Keep new class names unique across
            // these imports.
            serviceCollection.AddScoped<ITodosOsEnvioDeEmail, TodosOsEnvioDeEmail>();
            serviceCollection.AddScoped<ITodosOsCorrespondenteBancario, TodosOsCorrespondenteBancario>();
            serviceCollection.AddScoped<ITodosOsContratoBancarioCriacaoDeCampoDeUsuario, TodosOsContratoBancarioCriacaoDeCampoDeUsuario>();
            serviceCollection.AddScoped<ITodosOsNumeroDeDocumentoCustomizado, TodosOsNumeroDeDocumentoCustomizado>();
            serviceCollection.AddScoped<ITodasAsImagensCobranca, TodasAsImagensCobranca>();
            // Instances the container creates here that implement IDisposable or IAsyncDisposable
            // are disposed when the request scope ends. Consumers must not dispose them themselves
            // or keep them after the request.
            serviceCollection.AddScoped<ITodasAsExportacaoDeBoletoDeCobrancaStream, TodasAsExportacaoDeBoletoDeCobrancaStream>();
            serviceCollection.AddScoped<ITodasAsImpressaoBoletoOuDanfe, TodasAsImpressaoBoletoOuDanfe>();
            serviceCollection.AddScoped<ITodasAsParcelaDocumentoComBoleto, TodasAsParcelaDocumentoComBoleto>();
            serviceCollection.AddScoped<ITodasAsModalidadeDoBanco, TodasAsModalidadeDoBanco>();
            serviceCollection.AddScoped<ITodosOsRelatorioModeloDeFaturamento, TodosOsRelatorioModeloDeFaturamento>();
            serviceCollection.AddScoped<ITodosOsBoletosImportacao, TodosOsBoletosImportacao>();
            serviceCollection.AddScoped<ITodosOsBoletosImportacaoLinha, TodosOsBoletosImportacaoLinha>();
            // The renegotiation repositories cover the header, installment, installment split,
            // proposal, parameter and history. Its report-layout repository sits among the
            // cheque-custody lines, which is harmless because each service type is registered
            // once.
            serviceCollection.AddScoped<ITodasAsRenegociacao, TodasAsRenegociacao>();
            serviceCollection.AddScoped<ITodasAsRenegociacaoParcela, TodasAsRenegociacaoParcela>();
            serviceCollection.AddScoped<ITodasAsRenegociacaoParcelaRateio, TodasAsRenegociacaoParcelaRateio>();
            serviceCollection.AddScoped<ITodasAsAdministracaoAprovacaoCobranca, TodasAsAdministracaoAprovacaoCobranca>();
            serviceCollection.AddScoped<ITodasAsAdministracaoAprovacaoCobrancaLinha, TodasAsAdministracaoAprovacaoCobrancaLinha>();
            serviceCollection.AddScoped<ITodasAsAssinaturasAprovacaoCobranca, TodasAsAssinaturasAprovacaoCobranca>();
            serviceCollection.AddScoped<ITodasAsRenegociacaoProposta, TodasAsRenegociacaoProposta>();
            serviceCollection.AddScoped<ITodasAsRenegociacaoParametro, TodasAsRenegociacaoParametro>();
            serviceCollection.AddScoped<ITodasAsRenegociacaoHistorico, TodasAsRenegociacaoHistorico>();
            // The contract query service is a separate registration from ITodosOsContratoBancario,
            // so within one request each is its own instance and neither sees the other's state.
            serviceCollection.AddScoped<ITodosOsContratoBancarioQuery, TodosOsContratoBancarioQuery>();
            serviceCollection.AddScoped<ITodosOsContratoBancarioLayoutBoleto, TodosOsContratoBancarioLayoutBoleto>();
            // The local-company certificate repository and ITodosOsCertificado a few lines below
            // are different service types. Asking for one never yields the other.
            serviceCollection.AddScoped<ITodasAsEmpresaLocalCertificado, TodasAsEmpresaLocalCertificado>();
            serviceCollection.AddScoped<ITodosOsProcessoDeMigracao, TodosOsProcessoDeMigracao>();
            serviceCollection.AddScoped<ITodosOsTemplateEmail, TodosOsTemplateEmail>();
            serviceCollection.AddScoped<ITodosOsTemplateEmailVinculoEmpresa, TodosOsTemplateEmailVinculoEmpresa>();
            // Both the interface and the class here are spelled Templete, unlike the TemplateEmail
            // lines above, so search with that spelling.
            serviceCollection.AddScoped<ITodosOsTempleteEmailStatusBoleto, TodosOsTempleteEmailStatusBoleto>();
            serviceCollection.AddScoped<ITodaValidacaoRemessaCobranca, TodaValidacaoRemessaCobranca>();
            serviceCollection.AddScoped<ITodosOsBoletoAvulso, TodosOsBoletoAvulso>();
            serviceCollection.AddScoped<ITodosOsContratoBancarioParametrosApi, TodosOsContratoBancarioParametrosApi>();
            serviceCollection.AddScoped<ITodosOsCertificado, TodosOsCertificado>();
            // The cheque-custody block registers the main record, its occurrences, the remittance
            // with its files and cheques, and the return with its occurrences, reasons and
            // postings. Each is a separate scoped repository.
            serviceCollection.AddScoped<ITodosOsContratoBancarioParametroCustodiaDeCheque, TodosOsContratoBancarioParametroCustodiaDeCheque>();
            serviceCollection.AddScoped<ITodosAsCustodiaDeCheque, TodosAsCustodiaDeCheque>();
            serviceCollection.AddScoped<ITodasAsCustodiaDeChequeOcorrencia, TodasAsCustodiaDeChequeOcorrencia>();
            serviceCollection.AddScoped<ITodasAsCustodiaDeChequeRemessa, TodasAsCustodiaDeChequeRemessa>();
            serviceCollection.AddScoped<ITodasAsCustodiaDeChequeRemessaArquivo, TodasAsCustodiaDeChequeRemessaArquivo>();
            serviceCollection.AddScoped<ITodasAsCustodiaDeChequeRemessaCheque, TodasAsCustodiaDeChequeRemessaCheque>();
            serviceCollection.AddScoped<ITodasAsCustodiaDeChequeRetorno, TodasAsCustodiaDeChequeRetorno>();
            serviceCollection.AddScoped<ITodasAsCustodiaDeChequeRetornoOcorrencia, TodasAsCustodiaDeChequeRetornoOcorrencia>();
            serviceCollection.AddScoped<ITodasAsCustodiaDeChequeRetornoOcorrenciaMotivo, TodasAsCustodiaDeChequeRetornoOcorrenciaMotivo>();
            serviceCollection.AddScoped<ITodasAsCustodiaDeChequeRetornoLancamento, TodasAsCustodiaDeChequeRetornoLancamento>();
            serviceCollection.AddScoped<ITodasAsRenegociacaoLayoutRelatorio, TodasAsRenegociacaoLayoutRelatorio>();
            // The credit-administration block registers agreements, layout, remittance with lines
            // and files, return with occurrences and reasons, branches, files and file history.
            // Each is a separate scoped repository.
            serviceCollection.AddScoped<ITodosOsConvenioAdminCredito, TodosOsConvenioAdminCredito>();
            // The implementation name carries "Convenio" while the interface does not; the same
            // holds for the Filial mapping further down. Keep both names in mind when searching.
            serviceCollection.AddScoped<ITodosOsAdminCreditoLayout, TodosOsConvenioAdminCreditoLayout>();
            serviceCollection.AddScoped<ITodasAsAdminCreditoRemessa, TodasAsAdminCreditoRemessa>();
            serviceCollection.AddScoped<ITodasAsAdminCreditoRemessaLinha, TodasAsAdminCreditoRemessaLinha>();
            serviceCollection.AddScoped<ITodasAsAdminCreditoRemessaArquivo, TodasAsAdminCreditoRemessaArquivo>();
            serviceCollection.AddScoped<ITodasAsAdminCreditoRetorno, TodasAsAdminCreditoRetorno>();
            serviceCollection.AddScoped<ITodasAsAdminCreditoRetornoOcorrencia, TodasAsAdminCreditoRetornoOcorrencia>();
            serviceCollection.AddScoped<ITodasAsAdminCreditoRetornoOcorrenciaMotivo, TodasAsAdminCreditoRetornoOcorrenciaMotivo>();
            serviceCollection.AddScoped<ITodosOsAdminCreditoFilial, TodosOsConvenioAdminCreditoFilial>();
            serviceCollection.AddScoped<ITodosOsArquivosAdminCredito, TodosOsArquivosAdminCredito>();
            serviceCollection.AddScoped<ITodosOsArquivosAdminCreditoHistorico, TodosOsArquivosAdminCreditoHistorico>();
            // Credit-score data is spread over one repository per section: protest, debt,
            // registration, activity, contact, company, address, partner, last query and open
            // collections. A new section must get its own line here before it can be injected.
            serviceCollection.AddScoped<ITodosOsAdministracaoCreditoScoreProtesto, TodosOsAdministracaoCreditoScoreProtesto>();
            serviceCollection.AddScoped<ITodosOsParceiroAtualizarDados, TodosOsParceiroAtualizarDados>();
            serviceCollection.AddScoped<ITodosOsAdministracaoCreditoScore, TodosOsAdministracaoCreditoScore>();
            // Code that runs outside a request, such as a hosted service, has no request scope. It
            // must create one through IServiceScopeFactory, resolve these services from it, and
            // dispose that scope when done.
            serviceCollection.AddScoped<ITodosOsAdministracaoCreditoScoreDebito, TodosOsAdministracaoCreditoScoreDebito>();
            serviceCollection.AddScoped<ITodosOsAdministracaoCreditoScoreCadastro, TodosOsAdministracaoCreditoScoreCadastro>();
            serviceCollection.AddScoped<ITodosOsAdministracaoCreditoScoreAtividade, TodosOsAdministracaoCreditoScoreAtividade>();
            serviceCollection.AddScoped<ITodosOsAdministracaoCreditoScoreContato, TodosOsAdministracaoCreditoScoreContato>();
            serviceCollection.AddScoped<ITodosOsAdministracaoCreditoScoreEmpresa, TodosOsAdministracaoCreditoScoreEmpresa>();
            serviceCollection.AddScoped<ITodosOsAdministracaoCreditoScoreEndereco, TodosOsAdministracaoCreditoScoreEndereco>();
            serviceCollection.AddScoped<ITodosOsAdministracaoCreditoScoreSocio, TodosOsAdministracaoCreditoScoreSocio>();
            serviceCollection.AddScoped<ITodosOsAdministracaoCreditoScoreUltimaConsulta, TodosOsAdministracaoCreditoScoreUltimaConsulta>();
            serviceCollection.AddScoped<ITodosOsAdministracaoCreditoScoreCobrancaEmAberto, TodosOsAdministracaoCreditoScoreCobrancaEmAberto>();
            serviceCollection.AddScoped<ITodosOsRelatoriosScore, TodosOsRelatoriosScore>();

            // Kept apart from the ITodasConfiguracoesGerais registration. The two are independent
            // services, and neither resolves to the other's implementation.
            serviceCollection.AddScoped<ITodasConfiguracoesGeraisCriarCampoUsuario, TodasConfiguracoesGeraisCriarCampoUsuario>();

            // Registered only as its concrete type, so consumers must ask for
            // ConversaoDeContasAReceberEmXml itself. No interface resolves to it.
            serviceCollection.AddScoped<ConversaoDeContasAReceberEmXml>();
            // TodasAsRemessaCobranca is also mapped to ITodasAsRemessaCobranca above. The two
            // registrations produce different instances within the same request, so anything
            // cached on one is not seen through the other.
            serviceCollection.AddScoped<TodasAsRemessaCobranca>();

            // Selection-list lookups are resolved by closed generic type: each
            // ITodasListaDeSelecao<T> below needs its own line. A new entity needs its own
            // registration here before an ITodasListaDeSelecao<T> for it can be injected.
            serviceCollection.AddScoped<ITodasListaDeSelecao<ContratoBancario>, TodosOsContratoBancario>();
            serviceCollection.AddScoped<ITodasListaDeSelecao<EmpresaLocal>, TodasAsEmpresaLocal>();
            // In this method TodasAsSboCondicaoDePagamento is registered only for this closed
            // generic, and the same holds for the FormaDePagamento, CodigoTransacao, Filial,
            // SboEmpresa and SboImpostoVenda lines. Code that wants those classes through another
            // interface gets nothing from this method.
            serviceCollection.AddScoped<ITodasListaDeSelecao<SboCondicaoDePagamento>, TodasAsSboCondicaoDePagamento>();
            serviceCollection.AddScoped<ITodasListaDeSelecao<TemplateEmail>, TodosOsTemplateEmail>();
            serviceCollection.AddScoped<ITodasListaDeSelecao<FormaDePagamento>, TodasAsFormasDePagamento>();
            // The implementation's name ends in "DoSap" and differs from the pattern of the other
            // lines. Search for it by that class name.
            serviceCollection.AddScoped<ITodasListaDeSelecao<CodigoTransacao>, TodaListaDeSelecaoCodigoTransacaoDoSap>();
            // Asking for ITodasListaDeSelecao<T> with a T not listed here throws when it is
            // injected through a constructor or GetRequiredService, while GetService returns null.
            serviceCollection.AddScoped<ITodasListaDeSelecao<Filial>, TodasAsFiliais>();
            serviceCollection.AddScoped<ITodasListaDeSelecao<SboEmpresa>, TodasAsSboEmpresa>();
            serviceCollection.AddScoped<ITodasListaDeSelecao<SboImpostoVenda>, TodosOsSboImpostoVenda>();
        }
    }
}
