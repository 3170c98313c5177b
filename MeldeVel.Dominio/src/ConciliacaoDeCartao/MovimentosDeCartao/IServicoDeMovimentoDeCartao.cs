/*
 * Declares the card-movement service. Movements can be read through filter objects, a
 * FiltroMovimentoDeCartao or a list of ids. For sales and for payments, the service pairs steps: a
 * Valida method takes a list of movements and returns a list, and a Processar method acts on a
 * list and can report progress through a string callback. The service also undoes reconciliations,
 * generates and cancels receivables and accounting entries, updates credit dates, values and
 * notes, and builds reports. ChamadoPeloServico is settable state on the service instance, and the
 * enum at the end names the process that a filter can target.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using MeldeVel.Dominio.ConciliacaoDeCartao.ComprovantesDeCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.Enums;
using MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao.Filtro;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.MovimentosDeCartao
{
    public interface IServicoDeMovimentoDeCartao
    {
        bool ChamadoPeloServico { get; set; }

        /// <summary>
        /// Because the parameter uses params, callers can pass filters inline or as an array; a
        /// call with no filters gets an empty array, not null.
        /// </summary>
        List<MovimentoDeCartao> ObterPor(params IFiltraMovimentoDeCartao[] filtros);

        List<MovimentoDeCartao> ObterPor(FiltroMovimentoDeCartao filtro);

        List<MovimentoDeCartao> ObterPor(List<int> movimentoIds);

        /// <summary>
        /// filialFiltro defaults to 0 when it is left out. The other automatic Valida methods take
        /// the same optional branch parameter.
        /// </summary>
        List<MovimentoDeCartao> ValidaConciliacaoAutomaticaDeVenda(List<MovimentoDeCartao> movimentos, int filialFiltro = 0);

        /// <summary>
        /// progresso defaults to null, so a caller with no progress display can leave it out.
        /// </summary>
        void ProcessarConciliacaoDeVenda(List<MovimentoDeCartao> movimentos, Action<string> progresso = null);

        void ProcessarConciliacaoDeVendaManual(MovimentoDeCartao movimento, ComprovanteDeCartaoSap comprovantesDeCartao);

        void DesfazerConciliacaoDeVenda(List<MovimentoDeCartao> movimentos);

        List<MovimentoDeCartao> ValidaMovimentoComDepositoAgrupado(List<MovimentoDeCartao> movimentos);

        List<MovimentoDeCartao> ValidaMovimentoComLancamentoContabilAgrupado(List<MovimentoDeCartao> movimentos);

        /// <summary>
        /// novaTransacao defaults to true and movimentoComErro defaults to null, so the shortest
        /// call passes only the movements.
        /// </summary>
        void ProcessarConciliacaoDePagamento(List<MovimentoDeCartao> movimentos, bool novaTransacao = true, Action<string> progresso = null, List<MovimentoDeCartao> movimentoComErro = null);

        List<MovimentoDeCartao> ValidaConciliacaoAutomaticaDePagamento(List<MovimentoDeCartao> movimentos, int filialFiltro = 0);

        void PreencherDivergenciasDosConciliados(List<MovimentoDeCartao> movimentos);

        void ProcessarConciliacaoDePagamentoManual(List<MovimentoDeCartao> movimentos, ComprovanteDeCartaoSap comprovanteDeCartao, Action<string> progresso = null);

        void GerarLcmOuConciliacaoDeMovimentoCancelamento(List<MovimentoDeCartao> movimentos, ComprovanteDeCartaoSap comprovanteDeCartao, TipoDeConciliacaoManualEnum tipoDeConciliacaoManualEnum, Action<string> progresso = null);

        void DesfazerConciliacaoDePagamento(List<MovimentoDeCartao> movimentos);

        List<MovimentoDeCartao> ValidaGeracaoAutomaticaContasReceberDeVenda(List<MovimentoDeCartao> movimentos, int filialFiltro = 0);

        List<MovimentoDeCartao> ValidaGeracaoAutomaticaContasReceberDePagamento(List<MovimentoDeCartao> movimentos, int filialFiltro = 0);

        void ProcessarGeracaoDeContasReceberDeVenda(List<MovimentoDeCartao> movimentos, Action<string> progresso = null);

        void ProcessarGeracaoDeContasReceberDePagamento(List<MovimentoDeCartao> movimentos, Action<string> progresso = null);

        List<MovimentoDeCartao> ValidaGeracaoAutomaticaLancamentoContabilDePagamento(List<MovimentoDeCartao> movimentos, int filialFiltro = 0);

        void ProcessarGeracaoDeLancamentoContabilDePagamento(List<MovimentoDeCartao> movimentos, Action<string> progresso = null);

        List<MovimentoDeCartao> ValidaCancelamentoAutomaticaLancamentoContabilDePagamento(List<MovimentoDeCartao> movimentos);

        /// <summary>
        /// The progress callback is required here, as it is on the two RelatorioAnaliseDeVenda
        /// methods below; the other Processar methods default it to null.
        /// </summary>
        void ProcessarCancelamentoDeLancamentoContabilDeMovimentoDeCartao(List<MovimentoDeCartao> movimentos, Action<string> atualizarProgresso);

        void AtualizacaoDaDataDeCreditoDosMovimentos(List<MovimentoDeCartao> movimentos, DateTime dataDeCredito);

        List<RelatorioAnaliseDeVenda> ObterRelatorioAnaliseDeVenda(FiltroMovimentoDeCartao filtro);

        /// <summary>
        /// Works on RelatorioAnaliseDeVenda rows, such as those ObterRelatorioAnaliseDeVenda
        /// returns, rather than on movements.
        /// </summary>
        void ProcessarGeracaoDeLancamentoContabilDeTaxaAdministracaoDeVenda(List<RelatorioAnaliseDeVenda> relatoriosAnaliseVenda, Action<string> progresso);

        void ProcessarCancelamentoDeLancamentoContabilDeTaxaAdministracaoDeVenda(List<RelatorioAnaliseDeVenda> relatoriosAnaliseVenda, Action<string> progresso);

        void AtuazarValoresDosMovimentos(List<MovimentoDeCartao> movimentos);

        void AtuazarObservacaoDosMovimentos(List<MovimentoDeCartao> movimentos, string observacao);

        List<AnaliseComissaoTarifa> ObterAnaliseComissaoTarifa(FiltroMovimentoDeCartao filtro);

        List<MovimentoDeCartao> ObterMovimentoParaConciliacaoAutomatica(FiltroMovimentoDeCartao filtro);

        void AtualizarMovimentoProcessadoPeloServico(List<MovimentoDeCartao> movimentosDeCartao);
    }

    /// <summary>
    /// Both values carry a Description attribute with display text. NaoInformado is 0, so a
    /// default-initialized value of this enum reads as not informed.
    /// </summary>
    public enum ProcessoConciliacaoServicoEnum
    {
        [Description("Não informado")]
        NaoInformado = 0,

        [Description("Serviço Conciliação Automática")]
        ServicoConciliacaoAutomatica = 1
    }
}
