/*
 * Builds a CNAB240 payment remittance by turning the current account's payment list
 * (ContaCorrente.ListaDePagamentos) into one flat, ordered list of record objects, which a
 * FileHelpers MultiRecordEngine writes. CrieListaDeRegistros adds the file header, then each
 * payment family in a fixed order, then the file trailer. Each family filters payments by
 * modality, groups them, and emits a batch header, its detail segments and a batch trailer for
 * each group. Batch numbers come from a private counter that each batch header consumes, so batch
 * numbering follows the order in which the family methods run. CorrigirArquivosQuandoNecessario
 * then rewrites the written file so that its last line has no line terminator.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using MeldeVel.Infra.Arquivos.Pagamento.Hsbc269.CNAB240.Enumeradores;
using MeldeVel.Infra.Arquivos.Pagamento.Hsbc269.CNAB240.Registros;
using MeldeVel.Infra.Arquivos.Manipuladores;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;
using MeldeVel.Infra.Arquivos.Pagamento.Hsbc269.CNAB240.Registros.Lote1;
using MeldeVel.Infra.Arquivos.Pagamento.Hsbc269.CNAB240.Registros.Lote2;
using MeldeVel.Infra.Arquivos.Pagamento.Hsbc269.CNAB240.Registros.Lote3;
using MeldeVel.Infra.Arquivos.Pagamento.Hsbc269.CNAB240.Registros.Lote4;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Pagamento.CNAB240;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Tipos.Extensoes;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.Hsbc269.CNAB240
{
    /// <summary>
    /// Remittance generator for this bank's CNAB240 payment layout; the base class supplies
    /// ContaCorrente, whose payer data, account data and payment list feed every record built here.
    /// </summary>
    public class Hsbc269Cnab240Remessa : BaseGeradorDeArquivoDeRemessa
    {
        public Hsbc269Cnab240Remessa()
        {
            // The layout object is assigned in the constructor so it is set before any record is
            // generated.
            LayoutBancario = new Hsbc269Cnab240Layout();
        }

        /// <summary>
        /// Batch counter shared by every batch method; it starts at 0 and only
        /// ObterProximoNumeroDeLoteDeServico changes it, so nothing here resets it between runs on
        /// the same instance.
        /// </summary>
        int _codigoSequencialParaLoteDeServico;

        /// <summary>
        /// Separator used to split finalidade texts such as "10-Description", where the number
        /// before the hyphen is the code that gets parsed.
        /// </summary>
        const char CaractereHifen = '-';
        public const string N1Gps = "17";
        /// <summary>
        /// Written as CodigoDoTributo in every N2 DARF segment.
        /// </summary>
        public const string N2DarfNormal = "16";
        /// <summary>
        /// Returned by ConvertaEnumeradorDeFinalidadeDoc for savings-account credits.
        /// </summary>
        public const string Onze = "11";
        /// <summary>
        /// Returned by ConvertaEnumeradorDeFinalidadeDoc for current-account credits.
        /// </summary>
        public const string ZeroUm = "01";

        #region Registros de geração do Arquivo

        /// <summary>
        /// Registers every record class the list builders below can put into the record list, so
        /// the engine can recognise and write each object it is given.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            var engine = new MultiRecordEngine(
                typeof(Hsbc269Cnab240RegistroHeaderArquivo),
                typeof(Hsbc269Cnab240RegistroTrailerDoArquivo),
                typeof(Hsbc269Cnab240RegistroHeaderDoLote),
                typeof(Hsbc269Cnab240RegistroHeaderDoLote1),
                typeof(Hsbc269Cnab240RegistroTrailerDoLote),
                typeof(Hsbc269Cnab240DetalheSegmentoA),
                typeof(Hsbc269Cnab240DetalheSegmentoB),
                typeof(Hsbc269Cnab240DetalheSegmentoBPix),
                typeof(Hsbc269Cnab240DetalheSegmentoJ),
                typeof(Hsbc269Cnab240DetalheSegmentoJ52),
                typeof(Hsbc269Cnab240DetalheSegmentoJ52Pix),
                typeof(Hsbc269Cnab240DetalheSegmentoN1GPS),
                typeof(Hsbc269Cnab240DetalheSegmentoN2DarfNormal),
                typeof(Hsbc269Cnab240DetalheSegmentoW),
                typeof(Hsbc269Cnab240DetalheSegmentoO));
            return engine;
        }

        #endregion

        /// <summary>
        /// Pre-increments and then formats the counter, so the first batch header gets "1", the
        /// second "2", and so on; each call permanently uses up a number.
        /// </summary>
        string ObterProximoNumeroDeLoteDeServico()
        {
            _codigoSequencialParaLoteDeServico++;
            return _codigoSequencialParaLoteDeServico.ToString();
        }

        #region Adicionando Registros na Lista de Registros do Arquivo

        /// <summary>
        /// The trailer is added last because AdicioneTrailler counts the items already in the list;
        /// adding anything after it would leave its totals wrong.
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
        /// The call order fixes the batch numbers. For example, two credit groups followed by one
        /// Pix-transfer group get batches 1, 2 and 3 in that order. A family with no matching
        /// payments adds nothing and uses no number.
        /// </summary>
        void AdicionaLoteERegistros(List<object> listaDeRegistros)
        {
            AdicionaLoteERegistrosChequeCreditoContaCorrenteDocTed(listaDeRegistros);
            AdicionaLoteERegistrosTransferenciaPix(listaDeRegistros);
            AdicionaLoteERegistrosOrdemDePagamentoADisposicao(listaDeRegistros);
            AdicioneLoteERegistrosTitulosBancarios(listaDeRegistros);
            AdicioneLoteERegistrosQrCodePix(listaDeRegistros);
            AdicioneLoteERegistrosPagamentoConcessionarias(listaDeRegistros);
            AdicioneLoteERegistrosTributosComCodigoDeBarras(listaDeRegistros);
            AdicioneLoteERegistrosTributosSemCodigoDeBarrasN2DarfNormal(listaDeRegistros);
            AdicioneLoteERegistroTributosGps(listaDeRegistros);
        }

        /// <summary>
        /// Reads the whole file into memory first because the StreamWriter opened on the same path
        /// with append set to false truncates it. Every line except the last is written back with
        /// WriteLine, and the last with Write, so the file ends without a line terminator. An empty
        /// file stays empty.
        /// </summary>
        public override void CorrigirArquivosQuandoNecessario(string caminhoENomeDoArquivo)
        {
            var linhasDoArquivo = File.ReadAllLines(caminhoENomeDoArquivo, Encoding.UTF8);
            using (var arquivoResultanteCorrigido = new StreamWriter(caminhoENomeDoArquivo, false, Encoding.UTF8))
            {
                var indiceLinha = 0;
                foreach (var linha in linhasDoArquivo)
                {
                    // Compares against Length - 1 to detect the final line; a one-line file writes
                    // only that line, with no terminator.
                    if (indiceLinha != linhasDoArquivo.Length - 1)
                        arquivoResultanteCorrigido.WriteLine(linha);
                    else
                        arquivoResultanteCorrigido.Write(linha.Replace(Environment.NewLine, ""));

                    indiceLinha++;
                }
            }
        }

        /// <summary>
        /// Emits the batches for the tax-without-barcode modality. Only groups whose consolidated
        /// payment form is TributoGps produce a batch; groups of that modality with any other
        /// consolidated form are left out of the file.
        /// </summary>
        void AdicioneLoteERegistroTributosGps(List<object> listaDeRegistros)
        {
            var transacoesDesseRegistro = new[]
                {EnumModalidadesDePagamentoGenerico.PagamentoDeTributosSemCodigoDeBarrasEFgts};
            var listaDeTransacoesParaProcessar = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);

            // With no matching payments the method returns before building a header, so no batch
            // number is consumed.
            if (!listaDeTransacoesParaProcessar.Any())
                return;

            // Each distinct combination of the four keys becomes its own batch. LINQ GroupBy keeps
            // the order in which keys first appear and the original order inside each group, so
            // batches follow the payment list's order.
            var transacoesAgrupadas = listaDeTransacoesParaProcessar.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.TipoDePagamento,
                c.SegmentoDeBoleto,
                c.FormaDePagamentoBancoPadraoConsolidado
            }).ToList();

            var tributoGps = new List<EnumFormaDePagamentoBancoPadraoConsolidado>
                { EnumFormaDePagamentoBancoPadraoConsolidado.TributoGps };
            // The filter is on the group key, so a whole group is either written or skipped as a
            // unit.
            foreach (var transacoes in transacoesAgrupadas.Where(c => tributoGps.Contains(c.Key.FormaDePagamentoBancoPadraoConsolidado)))
            {
                // The header must be created before the details because each detail copies its
                // LoteDeServico.
                var headerDoLote = Hsbc240ObterRegistroHeaderDoLote(transacoes.Key.ModalidadeDePagamento, transacoes.Key.FormaDePagamentoBancoPadraoConsolidado, transacoes.Key.TipoDePagamento);
                listaDeRegistros.Add(headerDoLote);

                // Detail records are numbered from 1 inside each batch, independent of other
                // batches.
                var numeroSequencialDoLote = 1;
                // Starts at 1 to count the batch header itself; the trailer builder adds one more
                // for the trailer. With 3 GPS payments this ends at 4, and the trailer reports 5
                // (header, 3 details, trailer).
                var quantidadeRegistrosNoLote = 1;

                decimal somatorioDoLote;
                somatorioDoLote = default(decimal);

                var transacoesParaRegistrar = transacoes.ToList();
                foreach (var transacaoDePagamento in transacoesParaRegistrar)
                {
                    var DetalheSegmento = ObterRegistroDeSegmentoGps(headerDoLote, numeroSequencialDoLote,
                        transacaoDePagamento);
                    listaDeRegistros.Add(DetalheSegmento);

                    quantidadeRegistrosNoLote++;
                    numeroSequencialDoLote++;
                    // The batch total adds ValorDoPagamento, the same amount written in the detail
                    // segment.
                    somatorioDoLote += transacaoDePagamento.ValorDoPagamento;
                }

                // Called after the loop so that the count and the sum cover every detail in this
                // batch.
                var registroLoteTrailer = ObterRegistroTrailerDoLote(headerDoLote.LoteDeServico, quantidadeRegistrosNoLote, somatorioDoLote);
                listaDeRegistros.Add(registroLoteTrailer);
            }
        }

        /// <summary>
        /// Writes one N2 DARF segment per payment of the DarfNormal modality. SegmentoDeBoleto is
        /// part of the grouping key, so payments that differ only in it end up in separate batches.
        /// </summary>
        void AdicioneLoteERegistrosTributosSemCodigoDeBarrasN2DarfNormal(List<object> listaDeRegistros)
        {
            var transacoesDesseRegistro = new[]
                {EnumModalidadesDePagamentoGenerico.DarfNormal};
            var listaDeTransacoesParaProcessar = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);

            if (!listaDeTransacoesParaProcessar.Any())
                return;

            var transacoesAgrupadas = listaDeTransacoesParaProcessar.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.TipoDePagamento,
                c.SegmentoDeBoleto,
                c.FormaDePagamentoBancoPadraoConsolidado
            }).ToList();

            // Unlike the GPS method, every group is written here, with no filter on the
            // consolidated form.
            foreach (var transacoes in transacoesAgrupadas)
            {
                var headerDoLote = Hsbc240ObterRegistroHeaderDoLote(transacoes.Key.ModalidadeDePagamento, transacoes.Key.FormaDePagamentoBancoPadraoConsolidado, transacoes.Key.TipoDePagamento);
                listaDeRegistros.Add(headerDoLote);

                var numeroSequencialDoLote = 1;
                var quantidadeRegistrosNoLote = 1;

                decimal somatorioDoLote;
                somatorioDoLote = default(decimal);

                var transacoesParaRegistrar = transacoes.ToList();
                foreach (var transacaoDePagamento in transacoesParaRegistrar)
                {
                    // One N2 record per payment, so the batch count grows by exactly one per
                    // payment.
                    var DetalheSegmento = ObterRegistroDeSegmentoN2Darf(headerDoLote, numeroSequencialDoLote,
                         transacaoDePagamento);
                    listaDeRegistros.Add(DetalheSegmento);

                    quantidadeRegistrosNoLote++;
                    numeroSequencialDoLote++;
                    somatorioDoLote += transacaoDePagamento.ValorDoPagamento;
                }

                var registroLoteTrailer = ObterRegistroTrailerDoLote(headerDoLote.LoteDeServico, quantidadeRegistrosNoLote, somatorioDoLote);
                listaDeRegistros.Add(registroLoteTrailer);
            }
        }

        /// <summary>
        /// Writes utility payments as O segments, grouped by modality, consolidated form and
        /// payment type.
        /// </summary>
        private void AdicioneLoteERegistrosPagamentoConcessionarias(List<object> listaDeRegistros)
        {
            var transacoesDesseRegistro = new[]
                {EnumModalidadesDePagamentoGenerico.PagamentoDeConcessionarias};
            var listaDeTransacoesParaProcessar = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);

            if (!listaDeTransacoesParaProcessar.Any())
                return;

            // SegmentoDeBoleto is not in this key, so utility payments with different values of it
            // share a batch.
            var transacoesAgrupadas = listaDeTransacoesParaProcessar.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.FormaDePagamentoBancoPadraoConsolidado,
                c.TipoDePagamento
            }).ToList();

            foreach (var transacoes in transacoesAgrupadas)
            {
                var headerDoLote = Hsbc240ObterRegistroHeaderDoLote(transacoes.Key.ModalidadeDePagamento, transacoes.Key.FormaDePagamentoBancoPadraoConsolidado, transacoes.Key.TipoDePagamento);
                listaDeRegistros.Add(headerDoLote);

                var numeroSequencialDoLote = 1;
                var quantidadeRegistrosNoLote = 1;

                decimal somatorioDoLote;
                somatorioDoLote = default(decimal);

                var transacoesParaRegistrar = transacoes.ToList();
                foreach (var transacaoDePagamento in transacoesParaRegistrar)
                {
                    // Uses the same O-segment builder as the barcode-tax family; the two families
                    // differ only in which modalities they select and in their batch headers.
                    var DetalheSegmento = ObterHsbc240DetalheDoSegmentoO(headerDoLote, numeroSequencialDoLote,
                        transacaoDePagamento);
                    listaDeRegistros.Add(DetalheSegmento);

                    quantidadeRegistrosNoLote++;
                    numeroSequencialDoLote++;
                    somatorioDoLote += transacaoDePagamento.ValorDoPagamento;
                }

                var registroLoteTrailer = ObterRegistroTrailerDoLote(headerDoLote.LoteDeServico, quantidadeRegistrosNoLote, somatorioDoLote);
                listaDeRegistros.Add(registroLoteTrailer);
            }
        }

        /// <summary>
        /// Maps the generic payment type to the bank's service type written in each batch header.
        /// Any value without a case, including values added to the generic enum later, silently
        /// falls back to Fornecedores rather than failing.
        /// </summary>
        Hsbc269EnumTipoDeServico ConverteParaTipoDeServico(EnumTipoDePagamentoGenerico transacaoTipoDePagamento)
        {
            switch (transacaoTipoDePagamento)
            {
                case EnumTipoDePagamentoGenerico.Dividendos:
                    return Hsbc269EnumTipoDeServico.Dividendos;
                case EnumTipoDePagamentoGenerico.Fornecedores:
                    return Hsbc269EnumTipoDeServico.Fornecedores;
                case EnumTipoDePagamentoGenerico.Tributos:
                    return Hsbc269EnumTipoDeServico.Tributos;
                case EnumTipoDePagamentoGenerico.SinistrosDeSeguros:
                    return Hsbc269EnumTipoDeServico.SinistrosDeSeguros;
                case EnumTipoDePagamentoGenerico.DespesasViajanteEmTransito:
                    return Hsbc269EnumTipoDeServico.DespesasViajanteEmTransito;
                case EnumTipoDePagamentoGenerico.RepresentesAutorizados:
                    return Hsbc269EnumTipoDeServico.RepresentantesAutorizados;
                case EnumTipoDePagamentoGenerico.Diversos:
                    return Hsbc269EnumTipoDeServico.Diversos;
                default:
                    return Hsbc269EnumTipoDeServico.Fornecedores;
            }
        }

        /// <summary>
        /// Writes every listed barcode-tax modality as O segments. Because the modality is part of
        /// the grouping key, each modality gets its own batch even where several of them map to the
        /// same launch form in ConverterParaLancamento.
        /// </summary>
        void AdicioneLoteERegistrosTributosComCodigoDeBarras(List<object> listaDeRegistros)
        {
            var transacoesDesseRegistro = new[]
            {
                EnumModalidadesDePagamentoGenerico.TributosComCodigoDeBarras,
                EnumModalidadesDePagamentoGenerico.DarfSimples,
                EnumModalidadesDePagamentoGenerico.Darj,
                EnumModalidadesDePagamentoGenerico.Dpvat,
                EnumModalidadesDePagamentoGenerico.DareIcmsSp,
                EnumModalidadesDePagamentoGenerico.Gare,
                EnumModalidadesDePagamentoGenerico.Gnre,
                EnumModalidadesDePagamentoGenerico.Gps,
                EnumModalidadesDePagamentoGenerico.Ipva,
                EnumModalidadesDePagamentoGenerico.IptuIssOutrosTributosMunicipais,
                EnumModalidadesDePagamentoGenerico.Fgts
            };
            var listaDeTransacoesParaProcessar = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);

            if (!listaDeTransacoesParaProcessar.Any())
                return;

            var transacoesAgrupadas = listaDeTransacoesParaProcessar.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.FormaDePagamentoBancoPadraoConsolidado,
                c.TipoDePagamento
            }).ToList();

            // Each group consumes one batch number in the header call below, in order of first
            // appearance.
            foreach (var transacoes in transacoesAgrupadas)
            {
                var headerDoLote = Hsbc240ObterRegistroHeaderDoLote(transacoes.Key.ModalidadeDePagamento, transacoes.Key.FormaDePagamentoBancoPadraoConsolidado, transacoes.Key.TipoDePagamento);
                listaDeRegistros.Add(headerDoLote);

                var numeroSequencialDoLote = 1;
                var quantidadeRegistrosNoLote = 1;

                decimal somatorioDoLote;
                somatorioDoLote = default(decimal);

                var transacoesParaRegistrar = transacoes.ToList();
                foreach (var transacaoDePagamento in transacoesParaRegistrar)
                {
                    var DetalheSegmento = ObterHsbc240DetalheDoSegmentoO(headerDoLote, numeroSequencialDoLote,
                        transacaoDePagamento);
                    listaDeRegistros.Add(DetalheSegmento);

                    quantidadeRegistrosNoLote++;
                    numeroSequencialDoLote++;
                    somatorioDoLote += transacaoDePagamento.ValorDoPagamento;
                }

                var registroLoteTrailer = ObterRegistroTrailerDoLote(headerDoLote.LoteDeServico, quantidadeRegistrosNoLote, somatorioDoLote);
                listaDeRegistros.Add(registroLoteTrailer);
            }
        }

        /// <summary>
        /// Writes bank-slip payments as a J segment followed, unless NaoGerarSegmentoJ52 is set, by
        /// a J52 complement. The J52 record adds to the record count but not to the batch total.
        /// For example, two slips where only the first has a J52 produce J(1), J52(2), J(3): the
        /// count ends at 4 and the trailer reports 5.
        /// </summary>
        void AdicioneLoteERegistrosTitulosBancarios(ICollection<object> listaDeRegistros)
        {
            var transacoesDesseRegistro = new[]
            {
                EnumModalidadesDePagamentoGenerico.TituloBancarioProprioBanco, EnumModalidadesDePagamentoGenerico.TituloBancarioTerceiros
            };
            var listaDeTransacoesParaProcessar = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);

            if (!listaDeTransacoesParaProcessar.Any())
                return;

            // Own-bank and third-party slips always land in different batches because the modality
            // is in the key, and each maps to a different launch form.
            var transacoesAgrupadas = listaDeTransacoesParaProcessar.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.FormaDePagamentoBancoPadraoConsolidado, c.TipoDePagamento
            }).ToList();

            foreach (var transacoes in transacoesAgrupadas)
            {
                var headerDoLote = Hsbc240ObterRegistroHeaderDoLote(transacoes.Key.ModalidadeDePagamento, transacoes.Key.FormaDePagamentoBancoPadraoConsolidado, transacoes.Key.TipoDePagamento);
                listaDeRegistros.Add(headerDoLote);

                var numeroSequencialDoLote = 1;
                var quantidadeRegistrosNoLote = 1;

                decimal somatorioDoLote;
                somatorioDoLote = default(decimal);

                var transacoesParaRegistrar = transacoes.ToList();
                foreach (var transacaoDePagamento in transacoesParaRegistrar)
                {
                    var DetalheSegmento = ObterHsbc240DetalheDoSegmentoJ(headerDoLote, numeroSequencialDoLote,
                        transacaoDePagamento);
                    listaDeRegistros.Add(DetalheSegmento);

                    quantidadeRegistrosNoLote++;
                    numeroSequencialDoLote++;
                    somatorioDoLote += transacaoDePagamento.ValorDoPagamento;

                    // The skip comes after the J counters have been updated, so an omitted J52
                    // leaves no gap in the sequence numbers.
                    if (transacaoDePagamento.NaoGerarSegmentoJ52)
                        continue;

                    // Receives the already-incremented sequence number, so the J52 takes the
                    // number right after the J it complements.
                    var DetalheSegmentoJ52 = ObterRegistroJ52(headerDoLote, numeroSequencialDoLote,
                        transacaoDePagamento);
                    listaDeRegistros.Add(DetalheSegmentoJ52);

                    quantidadeRegistrosNoLote++;
                    numeroSequencialDoLote++;
                }

                var registroLoteTrailer = ObterRegistroTrailerDoLote(headerDoLote.LoteDeServico, quantidadeRegistrosNoLote, somatorioDoLote);
                listaDeRegistros.Add(registroLoteTrailer);
            }
        }

        /// <summary>
        /// Writes Pix QR-code payments as a J segment plus an optional J52 Pix complement. Counting
        /// and totals follow the same rules as bank slips.
        /// </summary>
        void AdicioneLoteERegistrosQrCodePix(ICollection<object> listaDeRegistros)
        {
            var transacoesDesseRegistro = new[]
            {
                EnumModalidadesDePagamentoGenerico.PixQrCodeProprioBanco, EnumModalidadesDePagamentoGenerico.PixQrCodeOutroBanco
            };
            var listaDeTransacoesParaProcessar = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);

            if (!listaDeTransacoesParaProcessar.Any())
                return;

            var transacoesAgrupadas = listaDeTransacoesParaProcessar.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.TipoDePagamento,
                c.FormaDePagamentoBancoPadraoConsolidado
            }).ToList();

            foreach (var transacoes in transacoesAgrupadas)
            {
                var headerDoLote = Hsbc240ObterRegistroHeaderDoLote(transacoes.Key.ModalidadeDePagamento, transacoes.Key.FormaDePagamentoBancoPadraoConsolidado, transacoes.Key.TipoDePagamento);
                listaDeRegistros.Add(headerDoLote);

                var numeroSequencialDoLote = 1;
                var quantidadeRegistrosNoLote = 1;

                decimal somatorioDoLote;
                somatorioDoLote = default(decimal);

                var transacoesParaRegistrar = transacoes.ToList();
                foreach (var transacaoDePagamento in transacoesParaRegistrar)
                {
                    var DetalheSegmento = ObterHsbc240DetalheDoSegmentoJ(headerDoLote, numeroSequencialDoLote,
                        transacaoDePagamento);
                    listaDeRegistros.Add(DetalheSegmento);

                    quantidadeRegistrosNoLote++;
                    numeroSequencialDoLote++;
                    somatorioDoLote += transacaoDePagamento.ValorDoPagamento;

                    if (transacaoDePagamento.NaoGerarSegmentoJ52)
                        continue;

                    // The batch number is taken from the J record just built, so both records of a
                    // payment always share the same batch.
                    var DetalheSegmentoJ52Pix = ObterRegistroDeSegmentoJPixQrCode(transacaoDePagamento,
                        numeroSequencialDoLote, DetalheSegmento);
                    listaDeRegistros.Add(DetalheSegmentoJ52Pix);

                    quantidadeRegistrosNoLote++;
                    numeroSequencialDoLote++;
                }

                var registroLoteTrailer = ObterRegistroTrailerDoLote(headerDoLote.LoteDeServico, quantidadeRegistrosNoLote, somatorioDoLote);
                listaDeRegistros.Add(registroLoteTrailer);
            }
        }

        /// <summary>
        /// Builds the J segment. Discount and abatement are written as one sum, and fine and
        /// arrears as another; for example, a discount of 10 and an abatement of 5 give 15. Dates
        /// are formatted ddMMyyyy. The same converted movement type fills both TipoDeMovimento and
        /// CodigoDeInstrucaoParaMovimento.
        /// </summary>
        Hsbc269Cnab240DetalheSegmentoJ ObterHsbc240DetalheDoSegmentoJ(Hsbc269Cnab240RegistroHeaderDoLote headerDoLote, int numeroSequencialDoLote,
            TransacaoDePagamento transacaoDePagamento) =>
            new Hsbc269Cnab240DetalheSegmentoJ
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistroNoLote = numeroSequencialDoLote.ToString(),
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                CodigoDeBarras = transacaoDePagamento.CodigoDeBarras.RemovaSimbolos().EmMaiusculo(),
                NomeDoCedente = transacaoDePagamento.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                DataDeVencimento = transacaoDePagamento.DataDeVencimento.ConverteDataParaString("ddMMyyyy"),
                ValorNominalDoTitulo = transacaoDePagamento.ValorDoDocumento,
                ValorDescontoMaisAbatimento =
                    transacaoDePagamento.ValorDoDesconto + transacaoDePagamento.ValorDoAbatimento,
                ValorMultaMaisJuros = transacaoDePagamento.ValorDaMulta + transacaoDePagamento.ValorDaMora,
                DataDoPagamento = transacaoDePagamento.DataDePagamento.ConverteDataParaString("ddMMyyyy"),
                ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,
                NumDocCliente = transacaoDePagamento.SeuNumero.RemovaSimbolos().EmMaiusculo(),
                CodigoDeInstrucaoParaMovimento =
                    ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento)
            };

        /// <summary>
        /// Builds the J52 complement. The payer always comes from ContaCorrente.Sacado. The
        /// beneficiary and the drawer depend on the third-party data: a drawer is filled only when
        /// BeneficiarioTerceiro is set, in which case the cedente is written as the drawer.
        /// </summary>
        Hsbc269Cnab240DetalheSegmentoJ52 ObterRegistroJ52(Hsbc269Cnab240RegistroHeaderDoLote headerDoLote,
            int numeroSequencialDoLote, TransacaoDePagamento transacaoDePagamento)
        {
            var DetalheSegmentoJ52 = new Hsbc269Cnab240DetalheSegmentoJ52
            {
                CodigoDoLote = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistro = numeroSequencialDoLote.ToString(),
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                TipoInscricaoSacado = ObterTipoDeInscricao(ContaCorrente.Sacado.TipoDeInscricao),
                NumeroInscricaoSacado = ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos(),
                NomeSacado = ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                TipoInscricaoCedente = ObterTipoInscricaoFavorecido(transacaoDePagamento),
                NumeroInscricaoCedente = ObterNumeroDeInscricaoDoBeneficiarioJ52(transacaoDePagamento),
                NomeCedente = ObterNomeDoBeneficiarioJ52(transacaoDePagamento),
                TipoDeInscricaoDoSacador = ObterTipoInscricaoSacador(transacaoDePagamento),
                NumeroDeInscricaoDoSacador = ObterNumeroDeInscricaoDoSacadorJ52(transacaoDePagamento),
                NomeDoSacador = ObterNomeDoSacadorJ52(transacaoDePagamento)
            };
            return DetalheSegmentoJ52;
        }

        /// <summary>
        /// Builds the Pix J52 complement with the same payer and beneficiary rules as
        /// ObterRegistroJ52, plus the payment's Pix link and TxId passed through unchanged. Here
        /// the payer's CnpjCpf is used without a null check, so it must be set.
        /// </summary>
        Hsbc269Cnab240DetalheSegmentoJ52Pix ObterRegistroDeSegmentoJPixQrCode(
            TransacaoDePagamento transacaoDePagamento, int numeroSequencialDoLote,
            Hsbc269Cnab240DetalheSegmentoJ detalheSegmentoJ) =>
            new Hsbc269Cnab240DetalheSegmentoJ52Pix
            {
                CodigoDoLote = detalheSegmentoJ.LoteDeServico,
                NumeroSequencialDoRegistro = numeroSequencialDoLote,
                TipoDeInscricaoDoPagador = ObterTipoDeInscricao(ContaCorrente.Sacado.TipoDeInscricao),
                NumeroDeInscricaoDoPagador = ContaCorrente.Sacado.CnpjCpf.RemovaSimbolos(),
                NomeDoPagador = ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                TipoDeInscricaoDoBeneficiario = ObterTipoInscricaoFavorecido(transacaoDePagamento),
                NumeroDeInscricaoDoBeneficiario = ObterNumeroDeInscricaoDoBeneficiarioJ52(transacaoDePagamento),
                NomeDoBeneficiario = ObterNomeDoBeneficiarioJ52(transacaoDePagamento),
                LinkUrlPix = transacaoDePagamento.LinkUrlPix,
                TxId = transacaoDePagamento.TxIdPix
            };

        /// <summary>
        /// Chooses the third party whenever InscricaoTerceiro is non-empty, whatever the
        /// BeneficiarioTerceiro flag says, and otherwise the cedente. Non-CNPJ numbers are
        /// zero-padded to 11 and then space-padded to 14: "12345678901" gets three trailing spaces.
        /// CNPJs are zero-padded to 15: "12345678000199" becomes "012345678000199". Padding never
        /// truncates, so longer inputs pass through at full length.
        /// </summary>
        static string ObterNumeroDeInscricaoDoBeneficiarioJ52(TransacaoDePagamento transacaoDePagamento)
        {
            if (!string.IsNullOrEmpty(transacaoDePagamento.InscricaoTerceiro))
            {
                return transacaoDePagamento.TipoInscricaoTerceiro != EnumTipoDeInscricaoGenerico.Cnpj
                        ? transacaoDePagamento.InscricaoTerceiro?.RemovaSimbolos().PadLeft(11, '0').PadRight(14, ' ')
                        : transacaoDePagamento.InscricaoTerceiro?.RemovaSimbolos().PadLeft(15, '0')
                    ;
            }

            return transacaoDePagamento.Cedente.TipoDeInscricao != EnumTipoDeInscricaoGenerico.Cnpj
                    ? transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos().PadLeft(11, '0').PadRight(14, ' ')
                    : transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos().PadLeft(15, '0');
        }

        /// <summary>
        /// With BeneficiarioTerceiro set, a null or all-blank third-party name falls back to the
        /// cedente's name. Either way the name is trimmed, upper-cased, stripped of accents and
        /// stripped of symbols.
        /// </summary>
        string ObterNomeDoBeneficiarioJ52(TransacaoDePagamento transacaoDePagamento)
        {
            if (transacaoDePagamento.BeneficiarioTerceiro)
            {
                return string.IsNullOrEmpty(transacaoDePagamento.NomeDoTerceiro?.Trim())
                        ? transacaoDePagamento.Cedente.Nome?.Trim().EmMaiusculo().RemoverAcentos().RemovaSimbolos()
                        : transacaoDePagamento.NomeDoTerceiro?.Trim().EmMaiusculo().RemoverAcentos().RemovaSimbolos()
                    ;
            }

            return transacaoDePagamento.Cedente.Nome?.Trim().EmMaiusculo().RemoverAcentos().RemovaSimbolos();
        }

        /// <summary>
        /// Converts CPF to 1 and CNPJ to 2. Any other inscription type throws
        /// ArgumentOutOfRangeException, which aborts the whole record list because headers and
        /// segments call this for the payer.
        /// </summary>
        int ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico tipoDeInscricao)
        {
            switch (tipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return 1;
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return 2;
                default: throw new ArgumentOutOfRangeException("tipoDeInscricao", tipoDeInscricao, null);
            }
        }

        /// <summary>
        /// Returns 0 when there is no third-party beneficiary; otherwise it returns the cedente's
        /// code, since the cedente becomes the drawer.
        /// </summary>
        int ObterTipoInscricaoSacador(TransacaoDePagamento transacaoDePagamento)
        {
            return transacaoDePagamento.BeneficiarioTerceiro ? ObterTipoDeInscricao(transacaoDePagamento.Cedente.TipoDeInscricao) : 0;
        }

        /// <summary>
        /// Null unless BeneficiarioTerceiro is set, matching ObterTipoInscricaoSacador.
        /// </summary>
        string ObterNomeDoSacadorJ52(TransacaoDePagamento transacaoDePagamento)
        {
            return transacaoDePagamento.BeneficiarioTerceiro
                ? transacaoDePagamento.Cedente.Nome?.EmMaiusculo().RemoverAcentos().RemovaSimbolos()
                : null;
        }

        /// <summary>
        /// Uses the same padding rules as the beneficiary number (11 padded to 14, or 15), but
        /// always for the cedente and only when BeneficiarioTerceiro is set.
        /// </summary>
        string ObterNumeroDeInscricaoDoSacadorJ52(TransacaoDePagamento transacaoDePagamento)
        {
            if (!transacaoDePagamento.BeneficiarioTerceiro)
                return null;

            return transacaoDePagamento.Cedente.TipoDeInscricao != EnumTipoDeInscricaoGenerico.Cnpj
                    ? transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos().PadLeft(11, '0').PadRight(14, ' ')
                    : transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos().PadLeft(15, '0');
        }

        /// <summary>
        /// Writes account credits, DOC, TED and related transfers as an A segment followed, unless
        /// NaoGerarSegmentoB is set, by a B segment. The batch header is built through
        /// ConverterParaLancamento, which throws for any modality it has no case for.
        /// </summary>
        private void AdicionaLoteERegistrosChequeCreditoContaCorrenteDocTed(
            ICollection<object> listaDeRegistros)
        {
            var transacoesDesseRegistro = new[]
            {
                EnumModalidadesDePagamentoGenerico.CreditoEmContaCorrente,
                EnumModalidadesDePagamentoGenerico.CreditoEmContaRealTime,
                EnumModalidadesDePagamentoGenerico.CreditoEmContaPoupanca,
                EnumModalidadesDePagamentoGenerico.DocCompe,
                EnumModalidadesDePagamentoGenerico.TedCip,
                EnumModalidadesDePagamentoGenerico.TedStr,
                EnumModalidadesDePagamentoGenerico.ChequeDeOrdemDePagamento,
                EnumModalidadesDePagamentoGenerico.CartaoSalario,
                EnumModalidadesDePagamentoGenerico.OrdemDePagamentoDeAcerto
            };
            var listaDeTransacoesParaProcessar = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);

            if (!listaDeTransacoesParaProcessar.Any())
                return;

            var transacoesAgrupadas = listaDeTransacoesParaProcessar.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.FormaDePagamentoBancoPadraoConsolidado,
                c.TipoDePagamento
            }).ToList();

            foreach (var transacoes in transacoesAgrupadas)
            {
                // Consumes the next batch number; credit batches get the lowest numbers because
                // this family runs first.
                var headerDoLote = Hsbc240ObterRegistroHeaderDoLote(transacoes.Key.ModalidadeDePagamento, transacoes.Key.FormaDePagamentoBancoPadraoConsolidado, transacoes.Key.TipoDePagamento);
                listaDeRegistros.Add(headerDoLote);

                var numeroSequencialDoLote = 1;
                var quantidadeRegistrosNoLote = 1;

                decimal somatorioDoLote;
                somatorioDoLote = default(decimal);

                var transacoesParaRegistrar = transacoes.ToList();
                foreach (var transacaoDePagamento in transacoesParaRegistrar)
                {
                    var detalheSegmentoA = ObterHsbc240DetalheDoSegmentoA(headerDoLote, numeroSequencialDoLote, 
                        transacaoDePagamento);
                    listaDeRegistros.Add(detalheSegmentoA);

                    quantidadeRegistrosNoLote++;
                    numeroSequencialDoLote++;
                    somatorioDoLote += transacaoDePagamento.ValorDoPagamento;

                    // Checked after the A counters are updated, so skipping B keeps the numbering
                    // contiguous.
                    if (transacaoDePagamento.NaoGerarSegmentoB)
                        continue;

                    var DetalheSegmentoB = ObterHsbc240DetalheDoSegmentoB(headerDoLote, numeroSequencialDoLote,
                        transacaoDePagamento);
                    listaDeRegistros.Add(DetalheSegmentoB);

                    quantidadeRegistrosNoLote++;
                    numeroSequencialDoLote++;
                }

                var registroLoteTrailer = ObterRegistroTrailerDoLote(headerDoLote.LoteDeServico, quantidadeRegistrosNoLote, somatorioDoLote);
                listaDeRegistros.Add(registroLoteTrailer);
            }
        }

        /// <summary>
        /// Writes Pix transfers as an A segment always followed by a B Pix segment; there is no
        /// skip flag here. Two payments give A, B, A, B, a count of 5, and a trailer reporting 6.
        /// </summary>
        private void AdicionaLoteERegistrosTransferenciaPix( ICollection<object> listaDeRegistros)
        {
            var transacoesDesseRegistro = new[]
            {
                EnumModalidadesDePagamentoGenerico.PixTransferenciaProprioBanco, EnumModalidadesDePagamentoGenerico.PixTransferenciaOutroBanco
            };
            var listaDeTransacoesParaProcessar = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);

            if (!listaDeTransacoesParaProcessar.Any())
                return;

            var transacoesAgrupadas = listaDeTransacoesParaProcessar.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.TipoDePagamento,
                c.FormaDePagamentoBancoPadraoConsolidado
            }).ToList();

            foreach (var transacoes in transacoesAgrupadas)
            {
                var headerDoLote = Hsbc240ObterRegistroHeaderDoLote(transacoes.Key.ModalidadeDePagamento, transacoes.Key.FormaDePagamentoBancoPadraoConsolidado, transacoes.Key.TipoDePagamento);
                listaDeRegistros.Add(headerDoLote);

                var numeroSequencialDoLote = 1;
                var quantidadeRegistrosNoLote = 1;

                decimal somatorioDoLote;
                somatorioDoLote = default(decimal);

                var transacoesParaRegistrar = transacoes.ToList();
                foreach (var transacaoDePagamento in transacoesParaRegistrar)
                {
                    var detalheSegmentoA = ObterHsbc240DetalheDoSegmentoA(headerDoLote, numeroSequencialDoLote,
                        transacaoDePagamento);
                    listaDeRegistros.Add(detalheSegmentoA);

                    quantidadeRegistrosNoLote++;
                    numeroSequencialDoLote++;
                    somatorioDoLote += transacaoDePagamento.ValorDoPagamento;

                    // Takes the sequence number after the A record, so each payment's pair is
                    // numbered n and n+1.
                    var detalheSegmentoBPix = ObterHsbc240DetalheDoSegmentoBPix(headerDoLote, numeroSequencialDoLote,
                        transacaoDePagamento);
                    listaDeRegistros.Add(detalheSegmentoBPix);

                    quantidadeRegistrosNoLote++;
                    numeroSequencialDoLote++;
                }

                var registroLoteTrailer =
                    ObterRegistroTrailerDoLote(headerDoLote.LoteDeServico, quantidadeRegistrosNoLote, somatorioDoLote);
                listaDeRegistros.Add(registroLoteTrailer);
            }
        }

        /// <summary>
        /// Writes payments made available for collection using the A variant without account
        /// fields, with an optional B segment. Its batch header still goes through
        /// ConverterParaLancamento, which throws for a modality it does not list.
        /// </summary>
        private void AdicionaLoteERegistrosOrdemDePagamentoADisposicao(ICollection<object> listaDeRegistros)
        {
            var transacoesDesseRegistro = new[]
            {
                EnumModalidadesDePagamentoGenerico.OrdemDePagamentoADisposição
            };
            var listaDeTransacoesParaProcessar = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);

            if (!listaDeTransacoesParaProcessar.Any())
                return;

            var transacoesAgrupadas = listaDeTransacoesParaProcessar.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.FormaDePagamentoBancoPadraoConsolidado,
                c.TipoDePagamento
            }).ToList();

            foreach (var transacoes in transacoesAgrupadas)
            {
                var headerDoLote = Hsbc240ObterRegistroHeaderDoLote(transacoes.Key.ModalidadeDePagamento, transacoes.Key.FormaDePagamentoBancoPadraoConsolidado, transacoes.Key.TipoDePagamento);
                listaDeRegistros.Add(headerDoLote);

                var numeroSequencialDoLote = 1;
                var quantidadeRegistrosNoLote = 1;

                decimal somatorioDoLote;
                somatorioDoLote = default(decimal);

                var transacoesParaRegistrar = transacoes.ToList();
                foreach (var transacaoDePagamento in transacoesParaRegistrar)
                {
                    // The A variant used here leaves the favoured party's bank, branch and account
                    // fields unset.
                    var DetalheSegmentoA = ObterHsbc240DetalheDoSegmentoAOrdemDePagamentoADisposicao(headerDoLote,
                        numeroSequencialDoLote, transacaoDePagamento);
                    listaDeRegistros.Add(DetalheSegmentoA);

                    quantidadeRegistrosNoLote++;
                    numeroSequencialDoLote++;
                    somatorioDoLote += transacaoDePagamento.ValorDoPagamento;

                    if (transacaoDePagamento.NaoGerarSegmentoB)
                        continue;

                    var DetalheSegmentoB = ObterHsbc240DetalheDoSegmentoB(headerDoLote, numeroSequencialDoLote,
                        transacaoDePagamento);
                    listaDeRegistros.Add(DetalheSegmentoB);

                    quantidadeRegistrosNoLote++;
                    numeroSequencialDoLote++;
                }

                var registroLoteTrailer = ObterRegistroTrailerDoLote(headerDoLote.LoteDeServico, quantidadeRegistrosNoLote, somatorioDoLote);
                listaDeRegistros.Add(registroLoteTrailer);
            }
        }

        /// <summary>
        /// Adds one to the passed count so that the trailer counts itself. The callers' count
        /// already includes the batch header, so the result is header, plus details, plus trailer.
        /// </summary>
        static Hsbc269Cnab240RegistroTrailerDoLote ObterRegistroTrailerDoLote(string loteDeServico, int quantidadeRegistrosNoLote,
            decimal somatorioDeRegistrosDoLote)
        {
            return new Hsbc269Cnab240RegistroTrailerDoLote
            {
                LoteDeServico = loteDeServico,
                QuantidadeDeRegistrosDeLote = quantidadeRegistrosNoLote+1,
                SomatarioDeValores = somatorioDeRegistrosDoLote,

            };
        }

        /// <summary>
        /// Uses the BeneficiarioTerceiro flag to choose between the third party's inscription type
        /// and the cedente's. Either one must be CPF or CNPJ, or ObterTipoDeInscricao throws.
        /// </summary>
        int ObterTipoInscricaoFavorecido(TransacaoDePagamento transacaoDePagamento)
        {
            return transacaoDePagamento.BeneficiarioTerceiro
                ? ObterTipoDeInscricao(transacaoDePagamento.TipoInscricaoTerceiro)
                : ObterTipoDeInscricao(transacaoDePagamento.Cedente.TipoDeInscricao);
        }

        /// <summary>
        /// Unlike the J52 helper, this returns only the digits, with no padding, and can return
        /// null if the chosen inscription is null.
        /// </summary>
        static string ObterInscricaoDoFavorecido(TransacaoDePagamento transacaoDePagamento)
        {
            return transacaoDePagamento.BeneficiarioTerceiro
                ? transacaoDePagamento.InscricaoTerceiro?.RemovaSimbolos()
                : transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos();
        }

        /// <summary>
        /// Builds the B segment. The inscription follows the third-party rule, but every address
        /// field always comes from the cedente, even when the inscription belongs to a third party.
        /// </summary>
        Hsbc269Cnab240DetalheSegmentoB ObterHsbc240DetalheDoSegmentoB(Hsbc269Cnab240RegistroHeaderDoLote headerDoLote, int numeroSequencialDoLote,
           TransacaoDePagamento transacaoDePagamento)
        {
            var detalheSegmentoB = new Hsbc269Cnab240DetalheSegmentoB
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistroNoLote = numeroSequencialDoLote.ToString(),
                TipoInscricaoDoFavorecido = ObterTipoInscricaoFavorecido(transacaoDePagamento),
                InscricaoDoFavorecido = ObterInscricaoDoFavorecido(transacaoDePagamento),
                FavorecidoEndereco = transacaoDePagamento.Cedente.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                FavorecidoNumero = transacaoDePagamento.Cedente.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                FavorecidoComplemento = transacaoDePagamento.Cedente.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                FavorecidoBairro = transacaoDePagamento.Cedente.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                FavorecidoCidade = transacaoDePagamento.Cedente.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                FavorecidoCep = transacaoDePagamento.Cedente.Cep.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                FavorecidoUf = transacaoDePagamento.Cedente.Uf.EmMaiusculo().RemoverAcentos().RemovaSimbolos()
            };

            return detalheSegmentoB;
        }

        /// <summary>
        /// Builds the B Pix segment. The key type is written as its enum integer in two digits. The
        /// inscription is trimmed and left-padded with zeros to 14, so "12345678901" becomes
        /// "00012345678901"; it must be non-null because Trim is called on it directly.
        /// </summary>
        Hsbc269Cnab240DetalheSegmentoBPix ObterHsbc240DetalheDoSegmentoBPix(Hsbc269Cnab240RegistroHeaderDoLote headerDoLote, int numeroSequencialDoLote,
            TransacaoDePagamento transacaoDePagamento)
        {
            var detalheSegmentoB = new Hsbc269Cnab240DetalheSegmentoBPix
            {
                CodigoDoBanco = ContaCorrente.CodigoDoBanco,
                LoteDeServico = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistroNoLote = numeroSequencialDoLote,
                TipoDaInscricaoDaEmpresa = ObterTipoInscricaoFavorecido(transacaoDePagamento),
                NumerodaInscricaoDoFavorecido = ObterInscricaoDoFavorecido(transacaoDePagamento).Trim().PadLeft(14, '0'),
                TipoChavePix = transacaoDePagamento.TipoChavePix.To<int>().ToString("00"),
                ChavePix = transacaoDePagamento.ChavePix
            };

            // CPF/CNPJ keys lose symbols and spaces, so only the digits reach the file.
            if (transacaoDePagamento.TipoChavePix == TipoChavePixEnum.ChaveCpfCnpj)
                detalheSegmentoB.ChavePix = transacaoDePagamento.ChavePix?.RemovaSimbolos().NoSpaces();

            // Phone keys lose parentheses, hyphens, dots, commas and spaces.
            if (transacaoDePagamento.TipoChavePix == TipoChavePixEnum.ChaveTelefone)
                detalheSegmentoB.ChavePix = transacaoDePagamento.ChavePix?.RemoveCharacter("()-.,", "").NoSpaces();

            // Returns early when a key type is set or a non-blank key exists. Only a payment with
            // neither falls through to the account-based case below.
            if (transacaoDePagamento.TipoChavePix != 0 || !string.IsNullOrEmpty(transacaoDePagamento.ChavePix?.Trim()))
                return detalheSegmentoB;

            // For the fallback, the key-type field is overwritten with the fixed code "05", and
            // the key field carries the account type instead.
            var TipoChavePix = "05";
            detalheSegmentoB.TipoChavePix = TipoChavePix;
            // An unset account type (0) or ChaveDeEnderecamento is written as ContaCorrente's
            // integer, and any other account type as its own integer, each in two digits.
            detalheSegmentoB.ChavePix = transacaoDePagamento.ContaFavorecido.TipoConta == 0 || transacaoDePagamento.ContaFavorecido.TipoConta == TipoContaBancariaEnum.ChaveDeEnderecamento
                    ? TipoContaBancariaEnum.ContaCorrente.To<int>().ToString("00") 
                    : transacaoDePagamento.ContaFavorecido.TipoConta.To<int>().ToString("00");
            return detalheSegmentoB;
        }

        /// <summary>
        /// Builds the N1 GPS segment with the company taken from ContaCorrente.Sacado. The expected
        /// INSS value is the principal minus the other-entities value: a principal of 1000 with 150
        /// for other entities writes 850. The competence is DataReferencia formatted MMyyyy.
        /// </summary>
        Hsbc269Cnab240DetalheSegmentoN1GPS ObterRegistroDeSegmentoGps(Hsbc269Cnab240RegistroHeaderDoLote headerDoLote,
            int numeroSequencialDoLote, TransacaoDePagamento transacaoDePagamento)
        {
            var DetalheSegmentoN = new Hsbc269Cnab240DetalheSegmentoN1GPS
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistroNoLote = numeroSequencialDoLote.ToString(),
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                CodigoDeInstrucaoParaMovimento = ConverterParaCodigoDeInstrucaoDeMovimento(transacaoDePagamento.CodigoDeInstrucaoDeMovimento),
                DataDePagamento = transacaoDePagamento.DataDePagamento.ConverteDataParaString("ddMMyyyy"),
                NumeroDocumentoCliente = transacaoDePagamento.SeuNumero,
                CodigoDeReceitaDoTributo = transacaoDePagamento.CodigoDaReceita.RemovaSimbolos(),
                TipoDeInscricaoDaEmpresa = ObterTipoDeInscricao(ContaCorrente.Sacado.TipoDeInscricao),
                NumeroInscricaooDaEmpresa = ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos().EmMaiusculo(),
                MesAnoCompetencia = transacaoDePagamento.DataReferencia.ConverteDataParaString("MMyyyy"),
                NumeroDocumentoBanco = transacaoDePagamento.NumeroDoDocumento.RemovaSimbolos(),
                NomeDoContribuinte = ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                ValorPrevistoINSS = transacaoDePagamento.ValorPrincipal - transacaoDePagamento.ValorOutrasEntidade,
                ValorOutrasEntidades = transacaoDePagamento.ValorOutrasEntidade,
                ValorDoPagamento = transacaoDePagamento.ValorDoPagamento
            };
            return DetalheSegmentoN;
        }

        /// <summary>
        /// Builds the N2 DARF segment. DataReferencia is written ddMMyyyy as the assessment period,
        /// the tax code is the fixed N2DarfNormal constant, and the fine and arrears go into
        /// separate fields, unlike the J segment.
        /// </summary>
        Hsbc269Cnab240DetalheSegmentoN2DarfNormal ObterRegistroDeSegmentoN2Darf(
            Hsbc269Cnab240RegistroHeaderDoLote headerDoLote, int numeroSequencialDoLote,
            TransacaoDePagamento transacaoDePagamento)
        {
            var DetalheSegmentoN = new Hsbc269Cnab240DetalheSegmentoN2DarfNormal
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistroNoLote = numeroSequencialDoLote.ToString(),
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                CodigoDeInstrucaoParaMovimento = ConverterParaCodigoDeInstrucaoDeMovimento(transacaoDePagamento.CodigoDeInstrucaoDeMovimento),
                DataDePagamento = transacaoDePagamento.DataDePagamento.ConverteDataParaString("ddMMyyyy"),
                NumeroDocumentoCliente = transacaoDePagamento.SeuNumero,
                CodigoDeReceitaDoTributo = transacaoDePagamento.CodigoDaReceita.RemovaSimbolos(),
                TipoDeInscricaoDaEmpresa = ObterTipoDeInscricao(ContaCorrente.Sacado.TipoDeInscricao),
                NumeroInscricaooDaEmpresa = ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos().EmMaiusculo(),
                DataDeVencimento = transacaoDePagamento.DataDeVencimento.ConverteDataParaString("ddMMyyyy"),
                PeridoDeApuracao = transacaoDePagamento.DataReferencia.ConverteDataParaString("ddMMyyyy"),
                NumeroDocumentoBanco = transacaoDePagamento.NumeroDoDocumento.RemovaSimbolos(),
                NomeDoContribuinte = ContaCorrente.Sacado.Nome.RemoverAcentos().RemovaSimbolos().EmMaiusculo(),
                CodigoDoTributo = N2DarfNormal,
                ValorPrincipal = transacaoDePagamento.ValorPrincipal,
                ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,
                ValorDeMulta = transacaoDePagamento.ValorDaMulta,
                ValorJurosEEncargos = transacaoDePagamento.ValorDaMora
            };
            return DetalheSegmentoN;
        }

        /// <summary>
        /// Only inclusion and exclusion are mapped; any other instruction code throws and stops
        /// record generation for the whole file.
        /// </summary>
        int ConverterParaCodigoDeInstrucaoDeMovimento(EnumCodigosDoMovimentoGenerico codigoDeInstrucaoDeMovimento)
        {
            switch (codigoDeInstrucaoDeMovimento)
            {
                case EnumCodigosDoMovimentoGenerico.InclusaoDePagamento:
                    return Hsbc269EnumCodigoInstrucaoMovimento.Inclusao.To<int>();
                case EnumCodigosDoMovimentoGenerico.ExclusaoDePagamento:
                    return Hsbc269EnumCodigoInstrucaoMovimento.Exclusao.To<int>();
                default:
                    throw new Exception(string.Format("Instrucao de Movimento {0} não convertida para Instrucao De Movimento do Hsbc", codigoDeInstrucaoDeMovimento));
            }
        }

        /// <summary>
        /// Builds the A segment from the favoured account's bank, branch, account and digit with
        /// symbols removed. DataDePagamento is passed as is, not preformatted. The two finalidade
        /// converters can throw on an unparsable finalidade text, whatever the modality.
        /// </summary>
        private Hsbc269Cnab240DetalheSegmentoA ObterHsbc240DetalheDoSegmentoA(Hsbc269Cnab240RegistroHeaderDoLote headerDoLote, int numeroSequencialDoLote,
            TransacaoDePagamento transacaoDePagamento)
        {
            var detalheSegmentoA = new Hsbc269Cnab240DetalheSegmentoA
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistroNoLote = numeroSequencialDoLote.ToString(),
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                FavorecidoBanco = transacaoDePagamento.ContaFavorecido.CodigoDoBanco.RemovaSimbolos(),
                FavorecidoAgencia = transacaoDePagamento.ContaFavorecido.NumeroDaAgencia.RemovaSimbolos(),
                FavorecidoConta = transacaoDePagamento.ContaFavorecido.NumeroDaConta.RemovaSimbolos(),
                FavorecidoContaDigito =
                    transacaoDePagamento.ContaFavorecido.DigitoVerificadorDaConta.RemovaSimbolos(),
                NomeDoFavorecido =
                    transacaoDePagamento.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                NumeroDocumentoCliente = transacaoDePagamento.SeuNumero.RemovaSimbolos().EmMaiusculo(),
                DataDePagamento = transacaoDePagamento.DataDePagamento,
                ValorPagamento = transacaoDePagamento.ValorDoPagamento,
                CodigoDeInstrucaoParaMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                FinalidadeTed = ConvertaEnumeradorDeFinalidadeTed(transacaoDePagamento),
                FinalidadeComplementar = ConvertaEnumeradorDeFinalidadeComplementar(transacaoDePagamento),
                CodigoCamaraCompensacao = ObterCodigoCamaraCentralizadora(transacaoDePagamento.ModalidadeDePagamento)
            };

            return detalheSegmentoA;
        }

        /// <summary>
        /// Builds the same A record as the builder above but without the favoured bank, branch and
        /// account fields; the other fields, including both finalidades and the clearing code, are
        /// computed the same way.
        /// </summary>
        Hsbc269Cnab240DetalheSegmentoA ObterHsbc240DetalheDoSegmentoAOrdemDePagamentoADisposicao(
            Hsbc269Cnab240RegistroHeaderDoLote headerDoLote, int numeroSequencialDoLote,
            TransacaoDePagamento transacaoDePagamento) =>
            new Hsbc269Cnab240DetalheSegmentoA
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistroNoLote = numeroSequencialDoLote.ToString(),
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                NomeDoFavorecido =
                    transacaoDePagamento.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                NumeroDocumentoCliente = transacaoDePagamento.SeuNumero.RemovaSimbolos().EmMaiusculo(),
                DataDePagamento = transacaoDePagamento.DataDePagamento,
                ValorPagamento = transacaoDePagamento.ValorDoPagamento,
                CodigoDeInstrucaoParaMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                FinalidadeTed = ConvertaEnumeradorDeFinalidadeTed(transacaoDePagamento),
                FinalidadeComplementar = ConvertaEnumeradorDeFinalidadeComplementar(transacaoDePagamento),
                CodigoCamaraCompensacao = ObterCodigoCamaraCentralizadora(transacaoDePagamento.ModalidadeDePagamento)
            };

        /// <summary>
        /// Returns the integer of the clearing-house enum member matching the modality; TED via CIP
        /// and via STR share one member, as do both Pix transfers. Every other modality, including
        /// savings credit, gets 0.
        /// </summary>
        private int ObterCodigoCamaraCentralizadora(EnumModalidadesDePagamentoGenerico modalidadeDePagamento)
        {
            switch (modalidadeDePagamento)
            {
                case EnumModalidadesDePagamentoGenerico.CreditoEmContaCorrente:
                    return Hsbc269EnumCodigoCamaraCompensadora.CodigoCamara000.To<int>();
                case EnumModalidadesDePagamentoGenerico.TedCip:
                case EnumModalidadesDePagamentoGenerico.TedStr:
                    return Hsbc269EnumCodigoCamaraCompensadora.CodigoCamara018.To<int>();
                case EnumModalidadesDePagamentoGenerico.DocCompe:
                    return Hsbc269EnumCodigoCamaraCompensadora.CodigoCamara700.To<int>();
                case EnumModalidadesDePagamentoGenerico.PixTransferenciaProprioBanco:
                case EnumModalidadesDePagamentoGenerico.PixTransferenciaOutroBanco:
                    return Hsbc269EnumCodigoCamaraCompensadora.CodigoCamara009.To<int>();
                default:
                    return decimal.Zero.To<int>();
            }
        }

        /// <summary>
        /// First parses the finalidade. An all-digit text is cast directly; otherwise the text is
        /// split on hyphens and must have at least one hyphen, or it throws. The part before the
        /// first hyphen is used only if it is numeric, so "10-Text" gives 10 and "X-Y" keeps the
        /// default. Then a current-account credit returns "01", savings returns "11", and DOC or
        /// TED returns the parsed code in two digits.
        /// </summary>
        public static string ConvertaEnumeradorDeFinalidadeDoc(TransacaoDePagamento transacaoDePagamento)
        {
            var finalidadeDoTed = EnumFinalidadesDocCompeTedGenerico.CreditoEmContaCorrente;

            if (transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco.EhSomenteNumeros())
            {
                finalidadeDoTed = (EnumFinalidadesDocCompeTedGenerico)transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco.To<int>();
            }
            else
            {
                var finalidadeDoDoc = transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco.Split(CaractereHifen);
                // decimal.One converts to 1, so this requires more than one part, meaning at least
                // one hyphen in the text.
                if (finalidadeDoDoc.Length > decimal.One.To<int>())
                {
                    if (finalidadeDoDoc[0].EhSomenteNumeros())
                        finalidadeDoTed = (EnumFinalidadesDocCompeTedGenerico)finalidadeDoDoc[0].To<int>();
                }
                else
                {
                    throw new Exception("Finalidade [" + transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco + "] do documento [" + transacaoDePagamento.SeuNumero + "] invalida para o layou!");
                }
            }

            switch (transacaoDePagamento.ModalidadeDePagamento)
            {
                case EnumModalidadesDePagamentoGenerico.CreditoEmContaCorrente:
                    return ZeroUm;
                case EnumModalidadesDePagamentoGenerico.CreditoEmContaPoupanca:
                    return Onze;

                case EnumModalidadesDePagamentoGenerico.DocCompe:
                case EnumModalidadesDePagamentoGenerico.TedCip:
                case EnumModalidadesDePagamentoGenerico.TedStr:
                    // Casting one enum to another keeps the underlying integer, so a parsed 5 is
                    // written as "05".
                    return ((EnumFinalidadeDoDoc) finalidadeDoTed).To<int>().ToString("00");
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Uses the same parsing as the DOC converter, so an unparsable text throws even for
        /// modalities that later ignore it. Current-account, savings and both Pix modalities return
        /// the raw finalidade text. TED returns the parsed code in five digits, so 10 becomes
        /// "00010". DOC and everything else return an empty string.
        /// </summary>
        public static string ConvertaEnumeradorDeFinalidadeTed(TransacaoDePagamento transacaoDePagamento)
        {
            var finalidadeDoTed = EnumFinalidadesDocCompeTedGenerico.CreditoEmContaCorrente;

            if (transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco.EhSomenteNumeros())
            {
                finalidadeDoTed = (EnumFinalidadesDocCompeTedGenerico)transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco.To<int>();
            }
            else
            {
                var finalidadeDoDoc = transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco.Split(CaractereHifen);
                if (finalidadeDoDoc.Length > decimal.One.To<int>())
                {
                    if (finalidadeDoDoc[0].EhSomenteNumeros())
                        finalidadeDoTed = (EnumFinalidadesDocCompeTedGenerico)finalidadeDoDoc[0].To<int>();
                }
                else
                {
                    throw new Exception("Finalidade [" + transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco + "] do documento [" + transacaoDePagamento.SeuNumero + "] invalida para o layout!");
                }
            }

            switch (transacaoDePagamento.ModalidadeDePagamento)
            {
                case EnumModalidadesDePagamentoGenerico.CreditoEmContaCorrente:
                case EnumModalidadesDePagamentoGenerico.CreditoEmContaPoupanca:
                    return transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco;
                case EnumModalidadesDePagamentoGenerico.TedCip:
                case EnumModalidadesDePagamentoGenerico.TedStr:
                    return ((EnumFinalidadeDoDoc) finalidadeDoTed).To<int>().ToString("00000");
                case EnumModalidadesDePagamentoGenerico.PixTransferenciaOutroBanco:
                case EnumModalidadesDePagamentoGenerico.PixTransferenciaProprioBanco:
                    return transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco;
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Uses the same parsing as the other converters. Current-account credit gives "CC" and
        /// savings gives "PP". DOC gives "PP" only when the parsed finalidade is
        /// DocCompeTedParaPoupanca, and "CC" otherwise. All other modalities get an empty string,
        /// and TED is not special-cased.
        /// </summary>
        public static string ConvertaEnumeradorDeFinalidadeComplementar(TransacaoDePagamento transacaoDePagamento)
        {
            var finalidadeDoTed = EnumFinalidadesDocCompeTedGenerico.CreditoEmContaCorrente;
            if (transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco.EhSomenteNumeros())
            {
                finalidadeDoTed = (EnumFinalidadesDocCompeTedGenerico)transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco.To<int>();
            }
            else
            {
                var finalidadeDoDoc = transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco.Split(CaractereHifen);
                if (finalidadeDoDoc.Length > decimal.One.To<int>())
                {
                    if (finalidadeDoDoc[0].EhSomenteNumeros())
                        finalidadeDoTed = (EnumFinalidadesDocCompeTedGenerico)finalidadeDoDoc[0].To<int>();
                }
                else
                {
                    throw new Exception("Finalidade [" + transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco + "] do documento [" + transacaoDePagamento.SeuNumero + "] invalida para o layou!");
                }
            }

            switch (transacaoDePagamento.ModalidadeDePagamento)
            {
                case EnumModalidadesDePagamentoGenerico.CreditoEmContaCorrente:
                    return "CC";
                case EnumModalidadesDePagamentoGenerico.CreditoEmContaPoupanca:
                    return "PP";

                case EnumModalidadesDePagamentoGenerico.DocCompe:
                    switch (finalidadeDoTed)
                    {
                        case EnumFinalidadesDocCompeTedGenerico.DocCompeTedParaPoupanca:
                            return "PP";
                        default:
                            return "CC";
                    }
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Builds the O segment. The value field holds ValorDoPagamento, the same amount the batch
        /// total adds.
        /// </summary>
        Hsbc269Cnab240DetalheSegmentoO ObterHsbc240DetalheDoSegmentoO(Hsbc269Cnab240RegistroHeaderDoLote headerDoLote, int numeroSequencialDoLote,
            TransacaoDePagamento transacaoDePagamento)
        {
            // The bank document number comes from NossoNumero and the client document number from
            // SeuNumero; both dates are formatted ddMMyyyy.
            var detalheSegmentoN = new Hsbc269Cnab240DetalheSegmentoO
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistroNoLote = numeroSequencialDoLote.ToString(),
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                CodigoDeBarras = transacaoDePagamento.CodigoDeBarras.RemovaSimbolos().EmMaiusculo(),
                NomeDoOrgao =
                    transacaoDePagamento.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                DataDeVencimento = transacaoDePagamento.DataDeVencimento.ConverteDataParaString("ddMMyyyy"),
                ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,
                DataDePagamento = transacaoDePagamento.DataDePagamento.ConverteDataParaString("ddMMyyyy"),
                NumeroDocumentoBanco = transacaoDePagamento.NossoNumero,
                NumeroDocumentoCliente = transacaoDePagamento.SeuNumero,
                CodigoDeInstrucaoParaMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
            };
            return detalheSegmentoN;
        }

        /// <summary>
        /// Virtual so that a derived generator can change the mapping. Exclusion maps to
        /// ExclusaoAgendamento and inclusion to Inclusao; anything else throws. The same result
        /// fills both the movement type and the instruction code in the A, J and O segments.
        /// </summary>
        protected virtual int ConverterParaTipoDeMovimento(EnumTiposDeMovimentoGenerico tipoDeMovimento)
        {
            switch (tipoDeMovimento)
            {
                case EnumTiposDeMovimentoGenerico.Exclusao:
                    return Hsbc269EnumTipoMovimento.ExclusaoAgendamento.To<int>();
                case EnumTiposDeMovimentoGenerico.Inclusao:
                    return Hsbc269EnumTipoMovimento.Inclusao.To<int>();
                default:
                    throw new Exception(string.Format("Tipo de Movimento {0} não convertida para Tipo de Movimento do Banco HSBC", tipoDeMovimento));
            }
        }

        /// <summary>
        /// Each call consumes a batch number, so it must run exactly once per batch, before that
        /// batch's details copy the LoteDeServico. The operation type is fixed at "C". The company
        /// identity, account and address come from ContaCorrente.Sacado and
        /// ContaCorrente.NumeroDaConta with symbols removed and names upper-cased.
        /// </summary>
        private Hsbc269Cnab240RegistroHeaderDoLote Hsbc240ObterRegistroHeaderDoLote(EnumModalidadesDePagamentoGenerico modalidadesDePagamentoGenerico,
            EnumFormaDePagamentoBancoPadraoConsolidado formaDePagamentoBancoPadraoConsolidado, EnumTipoDePagamentoGenerico tipoDePagamentoGenerico)
        {
            var registroHeader = new Hsbc269Cnab240RegistroHeaderDoLote
            {
                LoteDeServico = ObterProximoNumeroDeLoteDeServico(),
                TipoDeOperacao = "C",
                TipoDeServico = ConverteParaTipoDeServico(tipoDePagamentoGenerico).To<int>(),
                FormaDeLancamento = ConverterParaLancamento(modalidadesDePagamentoGenerico, formaDePagamentoBancoPadraoConsolidado).To<int>(),
                TipoDeInscricaoDaEmpresa = ObterTipoDeInscricao(ContaCorrente.Sacado.TipoDeInscricao),
                NumeroInscricaooDaEmpresa = ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos().EmMaiusculo(),
                EmpresaAgenciaNumero = ContaCorrente.NumeroDaConta.NumeroDaAgencia.RemovaSimbolos(),
                EmpresaContaNumero = ContaCorrente.NumeroDaConta.NumeroDaConta.RemovaSimbolos(),
                EmpresaContaDigito = ContaCorrente.NumeroDaConta.DigitoVerificadorDaConta.RemovaSimbolos(),
                NomeDaEmpresa = ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Endereco = ContaCorrente.Sacado.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Complemento = ContaCorrente.Sacado.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Cep = ContaCorrente.Sacado.Cep.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Numero = ContaCorrente.Sacado.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Cidade = ContaCorrente.Sacado.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Uf = ContaCorrente.Sacado.Uf.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                CodigoDoConvenioNoBanco = ContaCorrente.NumeroDoConvenio
            };
            return registroHeader;
        }

        /// <summary>
        /// Maps the modality, plus the consolidated form for TED, to the launch form. Every path
        /// returns a value or throws, so the nullable return is never null. DOC is mapped to
        /// TedMesmaTitularidade. A TED is TedOutraTitularidade only when the consolidated form says
        /// so. Both GPS modalities share GpsSemCodigoDeBarras, and every barcode tax maps to
        /// PagamentoDeContasETributosComCodigoDeBarras.
        /// </summary>
        Hsbc269EmumFormaDePagamento? ConverterParaLancamento(EnumModalidadesDePagamentoGenerico modalidadesDePagamento,
            EnumFormaDePagamentoBancoPadraoConsolidado formaDePagamentoBancoPadraoConsolidado)
        {
            switch (modalidadesDePagamento)
            {
                case EnumModalidadesDePagamentoGenerico.CreditoEmContaCorrente:
                case EnumModalidadesDePagamentoGenerico.CreditoEmContaRealTime:
                    return Hsbc269EmumFormaDePagamento.CreditoEmContaCorrenteDoProprioBanco;
                case EnumModalidadesDePagamentoGenerico.DocCompe:
                    return Hsbc269EmumFormaDePagamento.TedMesmaTitularidade;
                case EnumModalidadesDePagamentoGenerico.TedCip:
                case EnumModalidadesDePagamentoGenerico.TedStr:
                    return formaDePagamentoBancoPadraoConsolidado ==
                           EnumFormaDePagamentoBancoPadraoConsolidado.TedOutraTitularidade
                        ? Hsbc269EmumFormaDePagamento.TedOutraTitularidade
                        : Hsbc269EmumFormaDePagamento.TedMesmaTitularidade;
                case EnumModalidadesDePagamentoGenerico.TituloBancarioTerceiros:
                    return Hsbc269EmumFormaDePagamento.LiquidacaoDeTitulosDeOutrosBancos;
                case EnumModalidadesDePagamentoGenerico.TituloBancarioProprioBanco:
                    return Hsbc269EmumFormaDePagamento.LiquidacaoDeTitulosEmCarteiraDeCobrançaProprioBanco;
                case EnumModalidadesDePagamentoGenerico.Gps:
                case EnumModalidadesDePagamentoGenerico.PagamentoDeTributosSemCodigoDeBarrasEFgts:
                    return Hsbc269EmumFormaDePagamento.GpsSemCodigoDeBarras;
                case EnumModalidadesDePagamentoGenerico.PagamentoDeConcessionarias:
                    return Hsbc269EmumFormaDePagamento.PagamentoDeContasETributosComCodigoDeBarras;
                case EnumModalidadesDePagamentoGenerico.TributosComCodigoDeBarras:
                    return Hsbc269EmumFormaDePagamento.PagamentoDeContasETributosComCodigoDeBarras;
                case EnumModalidadesDePagamentoGenerico.DarfNormal:
                    return Hsbc269EmumFormaDePagamento.PagamentoDarfDoNormalSemCodigoDeBarras;
                case EnumModalidadesDePagamentoGenerico.DarfSimples:
                case EnumModalidadesDePagamentoGenerico.DareIcmsSp:
                case EnumModalidadesDePagamentoGenerico.IptuIssOutrosTributosMunicipais:
                case EnumModalidadesDePagamentoGenerico.Darj:
                case EnumModalidadesDePagamentoGenerico.Gare:
                case EnumModalidadesDePagamentoGenerico.Ipva:
                case EnumModalidadesDePagamentoGenerico.Dpvat:
                case EnumModalidadesDePagamentoGenerico.Fgts:
                case EnumModalidadesDePagamentoGenerico.Gnre:
                    return Hsbc269EmumFormaDePagamento.PagamentoDeContasETributosComCodigoDeBarras;

                case EnumModalidadesDePagamentoGenerico.PixQrCodeProprioBanco:
                case EnumModalidadesDePagamentoGenerico.PixQrCodeOutroBanco:
                    return Hsbc269EmumFormaDePagamento.PixQrCode;
                case EnumModalidadesDePagamentoGenerico.PixTransferenciaProprioBanco:
                case EnumModalidadesDePagamentoGenerico.PixTransferenciaOutroBanco:
                    return Hsbc269EmumFormaDePagamento.PixTransferencia;

                // A modality with no case reaches this throw and aborts the whole record list as
                // soon as its batch header is built.
                default:
                    throw new Exception(string.Format("Modalidade de Pagamento {0} não convertida para forma de lançamento no Banco HSBC",
                        modalidadesDePagamento));
            }
        }
        #endregion

        /// <summary>
        /// Keeps every payment whose modality is in the given array, in list order. The family
        /// methods call this independently, so a modality listed by two families would be written
        /// twice.
        /// </summary>
        List<TransacaoDePagamento> FiltrarModalidadeDeTransacoesDePagamento(EnumModalidadesDePagamentoGenerico[] transacoesDesseRegistro) => 
            ContaCorrente.ListaDePagamentos.Where(c => transacoesDesseRegistro.Contains(c.ModalidadeDePagamento)).ToList();

        /// <summary>
        /// Counts batch headers by type for the batch total. The record total is the list size,
        /// including the file header, plus one for the trailer itself. A file header with one batch
        /// of header, two details and trailer holds 5 items, so it writes 6 records and 1 batch.
        /// </summary>
        private static void AdicioneTrailler(ICollection<object> listaDeRegistros)
        {
            var quantidadeDeLotes = listaDeRegistros.OfType<Hsbc269Cnab240RegistroHeaderDoLote>().Count();
            var quantidadeDeDetalhes = listaDeRegistros.Count();
            quantidadeDeDetalhes++;
            var registroTrailer = ObterRegistroTrailerDoArquivo(quantidadeDeLotes, quantidadeDeDetalhes);
            listaDeRegistros.Add(registroTrailer);
        }

        private static Hsbc269Cnab240RegistroTrailerDoArquivo ObterRegistroTrailerDoArquivo(int quantidadeDeLotes,
            int quantidadeDeDetalhes)
        {
            return new Hsbc269Cnab240RegistroTrailerDoArquivo
            {
                QuantidadeLotesDoArquivo = quantidadeDeLotes.ToString(),
                QuantidadeRegistrosDoArquivo = quantidadeDeDetalhes.ToString()
            };
        }

        /// <summary>
        /// Must run before any batch so that the header is the first item and is included in the
        /// trailer's record count.
        /// </summary>
        private void AdicioneHeader(ICollection<object> listaDeRegistros)
        {
            var header = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(header);
        }

        /// <summary>
        /// Builds the file header. Inscription, branch and account have symbols and spaces removed.
        /// The date (ddMMyyyy) and time (HHmmss) both come from DataEHoraDaRemessa, so they
        /// describe the same moment. The file sequence number is NumeroDaRemessa, and the
        /// remittance-or-return code is the Remessa member's integer.
        /// </summary>
        private Hsbc269Cnab240RegistroHeaderArquivo ObterRegistroHeaderArquivo() =>
            new Hsbc269Cnab240RegistroHeaderArquivo
            {
                TipoDeInscricaoDaEmpresa = ObterTipoDeInscricao(ContaCorrente.Sacado.TipoDeInscricao),
                NumeroInscricaooDaEmpresa = ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos().RemovaEspacos(),
                EmpresaAgenciaNumero = ContaCorrente.NumeroDaConta.NumeroDaAgencia.RemovaSimbolos().RemovaEspacos(),
                EmpresaContaNumero = ContaCorrente.NumeroDaConta.NumeroDaConta.RemovaSimbolos().RemovaEspacos(),
                EmpresaContaDigito = ContaCorrente.NumeroDaConta.DigitoVerificadorDaConta.RemovaSimbolos().RemovaEspacos(),
                EmpresaNome = ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                CodigoDaRemessaOuRetorno = EnumTipoDeArquivo.Remessa.To<int>(),
                CodigoDoConvenioNoBanco = ContaCorrente.NumeroDoConvenio,
                DataDeGeracao = ContaCorrente.DataEHoraDaRemessa.ConverteDataParaString("ddMMyyyy"),
                HoraDaGeracao = ContaCorrente.DataEHoraDaRemessa.ConverteDataParaString("HHmmss"),
                NumeroSequencialDoArquivo = ContaCorrente.NumeroDaRemessa.ToString()
            };
    }
}
