/*
 * Builds the ordered record list for an Itaú CNAB 240 payment remittance: one file header, then a
 * series of service batches, then a file trailer. Each batch has its own header, detail segments
 * and trailer. One method per payment kind appends batches in a fixed sequence. The GARE and GPS
 * methods shown here filter pending transactions by modality, group them, and write one batch per
 * group. Detail records are numbered again from 1 inside each batch, while batch numbers come from
 * a counter field shared by the whole build.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240
{
    using FileHelpers;
    using MeldeVel.Infra.Arquivos.NotasFiscais;
    using MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros;
    using MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros.Lote1;
    using MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros.Lote2;
    using MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros.Lote3;
    using MeldeVel.Infra.Arquivos.Pagamento.BancoItau.CNAB240.Registros.Lote4;
    using MeldeVel.Infra.Arquivos.Pagamento.Enums;
    using MeldeVel.Infra.Arquivos.Manipuladores;
    using MeldeVel.Infra.Tipos.Extensoes;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Linq;

    public partial class RemessaItauPag240Pix : BaseGeradorDeArquivoDeRemessa
    {
        /// <summary>
        /// Starts at 0 and changes only through ObterProximoNumeroDeLoteDeServico, which increments
        /// it before returning, so the first number it hands out is 1.
        /// </summary>
        private int _codigoSequencialParaLoteDeServico;
        private const string CamaraCompensadoraPix = "009";
        private const int TamanhoCodigoBanco = 3;
        private const string EspacoVazio = " ";

        public RemessaItauPag240Pix()
        {
            // Sets the inherited LayoutBancario property to the Pix variant of the Itaú 240
            // layout.
            LayoutBancario = new ItauPag240PixLayout();
        }

        /// <summary>
        /// A FileHelpers MultiRecordEngine can only handle record types it was built with. Any new
        /// segment class added to the list must also be registered here.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() => new MultiRecordEngine(
            typeof(ItauPag240PixHeaderArquivo),
            typeof(ItauPag240PixTrailerDoArquivo),

            typeof(ItauPag240PixHeaderDoLoteV30),
            typeof(ItauPag240PixHeaderDoLoteV40),
            typeof(ItauPag240PixTrailerDoLote),

            typeof(ItauPag240PixSegmentoA),
            typeof(ItauPag240PixSegmentoANotaFiscal),
            typeof(ItauPag240PixDarf),
            typeof(ItauPag240PixDarfSimp),
            typeof(ItauPag240PixDarj),
            typeof(ItauPag240PixFgtsGfip),
            typeof(ItauPag240PixGareIcms),
            typeof(ItauPag240PixGps),
            typeof(ItauPag240PixIpvaDpvat),
            typeof(ItauPag240PixSegmentoB),
            typeof(ItauPag240PixSegmentoBChavePix),
            typeof(ItauPag240PixSegmentoC),
            typeof(ItauPag240PixSegmentoJ),
            typeof(ItauPag240PixSegmentoJ52),
            typeof(ItauPag240PixSegmentoJ52ChavePix),
            typeof(ItauPag240PixSegmentoO),
            typeof(ItauPag240PixSegmentoW),
            typeof(ItauPag240PixSegmentoZ),
            typeof(ItauPag240PixSegmentoF),
            typeof(ItauPag240PixTrailerDoLoteN)
            );

        /// <summary>
        /// Pre-increment, so each call returns a value one higher than the last and no batch number
        /// repeats within the same instance.
        /// </summary>
        private int ObterProximoNumeroDeLoteDeServico() => ++_codigoSequencialParaLoteDeServico;

        /// <summary>
        /// Records are appended in the order they must appear in the file: file header, every
        /// batch, then the file trailer.
        /// </summary>
        protected override IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();
            AdicioneHeader(listaDeRegistros);
            AdicionaLoteERegistros(listaDeRegistros);
            AdicioneTrailler(listaDeRegistros);
            return listaDeRegistros;
        }

        /// <summary>
        /// The calls run in a fixed order, which sets the order of the batches in the file. The
        /// GARE and GPS methods below return without adding anything when no transaction matches,
        /// so a payment kind with no transactions produces no batch.
        /// </summary>
        private void AdicionaLoteERegistros(List<object> listaDeRegistros)
        {
            AdicionaLoteERegistrosChequeCreditoContaCorrenteDocTed(listaDeRegistros);
            AdicionaLoteERegistrosTransferenciaPix(listaDeRegistros);
            AdicionaLoteERegistrosOrdemDePagamentoADisposicao(listaDeRegistros);
            AdicionaLoteERegistrosNotaFiscal(listaDeRegistros);
            AdicioneLoteERegistrosTitulosBancarios(listaDeRegistros);
            AdicioneLoteERegistrosQrCodePix(listaDeRegistros);
            AdicioneLoteERegistrosPagamentoConcessionarias(listaDeRegistros);
            AdicioneLoteERegistrosTributosComCodigoDeBarrasSegmentoO(listaDeRegistros);
            AdicioneLoteERegistrosTributosComCodigoDeBarrasFgts(listaDeRegistros);
            AdicioneLoteERegistrosTributosSemCodigoDeBarrasSegmentoN(listaDeRegistros);
            AdicioneLoteERegistrosTributosSemCodigoDeBarrasGps(listaDeRegistros);
            AdicioneLoteERegistroTributosSemCodigoDeBarrasGare(listaDeRegistros);
        }

        private void AdicioneLoteERegistroTributosSemCodigoDeBarrasGare(List<object> listaDeRegistros)
        {

            // The GPS method below filters on this same modality. The two tax kinds are told apart
            // later by FormaDePagamentoBancoPadraoConsolidado.
            EnumModalidadesDePagamentoGenerico[] modalidadesDePagamento = new[]
            {
              EnumModalidadesDePagamentoGenerico.PagamentoDeTributosSemCodigoDeBarrasEFgts
            };

            var transacoesGare = FiltrarModalidadeDeTransacoesDePagamento(modalidadesDePagamento);
            // With no matching transactions, no header or trailer is written, so no empty batch
            // appears in the file.
            if (!transacoesGare.Any()) return;

            // SegmentoDeBoleto is part of this key but not of the GPS key. Two GARE transactions
            // that differ only in SegmentoDeBoleto therefore go into separate batches, each with
            // its own header and trailer.
            var transacoesGareAgrupadas = transacoesGare.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.TipoDePagamento,
                c.SegmentoDeBoleto,
                c.FormaDePagamentoBancoPadraoConsolidado
            });

            // Groups whose form is not listed here are ignored by this method, even though they
            // passed the modality filter.
            var tributosGare = new List<EnumFormaDePagamentoBancoPadraoConsolidado>
            {
                EnumFormaDePagamentoBancoPadraoConsolidado.TributoGareSpIcms
            };

            foreach (var transacoesGareChave in
                        transacoesGareAgrupadas.Where(c => tributosGare.Contains(c.Key.FormaDePagamentoBancoPadraoConsolidado)))
            {
                // Every group gets its own version 30 batch header. Its CodigoDoLote is copied
                // into each detail record and into the trailer of that batch.
                ItauPag240PixHeaderDoLoteV30 registroHeaderLote = ObterRegistroHeaderDoLoteVersao30(
                                                                                                   transacoesGareChave.Key.ModalidadeDePagamento,
                                                                                                   transacoesGareChave.Key.TipoDePagamento,
                                                                                                   transacoesGareChave.Key.FormaDePagamentoBancoPadraoConsolidado);

                listaDeRegistros.Add(registroHeaderLote);

                // Two counters are kept. numeroSequencialDoLote numbers only the N records.
                // numeroSequencialDoRegistro starts at 1 and goes up for every detail record, F
                // segments included. Example with two transactions where only the first has a note
                // and GerarSegmentoF: N gets 1, F gets 1, the second N gets 2, and the trailer
                // receives 4.
                var numeroSequencialDoRegistro = 1;
                var numeroSequencialDoLote = 1;

                var gare = transacoesGareChave.ToList();

                foreach (TransacaoDePagamento transacaoGare in gare)
                {
                    ItauPag240PixGareIcms registroNGare = ObterRegistroDeSegmentoNGare(registroHeaderLote, numeroSequencialDoLote, transacaoGare);
                    listaDeRegistros.Add(registroNGare);

                    numeroSequencialDoLote++;
                    numeroSequencialDoRegistro++;

                    // Only the first note's Numero is checked. A null note list, an empty list, or
                    // an empty first number all mean there is no note.
                    var existemNotasFiscais = !string.IsNullOrEmpty(transacaoGare.NotasFiscais?.FirstOrDefault()?.Numero);
                    if (!existemNotasFiscais || !transacaoGare.GerarSegmentoF) continue;
                    // The F segment reuses the sequence number of the N record just written, not a
                    // number of its own.
                    ItauPag240PixSegmentoF registroF = ObterRegistroDeSegmentoF(registroHeaderLote.CodigoDoLote, registroNGare.NumeroSequencialDoRegistro, transacaoGare);
                    listaDeRegistros.Add(registroF);

                    // Counting the F segment here keeps the trailer's record count in step with
                    // everything written in the batch.
                    numeroSequencialDoRegistro++;
                }

                // The whole list is passed, not just this batch, together with the final counter
                // value from the loop.
                ItauPag240PixTrailerDoLoteN registroDetrailerSegmentoNgps = ObterRegistroTrailerDoLoteSegmentoNGare(registroHeaderLote.CodigoDoLote,
                                                                                                                    numeroSequencialDoRegistro,
                                                                                                                    listaDeRegistros);
                listaDeRegistros.Add(registroDetrailerSegmentoNgps);
            }
        }

        /// <summary>
        /// The contributor's name, CNPJ/CPF and state registration come from the account holder in
        /// ContaCorrente.Sacado, not from the transaction. Both registration numbers are
        /// null-guarded and stay null when missing, but Nome is not guarded. Dates are written as
        /// ddMMyyyy, and the reference period as MMyyyy.
        /// </summary>
        private ItauPag240PixGareIcms ObterRegistroDeSegmentoNGare(ItauPag240PixHeaderDoLoteV30 headerDoLote, int numeroSequencialDoLote, TransacaoDePagamento transacaoDePagamento)
        {
            var registroNGare = new ItauPag240PixGareIcms
            {
                CodigoDoLote = headerDoLote.CodigoDoLote,
                NumeroSequencialDoRegistro = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                TipoDaInscricaoDoContribuinte = ObterTipoInscricaoFavorecido(transacaoDePagamento),
                NomeDoContribuinte = ContaCorrente.Sacado.Nome.RemoverAcentos().RemovaSimbolos(),
                NumeroDaInscricaoDoContribuinte = ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos().RemovaEspacos(),
                DataDoPagamento = transacaoDePagamento.DataDePagamento.ConverteDataParaString("ddMMyyyy"),
                Referencia = transacaoDePagamento.DataReferencia.ConverteDataParaString("MMyyyy"),
                NumeroDocAtribuidoPelaEmpresa = transacaoDePagamento.SeuNumero.RemovaSimbolos(),
                ValorDaReceita = transacaoDePagamento.ValorPrincipal,
                ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,
                ValorDaMulta = transacaoDePagamento.ValorDaMulta,
                ValorDosJuros = transacaoDePagamento.ValorDaMora,
                CodigoDaReceita = transacaoDePagamento.CodigoDaReceita.RemovaSimbolos(),
                DataDeVencimento = transacaoDePagamento.DataDeVencimento.ConverteDataParaString("ddMMyyyy"),
                NumeroDaParcelaNotificacao = transacaoDePagamento.NumeroParcelaNotificacao.RemovaSimbolos(),
                DividaAtiva = transacaoDePagamento.DividaAtivaEtiqueta.ToString().RemovaSimbolos(),
                NumeroDaInscricaoEstadual = ContaCorrente.Sacado.InscricaoEstadual?.RemovaSimbolos().RemovaEspacos()
            };

            return registroNGare;
        }

        private void AdicioneLoteERegistrosTributosSemCodigoDeBarrasGps(List<object> listaDeRegistros)
        {

            EnumModalidadesDePagamentoGenerico[] modalidadesDePagamento = new[]
            {
              EnumModalidadesDePagamentoGenerico.PagamentoDeTributosSemCodigoDeBarrasEFgts
            };

            var transacoesGps = FiltrarModalidadeDeTransacoesDePagamento(modalidadesDePagamento);
            if (!transacoesGps.Any()) return;

            // Unlike the GARE key, this key has no SegmentoDeBoleto, so all GPS transactions with
            // the same modality, type and form share one batch.
            var transacoesGpsAgrupadas = transacoesGps.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.TipoDePagamento,
                c.FormaDePagamentoBancoPadraoConsolidado
            });

            // Only TributoGps groups are kept. Other forms under the same modality are left for
            // the other methods.
            foreach (var transacoesGpsChave in
                        transacoesGpsAgrupadas.Where(c => c.Key.FormaDePagamentoBancoPadraoConsolidado == EnumFormaDePagamentoBancoPadraoConsolidado.TributoGps))
            {
                ItauPag240PixHeaderDoLoteV30 registroHeaderLote = ObterRegistroHeaderDoLoteVersao30(
                                                                                                   transacoesGpsChave.Key.ModalidadeDePagamento,
                                                                                                   transacoesGpsChave.Key.TipoDePagamento,
                                                                                                   transacoesGpsChave.Key.FormaDePagamentoBancoPadraoConsolidado);

                listaDeRegistros.Add(registroHeaderLote);

                // This works the same way as the GARE counters: the N record takes
                // numeroSequencialDoLote, and every F segment adds one more to
                // numeroSequencialDoRegistro.
                var numeroSequencialDoRegistro = 1;
                var numeroSequencialDoLote = 1;

                var gps = transacoesGpsChave.ToList();

                foreach (TransacaoDePagamento transacaoGps in gps)
                {
                    ItauPag240PixGps registroNGPs = ObterRegistroDeSegmentoNGps(registroHeaderLote, numeroSequencialDoLote, transacaoGps);
                    listaDeRegistros.Add(registroNGPs);

                    numeroSequencialDoRegistro++;
                    numeroSequencialDoLote++;

                    var existemNotasFiscais = !string.IsNullOrEmpty(transacaoGps.NotasFiscais?.FirstOrDefault()?.Numero);
                    if (!existemNotasFiscais || !transacaoGps.GerarSegmentoF) continue;
                    // As with GARE, the F segment carries the batch code and the sequence number
                    // of the GPS record before it.
                    ItauPag240PixSegmentoF registroF = ObterRegistroDeSegmentoF(registroHeaderLote.CodigoDoLote, registroNGPs.NumeroSequencialDoRegistro, transacaoGps);
                    listaDeRegistros.Add(registroF);

                    numeroSequencialDoRegistro++;
                }

                ItauPag240PixTrailerDoLoteN registroDetrailerSegmentoNgps = ObterRegistroTrailerDoLoteSegmentoNGps(registroHeaderLote.CodigoDoLote,
                                                                                                                    numeroSequencialDoRegistro,
                                                                                                                    listaDeRegistros);
                listaDeRegistros.Add(registroDetrailerSegmentoNgps);
            }
        }

        /// <summary>
        /// The tax value is principal minus the amount owed to other entities. For example, a
        /// principal of 1000 with 200 for other entities gives ValorDoTributo 800 and
        /// ValorOutraEntidade 200. The amount collected is taken straight from ValorDoPagamento,
        /// and the contributor's name is upper-cased before accents and symbols are removed.
        /// </summary>
        private ItauPag240PixGps ObterRegistroDeSegmentoNGps(ItauPag240PixHeaderDoLoteV30 headerDoLote, int numeroSequencialDoLote, TransacaoDePagamento transacaoDePagamento)
        {
            return new ItauPag240PixGps
            {
                CodigoDoLote = headerDoLote.CodigoDoLote,
                NumeroSequencialDoRegistro = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                DataDaArrecadacao = transacaoDePagamento.DataDePagamento.ConverteDataParaString("ddMMyyyy"),
                NumeroDocAtribuidoPelaEmpresa = transacaoDePagamento.SeuNumero,
                CodigoDePagamento = transacaoDePagamento.CodigoDaReceita.RemovaSimbolos(),
                IdentificadorDoContribuinte = ObterIdentificacaoDoContribuinte(transacaoDePagamento),
                NumeroaDocAtribuidoPeloBanco = transacaoDePagamento.NumeroDoDocumento.RemovaSimbolos(),
                Contribuinte = ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                ValorDoTributo = (transacaoDePagamento.ValorPrincipal - transacaoDePagamento.ValorOutrasEntidade),
                ValorOutraEntidade = transacaoDePagamento.ValorOutrasEntidade,
                ValorAtualizacaoMonetaria = transacaoDePagamento.ValorDaMora,
                ValorArrecadado = transacaoDePagamento.ValorDoPagamento,
                Competencia = transacaoDePagamento.DataReferencia.ConverteDataParaString("MMyyyy"),
            };
        }

        /// <summary>
        /// A non-empty NumeroParcelaNotificacao always takes priority and is returned with symbols
        /// removed, whatever IdentificacaoContribuite holds.
        /// </summary>
        private string ObterIdentificacaoDoContribuinte(TransacaoDePagamento transacaoDePagamento)
        {
            if (!string.IsNullOrEmpty(transacaoDePagamento.NumeroParcelaNotificacao)) return transacaoDePagamento.NumeroParcelaNotificacao.RemovaSimbolos();

            #region Identificação do Contribuinte

            // Value 0 returns the account holder's CNPJ/CPF with symbols and spaces removed. Value
            // 4 returns CodigoCei as stored. Any other value throws, which stops the whole record
            // list from being built.
            switch (transacaoDePagamento.IdentificacaoContribuite)
            {
                case 0:
                    return ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos().RemovaEspacos();
                case 4:
                    return ContaCorrente.Sacado.CodigoCei;
                default:
                    throw new Exception($"Identificação do contribuinte  [{transacaoDePagamento.IdentificacaoContribuite}] inválida!");
            }

            #endregion
        }
    }
}
