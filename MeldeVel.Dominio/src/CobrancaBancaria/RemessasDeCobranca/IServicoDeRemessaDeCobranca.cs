/*
 * Contract for the remittance workflow: create a remittance with an occurrence, add or validate
 * slips and spread discounts over them, and process it into files that can be saved to a
 * directory. It also reads remittances and their slips, cancels or removes them, and runs the
 * whole flow unattended for a contract and company. The Eh… members tell, for a contract, what
 * kind of change an occurrence code stands for.
 */
using System;
using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;

namespace MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca
{
    /// <summary>
    /// Remittances of a contract: gathering slips, processing them into bank files, cancelling
    /// and unattended runs.
    /// </summary>
    public interface IServicoDeRemessaDeCobranca
    {
        /// <summary>
        /// Settable flag exposed to callers; how it alters the other members is up to the
        /// implementation.
        /// </summary>
        bool ChamadoPeloServico { get; set; }
        string ObterNomeDoArquivo(string formatoDoArquivo, int sequenciaDoArquivo, int sequenciaDaRemessa);
        /// <summary>
        /// comLinhas defaults to false, so callers that need the remittance's lines must ask for
        /// them.
        /// </summary>
        RemessaCobranca ObterPor(int remessaId, bool comLinhas = false);
        List<RemessaCobranca> ObterPor(int contratoId, RemessaCobrancaStatusEnum statusEnum, bool preencherCombos = false);
        List<RemessaCobrancaBoleto> ObterRemessaBoletosPor(int remessaId, bool preencherCombos = false);
        void AtualizarRemessaBoleto(List<RemessaCobrancaBoleto> remessasBoletos);
        void Remover(RemessaCobranca remessa);
        bool Cancelar(RemessaCobranca remessaCobranca);
        void RemoverRemessaBoletos(List<int> remessaBoletosIds);
        /// <summary>
        /// Takes a slip filter and returns slips wrapped as remittance slips, ready to be passed to
        /// AdicionarBoletosRemessa.
        /// </summary>
        List<RemessaCobrancaBoleto> ObterBoletoDisponivelParaRemessa(FiltroBoletoCobranca filtroBoleto);
        List<RemessaCobrancaBoleto> ValidaBoletoParaRemessaDeDebitoCc(List<RemessaCobrancaBoleto> remessaCobrancaBoletos, RemessaCobranca remessaCobranca);
        /// <summary>
        /// When no mode is given, the discount or rebate is read as a percentage.
        /// </summary>
        void AdicionarBoletosRemessa(RemessaCobranca remessaCobranca, List<RemessaCobrancaBoleto> boletosParaRemessa, DescontoAbatimentoEnum descontoAbatimentoEnum = DescontoAbatimentoEnum.EmPercentual);
        /// <summary>
        /// The same amount is read as a percentage or a value according to descontoAbatimentoEnum,
        /// and the results are written onto the given slips.
        /// </summary>
        void CalcularValoresEPercentualDescontoAbatimentoPara(List<RemessaCobrancaBoleto> boletosParaRemessa, decimal descontoAbatimento, DescontoAbatimentoEnum descontoAbatimentoEnum);
        bool EhAlteracaoVencimento(ContratoBancario contratoBancario, string ocorrencia);
        bool EhAlteracaoDescontoOuAbatimento(ContratoBancario contratoBancario, string ocorrencia);
        bool EhInclusaoDeProtestoNegativacao(ContratoBancario contratoBancario, string ocorrencia);
        /// <summary>
        /// Two overloads: one builds from the occurrence plus protest, negativation and optional
        /// vendor settings, the other from a ready list of slips with only a due date and a
        /// discount.
        /// </summary>
        RemessaCobranca AdicionarRemessa(string ocorrencia, ContratoBancario contratoBancario, DateTime dataDeVencimento, decimal desconto, TipoProtestoNegativacaoEnum protestoNegativacaoEnum, int diasProtestoNegativcao, DadosRemessaVendor dadosRemessaVendor = null, bool descontoEmValor = false);
        RemessaCobranca AdicionarRemessa(List<RemessaCobrancaBoleto> boletosRemessa, string ocorrencia, ContratoBancario contratoBancario, DateTime dataDeVencimento, decimal desconto);
        /// <summary>
        /// Files, slip exceptions and a progress callback are optional. The callback receives two
        /// integers and a message.
        /// </summary>
        bool Processar(RemessaCobranca remessaCobranca, List<RemessaCobrancaArquivo> remessaArquivos = null, List<BoletoExcecao> boletoExcecaos = null, Action<int, int, string> progressoArgs = null);
        void SalvarArquivo(RemessaCobranca remessaCobranca, string diretorioSelecionado);
        /// <summary>
        /// Errors of the unattended run can go to a callback taking a message and an object; it may
        /// be omitted.
        /// </summary>
        void ProcessarAutomatico(ContratoBancario contratoBancario, EmpresaLocal empresaDoContrato, Action<string, object> logDeErroServico = null);
        bool EhInclusaoDeVendor(ContratoBancario contratoBancario, string ocorrencia);
        void ValidarRemessaVendor(ContratoBancario contratoBancario, string ocorrencia, List<BoletoDeCobranca> boletos, DateTime dataDeReferencia);
    }
}
