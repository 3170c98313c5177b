/*
 * Service contract for the bank returns of billing contracts. In the shown implementation,
 * ValidarRetorno matches each occurrence to a slip and leaves the return Validado.
 * CancelarValidacao puts it back to EmAberto while no occurrence has a receivable code, and
 * Remover deletes only EmAberto returns. Long operations take an optional progress callback,
 * called with current count, total and a message; service-driven ones also take an error-log
 * callback with a text and an object.
 */
using System;
using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca.Filtros;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;

namespace MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca
{
    /// <summary>
    /// Imports, validates and processes the bank's return files of billing contracts: settles
    /// the slips and installments, posts the entries and keeps the occurrences.
    /// </summary>
    public interface IServicoDeRetornoDeCobranca
    {
        /// <summary>
        /// ValidarRetorno overwrites this with its own chamadoPeloServico argument.
        /// </summary>
        bool ChamadoPeloServico { get; set; }
        RetornoCobranca ObterPor(int retornoId);
        List<RetornoCobranca> ObterPor(FiltroRetornoCobranca filtro);
        List<RetornoCobrancaOcorrencia> ObterOcorrencias(int retornoId, bool preencherCombo = false);
        List<RetornoCobrancaLancamento> ObterLancamentoContabil(int retornoId);
        void AdicionarRetorno(ContratoBancario contratoBancario, string nomeDoArquivo, ModalidadeDeBoletoEnum modalidade, Action<int, int, string> barraDeProgresso = null);
        void AdicionarTodosRetorno(Action<int, int, string> barraDeProgresso = null);
        void ImportacaoRetorno(ContratoBancario contratoBancario, EmpresaLocal empresaLocal, Action<string, object> logDeErroServico = null, Action<int, int, string> barraDeProgresso = null);
        /// <summary>
        /// A given dataDeCredito replaces the credit date only of Liquidado or BaixaEmCartorio
        /// occurrences, and only when the contract allows it. On a service run, a failure saves the
        /// return back as open with one more attempt.
        /// </summary>
        void ValidarRetorno(RetornoCobranca retornoCobranca, DateTime? dataDeCredito, bool chamadoPeloServico = false, Action<int, int, string> barraDeProgresso = null);
        void CancelarValidacao(RetornoCobranca retornoCobranca);
        void ProcessarRetorno(RetornoCobranca retornoCobranca, bool chamadoPeloServico = false, Action<int, int, string> barraDeProgresso = null);
        void ProcessarAutomatico(EmpresaLocal empresaLocal, ContratoBancario contratoBancario, Action<string, object> logDeErroServico = null);
        void ProcessarBaixaBoleto(IContaCorrenteCobranca conta, List<BoletoDeCobranca> boletoDeCobrancas, OcorrenciaCobranca ocorrenciaCobranca, ContratoBancario contratoBancario, Action<int, int, string> barraDeProgresso = null);
        void Atualizar(RetornoCobranca retornoCobranca);
        void AtualizarOcorrencias(List<RetornoCobrancaOcorrencia> ocorrencias);
        void Remover(RetornoCobranca retornoCobranca);
        void DefinirAdiantamentoParaCliente(RetornoCobranca retornoCobranca, bool gerarAdiantamento, List<RetornoCobrancaOcorrencia> documentosSelecionados, List<RetornoCobrancaOcorrencia> documentosNaoSelecionados);
        void DefinirCreditoParaCliente(RetornoCobranca retornoCobranca, bool gerarCredito);
        void CriarCreditoParaParcelaFechada(List<RetornoCobrancaOcorrencia> ocorrencias, bool gerarCredito);
        /// <summary>
        /// Both closing checks take the company, a document code and its slip document type; the
        /// installment check also takes the installment code.
        /// </summary>
        bool EhParcelaPagaOuFechada(EmpresaLocal empresaLocal, int documentoId, int parcelaId, TipoDeDocumentoDeBoletoEnum tipoDeDocumento);
        bool EhDocumentoFechado(IEmpresaLocal empresaLocal, int documentoId, TipoDeDocumentoDeBoletoEnum tipoDeDocumento);
        bool EhStatusDoTipoPagamento(StatusDeBoletoEnum statusEnum);
        Dictionary<string, object> ObterCamposParaObservacaoNoDiario(DocumentoDoSap documentoSap, RetornoCobranca retornoCobranca, BoletoDeCobranca boletoDeCobranca);
    }
}
