/*
 * Builds a CNAB 240 payment remittance as an ordered list of record objects, for a FileHelpers
 * MultiRecordEngine to write. CrieListaDeRegistros adds the file header, then runs one pass per
 * family of payment modalities, then adds the file trailer. Each pass filters
 * ContaCorrente.ListaDePagamentos by modality and groups the matches. For every group it writes a
 * lot header, one or more segments per payment, and a lot trailer with the record count and the
 * sum of ValorDoPagamento. Lot numbers come from one counter on the instance, so lots are numbered
 * in the order the passes run, and the file trailer counts the list as it stands when it is added.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Manipuladores;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;
using MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240.Registros;
using MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240.Registros.Lote2;
using MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240.Registros.Lote3;
using MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240.Registros.Lote4;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240;

/// <summary>
/// Implements the two overrides of BaseGeradorDeArquivoDeRemessa: one builds the engine with every
/// record type, the other builds the record list. The list comes from ContaCorrente, whose account
/// numbers, holder (Sacado), convenio and payment list feed every header and segment below.
/// </summary>
public class RemessaFebrabanCnab240 : BaseGeradorDeArquivoDeRemessa
{
    /// <summary>
    /// Holds the last lot number handed out. It starts at 0 and changes only through the
    /// pre-increment in ObterProximoNumeroDeLoteDeServico, so the first lot gets 1. Nothing in this
    /// class resets it, so building the list twice on the same instance continues the numbering
    /// from where the first build stopped.
    /// </summary>
    private int _codigoSequencialParaLoteDeServico;
    /// <summary>
    /// Written as-is into the DesidadeDoArquivo field of the file header built by
    /// ObterRegistroHeaderArquivo.
    /// </summary>
    private const string DensidadeDoArquivoMultiPagBradesco = "01600";
    /// <summary>
    /// Splits FinalidadeDocTedTransferenciaPorBanco into a leading finality code and a
    /// complementary part. For example, "00010-CC" gives "00010" and "CC".
    /// </summary>
    private const char CaractereHifen = '-';
    /// <summary>
    /// DOC and TED finality codes longer than this are cut to their first 5 characters; shorter
    /// codes are written as they are.
    /// </summary>
    private const int TamanhoFinalidadeLayout = 5;
    /// <summary>
    /// The complementary part after the hyphen is cut to this many characters, so "ABC" becomes
    /// "AB".
    /// </summary>
    private const int TamanhoFinalidadeComplementar = 2;
    /// <summary>
    /// Goes into IndicativoDeFormaDePagamento of the V012 and V046 lot headers. The V040 header
    /// built below sets no such field.
    /// </summary>
    private const string CodigoDebitoEmContaCorrente = "01";

    public RemessaFebrabanCnab240()
    {
        // LayoutBancario is a property of the base class; this constructor only chooses the CNAB
        // 240 layout object for it.
        LayoutBancario = new FebrabanCnab240Layout();
    }

    #region Overrides of BaseGeradorDeArquivoDeRemessa

    /// <summary>
    /// Every record class that this class adds to the list appears here: the file header and
    /// trailer, the lot trailer, the V040, V046 and V012 lot headers, and the segments. A new
    /// segment or header class added to any pass must also be registered in this list for the
    /// engine to know its type.
    /// </summary>
    protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() =>
        new(typeof(Febraban240HeaderArquivo),
            typeof(Febraban240TrailerDoArquivo),
            typeof(Febraban240TrailerDoLote),
            typeof(Registros.Lote2.Febraban240HeaderDoLoteV040),
            typeof(Registros.Lote1.Febraban240HeaderDoLoteV046),
            typeof(Registros.Lote3.Febraban240HeaderDoLoteV012),
            typeof(Registros.Lote1.Febraban240SegmentoA),
            typeof(Registros.Lote1.Febraban240SegmentoB),
            typeof(Registros.Lote1.Febraban240SegmentoBChavePix),
            typeof(Registros.Lote1.Febraban240SegmentoC),
            typeof(Registros.Lote2.Febraban240SegmentoJ),
            typeof(Registros.Lote2.Febraban240SegmentoJ52),
            typeof(Registros.Lote2.Febraban240SegmentoJ52Pix),
            typeof(Registros.Lote3.Febraban240SegmentoO),
            typeof(Registros.Lote4.Febraban240SegmentoW),
            typeof(Registros.Lote4.Febraban240SegmentoN1Gps),
            typeof(Registros.Lote4.Febraban240SegmentoN2Darf),
            typeof(Registros.Lote4.Febraban240SegmentoN3DarfSimples),
            typeof(Registros.Lote4.Febraban240SegmentoN4GareSp),
            typeof(Febraban240SegmentoZ)
        );

    /// <summary>
    /// Pre-increment returns 1 on the first call, 2 on the second, and so on. Only the three
    /// lot-header builders call it, once per header, so lot numbers follow the order in which
    /// headers are built.
    /// </summary>
    private int ObterProximoNumeroDeLoteDeServico() => ++_codigoSequencialParaLoteDeServico;

    /// <summary>
    /// The order of steps matters. The file header comes first, then all lots, then the trailer.
    /// AdicioneTrailler counts the lot headers and the entries already in the list, so any record
    /// added after it would be missing from its totals.
    /// </summary>
    protected override IEnumerable CrieListaDeRegistros()
    {
        // Holds records of mixed types in the exact order they must appear in the file.
        var listaDeRegistros = new List<object>();

        AdicioneHeader(listaDeRegistros);

        AdicionaLoteERegistros(listaDeRegistros);

        AdicioneTrailler(listaDeRegistros);

        return listaDeRegistros;
    }

    #endregion

    /// <summary>
    /// This fixed order sets both where each lot sits in the file and which lot number it gets.
    /// With credit payments and bank titles present, the credit lot is 1 and the title lot 2. A
    /// pass with no matching payments adds nothing and uses no lot number, so later lots move up.
    /// </summary>
    private void AdicionaLoteERegistros(List<object> listaDeRegistros)
    {
        AdicionaLoteERegistrosChequeCreditoContaCorrenteDocTed(listaDeRegistros);
        AdicionaLoteERegistrosOrdemDePagamentoADisposicao(listaDeRegistros);
        AdicioneLoteERegistrosTitulosBancarios(listaDeRegistros);
        AdicionaLoteERegistrosTransferenciaPix(listaDeRegistros);
        AdicioneLoteERegistrosQrCodePix(listaDeRegistros);
        AdicioneLoteERegistrosPagamentoConcessionarias(listaDeRegistros);
        AdicioneLoteERegistrosTributosComCodigoDeBarrasSegmentoO(listaDeRegistros);
        AdicioneLoteERegistrosTributosComCodigoDeBarrasFgts(listaDeRegistros);
        AdicioneLoteERegistrosTributosSemCodigoDeBarrasN2DarfNormal(listaDeRegistros);
    }

    /// <summary>
    /// FGTS payments go into V012 lots in which each payment becomes two segments, O followed by W.
    /// Both segments count toward the lot total, but the payment's value is added to the lot sum
    /// only once.
    /// </summary>
    private void AdicioneLoteERegistrosTributosComCodigoDeBarrasFgts(List<object> listaDeRegistros)
    {
        var transacoesDesseRegistro = new[]
        {
            EnumModalidadesDePagamentoGenerico.Fgts
        };

        var listaLocalDeTransacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);

        // Returning before any header is built keeps this pass from using a lot number when there
        // are no FGTS payments.
        if (!listaLocalDeTransacoesDePagamento.Any()) return;

        // GroupBy keeps groups in the order each key first appears in ListaDePagamentos. Each
        // distinct combination of modality, payment type, boleto segment and consolidated payment
        // form becomes its own lot with its own header and trailer.
        var ordenadoPorTipoDePagamento = listaLocalDeTransacoesDePagamento.GroupBy(c => new
        {
            c.ModalidadeDePagamento,
            c.TipoDePagamento,
            c.SegmentoDeBoleto,
            c.FormaDePagamentoBancoPadraoConsolidado
        }).ToList();

        foreach (var porTipoDePagamento in ordenadoPorTipoDePagamento)
        {
            // The header takes its lot number here, before any segment is built. Segments and the
            // trailer copy CodigoDoLote from this header, so it must exist first.
            var headerDoLoteV1 = ObterRegistroHeaderDoLoteVersaoV012(porTipoDePagamento.Key.ModalidadeDePagamento,
                porTipoDePagamento.Key.TipoDePagamento,
                porTipoDePagamento.Key.SegmentoDeBoleto, porTipoDePagamento.Key.FormaDePagamentoBancoPadraoConsolidado);

            listaDeRegistros.Add(headerDoLoteV1);

            // Sequence numbers restart at 1 in every lot. The record count starts at 1 to include
            // the lot header, and ObterRegistroTrailerDoLote adds one more for the trailer itself.
            var numeroSequencialDoRegistro = 1;
            var quantidadeRegistrosNoLote = 1;
            var somatorioDeRegistrosDoLote = 0M;

            var registrosDeTransacoesDePagamento = porTipoDePagamento.ToList();

            foreach (var transacaoDePagamento in registrosDeTransacoesDePagamento)
            {
                // The O segment takes the current sequence number, then both counters move on
                // before the W segment is built.
                var registroDeSegmentoO =
                    ObterRegistroDeSegmentoO(headerDoLoteV1, numeroSequencialDoRegistro, transacaoDePagamento);
                listaDeRegistros.Add(registroDeSegmentoO);
                quantidadeRegistrosNoLote++;
                numeroSequencialDoRegistro++;

                // The W segment follows its O segment with the next sequence number. The first
                // payment takes 1 and 2, the second takes 3 and 4.
                var registroDeSegmentoWGps =
                    ObterComposicaoFgtsGfip(headerDoLoteV1, numeroSequencialDoRegistro, transacaoDePagamento);
                listaDeRegistros.Add(registroDeSegmentoWGps);
                quantidadeRegistrosNoLote++;
                numeroSequencialDoRegistro++;

                // Only ValorDoPagamento feeds the lot sum; the W segment carries no amount into
                // it.
                somatorioDeRegistrosDoLote += transacaoDePagamento.ValorDoPagamento;
            }

            // With two FGTS payments the count reaches 5 (the header plus four segments), and the
            // trailer writes 6.
            var trailerDoLote =
                ObterRegistroTrailerDoLote(headerDoLoteV1.CodigoDoLote, quantidadeRegistrosNoLote,
                    somatorioDeRegistrosDoLote);

            listaDeRegistros.Add(trailerDoLote);
        }
    }

    /// <summary>
    /// DARF normal payments go into V012 lots with exactly one N2 segment per payment. They are
    /// grouped by the same four-field key as the other V012 passes.
    /// </summary>
    private void AdicioneLoteERegistrosTributosSemCodigoDeBarrasN2DarfNormal(List<object> listaDeRegistros)
    {
        var transacoesDesseRegistro = new[]
        {
            EnumModalidadesDePagamentoGenerico.DarfNormal
        };

        var listaLocalDeTransacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);

        // An empty filter leaves the list untouched and uses no lot number.
        if (!listaLocalDeTransacoesDePagamento.Any()) return;

        var ordenadoPorTipoDePagamento = listaLocalDeTransacoesDePagamento.GroupBy(c => new
        {
            c.ModalidadeDePagamento,
            c.TipoDePagamento,
            c.SegmentoDeBoleto,
            c.FormaDePagamentoBancoPadraoConsolidado
        }).ToList();

        foreach (var porTipoDePagamento in ordenadoPorTipoDePagamento)
        {
            // ConverterParaLancamento maps DarfNormal to its own payment form, which becomes
            // FormaDePagamento in this header.
            var headerDoLoteV1 = ObterRegistroHeaderDoLoteVersaoV012(porTipoDePagamento.Key.ModalidadeDePagamento,
                porTipoDePagamento.Key.TipoDePagamento,
                porTipoDePagamento.Key.SegmentoDeBoleto, porTipoDePagamento.Key.FormaDePagamentoBancoPadraoConsolidado);

            listaDeRegistros.Add(headerDoLoteV1);

            var numeroSequencialDoRegistro = 1;
            var quantidadeRegistrosNoLote = 1;
            var somatorioDeRegistrosDoLote = 0M;

            var registrosDeTransacoesDePagamento = porTipoDePagamento.ToList();

            foreach (var transacaoDePagamento in registrosDeTransacoesDePagamento)
            {
                // Each N2 segment carries the tax fields for one payment. Sequence number and
                // count advance by one per payment.
                var registroDeSegmentoN2Darf =
                    ObterRegistroDeSegmentoN2Darf(headerDoLoteV1, numeroSequencialDoRegistro, transacaoDePagamento);
                listaDeRegistros.Add(registroDeSegmentoN2Darf);
                quantidadeRegistrosNoLote++;
                numeroSequencialDoRegistro++;
                somatorioDeRegistrosDoLote += transacaoDePagamento.ValorDoPagamento;
            }

            // Three DARF payments of 100, 50 and 25.5 give a count of 4 and a sum of 175.5, so the
            // trailer writes 5 records.
            var trailerDoLote =
                ObterRegistroTrailerDoLote(headerDoLoteV1.CodigoDoLote, quantidadeRegistrosNoLote,
                    somatorioDeRegistrosDoLote);

            listaDeRegistros.Add(trailerDoLote);
        }
    }

    /// <summary>
    /// Utility bills go into V012 lots with one O segment per payment. The V012 header passes the
    /// boleto segment to ConverterParaTipoDePagamento, so a Fornecedores group whose segment is
    /// energy and gas, telecom or sanitation gets the bills service type instead of Fornecedores.
    /// </summary>
    private void AdicioneLoteERegistrosPagamentoConcessionarias(List<object> listaDeRegistros)
    {
        var transacoesDesseRegistro = new[]
        {
            EnumModalidadesDePagamentoGenerico.PagamentoDeConcessionarias
        };

        var listaLocalDeTransacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);

        if (!listaLocalDeTransacoesDePagamento.Any()) return;

        // SegmentoDeBoleto is part of the key, so bills of different segments end up in separate
        // lots even when modality and payment type match.
        var ordenadoPorTipoDePagamento = listaLocalDeTransacoesDePagamento.GroupBy(c => new
        {
            c.ModalidadeDePagamento,
            c.TipoDePagamento,
            c.SegmentoDeBoleto,
            c.FormaDePagamentoBancoPadraoConsolidado
        }).ToList();

        foreach (var porTipoDePagamento in ordenadoPorTipoDePagamento)
        {
            var headerDoLoteV1 = ObterRegistroHeaderDoLoteVersaoV012(porTipoDePagamento.Key.ModalidadeDePagamento,
                porTipoDePagamento.Key.TipoDePagamento,
                porTipoDePagamento.Key.SegmentoDeBoleto, porTipoDePagamento.Key.FormaDePagamentoBancoPadraoConsolidado);

            listaDeRegistros.Add(headerDoLoteV1);

            var numeroSequencialDoRegistro = 1;
            var quantidadeRegistrosNoLote = 1;
            var somatorioDeRegistrosDoLote = 0M;

            var registrosDeTransacoesDePagamento = porTipoDePagamento.ToList();

            foreach (var transacaoDePagamento in registrosDeTransacoesDePagamento)
            {
                var registroDeSegmentoO =
                    ObterRegistroDeSegmentoO(headerDoLoteV1, numeroSequencialDoRegistro, transacaoDePagamento);
                listaDeRegistros.Add(registroDeSegmentoO);
                quantidadeRegistrosNoLote++;
                numeroSequencialDoRegistro++;
                somatorioDeRegistrosDoLote += transacaoDePagamento.ValorDoPagamento;
            }

            var trailerDoLote =
                ObterRegistroTrailerDoLote(headerDoLoteV1.CodigoDoLote, quantidadeRegistrosNoLote,
                    somatorioDeRegistrosDoLote);

            listaDeRegistros.Add(trailerDoLote);
        }
    }

    /// <summary>
    /// Maps the generic instruction to the two-character code written in the J, A, O and N2
    /// segments. Inclusion and authorising a schedule give "00", de-authorising and pending
    /// inclusion give "09", re-authorising gives "11", and exclusion takes the CNAB240 constant.
    /// Any other value throws, and nothing in this class catches it, so the exception leaves
    /// CrieListaDeRegistros.
    /// </summary>
    private static string ConverterParaCodigoDeInstrucaoDeMovimento(
        EnumCodigosDoMovimentoGenerico codigoDeInstrucaoDeMovimento)
    {
        switch (codigoDeInstrucaoDeMovimento)
        {
            case EnumCodigosDoMovimentoGenerico.InclusaoDePagamento:
            case EnumCodigosDoMovimentoGenerico.AutorizaAgendamento:
                return "00";
            case EnumCodigosDoMovimentoGenerico.DesautorizaAgendamento:
            case EnumCodigosDoMovimentoGenerico.InclusaoDePagamentoPendente:
                return "09";
            case EnumCodigosDoMovimentoGenerico.ReAutorizarAgendamento:
                return "11";
            case EnumCodigosDoMovimentoGenerico.ExclusaoDePagamento:
                return CNAB240.CodigoDeInstrucaoParaMovimento.ExclusaoDoRegistroDetalheIncluidoAnteriormente;
            default:
                throw new Exception(
                    $"Instrucao de Movimento {codigoDeInstrucaoDeMovimento} não convertida para Instrucao De Movimento do Bradesco");
        }
    }

    /// <summary>
    /// Ten bar-coded tax modalities share this pass. ConverterParaLancamento maps all of them to
    /// PagamentoDeContasETributosComCodigoDeBarras, but they still land in separate lots because
    /// the grouping key includes the modality itself.
    /// </summary>
    private void AdicioneLoteERegistrosTributosComCodigoDeBarrasSegmentoO(List<object> listaDeRegistros)
    {
        var transacoesDesseRegistro = new[]
        {
            EnumModalidadesDePagamentoGenerico.TributosComCodigoDeBarras ,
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

        var listaLocalDeTransacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);

        // The pass does nothing when none of the ten modalities occur.
        if (!listaLocalDeTransacoesDePagamento.Any()) return;

        var ordenadoPorTipoDePagamento = listaLocalDeTransacoesDePagamento.GroupBy(c => new
        {
            c.ModalidadeDePagamento,
            c.TipoDePagamento,
            c.SegmentoDeBoleto,
            c.FormaDePagamentoBancoPadraoConsolidado
        }).ToList();

        foreach (var porTipoDePagamento in ordenadoPorTipoDePagamento)
        {
            // The boleto segment from the key reaches the service type here, as in the other V012
            // passes.
            var headerDoLoteV1 = ObterRegistroHeaderDoLoteVersaoV012(porTipoDePagamento.Key.ModalidadeDePagamento,
                porTipoDePagamento.Key.TipoDePagamento,
                porTipoDePagamento.Key.SegmentoDeBoleto, porTipoDePagamento.Key.FormaDePagamentoBancoPadraoConsolidado);

            listaDeRegistros.Add(headerDoLoteV1);

            var numeroSequencialDoRegistro = 1;
            var quantidadeRegistrosNoLote = 1;
            var somatorioDeRegistrosDoLote = 0M;

            var registrosDeTransacoesDePagamento = porTipoDePagamento.ToList();

            // Each tax payment gives one O segment, whose ValorAPagar is the same ValorDoPagamento
            // that is added to the lot sum.
            foreach (var transacaoDePagamento in registrosDeTransacoesDePagamento)
            {
                var registroDeSegmentoO =
                    ObterRegistroDeSegmentoO(headerDoLoteV1, numeroSequencialDoRegistro, transacaoDePagamento);
                listaDeRegistros.Add(registroDeSegmentoO);
                quantidadeRegistrosNoLote++;
                numeroSequencialDoRegistro++;
                somatorioDeRegistrosDoLote += transacaoDePagamento.ValorDoPagamento;
            }

            var trailerDoLote =
                ObterRegistroTrailerDoLote(headerDoLoteV1.CodigoDoLote, quantidadeRegistrosNoLote,
                    somatorioDeRegistrosDoLote);

            listaDeRegistros.Add(trailerDoLote);
        }
    }

    /// <summary>
    /// Bank titles, from this bank or others, go into V040 lots keyed without the boleto segment.
    /// Each payment writes a J segment and, unless it is skipped, a J52 segment right after it.
    /// </summary>
    private void AdicioneLoteERegistrosTitulosBancarios(ICollection<object> listaDeRegistros)
    {
        var transacoesDesseRegistro = new[]
        {
            EnumModalidadesDePagamentoGenerico.TituloBancarioProprioBanco, EnumModalidadesDePagamentoGenerico.TituloBancarioTerceiros
        };

        var listaLocalDeTransacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);

        if (!listaLocalDeTransacoesDePagamento.Any()) return;

        var ordenadoPorTipoDePagamento = listaLocalDeTransacoesDePagamento.GroupBy(c => new
        {
            c.ModalidadeDePagamento,
            c.TipoDePagamento,
            c.FormaDePagamentoBancoPadraoConsolidado
        }).ToList();

        foreach (var porTipoDePagamento in ordenadoPorTipoDePagamento)
        {
            // The V040 header always passes UsoExclusivoDoBanco as the boleto segment, so a title
            // lot never gets the bills service type.
            var headerDoLoteV1 = ObterRegistroHeaderDoLoteVersaoV040(porTipoDePagamento.Key.ModalidadeDePagamento,
                porTipoDePagamento.Key.TipoDePagamento,
                porTipoDePagamento.Key.FormaDePagamentoBancoPadraoConsolidado);

            listaDeRegistros.Add(headerDoLoteV1);

            var numeroSequencialDoRegistro = 1;
            var quantidadeRegistrosNoLote = 1;
            var somatorioDeRegistrosDoLote = 0M;

            var registrosDeTransacoesDePagamento = porTipoDePagamento.ToList();

            foreach (var transacaoDePagamento in registrosDeTransacoesDePagamento)
            {
                var segmentoJ =
                    ObterRegistroDeSegmentoJ(headerDoLoteV1, numeroSequencialDoRegistro, transacaoDePagamento);
                listaDeRegistros.Add(segmentoJ);
                quantidadeRegistrosNoLote++;
                numeroSequencialDoRegistro++;
                // The value is added once per title, from the J segment's payment; a J52 segment
                // only raises the count.
                somatorioDeRegistrosDoLote += transacaoDePagamento.ValorDoPagamento;

                // Skipping J52 leaves both counters as they are, so the next J segment keeps the
                // sequence unbroken.
                if (transacaoDePagamento.NaoGerarSegmentoJ52) continue;

                // When the account's bank code is "084", no title gets a J52 segment, whatever
                // NaoGerarSegmentoJ52 says.
                if (ContaCorrente.CodigoDoBanco == "084")
                {
                    continue;
                }

                // ObterRegistroJ52 computes its sequence number as the J segment's plus one, which
                // equals numeroSequencialDoRegistro at this point. The increment below keeps the
                // two in step.
                var segmentoJ52 = ObterRegistroJ52(transacaoDePagamento, segmentoJ);

                listaDeRegistros.Add(segmentoJ52);
                quantidadeRegistrosNoLote++;
                numeroSequencialDoRegistro++;
            }

            var trailerDoLote =
                ObterRegistroTrailerDoLote(headerDoLoteV1.CodigoDoLote, quantidadeRegistrosNoLote,
                    somatorioDeRegistrosDoLote);

            listaDeRegistros.Add(trailerDoLote);
        }
    }

    /// <summary>
    /// Pix QR code payments reuse the V040 lot header and the J segment. Each J segment is always
    /// followed by a J52 Pix segment carrying the link and TxId, with no flag to skip it.
    /// </summary>
    private void AdicioneLoteERegistrosQrCodePix(ICollection<object> listaDeRegistros)
    {
        var transacoesDesseRegistro = new[]
        {
            EnumModalidadesDePagamentoGenerico.PixQrCodeProprioBanco, EnumModalidadesDePagamentoGenerico.PixQrCodeOutroBanco
        };

        var listaLocalDeTransacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);

        if (!listaLocalDeTransacoesDePagamento.Any()) return;

        var ordenadoPorTipoDePagamento = listaLocalDeTransacoesDePagamento.GroupBy(c => new
        {
            c.ModalidadeDePagamento,
            c.TipoDePagamento,
            c.FormaDePagamentoBancoPadraoConsolidado
        }).ToList();

        foreach (var porTipoDePagamento in ordenadoPorTipoDePagamento)
        {
            var headerDoLoteV1 = ObterRegistroHeaderDoLoteVersaoV040(porTipoDePagamento.Key.ModalidadeDePagamento,
                porTipoDePagamento.Key.TipoDePagamento,
                porTipoDePagamento.Key.FormaDePagamentoBancoPadraoConsolidado);

            listaDeRegistros.Add(headerDoLoteV1);

            var numeroSequencialDoRegistro = 1;
            var quantidadeRegistrosNoLote = 1;
            var somatorioDeRegistrosDoLote = 0M;

            var registrosDeTransacoesDePagamento = porTipoDePagamento.ToList();

            // Each payment adds two records to the lot, so n payments give a trailer count of 2n +
            // 2.
            foreach (var transacaoDePagamento in registrosDeTransacoesDePagamento)
            {
                var segmentoJ =
                    ObterRegistroDeSegmentoJ(headerDoLoteV1, numeroSequencialDoRegistro, transacaoDePagamento);
                listaDeRegistros.Add(segmentoJ);
                quantidadeRegistrosNoLote++;
                numeroSequencialDoRegistro++;
                somatorioDeRegistrosDoLote += transacaoDePagamento.ValorDoPagamento;

                // Unlike the title J52, this segment takes its sequence number from the running
                // counter passed in, not from the J segment.
                var segmentoJPixQrCode =
                    ObterRegistroDeSegmentoJPixQrCode(headerDoLoteV1, numeroSequencialDoRegistro, transacaoDePagamento);

                listaDeRegistros.Add(segmentoJPixQrCode);
                quantidadeRegistrosNoLote++;
                numeroSequencialDoRegistro++;
            }

            var trailerDoLote =
                ObterRegistroTrailerDoLote(headerDoLoteV1.CodigoDoLote, quantidadeRegistrosNoLote,
                    somatorioDeRegistrosDoLote);

            listaDeRegistros.Add(trailerDoLote);
        }
    }

    /// <summary>
    /// Payer fields come from the account holder. Beneficiary fields come from the same helpers
    /// that the title J52 uses. The Pix link and TxId are copied from the payment unchanged.
    /// TipoDeMovimento is the integer from ConverterParaTipoDeMovimento, which throws for any
    /// movement type it does not map.
    /// </summary>
    private Febraban240SegmentoJ52Pix ObterRegistroDeSegmentoJPixQrCode(
        Febraban240HeaderDoLoteV040 headerDoLote,
        int numeroSequencialDoLote,
        TransacaoDePagamento transacaoDePagamento)
    {
        var registroSegmentoNumJ52PixQrCode = new Febraban240SegmentoJ52Pix
        {
            CodigoDoBanco = ContaCorrente.CodigoDoBanco,
            CodigoDoLote = headerDoLote.CodigoDoLote,
            NumeroSequencialDoRegistro = numeroSequencialDoLote,
            TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
            TipoDeInscricaoDoPagador = ObterTipoDeInscricao(ContaCorrente.Sacado.TipoDeInscricao),
            NumeroDeInscricaoDoPagador = ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos(),
            TipoDeInscricaoDoBeneficiario = ObterTipoInscricaoFavorecido(transacaoDePagamento),
            NumeroDeInscricaoDoBeneficiario = ObterNumeroDeInscricaoDoBeneficiarioJ52(transacaoDePagamento),
            NomeDoBeneficiario = ObterNomeDoBeneficiarioJ52(transacaoDePagamento),
            LinkUrlPix = transacaoDePagamento.LinkUrlPix,
            TxId = transacaoDePagamento.TxIdPix,
        };

        return registroSegmentoNumJ52PixQrCode;
    }

    /// <summary>
    /// Builds a V040 lot header and takes the next lot number. The operation type is always "C".
    /// The service type comes from the payment type, with the boleto segment fixed to
    /// UsoExclusivoDoBanco. The payment form comes from ConverterParaLancamento, which throws for
    /// modalities it does not map. Account and holder text goes through the string extensions, and
    /// agency and account digits go through RemovaSimbolos.
    /// </summary>
    private Febraban240HeaderDoLoteV040 ObterRegistroHeaderDoLoteVersaoV040(
        EnumModalidadesDePagamentoGenerico modalidadeDePagamento, EnumTipoDePagamentoGenerico tipoDePagamento,
        EnumFormaDePagamentoBancoPadraoConsolidado formaDePagamentoBancoPadraoConsolidado)
    {
        var registroHeaderDoLoteCreDocTed = new Febraban240HeaderDoLoteV040
        {
            CodigoDoBanco = ContaCorrente.CodigoDoBanco,
            CodigoDoLote = ObterProximoNumeroDeLoteDeServico(),
            TipoDeOperacao = "C",
            TipoDeServico = ConverterParaTipoDePagamento(tipoDePagamento, EnumSegmentoDeBoletoGenerico.UsoExclusivoDoBanco).To<int>(),
            FormaDePagamento = ConverterParaLancamento(modalidadeDePagamento, formaDePagamentoBancoPadraoConsolidado).To<int>(),
            TipoDaInscricaoDaEmpresa = ObterTipoDeInscricao(ContaCorrente.Sacado.TipoDeInscricao),
            NumeroDaInscricaoDaEmpresa = ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos().EmMaiusculo(),
            Agencia = ContaCorrente.NumeroDaConta.NumeroDaAgencia.RemovaSimbolos(),
            DigitoDaAgencia = ContaCorrente.NumeroDaConta.DigitoVerificadorDaAgencia.RemovaSimbolos(),
            Conta = ContaCorrente.NumeroDaConta.NumeroDaConta.RemovaSimbolos(),
            DigitoDaConta = ContaCorrente.NumeroDaConta.DigitoVerificadorDaConta.RemovaSimbolos(),
            DigitoAgenciaEConta = ContaCorrente.NumeroDaConta.DigitoVerificadorDaAgenciaEConta.RemovaSimbolos(),
            NomeDaEmpresa = ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            EnderecoDaEmpresa = ContaCorrente.Sacado.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            Complemento = ContaCorrente.Sacado.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            Cep = ContaCorrente.Sacado.Cep.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            Numero = ContaCorrente.Sacado.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            Cidade = ContaCorrente.Sacado.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            Estado = ContaCorrente.Sacado.Uf.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            CodigoDoConvenio = ContaCorrente.NumeroDoConvenio,
        };

        return registroHeaderDoLoteCreDocTed;
    }

    /// <summary>
    /// Takes lot number, sequence number and movement code from the J segment it follows, not from
    /// parameters; the sequence number is the J segment's plus one. The payer is always the account
    /// holder. With BeneficiarioTerceiro set, the third party is the beneficiary and the Cedente
    /// becomes the sacador. Otherwise the Cedente is the beneficiary, and the sacador's number and
    /// name are null with type "0".
    /// </summary>
    private object ObterRegistroJ52(TransacaoDePagamento transacaoDePagamento,
        Febraban240SegmentoJ detalheSegmentoJ)
    {
        var registroSegmentoNumJ52 = new Febraban240SegmentoJ52
        {
            CodigoDoBanco = ContaCorrente.CodigoDoBanco,
            CodigoDoLote = detalheSegmentoJ.CodigoDoLote,
            NumeroSequencialDoRegistro = detalheSegmentoJ.NumeroSequencialDoRegistro + 1,
            CodigodeMovimentoDeRemessa = detalheSegmentoJ.TipoDeMovimento,
            TipoDeInscricaoDoPagador = ObterTipoDeInscricao(ContaCorrente.Sacado.TipoDeInscricao),
            NumeroDeInscricaoDoPagador = ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos(),
            NomeDoPagador = ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            TipoDeInscricaoDoBeneficiario = ObterTipoInscricaoFavorecido(transacaoDePagamento),
            NumeroDeInscricaoDoBeneficiario = ObterNumeroDeInscricaoDoBeneficiarioJ52(transacaoDePagamento),
            NomeDoBeneficiario = ObterNomeDoBeneficiarioJ52(transacaoDePagamento),
            TipoDeInscricaoDoSacador = ObterTipoInscricaoSacador(transacaoDePagamento).ToString(),
            NumeroDeInscricaoDoSacador = ObterNumeroDeInscricaoDoSacadorJ52(transacaoDePagamento),
            NomeDoSacador = ObterNomeDoSacadorJ52(transacaoDePagamento)
        };
        return registroSegmentoNumJ52;
    }

    /// <summary>
    /// Returns the registration type of whoever receives the money: the third party's type when
    /// BeneficiarioTerceiro is set, otherwise the Cedente's. Both go through ObterTipoDeInscricao,
    /// so CPF gives 1, CNPJ gives 2, and any other type throws.
    /// </summary>
    private int ObterTipoInscricaoFavorecido(TransacaoDePagamento transacaoDePagamento) =>
        transacaoDePagamento.BeneficiarioTerceiro
            ? ObterTipoDeInscricao(transacaoDePagamento.TipoInscricaoTerceiro)
            : ObterTipoDeInscricao(transacaoDePagamento.Cedente.TipoDeInscricao);

    /// <summary>
    /// Makes the same choice as ObterTipoInscricaoFavorecido, but for the number, passed through
    /// RemovaSimbolos with no padding. Segments B and B Pix use it. A null number stays null
    /// because of the null-conditional call.
    /// </summary>
    private static string ObterInscricaoDoFavorecido(TransacaoDePagamento transacaoDePagamento) => !transacaoDePagamento.BeneficiarioTerceiro
        ? transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos()
        : transacaoDePagamento.InscricaoTerceiro?.RemovaSimbolos();

    /// <summary>
    /// A third party with a missing or blank name falls back to the Cedente's name. The chosen name
    /// is trimmed, uppercased and stripped of accents and symbols before it is returned.
    /// </summary>
    private string ObterNomeDoBeneficiarioJ52(TransacaoDePagamento transacaoDePagamento)
    {
        if (transacaoDePagamento.BeneficiarioTerceiro)
            return string.IsNullOrEmpty(transacaoDePagamento.NomeDoTerceiro?.Trim())
                ? transacaoDePagamento.Cedente.Nome?.Trim()?.EmMaiusculo().RemoverAcentos().RemovaSimbolos()
                : transacaoDePagamento.NomeDoTerceiro?.Trim()?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();

        return transacaoDePagamento.Cedente.Nome?.Trim()?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
    }

    /// <summary>
    /// Returns 0 when the Cedente is itself the beneficiary; J52 writes it as the text "0".
    /// </summary>
    private int ObterTipoInscricaoSacador(TransacaoDePagamento transacaoDePagamento) =>
        transacaoDePagamento.BeneficiarioTerceiro
            ? ObterTipoDeInscricao(transacaoDePagamento.Cedente.TipoDeInscricao)
            : 0;

    /// <summary>
    /// Returns null unless a third party is the beneficiary, in which case the Cedente's cleaned
    /// name fills the sacador field.
    /// </summary>
    private string? ObterNomeDoSacadorJ52(TransacaoDePagamento transacaoDePagamento) =>
        !transacaoDePagamento.BeneficiarioTerceiro
            ? null
            : transacaoDePagamento.Cedente.Nome?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();

    /// <summary>
    /// Any type other than CNPJ is left-padded with zeros to 11 and then right-padded with spaces
    /// to 14. CNPJ is left-padded with zeros to 15. For example, 12345678901 becomes 12345678901
    /// followed by three spaces, and 12345678000199 becomes 012345678000199.
    /// </summary>
    private string? ObterNumeroDeInscricaoDoSacadorJ52(TransacaoDePagamento transacaoDePagamento) =>
        !transacaoDePagamento.BeneficiarioTerceiro
            ? null
            : transacaoDePagamento.Cedente.TipoDeInscricao != EnumTipoDeInscricaoGenerico.Cnpj
                ? transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos().PadLeft(11, '0').PadRight(14, ' ')
                : transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos().PadLeft(15, '0');

    /// <summary>
    /// Picks the third party whenever InscricaoTerceiro has text, without checking
    /// BeneficiarioTerceiro, and pads it according to TipoInscricaoTerceiro. Otherwise it pads the
    /// Cedente's number according to the Cedente's own type. The padding rules are the same as for
    /// the sacador number.
    /// </summary>
    private static string? ObterNumeroDeInscricaoDoBeneficiarioJ52(TransacaoDePagamento transacaoDePagamento)
    {
        if (!string.IsNullOrEmpty(transacaoDePagamento.InscricaoTerceiro))
            return transacaoDePagamento.TipoInscricaoTerceiro != EnumTipoDeInscricaoGenerico.Cnpj
                ? transacaoDePagamento.InscricaoTerceiro?.RemovaSimbolos().PadLeft(11, '0').PadRight(14, ' ')
                : transacaoDePagamento.InscricaoTerceiro?.RemovaSimbolos().PadLeft(15, '0');

        return transacaoDePagamento.Cedente.TipoDeInscricao != EnumTipoDeInscricaoGenerico.Cnpj
            ? transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos().PadLeft(11, '0').PadRight(14, ' ')
            : transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos().PadLeft(15, '0');
    }

    /// <summary>
    /// The discount field adds desconto and abatimento, and the addition field adds multa and mora;
    /// a discount of 10 and an abatement of 5 give 15. ValorDoTitulo takes ValorDoDocumento, while
    /// ValorDoPagamento is the amount the lot trailer adds up. Dates are written as ddMMyyyy.
    /// </summary>
    private Febraban240SegmentoJ ObterRegistroDeSegmentoJ(Febraban240HeaderDoLoteV040 headerDoLote,
        int numeroSequencialDoLote,
        TransacaoDePagamento transacaoDePagamento) =>
        new()
        {
            CodigoDoBanco = ContaCorrente.CodigoDoBanco,
            CodigoDoLote = headerDoLote.CodigoDoLote,
            NumeroSequencialDoRegistro = numeroSequencialDoLote,
            TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento).ToString(),
            InstrucaoParaMovimento =
                ConverterParaCodigoDeInstrucaoDeMovimento(transacaoDePagamento.CodigoDeInstrucaoDeMovimento),
            CodigoDeBarras = transacaoDePagamento.CodigoDeBarras.RemovaSimbolos().EmMaiusculo(),
            NomeDoFavorecido = transacaoDePagamento.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            DataDeVencimento = transacaoDePagamento.DataDeVencimento.ConverteDataParaString("ddMMyyyy"),
            ValorDoTitulo = transacaoDePagamento.ValorDoDocumento,
            ValorDoDescontoMaisAbatimento = transacaoDePagamento.ValorDoDesconto + transacaoDePagamento.ValorDoAbatimento,
            ValorDoAcrescimo = transacaoDePagamento.ValorDaMulta + transacaoDePagamento.ValorDaMora,
            DataDoPagamento = transacaoDePagamento.DataDePagamento.ConverteDataParaString("ddMMyyyy"),
            ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,
            SeuNumero = transacaoDePagamento.SeuNumero.RemovaSimbolos().EmMaiusculo()
        };

    /// <summary>
    /// Builds the FGTS composition segment that follows an O segment. The company's registration
    /// type and number are copied from the lot header rather than recomputed, so they always match
    /// it. The tribute is fixed to the FGTS code and the information-use flag to
    /// EmpresaBancoNaoValida, written as the text of its integer value.
    /// </summary>
    private Febraban240SegmentoW ObterComposicaoFgtsGfip(
        Febraban240HeaderDoLoteV012 headerDoLote,
        int numeroSequencialDoLote,
        TransacaoDePagamento transacaoDePagamento) =>
        new()
        {
            CodigoDoBanco = ContaCorrente.CodigoDoBanco,
            CodigoDoLote = headerDoLote.CodigoDoLote,
            NumeroSequencialDoRegistro = numeroSequencialDoLote,
            IdentificadorDoFgts = transacaoDePagamento.IdentificadorFgts,
            TipoDaInscricaoDaEmpresa = headerDoLote.TipoDaInscricaoDaEmpresa,
            NumeroDaInscricaoDaEmpresa = headerDoLote.NumeroDaInscricaoDaEmpresa,
            IdentificacaoDoTributo = EnumTributoFebraban.TributoFgts.To<int>(),
            CodigoDaReceita = transacaoDePagamento.CodigoDaReceita,
            IdentificaUsoDaInformacao = TipoDeInformacaoFebraban.EmpresaBancoNaoValida.To<int>().ToString(),
        };

    /// <summary>
    /// Pix transfers go into V046 lots. Each payment writes segment A followed by segment B Pix,
    /// and the B segment is never skipped here.
    /// </summary>
    private void AdicionaLoteERegistrosTransferenciaPix(ICollection<object> listaDeRegistros)
    {
        var transacoesDesseRegistro = new[]
        {
            EnumModalidadesDePagamentoGenerico.PixTransferenciaProprioBanco, EnumModalidadesDePagamentoGenerico.PixTransferenciaOutroBanco
        };

        var listaLocalDeTransacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);

        if (!listaLocalDeTransacoesDePagamento.Any()) return;

        var ordenadoPorTipoDePagamento = listaLocalDeTransacoesDePagamento.GroupBy(c => new
        {
            c.ModalidadeDePagamento,
            c.TipoDePagamento,
            c.FormaDePagamentoBancoPadraoConsolidado
        }).ToList();

        foreach (var porTipoDePagamento in ordenadoPorTipoDePagamento)
        {
            // Pix transfers from this bank and from other banks both map to PixTransferencia, but
            // they form separate lots because the modality is part of the key.
            var headerDoLoteV6 = ObterRegistroHeaderDoLoteVersao046(porTipoDePagamento.Key.ModalidadeDePagamento,
                porTipoDePagamento.Key.TipoDePagamento,
                porTipoDePagamento.Key.FormaDePagamentoBancoPadraoConsolidado);

            listaDeRegistros.Add(headerDoLoteV6);

            var numeroSequencialDoRegistro = 1;
            var quantidadeRegistrosNoLote = 1;
            var somatorioDeRegistrosDoLote = 0M;

            var registrosDeTransacoesDePagamento = porTipoDePagamento.ToList();

            foreach (var transacaoDePagamento in registrosDeTransacoesDePagamento)
            {
                // Segment A is shared with the credit, DOC and TED pass, so its clearing house and
                // finality fields come from the Pix payment form here.
                var registroDeSegmentoA =
                    ObterRegistroDeSegmentoCreditoContaCorrente(headerDoLoteV6, numeroSequencialDoRegistro, transacaoDePagamento);
                listaDeRegistros.Add(registroDeSegmentoA);
                quantidadeRegistrosNoLote++;
                numeroSequencialDoRegistro++;
                somatorioDeRegistrosDoLote += transacaoDePagamento.ValorDoPagamento;

                // Segment B Pix carries the key, or bank-account data when there is no key. It
                // takes the sequence number that follows its segment A.
                var registroDeSegmentoBChavePix =
                    ObterRegistroDeSegmentoBChavePix(headerDoLoteV6, numeroSequencialDoRegistro, transacaoDePagamento);

                listaDeRegistros.Add(registroDeSegmentoBChavePix);
                quantidadeRegistrosNoLote++;
                numeroSequencialDoRegistro++;
            }

            var trailerDoLote =
                ObterRegistroTrailerDoLote(headerDoLoteV6.CodigoDoLote, quantidadeRegistrosNoLote,
                    somatorioDeRegistrosDoLote);

            listaDeRegistros.Add(trailerDoLote);
        }
    }

    /// <summary>
    /// Current-account, savings, DOC, TED, cheque and similar credits go into V046 lots with
    /// segment A and an optional segment B. After the header is built, its payment form may be
    /// swapped for bank code "136".
    /// </summary>
    private void AdicionaLoteERegistrosChequeCreditoContaCorrenteDocTed(ICollection<object> listaDeRegistros)
    {
        var transacoesDesseRegistro = new[]
        {
            EnumModalidadesDePagamentoGenerico.CreditoEmContaCorrente,
            EnumModalidadesDePagamentoGenerico.CreditoEmContaPoupanca,
            EnumModalidadesDePagamentoGenerico.DocCompe,
            EnumModalidadesDePagamentoGenerico.TedCip,
            EnumModalidadesDePagamentoGenerico.TedStr,
            EnumModalidadesDePagamentoGenerico.ChequeDeOrdemDePagamento,
            EnumModalidadesDePagamentoGenerico.CartaoSalario,
            EnumModalidadesDePagamentoGenerico.OrdemDePagamentoDeAcerto,
            EnumModalidadesDePagamentoGenerico.CreditoEmContaRealTime
        };

        var listaLocalDeTransacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);

        if (!listaLocalDeTransacoesDePagamento.Any()) return;

        var ordenadoPorTipoDePagamento = listaLocalDeTransacoesDePagamento.GroupBy(c => new
        {
            c.ModalidadeDePagamento,
            c.TipoDePagamento,
            c.FormaDePagamentoBancoPadraoConsolidado
        }).ToList();

        foreach (var porTipoDePagamento in ordenadoPorTipoDePagamento)
        {
            var headerDoLoteV

                = ObterRegistroHeaderDoLoteVersao046(porTipoDePagamento.Key.ModalidadeDePagamento,
                    porTipoDePagamento.Key.TipoDePagamento,
                    porTipoDePagamento.Key.FormaDePagamentoBancoPadraoConsolidado);

            // The swap changes only the header. Segment A still works out its clearing house and
            // finalities from each payment's own modality through ConverterParaLancamento.
            TrocarFormaDePagamentoSeNecessario(headerDoLoteV);

            listaDeRegistros.Add(headerDoLoteV);

            var numeroSequencialDoRegistro = 1;
            var quantidadeRegistrosNoLote = 1;
            var somatorioDeRegistrosDoLote = 0M;

            var registrosDeTransacoesDePagamento = porTipoDePagamento.ToList();

            foreach (var transacaoDePagamento in registrosDeTransacoesDePagamento
                     )
            {
                var registroDeSegmentoA =
                    ObterRegistroDeSegmentoCreditoContaCorrente(headerDoLoteV, numeroSequencialDoRegistro, transacaoDePagamento);
                listaDeRegistros.Add(registroDeSegmentoA);
                quantidadeRegistrosNoLote++;
                numeroSequencialDoRegistro++;
                somatorioDeRegistrosDoLote += transacaoDePagamento.ValorDoPagamento;

                // NaoGerarSegmentoB skips segment B without touching the counters, so the sequence
                // stays unbroken and the count covers only the records actually added.
                if (transacaoDePagamento.NaoGerarSegmentoB) continue;

                var registroDeSegmentoB =
                    ObterRegistroDeSegmentoB(headerDoLoteV, numeroSequencialDoRegistro, transacaoDePagamento);
                listaDeRegistros.Add(registroDeSegmentoB);
                quantidadeRegistrosNoLote++;
                numeroSequencialDoRegistro++;
            }

            var trailerDoLote =
                ObterRegistroTrailerDoLote(headerDoLoteV.CodigoDoLote, quantidadeRegistrosNoLote,
                    somatorioDeRegistrosDoLote);

            listaDeRegistros.Add(trailerDoLote);
        }
    }

    /// <summary>
    /// Payment orders at disposal use the same V046 lot and optional segment B. Segment A comes
    /// from ObterRegistroDeSegmentoAOrdemDePagamentoADisposicao, which leaves out the beneficiary's
    /// bank and account fields.
    /// </summary>
    private void AdicionaLoteERegistrosOrdemDePagamentoADisposicao(ICollection<object> listaDeRegistros)
    {
        var transacoesDesseRegistro = new[]
        {
            EnumModalidadesDePagamentoGenerico.OrdemDePagamentoADisposição,
        };

        var listaLocalDeTransacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);

        if (!listaLocalDeTransacoesDePagamento.Any()) return;

        var ordenadoPorTipoDePagamento = listaLocalDeTransacoesDePagamento.GroupBy(c => new
        {
            c.ModalidadeDePagamento,
            c.TipoDePagamento,
            c.FormaDePagamentoBancoPadraoConsolidado
        }).ToList();

        foreach (var porTipoDePagamento in ordenadoPorTipoDePagamento)
        {
            // OrdemDePagamentoADisposição maps to the OrdemDePagamento form for this header.
            var headerDoLoteV1 = ObterRegistroHeaderDoLoteVersao046(porTipoDePagamento.Key.ModalidadeDePagamento,
                porTipoDePagamento.Key.TipoDePagamento,
                porTipoDePagamento.Key.FormaDePagamentoBancoPadraoConsolidado);

            listaDeRegistros.Add(headerDoLoteV1);

            var numeroSequencialDoRegistro = 1;
            var quantidadeRegistrosNoLote = 1;
            var somatorioDeRegistrosDoLote = 0M;

            var registrosDeTransacoesDePagamento = porTipoDePagamento.ToList();

            foreach (var transacaoDePagamento in registrosDeTransacoesDePagamento)
            {
                var registroDeSegmentoA =
                    ObterRegistroDeSegmentoAOrdemDePagamentoADisposicao(headerDoLoteV1, numeroSequencialDoRegistro, transacaoDePagamento);
                listaDeRegistros.Add(registroDeSegmentoA);
                quantidadeRegistrosNoLote++;
                numeroSequencialDoRegistro++;
                somatorioDeRegistrosDoLote += transacaoDePagamento.ValorDoPagamento;

                if (transacaoDePagamento.NaoGerarSegmentoB) continue;

                var registroDeSegmentoB =
                    ObterRegistroDeSegmentoB(headerDoLoteV1, numeroSequencialDoRegistro, transacaoDePagamento);
                listaDeRegistros.Add(registroDeSegmentoB);
                quantidadeRegistrosNoLote++;
                numeroSequencialDoRegistro++;
            }

            var trailerDoLote =
                ObterRegistroTrailerDoLote(headerDoLoteV1.CodigoDoLote, quantidadeRegistrosNoLote,
                    somatorioDeRegistrosDoLote);

            listaDeRegistros.Add(trailerDoLote);
        }
    }

    /// <summary>
    /// Fornecedores gives the bills service type only when the boleto segment is energy and gas,
    /// telecom or sanitation; otherwise it gives Fornecedores. Salarios, Beneficios and Tributos
    /// map one to one. Any other payment type falls back to Fornecedores instead of throwing.
    /// </summary>
    private CNAB240.EnumTipoDeServico
        ConverterParaTipoDePagamento(EnumTipoDePagamentoGenerico tipoDePagamentoGenerico, EnumSegmentoDeBoletoGenerico segmentoDeBoletoGenerico)
    {
        var listaSegmentoDeBoletosServico =
            new List<EnumSegmentoDeBoletoGenerico>
            {
                EnumSegmentoDeBoletoGenerico.EnergiaEletricaEGas,
                EnumSegmentoDeBoletoGenerico.Telecomunicacoes,
                EnumSegmentoDeBoletoGenerico.Saneamento
            };

        switch (tipoDePagamentoGenerico)
        {
            case EnumTipoDePagamentoGenerico.Fornecedores:
                return listaSegmentoDeBoletosServico.Contains(segmentoDeBoletoGenerico)
                    ? CNAB240.EnumTipoDeServico.PagamentoDeContasAguaTelefoneGas
                    : CNAB240.EnumTipoDeServico.Fornecedores;
            case EnumTipoDePagamentoGenerico.Salarios:
                return CNAB240.EnumTipoDeServico.Salarios;
            case EnumTipoDePagamentoGenerico.Beneficios:
                return CNAB240.EnumTipoDeServico.Beneficios;
            case EnumTipoDePagamentoGenerico.Tributos:
                return CNAB240.EnumTipoDeServico.Tributos;
            default:
                return CNAB240.EnumTipoDeServico.Fornecedores;
        }
    }

    /// <summary>
    /// The count passed in covers the header and segments; adding 1 counts the trailer itself, so a
    /// lot of header, A, B and A passes 4 and writes "5". The sum is formatted with "N2" under the
    /// current culture, for example 1234.5 as "1,234.50" in an English culture, and then passed
    /// through RemovaSimbolos.
    /// </summary>
    private Febraban240TrailerDoLote ObterRegistroTrailerDoLote
        (int loteDeServico, int quantidadeRegistrosNoLote, decimal somatorioDeRegistrosDoLote) =>
        new()
        {
            CodigoDoBanco = ContaCorrente.CodigoDoBanco,
            CodigoDoLote = loteDeServico,
            TotalDaQuantidadeDeRegistrosDoLote = (quantidadeRegistrosNoLote + 1).ToString(),
            TotalValorPagos = somatorioDeRegistrosDoLote.ToString("N2").RemovaSimbolos(),
        };

    /// <summary>
    /// Registration type and number follow BeneficiarioTerceiro, but address, number, complement,
    /// district, city, postcode and state always come from the Cedente. Amounts are passed on as
    /// decimals for the record class to format, and the due date is written as ddMMyyyy.
    /// </summary>
    private Registros.Lote1.Febraban240SegmentoB
        ObterRegistroDeSegmentoB(
            Registros.Lote1.Febraban240HeaderDoLoteV046 headerDoLote, int numeroSequencialDoLote,
            TransacaoDePagamento transacaoDePagamento)
    {
        var registroSegmentoB = new Registros.Lote1.Febraban240SegmentoB
        {
            CodigoDoBanco = ContaCorrente.CodigoDoBanco,
            CodigoDoLote = headerDoLote.CodigoDoLote,
            NumeroSequencialDoRegistro = numeroSequencialDoLote,
            TipoDaInscricaoDaEmpresa = ObterTipoInscricaoFavorecido(transacaoDePagamento),
            NumerodaInscricaoDoFavorecido = ObterInscricaoDoFavorecido(transacaoDePagamento),
            EnderecoDoFavorecido = transacaoDePagamento.Cedente.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            NumeroDoFavorecido = transacaoDePagamento.Cedente.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            ComplementoDoFavorecido = transacaoDePagamento.Cedente.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            BairroDoFavorecido = transacaoDePagamento.Cedente.BairroDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            CidadeDoFavorecido = transacaoDePagamento.Cedente.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            CepDoFavorecido = transacaoDePagamento.Cedente.Cep.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            EstadoDoFavorecido = transacaoDePagamento.Cedente.Uf.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            DataDoVencimento = transacaoDePagamento.DataDeVencimento.ConverteDataParaString("ddMMyyyy"),

            ValorDoDesconto =
                transacaoDePagamento.ValorDoDesconto,
            ValorDeAbatimento =
                transacaoDePagamento.ValorDoAbatimento,
            ValorDeMora =
                transacaoDePagamento.ValorDaMora,
            ValorDeMulta =
                transacaoDePagamento.ValorDaMulta,
            ValorDoDocumento =
                transacaoDePagamento.ValorDoDocumento,
        };
        return registroSegmentoB;
    }

    /// <summary>
    /// Fills the lot, sequence and beneficiary fields. The key type is the enum's integer as two
    /// digits, and Informacao10 is the TxId. Informacao11 and Informacao12 depend on the key type,
    /// or on bank-account data when there is no key.
    /// </summary>
    private Registros.Lote1.Febraban240SegmentoBChavePix ObterRegistroDeSegmentoBChavePix(
        Registros.Lote1.Febraban240HeaderDoLoteV046 headerDoLote, int numeroSequencialDoLote,
        TransacaoDePagamento transacaoDePagamento)
    {
        var registroSegmentoB = new Registros.Lote1.Febraban240SegmentoBChavePix
        {
            CodigoDoBanco = ContaCorrente.CodigoDoBanco,
            CodigoDoLote = headerDoLote.CodigoDoLote,
            NumeroSequencialDoRegistro = numeroSequencialDoLote,
            TipoDaInscricaoDaEmpresa = ObterTipoInscricaoFavorecido(transacaoDePagamento),
            NumerodaInscricaoDoFavorecido = ObterInscricaoDoFavorecido(transacaoDePagamento),
            TipoChavePix = transacaoDePagamento.TipoChavePix.To<int>().ToString("00"),
            Informacao10 = transacaoDePagamento.TxIdPix
        };
        // Both information fields get the same cleaned key. CPF/CNPJ keys go through
        // RemovaSimbolos and NoSpaces. Phone keys lose only parentheses, hyphens, dots, commas and
        // spaces. E-mail and random keys lose only spaces. Any other key type leaves both fields
        // unset.
        switch (transacaoDePagamento.TipoChavePix)
        {
            case TipoChavePixEnum.ChaveCpfCnpj:
                registroSegmentoB.Informacao11 = transacaoDePagamento.ChavePix?.RemovaSimbolos().NoSpaces();
                registroSegmentoB.Informacao12 = transacaoDePagamento.ChavePix?.RemovaSimbolos().NoSpaces();
                break;
            case TipoChavePixEnum.ChaveTelefone:
                registroSegmentoB.Informacao11 =
                    transacaoDePagamento.ChavePix?.RemoveCharacter("()-.,").NoSpaces();
                registroSegmentoB.Informacao12 =
                    transacaoDePagamento.ChavePix?.RemoveCharacter("()-.,").NoSpaces();
                break;
            case TipoChavePixEnum.ChaveEmail:
            case TipoChavePixEnum.ChaveAleatoria:
                registroSegmentoB.Informacao11 = transacaoDePagamento.ChavePix?.NoSpaces();
                registroSegmentoB.Informacao12 = transacaoDePagamento.ChavePix?.NoSpaces();
                break;
        }
        // The method returns here unless both conditions hold: the key type is NaoDefinido and the
        // key is null or blank after trimming.
        if (transacaoDePagamento.TipoChavePix != TipoChavePixEnum.NaoDefinido || !string.IsNullOrEmpty(transacaoDePagamento.ChavePix?.Trim()))
            return registroSegmentoB;// Retorna a chave pix caso seja outro tipo de chave
        // Caso a chave venha vazia, trata o padrão de Dados Bancários
        string tipoChaveDadosBancario = "05";
        // For any bank code other than "376", TipoChavePix keeps the value set above. Informacao11
        // gets "05", and Informacao12 gets the two-digit account type, with ChaveDeEnderecamento
        // written as ContaCorrente.
        if (!registroSegmentoB.CodigoDoBanco.Equals("376"))
        {
            registroSegmentoB.Informacao11 = tipoChaveDadosBancario;
            registroSegmentoB.Informacao12 = transacaoDePagamento.ContaFavorecido.TipoConta == TipoContaBancariaEnum.ContaCorrente || transacaoDePagamento.ContaFavorecido.TipoConta == TipoContaBancariaEnum.ChaveDeEnderecamento
                ? TipoContaBancariaEnum.ContaCorrente.To<int>().ToString("00")
                : transacaoDePagamento.ContaFavorecido.TipoConta.To<int>().ToString("00");
            return registroSegmentoB;
        }
        else
        {
            // For "376", "05" moves into TipoChavePix itself, Informacao11 is emptied, and
            // Informacao12 becomes one block: the due date, five 15-character zero-padded amounts,
            // then the Cedente's CNPJ/CPF.
            registroSegmentoB.TipoChavePix = tipoChaveDadosBancario;
            registroSegmentoB.Informacao11 = string.Empty;
            var informacao12 = new StringBuilder();
            informacao12.Append($"{transacaoDePagamento.DataDeVencimento.ConverteDataParaString("ddMMyyyy")}"); //  8 data
            // Each amount is formatted with two decimals under the current culture, passed through
            // RemovaSimbolos, and left-padded with zeros to 15; text 123450 becomes
            // 000000000123450.
            informacao12.Append($"{transacaoDePagamento.ValorDoDocumento.ToString("0.00").RemovaSimbolos().PadLeft(15, '0')}"); // 15 valordodocumento
            informacao12.Append($"{transacaoDePagamento.ValorDoAbatimento.ToString("0.00").RemovaSimbolos().PadLeft(15, '0')}"); // 15 abatimento 
            informacao12.Append($"{transacaoDePagamento.ValorDoDesconto.ToString("0.00").RemovaSimbolos().PadLeft(15, '0')}");  // 15 desconto
            informacao12.Append($"{transacaoDePagamento.ValorDaMora.ToString("0.00").RemovaSimbolos().PadLeft(15, '0')}");     // 15 juros
            informacao12.Append($"{transacaoDePagamento.ValorDaMulta.ToString("0.00").RemovaSimbolos().PadLeft(15, '0')}");    // 15 multa
            // The CNPJ/CPF is appended without padding, so the block's length depends on it. A
            // null value appends nothing.
            informacao12.Append($"{transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos()}");                                   // cpfcnpj
            registroSegmentoB.Informacao12 = informacao12.ToString();
            return registroSegmentoB;   
        }
    }

    /// <summary>
    /// Segment A for credits and Pix writes the beneficiary's bank, agency, account and check
    /// digits exactly as stored in ContaFavorecido, without the cleaning applied to the other
    /// fields. The clearing house, DOC finality, TED finality and complementary finality each call
    /// ConverterParaLancamento again on the payment, so a modality it does not map throws here as
    /// well.
    /// </summary>
    private Registros.Lote1.Febraban240SegmentoA
        ObterRegistroDeSegmentoCreditoContaCorrente(
            Registros.Lote1.Febraban240HeaderDoLoteV046 headerDoLote, int numeroSequencialDoLote,
            TransacaoDePagamento transacaoDePagamento) =>
        new()
        {
            CodigoDoBanco = ContaCorrente.CodigoDoBanco,
            CodigoDoLote = headerDoLote.CodigoDoLote,
            NumeroSequencialDoRegistro = numeroSequencialDoLote,
            TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento).ToString(),
            InstrucaoParaMovimento =
                ConverterParaCodigoDeInstrucaoDeMovimento(transacaoDePagamento.CodigoDeInstrucaoDeMovimento),
            BancoFavorecido = transacaoDePagamento.ContaFavorecido.CodigoDoBanco,
            AgenciaFavorecido = transacaoDePagamento.ContaFavorecido.NumeroDaAgencia,
            AgenciaFavorecidoDigito = transacaoDePagamento.ContaFavorecido.DigitoVerificadorDaAgencia,
            ContaFavorecido = transacaoDePagamento.ContaFavorecido.NumeroDaConta,
            ContaFavorecidoDigito = transacaoDePagamento.ContaFavorecido.DigitoVerificadorDaConta,
            ContaFavorecidoDigitoAgenciaEConta = transacaoDePagamento.ContaFavorecido.DigitoVerificadorDaAgenciaEConta,
            NomeDoFavorecido =
                transacaoDePagamento.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            SeuNumero = transacaoDePagamento.SeuNumero.RemovaSimbolos().EmMaiusculo(),
            DataDoPagamento = transacaoDePagamento.DataDePagamento.ConverteDataParaString("ddMMyyyy"),
            ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,
            Camara = ObterCamaraCompensadoraParaDocTedPIX(transacaoDePagamento),
            FinalidadeDoc = ObterFinalidadeDoc(transacaoDePagamento),
            FinalidadeTed = ObterFinalidadeTed(transacaoDePagamento),
            FinalidadeComplementar = ObterFinalidadeComplementar(transacaoDePagamento),
        };

    /// <summary>
    /// Same as the credit segment A but with no beneficiary bank or account fields. The clearing
    /// house and finality helpers still run, and for this modality each of them returns an empty
    /// string.
    /// </summary>
    private Registros.Lote1.Febraban240SegmentoA
        ObterRegistroDeSegmentoAOrdemDePagamentoADisposicao(
            Registros.Lote1.Febraban240HeaderDoLoteV046 headerDoLote, int numeroSequencialDoLote,
            TransacaoDePagamento transacaoDePagamento) =>
        new()
        {
            CodigoDoBanco = ContaCorrente.CodigoDoBanco,
            CodigoDoLote = headerDoLote.CodigoDoLote,
            NumeroSequencialDoRegistro = numeroSequencialDoLote,
            TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento).ToString(),
            InstrucaoParaMovimento =
                ConverterParaCodigoDeInstrucaoDeMovimento(transacaoDePagamento.CodigoDeInstrucaoDeMovimento),
            NomeDoFavorecido =
                transacaoDePagamento.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            SeuNumero = transacaoDePagamento.SeuNumero.RemovaSimbolos().EmMaiusculo(),
            DataDoPagamento = transacaoDePagamento.DataDePagamento.ConverteDataParaString("ddMMyyyy"),
            ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,
            Camara = ObterCamaraCompensadoraParaDocTedPIX(transacaoDePagamento),
            FinalidadeDoc = ObterFinalidadeDoc(transacaoDePagamento),
            FinalidadeTed = ObterFinalidadeTed(transacaoDePagamento),
            FinalidadeComplementar = ObterFinalidadeComplementar(transacaoDePagamento),
        };

    /// <summary>
    /// Splits the finality on the hyphen and returns the part after the first hyphen, cut to 2
    /// characters. A null finality or one with no hyphen gives an empty string.
    /// </summary>
    private string ObterFinalidadeComplementar(TransacaoDePagamento transacaoDePagamento)
    {
        string[] porTracoes = transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco?.Split(CaractereHifen);
        // When there is no split result the comparison is false, so both branches are skipped.
        // Examples: "00010-CC" gives "CC", "00010-ABC" gives "AB", and "00010" gives "".
        if (porTracoes?.Length > decimal.One && porTracoes[1].Length > TamanhoFinalidadeComplementar)
            return porTracoes[1].Substring(0, TamanhoFinalidadeComplementar);
        if (porTracoes?.Length > decimal.One && porTracoes[1].Length <= TamanhoFinalidadeComplementar)
            return porTracoes[1];
        return string.Empty;
    }

    /// <summary>
    /// Only the two TED forms get a finality; every other form returns an empty string. Both TedCip
    /// and TedStr reach here through ConverterParaLancamento.
    /// </summary>
    private string ObterFinalidadeTed(TransacaoDePagamento transacaoDePagamento)
    {
        switch (ConverterParaLancamento(transacaoDePagamento.ModalidadeDePagamento,
                    transacaoDePagamento.FormaDePagamentoBancoPadraoConsolidado))
        {
            case CNAB240.EnumFormaDePagamento.TedOutroTitular:
            case CNAB240.EnumFormaDePagamento.TedMesmoTitutlar:
            {
                string finalidadeConvertida;
                string documentoEntradaFormatado = transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco;
                // An all-digit finality is used directly, cut to 5 characters; "1234567" gives
                // "12345".
                if (transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco.EhSomenteNumeros())
                {
                    finalidadeConvertida = documentoEntradaFormatado.Length > TamanhoFinalidadeLayout
                        ? documentoEntradaFormatado.Substring(0, TamanhoFinalidadeLayout)
                        : documentoEntradaFormatado;
                    return finalidadeConvertida;
                }

                // Otherwise the text needs a hyphen and an all-digit part before it, else the
                // exception names the finality and SeuNumero. "00010-CC" gives "00010"; "ABC"
                // throws.
                var porTracoes = transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco.Split(CaractereHifen);
                if (porTracoes.Length <= 1)
                    throw new Exception(
                        $"Finalidade [{transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco}] do documento [{transacaoDePagamento.SeuNumero}] invalida para o layout!");
                if (!porTracoes[0].EhSomenteNumeros())
                    throw new Exception(
                        $"Finalidade [{transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco}] do documento [{transacaoDePagamento.SeuNumero}] invalida para o layout!");
                finalidadeConvertida = porTracoes[0].Length > TamanhoFinalidadeLayout
                    ? porTracoes[0].Substring(0, TamanhoFinalidadeLayout)
                    : porTracoes[0];
                return finalidadeConvertida;
            }
        }

        // Reached by every form other than the two TED forms.
        return string.Empty;
    }

    /// <summary>
    /// Same parsing as the TED finality, but applied only when the payment maps to
    /// TransferenciasOutrosBancos, which is where DocCompe lands. Every other form gets an empty
    /// string.
    /// </summary>
    private string ObterFinalidadeDoc(TransacaoDePagamento transacaoDePagamento)
    {
        if (ConverterParaLancamento(transacaoDePagamento.ModalidadeDePagamento,
                transacaoDePagamento.FormaDePagamentoBancoPadraoConsolidado) !=
            CNAB240.EnumFormaDePagamento.TransferenciasOutrosBancos)
        {
            return string.Empty;
        }
        else
        {
            string finalidadeConvertida;
            string documentoEntradaFormatado = transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco;
            if (transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco.EhSomenteNumeros())
            {
                finalidadeConvertida = documentoEntradaFormatado.Length > TamanhoFinalidadeLayout
                    ? documentoEntradaFormatado.Substring(0, TamanhoFinalidadeLayout)
                    : documentoEntradaFormatado;
                return finalidadeConvertida;
            }

            var porTracoes =
                transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco.Split(CaractereHifen);
            // Without a hyphen a non-numeric finality can't be split into a code, so the payment
            // is rejected.
            if (porTracoes.Length <= 1)
                throw new Exception(
                    $"Finalidade [{transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco}] do documento [{transacaoDePagamento.SeuNumero}] invalida para o layout!");
            if (!porTracoes[0].EhSomenteNumeros())
                throw new Exception(
                    $"Finalidade [{transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco}] do documento [{transacaoDePagamento.SeuNumero}] invalida para o layout!");
            // The code before the hyphen is cut to 5 characters, so "1234567-CC" gives "12345".
            finalidadeConvertida = porTracoes[0].Length > TamanhoFinalidadeLayout
                ? porTracoes[0].Substring(0, TamanhoFinalidadeLayout)
                : porTracoes[0];
            return finalidadeConvertida;
        }
    }

    /// <summary>
    /// Picks the clearing-house code for segment A from the mapped payment form: "700" for DocD,
    /// "018" for either TED form, "009" for either Pix transfer form, and an empty string for
    /// everything else.
    /// </summary>
    private string ObterCamaraCompensadoraParaDocTedPIX(TransacaoDePagamento transacaoDePagamento)
    {
        switch (ConverterParaLancamento(transacaoDePagamento.ModalidadeDePagamento,
            transacaoDePagamento.FormaDePagamentoBancoPadraoConsolidado))
        {
            case CNAB240.EnumFormaDePagamento.DocD:
                return "700";
            case CNAB240.EnumFormaDePagamento.TedOutroTitular:
            case CNAB240.EnumFormaDePagamento.TedMesmoTitutlar:
                return "018";
            case CNAB240.EnumFormaDePagamento.PixTransferencia:
            case CNAB240.EnumFormaDePagamento.PixTransferenciaOutroBanco:
                return "009";
            default:
                return string.Empty;
        }
    }

    /// <summary>
    /// Segment O: ValorAPagar takes ValorDoPagamento, the value the lot trailer sums for the same
    /// payments.
    /// </summary>
    private Registros.Lote3.Febraban240SegmentoO
        ObterRegistroDeSegmentoO(
            Registros.Lote3.Febraban240HeaderDoLoteV012 headerDoLote, int numeroSequencialDoLote,
            TransacaoDePagamento transacaoDePagamento) =>
        new()
        {
            CodigoDoBanco = ContaCorrente.CodigoDoBanco,
            CodigoDoLote = headerDoLote.CodigoDoLote,
            NumeroSequencialDoRegistro = numeroSequencialDoLote,
            TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento).ToString(),
            CodigoParaInstrucaoDeMovimento =
                ConverterParaCodigoDeInstrucaoDeMovimento(transacaoDePagamento.CodigoDeInstrucaoDeMovimento),
            CodigoDeBarras = transacaoDePagamento.CodigoDeBarras.RemovaSimbolos().EmMaiusculo(),
            NomeDaConcessionariaOuOrgao =
                transacaoDePagamento.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            DataDoVencimento = transacaoDePagamento.DataDeVencimento.ConverteDataParaString("ddMMyyyy"),
            ValorAPagar = transacaoDePagamento.ValorDoPagamento,
            DataDoPagamento = transacaoDePagamento.DataDePagamento.ConverteDataParaString("ddMMyyyy"),
            NumeroDocAtribuidoPelaEmpresa =
                transacaoDePagamento.SeuNumero.RemovaSimbolos().EmMaiusculo(),
        };

    /// <summary>
    /// Builds the DARF normal N2 segment. The tribute code is fixed to DARF normal. The contributor
    /// name comes from the account holder. The contributor type and identification come from
    /// IdentificacaoContribuite and NumeroParcelaNotificacao, through two helpers that throw on
    /// codes they reject. The period of assessment is DataReferencia as ddMMyyyy.
    /// </summary>
    private Registros.Lote4.Febraban240SegmentoN2Darf
        ObterRegistroDeSegmentoN2Darf(
            Registros.Lote3.Febraban240HeaderDoLoteV012 headerDoLote, int numeroSequencialDoLote,
            TransacaoDePagamento transacaoDePagamento) =>
        new()
        {
            CodigoDoBanco = ContaCorrente.CodigoDoBanco,
            CodigoDoLote = headerDoLote.CodigoDoLote,
            NumeroSequencialDoRegistro = numeroSequencialDoLote,
            TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
            CodigoDeInstrucaoParaMovimento =
                ConverterParaCodigoDeInstrucaoDeMovimento(transacaoDePagamento.CodigoDeInstrucaoDeMovimento),
            DataDoPagamento = transacaoDePagamento.DataDePagamento.ConverteDataParaString("ddMMyyyy"),
            NumeroDocAtribuidoPelaEmpresa =
                transacaoDePagamento.SeuNumero.RemovaSimbolos().EmMaiusculo(),
            CodigoDaReceita =
                transacaoDePagamento.CodigoDaReceita.RemovaSimbolos(),
            DataVencimento =
                transacaoDePagamento.DataDeVencimento.ConverteDataParaString("ddMMyyyy"),
            TipoDeIdentificacaoDoContribuinte = ObterTipoDeInscricaoContribuite(transacaoDePagamento),
            IdentificacaoDoContribuinte = ObterIdentificacaoDoContribuinte(transacaoDePagamento),
            PeriodoDeApuracao = transacaoDePagamento.DataReferencia.ConverteDataParaString("ddMMyyyy"),
            NumeroDeReferencia = transacaoDePagamento.NumeroDoDocumento.RemovaSimbolos(),
            Contribuinte = ContaCorrente.Sacado.Nome.RemoverAcentos().RemovaSimbolos().EmMaiusculo(),
            Tributo = EnumTributoFebraban.TributoDarfNormal.To<int>(),
            ValorPrincipal = transacaoDePagamento.ValorPrincipal,
            ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,
            ValorDeMulta = transacaoDePagamento.ValorDaMulta,
            ValorDeJuros = transacaoDePagamento.ValorDaMora
        };

    /// <summary>
    /// A non-empty NumeroParcelaNotificacao wins, whatever the contributor code. Otherwise the code
    /// must be -2, and the account holder's CNPJ/CPF is used, with symbols and spaces removed. Any
    /// other code throws.
    /// </summary>
    private string ObterIdentificacaoDoContribuinte(TransacaoDePagamento transacaoDePagamento)
    {
        if (!string.IsNullOrEmpty(transacaoDePagamento.NumeroParcelaNotificacao))
            return transacaoDePagamento.NumeroParcelaNotificacao;

        // For example, code 0 with no parcel number throws here, even though
        // ObterTipoDeInscricaoContribuite accepts 0.
        if (transacaoDePagamento.IdentificacaoContribuite != -2)
        {
            throw new Exception(
                $"Identificação do contribuinte  [{transacaoDePagamento.IdentificacaoContribuite}] inválida!");
        }

        return ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos().RemovaEspacos();
    }

    /// <summary>
    /// Builds the contributor type for N2. Code -2 takes it from the account holder; the other
    /// accepted codes are mapped by the switch below.
    /// </summary>
    private int
        ObterTipoDeInscricaoContribuite(TransacaoDePagamento transacaoDePagamento)
    {
        // Tratamento para campo de Identificação do contribuinte sem código de barras
        if (transacaoDePagamento.IdentificacaoContribuite == -2)
        {
            // Uses the reverse of ObterTipoDeInscricao: the holder's CPF gives 2 and CNPJ gives 1.
            return ObterTipoInscricaoContribuinteSemCodigoDeBarra(ContaCorrente.Sacado.TipoDeInscricao);
        }

        // 0 becomes 2 and 1 stays 1. 3, 4, 6, 7, 8 and 9 pass through unchanged. 2, 5 and any
        // other value throw.
        return transacaoDePagamento.IdentificacaoContribuite switch
        {
            0 => 2,
            1 => 1,
            4 => 4,
            3 => 3,
            6 => 6,
            7 => 7,
            8 => 8,
            9 => 9,
            _ => throw new Exception(
                $"Identificação do contribuinte  [{transacaoDePagamento.IdentificacaoContribuite}] inválida!")
        };
    }

    /// <summary>
    /// The mapping used only for code -2: CPF gives 2, CNPJ gives 1, and any other type throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    private int ObterTipoInscricaoContribuinteSemCodigoDeBarra(EnumTipoDeInscricaoGenerico tipoDeInscricao)
    {
        switch (tipoDeInscricao)
        {
            case EnumTipoDeInscricaoGenerico.Cpf:
                return 2;
            case EnumTipoDeInscricaoGenerico.Cnpj:
                return 1;
            default:
                throw new ArgumentOutOfRangeException(nameof(tipoDeInscricao), tipoDeInscricao, null);
        }
    }


    /// <summary>
    /// Virtual so a subclass can change the movement codes used by every segment: Alteracao gives
    /// 5, Exclusao 9 and Inclusao 0. Anything else throws.
    /// </summary>
    protected virtual int ConverterParaTipoDeMovimento(EnumTiposDeMovimentoGenerico tipoDeMovimento)
    {
        switch (tipoDeMovimento)
        {
            case EnumTiposDeMovimentoGenerico.Alteracao:
                return 5;
            case EnumTiposDeMovimentoGenerico.Exclusao:
                return 9;
            case EnumTiposDeMovimentoGenerico.Inclusao:
                return 0;
            default:
                throw new Exception($"Tipo de Movimento {tipoDeMovimento} não convertida para Tipo de Movimento do Banco");
        }
    }

    /// <summary>
    /// Builds the V012 lot header used by the bar-code, FGTS and DARF passes, and takes the next
    /// lot number. It is the only header that passes the real boleto segment to
    /// ConverterParaTipoDePagamento. Agency and account digits go through RemovaSimbolos, and
    /// IndicativoDeFormaDePagamento is set from CodigoDebitoEmContaCorrente.
    /// </summary>
    private Registros.Lote3.Febraban240HeaderDoLoteV012
        ObterRegistroHeaderDoLoteVersaoV012(EnumModalidadesDePagamentoGenerico modalidadesDePagamento,
        EnumTipoDePagamentoGenerico tipoDePagamentoGenerico, EnumSegmentoDeBoletoGenerico segmentoDeBoletoGenerico, EnumFormaDePagamentoBancoPadraoConsolidado formaDePagamentoBancoPadraoConsolidado)
    {
        var registroHeaderDoLoteServicoDd =
            new Registros.Lote3.Febraban240HeaderDoLoteV012
            {
                CodigoDoBanco = ContaCorrente.CodigoDoBanco,
                CodigoDoLote = ObterProximoNumeroDeLoteDeServico(),
                TipoDeOperacao = "C",
                TipoDeServico = ConverterParaTipoDePagamento(tipoDePagamentoGenerico, segmentoDeBoletoGenerico).To<int>(),
                FormaDePagamento = ConverterParaLancamento(modalidadesDePagamento, formaDePagamentoBancoPadraoConsolidado).To<int>(),
                TipoDaInscricaoDaEmpresa =
                    ObterTipoDeInscricao(ContaCorrente.Sacado.TipoDeInscricao),
                NumeroDaInscricaoDaEmpresa = ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos().EmMaiusculo(),
                Agencia = ContaCorrente.NumeroDaConta.NumeroDaAgencia.RemovaSimbolos(),
                DigitoDaAgencia =ContaCorrente.NumeroDaConta.DigitoVerificadorDaAgencia.RemovaSimbolos(),
                Conta = ContaCorrente.NumeroDaConta.NumeroDaConta.RemovaSimbolos(),
                DigitoDaConta = ContaCorrente.NumeroDaConta.DigitoVerificadorDaConta.RemovaSimbolos(),
                DigitoAgenciaEConta = ContaCorrente.NumeroDaConta.DigitoVerificadorDaAgenciaEConta.RemovaSimbolos(),
                NomeDaEmpresa =
                    ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                EnderecoDaEmpresa =
                    ContaCorrente.Sacado.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Complemento =
                    ContaCorrente.Sacado.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Cep = ContaCorrente.Sacado.Cep.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Numero =
                    ContaCorrente.Sacado.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Cidade = ContaCorrente.Sacado.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Estado = ContaCorrente.Sacado.Uf.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                CodigoDoConvenio = ContaCorrente.NumeroDoConvenio,
                IndicativoDeFormaDePagamento = CodigoDebitoEmContaCorrente,
            };


        return registroHeaderDoLoteServicoDd;
    }

    /// <summary>
    /// Builds the V046 lot header used by the credit, order and Pix transfer passes, and takes the
    /// next lot number. The agency and account check digits are written as stored, without
    /// RemovaSimbolos. LayoutDoLote is "045" for bank code "376" and "046" for every other code.
    /// </summary>
    private Registros.Lote1.Febraban240HeaderDoLoteV046 ObterRegistroHeaderDoLoteVersao046(
        EnumModalidadesDePagamentoGenerico modalidadesDePagamento, EnumTipoDePagamentoGenerico tipoDePagamentoGenerico,
        EnumFormaDePagamentoBancoPadraoConsolidado formaDePagamentoBancoPadraoConsolidado)
    {
        var registroHeaderDoLoteServicoDd =
            new Registros.Lote1.Febraban240HeaderDoLoteV046
            {
                CodigoDoBanco = ContaCorrente.CodigoDoBanco,
                CodigoDoLote = ObterProximoNumeroDeLoteDeServico(),
                TipoDeOperacao = "C",
                TipoDeServico = ConverterParaTipoDePagamento(tipoDePagamentoGenerico, EnumSegmentoDeBoletoGenerico.UsoExclusivoDoBanco).To<int>(),
                FormaDePagamento = ConverterParaLancamento(modalidadesDePagamento, formaDePagamentoBancoPadraoConsolidado).To<int>(),
                TipoDaInscricaoDaEmpresa =
                    ObterTipoDeInscricao(ContaCorrente.Sacado.TipoDeInscricao),
                NumeroDaInscricaoDaEmpresa = ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos().EmMaiusculo(),
                Agencia = ContaCorrente.NumeroDaConta.NumeroDaAgencia.RemovaSimbolos(),
                DigitoDaAgencia = ContaCorrente.NumeroDaConta.DigitoVerificadorDaAgencia,
                Conta = ContaCorrente.NumeroDaConta.NumeroDaConta.RemovaSimbolos(),
                DigitoDaConta = ContaCorrente.NumeroDaConta.DigitoVerificadorDaConta,
                DigitoAgenciaEConta = ContaCorrente.NumeroDaConta.DigitoVerificadorDaAgenciaEConta,
                NomeDaEmpresa =
                    ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                EnderecoDaEmpresa =
                    ContaCorrente.Sacado.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Complemento =
                    ContaCorrente.Sacado.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Cep = ContaCorrente.Sacado.Cep.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Numero =
                    ContaCorrente.Sacado.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Cidade = ContaCorrente.Sacado.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Estado = ContaCorrente.Sacado.Uf.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                CodigoDoConvenio = ContaCorrente.NumeroDoConvenio,
                IndicativoDeFormaDePagamento = CodigoDebitoEmContaCorrente,
                LayoutDoLote = ContaCorrente.CodigoDoBanco.Equals("376") ? "045" : "046",
                
            };

        return registroHeaderDoLoteServicoDd;
    }

    /// <summary>
    /// Maps each modality to the CNAB 240 payment form. Both TED modalities choose between the
    /// other-holder and same-holder forms from the consolidated form; every other modality ignores
    /// it. Any modality not listed throws, which stops the header or segment being built.
    /// </summary>
    private CNAB240.EnumFormaDePagamento? ConverterParaLancamento(EnumModalidadesDePagamentoGenerico modalidadesDePagamento, EnumFormaDePagamentoBancoPadraoConsolidado formaDePagamentoBancoPadraoConsolidado)
    {
        switch (modalidadesDePagamento)
        {
            case EnumModalidadesDePagamentoGenerico.CreditoEmContaCorrente:
                return CNAB240.EnumFormaDePagamento.CreditoEmContaCorrenteDoProprioBanco;
            case EnumModalidadesDePagamentoGenerico.CreditoEmContaRealTime:
                return CNAB240.EnumFormaDePagamento.CreditoEmContaCorrenteDoProprioBanco;
            case EnumModalidadesDePagamentoGenerico.PixTransferenciaProprioBanco:
            case EnumModalidadesDePagamentoGenerico.PixTransferenciaOutroBanco:
                return CNAB240.EnumFormaDePagamento.PixTransferencia;
            case EnumModalidadesDePagamentoGenerico.PixQrCodeProprioBanco:
            case EnumModalidadesDePagamentoGenerico.PixQrCodeOutroBanco:
                return CNAB240.EnumFormaDePagamento.PixQrCode;
            case EnumModalidadesDePagamentoGenerico.CreditoEmContaPoupanca:
                return CNAB240.EnumFormaDePagamento.CreditoEmContaPoupanca;
            case EnumModalidadesDePagamentoGenerico.DocCompe:
                return CNAB240.EnumFormaDePagamento.TransferenciasOutrosBancos;
            case EnumModalidadesDePagamentoGenerico.TedCip:
                return formaDePagamentoBancoPadraoConsolidado ==
                       EnumFormaDePagamentoBancoPadraoConsolidado.TedOutraTitularidade
                    ? CNAB240.EnumFormaDePagamento.TedOutroTitular
                    : CNAB240.EnumFormaDePagamento.TedMesmoTitutlar;
            case EnumModalidadesDePagamentoGenerico.TedStr:
                return formaDePagamentoBancoPadraoConsolidado ==
                       EnumFormaDePagamentoBancoPadraoConsolidado.TedOutraTitularidade
                    ? CNAB240.EnumFormaDePagamento.TedOutroTitular
                    : CNAB240.EnumFormaDePagamento.TedMesmoTitutlar;
            case EnumModalidadesDePagamentoGenerico.PagamentoDeConcessionarias:
                return CNAB240.EnumFormaDePagamento.PagamentoDeContasETributosComCodigoDeBarras;
            case EnumModalidadesDePagamentoGenerico.ChequeDeOrdemDePagamento:
                return CNAB240.EnumFormaDePagamento.ChequePagamentoAdministrativo;
            case EnumModalidadesDePagamentoGenerico.OrdemDePagamentoADisposição:
                return CNAB240.EnumFormaDePagamento.OrdemDePagamento;
            case EnumModalidadesDePagamentoGenerico.TituloBancarioTerceiros:
                return CNAB240.EnumFormaDePagamento.LiquidacaoDeTitulosDeOutrosBancos;
            case EnumModalidadesDePagamentoGenerico.TituloBancarioProprioBanco:
                return CNAB240.EnumFormaDePagamento.LiquidacaoDeTitulosEmCarteiraDeCobrançaProprioBanco;
            case EnumModalidadesDePagamentoGenerico.DarfNormal:
                return CNAB240.EnumFormaDePagamento.DarfNormal;
            case EnumModalidadesDePagamentoGenerico.Gps:
            case EnumModalidadesDePagamentoGenerico.DarfSimples:
            case EnumModalidadesDePagamentoGenerico.DareIcmsSp:
            case EnumModalidadesDePagamentoGenerico.TributosComCodigoDeBarras:
            case EnumModalidadesDePagamentoGenerico.IptuIssOutrosTributosMunicipais:
            case EnumModalidadesDePagamentoGenerico.Darj:
            case EnumModalidadesDePagamentoGenerico.Gare:
            case EnumModalidadesDePagamentoGenerico.Ipva:
            case EnumModalidadesDePagamentoGenerico.Dpvat:
            case EnumModalidadesDePagamentoGenerico.Fgts:
            case EnumModalidadesDePagamentoGenerico.Gnre:
                return CNAB240.EnumFormaDePagamento.PagamentoDeContasETributosComCodigoDeBarras;
            default:
                throw new Exception($"Modalidade de Pagamento {modalidadesDePagamento} não convertida para forma de lançamento");
        }
    }

    /// <summary>
    /// Keeps the payments in their original order. A payment whose modality is in none of the
    /// passes' arrays is written to no lot.
    /// </summary>
    private List<TransacaoDePagamento> FiltrarModalidadeDeTransacoesDePagamento(EnumModalidadesDePagamentoGenerico[] transacoesDesseRegistro)
    {
        return ContaCorrente.ListaDePagamentos
            .Where(c => transacoesDesseRegistro.Contains(c.ModalidadeDePagamento)).ToList();
    }

    /// <summary>
    /// Counts lots as the number of V012, V040 and V046 headers already in the list, so it must run
    /// after every pass. Each header in the list stands for exactly one lot.
    /// </summary>
    private void AdicioneTrailler(ICollection<object> listaDeRegistros)
    {
        int quantidadeDeLotes = listaDeRegistros.OfType<Registros.Lote3.Febraban240HeaderDoLoteV012>().Count();
        quantidadeDeLotes += listaDeRegistros.OfType<Registros.Lote2.Febraban240HeaderDoLoteV040>().Count();
        quantidadeDeLotes += listaDeRegistros.OfType<Registros.Lote1.Febraban240HeaderDoLoteV046>().Count();

        // The list holds the file header, every lot header, segment and lot trailer; adding 1
        // counts the file trailer about to be added. One lot of header, two segments and trailer
        // gives 5 entries and "6".
        var quantidadesDeDetalhes = listaDeRegistros.Count;
        quantidadesDeDetalhes++;

        var registroTrailerDoArquivo =
            ObterRegistroTrailerDoArquivo(quantidadeDeLotes, quantidadesDeDetalhes);
        listaDeRegistros.Add(registroTrailerDoArquivo);
    }

    /// <summary>
    /// The lot count is passed as an integer and the record count as text, for the record class to
    /// format.
    /// </summary>
    private Febraban240TrailerDoArquivo
        ObterRegistroTrailerDoArquivo(int quantidadeDeLotes, int quantidadeDeDetalhes) =>
        new Febraban240TrailerDoArquivo
        {
            CodigoDoBanco = ContaCorrente.CodigoDoBanco,
            TotalDaQuantidadeDeLotes = quantidadeDeLotes,
            TotalDaQuantidadeDeRegistros = quantidadeDeDetalhes.ToString(),
        };

    /// <summary>
    /// Must run before any pass so the file header is the first entry and is included in the
    /// trailer's record count.
    /// </summary>
    private void AdicioneHeader(ICollection<object> listaDeRegistros)
    {
        var registroHeaderDoArquivoVersao5 = ObterRegistroHeaderArquivo();
        listaDeRegistros.Add(registroHeaderDoArquivoVersao5);
    }

    /// <summary>
    /// The NSA is NumeroDaRemessa, and the date and time come from DataEHoraDaRemessa as ddMMyyyy
    /// and HHmmss. The file code is the integer of EnumTipoDeArquivo.Remessa. Account and holder
    /// fields also go through RemovaEspacos here, unlike in the lot headers.
    /// </summary>
    private Febraban240HeaderArquivo ObterRegistroHeaderArquivo() =>
        new Febraban240HeaderArquivo
        {
            CodigoDoBanco = ContaCorrente.CodigoDoBanco,
            NomeDoBanco = ContaCorrente.NomeDoBanco.EmMaiusculo().RemoverAcentos(),
            TipoDaInscricaoDaEmpresa = ObterTipoDeInscricao(ContaCorrente.Sacado.TipoDeInscricao),
            NumeroDaInscricaoDaEmpresa = ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos().RemovaEspacos(),
            Agencia = ContaCorrente.NumeroDaConta.NumeroDaAgencia.RemovaSimbolos().RemovaEspacos(),
            DigitoDaAgencia = ContaCorrente.NumeroDaConta.DigitoVerificadorDaAgencia.RemovaSimbolos().RemovaEspacos(),
            Conta = ContaCorrente.NumeroDaConta.NumeroDaConta.RemovaSimbolos().RemovaEspacos(),
            DigitoDaConta = ContaCorrente.NumeroDaConta.DigitoVerificadorDaConta.RemovaSimbolos().RemovaEspacos(),
            NomeDaEmpresa = ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
            CodigoDoArquivoRemessaRetorno = EnumTipoDeArquivo.Remessa.To<int>().ToString(),
            SequenciaNsa = ContaCorrente.NumeroDaRemessa.ToString(),
            DataDeGeracao = ContaCorrente.DataEHoraDaRemessa.ConverteDataParaString("ddMMyyyy"),
            HoraDaGeracao = ContaCorrente.DataEHoraDaRemessa.ToString("HHmmss"),
            CodigoDoConvenio = ContaCorrente.NumeroDoConvenio,
            DesidadeDoArquivo = DensidadeDoArquivoMultiPagBradesco,
        };

    /// <summary>
    /// Registration type shared by the headers and segments: CPF gives 1 and CNPJ gives 2. Any
    /// other type throws ArgumentOutOfRangeException.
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

    /// <summary>
    /// Only for bank code "136": a header whose form is current-account credit in the same bank is
    /// rewritten to the TED other-holder form. Both sides are compared as integers through
    /// To&lt;int&gt;.
    /// </summary>
    private void TrocarFormaDePagamentoSeNecessario(Registros.Lote1.Febraban240HeaderDoLoteV046 headerDoLote)
    {
        if (headerDoLote.FormaDePagamento == CNAB240.EnumFormaDePagamento.CreditoEmContaCorrenteDoProprioBanco.To<int>() &&
            headerDoLote.CodigoDoBanco == "136") headerDoLote.FormaDePagamento = CNAB240.EnumFormaDePagamento.TedOutroTitular.To<int>();
    }
}
