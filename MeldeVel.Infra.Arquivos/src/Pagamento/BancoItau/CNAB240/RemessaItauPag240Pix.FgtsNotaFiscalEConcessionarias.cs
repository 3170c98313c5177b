/*
 * Builds the CNAB240 batches for FGTS, nota fiscal and concessionária payments and appends them to
 * a shared list of records, in order: batch header, one detail segment per transaction, an
 * optional segment F after it, then the batch trailer. Each builder filters the pending
 * transactions by one modality, then groups them by modality, payment type and consolidated
 * payment form, and each group becomes its own batch. Two static helpers build segment N trailers
 * by scanning that list for GPS or GARE ICMS records of a given batch and summing their values.
 * Records are only ever appended to the list, so the order of calls sets the order of batches in
 * the file.
 */
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros.Lote2;
using MeldeVel.Infra.Arquivos.Manipuladores;
using MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros;
using MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros.Lote1;
using MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros.Lote4;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240
{
    public partial class RemessaItauPag240Pix : BaseGeradorDeArquivoDeRemessa
    {
        /// <summary>
        /// Builds the trailer of a GPS batch from the records already in the list, so it has to run
        /// after every GPS segment of that batch has been appended.
        /// </summary>
        private static ItauPag240PixTrailerDoLoteN ObterRegistroTrailerDoLoteSegmentoNGps(
            int loteDeServico,
            int quantidadeRegistrosNoLote,
            List<object> listaDeRegistros)
        {
            // Matches on the exact runtime type, so instances of subclasses of ItauPag240PixGps
            // are not picked up.
            var regContaVinculada =
                listaDeRegistros.Where(r => r.GetType() == typeof(ItauPag240PixGps)).Cast<ItauPag240PixGps>()
                    .ToList();

            // Keeps only the segments of this batch, because the shared list holds records from
            // every batch in the file.
            regContaVinculada = regContaVinculada.Where(l => l.CodigoDoLote == loteDeServico).ToList();

            var registroTrailerDoLote = new ItauPag240PixTrailerDoLoteN
            {
                CodigoDoLote = loteDeServico,
                TotalDaQuantidadeDeRegistrosDoLote = quantidadeRegistrosNoLote + 1,
                TotalValorPrincipal = regContaVinculada.Sum(l => l.ValorDoTributo),
                TotalOutrasEntidades = regContaVinculada.Sum(l => l.ValorOutraEntidade),
                TotalValorAcrescimo = regContaVinculada.Sum(l => l.ValorAtualizacaoMonetaria),
                TotalValorArrecadacao = regContaVinculada.Sum(l => l.ValorArrecadado)
            };

            return registroTrailerDoLote;
        }

        /// <summary>
        /// Builds the trailer of a GARE ICMS batch from the list in the same way as the GPS
        /// trailer, but it uses different fields and does not set TotalOutrasEntidades.
        /// </summary>
        private static ItauPag240PixTrailerDoLoteN ObterRegistroTrailerDoLoteSegmentoNGare(
            int loteDeServico,
            int quantidadeRegistrosNoLote,
            List<object> listaDeRegistros)
        {
            var regContaVinculada =
                listaDeRegistros.Where(r => r.GetType() == typeof(ItauPag240PixGareIcms)).Cast<ItauPag240PixGareIcms>()
                    .ToList();

            regContaVinculada = regContaVinculada.Where(l => l.CodigoDoLote == loteDeServico).ToList();

            var registroTrailerDoLote = new ItauPag240PixTrailerDoLoteN
            {
                CodigoDoLote = loteDeServico,
                TotalDaQuantidadeDeRegistrosDoLote = quantidadeRegistrosNoLote + 1,
                TotalValorPrincipal = regContaVinculada.Sum(l => l.ValorDaReceita),
                TotalValorAcrescimo = regContaVinculada.Sum(l => l.ValorDaMulta + l.ValorDosJuros),
                TotalValorArrecadacao = regContaVinculada.Sum(l => l.ValorDoPagamento)
            };

            return registroTrailerDoLote;
        }

        /// <summary>
        /// Emits one FGTS batch per group, each with a version 30 header and a segment N trailer
        /// that carries the computed principal.
        /// </summary>
        private void AdicioneLoteERegistrosTributosComCodigoDeBarrasFgts(List<object> listaDeRegistros)
        {
            var listaDeModalidadeFgts =
                new[] { EnumModalidadesDePagamentoGenerico.Fgts };

            var transacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(listaDeModalidadeFgts);

            // With no FGTS transactions, nothing is added, not even an empty batch.
            if (!transacoesDePagamento.Any()) return;

            // Transactions that differ in modality, type or form end up in separate batches, each
            // with its own header and lot code.
            var transacoesAgrupadas = transacoesDePagamento.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.TipoDePagamento,
                c.FormaDePagamentoBancoPadraoConsolidado
            });

            foreach (var agrupamento in transacoesAgrupadas)
            {
                // The header is appended before any detail segment, and its CodigoDoLote ties the
                // segments and the trailer to this batch.
                var registroHeaderDoLoteTributoFgts = ObterRegistroHeaderDoLoteVersao30(
                    agrupamento.Key.ModalidadeDePagamento,
                    agrupamento.Key.TipoDePagamento,
                    agrupamento.Key.FormaDePagamentoBancoPadraoConsolidado);
                listaDeRegistros.Add(registroHeaderDoLoteTributoFgts);

                // Numbers the detail segments 1, 2, 3 and so on within the batch; segment F
                // records do not advance it.
                var contadorTransacoesTributos = 1;
                // Starts at 1 so that the header is counted. For example, two transactions where
                // only the first gets a segment F move it 1 to 2 to 3 to 4, and 4 is passed to the
                // trailer.
                var contadorRegistrosNoLote = 1;
                // Sums payment values for the trailer, restarting at zero for each batch.
                var totalValorPrincipal = 0.0m;

                var listaDeTransacoesDePagamentosFgts = agrupamento.ToList();
                foreach (var transacao in listaDeTransacoesDePagamentosFgts)
                {
                    var registro = ObterComposicaoFgtsGfip(registroHeaderDoLoteTributoFgts, contadorTransacoesTributos,
                        transacao);
                    listaDeRegistros.Add(registro);

                    contadorRegistrosNoLote++;
                    contadorTransacoesTributos++;

                    // A transaction adds to the principal when its movement type is not flagged as
                    // an exclusion, and movement type 517 adds even when it is flagged.
                    if (!VerificarTipoDeMovimentoExclusao(registro.TipoDeMovimento) ||
                        registro.TipoDeMovimento == 517)
                        totalValorPrincipal += transacao.ValorDoPagamento;

                    // Segment F is written only when GerarSegmentoF is set and the first nota
                    // fiscal has a number. A null or empty NotasFiscais collapses to null through
                    // the ?. chain and skips it.
                    if (string.IsNullOrEmpty(transacao.NotasFiscais?.FirstOrDefault()?.Numero) ||
                        !transacao.GerarSegmentoF) continue;

                    // Segment F takes the sequence number of the detail record it follows, which
                    // links the two.
                    var registroDeSegmentoF = ObterRegistroDeSegmentoF(
                        registroHeaderDoLoteTributoFgts.CodigoDoLote,
                        registro.NumeroSequencialDoRegistro,
                        transacao);

                    listaDeRegistros.Add(registroDeSegmentoF);

                    contadorRegistrosNoLote++;
                }

                // Receives the counter as it stands, header and every segment F included, along
                // with the summed principal.
                var registroTrailerDoLote =
                    ObterRegistroTrailerDoLoteSegmentoN(registroHeaderDoLoteTributoFgts.CodigoDoLote,
                        contadorRegistrosNoLote,
                        totalValorPrincipal);

                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }

        /// <summary>
        /// Works the same way as the FGTS builder, but it uses a version 40 header, nota fiscal
        /// detail segments and the general trailer.
        /// </summary>
        private void AdicionaLoteERegistrosNotaFiscal(List<object> listaDeRegistros)
        {
            var listaDeModalidadeFgts =
                new[] { EnumModalidadesDePagamentoGenerico.NotaFiscal };

            var transacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(listaDeModalidadeFgts);

            if (!transacoesDePagamento.Any()) return;

            var transacoesAgrupadas = transacoesDePagamento.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.TipoDePagamento,
                c.FormaDePagamentoBancoPadraoConsolidado
            });

            foreach (var agrupamento in transacoesAgrupadas)
            {
                // Unlike the FGTS and concessionária builders, this one uses the version 40
                // header.
                var registroHeaderDoLoteNotaFiscal = ObterRegistroHeaderDoLoteVersao40(
                    agrupamento.Key.ModalidadeDePagamento,
                    agrupamento.Key.TipoDePagamento,
                    agrupamento.Key.FormaDePagamentoBancoPadraoConsolidado);
                listaDeRegistros.Add(registroHeaderDoLoteNotaFiscal);

                var contadorTransacoesNotaFiscal = 1;
                var contadorRegistrosNoLote = 1;
                var totalValorPrincipal = 0.0m;

                var listaDeTransacoesDePagamentosFgts = agrupamento.ToList();
                foreach (var transacao in listaDeTransacoesDePagamentosFgts)
                {
                    var registro = ObterRegistroDeSegmentoNotaFiscal(registroHeaderDoLoteNotaFiscal,
                        contadorTransacoesNotaFiscal,
                        transacao);

                    listaDeRegistros.Add(registro);

                    contadorRegistrosNoLote++;
                    contadorTransacoesNotaFiscal++;

                    if (!VerificarTipoDeMovimentoExclusao(registro.TipoDeMovimento) ||
                        registro.TipoDeMovimento == 517)
                        totalValorPrincipal += transacao.ValorDoPagamento;

                    if (string.IsNullOrEmpty(transacao.NotasFiscais?.FirstOrDefault()?.Numero) ||
                        !transacao.GerarSegmentoF) continue;

                    var registroDeSegmentoF = ObterRegistroDeSegmentoF(
                        registroHeaderDoLoteNotaFiscal.CodigoDoLote,
                        registro.NumeroSequencialDoRegistro,
                        transacao);

                    listaDeRegistros.Add(registroDeSegmentoF);

                    contadorRegistrosNoLote++;
                }

                // Uses the general trailer, not the segment N trailer, and passes the same counter
                // and principal.
                var registroTrailerDoLote =
                    ObterRegistroTrailerDoLote(registroHeaderDoLoteNotaFiscal.CodigoDoLote,
                        contadorRegistrosNoLote,
                        totalValorPrincipal);

                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }

        /// <summary>
        /// Builds concessionária batches with segment O details. It differs from the other builders
        /// in that it copies NossoNumero onto records that are flagged as exclusions.
        /// </summary>
        private void AdicioneLoteERegistrosPagamentoConcessionarias(
            List<object> listaDeRegistros)
        {
            var listaDeModalidadePagamentoConcessionarias =
                new[] { EnumModalidadesDePagamentoGenerico.PagamentoDeConcessionarias };

            var transacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(listaDeModalidadePagamentoConcessionarias);

            if (!transacoesDePagamento.Any()) return;

            var transacoesAgrupadas = transacoesDePagamento.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.TipoDePagamento,
                c.FormaDePagamentoBancoPadraoConsolidado
            });

            foreach (var agrupamento in transacoesAgrupadas)
            {
                var headerDoLotePagamentoConcessionaria = ObterRegistroHeaderDoLoteVersao30(
                   agrupamento.Key.ModalidadeDePagamento,
                   agrupamento.Key.TipoDePagamento,
                   agrupamento.Key.FormaDePagamentoBancoPadraoConsolidado);

                listaDeRegistros.Add(headerDoLotePagamentoConcessionaria);

                var contadorComTransacoesPagamentosConcessionarias = 1;
                var contadorRegistrosNoLote = 1;
                var totalValorPrincipal = 0.0m;

                var listaDeTransacoesDePagamentosFgts = agrupamento.ToList();
                foreach (var transacao in listaDeTransacoesDePagamentosFgts)
                {
                    // The header is passed in so that the segment can take its batch data; the
                    // counter gives its position among the transactions.
                    var NovoRegistro = ObterRegistroDeSegmentoO(headerDoLotePagamentoConcessionaria,
                        contadorComTransacoesPagamentosConcessionarias,
                        transacao);

                    listaDeRegistros.Add(NovoRegistro);

                    // Computed once and reused both for the principal rule and for the NossoNumero
                    // assignment below.
                    var codExCancelNonExist = VerificarTipoDeMovimentoExclusao(NovoRegistro.TipoDeMovimento);

                    if (!codExCancelNonExist || NovoRegistro.TipoDeMovimento == 517)
                        totalValorPrincipal += transacao.ValorDoPagamento;

                    // The assignment happens after the record has already been added to the list,
                    // and only for records whose movement type is flagged by the exclusion check.
                    if (codExCancelNonExist)
                        NovoRegistro.NumeroaDocAtribuidoPeloBanco = transacao.NossoNumero;

                    contadorRegistrosNoLote++;
                    contadorComTransacoesPagamentosConcessionarias++;

                    if (string.IsNullOrEmpty(transacao.NotasFiscais?.FirstOrDefault()?.Numero) ||
                        !transacao.GerarSegmentoF) continue;

                    var registroDeSegmentoF = ObterRegistroDeSegmentoF(
                        headerDoLotePagamentoConcessionaria.CodigoDoLote,
                        NovoRegistro.NumeroSequencialDoRegistro,
                        transacao);

                    listaDeRegistros.Add(registroDeSegmentoF);

                    contadorRegistrosNoLote++;
                }

                // Closes the batch once every segment O and segment F has been appended, using the
                // final counter and principal.
                var registroTrailerDoLote =
                    ObterRegistroTrailerDoLote(headerDoLotePagamentoConcessionaria.CodigoDoLote, contadorRegistrosNoLote,
                        totalValorPrincipal);

                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }
    }
}
