using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.ConciliacaoDeCartao.ConsolidadorCartao;
using MeldeVel.Dominio.ConciliacaoDeCartao.ContratoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.ImportacaoMovimentoCartao
{
    /// <summary>
    /// Builds one web service origin per active card contract whose consolidator is not read from
    /// files and whose web service layout (the contract's WsCodigoDoLayout for its operator) does
    /// the kind of reconciliation asked for. The key is "consolidator code-contract code", so the
    /// import can pick a consolidator's origins by the part before the dash. Each origin asks for
    /// yesterday; callers change the period when they need another.
    /// </summary>
    public class FabricaDeOrigemDeImportacaoDeCartao : IFabricaDeOrigemDeImportacaoDeCartao
    {
        private readonly ITodosConsolidadorDeCartao _todosConsolidadorDeCartao;
        private readonly ITodosOsContratosDeCartaoDeCredito _todosOsContratosDeCartaoDeCredito;
        private readonly IServicoDeLayoutDeConciliacaoDeCartao _servicoDeLayoutDeConciliacaoDeCartao;

        public FabricaDeOrigemDeImportacaoDeCartao(
            ITodosConsolidadorDeCartao todosConsolidadorDeCartao,
            ITodosOsContratosDeCartaoDeCredito todosOsContratosDeCartaoDeCredito,
            IServicoDeLayoutDeConciliacaoDeCartao servicoDeLayoutDeConciliacaoDeCartao)
        {
            _todosConsolidadorDeCartao = todosConsolidadorDeCartao;
            _todosOsContratosDeCartaoDeCredito = todosOsContratosDeCartaoDeCredito;
            _servicoDeLayoutDeConciliacaoDeCartao = servicoDeLayoutDeConciliacaoDeCartao;
        }

        public Dictionary<string, OrigemDeImportacaoDeCartao> OrigensDeImportacaoDeCartao { get; } =
            new Dictionary<string, OrigemDeImportacaoDeCartao>();

        /// <summary>
        /// Rebuilds the list from scratch. Nenhuma takes every web service layout; a layout doing
        /// sales and payments (VendaEPagamento) serves both Venda and Pagamento.
        /// </summary>
        public void MontaLista(TipoDeConciliacao tipoDeConciliacao)
        {
            OrigensDeImportacaoDeCartao.Clear();

            var ontem = DateTime.Today.AddDays(-1).Date;

            foreach (var consolidador in _todosConsolidadorDeCartao.ObterTodos() ?? new List<ConsolidadorDeCartao>())
            {
                if (consolidador.TipoDeComunicacaoEnum == TipoDeComunicacaoGenerico.ArquivoTexto) continue;

                var contratos = _todosOsContratosDeCartaoDeCredito.ObterPorConsoliador(consolidador.Codigo)
                                ?? new List<ContratoDeCartaoDeCredito>();

                foreach (var contrato in contratos.Where(c => c.StatusEnum == StatusDoContratoEnum.Ativo
                                                              && !string.IsNullOrWhiteSpace(c.WsCodigoDoLayout)))
                {
                    var layout = _servicoDeLayoutDeConciliacaoDeCartao.ObterLayoutPorOperadoraECodigo(contrato.OperadoraCodigo, contrato.WsCodigoDoLayout);
                    if (layout == null || !AtendeAoTipo(layout.TipoDeConciliacao, tipoDeConciliacao)) continue;

                    var chave = $"{consolidador.Codigo}-{contrato.Codigo}";
                    OrigensDeImportacaoDeCartao[chave] = new OrigemDeImportacaoDeCartao
                    {
                        Descricao = $"{consolidador.Nome} - {contrato.NumeroDoContrato} - {contrato.Descricao}",
                        LayoutDeConciliacao = layout,
                        TipoDeComunicacao = layout.TipoDeComunicacao,
                        ContratoAdquirente = contrato.NumeroDoContrato,
                        AdquirenteId = contrato.OperadoraCodigo,
                        CodigoLoja = contrato.CodigoLoja,
                        WsUrl = contrato.WsUrl,
                        WsChaveDeAutorizacao = contrato.WsChaveDeAutorizacao,
                        WsUsuario = contrato.WsUsuario,
                        WsSenha = contrato.WsSenha,
                        WsChaveAutorizacaoRawData = contrato.WsChaveAutorizacaoRawData,
                        WsChaveAutorizacaoEncryptedData = contrato.WsChaveAutorizacaoEncryptedData,
                        DataDeOperacaoInicial = ontem,
                        DataDeOperacaoFinal = ontem
                    };
                }
            }
        }

        private static bool AtendeAoTipo(TipoDeConciliacao tipoDoLayout, TipoDeConciliacao tipoPedido)
        {
            if (tipoPedido == TipoDeConciliacao.Nenhuma || tipoDoLayout == tipoPedido) return true;

            return tipoDoLayout == TipoDeConciliacao.VendaEPagamento
                   && (tipoPedido == TipoDeConciliacao.Venda || tipoPedido == TipoDeConciliacao.Pagamento);
        }
    }
}
