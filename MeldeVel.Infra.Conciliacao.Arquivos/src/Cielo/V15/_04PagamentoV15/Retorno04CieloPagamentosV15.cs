/*
 * Parses a Cielo V15 payment return file (layout "04") with a FileHelpers MultiRecordEngine and
 * turns its records into card transactions on the shared ConciliacaoDeCartao object. A selector
 * assigns each line a record type by its leading character, with extra layout and version checks
 * for the header, and rejects any other line with an exception. Conversion clears the transaction
 * list, copies header data, and then adds transactions in a fixed order. Type-1 schedule records
 * with entry type "04" come first, followed by type-2 analytic details. The details are emitted
 * one per record, or grouped by merchant and NSU when AgruparParcelaLiquidada is set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Tipos.Extensoes;
using Enums = MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Cielo.V15._04PagamentoV15
{
    public class Retorno04CieloPagamentosV15 : BaseLeitorDeArquivosConciliacaoDeCartao
    {
        /// <summary>
        /// The header must carry this version at offsets 70 to 72, so files from another layout
        /// version fail at their first line.
        /// </summary>
        private const string Versao015 = "015";

        /// <summary>
        /// The layout supplies the code and description used in the incompatibility message and the
        /// header fields copied into the result.
        /// </summary>
        public Retorno04CieloPagamentosV15()
        {
            LayoutDeConciliacaoDeCartao = new LayoutCielo04PagamentoV15();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // The engine can build only these four record types, so the selector below must return
            // one of them or throw.
            return new MultiRecordEngine(CustomRecordSelector,
                typeof(Registro0HeaderDoArquivoV15),
                typeof(Registro1DetalheUrAgendaV15),
                typeof(Registro2DetalheUrAnaliticaV15),
                typeof(Registro9TrailerDoArquivoV15));
        }

        /// <summary>
        /// The checks run as header, then details, then trailer, and the first match wins. A line
        /// that matches none throws with the layout code and description, which stops reading the
        /// whole file.
        /// </summary>
        private Type CustomRecordSelector(MultiRecordEngine engine, string recordString)
        {
            if (ValidaHeaders(recordString, out var headerReturn))
                return headerReturn;

            if (ValidaDetalhes(recordString, out var detalheReturn))
                return detalheReturn;

            if (ValidaTrailer(recordString, out var trailerReturn))
                return trailerReturn;

            throw new Exception($"Arquivo incompatível com o Layout [{LayoutDeConciliacaoDeCartao.CodigoDoLayout} - {LayoutDeConciliacaoDeCartao.DescricaoDoLayout}]!");
        }

        private bool ValidaHeaders(string recordString, out Type type)
        {
            if (SeFor0HeaderDoArquivo(recordString))
            {
                type = typeof (Registro0HeaderDoArquivoV15);
                return true;
            }

            type = null;
            return false;
        }

        private static bool ValidaDetalhes(string recordString, out Type type1)
        {
            if (SeFor1DetalheResumoDeVenda(recordString))
            {
                type1 = typeof(Registro1DetalheUrAgendaV15);
                return true;
            }

            if (SeFor2DetalheComprovanteDeVenda(recordString))
            {
                type1 = typeof(Registro2DetalheUrAnaliticaV15);
                return true;
            }

            type1 = null;
            return false;
        }

        private bool ValidaTrailer(string recordString, out Type typef)
        {
            if (SeFor9TrailerDoArquivo(recordString))
            {
                typef = typeof(Registro9TrailerDoArquivoV15);
                return true;
            }

            typef = null;

            return false;
        }

        /// <summary>
        /// The header needs "0" first, "04" at offsets 47 and 48, and "015" at 70 to 72. A header
        /// from another layout or version matches nothing else, so it ends in the exception.
        /// Substring also throws if a line starting with "0" is shorter than 73 characters.
        /// </summary>
        private static bool SeFor0HeaderDoArquivo(string recordString) => recordString.StartsWith("0") && recordString.Substring(47, 2).Equals("04") && recordString.Substring(70, 3).Equals(Versao015);

        /// <summary>
        /// Detail records are told apart only by their first character: "D" is the schedule record
        /// and "E" is the analytic detail.
        /// </summary>
        private static bool SeFor1DetalheResumoDeVenda(string recordString) => recordString.StartsWith("D");

        private static bool SeFor2DetalheComprovanteDeVenda(string recordString) => recordString.StartsWith("E");

        private static bool SeFor8RegistroPix(string recordString) => recordString.StartsWith("8");

        private static bool SeFor9TrailerDoArquivo(string recordString) => recordString.StartsWith("9");

        /// <summary>
        /// The list is cleared first so transactions from an earlier read on the same object are
        /// not kept. The header step must run before the transactions because every transaction
        /// copies ConciliacaoDeCartao.Operadora, which that step sets.
        /// </summary>
        protected override IConciliacaoCartao ConvertaListaDeRegistrosEmTransacaoCartao(
            object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            ConciliacaoDeCartao.TransacaoDeCartao.Clear();

            ObtemHeaderDaConciliacao(listaDeRegistrosDoArquivoDeRetorno);

            ObtemTransacoesDaConciliacao(listaDeRegistrosDoArquivoDeRetorno);

            return ConciliacaoDeCartao;
        }

        private void ObtemTransacoesDaConciliacao(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            // Adjustment transactions are added before sale details, and the result list keeps
            // that order.
            ObterTransacao1AjusteADebitoAluguelEquipamento(listaDeRegistrosDoArquivoDeRetorno);

            ObterTransacao2DetalheDaVenda(listaDeRegistrosDoArquivoDeRetorno);
        }

        private void ObterTransacao1AjusteADebitoAluguelEquipamento(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            // GetType() equality matches only the exact record type, not derived types.
            var listaDeRegistrosDoTipo1 = listaDeRegistrosDoArquivoDeRetorno
                .Where(x => x.GetType() == typeof(Registro1DetalheUrAgendaV15))
                .Cast<Registro1DetalheUrAgendaV15>()
                .ToList();

            // Only schedule entries of type "04" become adjustment transactions here. Other
            // schedule records are used only as the source of bank and status data for the
            // details.
            var listaDeRegistrosDoTipo1SoDeAluguelEquipamento = listaDeRegistrosDoTipo1
                .Where(x => x.TipoLancamento == "04")
                .ToList();

            foreach (var registroResumoDeVenda in listaDeRegistrosDoTipo1SoDeAluguelEquipamento)
            {
                // The rate is fee divided by gross times 100; for example, fee 5 on gross 200
                // gives 2.5. A zero or negative fee gives 0.
                var percentualTaxaDesconto = registroResumoDeVenda.ValorDaTaxaAdministrativa > 0 ? (registroResumoDeVenda.ValorDaTaxaAdministrativa / registroResumoDeVenda.ValorBruto) * 100 : 0;

                var transacaoDeCartao = new TransacaoDeCartao
                {
                    TipoDeConciliacao = Enums.TipoDeConciliacao.Pagamento,
                    TipoDeOperacao = ObterTipoDeLancamento(new Registro2DetalheUrAnaliticaV15() { PlanoVenda = "00" }),
                    Operadora = ConciliacaoDeCartao.Operadora,
                    Bandeira = registroResumoDeVenda.Bandeira,
                    Produto = registroResumoDeVenda.Bandeira,
                    AgenciaCredito = registroResumoDeVenda.Agencia,
                    BancoCredito = registroResumoDeVenda.Banco,
                    ContaCredito = registroResumoDeVenda.Conta.TrimStart('0'),
                    DataRvRo = registroResumoDeVenda.DataPagamento.ConverteStringParaData("ddMMyyyy"),
                    DataTransacaoCv = registroResumoDeVenda.DataPagamento.ConverteStringParaData("ddMMyyyy"),
                    DataDebitoCredito = registroResumoDeVenda.DataPagamento.ConverteStringParaData("ddMMyyyy"),
                    DataProcessamento = registroResumoDeVenda.DataPagamento.ConverteStringParaData("ddMMyyyy"),
                    DataVencimento = registroResumoDeVenda.DataVencimentoOriginal.ConverteStringParaData("ddMMyyyy"),
                    StatusTransacao = registroResumoDeVenda.StatusDePagamento,
                    NumeroFilial = registroResumoDeVenda.NumeroEstabelecimentoPagamento,
                    TipoDeTransacao = registroResumoDeVenda.TipoLancamento,
                    IdentificadoNaBaixaPor = Enums.TipoAgrupadorNaBaixaEnum.RV,

                    ValorVenda = registroResumoDeVenda.ValorBruto,
                    ValorLiquido = registroResumoDeVenda.ValorLiquido,
                    ValorTaxaDeDesconto = registroResumoDeVenda.ValorDaTaxaAdministrativa,
                    PercentualTaxaDeDesconto = percentualTaxaDesconto,
                };

                ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoDeCartao);
            }
        }

        /// <summary>
        /// Builds one transaction per analytic detail, linked to a schedule record for bank
        /// account, payment date and status. When AgruparParcelaLiquidada is set, the grouped path
        /// replaces this loop entirely.
        /// </summary>
        private void ObterTransacao2DetalheDaVenda(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            Registro1DetalheUrAgendaV15 registroResumoDeVenda = null;

            var listaDeRegistrosTipo1 = listaDeRegistrosDoArquivoDeRetorno
                .Where(x => x.GetType() == typeof(Registro1DetalheUrAgendaV15))
                .Cast<Registro1DetalheUrAgendaV15>()
                .ToList();

            var listaDeRegistrosDoTipo2 = listaDeRegistrosDoArquivoDeRetorno
                .Where(x => x.GetType() == typeof(Registro2DetalheUrAnaliticaV15))
                .Cast<Registro2DetalheUrAnaliticaV15>()
                .ToList();

            if (ConciliacaoDeCartao.AgruparParcelaLiquidada)
            {
                PreencherTransacoesLiquidacaoAgrupadas(listaDeRegistrosDoTipo2, listaDeRegistrosDoArquivoDeRetorno);

                return;
            }

            foreach (var transacao in listaDeRegistrosDoTipo2)
            {
                // Each detail is matched to a schedule record on unit key, entry type and
                // submitting merchant. If no match is found, it reuses the last record that did
                // match. If no detail has matched yet, the detail is skipped.
                var rvNormal = listaDeRegistrosTipo1.FirstOrDefault(x =>
                    x.ChaveUR == transacao.ChaveUR &&
                    x.TipoLancamento == transacao.TipoLancamento &&
                    x.EstabelecimentoSubmissor == transacao.EstabelecimentoSubmissor);

                if (rvNormal != null)
                    registroResumoDeVenda = rvNormal;
                
                else
                    rvNormal = registroResumoDeVenda;

                if (rvNormal == null)
                    continue;

                var transacaoDeCartao = ObterDetalheDaVendaDaTransacaoDeVenda(transacao, rvNormal);

                ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoDeCartao);
            }
        }

        /// <summary>
        /// Emits one transaction per group of details sharing merchant and NSU, summing their
        /// amounts. The schedule record is looked up by merchant alone, taking the first in the
        /// file, so UR key and entry type play no part here. A group whose merchant has no schedule
        /// record is dropped.
        /// </summary>
        private void PreencherTransacoesLiquidacaoAgrupadas(List<Registro2DetalheUrAnaliticaV15> listaDetalheLancamento, object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            var resultado = listaDetalheLancamento.GroupBy(x => new { x.EstabelecimentoSubmissor, x.NsuDoc});

            var listaDeRegistrosTipo1 = listaDeRegistrosDoArquivoDeRetorno
                .Where(x => x.GetType() == typeof(Registro1DetalheUrAgendaV15))
                .Cast<Registro1DetalheUrAgendaV15>()
                .ToList();

            var listaResultado = resultado.ToList();
            foreach (var item in listaResultado)
            {
                var primerioDetalhe = item.FirstOrDefault() ?? new Registro2DetalheUrAnaliticaV15();

                var resumoRvRo = listaDeRegistrosTipo1.FirstOrDefault(x =>
                    x.EstabelecimentoSubmissor == primerioDetalhe.EstabelecimentoSubmissor);

                if (resumoRvRo == null)
                    continue;

                // The installment count comes from the first detail's PlanoVenda, and zero becomes
                // 1; for example, "00" gives 1 and "03" gives 3.
                var parcela = Convert.ToInt32(primerioDetalhe.PlanoVenda) == 0 ? decimal.One.To<int>() : Convert.ToInt32(primerioDetalhe.PlanoVenda);
                // Gross, net and commission are summed over the group, while the rate is the first
                // positive TaxaVenda, or 0. For example, details with gross 100 and 50 give
                // ValorVenda 150.
                var valorBrutoVendaOuParcela = item.Sum(x => x.ValorBrutoVendaOuParcela);
                var valorLiquidoVendaOuParcela = item.Sum(x => x.ValorLiquidoVendaOuParcela);
                var taxaVenda = item.FirstOrDefault(x => x.TaxaVenda > decimal.Zero)?.TaxaVenda ?? decimal.Zero;
                var comissao = item.Sum(x => x.ValorComissao);

                var transacaoDeCartao = new TransacaoDeCartao
                {
                    TipoDeConciliacao = Enums.TipoDeConciliacao.Pagamento,
                    TipoDeOperacao = ObterTipoDeLancamento(primerioDetalhe),
                    Operadora = ConciliacaoDeCartao.Operadora,
                    Bandeira = resumoRvRo.Bandeira,
                    Produto = primerioDetalhe.FormaPagamento,
                    NumeroRvRo = primerioDetalhe.NumeroLote.ToString(),
                    AgenciaCredito = resumoRvRo.Agencia,
                    BancoCredito = resumoRvRo.Banco,
                    ContaCredito = resumoRvRo.Conta.TrimStart('0'),
                    DataRvRo = primerioDetalhe.DataMovimentoOriginalVenda.ConverteStringParaData("ddMMyyyy"),
                    DataDebitoCredito = resumoRvRo.DataPagamento.ConverteStringParaData("ddMMyyyy"),
                    DataVencimento = resumoRvRo.DataVencimentoOriginal.ConverteStringParaData("ddMMyyyy"),
                    DataTransacaoCv = primerioDetalhe.DataMovimentoOriginalVenda.ConverteStringParaData("ddMMyyyy"),
                    DataProcessamento = primerioDetalhe.DataMovimentoOriginalVenda.ConverteStringParaData("ddMMyyyy"),
                    NumeroCv = primerioDetalhe.NsuDoc,
                    NumeroDocNsu = primerioDetalhe.NsuDoc,
                    StatusTransacao = resumoRvRo.StatusDePagamento,
                    MotivoRejeicao = primerioDetalhe.MotivoRejeicao,
                    NumeroAutorizacao = primerioDetalhe.CodigoAutorizacao,
                    NumeroDoCartao = primerioDetalhe.CartaoBin + "*********" + primerioDetalhe.NumeroDoCartao,
                    NumeroFilial = primerioDetalhe.EstabelecimentoSubmissor,
                    TipoDeCaptura = primerioDetalhe.MeioCaptura,
                    TipoDeTransacao = resumoRvRo.TipoLancamento,
                    HoraDaTransacaoCv = primerioDetalhe.HoraTransacao,
                    NumeroDoTerminalCv = primerioDetalhe.NumeroTerminal,
                    ResumoId = primerioDetalhe.NumeroTransacao?.Substring(0, 15),
                    TransacaoId = primerioDetalhe.NumeroTransacao,
                    NumeroPedido = primerioDetalhe.CodigoPedidoReferencia,
                    Tid = primerioDetalhe.Tid,
                    NumeroRvAjustado = resumoRvRo.NumeroAntecipacao,
                    PercentualTaxaDeDesconto = taxaVenda,

                    ValorVenda = valorBrutoVendaOuParcela,
                    ValorLiquido = valorLiquidoVendaOuParcela,
                    ValorTaxaDeDesconto = comissao,

                    NumeroDaParacelaRv = "1",
                    NumeroDeParcelas = parcela,
                    ValorLiquidoParcela1 = valorLiquidoVendaOuParcela,

                    IdentificadoNaBaixaPor = Enums.TipoAgrupadorNaBaixaEnum.Parcela,
                };

                ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoDeCartao);
            }
        }

        /// <summary>
        /// Maps one detail and its schedule record to a transaction. Detail fields supply sale
        /// data, and schedule fields supply bank, payment date, due date, status and advance
        /// number.
        /// </summary>
        private TransacaoDeCartao ObterDetalheDaVendaDaTransacaoDeVenda(
            Registro2DetalheUrAnaliticaV15 transacao, Registro1DetalheUrAgendaV15 registroResumoDeVenda)
        {
            // Installment number and plan size both turn zero into 1. For example, Parcela 2 of
            // plan "03" gives NumeroDaParacelaRv "02" and NumeroDeParcelas 3.
            var parcela = transacao.Parcela.To<int>() == 0 ? decimal.One.To<int>() : transacao.Parcela.To<int>();
            var planosVendas = Convert.ToInt32(transacao.PlanoVenda) == 0 ? decimal.One.To<int>() : Convert.ToInt32(transacao.PlanoVenda);

            var transacaoDeCartao = new TransacaoDeCartao
            {
                TipoDeConciliacao = Enums.TipoDeConciliacao.Pagamento,
                TipoDeOperacao = ObterTipoDeLancamento(transacao),
                Operadora = ConciliacaoDeCartao.Operadora,
                Bandeira = registroResumoDeVenda.Bandeira,
                Produto = transacao.FormaPagamento,
                NumeroRvRo = transacao.NumeroLote.ToString(),
                AgenciaCredito = registroResumoDeVenda.Agencia,
                BancoCredito = registroResumoDeVenda.Banco,
                ContaCredito = registroResumoDeVenda.Conta.TrimStart('0'),
                DataRvRo = transacao.DataMovimentoOriginalVenda.ConverteStringParaData("ddMMyyyy"),
                DataDebitoCredito = registroResumoDeVenda.DataPagamento.ConverteStringParaData("ddMMyyyy"),
                DataVencimento = registroResumoDeVenda.DataVencimentoOriginal.ConverteStringParaData("ddMMyyyy"),
                DataTransacaoCv = transacao.DataMovimentoOriginalVenda.ConverteStringParaData("ddMMyyyy"),
                DataProcessamento = transacao.DataMovimentoOriginalVenda.ConverteStringParaData("ddMMyyyy"),
                NumeroCv = transacao.NsuDoc,
                NumeroDocNsu = transacao.NsuDoc,
                StatusTransacao = registroResumoDeVenda.StatusDePagamento,
                MotivoRejeicao = transacao.MotivoRejeicao,
                NumeroAutorizacao = transacao.CodigoAutorizacao,
                NumeroFilial = transacao.EstabelecimentoSubmissor,
                TipoDeCaptura = transacao.MeioCaptura,
                TipoDeTransacao = transacao.TipoTransacao,
                HoraDaTransacaoCv = transacao.HoraTransacao,
                NumeroDoTerminalCv = transacao.NumeroTerminal,
                ResumoId = transacao.CodigoUnicoVenda,
                TransacaoId = transacao.NumeroTransacao,
                NumeroPedido = transacao.CodigoPedidoReferencia,
                Tid = transacao.Tid,
                NumeroRvAjustado = registroResumoDeVenda.NumeroAntecipacao,
                NumeroDaParacelaRv = parcela.ToString("00"),
                NumeroDeParcelas = planosVendas,
                NumeroDoCartao = transacao.CartaoBin + "*********" + transacao.NumeroDoCartao,
                ValorLiquidoParcela1 = (parcela <= 1) ? transacao.ValorLiquidoVendaOuParcela : decimal.Zero,

                ValorVenda = transacao.ValorBrutoVendaOuParcela,
                ValorLiquido = transacao.ValorLiquidoVendaOuParcela,
                PercentualTaxaDeDesconto = ObterPercentualTaxaDeDesconto(transacao),
                ValorTaxaDeDesconto = transacao.ValorComissao,
                IdentificadoNaBaixaPor = Enums.TipoAgrupadorNaBaixaEnum.Parcela,
            };

            return transacaoDeCartao;
        }

        /// <summary>
        /// Commission divided by gross times 100; for example, commission 3 on gross 150 gives 2. A
        /// zero or negative commission gives 0.
        /// </summary>
        private decimal ObterPercentualTaxaDeDesconto(Registro2DetalheUrAnaliticaV15 registroResumoDeVenda)
        {
            var percentualTaxaDesconto = registroResumoDeVenda.ValorComissao > 0 ? (registroResumoDeVenda.ValorComissao / registroResumoDeVenda.ValorBrutoVendaOuParcela) * 100 : 0;
            
            return percentualTaxaDesconto;
        }

        /// <summary>
        /// Entry type codes take precedence: "06", "08", "04", "05"/"11" and "10" decide the
        /// operation regardless of plan. For any other code, plan 0 means Debito and every other
        /// plan value means Credito; for example, "01" with plan "03" gives Credito.
        /// </summary>
        private Enums.TipoDeOperacao ObterTipoDeLancamento(Registro2DetalheUrAnaliticaV15 transacao)
        {
            switch (transacao.TipoLancamento)
            {
                case "06":
                    return Enums.TipoDeOperacao.Cancelamento;
                case "08":
                    return Enums.TipoDeOperacao.ParcelaCancelada;
                case "04":
                    return Enums.TipoDeOperacao.Ajuste;
                case "05":
                case "11":
                    return Enums.TipoDeOperacao.CurtoPrazo;
                case "10":
                    return Enums.TipoDeOperacao.TEB;
            }

            switch (transacao.PlanoVenda.To<int>())
            {
                case 00:
                    return Enums.TipoDeOperacao.Debito;
                case 01:
                default:
                    return Enums.TipoDeOperacao.Credito;
            }
        }

        /// <summary>
        /// Fills result-level fields from the layout and the base reader's file name. The file date
        /// is set only when a header record exists; otherwise DataEHoraDoArquivo is left unchanged.
        /// </summary>
        private void ObtemHeaderDaConciliacao(IEnumerable<object> listaDeRegistrosDoArquivoDeRetorno)
        {
            ConciliacaoDeCartao.LayoutDeConciliacaoDeCartao = LayoutDeConciliacaoDeCartao.CodigoDoLayout;
            ConciliacaoDeCartao.Operadora = LayoutDeConciliacaoDeCartao.OperadoraCodigo;
            ConciliacaoDeCartao.NomeDoArquivo = NomeDoArquivo;
            ConciliacaoDeCartao.TipoDeConciliacao = LayoutDeConciliacaoDeCartao.TipoDeConciliacao;

            // When no header record exists, FirstOrDefault returns null and the cast keeps it
            // null, which the following check handles.
            var headerDoRetorno = (Registro0HeaderDoArquivoV15)listaDeRegistrosDoArquivoDeRetorno
                .FirstOrDefault(x => x.GetType() == typeof(Registro0HeaderDoArquivoV15));

            if (headerDoRetorno != null)
                ConciliacaoDeCartao.DataEHoraDoArquivo = headerDoRetorno.DataDoProcessamento;

            ConciliacaoDeCartao.TipoDeProcessamentoEnum = Enums.TipoDeProcessamentoEnum.Retorno;
        }
    }
}
