/*
 * Adds filter registrations for the CobrancaBancaria module to a
 * Microsoft.Extensions.DependencyInjection service collection. Each AddScoped call binds one
 * interface to its implementation, grouped by record kind: RetornoDeDebitoCc, DocumentoImpressao,
 * BoletoCobranca, RemessaCobranca, EmpresaLocal, RetornoCobranca, ContratoBancario, Renegociacao,
 * TemplateEmail, BoletoAvulso, the three CustodiaDeCheque groups, and one selection list of
 * InstrucaoDeProtesto. Nothing is resolved here; the calls only append descriptors, so an
 * implementation's constructor dependencies are checked when something first asks for its
 * interface, or at build time if the provider validates on build. The using directives import both
 * domain and Linq2Db infrastructure namespaces, and two registrations spell out a full namespace
 * to fix which class is bound.
 */
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.BoletosAvulsos.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca.Filtros;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using Microsoft.Extensions.DependencyInjection;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.BoletosAvulsos.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ContratrosBancario.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Renegociacoes.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.InstrucoesDeProtesto;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RetornosBancarios.RetornosDeCobranca.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RemessasDeCobranca.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.DocumentosImpressao.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RetornosBancarios.RetornosDeDebitoCc.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Emails.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.EmpresasLocal.Filtro;
using MeldeVel.Dominio.CobrancaBancaria.Empresa.Filtro;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.CustodiaDeCheques.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Remessas.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.CustodiaDeCheques.Retornos.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.CustodiaDeCheques.Remessas.Filtros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.CustodiaDeCheques.Retornos.Filtros;

