/*
 * Declares the bank-contract service. It loads ContratoBancario records by code, list of codes,
 * filter, database name or company, with flags such as comLinhas, comBanco and preencherCombos. It
 * saves, updates without lines, duplicates and removes contracts, and offers many yes/no checks
 * that classify a bank number, layout string, account or contract. It also covers licence lookup,
 * company-link queries, next nosso número and remittance sequence updates, and online API
 * credentialing and connection tests.
 */
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public interface IServicoDeContratoBancario
    {
        /// <summary>
        /// Defaults are comLinhas true and preencherCombos false, so ObterPor(5) behaves as
        /// ObterPor(5, true, false).
        /// </summary>
        ContratoBancario ObterPor(int codigo, bool comLinhas = true, bool preencherCombos = false);
        ContratoBancario ObterPorComBanco(int codigo);
        /// <summary>
        /// Unlike the single-code overload, lines default to off here, and bank data stays off
        /// unless comBanco is true.
        /// </summary>
        List<ContratoBancario> ObterPor(List<int> codigos, bool comBanco = false, bool comLinhas = false);
        List<ContratoBancario> ObterPor(FiltroContratoBancario filtro);
        /// <summary>
        /// Selects by database name; ObterIntegradosAVanApi and its ComBanco variant take the same
        /// kind of string argument.
        /// </summary>
        List<ContratoBancario> ObterPor(string bancoDeDados, bool comLinhas = false);
        List<ContratoBancario> ObterIntegradosAVanApi(string bancoDeDados);
        List<ContratoBancario> ObterIntegradosAVanApiComBanco(string bancoDeDados);
        List<ContratoBancario> ObterTodos(bool preencherCombo = false);
        List<ContratoBancario> ObterTodosComLicenca(EmpresaLocal empresaLocal = null);
        void Salvar(ContratoBancario contratoBancario);
        void AtualizarSemLinhas(ContratoBancario contratoBancario);
        void Remover(ContratoBancario contratoBancario);

        /// <summary>
        /// Returns a ContratoBancario built from the given contract; preencherCombos defaults to
        /// false, as in the single-code ObterPor.
        /// </summary>
        ContratoBancario Duplicar(ContratoBancario contrato, bool preencherCombos = false);
        /// <summary>
        /// Takes the interface IEmpresaLocal, while ObterTodosComLicenca, ObterTodosPor and
        /// ObterPorFormaDePagamentoOuExcessao take the concrete EmpresaLocal.
        /// </summary>
        bool ChecarSomaDeTaxaAoValorDoCredito(ContratoBancario contratoBancario, IEmpresaLocal empresaLocal, string layoutDeRetorno);
        /// <summary>
        /// The Eh predicates that follow answer yes or no for a bank number string, a layout
        /// string, an account or a contract. Several of them take a ContratoBancario or a layout
        /// string as well as the bank number.
        /// </summary>
        bool EhBancoItau(string numeroDoBanco);
        bool EhBeldeLor(string numeroDoBanco);
        bool EhBancoSicoob(string numeroDoBanco);
        bool PrecisaPreencherSacadorAvalista(string numeroDoBanco, ContratoBancario contratoBancario);
        bool EhBancoDycovalCorrespondenteBradesco(string numeroDoBanco, ContratoBancario contratoBancario);
        bool EhBancoDaycoval(string numeroDoBanco);
        bool EhBancoAlfa(string numeroDoBanco);
        bool EhBradesco(string numeroDoBanco);
        bool EhUnicred(string numeroDoBanco);
        bool EhSantander(string numeroDoBanco);
        bool EhCitibank(string numeroDoBanco);
        bool EhSantanderComLayoutVendor(string numeroDoBanco, string layout);
        bool EhBeldeLorComLayoutVendor(string numeroDoBanco, string layout);
        bool EhLayoutVendor(string numeroDoBanco, string layout);
        ContratoBancarioLicenca ObterLicenca(string arquivoNome);
        List<ContratoBancario> ObterTodosPor(EmpresaLocal empresaLocal);
        /// <summary>
        /// validaSeOContratoEhNulo defaults to true and contratos to null, so a two-argument call
        /// gets both defaults.
        /// </summary>
        ContratoBancario ObterPorFormaDePagamentoOuExcessao(EmpresaLocal empresaLocal, string formaDePagamento, bool validaSeOContratoEhNulo = true, List<ContratoBancario> contratos = null);
        /// <summary>
        /// Has the same argument types as
        /// ITodosOsContratoBancarioEmpresa.ObterTodosPor(List&lt;int&gt;, List&lt;string&gt;) and
        /// returns the same element type.
        /// </summary>
        List<ContratoBancarioEmpresa> ObterVinculosPor(List<int> empresasIds, List<string> formasDePagamento);
        bool EhSafraCorrespondenteBradesco(IContaCorrenteCobranca conta);
        bool EhBanrisul(string numeroDoBanco);
        bool EhLayoutCnab641(string layoutDeRemessa);
        bool EhBancoDoNordeste(string numeroDoBanco);
        bool EhCaixa(string numeroDoBanco);
        bool EhSafra(string numeroDoBanco);
        bool EhCnab400(string layoutDeRemessa);
        bool EhFibraCorrespondenteItau(IContaCorrenteCobranca contaCorrente);
        bool EhSifraCorrespondenteBradesco(string numeroDoBanco, ContratoBancario contrato);
        bool EhFdicCorrespondenteBradesco(string numeroDoBanco, ContratoBancario contrato);
        bool EhLsInterBankCorrespondenteBradesco(string numeroDoBanco, ContratoBancario contrato);
        bool EhAthenaBancoCorrespondenteBradesco(string numeroDoBanco, ContratoBancario contrato);
        bool EhBancoParaSaBancoCorrespondenteBradesco(string numeroDoBanco, ContratoBancario contrato);
        bool EhBancoAbc(string numeroDoBanco);
        bool EhBancoDaycovalCorrespondenteItau(string contaCorrenteBanco, ContratoBancario contrato);
        bool EhBancoPineBancoCorrespondenteBradesco(string numeroDoBanco, ContratoBancario contrato);
        bool EhBancoRnxFdicCorrespondenteBradesco(string numeroDoBanco, ContratoBancario contrato);
        bool EhBancoSicredi(string numeroDoBanco);
        bool EhBancoIndustrial(string numeroDoBanco);
        bool EhBancoQuataInvestimentosCorrespondenteBradesco(string numeroDoBanco, ContratoBancario contrato);
        /// <summary>
        /// Shares its name and argument with ITodosOsContratoBancario.AtualizarProximoNossoNumero;
        /// AtualizarDadosApi and AtualizarSequenciaDeRemessa below pair with the repository in the
        /// same way.
        /// </summary>
        void AtualizarProximoNossoNumero(ContratoBancario contratoBancario);
        bool EhBancoAmazonia(string numeroDoBanco);
        bool EhBancoSyverelComoCorrespondenteBradesco(string numeroDoBanco, ContratoBancario contrato);
        bool EhBancoFibra(string numeroDoBanco);
        bool EhBancoCaixa(string numeroDoBanco);
        bool EhBancoAilos(string numeroDoBanco);
        void AtualizarDadosApi(ContratoBancario contrato);
        void ValidaEmpresasDoContrato(ContratoBancario contratoBancario, List<ContratoBancarioEmpresa> empresasDoContrato);
        /// <summary>
        /// Returns a string rather than a bool, as CredenciarOnlineApi does, so the outcome comes
        /// back as text.
        /// </summary>
        string TestarComunicacaoBoletoOnlineApi(ContratoBancario contrato);
        /// <summary>
        /// Takes no arguments; PreencherBanco below returns void, so it works on the contract it is
        /// given.
        /// </summary>
        ContratoBancario NovoContrato();
        void PreencherBanco(ContratoBancario contratoBancario);
        bool HabilitaUsoRateioDeCredito(ContratoBancario contratoBancario);
        bool EhBancoFromtisComoCorrespondenteItau(string numeroDoBanco, string layoutCobranca);
        bool HabilitaParametrosContasAReceberEContabilizacaoRetorno(ContratoBancario contratoBancario);
        bool EhLayoutPix(string layoutDeRemessa);
        string CredenciarOnlineApi(ContratoBancario contratoBancario);
        bool EhBancoFitBank(string numeroDoBanco);
        void AtualizarSequenciaDeRemessa(ContratoBancario contratoBancario);
    }
}
