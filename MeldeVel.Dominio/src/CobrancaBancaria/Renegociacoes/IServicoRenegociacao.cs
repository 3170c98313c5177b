/*
 * Service contract for renegotiations. It loads them by code or by filter, chooses and refreshes
 * the open installments to renegotiate, and computes charges, global interest and renegotiated
 * values. It also generates the proposal, moves renegotiations through approval, refusal or
 * cancellation, and produces reports and e-mails for a list of them. Apart from ChamadoPeloServico
 * it declares no state, so the order of calls is left to the implementation.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.CobrancaBancaria.Emails;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Ocorrencias;

namespace MeldeVel.Dominio.CobrancaBancaria.Renegociacoes
{
    /// <summary>
    /// Renegotiations of a partner's open installments: reading, saving, charges and proposal.
    /// </summary>
    public interface IServicoRenegociacao
    {
        /// <summary>
        /// Settable on the instance, so once set it applies to every later call on that instance
        /// until it is changed again.
        /// </summary>
        bool ChamadoPeloServico { get; set; }
        /// <summary>
        /// preencherCombos defaults to false; pass true to have the display lookups filled as well.
        /// </summary>
        Renegociacao ObterRenegociacaoPor(int renegociacaoId, bool preencherCombos = false);
        List<Renegociacao> ObterRenegociacaoPor(FiltroRenegociacao filtroRenegociacao);
        void PreencherCombos(List<Renegociacao> renegociacoes, bool preencherCombos);
        void Salvar(Renegociacao renegociacao);
        void CalcularJurosGlobal(Renegociacao renegociacao, decimal jurosGlobal);
        void CalcularValoresEncargos(Renegociacao renegociacao);
        void CalcularValoresRenegociados(Renegociacao renegociacao);
        /// <summary>
        /// Receives the installments to add and those already present, together with the
        /// renegotiation, and returns a single list built from them.
        /// </summary>
        List<RenegociacaoParcela> ObterParcelasSemDuplicar(List<RenegociacaoParcela> parcelasAdicionar, List<RenegociacaoParcela> antigasParcelas, Renegociacao renegociacao);
        void CalcularValoresEncargosParcela(RenegociacaoParcela parcela, bool validaParcelaVencida = true);
        void CalcularPercentuaisEncargosParcela(RenegociacaoParcela parcela);
        List<KeyValuePair<int, string>> ObterTiposDocumento();
        void GerarPropostar(Renegociacao renegociacao);
        /// <summary>
        /// Takes the updated installments and the original ones side by side.
        /// </summary>
        void RecalcularValoresParcelas(List<RenegociacaoParcela> parcelasAtualizadas, List<RenegociacaoParcela> parcelasOriginais);
        List<RenegociacaoParcela> ObterParcelaParaRenegociarPor(EmpresaLocal empresaLocal, FiltroRenegociacaoParcela filtro);
        List<RenegociacaoParcela> AtualizarDadosParcelas(List<RenegociacaoParcela> parcelas, List<RenegociacaoParcela> parcelasEmAberto);
        void AtualizarDadosPropostaCasoNecessario(List<RenegociacaoProposta> propostasEnviadas, Renegociacao renegociacao);
        /// <summary>
        /// Approval and refusal need the local company; cancellation takes only the list and a
        /// reason.
        /// </summary>
        void AprovarRenegociacao(EmpresaLocal empresaLocal, List<Renegociacao> renegociacoes, string motivo);
        void ReprovarRenegociacao(EmpresaLocal empresaLocal, List<Renegociacao> renegociacoes, string motivo);
        void CancelarRenegociacao(List<Renegociacao> renegociacoes, string motivo);
        void RemoverPor(Renegociacao renegociacao);
        Renegociacao ObterRenegociacaoParaTeste(EmpresaLocal empresaLocal);
        /// <summary>
        /// somenteRenegociacao defaults to false, as in the repository method of the same name.
        /// </summary>
        Dictionary<string, object> ObterCamposDaRenegociacaoEValor(Renegociacao renegociacao, EmpresaLocal empresaLocal, bool somenteRenegociacao = false);
        string ObterAssunto(EmpresaLocal empresaLocal, Renegociacao renegociacao, string assuntoCustomizado, bool apenasMostrarNaTela = false);
        List<RenegociacaoProposta> ObterPropostasPor(int renegociacaoId, bool preencherCombos);
        List<RenegociacaoParcela> ObterParcelaRenegociadaPor(int renegociacaoId, bool preencherCombos);
        List<RenegociacaoHistorico> ObterRenegociacaoHistoricos(int renegociacaoId, bool preencherCombos);
        void RemoverParcelasPor(List<RenegociacaoParcela> parcelas);
        List<RenegociacaoRelatorio> GerarESalvaRelatorio(List<Renegociacao> renegociacoes);
        List<IParceiroEmail> EnviarEmailRelatorio(List<Renegociacao> renegociacoes);
    }
}