namespace TortaRia.InjecaoDependencia
{
    public static partial class InjecaoDependenciasParaInfraBanco
    {
        /// <summary>
        /// Private and static, so only members of InjecaoDependenciasParaInfraBanco can call it,
        /// and it returns nothing: its whole effect is the descriptors it appends to
        /// serviceCollection. It must run before the service provider is built, because a provider
        /// built earlier does not see descriptors added later. A null serviceCollection makes the
        /// first AddScoped throw ArgumentNullException, leaving nothing registered.
        /// </summary>
        private static void AdicionarScopedDosFiltrosDoModuloCobrancaBancaria(IServiceCollection serviceCollection)
        {
            // Scoped lifetime means one instance per scope: consumers resolved in the same scope
            // share one filter object, and the next scope gets a new one, so any state a filter
            // keeps lasts only as long as its scope. With scope validation enabled, resolving
            // these from the root provider or injecting them into a singleton is rejected.
            serviceCollection.AddScoped<IFiltroRetornoDeDebitoCcPorContrato, FiltroRetornoDeDebitoCcPorContrato>();
            serviceCollection.AddScoped<IFiltroRetornoDeDebitoCcPorStatus, FiltroRetornoDeDebitoCcPorStatus>();
            serviceCollection.AddScoped<IFiltroRetornoDeDebitoCcPorDataDoArquivo, FiltroRetornoDeDebitoCcPorDataDoArquivo>();
            serviceCollection.AddScoped<IFiltroRetornoDeDebitoCcPorDataDoProcesso, FiltroRetornoDeDebitoCcPorDataDoProcesso>();

            // Thirty DocumentoImpressao filters follow, each with its own interface, so a consumer
            // injects exactly the filters it applies. A new filter needs a new interface and a new
            // line here; without the line, injecting that interface fails with
            // InvalidOperationException when the consumer is first resolved.
            serviceCollection.AddScoped<IFiltraDocumentoImpressaoPorBoletoGerado, FiltraDocumentoImpressaoPorBoletoGerado>();
            serviceCollection.AddScoped<IFiltraDocumentoImpressaoPorDataDoDocumento, FiltraDocumentoImpressaoPorDataDoDocumento>();
            serviceCollection.AddScoped<IFiltraDocumentoImpressaoPorDocumentoIds, FiltraDocumentoImpressaoPorDocumentoIds>();
            serviceCollection.AddScoped<IFiltraDocumentoImpressaoPorFilial, FiltraDocumentoImpressaoPorFilial>();
            serviceCollection.AddScoped<IFiltraDocumentoImpressaoPorFormaDePagamento, FiltraDocumentoImpressaoPorFormaDePagamento>();
            serviceCollection.AddScoped<IFiltraDocumentoImpressaoPorModelo, FiltraDocumentoImpressaoPorModelo>();
            serviceCollection.AddScoped<IFiltraDocumentoImpressaoPorParceiro, FiltraDocumentoImpressaoPorParceiro>();
            serviceCollection.AddScoped<IFiltraDocumentoImpressaoPorGrupoParceiro, FiltraDocumentoImpressaoPorGrupoParceiro>();
            serviceCollection.AddScoped<IFiltraDocumentoImpressaoPorProjeto, FiltraDocumentoImpressaoPorProjeto>();
            serviceCollection.AddScoped<IFiltraDocumentoImpressaoPorSerial, FiltraDocumentoImpressaoPorSerial>();
            serviceCollection.AddScoped<IFiltraDocumentoImpressaoPorServico, FiltraDocumentoImpressaoPorServico>();
            serviceCollection.AddScoped<IFiltraDocumentoImpressaoPorTipo, FiltraDocumentoImpressaoPorTipo>();
            serviceCollection.AddScoped<IFiltraDocumentoImpressaoPorExibirParcela, FiltraDocumentoImpressaoPorExibirParcela>();
            serviceCollection.AddScoped<IFiltraDocumentoImpressaoPorStatus, FiltraDocumentoImpressaoPorStatus>();
            // The full namespace binds the FiltraDocumentoImpressaoPorStatusBoleto declared in
            // MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros, however the using
            // directives would resolve the bare name. Keep it written out when editing this line.
            serviceCollection.AddScoped<IFiltraDocumentoImpressaoPorStatusBoleto, MeldeVel.Dominio.CobrancaBancaria.DocumentosImpressao.Filtros.FiltraDocumentoImpressaoPorStatusBoleto>();
            serviceCollection.AddScoped<IFiltraDocumentoImpressaoPorComValor, FiltraDocumentoImpressaoPorComValor>();
            serviceCollection.AddScoped<IFiltraDocumentoImpressaoPorLimitarLinha, FiltraDocumentoImpressaoPorLimitarLinha>();
            serviceCollection.AddScoped<IFiltraDocumentoImpressaoPorDataDeVencimento, FiltraDocumentoImpressaoPorDataDeVencimento>();
            serviceCollection.AddScoped<IFiltraDocumentoImpressaoPorNumeroRota, FiltraDocumentoImpressaoPorNumeroRota>();
            serviceCollection.AddScoped<IFiltraDocumentoImpressaoPorTipoDeFormaPagamento, FiltraDocumentoImpressaoPorTipoDeFormaPagamento>();
            serviceCollection.AddScoped<IFiltraDocumentoImpressaoPorUfEnderecoCobranca, FiltraDocumentoImpressaoPorUfEnderecoCobranca>();
            serviceCollection.AddScoped<IFiltraDocumentoImpressaoPorMunicipioEnderecoCobranca, FiltraDocumentoImpressaoPorMunicipioEnderecoCobranca>();
            serviceCollection.AddScoped<IFiltraDocumentoImpressaoPorNumerosSerial, FiltraDocumentoImpressaoPorNumerosSerial>();
            serviceCollection.AddScoped<IFiltraDocumentoImpressaoPorCodigoVendedor, FiltraDocumentoImpressaoPorCodigoVendedor>();
            serviceCollection.AddScoped<IFiltraDocumentoImpressaoPorModeloCodigos, FiltraDocumentoImpressaoPorModeloCodigos>();
            serviceCollection.AddScoped<IFiltraDocumentoImpressaoPorOrigemRenegociacao, FiltraDocumentoImpressaoPorOrigemRenegociacao>();
            serviceCollection.AddScoped<IFiltraDocumentoImpressaoPorDataDoLancamento, FiltraDocumentoImpressaoPorDataDoLancamento>();
            serviceCollection.AddScoped<IFiltraDocumentoImpressaoPorParceiroCodigos, FiltraDocumentoImpressaoPorParceiroCodigos>();
            serviceCollection.AddScoped<IFiltraDocumentoImpressaoPorNumeroNfeNfse, FiltraDocumentoImpressaoPorNumeroNfeNfse>();
            serviceCollection.AddScoped<IFiltraDocumentoImpressaoComSaldoDaParcela, FiltraDocumentoImpressaoComSaldoDaParcela>();

            // Thirty BoletoCobranca filters. Registering an interface a second time does not fail.
            // The later line wins when a single instance is resolved, while IEnumerable of that
            // interface yields both, so a duplicated line here would change behaviour without any
            // error.
            serviceCollection.AddScoped<IFiltraBoletoCobrancaPorContrato, FiltraBoletoCobrancaPorContrato>();
            serviceCollection.AddScoped<IFiltraBoletoCobrancaPorContratos, FiltraBoletoCobrancaPorContratos>();
            serviceCollection.AddScoped<IFiltraBoletoCobrancaPorIdDocumento, FiltraBoletoCobrancaPorIdDocumento>();
            serviceCollection.AddScoped<IFiltraBoletoCobrancaPorEmissao, FiltraBoletoCobrancaPorEmissao>();
            serviceCollection.AddScoped<IFiltraBoletoCobrancaPorParcela, FiltraBoletoCobrancaPorParcela>();
            serviceCollection.AddScoped<IFiltraBoletoCobrancaPorStatus, FiltraBoletoCobrancaPorStatus>();
            serviceCollection.AddScoped<IFiltraBoletoCobrancaPorSituacaoIds, FiltraBoletoCobrancaPorSituacaoIds>();
            serviceCollection.AddScoped<IFiltraBoletoCobrancaPorVencimento, FiltraBoletoCobrancaPorVencimento>();
            serviceCollection.AddScoped<IFiltraBoletoCobrancaPorSerialNota, FiltraBoletoCobrancaPorSerialNota>();
            serviceCollection.AddScoped<IFiltraBoletoCobrancaPorParceiro, FiltraBoletoCobrancaPorParceiro>();
            serviceCollection.AddScoped<IFiltraBoletoCobrancaPorNossoNumero, FiltraBoletoCobrancaPorNossoNumero>();
            serviceCollection.AddScoped<IFiltraBoletoCobrancaPorMeioDePagamento, FiltraBoletoCobrancaPorMeioDePagamento>();
            serviceCollection.AddScoped<IFiltraBoletoCobrancaPorProjeto, FiltraBoletoCobrancaPorProjeto>();
            // The interface is spelled IFiltraBoletoCobrancaPorEmpressaId and the implementation
            // FiltraBoletoCobrancaPorEmpresaId. Consumers must inject the interface under the
            // spelling shown, and renaming either type means updating this line too.
            serviceCollection.AddScoped<IFiltraBoletoCobrancaPorEmpressaId, FiltraBoletoCobrancaPorEmpresaId>();
            serviceCollection.AddScoped<IFiltraBoletoCobrancaPorProcesso, FiltraBoletoCobrancaPorProcesso>();
            serviceCollection.AddScoped<IFiltraBoletoCobrancaPorLimitarLinha, FiltraBoletoCobrancaPorLimitarLinha>();
            serviceCollection.AddScoped<IFiltraBoletoCobrancaPorNumeroDeControle, FiltraBoletoCobrancaPorNumeroDeControle>();
            serviceCollection.AddScoped<IFiltraBoletoCobrancaPorTotalPaginados, FiltraBoletoCobrancaPorTotalPaginados>();
            serviceCollection.AddScoped<IFiltraBoletoCobrancaPorTipoCobranca, FiltraBoletoCobrancaPorTipoCobranca>();
            serviceCollection.AddScoped<IFiltraBoletoCobrancaPorNaoImprimirBoletoRenegociacao, FiltraBoletoCobrancaPorNaoImprimirBoletoRenegociacao>();
            serviceCollection.AddScoped<IFiltraBoletoCobrancaPorUfCobranca, FiltraBoletoCobrancaPorUfCobranca>();
            serviceCollection.AddScoped<IFiltraBoletoCobrancaPorCodigoMunicipioCobranca, FiltraBoletoCobrancaPorCodigoMunicipioCobranca>();
            serviceCollection.AddScoped<IFiltraBoletoCobrancaPorDataDoPagamento, FiltraBoletoCobrancaPorDataDoPagamento>();
            serviceCollection.AddScoped<IFiltraBoletoCobrancaPorTxIdsPix, FiltraBoletoCobrancaPorTxIdsPix>();
            serviceCollection.AddScoped<IFiltraBoletoCobrancaPorNumerosNfse, FiltraBoletoCobrancaPorNumerosNfse>();
            serviceCollection.AddScoped<IFiltraBoletoCobrancaPorOrder, FiltraBoletoCobrancaPorOrder>();
            serviceCollection.AddScoped<IFiltraBoletoCobrancaPorNumerosSerial, FiltraBoletoCobrancaPorNumerosSerial>();
            serviceCollection.AddScoped<IFiltraBoletoCobrancaPorLancamento, FiltraBoletoCobrancaPorLancamento>();
            serviceCollection.AddScoped<IFiltraBoletoCobrancaPorDocumentosIds, FiltraBoletoCobrancaPorDocumentosIds>();
            serviceCollection.AddScoped<IFiltraBoletoCobrancaPorInscricaoParceiro, FiltraBoletoCobrancaPorInscricaoParceiro>();

            // The order of the groups carries no meaning. Each line targets a different interface,
            // so moving a group, or a line within one, does not change what any consumer receives.
            serviceCollection.AddScoped<IFiltraRemessaCobrancaPorContrato, FiltraRemessaCobrancaPorContrato>();
            serviceCollection.AddScoped<IFiltraRemessaCobrancaPorData, FiltraRemessaCobrancaPorData>();
            serviceCollection.AddScoped<IFiltraRemessaCobrancaPorStatus, FiltraRemessaCobrancaPorStatus>();
            serviceCollection.AddScoped<IFiltraRemessaCobrancaPorTipo, FiltraRemessaCobrancaPorTipo>();

            // Six EmpresaLocal filters, imported from the singular Filtro namespaces on both the
            // domain and infrastructure side rather than the Filtros namespaces the other groups
            // use. Moving these types means adjusting those two using directives.
            serviceCollection.AddScoped<IFiltroEmpresaLocalPorCodigo, FiltroEmpresaLocalPorCodigo>();
            serviceCollection.AddScoped<IFiltroEmpresaLocalPorCodigoDaFilial, FiltroEmpresaLocalPorCodigoDaFilial>();
            serviceCollection.AddScoped<IFiltroEmpresaLocalPorServicoHabilitado, FiltroEmpresaLocalPorServicoHabilitado>();
            serviceCollection.AddScoped<IFiltroEmpresaLocalPorBancoDados, FiltroEmpresaLocalPorBancoDados>();
            serviceCollection.AddScoped<IFiltroEmpresaLocalPorImpressaoAutomatica, FiltroEmpresaLocalPorImpressaoAutomatica>();
            serviceCollection.AddScoped<IFiltroEmpresaLocalPorEnviarEmail, FiltroEmpresaLocalPorEnviarEmail>();

            serviceCollection.AddScoped<IFiltraRetornoCobrancaPorContrato, FiltraRetornoCobrancaPorContrato>();
            serviceCollection.AddScoped<IFiltraRetornoCobrancaPorData, FiltraRetornoCobrancaPorData>();
            // The full name binds the FiltraRetornoCobrancaPorStatus in the infrastructure
            // RemessasDeCobranca.Filtros namespace, independent of whatever the RetornosDeCobranca
            // imports bring into scope. Keep the namespace written out so this line keeps pointing
            // at the same class.
            serviceCollection.AddScoped<IFiltraRetornoCobrancaPorStatus, MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RemessasDeCobranca.Filtros.FiltraRetornoCobrancaPorStatus>();

            // Nine ContratoBancario filters, each with a separate interface. A consumer that
            // narrows contracts by several criteria therefore injects several of these.
            serviceCollection.AddScoped<IFiltroContratoBancarioPorCodigos, FiltroContratoBancarioPorCodigos>();
            serviceCollection.AddScoped<IFiltroContratoBancarioPorEmpresaIds, FiltroContratoBancarioPorEmpresaIds>();
            // The implementation name begins with FIltro, capital I, unlike its interface. This
            // line must use that exact spelling to compile.
            serviceCollection.AddScoped<IFiltroContratoBancarioPorFormaDePagamento, FIltroContratoBancarioPorFormaDePagamento>();
            serviceCollection.AddScoped<IFiltroContratoBancarioPorRemessaAutomatica, FiltroContratoBancarioPorRemessaAutomatica>();
            serviceCollection.AddScoped<IFiltroContratoBancarioPorRetornoAutomatico, FiltroContratoBancarioPorRetornoAutomatico>();
            serviceCollection.AddScoped<IFiltroContratoBancarioPorRegistraBoletoPelaApi, FiltroContratoBancarioPorRegistraBoletoPelaApi>();
            serviceCollection.AddScoped<IFiltroContratoBancarioPorStatus, FiltroContratoBancarioPorStatus>();
            serviceCollection.AddScoped<IFiltroContratoBancarioPorBancosIds, FiltroContratoBancarioPorBancosIds>();
            serviceCollection.AddScoped<IFiltroContratoBancarioPorDescricao, FiltroContratoBancarioPorDescricao>();

            // Six Renegociacao filters. Through AddScoped's generic constraints the compiler
            // requires each implementation to be a class assignable to its interface, so a
            // mismatched pair fails at build time. Whether the implementation can actually be
            // constructed is only checked at resolution.
            serviceCollection.AddScoped<IFiltraRenegociacaoPorParceiroId, FiltraRenegociacaoPorParceiroId>();
            serviceCollection.AddScoped<IFiltraRenegociacaoPorData, FiltraRenegociacaoPorData>();
            serviceCollection.AddScoped<IFiltraRenegociacaoPorStatus, FiltraRenegociacaoPorStatus>();
            serviceCollection.AddScoped<IFiltraRenegociacaoPorIds, FiltraRenegociacaoPorIds>();
            serviceCollection.AddScoped<IFiltraRenegociacaoPorEmpresaId, FiltraRenegociacaoPorEmpresaId>();
            serviceCollection.AddScoped<IFiltraRenegociacaoPorFilialId, FiltraRenegociacaoPorFilialId>();

            // Two TemplateEmail interfaces are spelled Templete and one Template, and each line
            // must match the spelling its types are declared with. A consumer injecting the date
            // filter uses the Template spelling.
            serviceCollection.AddScoped<IFiltroTempleteEmailPorIds, FiltroTempleteEmailPorIds>();
            serviceCollection.AddScoped<IFiltroTemplateEmailPorDataCadastro, FiltroTemplateEmailPorDataCadastro>();
            serviceCollection.AddScoped<IFiltroTempleteEmailPorInativo, FiltroTempleteEmailPorInativo>();

            // Six BoletoAvulso filters, taken from the BoletosAvulsos namespaces nested under the
            // boleto namespaces on both the domain and infrastructure side.
            serviceCollection.AddScoped<IFiltraBoletoAvulsoPorCodigoParceiro, FiltraBoletoAvulsoPorCodigoParceiro>();
            serviceCollection.AddScoped<IFiltraBoletoAvulsoPorDataBoleto, FiltraBoletoAvulsoPorDataBoleto>();
            serviceCollection.AddScoped<IFiltraBoletoAvulsoPorEmpresa, FiltraBoletoAvulsoPorEmpresa>();
            serviceCollection.AddScoped<IFiltraBoletoAvulsoPorFormaDePagamento, FiltraBoletoAvulsoPorFormaDePagamento>();
            serviceCollection.AddScoped<IFiltraBoletoAvulsoPorStatusIds, FiltraBoletoAvulsoPorStatusIds>();
            serviceCollection.AddScoped<IFiltraBoletoAvulsoPorIds, FiltraBoletoAvulsoPorIds>();

            // CustodiaDeCheque registrations are split into three groups with their own
            // namespaces: the custody records here, then Remessa and Retorno groups, each with
            // Contrato, Data and Status variants.
            serviceCollection.AddScoped<IFiltraCustodiaDeChequePorCodigoParceiro, FiltraCustodiaDeChequePorCodigoParceiro>();
            serviceCollection.AddScoped<IFiltraCustodiaDeChequePorStatus, FiltraCustodiaDeChequePorStatus>();
            serviceCollection.AddScoped<IFiltraCustodiaDeChequePorData, FiltraCustodiaDeChequePorData>();
            serviceCollection.AddScoped<IFiltraCustodiaDeChequePorContratoId, FiltraCustodiaDeChequePorContratoId>();
            serviceCollection.AddScoped<IFiltraCustodiaDeChequePorFilial, FiltraCustodiaDeChequePorFilial>();
            serviceCollection.AddScoped<IFiltraCustodiaDeChequePorNumerosCheques, FiltraCustodiaDeChequePorNumerosCheques>();

            // Remessa filters for cheque custody, from the CustodiaDeCheques.Remessas namespaces.
            // Their interfaces are distinct from the RemessaCobranca ones above, so both sets
            // coexist without one overriding the other.
            serviceCollection.AddScoped<IFiltraCustodiaDeChequeRemessaPorContrato, FiltraCustodiaDeChequeRemessaPorContrato>();
            serviceCollection.AddScoped<IFiltraCustodiaDeChequeRemessaPorData, FiltraCustodiaDeChequeRemessaPorData>();
            serviceCollection.AddScoped<IFiltraCustodiaDeChequeRemessaPorStatus, FiltraCustodiaDeChequeRemessaPorStatus>();

            // Retorno filters for cheque custody, from the CustodiaDeCheques.Retornos namespaces.
            // Apart from the prefix they match the three Remessa lines above one for one.
            serviceCollection.AddScoped<IFiltraCustodiaDeChequeRetornoPorContrato, FiltraCustodiaDeChequeRetornoPorContrato>();
            serviceCollection.AddScoped<IFiltraCustodiaDeChequeRetornoPorData, FiltraCustodiaDeChequeRetornoPorData>();
            serviceCollection.AddScoped<IFiltraCustodiaDeChequeRetornoPorStatus, FiltraCustodiaDeChequeRetornoPorStatus>();

            // The only generic registration and the only service here that is not a filter
            // interface. It binds the closed type ITodasListaDeSelecao of InstrucaoDeProtesto,
            // with the entity named in full, so a consumer must ask for exactly that closed type.
            // A request for ITodasListaDeSelecao of any other entity is not satisfied by this
            // line.
            serviceCollection.AddScoped<ITodasListaDeSelecao<MeldeVel.Dominio.CobrancaBancaria.InstrucoesDeProtesto.InstrucaoDeProtesto>, TodasAsInstrucaoDeProtesto>();
        }
    }
}
