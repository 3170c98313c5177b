/*
 * Builds the ordered list of CNAB 240 payment records for one outgoing file, and the FileHelpers
 * engine that knows their record classes, through two overrides of BaseGeradorDeArquivoDeRemessa.
 * CrieListaDeRegistros writes one file header first. Next come a run of batch builders: each one
 * filters ContaCorrente.ListaDePagamentos by modality, groups the matches, and writes a batch
 * header, its detail segments and a batch trailer for each group. The file trailer comes last.
 * Every batch number comes from one counter on the instance, so the call order in
 * AdicioneDetalheDeSegmento fixes both the order of the batches and their numbers. Helper methods
 * turn generic enums and payer or payee data into this bank's codes and padded text, and several
 * of them throw on values they cannot map, which stops the list from being built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Manipuladores;
using MeldeVel.Infra.Arquivos.Pagamento.BancoAsa.CNAB240.Enumeradores;
using MeldeVel.Infra.Arquivos.Pagamento.BancoAsa.CNAB240.Registros;
using MeldeVel.Infra.Arquivos.Pagamento.BancoAsa.CNAB240.Registros.Lote1;
using MeldeVel.Infra.Arquivos.Pagamento.BancoAsa.CNAB240.Registros.Lote2;
using MeldeVel.Infra.Arquivos.Pagamento.BancoAsa.CNAB240.Registros.Lote3;
using MeldeVel.Infra.Arquivos.Pagamento.BancoAsa.CNAB240.Registros.Lote4;
using MeldeVel.Infra.Arquivos.Pagamento.CNAB240;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoAsa.CNAB240
{
    /// <summary>
    /// Generates the outgoing CNAB 240 payment file for this bank. The file is laid out as a file
    /// header, then one or more batches, then a file trailer. Each batch is a batch header, its
    /// detail segments and a batch trailer.
    /// </summary>
    public class RemessaBancoAsaPag240 : BaseGeradorDeArquivoDeRemessa
    {
        /// <summary>
        /// Last batch number handed out. It starts at 0, so the first batch header gets 1, and it
        /// only ever moves upward through ObterProximoNumeroDeLoteDeServico.
        /// </summary>
        private int _codigoSequencialParaLoteDeServico;
        /// <summary>
        /// Separator ObterFinalidade uses to split a purpose text into parts. Only the part before
        /// the first hyphen is kept, and only when it is made up of digits. For example,
        /// "10-CREDITO" gives "10".
        /// </summary>
        private const char CaractereHifen = '-';
        /// <summary>
        /// Maximum number of digits kept from the numeric prefix of a purpose code in
        /// ObterFinalidade.
        /// </summary>
        private const int TamanhoFinalidadeLayout = 5;
        /// <summary>
        /// "11" is written to Informacao2 for savings-account credits. The same value is also the
        /// movement instruction code for ReAutorizarAgendamento.
        /// </summary>
        private const string CodigoParaCreditoEmContaPoupanca = "11";

        /// <summary>
        /// Sets the layout object on the base class once per instance. None of the record-building
        /// methods below read LayoutBancario themselves, so it has to be in place before the base
        /// class uses it.
        /// </summary>
        public RemessaBancoAsaPag240()
        {
            LayoutBancario = new BancoAsaPag240Layout();
        }

        /// <summary>
        /// FileHelpers MultiRecordEngine can only write record types it was built with. Any new
        /// segment class added to the list of records must also be registered here.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // This is only the set of types the engine may meet in the list. It says nothing about
            // the order of the lines. That order comes solely from the order in which
            // CrieListaDeRegistros adds the objects, so both the plain and the Pix variants of B
            // and J52 can appear in the same file.
            var agente = new MultiRecordEngine(
                typeof(BancoAsaPag240HeaderArquivo),
                typeof(BancoAsaPag240TrailerDeArquivo),
                typeof(BancoAsaPag240HeaderLote),
                typeof(BancoAsaPag240TrailerDeLote),
                typeof(BancoAsaPag240SegmentoA),
                typeof(BancoAsaPag240SegmentoB),
                typeof(BancoAsaPag240SegmentoBPix),
                typeof(BancoAsaPag240SegmentoJ),
                typeof(BancoAsaPag240SegmentoJ52),
                typeof(BancoAsaPag240SegmentoJ52Pix),
                typeof(BancoAsaPag240SegmentoN1Gps),
                typeof(BancoAsaPag240SegmentoN2Darf),
                typeof(BancoAsaPag240SegmentoN3DarfSimples),
                typeof(BancoAsaPag240SegmentoN4Gare),
                typeof(BancoAsaPag240SegmentoN5Ipva),
                typeof(BancoAsaPag240SegmentoN6Dpvat),
                typeof(BancoAsaPag240SegmentoN7Licenc),
                typeof(BancoAsaPag240SegmentoN8DarJ),
                typeof(BancoAsaPag240SegmentoO),
                typeof(BancoAsaPag240SegmentoW),
                typeof(BancoAsaPag240SegmentoZ)
                );
            return agente;
        }

        /// <summary>
        /// The order is fixed. AdicioneTrailer counts the records already in the list, so the
        /// header and every batch must be added before it runs.
        /// </summary>
        protected override IEnumerable CrieListaDeRegistros()
        {
            // A List<object> holds header, segment and trailer objects of unrelated classes in one
            // sequence. Insertion order is the only thing that orders the records, so each builder
            // appends its header, details and trailer in exactly the sequence they must appear.
            var listaDeRegistros = new List<Object>();

            AdicioneHeader(listaDeRegistros);

            // Adds zero or more batches. When no payment matches any builder, the list holds only
            // the file header when the trailer is built, so the trailer reports 0 batches and 2
            // records.
            AdicioneDetalheDeSegmento(listaDeRegistros);

            AdicioneTrailer(listaDeRegistros);

            return listaDeRegistros;
        }

        /// <summary>
        /// Builds the single file header from the paying account and the payer.
        /// </summary>
        private void AdicioneHeader(ICollection<object> listaDeRegistros)
        {
            // All account fields go through RemovaSimbolos and RemovaEspacos, so only bare digits
            // reach the fixed-width fields. The CPF/CNPJ is read with ?. so that a null
            // registration stays null. ObterTipoDeInscricao throws for a payer that is neither CPF
            // nor CNPJ, so such an account fails on this very first record. HeaderIdPix becomes
            // "Pix" when at least one payment in the whole account list has one of the four Pix
            // modalities, and empty otherwise.
            var headerBanco = new BancoAsaPag240HeaderArquivo
            {
                TipoDeInscricaoDaEmpresa = ObterTipoDeInscricao(ContaCorrente.Sacado.TipoDeInscricao),
                NumeroDeInscricaoDaEmpresa = ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos().RemovaEspacos(),
                NumeroConvenio = ContaCorrente.NumeroDoConvenio.RemovaSimbolos().RemovaEspacos(),
                AgenciaMantenedoraDaConta = ContaCorrente.NumeroDaConta.NumeroDaAgencia.RemovaSimbolos().RemovaEspacos(),
                DigitoVerificadorDaAgencia = ContaCorrente.NumeroDaConta.DigitoVerificadorDaAgencia.RemovaSimbolos().RemovaEspacos(),
                NumeroDaContaCorrente = ContaCorrente.NumeroDaConta.NumeroDaConta.RemovaSimbolos().RemovaEspacos(),
                DigitoVerificadorConta = ContaCorrente.NumeroDaConta.DigitoVerificadorDaConta.RemovaSimbolos().RemovaEspacos(),
                NomeDaEmpresa = ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                CodigoDaRemessaOuRetorno = ((int)EnumTipoDeArquivo.Remessa).To<int>(),
                DataDeGeracaoDoArquivo = ContaCorrente.DataEHoraDaRemessa,
                HoraDeGeracaoDoArquivo = ContaCorrente.DataEHoraDaRemessa,
                NumeroSequencialDoArquivo = ContaCorrente.NumeroDaRemessa,
                CodigoOcorrencia = string.Empty.PadLeft(10, '0'),
                HeaderIdPix = ContaCorrente.ListaDePagamentos.Count(x => new List<EnumModalidadesDePagamentoGenerico> { EnumModalidadesDePagamentoGenerico.PixQrCodeOutroBanco, EnumModalidadesDePagamentoGenerico.PixQrCodeProprioBanco, EnumModalidadesDePagamentoGenerico.PixTransferenciaProprioBanco, EnumModalidadesDePagamentoGenerico.PixTransferenciaOutroBanco }.Contains(x.ModalidadeDePagamento)) > decimal.Zero ? "Pix" : string.Empty,
            };

            listaDeRegistros.Add(headerBanco);
        }

        /// <summary>
        /// The call order sets the order of the batches in the file. Batch numbers are handed out
        /// in that same order.
        /// </summary>
        private void AdicioneDetalheDeSegmento(List<Object> listaDeRegistros)
        {
            // Credit, DOC and TED batches come first, so when such payments exist they take batch
            // numbers 1 and upward. A builder with no matching payment returns before it builds
            // any header. It consumes no number, so empty builders leave no gap in the numbering.
            AdicioneLoteERegistrosCreditoEmContaCorrenteDocTed(listaDeRegistros);
            AdicionaLoteERegistrosTransferenciaPix(listaDeRegistros);
            AdicioneLoteERegistrosOrdemDePagamentoADisposicao(listaDeRegistros);
            AdicioneLoteERegistrosTitulosDeCobranca(listaDeRegistros);
            AdicioneLoteERegistrosPixQrCode(listaDeRegistros);
            AdicioneLoteERegistrosPagamentoConcessionaria(listaDeRegistros);
            AdicioneLoteERegistrosPagamentoTributosSemCodigoBarrasDarf(listaDeRegistros);
            // The GPS and GARE methods take the same modality,
            // PagamentoDeTributosSemCodigoDeBarrasEFgts. Each one keeps only the groups whose
            // FormaDePagamentoBancoPadraoConsolidado is in its own list, so a group matching
            // neither list gets no batch.
            AdicioneLoteERegistrosPagamentoTributosSemCodigoBarrasGps(listaDeRegistros);
            // Both builders read the same payments, but a group is written only by the builder
            // whose list holds its consolidated form. The two lists share no value, so no payment
            // is written twice.
            AdicioneLoteERegistrosPagamentoTributosGare(listaDeRegistros);
            // Barcode-tax batches come last. Unlike the DARF and GPS batches, they keep the
            // TipoDoServico and FormaDeLancamento that ObterRegistroHeaderDoLote produced from the
            // payment.
            AdicioneLoteERegistrosTributosComCodigoDeBarrasSegmentoO(listaDeRegistros);
        }

        /// <summary>
        /// Counts batches by their headers. The record count includes the file header and every
        /// batch record, and the +1 adds the file trailer that has not been appended yet.
        /// </summary>
        private void AdicioneTrailer(List<object> listaDeRegistros)
        {
            // OfType counts only batch header objects, one for each group written. For example,
            // two credit groups plus one DARF group give 3.
            var quantidadeDeLotes = listaDeRegistros.OfType<BancoAsaPag240HeaderLote>().Count();
            // Example: file header (1), plus one batch with its header, two segment A, two segment
            // B and a trailer (6), gives Count() = 7. The increment below makes it 8, which counts
            // the file trailer about to be added.
            var quantidadeRegistroNoArquivo = listaDeRegistros.Count();
            quantidadeRegistroNoArquivo += 1;

            var registroTrailerBanco = ObterRegistroTrailerDeArquivo(quantidadeDeLotes, quantidadeRegistroNoArquivo);

            listaDeRegistros.Add(registroTrailerBanco);
        }

        private static BancoAsaPag240TrailerDeArquivo ObterRegistroTrailerDeArquivo(int quantidadeDeLotes,
            int quantidadeRegistroNoArquivo)
        {
            var registroTrailerBanco = new BancoAsaPag240TrailerDeArquivo
            {
                QuantidadeDeLotesDoArquivo = quantidadeDeLotes,
                QuantidadeDeRegistrosDoArquivo = quantidadeRegistroNoArquivo
            };
            return registroTrailerBanco;
        }

        /// <summary>
        /// Credit, DOC, TED and cheque payments become batches of segment A, each optionally
        /// followed by segment B.
        /// </summary>
        private void AdicioneLoteERegistrosCreditoEmContaCorrenteDocTed(ICollection<object> listaDeRegistros)
        {
            // These seven modalities all have a clearing-house code in
            // ObterCodigoDaCamaraCompensacao, which segment A needs. A modality added to this
            // array without a code there would make ObterRegistroDeSegmentoA throw.
            EnumModalidadesDePagamentoGenerico[] transacoesDesseRegistro =
            {
                EnumModalidadesDePagamentoGenerico.CreditoEmContaCorrente,
                EnumModalidadesDePagamentoGenerico.CreditoEmContaPoupanca,
                EnumModalidadesDePagamentoGenerico.CreditoEmContaRealTime,
                EnumModalidadesDePagamentoGenerico.DocCompe,
                EnumModalidadesDePagamentoGenerico.TedCip,
                EnumModalidadesDePagamentoGenerico.TedStr,
                EnumModalidadesDePagamentoGenerico.ChequeDeOrdemDePagamento
            };
            // ToList evaluates the filter once. The Any check below leaves the method before any
            // header, and so before any batch number is taken, when nothing matches.
            var pagamentos = ContaCorrente.ListaDePagamentos
                .Where(c => transacoesDesseRegistro.Contains(c.ModalidadeDePagamento)).ToList();
            if (!pagamentos.Any()) return;
            // Every distinct combination of modality, payment type and consolidated form becomes
            // its own batch with its own header, number and totals.
            var grupoDePagamento = pagamentos
                .GroupBy(c => new
                {
                    c.ModalidadeDePagamento,
                    c.TipoDePagamento,
                    c.FormaDePagamentoBancoPadraoConsolidado
                })
                .ToList();

            // GroupBy yields groups in the order their first member appears in ListaDePagamentos,
            // and keeps the original order inside each group. The input order of the payments
            // therefore decides both the order of the batches and the order of the records within
            // a batch.
            foreach (var pagamentosAgrupado in grupoDePagamento)
            {
                // "043" is the batch layout version written into this batch header.
                var headerDoLote = ObterRegistroHeaderDoLote(pagamentosAgrupado.Key.ModalidadeDePagamento, pagamentosAgrupado.Key.TipoDePagamento, "043", pagamentosAgrupado.Key.FormaDePagamentoBancoPadraoConsolidado);
                // Must run after the header is built, because it reads the FormaDeLancamento that
                // ObterRegistroHeaderDoLote has already set.
                AlterarTipoServicoSeNecessario(headerDoLote);

                // The header goes in before its details so that it comes first in the batch. Its
                // LoteDeServico is copied into every detail record and into the trailer of this
                // batch.
                listaDeRegistros.Add(headerDoLote);
                // The sequence number numbers the detail records inside the batch, starting at 1.
                var numeroSequencialDoRegistro = 1;
                // Starts at 1 because the batch header itself counts as a record of the batch. The
                // trailer's own record is added later by ObterRegistroTrailerDeLote.
                var somatorioDosRegistrosGeradosNoLote = 1;
                // GroupBy never yields an empty group, so this sum always includes at least one
                // payment by the time the trailer is built.
                var somatorioValoresDeDetalhes = 0M;

                var pagamentosDetalhe = pagamentosAgrupado.ToList();
                foreach (var transacaoDePagamento in pagamentosDetalhe)
                {
                    // The sequence number is the position inside the batch. For two payments that
                    // both get segment B, the first payment gets A = 1 and B = 2, and the second
                    // gets A = 3 and B = 4.
                    var registroDeSegmentoA =
                        ObterRegistroDeSegmentoA(headerDoLote, numeroSequencialDoRegistro, transacaoDePagamento);
                    listaDeRegistros.Add(registroDeSegmentoA);

                    somatorioDosRegistrosGeradosNoLote++;
                    numeroSequencialDoRegistro++;
                    // Only the segment A amount goes into the batch total. Segment B adds to the
                    // record count but not to the value.
                    somatorioValoresDeDetalhes += transacaoDePagamento.ValorDoPagamento;
                    // When NaoGerarSegmentoB is set, the payment takes one record instead of two,
                    // and both counters advance only once.
                    if (transacaoDePagamento.NaoGerarSegmentoB) continue;

                    var registroDeSegmentoB =
                        ObterRegistroDeSegmentoB(headerDoLote, numeroSequencialDoRegistro, transacaoDePagamento);
                    listaDeRegistros.Add(registroDeSegmentoB);

                    somatorioDosRegistrosGeradosNoLote++;
                    numeroSequencialDoRegistro++;

                }

                //Adicao do Trailer
                var registroTrailerDoLote = ObterRegistroTrailerDeLote(headerDoLote, somatorioDosRegistrosGeradosNoLote, somatorioValoresDeDetalhes);
                // Example: two payments with segment B give 1 (header) + 4 details = 5 in the
                // counter. The trailer then reports 6, and its value is the sum of the two
                // ValorDoPagamento amounts.
                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }

        /// <summary>
        /// Pix transfers always produce a segment A followed by the Pix variant of segment B. There
        /// is no flag to skip segment B here.
        /// </summary>
        private void AdicionaLoteERegistrosTransferenciaPix(ICollection<object> listaDeRegistros)
        {
            // Only the two Pix transfer modalities are taken here. Pix QR code modalities are
            // written by AdicioneLoteERegistrosPixQrCode instead, with segment J.
            EnumModalidadesDePagamentoGenerico[] transacoesDesseRegistro =
            {
                EnumModalidadesDePagamentoGenerico.PixTransferenciaProprioBanco,
                EnumModalidadesDePagamentoGenerico.PixTransferenciaOutroBanco,
            };
            var pagamentos = ContaCorrente.ListaDePagamentos
                .Where(c => transacoesDesseRegistro.Contains(c.ModalidadeDePagamento)).ToList();
            if (!pagamentos.Any()) return;
            var grupoDePagamento = pagamentos
                .GroupBy(c => new
                {
                    c.ModalidadeDePagamento,
                    c.TipoDePagamento,
                    c.FormaDePagamentoBancoPadraoConsolidado
                })
                .ToList();

            foreach (var pagamentosAgrupado in grupoDePagamento)
            {
                // No AlterarTipoServicoSeNecessario call follows here. The header keeps the
                // TipoDoServico from ConverteParaTipoDeServico and the PixTransferencia form from
                // ConverterParaLancamento.
                var headerDoLote = ObterRegistroHeaderDoLote(pagamentosAgrupado.Key.ModalidadeDePagamento, pagamentosAgrupado.Key.TipoDePagamento,
                    "043", pagamentosAgrupado.Key.FormaDePagamentoBancoPadraoConsolidado);
                listaDeRegistros.Add(headerDoLote);
                var numeroSequencialDoRegistro = 1;
                var somatorioDosRegistrosGeradosNoLote = 1;
                var somatorioValoresDeDetalhes = 0M;

                var pagamentosDetalhe = pagamentosAgrupado.ToList();
                foreach (var transacaoDePagamento in pagamentosDetalhe)
                {
                    // Segment A also derives a clearing-house code and a TED purpose here. Both
                    // Pix modalities map to the Pix clearing-house code, but
                    // FinalidadeDocTedTransferenciaPorBanco still has to pass ObterFinalidade, or
                    // building the list throws.
                    var registroDeSegmentoA =
                        ObterRegistroDeSegmentoA(headerDoLote, numeroSequencialDoRegistro, transacaoDePagamento);
                    listaDeRegistros.Add(registroDeSegmentoA);

                    somatorioDosRegistrosGeradosNoLote++;
                    numeroSequencialDoRegistro++;
                    somatorioValoresDeDetalhes += transacaoDePagamento.ValorDoPagamento;

                    // Every payment takes exactly two records, so n payments give a trailer count
                    // of 1 + 2n + 1. For example, three payments give 8.
                    var registroDeSegmentoBPix =
                        ObterRegistroDeSegmentoBChavePix(headerDoLote, numeroSequencialDoRegistro, transacaoDePagamento);
                    listaDeRegistros.Add(registroDeSegmentoBPix);

                    somatorioDosRegistrosGeradosNoLote++;
                    numeroSequencialDoRegistro++;
                }

                // Adicao do Trailer
                var registroTrailerDoLote = ObterRegistroTrailerDeLote(headerDoLote, somatorioDosRegistrosGeradosNoLote, somatorioValoresDeDetalhes);
                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }

        /// <summary>
        /// Payment orders use a reduced segment A with no payee bank or account fields, followed by
        /// segment B unless NaoGerarSegmentoB is set.
        /// </summary>
        private void AdicioneLoteERegistrosOrdemDePagamentoADisposicao(ICollection<object> listaDeRegistros)
        {
            // A single modality, so in practice the grouping key splits these payments only by
            // TipoDePagamento and consolidated form.
            EnumModalidadesDePagamentoGenerico[] transacoesDesseRegistro =
            {
                EnumModalidadesDePagamentoGenerico.OrdemDePagamentoADisposição
            };
            var pagamentos = ContaCorrente.ListaDePagamentos
                .Where(c => transacoesDesseRegistro.Contains(c.ModalidadeDePagamento)).ToList();
            if (!pagamentos.Any()) return;
            var grupoDePagamento = pagamentos
                .GroupBy(c => new
                {
                    c.ModalidadeDePagamento,
                    c.TipoDePagamento,
                    c.FormaDePagamentoBancoPadraoConsolidado
                })
                .ToList();

            foreach (var pagamentosAgrupado in grupoDePagamento)
            {
                var headerDoLote = ObterRegistroHeaderDoLote(pagamentosAgrupado.Key.ModalidadeDePagamento, pagamentosAgrupado.Key.TipoDePagamento,
                    "043", pagamentosAgrupado.Key.FormaDePagamentoBancoPadraoConsolidado);
                listaDeRegistros.Add(headerDoLote);
                var numeroSequencialDoRegistro = 1;
                var somatorioDosRegistrosGeradosNoLote = 1;
                var somatorioValoresDeDetalhes = 0M;

                var pagamentosDetalhe = pagamentosAgrupado.ToList();
                foreach (var transacaoDePagamento in pagamentosDetalhe)
                {
                    // The reduced segment A does not set the payee bank, agency, account or
                    // Informacao2 properties. It still derives the clearing-house code and the
                    // purpose, so ObterFinalidade can throw here too.
                    var registroDeSegmentoA =
                        ObterRegistroDeSegmentoAOrdemDePagamentoADisposicao(headerDoLote, numeroSequencialDoRegistro, transacaoDePagamento);
                    listaDeRegistros.Add(registroDeSegmentoA);

                    somatorioDosRegistrosGeradosNoLote++;
                    numeroSequencialDoRegistro++;
                    somatorioValoresDeDetalhes += transacaoDePagamento.ValorDoPagamento;
                    if (transacaoDePagamento.NaoGerarSegmentoB) continue;

                    // This is the same segment B as for credits, so the payee address comes from
                    // the Cedente and the registration may come from the third party.
                    var registroDeSegmentoB =
                        ObterRegistroDeSegmentoB(headerDoLote, numeroSequencialDoRegistro, transacaoDePagamento);
                    listaDeRegistros.Add(registroDeSegmentoB);

                    somatorioDosRegistrosGeradosNoLote++;
                    numeroSequencialDoRegistro++;
                }

                // Adicao do Trailer
                var registroTrailerDoLote = ObterRegistroTrailerDeLote(headerDoLote, somatorioDosRegistrosGeradosNoLote, somatorioValoresDeDetalhes);
                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }

        /// <summary>
        /// Payment slips use segment J with an optional J52. The layout version is "030" and the
        /// service type is forced to Diversos, whatever the payment type is.
        /// </summary>
        private void AdicioneLoteERegistrosTitulosDeCobranca(ICollection<object> listaDeRegistros)
        {
            // Both slip modalities have a case in ConverterParaLancamento, one for other banks and
            // one for the bank's own portfolio. Each becomes its own batch because the modality is
            // part of the grouping key.
            EnumModalidadesDePagamentoGenerico[] transacoesDesseRegistro =
            {
                EnumModalidadesDePagamentoGenerico.TituloBancarioProprioBanco,
                EnumModalidadesDePagamentoGenerico.TituloBancarioTerceiros
            };
            var pagamentos = ContaCorrente.ListaDePagamentos
                .Where(c => transacoesDesseRegistro.Contains(c.ModalidadeDePagamento)).ToList();
            if (!pagamentos.Any()) return;
            var grupoDePagamento = pagamentos
                .GroupBy(c => new
                {
                    c.ModalidadeDePagamento,
                    c.TipoDePagamento,
                    c.FormaDePagamentoBancoPadraoConsolidado
                })
                .ToList();

            foreach (var pagamentosAgrupado in grupoDePagamento)
            {
                var headerDoLote = ObterRegistroHeaderDoLote(pagamentosAgrupado.Key.ModalidadeDePagamento, pagamentosAgrupado.Key.TipoDePagamento,
                    "030", pagamentosAgrupado.Key.FormaDePagamentoBancoPadraoConsolidado);
                headerDoLote.TipoDoServico = EnumTipoDeServico.Diversos.To<int>();
                listaDeRegistros.Add(headerDoLote);
                var numeroSequencialDoRegistro = 1;
                var somatorioDosRegistrosGeradosNoLote = 1;
                var somatorioValoresDeDetalhes = 0M;

                var pagamentosDetalhe = pagamentosAgrupado.ToList();
                foreach (var transacaoDePagamento in pagamentosDetalhe)
                {
                    // Segment J reads the nominal value from the barcode when one is present, so
                    // any non-empty CodigoDeBarras here needs at least 19 characters.
                    var registroDeSegmentoJ =
                        ObterRegistroDeSegmentoJ(headerDoLote, numeroSequencialDoRegistro, transacaoDePagamento);
                    listaDeRegistros.Add(registroDeSegmentoJ);

                    somatorioDosRegistrosGeradosNoLote++;
                    numeroSequencialDoRegistro++;
                    somatorioValoresDeDetalhes += transacaoDePagamento.ValorDoPagamento;

                    // When J52 is skipped, J is the only record for that payment and the counters
                    // advance once.
                    if (transacaoDePagamento.NaoGerarSegmentoJ52) continue;

                    // ObterRegistroJ52 numbers itself as J's number + 1. That equals
                    // numeroSequencialDoRegistro after the increment above, so the record's number
                    // and this counter stay in step.
                    var registroDeSegmentoJ52 =
                        ObterRegistroJ52(transacaoDePagamento, registroDeSegmentoJ);
                    listaDeRegistros.Add(registroDeSegmentoJ52);

                    somatorioDosRegistrosGeradosNoLote++;
                    // Example: three slips, one of them with NaoGerarSegmentoJ52 set, give 1 + 3 J
                    // + 2 J52 = 6 before the trailer. The trailer then reports 7.
                    numeroSequencialDoRegistro++;
                }

                // Adicao do Trailer
                var registroTrailerDoLote = ObterRegistroTrailerDeLote(headerDoLote, somatorioDosRegistrosGeradosNoLote, somatorioValoresDeDetalhes);
                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }

        /// <summary>
        /// Pix QR codes reuse segment J and always add the Pix variant of J52.
        /// </summary>
        private void AdicioneLoteERegistrosPixQrCode(ICollection<object> listaDeRegistros)
        {
            // These payments also make the file header's HeaderIdPix read "Pix", because that
            // check includes both QR modalities.
            EnumModalidadesDePagamentoGenerico[] transacoesDesseRegistro =
            {
                EnumModalidadesDePagamentoGenerico.PixQrCodeProprioBanco,
                EnumModalidadesDePagamentoGenerico.PixQrCodeOutroBanco
            };
            var pagamentos = ContaCorrente.ListaDePagamentos
                .Where(c => transacoesDesseRegistro.Contains(c.ModalidadeDePagamento)).ToList();
            if (!pagamentos.Any()) return;
            var grupoDePagamento = pagamentos
                .GroupBy(c => new
                {
                    c.ModalidadeDePagamento,
                    c.TipoDePagamento,
                    c.FormaDePagamentoBancoPadraoConsolidado
                })
                .ToList();

            foreach (var pagamentosAgrupado in grupoDePagamento)
            {
                var headerDoLote = ObterRegistroHeaderDoLote(pagamentosAgrupado.Key.ModalidadeDePagamento, pagamentosAgrupado.Key.TipoDePagamento,
                    "030", pagamentosAgrupado.Key.FormaDePagamentoBancoPadraoConsolidado);
                headerDoLote.TipoDoServico = EnumTipoDeServico.Diversos.To<int>();
                listaDeRegistros.Add(headerDoLote);
                var numeroSequencialDoRegistro = 1;
                var somatorioDosRegistrosGeradosNoLote = 1;
                var somatorioValoresDeDetalhes = 0M;

                var pagamentosDetalhe = pagamentosAgrupado.ToList();
                foreach (var transacaoDePagamento in pagamentosDetalhe)
                {
                    // Pix QR codes go through the same segment J. When CodigoDeBarras is filled,
                    // the barcode-derived nominal value and its split into discount or interest
                    // apply to them too.
                    var registroDeSegmentoJ =
                        ObterRegistroDeSegmentoJ(headerDoLote, numeroSequencialDoRegistro, transacaoDePagamento);
                    listaDeRegistros.Add(registroDeSegmentoJ);

                    somatorioDosRegistrosGeradosNoLote++;
                    numeroSequencialDoRegistro++;
                    somatorioValoresDeDetalhes += transacaoDePagamento.ValorDoPagamento;

                    // Unlike slips, there is no NaoGerarSegmentoJ52 check here, so both counters
                    // always advance twice for each payment.
                    var registroDeSegmentoJ52 =
                        ObterRegistroJ52ChavePix(transacaoDePagamento, registroDeSegmentoJ);
                    listaDeRegistros.Add(registroDeSegmentoJ52);

                    somatorioDosRegistrosGeradosNoLote++;
                    numeroSequencialDoRegistro++;
                }

                // Adicao do Trailer
                var registroTrailerDoLote = ObterRegistroTrailerDeLote(headerDoLote, somatorioDosRegistrosGeradosNoLote, somatorioValoresDeDetalhes);
                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }

        /// <summary>
        /// Utility bills use segment O. Both the service type and the FormaDeLancamento are
        /// overwritten after the header is built, so ConverterParaLancamento's result for this
        /// modality does not reach the file.
        /// </summary>
        private void AdicioneLoteERegistrosPagamentoConcessionaria(ICollection<object> listaDeRegistros)
        {
            EnumModalidadesDePagamentoGenerico[] transacoesDesseRegistro =
            {
                EnumModalidadesDePagamentoGenerico.PagamentoDeConcessionarias
            };
            var pagamentos = ContaCorrente.ListaDePagamentos
                .Where(c => transacoesDesseRegistro.Contains(c.ModalidadeDePagamento)).ToList();
            if (!pagamentos.Any()) return;
            var grupoDePagamento = pagamentos
                .GroupBy(c => new
                {
                    c.ModalidadeDePagamento,
                    c.TipoDePagamento,
                    c.FormaDePagamentoBancoPadraoConsolidado
                })
                .ToList();

            foreach (var pagamentosAgrupado in grupoDePagamento)
            {
                var headerDoLote = ObterRegistroHeaderDoLote(pagamentosAgrupado.Key.ModalidadeDePagamento, pagamentosAgrupado.Key.TipoDePagamento,
                    "030", pagamentosAgrupado.Key.FormaDePagamentoBancoPadraoConsolidado);
                headerDoLote.TipoDoServico = EnumTipoDeServico.Diversos.To<int>();
                headerDoLote.FormaDeLancamento = EnumFormaDePagamento.PagamentoDeContasETributosComCodigoDeBarras.To<int>();

                listaDeRegistros.Add(headerDoLote);
                var numeroSequencialDoRegistro = 1;
                var somatorioDosRegistrosGeradosNoLote = 1;
                var somatorioValoresDeDetalhes = 0M;

                var pagamentosDetalhe = pagamentosAgrupado.ToList();
                foreach (var transacaoDePagamento in pagamentosDetalhe)
                {
                    // One record per bill, so n bills give a trailer count of n + 2. The trailer
                    // value is the sum of ValorDoPagamento.
                    var registroDeSegmentoO =
                        ObterRegistroDeSegmentoO(headerDoLote, numeroSequencialDoRegistro, transacaoDePagamento);
                    listaDeRegistros.Add(registroDeSegmentoO);

                    somatorioDosRegistrosGeradosNoLote++;
                    numeroSequencialDoRegistro++;
                    somatorioValoresDeDetalhes += transacaoDePagamento.ValorDoPagamento;
                }

                // Adicao do Trailer
                var registroTrailerDoLote = ObterRegistroTrailerDeLote(headerDoLote, somatorioDosRegistrosGeradosNoLote, somatorioValoresDeDetalhes);
                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }

        /// <summary>
        /// Barcode taxes also use segment O. SegmentoDeBoleto is part of the grouping key, so
        /// payments of the same modality but different SegmentoDeBoleto land in separate batches.
        /// </summary>
        private void AdicioneLoteERegistrosTributosComCodigoDeBarrasSegmentoO(List<object> listaDeRegistros)
        {
            // The Gps and Gare modalities listed here are separate enum values from
            // PagamentoDeTributosSemCodigoDeBarrasEFgts, which the N1 and N4 builders handle, so
            // the two paths take different payments. DareIcmsSp and Gare both map to the Gare form
            // in ConverterParaLancamento.
            EnumModalidadesDePagamentoGenerico[] transacoesDesseRegistro =
            {
                EnumModalidadesDePagamentoGenerico.TributosComCodigoDeBarras,
                EnumModalidadesDePagamentoGenerico.IptuIssOutrosTributosMunicipais,
                EnumModalidadesDePagamentoGenerico.DarfSimples,
                EnumModalidadesDePagamentoGenerico.Darj,
                EnumModalidadesDePagamentoGenerico.Dpvat,
                EnumModalidadesDePagamentoGenerico.DareIcmsSp,
                EnumModalidadesDePagamentoGenerico.Gare,
                EnumModalidadesDePagamentoGenerico.Gps,
                EnumModalidadesDePagamentoGenerico.Gnre,
                EnumModalidadesDePagamentoGenerico.Ipva
            };
            var pagamentos = ContaCorrente.ListaDePagamentos
                .Where(c => transacoesDesseRegistro.Contains(c.ModalidadeDePagamento)).ToList();
            if (!pagamentos.Any()) return;
            var grupoDePagamento = pagamentos
                .GroupBy(c => new
                {
                    c.ModalidadeDePagamento,
                    c.TipoDePagamento,
                    c.SegmentoDeBoleto,
                    c.FormaDePagamentoBancoPadraoConsolidado
                })
                .ToList();

            foreach (var pagamentosAgrupado in grupoDePagamento)
            {
                // Layout "012". TipoDoServico and FormaDeLancamento stay as derived, so a
                // Fornecedores payment type keeps Fornecedores here, unlike the utility-bill
                // batch.
                var headerDoLote = ObterRegistroHeaderDoLote(pagamentosAgrupado.Key.ModalidadeDePagamento, pagamentosAgrupado.Key.TipoDePagamento, "012", pagamentosAgrupado.Key.FormaDePagamentoBancoPadraoConsolidado);
                listaDeRegistros.Add(headerDoLote);
                var numeroSequencialDoRegistro = 1;
                var somatorioDosRegistrosGeradosNoLote = 1;
                var somatorioValoresDeDetalhes = 0M;

                var pagamentosDetalhe = pagamentosAgrupado.ToList();
                foreach (var transacaoDePagamento in pagamentosDetalhe)
                {
                    var registroDeSegmentoO =
                        ObterRegistroDeSegmentoO(headerDoLote, numeroSequencialDoRegistro, transacaoDePagamento);
                    listaDeRegistros.Add(registroDeSegmentoO);

                    somatorioDosRegistrosGeradosNoLote++;
                    numeroSequencialDoRegistro++;
                    // The trailer adds ValorDoPagamento, the same value that segment O writes into
                    // its own ValorDoPagamento field.
                    somatorioValoresDeDetalhes += transacaoDePagamento.ValorDoPagamento;
                }

                // Adicao do Trailer
                var registroTrailerDoLote = ObterRegistroTrailerDeLote(headerDoLote, somatorioDosRegistrosGeradosNoLote, somatorioValoresDeDetalhes);
                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }

        /// <summary>
        /// DARF without a barcode uses segment N2. The service type is forced to Diversos and the
        /// FormaDeLancamento to DarfNormal.
        /// </summary>
        private void AdicioneLoteERegistrosPagamentoTributosSemCodigoBarrasDarf(ICollection<object> listaDeRegistros)
        {
            EnumModalidadesDePagamentoGenerico[] transacoesDesseRegistro =
            {
                EnumModalidadesDePagamentoGenerico.DarfNormal
            };
            var pagamentos = ContaCorrente.ListaDePagamentos
                .Where(c => transacoesDesseRegistro.Contains(c.ModalidadeDePagamento)).ToList();
            if (!pagamentos.Any()) return;
            var grupoDePagamento = pagamentos
                .GroupBy(c => new
                {
                    c.ModalidadeDePagamento,
                    c.TipoDePagamento,
                    c.FormaDePagamentoBancoPadraoConsolidado
                })
                .ToList();

            foreach (var pagamentosAgrupado in grupoDePagamento)
            {
                // For this modality ConverterParaLancamento already returns DarfNormal, so the
                // FormaDeLancamento overwrite below keeps the same value. Only the TipoDoServico
                // overwrite changes the result, by dropping a Fornecedores or Salarios mapping.
                var headerDoLote = ObterRegistroHeaderDoLote(pagamentosAgrupado.Key.ModalidadeDePagamento, pagamentosAgrupado.Key.TipoDePagamento, "012", pagamentosAgrupado.Key.FormaDePagamentoBancoPadraoConsolidado);
                headerDoLote.TipoDoServico = EnumTipoDeServico.Diversos.To<int>();
                headerDoLote.FormaDeLancamento = EnumFormaDePagamento.DarfNormal.To<int>();

                listaDeRegistros.Add(headerDoLote);
                var numeroSequencialDoRegistro = 1;
                var somatorioDosRegistrosGeradosNoLote = 1;
                var somatorioValoresDeDetalhes = 0M;

                var pagamentosDetalhe = pagamentosAgrupado.ToList();
                foreach (var transacaoDePagamento in pagamentosDetalhe)
                {
                    // One N2 record per DARF. The trailer count is therefore the number of
                    // payments + 2.
                    var registroDeSegmentoN2 =
                        ObterRegistroDeSegmentoN2DarfNormal(headerDoLote, numeroSequencialDoRegistro, transacaoDePagamento);
                    listaDeRegistros.Add(registroDeSegmentoN2);

                    somatorioDosRegistrosGeradosNoLote++;
                    numeroSequencialDoRegistro++;
                    somatorioValoresDeDetalhes += transacaoDePagamento.ValorDoPagamento;
                }

                // Adicao do Trailer
                var registroTrailerDoLote = ObterRegistroTrailerDeLote(headerDoLote, somatorioDosRegistrosGeradosNoLote, somatorioValoresDeDetalhes);
                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }

        /// <summary>
        /// GPS uses segment N1. Only groups whose consolidated form is TributoGps are written.
        /// </summary>
        private void AdicioneLoteERegistrosPagamentoTributosSemCodigoBarrasGps(List<object> listaDeRegistros)
        {
            EnumModalidadesDePagamentoGenerico[] transacoesDesseRegistro =
            {
                EnumModalidadesDePagamentoGenerico.PagamentoDeTributosSemCodigoDeBarrasEFgts
            };
            var pagamentos = ContaCorrente.ListaDePagamentos
                .Where(c => transacoesDesseRegistro.Contains(c.ModalidadeDePagamento)).ToList();
            if (!pagamentos.Any()) return;
            // SegmentoDeBoleto is part of the key, so GPS payments with different SegmentoDeBoleto
            // values become separate batches, each with its own number.
            var grupoDePagamento = pagamentos
                .GroupBy(c => new
                {
                    c.ModalidadeDePagamento,
                    c.TipoDePagamento,
                    c.SegmentoDeBoleto,
                    c.FormaDePagamentoBancoPadraoConsolidado
                })
                .ToList();

            var tributoGps = new List<EnumFormaDePagamentoBancoPadraoConsolidado>
            {
                EnumFormaDePagamentoBancoPadraoConsolidado.TributoGps
            };

            // The filter runs before ObterRegistroHeaderDoLote. A group with any other
            // consolidated form never reaches ConverterFormaDePagamentoTributoBanco, which would
            // throw for it.
            foreach (var pagamentosAgrupado in grupoDePagamento.Where(c => tributoGps.Contains(c.Key.FormaDePagamentoBancoPadraoConsolidado)))
            {
                var headerDoLote = ObterRegistroHeaderDoLote(pagamentosAgrupado.Key.ModalidadeDePagamento, pagamentosAgrupado.Key.TipoDePagamento, "012", pagamentosAgrupado.Key.FormaDePagamentoBancoPadraoConsolidado);
                headerDoLote.TipoDoServico = EnumTipoDeServico.Diversos.To<int>();
                // ConverterParaLancamento already gives Gps for TributoGps, so this keeps the same
                // value. The TipoDoServico line above is the one that changes the header.
                headerDoLote.FormaDeLancamento = EnumFormaDePagamento.Gps.To<int>();

                listaDeRegistros.Add(headerDoLote);
                var numeroSequencialDoRegistro = 1;
                var somatorioDosRegistrosGeradosNoLote = 1;
                var somatorioValoresDeDetalhes = 0M;

                var pagamentosDetalhe = pagamentosAgrupado.ToList();
                foreach (var transacaoDePagamento in pagamentosDetalhe)
                {
                    var registroDeSegmentoN1 =
                        ObterRegistroDeSegmentoN1Gps(headerDoLote, numeroSequencialDoRegistro, transacaoDePagamento);
                    listaDeRegistros.Add(registroDeSegmentoN1);

                    somatorioDosRegistrosGeradosNoLote++;
                    numeroSequencialDoRegistro++;
                    somatorioValoresDeDetalhes += transacaoDePagamento.ValorDoPagamento;
                }

                // Adicao do Trailer
                var registroTrailerDoLote = ObterRegistroTrailerDeLote(headerDoLote, somatorioDosRegistrosGeradosNoLote, somatorioValoresDeDetalhes);
                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }

        /// <summary>
        /// GARE uses segment N4 with layout "043". Its header keeps the service type and
        /// FormaDeLancamento derived from the payment, and ConverterFormaDePagamentoTributoBanco
        /// maps all three GARE forms to Gare.
        /// </summary>
        private void AdicioneLoteERegistrosPagamentoTributosGare(List<object> listaDeRegistros)
        {
            EnumModalidadesDePagamentoGenerico[] transacoesDesseRegistro =
            {
                EnumModalidadesDePagamentoGenerico.PagamentoDeTributosSemCodigoDeBarrasEFgts
            };
            var pagamentos = ContaCorrente.ListaDePagamentos
                .Where(c => transacoesDesseRegistro.Contains(c.ModalidadeDePagamento)).ToList();
            if (!pagamentos.Any()) return;
            var grupoDePagamento = pagamentos
                .GroupBy(c => new
                {
                    c.ModalidadeDePagamento,
                    c.TipoDePagamento,
                    c.SegmentoDeBoleto,
                    c.FormaDePagamentoBancoPadraoConsolidado
                })
                .ToList();

            var tributosGare = new List<EnumFormaDePagamentoBancoPadraoConsolidado>
            {
                EnumFormaDePagamentoBancoPadraoConsolidado.TributoGareSpIcms,
                EnumFormaDePagamentoBancoPadraoConsolidado.TributoGareSpDr,
                EnumFormaDePagamentoBancoPadraoConsolidado.TributoGareSpItCmd,
            };

            // The same filter-before-header order as for GPS. Only the three GARE forms get here,
            // so ConverterFormaDePagamentoTributoBanco, used both in the header and in N4, always
            // returns Gare for these groups.
            foreach (var pagamentosAgrupado in grupoDePagamento.Where(c => tributosGare.Contains(c.Key.FormaDePagamentoBancoPadraoConsolidado)))
            {
                var headerDoLote = ObterRegistroHeaderDoLote(pagamentosAgrupado.Key.ModalidadeDePagamento, pagamentosAgrupado.Key.TipoDePagamento, "043", pagamentosAgrupado.Key.FormaDePagamentoBancoPadraoConsolidado);
                listaDeRegistros.Add(headerDoLote);
                var numeroSequencialDoRegistro = 1;
                var somatorioDosRegistrosGeradosNoLote = 1;
                var somatorioValoresDeDetalhes = 0M;

                var pagamentosDetalhe = pagamentosAgrupado.ToList();
                foreach (var transacaoDePagamento in pagamentosDetalhe)
                {
                    var registroDeSegmentoN1 =
                        ObterRegistroDeSegmentoGare(headerDoLote, numeroSequencialDoRegistro, transacaoDePagamento);
                    listaDeRegistros.Add(registroDeSegmentoN1);

                    somatorioDosRegistrosGeradosNoLote++;
                    numeroSequencialDoRegistro++;
                    somatorioValoresDeDetalhes += transacaoDePagamento.ValorDoPagamento;
                }

                // Adicao do Trailer
                var registroTrailerDoLote = ObterRegistroTrailerDeLote(headerDoLote, somatorioDosRegistrosGeradosNoLote, somatorioValoresDeDetalhes);
                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }

        /// <summary>
        /// Each call takes the next batch number, so calling it only to inspect a header would
        /// still use up a number.
        /// </summary>
        private BancoAsaPag240HeaderLote ObterRegistroHeaderDoLote(EnumModalidadesDePagamentoGenerico modalidadesDePagamentoGenerico,
            EnumTipoDePagamentoGenerico tipoDePagamentoGenerico, string versaoDoLayout,
            EnumFormaDePagamentoBancoPadraoConsolidado formaDePagamentoBancoPadraoConsolidado)
        {
            // The batch number is taken inside the initializer, so if a later call here throws,
            // such as ObterTipoDeInscricao for a payer that is neither CPF nor CNPJ, the number is
            // already used. TipoDeOperacao is always "C" and Ocorrencias is ten zeros. Payer
            // fields get symbols removed but, unlike in the file header, not spaces.
            var headerDoLote = new BancoAsaPag240HeaderLote
            {
                LoteDeServico = ObterProximoNumeroDeLoteDeServico(),
                TipoDeOperacao = "C",
                TipoDoServico = ConverteParaTipoDeServico(tipoDePagamentoGenerico).To<int>(),
                FormaDeLancamento = ConverterParaLancamento(modalidadesDePagamentoGenerico, formaDePagamentoBancoPadraoConsolidado).To<int>(),
                LayoutDoLote = versaoDoLayout,
                TipoDeInscricaoDaEmpresa = ObterTipoDeInscricao(ContaCorrente.Sacado.TipoDeInscricao),
                NumeroInscricaoDaEmpresa = ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos().EmMaiusculo(),
                NumeroConvenio = ContaCorrente.NumeroDoConvenio.RemovaSimbolos(),
                AgenciaMantenedoraDaConta = ContaCorrente.NumeroDaConta.NumeroDaAgencia.RemovaSimbolos(),
                DigitoVerificadorDaAgencia = ContaCorrente.NumeroDaConta.DigitoVerificadorDaAgencia.RemovaSimbolos(),
                NumeroDaContaCorrente = ContaCorrente.NumeroDaConta.NumeroDaConta.RemovaSimbolos(),
                DigitoVerificadorDaConta = ContaCorrente.NumeroDaConta.DigitoVerificadorDaConta.RemovaSimbolos(),
                DigitoVerificadorDaAgenciaConta = string.Empty,
                NomeDaEmpresa = ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Endereco = ContaCorrente.Sacado.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Complemento = ContaCorrente.Sacado.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Cep = ContaCorrente.Sacado.Cep.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Numero = ContaCorrente.Sacado.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Cidade = ContaCorrente.Sacado.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Uf = ContaCorrente.Sacado.Uf.EmMaiusculo().RemovaSimbolos(),
                Ocorrencias = string.Empty.PadLeft(10, '0')
            };
            return headerDoLote;
        }

        /// <summary>
        /// Segment A for credits and transfers. The clearing-house code and the purpose code are
        /// derived from the payment, and both helpers throw on input they cannot map.
        /// </summary>
        private BancoAsaPag240SegmentoA ObterRegistroDeSegmentoA(BancoAsaPag240HeaderLote headerDoLote,
            int numeroSequencialDoLote, TransacaoDePagamento transacaoDePagamento)
        {
            // Payee agency and agency digit are trimmed through ?. so a null stays null. The bank
            // code, account number and account digit are copied as they are. The return-occurrence
            // field is "0" from decimal.Zero in the invariant culture, padded to "0000000000".
            var registroDetalheBanco = new BancoAsaPag240SegmentoA
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistroNoLote = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                CodigoDaInstrucaoParaMovimento =
                    ConverterParaCodigoDeInstrucaoDeMovimento(transacaoDePagamento.CodigoDeInstrucaoDeMovimento),
                CodigoDaCamaraCentralizadora =
                    ObterCodigoDaCamaraCompensacao(transacaoDePagamento.ModalidadeDePagamento),
                CodigoDoBancoFavorecido = transacaoDePagamento.ContaFavorecido.CodigoDoBanco,
                AgenciaMantenedoraDaConta = transacaoDePagamento.ContaFavorecido.NumeroDaAgencia?.Trim(),
                DigitoVerificadorDaAgencia = transacaoDePagamento.ContaFavorecido.DigitoVerificadorDaAgencia?.Trim(),
                NumeroDaContaCorrente = transacaoDePagamento.ContaFavorecido.NumeroDaConta,
                DigitoVerificadorDaConta = transacaoDePagamento.ContaFavorecido.DigitoVerificadorDaConta,
                NomeDoFavorecido = transacaoDePagamento.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                NumeroDoDocumentoDoCliente = transacaoDePagamento.SeuNumero.RemoverAcentos(),
                DataDoPagamento = transacaoDePagamento.DataDePagamento,
                ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,
                CodigoFinalidadeDaTed = ObterFinalidade(transacaoDePagamento),
                Informacao2 = ObterOutrasInformacao2(transacaoDePagamento),
                CodigosDasOcorrenciasParaRetorno = decimal.Zero.ToString(CultureInfo.InvariantCulture).PadLeft(10, '0')
            };
            return registroDetalheBanco;
        }

        /// <summary>
        /// Segment B carries the payee's registration and address. The registration comes from the
        /// third party when BeneficiarioTerceiro is set, and from the Cedente otherwise.
        /// </summary>
        private BancoAsaPag240SegmentoB ObterRegistroDeSegmentoB(BancoAsaPag240HeaderLote headerDoLote,
            int numeroSequencialDoLote, TransacaoDePagamento transacaoDePagamento)
        {
            // The address fields always come from the Cedente, even when BeneficiarioTerceiro is
            // set. Only the registration type and number switch to the third party. The value
            // fields are copied from the payment without any calculation.
            var registroDetalheBanco = new BancoAsaPag240SegmentoB
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistroNoLote = numeroSequencialDoLote,
                TipoDeInscricaoDoFavorecido = ObterTipoInscricaoFavorecido(transacaoDePagamento),
                NumeroDeInscricaoDoFavorecido = ObterInscricaoDoFavorecido(transacaoDePagamento),
                Endereco = transacaoDePagamento.Cedente.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                NumeroDoLocal = transacaoDePagamento.Cedente.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                ComplementoDoLocal = transacaoDePagamento.Cedente.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Bairro = transacaoDePagamento.Cedente.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Cidade = transacaoDePagamento.Cedente.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Cep = transacaoDePagamento.Cedente.Cep.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                SiglaDoEstado = transacaoDePagamento.Cedente.Uf.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                DataDoVencimento = transacaoDePagamento.DataDeVencimento,
                ValorDoDocumento = transacaoDePagamento.ValorDoDocumento,
                ValorDoAbatimento = transacaoDePagamento.ValorDoAbatimento,
                ValorDoDesconto = transacaoDePagamento.ValorDoDesconto,
                ValorDaMora = transacaoDePagamento.ValorDaMora,
                ValorDaMulta = transacaoDePagamento.ValorDaMulta,
                CodigoOuDocumentoDoFavorecido = transacaoDePagamento.CodigoHistoricoDoLancamento
            };
            return registroDetalheBanco;
        }

        /// <summary>
        /// The Pix key type is the enum value written as three digits.
        /// </summary>
        private BancoAsaPag240SegmentoBPix ObterRegistroDeSegmentoBChavePix(BancoAsaPag240HeaderLote headerDoLote,
            int numeroSequencialDoLote, TransacaoDePagamento transacaoDePagamento)
        {
            // The initializer writes the key unchanged. The conditions below then rewrite it for
            // CPF/CNPJ and phone keys. Email and random keys keep the value from ChavePix as
            // given.
            var registroDetalheBanco = new BancoAsaPag240SegmentoBPix
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistroNoLote = numeroSequencialDoLote,
                TipoDeInscricaoDoFavorecido = ObterTipoInscricaoFavorecido(transacaoDePagamento),
                NumeroDeInscricaoDoFavorecido = ObterInscricaoDoFavorecido(transacaoDePagamento),
                TipoChavePix = transacaoDePagamento.TipoChavePix.To<int>().ToString("000"),
                InformacaoComplPix = transacaoDePagamento.Observacoes.RemoverAcentos(),
                ChavePix = transacaoDePagamento.ChavePix
                , TxIdPix = transacaoDePagamento.TxIdPix
            };
            // CPF/CNPJ keys lose punctuation and spaces, so "111.222.333-44" becomes
            // "11122233344". The ?. keeps a null key null.
            if (transacaoDePagamento.TipoChavePix == TipoChavePixEnum.ChaveCpfCnpj)
                registroDetalheBanco.ChavePix = transacaoDePagamento.ChavePix?.RemovaSimbolos().NoSpaces();
            if (transacaoDePagamento.TipoChavePix == TipoChavePixEnum.ChaveTelefone)
                registroDetalheBanco.ChavePix = transacaoDePagamento.ChavePix
                    ?.RemoveCharacter("()-.,", "").NoSpaces();
            // For account-data keys, the key type is replaced with "005". The key field then holds
            // the payee's account type as two digits instead of a Pix key.
            if (transacaoDePagamento.TipoChavePix != TipoChavePixEnum.ChaveDadosBancarios) return registroDetalheBanco;
            // Account-data keys match neither cleanup above. Both key fields are then overwritten:
            // for example, an account type whose enum value is 1 is written as "01", and
            // TipoChavePix becomes "005".
            var tipoChave = "005";
            registroDetalheBanco.TipoChavePix = tipoChave;
            registroDetalheBanco.ChavePix = transacaoDePagamento.ContaFavorecido.TipoConta.To<int>().ToString("D2");
            return registroDetalheBanco;
        }

        private BancoAsaPag240SegmentoA ObterRegistroDeSegmentoAOrdemDePagamentoADisposicao(BancoAsaPag240HeaderLote headerDoLote,
            int numeroSequencialDoLote, TransacaoDePagamento transacaoDePagamento)
        {
            var registroDetalheBanco = new BancoAsaPag240SegmentoA
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistroNoLote = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                CodigoDaInstrucaoParaMovimento =
                    ConverterParaCodigoDeInstrucaoDeMovimento(transacaoDePagamento.CodigoDeInstrucaoDeMovimento),
                CodigoDaCamaraCentralizadora =
                    ObterCodigoDaCamaraCompensacao(transacaoDePagamento.ModalidadeDePagamento),
                NomeDoFavorecido = transacaoDePagamento.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                NumeroDoDocumentoDoCliente = transacaoDePagamento.SeuNumero.RemoverAcentos(),
                DataDoPagamento = transacaoDePagamento.DataDePagamento,
                ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,
                CodigoFinalidadeDaTed = ObterFinalidade(transacaoDePagamento),
                CodigosDasOcorrenciasParaRetorno = decimal.Zero.ToString(CultureInfo.InvariantCulture).PadLeft(10, '0')
            };
            return registroDetalheBanco;
        }

        /// <summary>
        /// The nominal value is read from the barcode. The 10 characters starting at index 9 are
        /// converted as an amount with two decimal places, so for example "0000015075" becomes
        /// 150.75.
        /// </summary>
        private BancoAsaPag240SegmentoJ ObterRegistroDeSegmentoJ(BancoAsaPag240HeaderLote headerDoLote,
            int numeroSequencialDoLote, TransacaoDePagamento transacaoDePagamento)
        {
            // Substring(9, 10) needs at least 19 characters, so a shorter but non-empty barcode
            // throws ArgumentOutOfRangeException. An empty or null barcode uses the paid amount
            // directly.
            var valorNominal = !string.IsNullOrEmpty(transacaoDePagamento.CodigoDeBarras)
                ? transacaoDePagamento.CodigoDeBarras.Substring(9, 10).ConvertTo2Decimal()
                : transacaoDePagamento.ValorDoPagamento;

            // A zero or negative value read from the barcode also falls back to the paid amount.
            if (valorNominal <= decimal.Zero)
            {
                valorNominal = transacaoDePagamento.ValorDoPagamento;
            }

            // Only one of the two adjustments is ever non-zero.
            var valorDescontoMaisAbatimento = valorNominal > transacaoDePagamento.ValorDoPagamento
                ? valorNominal - transacaoDePagamento.ValorDoPagamento
                : decimal.Zero;

            var valorMoraMaisMulta = valorNominal < transacaoDePagamento.ValorDoPagamento
                ? transacaoDePagamento.ValorDoPagamento - valorNominal
                : decimal.Zero;

            // TipoDeMovimento is stored as text, for example "0" for inclusion. J52 copies this
            // string, and the Pix J52 converts it back to an int.
            var registroDetalheBanco = new BancoAsaPag240SegmentoJ
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistroNoLote = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento).ToString(),
                CodigoDaInstrucaoParaMovimento =
                    ConverterParaCodigoDeInstrucaoDeMovimento(transacaoDePagamento.CodigoDeInstrucaoDeMovimento),
                CodigoDeBarras = transacaoDePagamento.CodigoDeBarras.RemovaSimbolos().EmMaiusculo(),
                NomeDoCedente = transacaoDePagamento.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                DataDoVencimento = transacaoDePagamento.DataDeVencimento,
                ValorNominalDoTitulo = valorNominal,
                ValorDoDescontoMaisAbatimento = valorDescontoMaisAbatimento,
                ValorDaMoraMaisMulta = valorMoraMaisMulta,
                DataDoPagamento = transacaoDePagamento.DataDePagamento,
                ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,
                NumeroDoDocumentoEmpresa = transacaoDePagamento.SeuNumero.RemovaSimbolos().EmMaiusculo(),
                CodigosDasOcorrenciasParaRetorno = decimal.Zero.ToString(CultureInfo.InvariantCulture).PadLeft(10, '0')
            };
            return registroDetalheBanco;
        }

        /// <summary>
        /// J52 copies the batch number and movement type from its J.
        /// </summary>
        private object ObterRegistroJ52(TransacaoDePagamento transacaoDePagamento, BancoAsaPag240SegmentoJ bancoAsaPag240SegmentoJ)
        {
            // When BeneficiarioTerceiro is set, the third party fills the beneficiary fields and
            // the Cedente moves to the sacador fields. Otherwise the Cedente is the beneficiary
            // and the sacador fields are null with type "0". The payer fields always come from the
            // account's Sacado.
            var registroDetalheBanco = new BancoAsaPag240SegmentoJ52
            {
                CodigoDoLote = bancoAsaPag240SegmentoJ.LoteDeServico,
                NumeroSequencialDoRegistro = bancoAsaPag240SegmentoJ.NumeroSequencialDoRegistroNoLote + 1,
                TipoDeMovimento = bancoAsaPag240SegmentoJ.TipoDeMovimento,
                TipoDeInscricaoDoPagador = ObterTipoDeInscricao(ContaCorrente.Sacado.TipoDeInscricao).ToString(),
                NumeroDeInscricaoDoPagador = ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos(),
                NomeDoPagador = ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                TipoDeInscricaoDoBeneficiario = ObterTipoInscricaoFavorecido(transacaoDePagamento).ToString(),
                NumeroDeInscricaoDoBeneficiario = ObterNumeroDeInscricaoDoBeneficiarioJ52(transacaoDePagamento),
                NomeDoBeneficiario = ObterNomeDoBeneficiarioJ52(transacaoDePagamento),
                TipoDeInscricaoDoSacador = ObterTipoInscricaoSacador(transacaoDePagamento).ToString(),
                NumeroDeInscricaoDoSacador = ObterNumeroDeInscricaoDoSacadorJ52(transacaoDePagamento),
                NomeDoSacador = ObterNomeDoSacadorJ52(transacaoDePagamento)
            };
            return registroDetalheBanco;
        }

        /// <summary>
        /// The Pix J52 has the same numbering as J52 and carries the QR link and the TxId instead
        /// of sacador data.
        /// </summary>
        private BancoAsaPag240SegmentoJ52Pix ObterRegistroJ52ChavePix(TransacaoDePagamento transacaoDePagamento, BancoAsaPag240SegmentoJ bancoAsaPag240SegmentoJ)
        {
            // The beneficiary name always comes from the Cedente here. ObterRegistroJ52 can use
            // the third party's name instead, while the registration number in both comes from the
            // third party when BeneficiarioTerceiro is set.
            var registroDetalheBanco = new BancoAsaPag240SegmentoJ52Pix
            {
                CodigoDoLote = bancoAsaPag240SegmentoJ.LoteDeServico,
                NumeroSequencialDoRegistro = bancoAsaPag240SegmentoJ.NumeroSequencialDoRegistroNoLote + 1,
                TipoDeMovimento = bancoAsaPag240SegmentoJ.TipoDeMovimento.To<int>(),
                TipoDeInscricaoDoPagador = ObterTipoDeInscricao(ContaCorrente.Sacado.TipoDeInscricao),
                NumeroDeInscricaoDoPagador = ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos(),
                NomeDoPagador = ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                TipoDeInscricaoDoBeneficiario = ObterTipoInscricaoFavorecido(transacaoDePagamento),
                NumeroDeInscricaoDoBeneficiario = ObterNumeroDeInscricaoDoBeneficiarioJ52(transacaoDePagamento),
                NomeDoBeneficiario = transacaoDePagamento.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                LinkUrlPix = transacaoDePagamento.LinkUrlPix,
                TxId = transacaoDePagamento.TxIdPix
            };
            return registroDetalheBanco;
        }

        /// <summary>
        /// Segment O is used both for utility bills and for taxes paid with a barcode.
        /// </summary>
        private BancoAsaPag240SegmentoO ObterRegistroDeSegmentoO(BancoAsaPag240HeaderLote headerDoLote,
            int numeroSequencialDoLote, TransacaoDePagamento transacaoDePagamento)
        {
            // One builder serves two kinds of batch. The header around it differs: "030" with
            // forced service type and form for utilities, and "012" with derived values for
            // barcode taxes. NossoNumero is copied as it is, and the Cedente name is cleaned in a
            // different order than in other segments.
            var registroDetalheBanco = new BancoAsaPag240SegmentoO
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistroNoLote = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                CodigoDaInstrucaoDeMovimento = ConverterParaCodigoDeInstrucaoDeMovimento(transacaoDePagamento.CodigoDeInstrucaoDeMovimento),
                CodigoDeBarras = transacaoDePagamento.CodigoDeBarras.RemovaSimbolos().EmMaiusculo(),
                NomeDaConcessionariaOuOrgaoPublico = transacaoDePagamento.Cedente.Nome.RemoverAcentos().RemovaSimbolos().EmMaiusculo(),
                DataDoVencimento = transacaoDePagamento.DataDeVencimento,
                DataDoPagamento = transacaoDePagamento.DataDePagamento,
                ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,
                NumeroDoDocumentoEmpresa = transacaoDePagamento.SeuNumero.RemovaSimbolos().EmMaiusculo(),
                NumeroDoDocumentoBanco = transacaoDePagamento.NossoNumero,
                CodigosDasOcorrenciasParaRetorno = decimal.Zero.ToString(CultureInfo.InvariantCulture).PadLeft(10, '0')
            };
            return registroDetalheBanco;
        }

        /// <summary>
        /// Segment N2 for DARF. The total comes from ValorDoDocumento, not ValorDoPagamento, while
        /// the batch trailer sums ValorDoPagamento. The two totals can therefore differ.
        /// </summary>
        private BancoAsaPag240SegmentoN2Darf ObterRegistroDeSegmentoN2DarfNormal(BancoAsaPag240HeaderLote headerDoLote,
            int numeroSequencialDoLote, TransacaoDePagamento transacaoDePagamento)
        {
            // The payer's name is written as the contributor name, whatever the payment's
            // contributor registration is. The contributor type arrives as text and is converted
            // back to an int. ValorDaMora fills the interest field, and the tax code is the
            // DarfNormal enum value as text.
            var registroDetalheBanco = new BancoAsaPag240SegmentoN2Darf
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistroNoLote = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                NomeDoContribuinte = ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                DataDeVencimento = transacaoDePagamento.DataDeVencimento,
                ValorDoTotalDoPagamento = transacaoDePagamento.ValorDoDocumento,
                DataDoPagamento = transacaoDePagamento.DataDePagamento,
                NumeroDoDocumentoEmpresa = transacaoDePagamento.SeuNumero.RemoverAcentos().RemovaSimbolos().EmMaiusculo(),
                CodigoDaReceitaDoTributo = transacaoDePagamento.CodigoDaReceita.RemovaSimbolos(),
                NumeroDeReferencia = transacaoDePagamento.NumeroDoDocumento.RemovaSimbolos(),
                PeriodoDeApuracao = transacaoDePagamento.DataReferencia,
                TipoDeIdentificacaoDoContribuinte = ObterTipoInscricaoTributosSemCodigoDeBarras(transacaoDePagamento).To<int>(),
                IdentificacaoDoContribuinte = ObterInscricaoTributosSemCodigoDeBarras(transacaoDePagamento),
                ValorPrincipal = transacaoDePagamento.ValorPrincipal,
                ValorDaMulta = transacaoDePagamento.ValorDaMulta,
                ValorDosJurosEncargos = transacaoDePagamento.ValorDaMora,
                CodigoDaInstrucaoDeMovimento = ConverterParaCodigoDeInstrucaoDeMovimento(transacaoDePagamento.CodigoDeInstrucaoDeMovimento),
                CodigoDeIdentificacaoDoTributo = EnumFormaDePagamento.DarfNormal.To<int>().ToString(),
                CodigosDasOcorrenciasParaRetorno = decimal.Zero.ToString(CultureInfo.InvariantCulture).PadLeft(10, '0')
            };
            return registroDetalheBanco;
        }

        /// <summary>
        /// Segment N1 for GPS. The expected INSS amount is the principal minus other entities, for
        /// example 1000.00 - 150.00 = 850.00.
        /// </summary>
        private BancoAsaPag240SegmentoN1Gps ObterRegistroDeSegmentoN1Gps(BancoAsaPag240HeaderLote headerDoLote,
            int numeroSequencialDoLote, TransacaoDePagamento transacaoDePagamento)
        {
            // The contributor type is written as the text that
            // ObterTipoInscricaoTributosSemCodigoDeBarras returns. ValorDaMora fills the monetary
            // update field. The tax code is the Gps enum value as text.
            var registroDetalheBanco = new BancoAsaPag240SegmentoN1Gps
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistroNoLote = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                NomeDoContribuinte = ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                MesEAnoDeCompetencia = transacaoDePagamento.DataReferencia,
                ValorDoTotalDoPagamento = transacaoDePagamento.ValorDoDocumento,
                DataDoPagamento = transacaoDePagamento.DataDePagamento,
                NumeroDoDocumentoEmpresa = transacaoDePagamento.SeuNumero.RemoverAcentos().RemovaSimbolos().EmMaiusculo(),
                CodigoDaReceitaDoTributo = transacaoDePagamento.CodigoDaReceita.RemovaSimbolos(),
                NumeroDoDocumentoBanco = transacaoDePagamento.NumeroDoDocumento.RemovaSimbolos(),
                TipoDeIdentificacaoDoContribuinte = ObterTipoInscricaoTributosSemCodigoDeBarras(transacaoDePagamento),
                IdentificacaoDoContribuinte = ObterInscricaoTributosSemCodigoDeBarras(transacaoDePagamento),
                ValorDeOutrasEntidades = transacaoDePagamento.ValorOutrasEntidade,
                AtualizacaoMonetaria = transacaoDePagamento.ValorDaMora,
                CodigoDaInstrucaoDeMovimento = ConverterParaCodigoDeInstrucaoDeMovimento(transacaoDePagamento.CodigoDeInstrucaoDeMovimento),
                CodigoDeIdentificacaoDoTributo = EnumFormaDePagamento.Gps.To<int>().ToString(),
                ValorPrevistoDoPagamentoDoInss = transacaoDePagamento.ValorPrincipal - transacaoDePagamento.ValorOutrasEntidade
            };
            // For a third-party payment, the contributor's type, registration and name are
            // replaced with the third party's data.
            if (!transacaoDePagamento.BeneficiarioTerceiro) return registroDetalheBanco;

            // TipoInscricaoTerceiro goes through ObterTipoDeInscricaoContribuinteTributos, so a
            // third party that is neither CPF nor CNPJ throws. The registration and name use ?. so
            // a missing value is written as null.
            registroDetalheBanco.TipoDeIdentificacaoDoContribuinte = ObterTipoDeInscricaoContribuinteTributos(transacaoDePagamento.TipoInscricaoTerceiro).To<int>().ToString();
            registroDetalheBanco.IdentificacaoDoContribuinte = transacaoDePagamento.InscricaoTerceiro?.RemoverAcentos().RemovaEspacos().RemovaSimbolos();
            registroDetalheBanco.NomeDoContribuinte = transacaoDePagamento.NomeDoTerceiro?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            return registroDetalheBanco;
        }

        /// <summary>
        /// Segment N4 for GARE. The revenue code is left-padded to 4 characters and cut to its
        /// first 4, so "12" becomes "0012" and "123456" becomes "1234".
        /// </summary>
        private BancoAsaPag240SegmentoN4Gare ObterRegistroDeSegmentoGare(BancoAsaPag240HeaderLote headerDoLote,
            int numeroSequencialDoLote, TransacaoDePagamento transacaoDePagamento)
        {
            // The contributor type comes from the payer's registration, not from the payment, and
            // throws unless it is CPF or CNPJ. InscricaoEstadual is cleaned through ?. so a
            // missing one stays null. The caller's filter keeps the tax code at Gare. This segment
            // writes ValorDoPagamento as the total, which is the same value the trailer sums.
            var registroDetalheBanco = new BancoAsaPag240SegmentoN4Gare
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistroNoLote = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                CodigoDaInstrucaoDeMovimento = ConverterParaCodigoDeInstrucaoDeMovimento(transacaoDePagamento.CodigoDeInstrucaoDeMovimento),
                DataDoPagamento = transacaoDePagamento.DataDePagamento,
                NumeroDoDocumentoEmpresa = transacaoDePagamento.SeuNumero.RemoverAcentos(),
                CodigoDaReceitaDoTributo = transacaoDePagamento.CodigoDaReceita.RemovaSimbolos().PadLeft(4, '0').Substring(0, 4),
                DataDeVencimento = transacaoDePagamento.DataDeVencimento,
                TipoDeIdentificacaoDoContribuinte = ObterTipoDeInscricaoContribuinteTributos(ContaCorrente.Sacado.TipoDeInscricao),
                InscricaoEstadual = ContaCorrente.Sacado.InscricaoEstadual?.RemovaSimbolos().RemovaEspacos(),
                IdentificacaoDoContribuinte = ObterInscricaoTributosSemCodigoDeBarras(transacaoDePagamento),
                PeriodoDeReferencia = transacaoDePagamento.DataReferencia,
                NomeDoContribuinte = ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                CodigoDeIdentificacaoDoTributo = ConverterFormaDePagamentoTributoBanco(transacaoDePagamento.FormaDePagamentoBancoPadraoConsolidado).To<int>(),
                ValorDaReceita = transacaoDePagamento.ValorPrincipal,
                ValorDoTotalDoPagamento = transacaoDePagamento.ValorDoPagamento,
                ValorDaMulta = transacaoDePagamento.ValorDaMulta,
                ValorDosJurosEncargos = transacaoDePagamento.ValorDaMora,
                NumeroDaParcela = transacaoDePagamento.NumeroParcelaNotificacao,
                DividaAtiva = transacaoDePagamento.DividaAtivaEtiqueta.ToString()
            };
            return registroDetalheBanco;
        }

        /// <summary>
        /// Adds 1 to the caller's count for the trailer record itself.
        /// </summary>
        private static BancoAsaPag240TrailerDeLote ObterRegistroTrailerDeLote(BancoAsaPag240HeaderLote headerDoLote, int quantidadeRegistrosNoLote, decimal somatarioDeRegistrosDoLote)
        {
            // Example: a count of 5 from the caller is written as 6. "N2" formats 1234.5 as
            // "1,234.50" or "1.234,50" depending on the current culture, and removing commas and
            // dots gives "123450" in both cases. The result therefore relies on the current
            // culture using only commas and dots as separators.
            var registroTrailerDeLote = new BancoAsaPag240TrailerDeLote
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                QuantidadeDeRegistrosDoLote = quantidadeRegistrosNoLote + 1,
                SomatoriaDosValores = somatarioDeRegistrosDoLote.ToString("N2").Replace(",", "").Replace(".", ""),
                CodigosDasOcorrenciasParaRetorno = string.Empty.PadLeft(10, '0')
            };
            return registroTrailerDeLote;
        }

        /// <summary>
        /// Only CPF (1) and CNPJ (2) are accepted. Any other registration type throws.
        /// </summary>
        private int ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico tipoDeInscricao)
        {
            switch (tipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return 1;
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return 2;
                default:
                    throw new ArgumentOutOfRangeException(nameof(tipoDeInscricao), tipoDeInscricao, null);
            }
        }

        private int ObterProximoNumeroDeLoteDeServico()
        {
            return ++_codigoSequencialParaLoteDeServico;
        }
        /// <summary>
        /// Compares the raw FormaDeLancamento number, so it depends on the numeric value of the
        /// enum that was stored. It is applied only to the credit/DOC/TED batch.
        /// </summary>
        private static void AlterarTipoServicoSeNecessario(BancoAsaPag240HeaderLote headerDoLote)
        {
            // Any other stored value leaves TipoDoServico as ConverteParaTipoDeServico set it.
            // Because this runs after the initializer, it wins over that mapping whenever the
            // value matches.
            if (headerDoLote.FormaDeLancamento == 5) headerDoLote.TipoDoServico = 98;
        }
        /// <summary>
        /// Every payment type other than suppliers or salaries maps to Diversos.
        /// </summary>
        private EnumTipoDeServico ConverteParaTipoDeServico(EnumTipoDePagamentoGenerico transacaoTipoDePagamento)
        {
            switch (transacaoTipoDePagamento)
            {
                case EnumTipoDePagamentoGenerico.Fornecedores:
                    return EnumTipoDeServico.Fornecedores;
                case EnumTipoDePagamentoGenerico.Salarios:
                    return EnumTipoDeServico.Salarios;
                default:
                    return EnumTipoDeServico.Diversos;
            }
        }

        /// <summary>
        /// For both TED types, only TedOutraTitularidade maps to a transfer to another bank. Every
        /// other consolidated form becomes a same-holder transfer.
        /// </summary>
        private EnumFormaDePagamento? ConverterParaLancamento(EnumModalidadesDePagamentoGenerico modalidadesDePagamento, EnumFormaDePagamentoBancoPadraoConsolidado formaDePagamentoBancoPadraoConsolidado)
        {
            // Every modality that a batch builder above selects has a case here. The default
            // branch is therefore reached only by modalities no builder writes, and it throws a
            // plain Exception that names the modality.
            switch (modalidadesDePagamento)
            {
                case EnumModalidadesDePagamentoGenerico.CreditoEmContaCorrente:
                case EnumModalidadesDePagamentoGenerico.CreditoEmContaRealTime:
                    return EnumFormaDePagamento.CreditoEmContaCorrenteDoProprioBanco;
                case EnumModalidadesDePagamentoGenerico.CreditoEmContaPoupanca:
                    return EnumFormaDePagamento.CreditoEmContaPoupanca;
                case EnumModalidadesDePagamentoGenerico.DocCompe:
                    return EnumFormaDePagamento.TransferenciasOutrosBancos;
                case EnumModalidadesDePagamentoGenerico.TedCip:
                    return formaDePagamentoBancoPadraoConsolidado == EnumFormaDePagamentoBancoPadraoConsolidado.TedOutraTitularidade ? EnumFormaDePagamento.TransferenciasOutrosBancos : EnumFormaDePagamento.TransferenciaContaPoupancaDoMesmoTitular;
                case EnumModalidadesDePagamentoGenerico.TedStr:
                    return formaDePagamentoBancoPadraoConsolidado == EnumFormaDePagamentoBancoPadraoConsolidado.TedOutraTitularidade? EnumFormaDePagamento.TransferenciasOutrosBancos : EnumFormaDePagamento.TransferenciaContaPoupancaDoMesmoTitular;
                case EnumModalidadesDePagamentoGenerico.PixTransferenciaProprioBanco:
                case EnumModalidadesDePagamentoGenerico.PixTransferenciaOutroBanco:
                    return EnumFormaDePagamento.PixTransferencia;
                case EnumModalidadesDePagamentoGenerico.ChequeDeOrdemDePagamento:
                    return EnumFormaDePagamento.ChequePagamentoAdministrativo;
                case EnumModalidadesDePagamentoGenerico.OrdemDePagamentoADisposição:
                    return EnumFormaDePagamento.OrdemDePagamento;
                case EnumModalidadesDePagamentoGenerico.TituloBancarioTerceiros:
                    return EnumFormaDePagamento.LiquidacaoDeTitulosDeOutrosBancos;
                case EnumModalidadesDePagamentoGenerico.TituloBancarioProprioBanco:
                    return EnumFormaDePagamento.LiquidacaoDeTitulosEmCarteiraDeCobrançaProprioBanco;
                case EnumModalidadesDePagamentoGenerico.PixQrCodeProprioBanco:
                case EnumModalidadesDePagamentoGenerico.PixQrCodeOutroBanco:
                    return EnumFormaDePagamento.PixQrCode;
                case EnumModalidadesDePagamentoGenerico.PagamentoDeConcessionarias:
                    return EnumFormaDePagamento.PagamentoDeConcessionarias;
                case EnumModalidadesDePagamentoGenerico.TributosComCodigoDeBarras:
                case EnumModalidadesDePagamentoGenerico.Gnre:
                    return EnumFormaDePagamento.GnreETributosComCodigoDeBarras;
                case EnumModalidadesDePagamentoGenerico.DarfSimples:
                    return EnumFormaDePagamento.DarfSimples;
                case EnumModalidadesDePagamentoGenerico.Darj:
                    return EnumFormaDePagamento.Darj;
                case EnumModalidadesDePagamentoGenerico.Dpvat:
                    return EnumFormaDePagamento.Dpvat;
                case EnumModalidadesDePagamentoGenerico.DarfNormal:
                    return EnumFormaDePagamento.DarfNormal;
                case EnumModalidadesDePagamentoGenerico.DareIcmsSp:
                case EnumModalidadesDePagamentoGenerico.Gare:
                    return EnumFormaDePagamento.Gare;
                case EnumModalidadesDePagamentoGenerico.Gps:
                    return EnumFormaDePagamento.Gps;
                case EnumModalidadesDePagamentoGenerico.Ipva:
                    return EnumFormaDePagamento.Ipva;
                case EnumModalidadesDePagamentoGenerico.IptuIssOutrosTributosMunicipais:
                    return EnumFormaDePagamento.IptuIssOutrosTributosMunicipais;
                case EnumModalidadesDePagamentoGenerico.Fgts:
                    return EnumFormaDePagamento.Fgts;
                // For this modality, the consolidated form alone decides between GPS and GARE.
                case EnumModalidadesDePagamentoGenerico.PagamentoDeTributosSemCodigoDeBarrasEFgts:
                    return ConverterFormaDePagamentoTributoBanco(formaDePagamentoBancoPadraoConsolidado);
                default:
                    throw new Exception($"Modalidade de Pagamento {modalidadesDePagamento} não convertida para forma de lançamento");
            }
        }

        /// <summary>
        /// Only the GPS and the three GARE consolidated forms are accepted. Anything else throws.
        /// </summary>
        private EnumFormaDePagamento? ConverterFormaDePagamentoTributoBanco(EnumFormaDePagamentoBancoPadraoConsolidado formaDePagamentoBancoPadraoConsolidado)
        {
            switch (formaDePagamentoBancoPadraoConsolidado)
            {
                case EnumFormaDePagamentoBancoPadraoConsolidado.TributoGps:
                    return EnumFormaDePagamento.Gps;
                case EnumFormaDePagamentoBancoPadraoConsolidado.TributoGareSpIcms:
                case EnumFormaDePagamentoBancoPadraoConsolidado.TributoGareSpDr:
                case EnumFormaDePagamentoBancoPadraoConsolidado.TributoGareSpItCmd:
                    return EnumFormaDePagamento.Gare;
                default:
                    throw new Exception($"Forma de Pagamento {formaDePagamentoBancoPadraoConsolidado} não convertida para forma de pagamento banco");
            }
        }

        /// <summary>
        /// Virtual so that a subclass can map movement types differently. Inclusion is 0,
        /// alteration is 5, exclusion is 9.
        /// </summary>
        protected virtual int ConverterParaTipoDeMovimento(EnumTiposDeMovimentoGenerico tipoDeMovimento)
        {
            switch (tipoDeMovimento)
            {
                case EnumTiposDeMovimentoGenerico.Alteracao: return 5;
                case EnumTiposDeMovimentoGenerico.Exclusao: return 9;
                case EnumTiposDeMovimentoGenerico.Inclusao: return 0;
                default:
                    throw new Exception($"Tipo de Movimento {tipoDeMovimento} não convertida para Tipo de Movimento do Banco Asa");
            }
        }

        /// <summary>
        /// Codes are two-character strings. An unmapped instruction throws.
        /// </summary>
        private static string ConverterParaCodigoDeInstrucaoDeMovimento(EnumCodigosDoMovimentoGenerico codigoDeInstrucaoDeMovimento)
        {
            // Every segment that carries an instruction code (A in both forms, J, O, N1, N2 and
            // N4) uses this same mapping, so a new generic code needs only one case here.
            switch (codigoDeInstrucaoDeMovimento)
            {
                case EnumCodigosDoMovimentoGenerico.InclusaoDePagamento: return "00";
                case EnumCodigosDoMovimentoGenerico.AutorizaAgendamento: return "14";
                case EnumCodigosDoMovimentoGenerico.DesautorizaAgendamento: return "10";
                case EnumCodigosDoMovimentoGenerico.InclusaoDePagamentoPendente: return "09";
                case EnumCodigosDoMovimentoGenerico.ReAutorizarAgendamento: return CodigoParaCreditoEmContaPoupanca;
                case EnumCodigosDoMovimentoGenerico.ExclusaoDePagamento: return "99";
                default: throw new Exception($"Instrucao de Movimento {codigoDeInstrucaoDeMovimento} não convertida para Instrucao De Movimento do Banco Asa");
            }
        }

        /// <summary>
        /// Only current account, real-time credit, savings, cheque, payment order, DOC, both TED
        /// types and Pix transfers have a clearing-house code. Any other modality reaching segment
        /// A throws here.
        /// </summary>
        private int ObterCodigoDaCamaraCompensacao(EnumModalidadesDePagamentoGenerico modalidadeDePagamento)
        {
            switch (modalidadeDePagamento)
            {
                case EnumModalidadesDePagamentoGenerico.CreditoEmContaCorrente:
                case EnumModalidadesDePagamentoGenerico.CreditoEmContaRealTime:
                case EnumModalidadesDePagamentoGenerico.CreditoEmContaPoupanca:
                case EnumModalidadesDePagamentoGenerico.ChequeDeOrdemDePagamento:
                case EnumModalidadesDePagamentoGenerico.OrdemDePagamentoADisposição:
                    return EnumDeCodigoCamaraCompensacaoBancoAsa.Cc.To<int>();
                case EnumModalidadesDePagamentoGenerico.DocCompe:
                    return EnumDeCodigoCamaraCompensacaoBancoAsa.Doc.To<int>();
                case EnumModalidadesDePagamentoGenerico.TedCip:
                case EnumModalidadesDePagamentoGenerico.TedStr:
                    return EnumDeCodigoCamaraCompensacaoBancoAsa.TedCip.To<int>();
                case EnumModalidadesDePagamentoGenerico.PixTransferenciaProprioBanco:
                case EnumModalidadesDePagamentoGenerico.PixTransferenciaOutroBanco:
                    return EnumDeCodigoCamaraCompensacaoBancoAsa.Pix.To<int>();
                default:
                    throw new ArgumentOutOfRangeException(nameof(modalidadeDePagamento), modalidadeDePagamento, null);
            }
        }

        /// <summary>
        /// A purely numeric purpose is returned as it is, with no cut to 5 digits.
        /// </summary>
        private static string ObterFinalidade(TransacaoDePagamento transacaoDePagamento)
        {
            if (transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco.EhSomenteNumeros())
                return transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco;

            // Examples: "10-CREDITO" gives "10", "1234567-X" gives "12345", and "A-10" throws
            // because the first part is not only digits. A value with several hyphens, such as
            // "10-A-B", still gives "10".
            string[] partesDaFinalidade = transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco.Split(CaractereHifen);

            // Text with no hyphen throws, naming the purpose and the document.
            if (partesDaFinalidade.Length <= 1)
                throw new Exception(
                    $"Finalidade [{transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco}] do Documento [{transacaoDePagamento.SeuNumero}] não permitida!");

            if (!partesDaFinalidade[0].EhSomenteNumeros())
                throw new Exception(
                    $"Finalidade [{transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco}] do Documento [{transacaoDePagamento.SeuNumero}] não permitida!");

            return partesDaFinalidade[0].Length > TamanhoFinalidadeLayout
                ? partesDaFinalidade[0].Substring(0, 5)
                : partesDaFinalidade[0];
        }

        /// <summary>
        /// Uses the third party's registration type when BeneficiarioTerceiro is set, and the
        /// Cedente's otherwise. Both are limited to CPF or CNPJ.
        /// </summary>
        private int ObterTipoInscricaoFavorecido(TransacaoDePagamento transacaoDePagamento)
        {
            return transacaoDePagamento.BeneficiarioTerceiro
                ? ObterTipoDeInscricao(transacaoDePagamento.TipoInscricaoTerceiro)
                : ObterTipoDeInscricao(transacaoDePagamento.Cedente.TipoDeInscricao);
        }

        /// <summary>
        /// Removes symbols only. Unlike the J52 helpers it adds no padding, so a registration is
        /// written with the length it has after cleanup.
        /// </summary>
        private static string ObterInscricaoDoFavorecido(TransacaoDePagamento transacaoDePagamento)
        {
            return !transacaoDePagamento.BeneficiarioTerceiro
                        ? transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos()
                        : transacaoDePagamento.InscricaoTerceiro?.RemovaSimbolos();

        }
        /// <summary>
        /// Returns "11" for savings-account credits and null for every other modality.
        /// </summary>
        private string ObterOutrasInformacao2(TransacaoDePagamento transacaoDePagamento)
        {
            var valorOutrasInformacao2 = transacaoDePagamento.ModalidadeDePagamento ==
                                         EnumModalidadesDePagamentoGenerico.CreditoEmContaPoupanca
                ? CodigoParaCreditoEmContaPoupanca
                : null;
            return valorOutrasInformacao2;
        }

        /// <summary>
        /// For a third-party payment with a blank third-party name, the Cedente's name is used.
        /// </summary>
        private string ObterNomeDoBeneficiarioJ52(TransacaoDePagamento transacaoDePagamento)
        {
            // Names are trimmed before the upper-case, accent and symbol cleanup. A null name
            // passes through the ?. chain and is returned as null.
            return !transacaoDePagamento.BeneficiarioTerceiro
                ? transacaoDePagamento.Cedente.Nome?.Trim().EmMaiusculo().RemoverAcentos().RemovaSimbolos()
                : string.IsNullOrEmpty(transacaoDePagamento.NomeDoTerceiro?.Trim())
                    ? transacaoDePagamento.Cedente.Nome?.Trim().EmMaiusculo().RemoverAcentos().RemovaSimbolos()
                    : transacaoDePagamento.NomeDoTerceiro?.Trim().EmMaiusculo().RemoverAcentos().RemovaSimbolos();
        }

        /// <summary>
        /// Returns 0 when the payment is not for a third party, so the J52 sacador type field is
        /// written as "0".
        /// </summary>
        private int ObterTipoInscricaoSacador(TransacaoDePagamento transacaoDePagamento)
        {
            // For a third-party payment the Cedente is the sacador, so its type is used.
            // ObterTipoDeInscricao limits that type to CPF or CNPJ and throws for anything else.
            return transacaoDePagamento.BeneficiarioTerceiro
                ? ObterTipoDeInscricao(transacaoDePagamento.Cedente.TipoDeInscricao)
                : 0;
        }

        /// <summary>
        /// Returns null when there is no third party. Otherwise it returns the Cedente's cleaned
        /// name, which matches the sacador type and number chosen by the two helpers next to it.
        /// </summary>
        private string ObterNomeDoSacadorJ52(TransacaoDePagamento transacaoDePagamento)
        {
            return !transacaoDePagamento.BeneficiarioTerceiro
                ? null
                : transacaoDePagamento.Cedente.Nome?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
        }

        /// <summary>
        /// A CPF is left-padded with zeros to 11 digits and right-padded with spaces to 14. A CNPJ
        /// is left-padded with zeros to 15.
        /// </summary>
        private string ObterNumeroDeInscricaoDoSacadorJ52(TransacaoDePagamento transacaoDePagamento)
        {
            // Any type other than CNPJ takes the CPF padding, not only CPF itself. For example,
            // "12345678909" stays at 11 digits followed by 3 spaces, and a 14-digit CNPJ gets one
            // leading zero to reach 15.
            return !transacaoDePagamento.BeneficiarioTerceiro
                ? null
                : transacaoDePagamento.Cedente.TipoDeInscricao != EnumTipoDeInscricaoGenerico.Cnpj
                    ? transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos().PadLeft(11, '0').PadRight(14, ' ')
                    : transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos().PadLeft(15, '0');
        }

        /// <summary>
        /// The same padding rules as for the sacador. The source is the third party when
        /// BeneficiarioTerceiro is set, otherwise the Cedente.
        /// </summary>
        private static string ObterNumeroDeInscricaoDoBeneficiarioJ52(TransacaoDePagamento transacaoDePagamento)
        {
            // Example: a CPF cleaned to 10 digits gets one leading zero, reaching 11 digits, and
            // then 3 trailing spaces, for 14 characters in all. The type check uses
            // TipoInscricaoTerceiro for a third party and the Cedente's type otherwise.
            return transacaoDePagamento.BeneficiarioTerceiro
                ? transacaoDePagamento.TipoInscricaoTerceiro != EnumTipoDeInscricaoGenerico.Cnpj
                    ? transacaoDePagamento.InscricaoTerceiro?.RemovaSimbolos().PadLeft(11, '0').PadRight(14, ' ')
                    : transacaoDePagamento.InscricaoTerceiro?.RemovaSimbolos().PadLeft(15, '0')
                : transacaoDePagamento.Cedente.TipoDeInscricao != EnumTipoDeInscricaoGenerico.Cnpj
                    ? transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos().PadLeft(11, '0').PadRight(14, ' ')
                    : transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos().PadLeft(15, '0');
        }

        /// <summary>
        /// Sources are tried in order: parcel/notification number, then the CEI when
        /// IdentificacaoContribuite is 4, then the contributor's registration, then the payer's.
        /// </summary>
        private string ObterInscricaoTributosSemCodigoDeBarras(TransacaoDePagamento transacaoDePagamento)
        {
            // A parcel or notification number wins over every other source. With a non-zero
            // IdentificacaoContribuite, "1234" becomes "00000000001234". With 0 it becomes "1234"
            // followed by ten spaces.
            if (!string.IsNullOrEmpty(transacaoDePagamento.NumeroParcelaNotificacao?.Trim()))
                return transacaoDePagamento.IdentificacaoContribuite != 0
                    ? transacaoDePagamento.NumeroParcelaNotificacao?.RemovaSimbolos().RemovaEspacos().PadLeft(14, '0')
                    : transacaoDePagamento.NumeroParcelaNotificacao?.RemovaSimbolos().RemovaEspacos().PadRight(14, ' ');
            // The payer's CodigoCei is returned as it is stored, with no cleanup or padding,
            // unlike the other branches.
            if (transacaoDePagamento.IdentificacaoContribuite == 4)
                return ContaCorrente.Sacado.CodigoCei;
            // Any type other than CPF is zero-padded on the left to 14. A CPF is space-padded on
            // the right to 14.
            return !string.IsNullOrEmpty(transacaoDePagamento.InscricaoDoContribuinte?.RemovaSimbolos())
                ? transacaoDePagamento.TipoInscricaoContribuinte != EnumTipoDeInscricaoGenerico.Cpf
                    ? transacaoDePagamento.InscricaoDoContribuinte?.RemovaSimbolos().RemovaEspacos().PadLeft(14, '0')
                    : transacaoDePagamento.InscricaoDoContribuinte?.RemovaSimbolos().RemovaEspacos().PadRight(14, ' ')
                : ContaCorrente.Sacado.TipoDeInscricao != EnumTipoDeInscricaoGenerico.Cpf
                    ? ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos().RemovaEspacos().PadLeft(14, '0')
                    : ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos().RemovaEspacos().PadRight(14, ' ');
        }

        /// <summary>
        /// IdentificacaoContribuite values -1 and -2 mean "not set". Every other value is cast
        /// directly to the registration enum.
        /// </summary>
        private string ObterTipoInscricaoTributosSemCodigoDeBarras(TransacaoDePagamento transacaoDePagamento)
        {
            // When IdentificacaoContribuite is unset, TipoInscricaoContribuinte is used unless it
            // is NaoInformado or Padrao. In that last case the payer's type is used, through
            // ObterTipoDeInscricaoContribuinteTributos, which throws unless the type is CPF or
            // CNPJ.
            if (transacaoDePagamento.IdentificacaoContribuite != -1 &&
                transacaoDePagamento.IdentificacaoContribuite != -2)
                return ObterTipoDeInscricaoContribuinte(transacaoDePagamento.IdentificacaoContribuite);
            return transacaoDePagamento.TipoInscricaoContribuinte != EnumTipoDeInscricaoGenerico.NaoInformado
                   && transacaoDePagamento.TipoInscricaoContribuinte != EnumTipoDeInscricaoGenerico.Padrao
                ? ObterTipoDeInscricaoContribuinte(transacaoDePagamento.TipoInscricaoContribuinte.To<int>())
                : ObterTipoDeInscricaoContribuinteTributos(ContaCorrente.Sacado.TipoDeInscricao).ToString();
        }

        /// <summary>
        /// Converts the generic type to this bank's contributor code as text. Types without a
        /// mapping throw with the enum's description.
        /// </summary>
        private string ObterTipoDeInscricaoContribuinte(int tipoInscricaoContribuinte)
        {
            // The cast accepts any integer, so only the switch below decides which values are
            // valid. Both callers pass either IdentificacaoContribuite or the enum value of
            // TipoInscricaoContribuinte.
            var tipoInscricao = (EnumTipoDeInscricaoGenerico)tipoInscricaoContribuinte;
            switch (tipoInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cei:
                    return EnumTipoInscricaoContibuinteBancoAsa.CEI.To<int>().ToString();
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return EnumTipoInscricaoContibuinteBancoAsa.CNPJ.To<int>().ToString();
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return EnumTipoInscricaoContibuinteBancoAsa.CPF.To<int>().ToString();
                case EnumTipoDeInscricaoGenerico.Nb:
                    return EnumTipoInscricaoContibuinteBancoAsa.NB.To<int>().ToString();
                case EnumTipoDeInscricaoGenerico.NTitulo:
                    return EnumTipoInscricaoContibuinteBancoAsa.NTitulo.To<int>().ToString();
                case EnumTipoDeInscricaoGenerico.PisPasep:
                    return EnumTipoInscricaoContibuinteBancoAsa.NITPISPASEP.To<int>().ToString();
                case EnumTipoDeInscricaoGenerico.Referencia:
                    return EnumTipoInscricaoContibuinteBancoAsa.REFERENCIA.To<int>().ToString();
                case EnumTipoDeInscricaoGenerico.Debcad:
                    return EnumTipoInscricaoContibuinteBancoAsa.DEBCAD.To<int>().ToString();
                default:
                    throw new ArgumentOutOfRangeException(nameof(tipoInscricao), tipoInscricao.GetDescription(), null);
            }
        }

        /// <summary>
        /// Only CPF and CNPJ are accepted as contributor types here. Other types throw.
        /// </summary>
        private int ObterTipoDeInscricaoContribuinteTributos(EnumTipoDeInscricaoGenerico tipoDeInscricao)
        {
            switch (tipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return EnumTipoInscricaoContibuinteBancoAsa.CPF.To<int>();
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return EnumTipoInscricaoContibuinteBancoAsa.CNPJ.To<int>();
                default:
                    throw new ArgumentOutOfRangeException(nameof(tipoDeInscricao), tipoDeInscricao, null);
            }
        }
    }
}
