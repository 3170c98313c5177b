/*
 * Builds, from the payments in ContaCorrente.ListaDePagamentos, the ordered list of CNAB 240
 * remittance records and the FileHelpers MultiRecordEngine that can write them.
 * CrieListaDeRegistros adds the file header, then calls one method per family of payment
 * modalities, then adds the file trailer. Each family method filters the payments by modality and
 * groups them by modality, payment type, consolidated form and sometimes slip segment. For each
 * group it writes a lot header, one or two detail segments per payment and a lot trailer. Lot
 * headers take their CodigoDoLote from one instance counter, so the order of the family calls
 * fixes lot numbering, while record sequence and value totals are local to each lot.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Manipuladores;
using MeldeVel.Infra.Arquivos.Pagamento.BancoIndustrial.Cnab240.Registros;
using MeldeVel.Infra.Arquivos.Pagamento.BancoIndustrial.Cnab240.Registros.Lote1;
using MeldeVel.Infra.Arquivos.Pagamento.BancoIndustrial.Cnab240.Registros.Lote2;
using MeldeVel.Infra.Arquivos.Pagamento.BancoIndustrial.Cnab240.Registros.Lote3;
using MeldeVel.Infra.Arquivos.Pagamento.BancoIndustrial.Cnab240.Registros.Lote4;
using MeldeVel.Infra.Arquivos.Pagamento.CNAB240;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;
using MeldeVel.Infra.Arquivos.Pagamento.Febraban;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoIndustrial.Cnab240
{
    /// <summary>
    /// Apart from the lot counter, the instance holds no state of its own: every builder reads the
    /// inherited ContaCorrente for the bank code, the account and holder data and the payments, and
    /// returns a new record object that its caller appends to the list.
    /// </summary>
    public class RemessaIndustrialCnab240 : BaseGeradorDeArquivoDeRemessa
    {
        #region Constantes

        /// <summary>
        /// Incremented before use, so the first lot is 1. It is never reset, so another list built
        /// by the same instance continues the numbering.
        /// </summary>
        private int _codigoSequencialParaLoteDeServico;
        /// <summary>
        /// Copied as it stands into the file header's DesidadeDoArquivo field by
        /// ObterRegistroHeaderArquivo; it is text, so its leading zero is kept.
        /// </summary>
        private const string DensidadeDoArquivoMultiPagBradesco = "01600";
        /// <summary>
        /// Separator inside FinalidadeDocTedTransferenciaPorBanco: the piece before the first
        /// hyphen is the DOC or TED purpose code, and the piece after it is the complementary
        /// purpose.
        /// </summary>
        private const char CaractereHifen = '-';
        /// <summary>
        /// Maximum length of the DOC or TED purpose code; ObterFinalidadeTed and ObterFinalidadeDoc
        /// cut longer codes, e.g. "1234567" becomes "12345".
        /// </summary>
        private const int TamanhoFinalidadeLayout = 5;
        /// <summary>
        /// Maximum length of the complementary purpose that ObterFinalidadeComplementar takes from
        /// the piece after the hyphen.
        /// </summary>
        private const int TamanhoFinalidadeComplementar = 2;
        /// <summary>
        /// Written into IndicativoDeFormaDePagamento of every V012 and V046 lot header; the V040
        /// header builder makes no such assignment.
        /// </summary>
        private const string CodigoDebitoEmContaCorrente = "01";
        #endregion

        #region Construtor

        /// <summary>
        /// Only LayoutBancario is assigned here. ContaCorrente, which every record builder
        /// dereferences, is not set by this constructor, so it has to hold an account with its
        /// payments before the record list is built.
        /// </summary>
        public RemessaIndustrialCnab240()
        {
            this.LayoutBancario = new IndustrialCnab240Layout();
        }
        #endregion

        #region Metodos Sobreescritos

        /// <summary>
        /// Every record type placed in the list by CrieListaDeRegistros must be registered here, or
        /// the engine cannot map that object to a layout when writing. A new segment or header
        /// class needs an entry.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // Twenty types are registered: the file header and trailer, the lot trailer, the three
            // lot-header versions V040, V046 and V012, and fourteen detail segment types.
            var arquivoEngine = new MultiRecordEngine(typeof(Industrial240HeaderArquivo),
                typeof(Industrial240TrailerDoArquivo),
                typeof(Industrial240TrailerDoLote),
                typeof(Industrial240HeaderDoLoteV040),
                typeof(Industrial240HeaderDoLoteV046),
                typeof(Industrial240HeaderDoLoteV012),
                typeof(Industrial240SegmentoA),
                typeof(Industrial240SegmentoB),
                typeof(Industrial240SegmentoBChavePix),
                typeof(Industrial240SegmentoC),
                typeof(Industrial240SegmentoJ),
                typeof(Industrial240SegmentoJ52),
                typeof(Industrial240SegmentoJ52Pix),
                typeof(Industrial240SegmentoO),
                typeof(Industrial240SegmentoW),
                typeof(Industrial240SegmentoN1Gps),
                typeof(Industrial240SegmentoN2Darf),
                typeof(Industrial240SegmentoN3DarfSimples),
                typeof(Industrial240SegmentoN4GareSp),
                typeof(Industrial240SegmentoZ)
                );
            return arquivoEngine;
        }
        /// <summary>
        /// Pre-increment: returns 1, 2, 3, ... across all lots of the file, whatever their type.
        /// </summary>
        private int ObterProximoNumeroDeLoteDeServico()
        {
            return ++_codigoSequencialParaLoteDeServico;
        }

        /// <summary>
        /// The order is fixed: the file trailer counts what is already in the list, so the header
        /// and all lots must be added before it.
        /// </summary>
        protected override IEnumerable CrieListaDeRegistros()
        {
            // List<object> holds records of unrelated classes in one sequence, and insertion order
            // is the record order handed back to the caller.
            var listaDeRegistros = new List<object>();
            AdicioneHeader(listaDeRegistros);
            // Runs every lot family; each one appends its own header, segments and trailer to this
            // same list in one go, so the records of two lots never interleave.
            AdicionaLoteERegistros(listaDeRegistros);
            Adicionetrailer(listaDeRegistros);
            return listaDeRegistros;
        }


        #region Metodo Adiciona Lote e Registros

        /// <summary>
        /// The lot numbers come from one counter shared by every lot type, so this call order
        /// decides which number each lot gets. Reordering these calls renumbers the lots in the
        /// file.
        /// </summary>
        private void AdicionaLoteERegistros(List<object> listaDeRegistros)
        {
            // A family with no matching payments returns before building a header and so takes no
            // lot number. Example: with no credit or payment-order payments, two bank-slip groups
            // and one Pix-transfer group get lots 1 and 2 for the slips and 3 for the Pix
            // transfer.
            AdicionaLoteERegistrosChequeCreditoContaCorrenteDocTed(listaDeRegistros);
            AdicionaLoteERegistrosOrdemDePagamentoADisposicao(listaDeRegistros);
            AdicioneLoteERegistrosTitulosBancarios(listaDeRegistros);
            AdicionaLoteERegistrosTransferenciaPix(listaDeRegistros);
            AdicioneLoteERegistrosQrCodePix(listaDeRegistros);
            AdicioneLoteERegistrosPagamentoConcessionarias(listaDeRegistros);
            AdicioneLoteERegistrosTributosComCodigoDeBarrasSegmentoO(listaDeRegistros);
            AdicioneLoteERegistrosTributosComCodigoDeBarrasFgts(listaDeRegistros);
            AdicioneLoteERegistrosPagamentoTributosSemCodigoBarrasN1Gps(listaDeRegistros);
            AdicioneLoteERegistrosTributosSemCodigoDeBarrasN2DarfNormal(listaDeRegistros);
            // GARE lots come last and take the highest lot numbers; a family call placed after
            // this one would be numbered after them.
            AdicioneLoteERegistroTributosSemCodigoDeBarrasN4Gare(listaDeRegistros);
        }

        /// <summary>
        /// Emits a V012 lot for each group of PagamentoDeTributosSemCodigoDeBarrasEFgts payments
        /// whose consolidated form is TributoGareSpIcms, holding one N4 GARE segment per payment
        /// and a lot trailer.
        /// </summary>
        private void AdicioneLoteERegistroTributosSemCodigoDeBarrasN4Gare(List<object> listaDeRegistros)
        {
            // The GPS and GARE lots select the same generic modality and split it by consolidated
            // form. Transactions of this modality whose form is neither TributoGps nor
            // TributoGareSpIcms are written by neither method.
            var transacoesDesseRegistro = new[] { EnumModalidadesDePagamentoGenerico.PagamentoDeTributosSemCodigoDeBarrasEFgts };
            // An empty result returns before any grouping, so no header is built and the shared
            // lot counter is untouched. The same holds when payments exist but none has the GARE
            // form, because the header is only built inside the loop over matching groups.
            var transacoes = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);
            if (!transacoes.Any()) return;

            // Grouping by four fields splits GARE payments that differ in TipoDePagamento or
            // SegmentoDeBoleto into separate lots, each with its own header and lot number, even
            // though all of them end up with the same overwritten service type and form.
            var transacoesAgrupadas = transacoes.GroupBy(c => new
            { c.ModalidadeDePagamento, c.TipoDePagamento, c.SegmentoDeBoleto, c.FormaDePagamentoBancoPadraoConsolidado });
            var tributosGare = new List<EnumFormaDePagamentoBancoPadraoConsolidado> { EnumFormaDePagamentoBancoPadraoConsolidado.TributoGareSpIcms };

            foreach (var agenteAgrupado in transacoesAgrupadas.Where(c => tributosGare.Contains(c.Key.FormaDePagamentoBancoPadraoConsolidado)))
            {
                var notaFiscalLote = agenteAgrupado.Key;
                // Building the header consumes the next lot number, which CodigoDoLote then
                // carries into every segment and into the trailer of this lot.
                var headerDoLote = ObterRegistroHeaderDoLoteVersaoV012(notaFiscalLote.ModalidadeDePagamento, notaFiscalLote.TipoDePagamento, notaFiscalLote.SegmentoDeBoleto, notaFiscalLote.FormaDePagamentoBancoPadraoConsolidado);

                // The V012 header is built with the generic mapping, then its service type and
                // payment form are overwritten with the GARE values. The lot number is already
                // taken at this point.
                headerDoLote.TipoDeServico = EnumTipoDeServico.Diversos.To<int>();
                headerDoLote.FormaDePagamento = EnumFormaDePagamento.Gare.To<int>();
                listaDeRegistros.Add(headerDoLote);

                // Segment numbering restarts at 1 for each lot, so the first N4 of every GARE lot
                // is record 1.
                var numeroSequencialRegistro = 1;
                // Starts at 1 to count the lot header; after n segments it holds n + 1, which
                // ObterRegistroTrailerDoLote turns into the lot's record count.
                var numeroSequencialRegistroLote = 1;
                decimal totalDeRegistros;
                totalDeRegistros = 0;

                var lote = agenteAgrupado.ToList();
                foreach (var transacaoDePagamento in lote)
                {
                    // The segment reads CodigoDoLote from the header object, so the header must
                    // exist before any segment; the sequence passed is the value before the
                    // increments below.
                    var registroDeSegmentoN = ObterRegistroDeSegmentoNGare(headerDoLote, transacaoDePagamento, numeroSequencialRegistro);
                    listaDeRegistros.Add(registroDeSegmentoN);

                    numeroSequencialRegistroLote += 1;
                    numeroSequencialRegistro += 1;
                    // The lot total adds ValorDoPagamento of every transaction in the lot.
                    totalDeRegistros += transacaoDePagamento.ValorDoPagamento;
                }

                // Example: three GARE payments of 100, 200 and 50 leave the lot counter at 4, so
                // the trailer writes a count of 5 and a total of 350.
                var registroTrailerDoLote = ObterRegistroTrailerDoLote(headerDoLote.CodigoDoLote, numeroSequencialRegistroLote, totalDeRegistros);
                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }

        /// <summary>
        /// Emits a V012 lot for each group of PagamentoDeTributosSemCodigoDeBarrasEFgts payments
        /// whose consolidated form is TributoGps, holding one N1 GPS segment per payment. It
        /// filters ContaCorrente.ListaDePagamentos inline with the same Where and ToList that
        /// FiltrarModalidadeDeTransacoesDePagamento uses, so it gets the same list in the same
        /// order.
        /// </summary>
        private void AdicioneLoteERegistrosPagamentoTributosSemCodigoBarrasN1Gps(List<object> listaDeRegistros)
        {
            var transacoesDesseRegistro = new[] { EnumModalidadesDePagamentoGenerico.PagamentoDeTributosSemCodigoDeBarrasEFgts };
            var listaDeTransacoesGps = ContaCorrente.ListaDePagamentos.Where(c => transacoesDesseRegistro.Contains(c.ModalidadeDePagamento)).ToList();
            if (!listaDeTransacoesGps.Any()) return;

            var transacoesAgrupadas = listaDeTransacoesGps.GroupBy(c => new
            { c.ModalidadeDePagamento, c.TipoDePagamento, c.SegmentoDeBoleto, c.FormaDePagamentoBancoPadraoConsolidado }).ToList();
            var tributoGps = new List<EnumFormaDePagamentoBancoPadraoConsolidado>() { EnumFormaDePagamentoBancoPadraoConsolidado.TributoGps };

            // Only TributoGps groups pass; TributoGareSpIcms groups of the same modality are left
            // to the GARE method, which is called later and therefore gets higher lot numbers.
            foreach (var agenteAgrupado in transacoesAgrupadas.Where(c => tributoGps.Contains(c.Key.FormaDePagamentoBancoPadraoConsolidado)))
            {
                var notaFiscalLote = agenteAgrupado.Key;
                var headerDoLote = ObterRegistroHeaderDoLoteVersaoV012(notaFiscalLote.ModalidadeDePagamento, notaFiscalLote.TipoDePagamento, notaFiscalLote.SegmentoDeBoleto, notaFiscalLote.FormaDePagamentoBancoPadraoConsolidado);

                // As for GARE, the generic header values are replaced with the GPS service type
                // and payment form after the header is built.
                headerDoLote.TipoDeServico = EnumTipoDeServico.Diversos.To<int>();
                // For this modality ConverterParaLancamento already yields Gps for every form
                // except TributoGareSpIcms, which the filter above excludes; this line sets the
                // form explicitly alongside the Diversos service type.
                headerDoLote.FormaDePagamento = EnumFormaDePagamento.Gps.To<int>();
                listaDeRegistros.Add(headerDoLote);

                var codigoSequencialDoRegistro = 1;
                var codigoSequencialRegistroLote = 1;
                decimal somatorioDeNotasFiscais;
                somatorioDeNotasFiscais = 0;

                var lote = agenteAgrupado.ToList();
                foreach (var transacaoDePagamento in lote)
                {
                    // The first payment gets record sequence 1. The N1 builder can throw for an
                    // unsupported contributor identification or inscription type, and that stops
                    // the whole list.
                    var registroSegmentoN = ObterRegistroDeSegmentoN1Gps(headerDoLote, transacaoDePagamento, codigoSequencialDoRegistro);
                    listaDeRegistros.Add(registroSegmentoN);
                    codigoSequencialRegistroLote++;
                    codigoSequencialDoRegistro++;
                    somatorioDeNotasFiscais += transacaoDePagamento.ValorDoPagamento;
                }
                // Example: two GPS payments leave the counter at 3 and the trailer count at 4; the
                // trailer's value is the sum of their ValorDoPagamento.
                var registroTrailerDoLote = ObterRegistroTrailerDoLote(headerDoLote.CodigoDoLote, codigoSequencialRegistroLote, somatorioDeNotasFiscais);
                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }

        /// <summary>
        /// Emits a V012 lot for each group of Fgts payments, writing for every payment an O segment
        /// followed by its W segment, then the lot trailer.
        /// </summary>
        private void AdicioneLoteERegistrosTributosComCodigoDeBarrasFgts(List<object> listaDeRegistros)
        {
            var transacoesDesseRegistro = new[] { EnumModalidadesDePagamentoGenerico.Fgts };
            var transacoes = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);
            if (!transacoes.Any()) return;

            // There is no form filter here, so every group of Fgts payments becomes a lot of its
            // own.
            var transacoesAgrupadas = transacoes.GroupBy(c => new
            { c.ModalidadeDePagamento, c.TipoDePagamento, c.SegmentoDeBoleto, c.FormaDePagamentoBancoPadraoConsolidado });
            foreach (var agenteAgrupado in transacoesAgrupadas)
            {
                var notaFiscalLote = agenteAgrupado.Key;
                // For Fgts, ConverterParaLancamento returns
                // PagamentoDeContasETributosComCodigoDeBarras, the same form as the barcode tax
                // and utility lots, so the header's form alone does not tell these lots apart.
                var headerDoLote = ObterRegistroHeaderDoLoteVersaoV012(notaFiscalLote.ModalidadeDePagamento, notaFiscalLote.TipoDePagamento, notaFiscalLote.SegmentoDeBoleto, notaFiscalLote.FormaDePagamentoBancoPadraoConsolidado);
                listaDeRegistros.Add(headerDoLote);

                var numeroSequencialDoRegistro = 1;
                var numeroSequencialRegistroLote = 1;
                decimal somatorioDeNotasFiscais;
                somatorioDeNotasFiscais = 0;

                var lote = agenteAgrupado.ToList();
                foreach (var transacaoDePagamento in lote)
                {
                    // The O receives the current sequence; the W built after the increments gets
                    // the next one, so each payment occupies two consecutive numbers.
                    var registroSegmentoO = ObterRegistroDeSegmentoO(headerDoLote, transacaoDePagamento, numeroSequencialDoRegistro);
                    listaDeRegistros.Add(registroSegmentoO);
                    numeroSequencialRegistroLote++;
                    numeroSequencialDoRegistro++;
                    // Each FGTS payment takes two records, O then W, so the lot counter grows by
                    // two per transaction and the W uses the sequence after the O.
                    var registroSegmentoW = ObterComposicaoFgtsGfip(headerDoLote, transacaoDePagamento, numeroSequencialDoRegistro);
                    listaDeRegistros.Add(registroSegmentoW);
                    numeroSequencialRegistroLote++;
                    numeroSequencialDoRegistro++;
                    somatorioDeNotasFiscais += transacaoDePagamento.ValorDoPagamento;
                }
                // Example: two FGTS payments give O=1, W=2, O=3, W=4; the counter ends at 5 and
                // the trailer writes 6.
                var registroTrailerDoLote = ObterRegistroTrailerDoLote(headerDoLote.CodigoDoLote, numeroSequencialRegistroLote, somatorioDeNotasFiscais);
                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }

        /// <summary>
        /// Emits a V012 lot for each group of DarfNormal payments with one N2 DARF segment per
        /// payment.
        /// </summary>
        private void AdicioneLoteERegistrosTributosSemCodigoDeBarrasN2DarfNormal(List<object> listaDeRegistros)
        {
            var transacoesDesseRegistro = new[] { EnumModalidadesDePagamentoGenerico.DarfNormal };
            var transacoes = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);
            if (!transacoes.Any()) return;

            var transacoesAgrupadas = transacoes.GroupBy(c => new
            { c.ModalidadeDePagamento, c.TipoDePagamento, c.SegmentoDeBoleto, c.FormaDePagamentoBancoPadraoConsolidado });
            foreach (var agenteAgrupado in transacoesAgrupadas)
            {
                var notaFiscalLote = agenteAgrupado.Key;
                // DarfNormal maps to EnumFormaDePagamento.DarfNormal in ConverterParaLancamento,
                // so these headers carry a form of their own, unlike the barcode lots.
                var headerDoLote = ObterRegistroHeaderDoLoteVersaoV012(notaFiscalLote.ModalidadeDePagamento, notaFiscalLote.TipoDePagamento, notaFiscalLote.SegmentoDeBoleto, notaFiscalLote.FormaDePagamentoBancoPadraoConsolidado);
                listaDeRegistros.Add(headerDoLote);

                var numeroSequencialDoRegistro = 1;
                var numeroSequencialRegistroLote = 1;
                decimal somatorioDeNotasFiscais;
                somatorioDeNotasFiscais = 0;

                var lote = agenteAgrupado.ToList();
                foreach (var transacaoDePagamento in lote)
                {
                    // The N2 builder calls ObterTipoDeInscricaoContribuite and
                    // ObterIdentificacaoDoContribuinte, and either of them throws for an
                    // unsupported IdentificacaoContribuite, which ends the list build.
                    var registroSegmentoN = ObterRegistroDeSegmentoN2Darf(headerDoLote, transacaoDePagamento, numeroSequencialDoRegistro);
                    listaDeRegistros.Add(registroSegmentoN);

                    numeroSequencialRegistroLote++;
                    numeroSequencialDoRegistro++;
                    somatorioDeNotasFiscais += transacaoDePagamento.ValorDoPagamento;
                }
                // The trailer sums ValorDoPagamento, the same field the N2 writes as its own
                // ValorDoPagamento.
                var registroTrailerDoLote = ObterRegistroTrailerDoLote(headerDoLote.CodigoDoLote, numeroSequencialRegistroLote, somatorioDeNotasFiscais);
                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }

        /// <summary>
        /// Emits a V012 lot for each group of PagamentoDeConcessionarias payments with one O
        /// segment per payment.
        /// </summary>
        private void AdicioneLoteERegistrosPagamentoConcessionarias(List<object> listaDeRegistros)
        {
            var modalidadesDesseRegistro = new[] { EnumModalidadesDePagamentoGenerico.PagamentoDeConcessionarias };
            var transacoes = FiltrarModalidadeDeTransacoesDePagamento(modalidadesDesseRegistro);
            if (!transacoes.Any()) return;

            // SegmentoDeBoleto is part of the key. Example: two Fornecedores payments with
            // segments Telecomunicacoes and Saneamento both get the Tributos service type, yet
            // they form two lots with two lot numbers, because the key compares the raw segment.
            var transacoesAgrupadas = transacoes.GroupBy(c => new
                { c.ModalidadeDePagamento, c.TipoDePagamento, c.SegmentoDeBoleto, c.FormaDePagamentoBancoPadraoConsolidado });
            foreach (var agenteAgrupado in transacoesAgrupadas)
            {
                var notaFiscalLote = agenteAgrupado.Key;
                var headerDoLote = ObterRegistroHeaderDoLoteVersaoV012(
                    notaFiscalLote.ModalidadeDePagamento,
                    notaFiscalLote.TipoDePagamento,
                    notaFiscalLote.SegmentoDeBoleto,
                    notaFiscalLote.FormaDePagamentoBancoPadraoConsolidado);
                listaDeRegistros.Add(headerDoLote);

                var numeroSequencialDoRegistro = 1;
                var numeroSequencialRegistroLote = 1;
                decimal somatorioDeNotasFiscais;
                somatorioDeNotasFiscais = 0;

                var lote = agenteAgrupado.ToList();
                foreach (var transacaoDePagamento in lote)
                {
                    // The same O builder serves barcode taxes and FGTS; for utilities the Cedente
                    // name becomes NomeDaConcessionariaOuOrgao.
                    var registroSegmentoO = ObterRegistroDeSegmentoO(headerDoLote, transacaoDePagamento, numeroSequencialDoRegistro);
                    listaDeRegistros.Add(registroSegmentoO);
                    numeroSequencialRegistroLote++;
                    numeroSequencialDoRegistro++;
                    somatorioDeNotasFiscais += transacaoDePagamento.ValorDoPagamento;
                }
                var registroTrailerDoLote = ObterRegistroTrailerDoLote(headerDoLote.CodigoDoLote, numeroSequencialRegistroLote, somatorioDeNotasFiscais);
                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }

        /// <summary>
        /// Several generic instructions share one bank code: both inclusion and scheduling
        /// authorization map to "00", and de-authorization and pending inclusion map to "09".
        /// Anything not listed throws and aborts the file.
        /// </summary>
        private static string ConverterParaCodigoDeInstrucaoDeMovimento(EnumCodigosDoMovimentoGenerico codigoDeInstrucaoDeMovimento)
        {
            switch (codigoDeInstrucaoDeMovimento)
            {
                case EnumCodigosDoMovimentoGenerico.InclusaoDePagamento:
                    return "00";
                case EnumCodigosDoMovimentoGenerico.AutorizaAgendamento:
                    return "00";
                case EnumCodigosDoMovimentoGenerico.DesautorizaAgendamento:
                    return "09";
                case EnumCodigosDoMovimentoGenerico.ReAutorizarAgendamento:
                    return "11";
                case EnumCodigosDoMovimentoGenerico.InclusaoDePagamentoPendente:
                    return "09";
                case EnumCodigosDoMovimentoGenerico.ExclusaoDePagamento:
                    // This case takes its code from CodigoDeInstrucaoParaMovimento instead of a
                    // literal, so its value is defined there.
                    return CodigoDeInstrucaoParaMovimento.ExclusaoDoRegistroDetalheIncluidoAnteriormente;
                default:
                    throw new Exception($"Instrucao de Movimento {codigoDeInstrucaoDeMovimento} não convertida para Instrucao De Movimento do Bradesco");
            }
        }
        
        /// <summary>
        /// These ten modalities are separate from PagamentoDeTributosSemCodigoDeBarrasEFgts, which
        /// the GPS and GARE methods select, and from Fgts and DarfNormal, so a payment falls into
        /// at most one tax family.
        /// </summary>
        private void AdicioneLoteERegistrosTributosComCodigoDeBarrasSegmentoO(List<object> listaDeRegistros)
        {
            // Every modality here becomes a separate lot per distinct key combination, each with
            // one O segment per payment.
            var transacoesDesseRegistro = new[] {EnumModalidadesDePagamentoGenerico.TributosComCodigoDeBarras,
                                                EnumModalidadesDePagamentoGenerico.IptuIssOutrosTributosMunicipais,
                                                EnumModalidadesDePagamentoGenerico.DarfSimples,
                                                EnumModalidadesDePagamentoGenerico.Darj,
                                                EnumModalidadesDePagamentoGenerico.Dpvat,
                                                EnumModalidadesDePagamentoGenerico.DareIcmsSp,
                                                EnumModalidadesDePagamentoGenerico.Gare,
                                                EnumModalidadesDePagamentoGenerico.Gps,
                                                EnumModalidadesDePagamentoGenerico.Gnre,
                                                EnumModalidadesDePagamentoGenerico.Ipva};
            var transacoes = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);
            if (!transacoes.Any()) return;
            // ModalidadeDePagamento is in the key, so a DarfSimples payment and an Ipva payment
            // never share a lot, although ConverterParaLancamento gives both headers the same
            // form.
            var transacoesAgrupadas = transacoes.GroupBy(c => new { c.ModalidadeDePagamento, c.TipoDePagamento, c.SegmentoDeBoleto, c.FormaDePagamentoBancoPadraoConsolidado });
            foreach (var agenteAgrupado in transacoesAgrupadas)
            {
                var notaFiscalLote = agenteAgrupado.Key;
                var headerDoLote = ObterRegistroHeaderDoLoteVersaoV012(notaFiscalLote.ModalidadeDePagamento, notaFiscalLote.TipoDePagamento, notaFiscalLote.SegmentoDeBoleto, notaFiscalLote.FormaDePagamentoBancoPadraoConsolidado);
                listaDeRegistros.Add(headerDoLote);

                var numeroSequencialDoRegistro = 1;
                var numeroSequencialRegistroLote = 1;
                decimal somatorioDeNotasFiscais;
                somatorioDeNotasFiscais = 0;

                var lote = agenteAgrupado.ToList();
                foreach (var transacaoDePagamento in lote)
                {
                    var registroSegmentoO = ObterRegistroDeSegmentoO(headerDoLote, transacaoDePagamento, numeroSequencialDoRegistro);
                    listaDeRegistros.Add(registroSegmentoO);
                    numeroSequencialRegistroLote++;
                    numeroSequencialDoRegistro++;

                    somatorioDeNotasFiscais += transacaoDePagamento.ValorDoPagamento;
                }
                var registroTrailerDoLote = ObterRegistroTrailerDoLote(headerDoLote.CodigoDoLote, numeroSequencialRegistroLote, somatorioDeNotasFiscais);
                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }

        /// <summary>
        /// Emits a V040 lot for each group of bank-slip payments, own bank or third-party, writing
        /// a J segment per payment and, when allowed, a J52 right after it.
        /// </summary>
        private void AdicioneLoteERegistrosTitulosBancarios(ICollection<object> listaDeRegistros)
        {
            var transacoesDesseRegistro = new[]
            {
                EnumModalidadesDePagamentoGenerico.TituloBancarioProprioBanco,
                EnumModalidadesDePagamentoGenerico.TituloBancarioTerceiros
            };
            var transacoes = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);
            if (!transacoes.Any()) return;

            // Bank slips, Pix and transfers group without SegmentoDeBoleto, since their headers
            // ignore it. The tax and utility lots include it because it can change the service
            // type.
            var transacoesAgrupadas = transacoes.GroupBy(c => new
                { c.ModalidadeDePagamento, c.TipoDePagamento, c.FormaDePagamentoBancoPadraoConsolidado }).ToList();
            foreach (var agenteAgrupado in transacoesAgrupadas)
            {
                var notaFiscalLote = agenteAgrupado.Key;
                // The V040 builder computes the service type with UsoExclusivoDoBanco as the slip
                // segment, which is not in the Tributos list, so a Fornecedores lot stays
                // Fornecedores here.
                var headerDoLote = ObterRegistroHeaderDoLoteVersaoV040(
                    notaFiscalLote.ModalidadeDePagamento,
                    notaFiscalLote.TipoDePagamento,
                    notaFiscalLote.FormaDePagamentoBancoPadraoConsolidado);
                listaDeRegistros.Add(headerDoLote);

                var numeroSequencialDoRegistro = 1;
                var numeroSequencialRegistroLote = 1;
                decimal somatorioDeNotasFiscais;
                somatorioDeNotasFiscais = 0;

                var lote = agenteAgrupado.ToList();
                foreach (var transacaoDePagamento in lote)
                {
                    // The J gets the current sequence and stores it; ObterRegistroJ52 later reads
                    // that stored number rather than the loop counter.
                    var registroDeSegmentoJ = ObterRegistroDeSegmentoJ(headerDoLote, transacaoDePagamento, numeroSequencialDoRegistro);
                    listaDeRegistros.Add(registroDeSegmentoJ);
                    numeroSequencialRegistroLote++;
                    numeroSequencialDoRegistro++;
                    somatorioDeNotasFiscais += transacaoDePagamento.ValorDoPagamento;

                    // J52 is optional per transaction and is never written for bank code "084".
                    // The counters advance only when a J52 is actually added, so the trailer count
                    // stays right.
                    if (transacaoDePagamento.NaoGerarSegmentoJ52) continue;
                    if (ContaCorrente.CodigoDoBanco == "084") continue;

                    // ObterRegistroJ52 sets its own sequence to the J sequence + 1, which equals
                    // the counter at this point because the counter was just incremented after the
                    // J.
                    var registroDeSegmentoJ52 = ObterRegistroJ52(transacaoDePagamento, registroDeSegmentoJ);
                    listaDeRegistros.Add(registroDeSegmentoJ52);

                    numeroSequencialRegistroLote++;
                    numeroSequencialDoRegistro++;
                }
                // Example: payment P1 with a J52 and P2 without give J=1, J52=2, J=3; the counter
                // ends at 4 and the trailer writes 5.
                var registroTrailerDoLote = ObterRegistroTrailerDoLote(headerDoLote.CodigoDoLote, numeroSequencialRegistroLote, somatorioDeNotasFiscais);
                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }

        /// <summary>
        /// Emits a V040 lot for each group of Pix QR-code payments. Every payment gets a J segment
        /// and then a J52 Pix segment.
        /// </summary>
        private void AdicioneLoteERegistrosQrCodePix(ICollection<object> listaDeRegistros)
        {
            var transacoesDesseRegistro = new[]
            {
                EnumModalidadesDePagamentoGenerico.PixQrCodeProprioBanco,
                EnumModalidadesDePagamentoGenerico.PixQrCodeOutroBanco
            };
            var transacoes = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);
            if (!transacoes.Any()) return;

            var transacoesAgrupadas = transacoes.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.TipoDePagamento,
                c.FormaDePagamentoBancoPadraoConsolidado
            }).ToList();

            foreach (var agenteAgrupado in transacoesAgrupadas)
            {
                var notaFiscalLote = agenteAgrupado.Key;
                var headerDoLote = ObterRegistroHeaderDoLoteVersaoV040(
                    notaFiscalLote.ModalidadeDePagamento,
                    notaFiscalLote.TipoDePagamento,
                    notaFiscalLote.FormaDePagamentoBancoPadraoConsolidado);
                listaDeRegistros.Add(headerDoLote);

                var numeroSequencialDoRegistro = 1;
                var numeroSequencialRegistroLote = 1;
                decimal somatorioDeNotasFiscais;
                somatorioDeNotasFiscais = 0;

                var lote = agenteAgrupado.ToList();
                foreach (var transacaoDePagamento in lote)
                {
                    // QR-code payments reuse the bank-slip J builder, so their
                    // CodigoDeInstrucaoDeMovimento has to be one of the mapped instructions or the
                    // list build fails.
                    var registroDeSegmentoJ = ObterRegistroDeSegmentoJ(headerDoLote, transacaoDePagamento, numeroSequencialDoRegistro);
                    listaDeRegistros.Add(registroDeSegmentoJ);

                    numeroSequencialRegistroLote++;
                    numeroSequencialDoRegistro++;
                    somatorioDeNotasFiscais += transacaoDePagamento.ValorDoPagamento;

                    // Unlike bank slips, every QR-code payment is followed by its J52 Pix segment,
                    // so each transaction adds two records to the lot.
                    var registroDeSegmentoJ52 = ObterRegistroDeSegmentoJPixQrCode(
                        headerDoLote,
                        transacaoDePagamento,
                        numeroSequencialDoRegistro);
                    // The J52 Pix was given the sequence after the increment, so it is J + 1, the
                    // same number ObterRegistroJ52 derives from the J itself for bank slips.
                    listaDeRegistros.Add(registroDeSegmentoJ52);

                    numeroSequencialRegistroLote++;
                    numeroSequencialDoRegistro++;
                }

                // Example: two QR-code payments give J=1, J52=2, J=3, J52=4; the counter ends at 5
                // and the trailer writes 6.
                var registroTrailerDoLote = ObterRegistroTrailerDoLote(headerDoLote.CodigoDoLote, numeroSequencialRegistroLote, somatorioDeNotasFiscais);
                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }

        /// <summary>
        /// Fills the J52 Pix segment: payer data from the account holder, beneficiary type, number
        /// and name by the same rules as the bank-slip J52, and the payment's Pix link and TxId.
        /// </summary>
        private Industrial240SegmentoJ52Pix ObterRegistroDeSegmentoJPixQrCode(
            Industrial240HeaderDoLoteV040 headerDoLote,
            TransacaoDePagamento transacaoDePagamento,
            int numeroSequencialDoLote)
        {
            // Unlike the J, which stores ConverterParaTipoDeMovimento as text, this segment takes
            // the int result directly. The payer type is 1 for CPF and 2 for CNPJ through
            // ObterTipoDeInscricao. The beneficiary number is the third party's whenever
            // InscricaoTerceiro is filled, padded to 14 or 15 characters.
            var registro = new Industrial240SegmentoJ52Pix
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
                TxId = transacaoDePagamento.TxIdPix
            };

            return registro;
        }

        /// <summary>
        /// V040 headers are used for bank-slip and Pix QR-code lots, the ones whose details are J
        /// segments.
        /// </summary>
        private Industrial240HeaderDoLoteV040 ObterRegistroHeaderDoLoteVersaoV040(EnumModalidadesDePagamentoGenerico modalidadeDePagamento, EnumTipoDePagamentoGenerico tipoDePagamento, EnumFormaDePagamentoBancoPadraoConsolidado formaDePagamentoBancoPadraoConsolidado)
        {
            // Every field except the lot number, service type and form comes from ContaCorrente,
            // so all V040 lots of a file repeat the same company block. CodigoDoLote calls
            // ObterProximoNumeroDeLoteDeServico, so building a header without adding it would
            // leave a gap in the lot numbers. Text fields are upper-cased, then accents are
            // removed, then symbols, and a null CnpjCpf leaves the inscription null through ?..
            var headerDoLote = new Industrial240HeaderDoLoteV040()
            {
                CodigoDoBanco = ContaCorrente.CodigoDoBanco,
                CodigoDoLote = ObterProximoNumeroDeLoteDeServico(),
                TipoDeOperacao = "C",
                TipoDeServico = ConvertExtentions.To<int>(ConverterParaTipoDePagamento(tipoDePagamento, EnumSegmentoDeBoletoGenerico.UsoExclusivoDoBanco)),
                FormaDePagamento = ConvertExtentions.To<int>(ConverterParaLancamento(modalidadeDePagamento, formaDePagamentoBancoPadraoConsolidado)),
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
                CodigoDoConvenio = ContaCorrente.NumeroDoConvenio
            };

            return headerDoLote;
        }

        /// <summary>
        /// The movement code is copied from the J record, so the J must be built first.
        /// </summary>
        private object ObterRegistroJ52(TransacaoDePagamento transacaoDePagamento, Industrial240SegmentoJ detalheSegmentoJ)
        {
            // The record number is the J's number + 1, which is correct only when this J52 is
            // added directly after its J, as AdicioneLoteERegistrosTitulosBancarios does. With a
            // third-party beneficiary the Cedente becomes the drawer: its type from
            // ObterTipoInscricaoSacador as text, its number and its name. Otherwise the drawer
            // type is "0" and the number and name are null.
            var registroJ52 = new Industrial240SegmentoJ52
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

            return registroJ52;
        }

        /// <summary>
        /// Returns 1 for CPF and 2 for CNPJ, from TipoInscricaoTerceiro when BeneficiarioTerceiro
        /// is set and from the Cedente otherwise; other types throw through ObterTipoDeInscricao.
        /// Segments B, B Pix, J52, J52 Pix and N4 use it.
        /// </summary>
        private int ObterTipoInscricaoFavorecido(TransacaoDePagamento transacaoDePagamento)
        {
            return transacaoDePagamento.BeneficiarioTerceiro ?
                                ObterTipoDeInscricao(transacaoDePagamento.TipoInscricaoTerceiro) :
                                ObterTipoDeInscricao(transacaoDePagamento.Cedente.TipoDeInscricao);
        }

        /// <summary>
        /// This chooses between the third-party and Cedente inscriptions by BeneficiarioTerceiro
        /// alone, unlike ObterNumeroDeInscricaoDoBeneficiario, which checks whether
        /// InscricaoTerceiro is filled.
        /// </summary>
        private static string ObterInscricaoDoFavorecido(TransacaoDePagamento transacaoDePagamento)
        {
            // A third party with a null InscricaoTerceiro gives null here, with no fallback to the
            // Cedente.
            return transacaoDePagamento.BeneficiarioTerceiro ?
                            transacaoDePagamento.InscricaoTerceiro?.RemovaSimbolos() :
                            transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos();
        }

        /// <summary>
        /// For a third party with a blank name, this falls back to the Cedente name. A null name
        /// gives null, because of the ?. chain.
        /// </summary>
        private string ObterNomeDoBeneficiarioJ52(TransacaoDePagamento transacaoDePagamento)
        {
            // Example: a third party whose NomeDoTerceiro is "  " gets the Cedente's name, while
            // one named "abc" gets "ABC".
            return transacaoDePagamento.BeneficiarioTerceiro ?
                string.IsNullOrEmpty(transacaoDePagamento.NomeDoTerceiro?.Trim()) ?
                        transacaoDePagamento.Cedente.Nome?.Trim().EmMaiusculo().RemoverAcentos().RemovaSimbolos() :
                        transacaoDePagamento.NomeDoTerceiro?.Trim().EmMaiusculo().RemoverAcentos().RemovaSimbolos()
                        :
                transacaoDePagamento.Cedente.Nome?.Trim().EmMaiusculo().RemoverAcentos().RemovaSimbolos();

        }

        /// <summary>
        /// Gives a drawer type only for a third-party beneficiary, where the Cedente acts as
        /// drawer, and 0 otherwise. The J52 writes it as text, so the 0 appears as "0".
        /// </summary>
        private int ObterTipoInscricaoSacador(TransacaoDePagamento transacaoDePagamento)
        {
            return transacaoDePagamento.BeneficiarioTerceiro ? ObterTipoDeInscricao(transacaoDePagamento.Cedente.TipoDeInscricao) : 0;
        }

        /// <summary>
        /// Null without a third party, matching the 0 type and the null number from the
        /// neighbouring helpers.
        /// </summary>
        private string ObterNomeDoSacadorJ52(TransacaoDePagamento transacaoDePagamento)
        {
            return transacaoDePagamento.BeneficiarioTerceiro ? transacaoDePagamento.Cedente.Nome?.EmMaiusculo().RemoverAcentos().RemovaSimbolos() : null;
        }

        private string ObterNumeroDeInscricaoDoSacadorJ52(TransacaoDePagamento transacaoDePagamento)
        {
            // The drawer fields are filled only for a third-party beneficiary; otherwise this
            // returns null and ObterTipoInscricaoSacador returns 0. A non-CNPJ number is
            // zero-padded to 11 and then space-padded to 14, e.g. "123" → "00000000123   ". A CNPJ
            // is zero-padded to 15.
            return !transacaoDePagamento.BeneficiarioTerceiro ? null :
                transacaoDePagamento.Cedente.TipoDeInscricao != EnumTipoDeInscricaoGenerico.Cnpj ? transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos().PadLeft(11, '0').PadRight(14, ' ') : transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos().PadLeft(15, '0');
        }

        /// <summary>
        /// The third-party inscription takes precedence whenever it is non-empty, regardless of
        /// BeneficiarioTerceiro. The padding rule is the same as for the drawer: 11 digits
        /// space-filled to 14, or 15 digits for a CNPJ.
        /// </summary>
        private static string ObterNumeroDeInscricaoDoBeneficiarioJ52(TransacaoDePagamento transacaoDePagamento)
        {
            // IsNullOrEmpty is the test, so an InscricaoTerceiro made only of spaces still takes
            // this branch.
            if (!string.IsNullOrEmpty(transacaoDePagamento.InscricaoTerceiro))
            {
                return transacaoDePagamento.TipoInscricaoTerceiro != EnumTipoDeInscricaoGenerico.Cnpj ?
                    transacaoDePagamento.InscricaoTerceiro?.RemovaSimbolos().PadLeft(11, '0').PadRight(14, ' ') :
                    transacaoDePagamento.InscricaoTerceiro?.RemovaSimbolos().PadLeft(15, '0');
            }
            else
            {
                return transacaoDePagamento.Cedente.TipoDeInscricao != EnumTipoDeInscricaoGenerico.Cnpj ?
                    transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos().PadLeft(11, '0').PadRight(14, ' ') :
                    transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos().PadLeft(15, '0');
            }
        }
        #region Metodos para obter os registros

        /// <summary>
        /// Builds the J from one payment. Discount and rebate are summed into one field and fine
        /// and late interest into another: ValorDoDesconto 5 and ValorDoAbatimento 2 give 7,
        /// ValorDaMulta 3 and ValorDaMora 1 give 4. TipoDeMovimento is stored as text, which the
        /// J52 then copies. Dates go through ConverteDataParaString with "ddMMyyyy", day, month and
        /// four-digit year with no separators.
        /// </summary>
        private Industrial240SegmentoJ ObterRegistroDeSegmentoJ(Industrial240HeaderDoLoteV040 headerDoLote, TransacaoDePagamento transacaoDePagamento, int numeroSequencialDoLote)
        {
            var registro = new Industrial240SegmentoJ
            {
                CodigoDoBanco = ContaCorrente.CodigoDoBanco,
                CodigoDoLote = headerDoLote.CodigoDoLote,
                NumeroSequencialDoRegistro = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento).ToString(),
                InstrucaoParaMovimento = ConverterParaCodigoDeInstrucaoDeMovimento(transacaoDePagamento.CodigoDeInstrucaoDeMovimento), 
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
            return registro;
        }

        /// <summary>
        /// Builds the W that follows an FGTS O segment. The company inscription type and number are
        /// copied from the lot header, so they match it exactly, and IdentificacaoDoTributo is
        /// always TributoFgts. The caller passes the sequence after the O's increment, so the W is
        /// numbered right after its O.
        /// </summary>
        private Industrial240SegmentoW ObterComposicaoFgtsGfip(Industrial240HeaderDoLoteV012 headerDoLote, TransacaoDePagamento transacaoDePagamento, int numeroSequencialDoLote)
        {
            var registro = new Industrial240SegmentoW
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
            return registro;
        }

        /// <summary>
        /// Emits a V046 lot for each group of Pix transfers, own bank or other bank, with a credit
        /// segment A and a Pix-key segment B per payment.
        /// </summary>
        private void AdicionaLoteERegistrosTransferenciaPix(ICollection<object> listaDeRegistros)
        {
            var transacoesDesseRegistro = new[]
            {EnumModalidadesDePagamentoGenerico.PixTransferenciaProprioBanco,
                EnumModalidadesDePagamentoGenerico.PixTransferenciaOutroBanco
            };
            var transacoes = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);
            if (!transacoes.Any()) return;

            var transacoesAgrupadas = transacoes.GroupBy(c => new
                        { c.ModalidadeDePagamento, c.TipoDePagamento, c.FormaDePagamentoBancoPadraoConsolidado }).ToList();
            foreach (var agenteAgrupado in transacoesAgrupadas)
            {
                var notaFiscalLote = agenteAgrupado.Key;
                var headerDoLote = ObterRegistroHeaderDoLoteVersao046(
                            notaFiscalLote.ModalidadeDePagamento,
                            notaFiscalLote.TipoDePagamento,
                            notaFiscalLote.FormaDePagamentoBancoPadraoConsolidado);
                listaDeRegistros.Add(headerDoLote);

                var numeroSequencialDoRegistro = 1;
                var numeroSequencialRegistroLote = 1;
                decimal somatorioDeNotasFiscais;
                somatorioDeNotasFiscais = 0;

                var lote = agenteAgrupado.ToList();
                foreach (var transacaoDePagamento in lote)
                {
                    // Pix transfers share the credit segment A builder. For the PixTransferencia
                    // form, Camara, FinalidadeDoc and FinalidadeTed come back empty, while
                    // FinalidadeComplementar still reads the purpose string whenever it has a
                    // hyphen.
                    var registroDeSegmentoA = ObterRegistroDeSegmentoCreditoContaCorrente(headerDoLote, transacaoDePagamento, numeroSequencialDoRegistro);
                    listaDeRegistros.Add(registroDeSegmentoA);
                    numeroSequencialRegistroLote++;
                    numeroSequencialDoRegistro++;
                    somatorioDeNotasFiscais += transacaoDePagamento.ValorDoPagamento;

                    // Pix transfers always get a segment B that carries the key; there is no
                    // NaoGerarSegmentoB check here.
                    var registroDeSegmentoB = ObterRegistroDeSegmentoBChavePix(headerDoLote, transacaoDePagamento, numeroSequencialDoRegistro);
                    listaDeRegistros.Add(registroDeSegmentoB);

                    numeroSequencialRegistroLote++;
                    numeroSequencialDoRegistro++;
                }
                // Example: three Pix transfers give six segments numbered 1 to 6; the counter ends
                // at 7 and the trailer writes 8.
                var registroTrailerDoLote = ObterRegistroTrailerDoLote(headerDoLote.CodigoDoLote, numeroSequencialRegistroLote, somatorioDeNotasFiscais);
                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }

        /// <summary>
        /// Emits a V046 lot for each group of account-credit, DOC, TED, cheque, salary-card and
        /// settlement-order payments. Each payment gets a segment A, plus a segment B unless
        /// NaoGerarSegmentoB is set.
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
            var transacoes = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);
            if (!transacoes.Any()) return;

            // Because the key holds the raw consolidated form, two TedCip groups whose forms both
            // resolve to TedMesmoTitutlar still become two lots whose headers differ only in the
            // lot number.
            var transacoesAgrupadas = transacoes.GroupBy(c => new
                        { c.ModalidadeDePagamento, c.TipoDePagamento, c.FormaDePagamentoBancoPadraoConsolidado }).ToList();
            foreach (var agenteAgrupado in transacoesAgrupadas)
            {
                var notaFiscalLote = agenteAgrupado.Key;
                var headerDoLote = ObterRegistroHeaderDoLoteVersao046(
                    notaFiscalLote.ModalidadeDePagamento,
                    notaFiscalLote.TipoDePagamento,
                    notaFiscalLote.FormaDePagamentoBancoPadraoConsolidado);
                listaDeRegistros.Add(headerDoLote);

                var numeroSequencialDoRegistro = 1;
                var numeroSequencialRegistroLote = 1;
                decimal somatorioDeNotasFiscais;
                somatorioDeNotasFiscais = 0;

                var lote = agenteAgrupado.ToList();
                foreach (var transacaoDePagamento in lote)
                {
                    // For payments that resolve to DOC or TED forms, the purpose helpers inside
                    // this builder throw on a malformed FinalidadeDocTedTransferenciaPorBanco,
                    // naming SeuNumero in the message.
                    var registroDeSegmentoA = ObterRegistroDeSegmentoCreditoContaCorrente(headerDoLote, transacaoDePagamento, numeroSequencialDoRegistro);
                    listaDeRegistros.Add(registroDeSegmentoA);
                    numeroSequencialRegistroLote++;
                    numeroSequencialDoRegistro++;
                    somatorioDeNotasFiscais += transacaoDePagamento.ValorDoPagamento;

                    // When segment B is skipped, the counters are not advanced, so the next
                    // segment A takes the following number with no gap.
                    if (transacaoDePagamento.NaoGerarSegmentoB) continue;

                    var registroDeSegmentoB = ObterRegistroDeSegmentoB(headerDoLote, transacaoDePagamento, numeroSequencialDoRegistro);
                    listaDeRegistros.Add(registroDeSegmentoB);

                    numeroSequencialRegistroLote++;
                    numeroSequencialDoRegistro++;
                }
                // Example: two payments that both skip segment B give A=1 and A=2; the counter
                // ends at 3 and the trailer writes 4.
                var registroTrailerDoLote = ObterRegistroTrailerDoLote(headerDoLote.CodigoDoLote, numeroSequencialRegistroLote, somatorioDeNotasFiscais);
                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }

        /// <summary>
        /// Emits a V046 lot for each group of OrdemDePagamentoADisposição payments, using its own
        /// segment A builder and the optional segment B.
        /// </summary>
        private void AdicionaLoteERegistrosOrdemDePagamentoADisposicao(ICollection<object> listaDeRegistros)
        {
            var transacoesDesseRegistro = new[]
            {
                EnumModalidadesDePagamentoGenerico.OrdemDePagamentoADisposição
            };
            var transacoes = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);
            if (!transacoes.Any()) return;

            var transacoesAgrupadas = transacoes.GroupBy(c => new
                        { c.ModalidadeDePagamento, c.TipoDePagamento, c.FormaDePagamentoBancoPadraoConsolidado }).ToList();
            foreach (var agenteAgrupado in transacoesAgrupadas)
            {
                var notaFiscalLote = agenteAgrupado.Key;
                var headerDoLote = ObterRegistroHeaderDoLoteVersao046(
                    notaFiscalLote.ModalidadeDePagamento,
                    notaFiscalLote.TipoDePagamento,
                    notaFiscalLote.FormaDePagamentoBancoPadraoConsolidado);
                listaDeRegistros.Add(headerDoLote);

                var numeroSequencialDoRegistro = 1;
                var numeroSequencialRegistroLote = 1;
                decimal somatorioDeNotasFiscais;
                somatorioDeNotasFiscais = 0;

                var lote = agenteAgrupado.ToList();
                foreach (var transacaoDePagamento in lote)
                {
                    // This modality resolves to OrdemDePagamento, so Camara, FinalidadeDoc and
                    // FinalidadeTed are empty and the purpose helpers do not throw here.
                    var registroDeSegmentoA = ObterRegistroDeSegmentoAOrdemDePagamentoADisposicao(headerDoLote, transacaoDePagamento, numeroSequencialDoRegistro);
                    listaDeRegistros.Add(registroDeSegmentoA);
                    numeroSequencialRegistroLote++;
                    numeroSequencialDoRegistro++;
                    somatorioDeNotasFiscais += transacaoDePagamento.ValorDoPagamento;

                    // As in the credit lots, a skipped B leaves both counters unchanged.
                    if (transacaoDePagamento.NaoGerarSegmentoB) continue;

                    var registroDeSegmentoB = ObterRegistroDeSegmentoB(headerDoLote, transacaoDePagamento, numeroSequencialDoRegistro);
                    listaDeRegistros.Add(registroDeSegmentoB);

                    numeroSequencialRegistroLote++;
                    numeroSequencialDoRegistro++;
                }
                var registroTrailerDoLote = ObterRegistroTrailerDoLote(headerDoLote.CodigoDoLote, numeroSequencialRegistroLote, somatorioDeNotasFiscais);
                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }

        /// <summary>
        /// A supplier payment whose slip segment is electricity/gas, telecom or sanitation is
        /// reported as the Tributos service. Any type outside the switch falls back to
        /// Fornecedores.
        /// </summary>
        private EnumTipoDeServico ConverterParaTipoDePagamento(EnumTipoDePagamentoGenerico tipoDePagamentoGenerico, EnumSegmentoDeBoletoGenerico segmentoDeBoletoGenerico)
        {
            // The list is rebuilt on every call; only the Fornecedores case reads it.
            var segmentos = new List<EnumSegmentoDeBoletoGenerico>()
                {
                    EnumSegmentoDeBoletoGenerico.EnergiaEletricaEGas,
                    EnumSegmentoDeBoletoGenerico.Telecomunicacoes,
                    EnumSegmentoDeBoletoGenerico.Saneamento
                };

            switch (tipoDePagamentoGenerico)
            {
                case EnumTipoDePagamentoGenerico.Fornecedores:
                    return segmentos.Contains(segmentoDeBoletoGenerico) ? EnumTipoDeServico.Tributos : EnumTipoDeServico.Fornecedores;
                case EnumTipoDePagamentoGenerico.Salarios:
                    return EnumTipoDeServico.Salarios;
                case EnumTipoDePagamentoGenerico.Beneficios:
                    return EnumTipoDeServico.Beneficios;
                case EnumTipoDePagamentoGenerico.Tributos:
                    return EnumTipoDeServico.Tributos;
            }

            // Any tipo without a case, such as a member added to EnumTipoDePagamentoGenerico
            // later, lands here as Fornecedores instead of throwing.
            return EnumTipoDeServico.Fornecedores;
        }

        /// <summary>
        /// The lot count is the number of records in the lot including its header and trailer.
        /// Every caller starts its counter at 1 for the header and adds 1 per detail segment
        /// emitted, so the +1 here accounts for the trailer. Example: three segments leave the
        /// counter at 4, and this writes "5".
        /// </summary>
        private Industrial240TrailerDoLote ObterRegistroTrailerDoLote(int loteDeServico, int quantidadeRegistrosNoLote, decimal somatorioDeRegistrosDoLote)
        {
            // The count is written as text, and TotalValorPagos is formatted with "N2", which uses
            // the current culture and always keeps two decimals, e.g. 1234.5 gives "1,234.50"
            // under en-US before RemovaSimbolos runs on it.
            var trailerDeLote = new Industrial240TrailerDoLote()
            {
                CodigoDoBanco = ContaCorrente.CodigoDoBanco,
                CodigoDoLote = loteDeServico,
                TotalDaQuantidadeDeRegistrosDoLote = (quantidadeRegistrosNoLote + 1).ToString(),
                TotalValorPagos = somatorioDeRegistrosDoLote.ToString("N2").RemovaSimbolos()
            };
            return trailerDeLote;
        }

        /// <summary>
        /// Builds segment B. The inscription type and number follow BeneficiarioTerceiro, but
        /// address, district, city, postal code and state always come from the Cedente. The due
        /// date and the discount, rebate, interest, fine and document values come from the payment,
        /// each in its own field.
        /// </summary>
        private Industrial240SegmentoB ObterRegistroDeSegmentoB(Industrial240HeaderDoLoteV046 headerDoLote, TransacaoDePagamento transacaoDePagamento, int numeroSequencialDoLote)
        {
            var segmentoACreditoContaCorrente = new Industrial240SegmentoB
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
                ValorDoDesconto = transacaoDePagamento.ValorDoDesconto,
                ValorDeAbatimento = transacaoDePagamento.ValorDoAbatimento,
                ValorDeMora = transacaoDePagamento.ValorDaMora,
                ValorDeMulta = transacaoDePagamento.ValorDaMulta,
                ValorDoDocumento  = transacaoDePagamento.ValorDoDocumento
            };
            return segmentoACreditoContaCorrente;
        }

        /// <summary>
        /// Builds the Pix-key segment B. TipoChavePix is written as its number with two digits,
        /// e.g. 3 gives "03". Informacao10 gets the TxId and Informacao11 the key as given, before
        /// the rules below adjust Informacao12 by key type or, with no key, Informacao11.
        /// </summary>
        private Industrial240SegmentoBChavePix ObterRegistroDeSegmentoBChavePix(
            Industrial240HeaderDoLoteV046 headerDoLote,
            TransacaoDePagamento transacaoDePagamento,
            int numeroSequencialDoLote)
        {
            var segmentoBChavePix = new Industrial240SegmentoBChavePix
            {
                CodigoDoBanco = ContaCorrente.CodigoDoBanco,
                CodigoDoLote = headerDoLote.CodigoDoLote,
                NumeroSequencialDoRegistro = numeroSequencialDoLote,
                TipoDaInscricaoDaEmpresa = ObterTipoInscricaoFavorecido(transacaoDePagamento),
                NumerodaInscricaoDoFavorecido = ObterInscricaoDoFavorecido(transacaoDePagamento),
                TipoChavePix = ConvertExtentions.To<int>(transacaoDePagamento.TipoChavePix).ToString("00"),
                Informacao10 = transacaoDePagamento.TxIdPix,
                Informacao11 = transacaoDePagamento.ChavePix,
            };

            // For CPF/CNPJ keys Informacao12 gets the key with symbols and spaces removed. For
            // phone keys it gets the key with parentheses, hyphens, dots and commas removed. Other
            // key types leave Informacao12 unset unless the no-key branch below applies.
            if (transacaoDePagamento.TipoChavePix == TipoChavePixEnum.ChaveCpfCnpj)
            {
                // Applies RemovaSimbolos, then NoSpaces, to the key; a null key leaves
                // Informacao12 null through ?..
                segmentoBChavePix.Informacao12 = transacaoDePagamento.ChavePix?.RemovaSimbolos().NoSpaces();
            }

            if (transacaoDePagamento.TipoChavePix == TipoChavePixEnum.ChaveTelefone)
            {
                // RemoveCharacter is given the set "()-.," with an empty replacement, and NoSpaces
                // then drops spaces.
                segmentoBChavePix.Informacao12 = (transacaoDePagamento.ChavePix?.RemoveCharacter("()-.,", "").NoSpaces());
            }

            // This is the path with no key: the key type is 0 and the key is empty or blank. It
            // then fills Informacao11 with "05" and Informacao12 with the account type. Any other
            // combination returns the record as built above.
            if (!(transacaoDePagamento.TipoChavePix == 0 &&
                  string.IsNullOrEmpty(transacaoDePagamento.ChavePix?.Trim()))) return segmentoBChavePix;

            // Reached only for key type 0 with a blank key, and it overwrites the key copied into
            // Informacao11 above.
            segmentoBChavePix.Informacao11 = "05";
            // An account type of Indefinido or ChaveDeEnderecamento is replaced by ContaCorrente.
            // The number is written as two digits, e.g. 1 → "01".
            segmentoBChavePix.Informacao12 =
                ((transacaoDePagamento.ContaFavorecido.TipoConta == TipoContaBancariaEnum.NaoDefinido) ||
                 (transacaoDePagamento.ContaFavorecido.TipoConta == TipoContaBancariaEnum.ChaveDeEnderecamento)) ?
                TipoContaBancariaEnum.ContaCorrente.To<int>().ToString("00") :
                transacaoDePagamento.ContaFavorecido.TipoConta.To<int>().ToString("00");

            return segmentoBChavePix;
        }

        /// <summary>
        /// Builds segment A for account credits, DOC, TED, cheques and Pix transfers. The favoured
        /// bank, agency, account and their check digits are copied without symbol removal, while
        /// the name and SeuNumero are normalized. DataRealDoPagamento uses its own
        /// ToString("ddMMyyyy"), unlike the other dates, which go through ConverteDataParaString.
        /// </summary>
        private Industrial240SegmentoA ObterRegistroDeSegmentoCreditoContaCorrente(Industrial240HeaderDoLoteV046 headerDoLote, TransacaoDePagamento transacaoDePagamento, int numeroSequencialDoLote)
        {
            var segmentoA = new Industrial240SegmentoA()
            {
                CodigoDoBanco = ContaCorrente.CodigoDoBanco,
                CodigoDoLote = headerDoLote.CodigoDoLote,
                NumeroSequencialDoRegistro = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento).ToString(),
                InstrucaoParaMovimento = ConverterParaCodigoDeInstrucaoDeMovimento(transacaoDePagamento.CodigoDeInstrucaoDeMovimento),
                BancoFavorecido = transacaoDePagamento.ContaFavorecido.CodigoDoBanco,
                AgenciaFavorecido = transacaoDePagamento.ContaFavorecido.NumeroDaAgencia,
                AgenciaFavorecidoDigito = transacaoDePagamento.ContaFavorecido.DigitoVerificadorDaAgencia,
                ContaFavorecido = transacaoDePagamento.ContaFavorecido.NumeroDaConta,
                ContaFavorecidoDigito = transacaoDePagamento.ContaFavorecido.DigitoVerificadorDaConta,
                ContaFavorecidoDigitoAgenciaEConta = transacaoDePagamento.ContaFavorecido.DigitoVerificadorDaAgenciaEConta,
                NomeDoFavorecido = transacaoDePagamento.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                SeuNumero = transacaoDePagamento.SeuNumero.RemovaSimbolos().EmMaiusculo(),
                DataDoPagamento = transacaoDePagamento.DataDePagamento.ConverteDataParaString("ddMMyyyy"),
                ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,
                Camara = ObterCamaraCompensadoraParaDocTed(transacaoDePagamento),
                FinalidadeDoc = ObterFinalidadeDoc(transacaoDePagamento),
                FinalidadeTed = ObterFinalidadeTed(transacaoDePagamento),
                FinalidadeComplementar = ObterFinalidadeComplementar(transacaoDePagamento),
                TaxaAntecipacao = transacaoDePagamento.TaxaAntecipacao,
                DataRealDoPagamento = transacaoDePagamento.DataRealDaEfetivacaoDoPagamento.ToString("ddMMyyyy"),
                ValorRealDoPagamento = transacaoDePagamento.ValorRealDaEfetivacaoDoPagamento,
                NumeroInscricao = ObterNumeroDeInscricaoDoBeneficiario(transacaoDePagamento)
            };

            return segmentoA;
        }

        /// <summary>
        /// Same field rules as the credit builder, except that the favoured bank, agency, account,
        /// their check digits and TaxaAntecipacao are not assigned.
        /// </summary>
        private Industrial240SegmentoA ObterRegistroDeSegmentoAOrdemDePagamentoADisposicao(Industrial240HeaderDoLoteV046 headerDoLote, TransacaoDePagamento transacaoDePagamento, int numeroSequencialDoLote)
        {
            var segmentoA = new Industrial240SegmentoA()
            {
                CodigoDoBanco = ContaCorrente.CodigoDoBanco,
                CodigoDoLote = headerDoLote.CodigoDoLote,
                NumeroSequencialDoRegistro = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento).ToString(),
                InstrucaoParaMovimento = ConverterParaCodigoDeInstrucaoDeMovimento(transacaoDePagamento.CodigoDeInstrucaoDeMovimento),
                NomeDoFavorecido = transacaoDePagamento.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                SeuNumero = transacaoDePagamento.SeuNumero.RemovaSimbolos().EmMaiusculo(),
                DataDoPagamento = transacaoDePagamento.DataDePagamento.ConverteDataParaString("ddMMyyyy"),
                ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,
                Camara = ObterCamaraCompensadoraParaDocTed(transacaoDePagamento),
                FinalidadeDoc = ObterFinalidadeDoc(transacaoDePagamento),
                FinalidadeTed = ObterFinalidadeTed(transacaoDePagamento),
                FinalidadeComplementar = ObterFinalidadeComplementar(transacaoDePagamento),
                DataRealDoPagamento = transacaoDePagamento.DataRealDaEfetivacaoDoPagamento.ToString("ddMMyyyy"),
                ValorRealDoPagamento = transacaoDePagamento.ValorRealDaEfetivacaoDoPagamento,
                NumeroInscricao = ObterNumeroDeInscricaoDoBeneficiario(transacaoDePagamento)
            };

            return segmentoA;
        }

        /// <summary>
        /// Same precedence as the J52 variant, but without space fill: 11 digits for a non-CNPJ and
        /// 14 for a CNPJ, e.g. "123" → "00000000123".
        /// </summary>
        private static string ObterNumeroDeInscricaoDoBeneficiario(TransacaoDePagamento transacaoDePagamento)
        {
            if (!string.IsNullOrEmpty(transacaoDePagamento.InscricaoTerceiro))
            {
                return transacaoDePagamento.TipoInscricaoTerceiro != EnumTipoDeInscricaoGenerico.Cnpj ?
                    transacaoDePagamento.InscricaoTerceiro?.RemovaSimbolos().PadLeft(11, '0') :
                    transacaoDePagamento.InscricaoTerceiro?.RemovaSimbolos().PadLeft(14, '0');
            }
            else
            {
                return transacaoDePagamento.Cedente.TipoDeInscricao != EnumTipoDeInscricaoGenerico.Cnpj ?
                    transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos().PadLeft(11, '0') :
                    transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos().PadLeft(14, '0');
            }
        }

        /// <summary>
        /// Takes the part after the first hyphen and keeps at most 2 characters. Example:
        /// "12345-ABC" → "AB". A null value, or a value without a hyphen, gives an empty string.
        /// </summary>
        private string ObterFinalidadeComplementar(TransacaoDePagamento transacaoDePagamento)
        {
            // Split cuts at every hyphen and only the second piece is read, so "1-AB-CD" gives
            // "AB" and "1-X" gives "X".
            var parcelasFinalidade = transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco?.Split(CaractereHifen);
            return parcelasFinalidade?.Length > 1 ?
                 (parcelasFinalidade[1].Length > TamanhoFinalidadeComplementar) ? parcelasFinalidade[1].Substring(0, TamanhoFinalidadeComplementar) : parcelasFinalidade[1]
                 :
                 string.Empty;
        }

        /// <summary>
        /// Returns empty unless the payment maps to a TED form. An all-digit finalidade is cut to
        /// its first 5 characters. Otherwise it must be "digits-rest", and the part before the
        /// first hyphen, cut to 5, is used. Example: "12345-67" → "12345". A value with no hyphen,
        /// or a non-digit first part, throws.
        /// </summary>
        private string ObterFinalidadeTed(TransacaoDePagamento transacaoDePagamento)
        {
            // ConverterParaLancamento runs twice here, and for an unmapped modality it throws
            // instead of letting this method return empty.
            if (ConverterParaLancamento(transacaoDePagamento.ModalidadeDePagamento, transacaoDePagamento.FormaDePagamentoBancoPadraoConsolidado)
                .GetValueOrDefault() != EnumFormaDePagamento.TedOutroTitular &&
                ConverterParaLancamento(transacaoDePagamento.ModalidadeDePagamento, transacaoDePagamento.FormaDePagamentoBancoPadraoConsolidado)
                .GetValueOrDefault() != EnumFormaDePagamento.TedMesmoTitutlar)
                return string.Empty;


            // EhSomenteNumeros is tested on the whole value, so any letter, space or hyphen sends
            // it to the split path.
            if (transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco.EhSomenteNumeros())
            {
                string finalidadeTed = transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco;
                return finalidadeTed.Length > TamanhoFinalidadeLayout ? finalidadeTed.Substring(0, TamanhoFinalidadeLayout) : finalidadeTed;
            }

            // Only the first piece is used, so "12-X-Y" gives "12".
            var parcelasFinalidade = transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco.Split(CaractereHifen);
            if (parcelasFinalidade.Length <= 1)
                throw new Exception($"Finalidade [{transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco}] do documento [{transacaoDePagamento.SeuNumero}] invalida para o layout!");

            // Example: "AB-12" splits fine, but "AB" is not numeric, so it throws with the value
            // and SeuNumero.
            if (!parcelasFinalidade[0].EhSomenteNumeros())
                throw new Exception($"Finalidade [{transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco}] do documento [{transacaoDePagamento.SeuNumero}] invalida para o layout!");

            return parcelasFinalidade[0].Length > TamanhoFinalidadeLayout ? parcelasFinalidade[0].Substring(0, TamanhoFinalidadeLayout) : parcelasFinalidade[0];
        }

        /// <summary>
        /// Same rules as ObterFinalidadeTed, applied only when the form is
        /// TransferenciasOutrosBancos. Example: "001-XY" → "001".
        /// </summary>
        private string ObterFinalidadeDoc(TransacaoDePagamento transacaoDePagamento)
        {
            // In ConverterParaLancamento only DocCompe resolves to TransferenciasOutrosBancos, so
            // every other modality returns empty here.
            if (ConverterParaLancamento(transacaoDePagamento.ModalidadeDePagamento, transacaoDePagamento.FormaDePagamentoBancoPadraoConsolidado)
                .GetValueOrDefault() != EnumFormaDePagamento.TransferenciasOutrosBancos)
            {
                return string.Empty;
            }

            if (transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco.EhSomenteNumeros())
            {
                string finalidadeDoc = transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco;
                return finalidadeDoc.Length > TamanhoFinalidadeLayout ? finalidadeDoc.Substring(0, TamanhoFinalidadeLayout) : finalidadeDoc;
            }
            var parcelasFinalidade = transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco.Split(CaractereHifen);
            if (parcelasFinalidade.Length <= 1)
                throw new Exception($"Finalidade [{transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco}] do documento [{transacaoDePagamento.SeuNumero}] invalida para o layout!");

            if (!parcelasFinalidade[0].EhSomenteNumeros())
                throw new Exception($"Finalidade [{transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco}] do documento [{transacaoDePagamento.SeuNumero}] invalida para o layout!");
            
            return parcelasFinalidade[0].Length > TamanhoFinalidadeLayout ? parcelasFinalidade[0].Substring(0, TamanhoFinalidadeLayout) : parcelasFinalidade[0];
        }

        /// <summary>
        /// Only DocD and the two TED forms get a clearing-house code; every other form leaves the
        /// field empty.
        /// </summary>
        private string ObterCamaraCompensadoraParaDocTed(TransacaoDePagamento transacaoDePagamento)
        {
            // TedCip and TedStr reach "018" with either holder form; every form not listed, Pix
            // and credits included, gets an empty field.
            switch (ConverterParaLancamento(transacaoDePagamento.ModalidadeDePagamento, transacaoDePagamento.FormaDePagamentoBancoPadraoConsolidado))
            {
                case EnumFormaDePagamento.DocD:
                    return "700";
                case EnumFormaDePagamento.TedOutroTitular:
                case EnumFormaDePagamento.TedMesmoTitutlar:
                    return "018";
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Builds the O used by utility, barcode tax and FGTS lots. ValorAPagar is
        /// ValorDoPagamento, the same value the lot trailer sums, and the Cedente's name goes into
        /// NomeDaConcessionariaOuOrgao.
        /// </summary>
        private Industrial240SegmentoO ObterRegistroDeSegmentoO(Industrial240HeaderDoLoteV012 headerDoLote, TransacaoDePagamento transacaoDePagamento, int numeroSequencialDoLote)
        {
            var registro = new Industrial240SegmentoO
            {
                CodigoDoBanco = ContaCorrente.CodigoDoBanco,
                CodigoDoLote = headerDoLote.CodigoDoLote,
                NumeroSequencialDoRegistro = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento).ToString(),
                CodigoParaInstrucaoDeMovimento = ConverterParaCodigoDeInstrucaoDeMovimento(transacaoDePagamento.CodigoDeInstrucaoDeMovimento),
                CodigoDeBarras = transacaoDePagamento.CodigoDeBarras.RemovaSimbolos().EmMaiusculo(),
                NomeDaConcessionariaOuOrgao = transacaoDePagamento.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                DataDoVencimento = transacaoDePagamento.DataDeVencimento.ConverteDataParaString("ddMMyyyy"),
                ValorAPagar = transacaoDePagamento.ValorDoPagamento,
                DataDoPagamento = transacaoDePagamento.DataDePagamento.ConverteDataParaString("ddMMyyyy"),
                NumeroDocAtribuidoPelaEmpresa = transacaoDePagamento.SeuNumero.RemovaSimbolos().EmMaiusculo()
            };
            return registro;
        }

        /// <summary>
        /// Builds the DARF N2. Tributo is always TributoDarfNormal, PeriodoDeApuracao is
        /// DataReferencia as "ddMMyyyy", and late interest comes from ValorDaMora. The contributor
        /// fields come from ObterTipoDeInscricaoContribuite and ObterIdentificacaoDoContribuinte,
        /// so their rules apply here, exceptions included.
        /// </summary>
        private Industrial240SegmentoN2Darf ObterRegistroDeSegmentoN2Darf(Industrial240HeaderDoLoteV012 headerDoLote, TransacaoDePagamento transacaoDePagamento, int numeroSequencialDoLote)
        {
            var registro = new Industrial240SegmentoN2Darf
            {
                CodigoDoBanco = ContaCorrente.CodigoDoBanco,
                CodigoDoLote = headerDoLote.CodigoDoLote,
                NumeroSequencialDoRegistro = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                CodigoDeInstrucaoParaMovimento = ConverterParaCodigoDeInstrucaoDeMovimento(transacaoDePagamento.CodigoDeInstrucaoDeMovimento),
                DataDoPagamento = transacaoDePagamento.DataDePagamento.ConverteDataParaString("ddMMyyyy"),
                NumeroDocAtribuidoPelaEmpresa = transacaoDePagamento.SeuNumero.RemovaSimbolos().EmMaiusculo(),
                CodigoDaReceita = transacaoDePagamento.CodigoDaReceita.RemovaSimbolos(),
                DataVencimento = transacaoDePagamento.DataDeVencimento.ConverteDataParaString("ddMMyyyy"),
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
            return registro;
        }

        /// <summary>
        /// Builds the GPS N1. ValorDoTributo is ValorPrincipal minus ValorOutrasEntidade, e.g. 1000
        /// and 150 give 850, with the 150 also written to ValorOutraEntidade and ValorDaMora
        /// written to ValorAtualizacaoMonetaria.
        /// </summary>
        private Industrial240SegmentoN1Gps ObterRegistroDeSegmentoN1Gps(Industrial240HeaderDoLoteV012 headerDoLote,
            TransacaoDePagamento transacaoDePagamento, int numeroSequencialDoLote)
        {
            var registro = new Industrial240SegmentoN1Gps
            {
                CodigoDoLote = headerDoLote.CodigoDoLote,
                NumeroSequencialDoRegistro = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                Contribuinte = ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                ValorDoPagamento = transacaoDePagamento.ValorDoDocumento,
                DataDoPagamento = transacaoDePagamento.DataDePagamento.ConverteDataParaString("ddMMyyyy"),
                NumeroDocAtribuidoPelaEmpresa = transacaoDePagamento.SeuNumero.RemoverAcentos().RemovaSimbolos().EmMaiusculo(),
                CodigoDaReceita = transacaoDePagamento.CodigoDaReceita.RemovaSimbolos(),
                NumeroaDocAtribuidoPeloBanco = transacaoDePagamento.NumeroDoDocumento.RemovaSimbolos(),
                TipoDaInscricaoContribuinte = ObterTipoDeInscricaoContribuite(transacaoDePagamento),
                NumeroDaInscricaoContribuinte = ObterIdentificacaoDoContribuinte(transacaoDePagamento),
                ValorOutraEntidade = transacaoDePagamento.ValorOutrasEntidade,
                ValorAtualizacaoMonetaria = transacaoDePagamento.ValorDaMora,
                CodigoDeInstrucaoParaMovimento = ConverterParaCodigoDeInstrucaoDeMovimento(transacaoDePagamento.CodigoDeInstrucaoDeMovimento),
                Tributo = EnumTributoFebraban.TributoGps.To<int>(),
                ValorDoTributo = transacaoDePagamento.ValorPrincipal - transacaoDePagamento.ValorOutrasEntidade
            };

            // For a third-party contributor, the type, number and name of the third party replace
            // the account holder's values filled above.
            if (!transacaoDePagamento.BeneficiarioTerceiro) return registro;

            // The initializer already ran ObterTipoDeInscricaoContribuite and
            // ObterIdentificacaoDoContribuinte, so an unsupported IdentificacaoContribuite throws
            // even for a third party whose values would replace them here. The third party's type
            // uses the contributor mapping, CPF = 2 and CNPJ = 1.
            registro.TipoDaInscricaoContribuinte = ObterTipoInscricaoContribuinteSemCodigoDeBarra(transacaoDePagamento.TipoInscricaoTerceiro).To<int>();
            // Accents, spaces and symbols are removed; unlike the segment A inscriptions, no zero
            // padding is applied.
            registro.NumeroDaInscricaoContribuinte = transacaoDePagamento.InscricaoTerceiro?.RemoverAcentos().RemovaEspacos().RemovaSimbolos();
            // A null NomeDoTerceiro leaves Contribuinte null; there is no fallback to the holder's
            // name.
            registro.Contribuinte = transacaoDePagamento.NomeDoTerceiro?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            return registro;
        }

        /// <summary>
        /// Builds the GARE N4. Referencia is DataReferencia with month and year only ("MMyyyy"),
        /// and the company number is the account holder's CnpjCpf without symbols or spaces.
        /// NumeroaDocAtribuidoPeloBanco holds the holder's InscricaoEstadual, also stripped.
        /// ValorDaReceita is ValorPrincipal and ValorJuros is ValorDaMora.
        /// </summary>
        private Industrial240SegmentoN4GareSp ObterRegistroDeSegmentoNGare(Industrial240HeaderDoLoteV012 headerDoLote,
            TransacaoDePagamento transacaoDePagamento, int numeroSequencialDoLote)
        {
            var registro = new Industrial240SegmentoN4GareSp
            {
                CodigoDoLote = headerDoLote.CodigoDoLote,
                NumeroSequencialDoRegistro = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                TipoDaInscricaoDaEmpresa = ObterTipoInscricaoFavorecido(transacaoDePagamento),
                NumeroDaInscricaoDaEmpresa = ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos()?.RemovaEspacos(),
                Contribuinte = ContaCorrente.Sacado.Nome.RemoverAcentos().RemovaSimbolos(),
                DataDoPagamento = transacaoDePagamento.DataDePagamento.ConverteDataParaString("ddMMyyyy"),
                NumeroDocAtribuidoPelaEmpresa = transacaoDePagamento.SeuNumero.RemovaSimbolos(),
                CodigoDaReceita = transacaoDePagamento.CodigoDaReceita.RemovaSimbolos(),
                Vencimento = transacaoDePagamento.DataDeVencimento.ConverteDataParaString("ddMMyyyy"),
                Referencia = transacaoDePagamento.DataReferencia.ConverteDataParaString("MMyyyy"),
                ValorDaReceita = transacaoDePagamento.ValorPrincipal,
                ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,
                ValorMulta = transacaoDePagamento.ValorDaMulta,
                ValorJuros = transacaoDePagamento.ValorDaMora,
                NumeroDaParcela = transacaoDePagamento.NumeroParcelaNotificacao.RemovaSimbolos(),
                DividaAtivaEtiqueta = transacaoDePagamento.DividaAtivaEtiqueta.ToString().RemovaSimbolos(),
                NumeroaDocAtribuidoPeloBanco = this.ContaCorrente.Sacado.InscricaoEstadual?.RemovaSimbolos()?.RemovaEspacos()
            };
            return registro;
        }

        /// <summary>
        /// A non-empty NumeroParcelaNotificacao is used as the identification before the
        /// contributor code is looked at. Without it, only the sentinel is accepted, giving the
        /// account holder's document; anything else throws.
        /// </summary>
        private string ObterIdentificacaoDoContribuinte(TransacaoDePagamento transacaoDePagamento)
        {
            if (!string.IsNullOrEmpty(transacaoDePagamento.NumeroParcelaNotificacao))
                return transacaoDePagamento.NumeroParcelaNotificacao;
            // Reached only when NumeroParcelaNotificacao is empty; the sentinel then yields the
            // holder's CnpjCpf without symbols or spaces, or null if CnpjCpf is null.
            if (transacaoDePagamento.IdentificacaoContribuite == SemCodigoDeBarra)
                return ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos()?.RemovaEspacos();
            // Example: IdentificacaoContribuite 1 with no NumeroParcelaNotificacao throws here,
            // although ObterTipoDeInscricaoContribuite accepts 1.
            throw new Exception($"Identificação do contribuinte  [{transacaoDePagamento.IdentificacaoContribuite}] inválida!");
        }

        /// <summary>
        /// Sentinel value of IdentificacaoContribuite meaning the account holder's own CPF/CNPJ
        /// identifies the contributor.
        /// </summary>
        private const int SemCodigoDeBarra = -2;
        /// <summary>
        /// For the sentinel, the type comes from the account holder. Otherwise 0 maps to 2, the
        /// listed codes 1, 3, 4 and 6–9 pass through unchanged, and any other value (including 2
        /// and 5) throws.
        /// </summary>
        private int ObterTipoDeInscricaoContribuite(TransacaoDePagamento transacaoDePagamento)
        {
            int tipoDeInscricao;
            // The sentinel returns before the switch, so -2 never reaches the default case, and
            // the type then depends on whether the holder is CPF or CNPJ.
            if (transacaoDePagamento.IdentificacaoContribuite == SemCodigoDeBarra)
            {
                // Uses the contributor mapping: a CPF holder gives 2 and a CNPJ holder gives 1;
                // any other holder type throws.
                tipoDeInscricao = ObterTipoInscricaoContribuinteSemCodigoDeBarra(this.ContaCorrente.Sacado.TipoDeInscricao);
                return tipoDeInscricao;
            }

            switch (transacaoDePagamento.IdentificacaoContribuite)
            {
                case 0:
                    tipoDeInscricao = 2;
                    break;
                case 1:
                    tipoDeInscricao = 1;
                    break;
                case 4:
                    tipoDeInscricao = 4;
                    break;
                case 3:
                    tipoDeInscricao = 3;
                    break;
                case 6:
                    tipoDeInscricao = 6;
                    break;
                case 7:
                    tipoDeInscricao = 7;
                    break;
                case 8:
                    tipoDeInscricao = 8;
                    break;
                case 9:
                    tipoDeInscricao = 9;
                    break;
                default:
                    throw new Exception($"Identificação do contribuinte  [{transacaoDePagamento.IdentificacaoContribuite}] inválida!");
            }
            return tipoDeInscricao;
        }

        /// <summary>
        /// This is the reverse of ObterTipoDeInscricao: CPF = 2, CNPJ = 1. Any other type throws.
        /// </summary>
        private int ObterTipoInscricaoContribuinteSemCodigoDeBarra(EnumTipoDeInscricaoGenerico tipoDeInscricao)
        {
            return tipoDeInscricao switch
            {
                EnumTipoDeInscricaoGenerico.Cpf => 2,
                EnumTipoDeInscricaoGenerico.Cnpj => 1,
                _ => throw new ArgumentOutOfRangeException(nameof(tipoDeInscricao), tipoDeInscricao, null)
            };
        }

        /// <summary>
        /// Inclusion → 0, change → 5, exclusion → 9. Any other value throws.
        /// </summary>
        protected virtual int ConverterParaTipoDeMovimento(EnumTiposDeMovimentoGenerico tipoDeMovimento)
        {
            // The method is virtual, so an override changes the movement type in every segment
            // built here, and the J52 picks the change up through the J's text value.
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
        /// V012 headers are used for tax, utility and FGTS lots. Unlike V040, this header sets
        /// IndicativoDeFormaDePagamento.
        /// </summary>
        private Industrial240HeaderDoLoteV012 ObterRegistroHeaderDoLoteVersaoV012(EnumModalidadesDePagamentoGenerico modalidadesDePagamento, EnumTipoDePagamentoGenerico tipoDePagamentoGenerico,
            EnumSegmentoDeBoletoGenerico segmentoDeBoletoGenerico, EnumFormaDePagamentoBancoPadraoConsolidado formaDePagamentoBancoPadraoConsolidado)
        {
            // All V012 fields other than lot number, service type and form repeat the holder's
            // data. Unlike V040 and V046, the group's real SegmentoDeBoleto reaches
            // ConverterParaTipoDePagamento, and the agency and account check digits pass through
            // RemovaSimbolos, as in V040.
            var headerDoLote = new Industrial240HeaderDoLoteV012()
            {
                CodigoDoBanco = ContaCorrente.CodigoDoBanco,
                CodigoDoLote = ObterProximoNumeroDeLoteDeServico(),
                TipoDeOperacao = "C",
                TipoDeServico = ConvertExtentions.To<int>(ConverterParaTipoDePagamento(tipoDePagamentoGenerico, segmentoDeBoletoGenerico)),
                FormaDePagamento = ConverterParaLancamento(modalidadesDePagamento, formaDePagamentoBancoPadraoConsolidado).To<int>(),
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
                IndicativoDeFormaDePagamento = CodigoDebitoEmContaCorrente
            };

            return headerDoLote;
        }

        /// <summary>
        /// V046 headers are used for transfers, Pix transfers and payment orders. The agency and
        /// account check digits are written as given, without RemovaSimbolos.
        /// </summary>
        private Industrial240HeaderDoLoteV046 ObterRegistroHeaderDoLoteVersao046(EnumModalidadesDePagamentoGenerico modalidadesDePagamento, EnumTipoDePagamentoGenerico tipoDePagamentoGenerico,
                            EnumFormaDePagamentoBancoPadraoConsolidado formaDePagamentoBancoPadraoConsolidado)
        {
            // The lot number comes from the shared counter, as in the other two versions. The
            // segment used for the service type is fixed at UsoExclusivoDoBanco, so the
            // Fornecedores tipo stays Fornecedores.
            var headerDoLote = new Industrial240HeaderDoLoteV046()
            {
                CodigoDoBanco = ContaCorrente.CodigoDoBanco,
                CodigoDoLote = ObterProximoNumeroDeLoteDeServico(),
                TipoDeOperacao = "C",
                TipoDeServico = ConvertExtentions.To<int>(ConverterParaTipoDePagamento(tipoDePagamentoGenerico, EnumSegmentoDeBoletoGenerico.UsoExclusivoDoBanco)),
                FormaDePagamento = ConvertExtentions.To<int>(ConverterParaLancamento(modalidadesDePagamento, formaDePagamentoBancoPadraoConsolidado)),
                TipoDaInscricaoDaEmpresa = ObterTipoDeInscricao(ContaCorrente.Sacado.TipoDeInscricao),
                NumeroDaInscricaoDaEmpresa = ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos().EmMaiusculo(),
                Agencia = ContaCorrente.NumeroDaConta.NumeroDaAgencia.RemovaSimbolos(),
                DigitoDaAgencia = ContaCorrente.NumeroDaConta.DigitoVerificadorDaAgencia,
                Conta = ContaCorrente.NumeroDaConta.NumeroDaConta.RemovaSimbolos(),
                DigitoDaConta = ContaCorrente.NumeroDaConta.DigitoVerificadorDaConta,
                DigitoAgenciaEConta = ContaCorrente.NumeroDaConta.DigitoVerificadorDaAgenciaEConta,
                NomeDaEmpresa = ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                EnderecoDaEmpresa = ContaCorrente.Sacado.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Complemento = ContaCorrente.Sacado.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Cep = ContaCorrente.Sacado.Cep.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Numero = ContaCorrente.Sacado.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Cidade = ContaCorrente.Sacado.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Estado = ContaCorrente.Sacado.Uf.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                CodigoDoConvenio = ContaCorrente.NumeroDoConvenio,
                IndicativoDeFormaDePagamento = CodigoDebitoEmContaCorrente
            };
            return headerDoLote;
        }

        /// <summary>
        /// TED CIP and TED STR both resolve by consolidated form: TedOutraTitularidade becomes
        /// TedOutroTitular and anything else becomes TedMesmoTitutlar. Any modality not listed
        /// throws. PagamentoDeTributosSemCodigoDeBarrasEFgts, which the GPS and GARE lots use for
        /// their headers, resolves to Gare for TributoGareSpIcms and to Gps otherwise.
        /// </summary>
        private EnumFormaDePagamento? ConverterParaLancamento(
            EnumModalidadesDePagamentoGenerico modalidadesDePagamento,
            EnumFormaDePagamentoBancoPadraoConsolidado formaDePagamentoBancoPadraoConsolidado)
        {
            switch (modalidadesDePagamento)
            {
                case EnumModalidadesDePagamentoGenerico.CreditoEmContaCorrente:
                    return EnumFormaDePagamento.CreditoEmContaCorrenteDoProprioBanco;
                // Real-time credit gets the same form as ordinary current-account credit; their
                // modality keys still keep them in separate lots.
                case EnumModalidadesDePagamentoGenerico.CreditoEmContaRealTime:
                    return EnumFormaDePagamento.CreditoEmContaCorrenteDoProprioBanco;
                case EnumModalidadesDePagamentoGenerico.PixTransferenciaProprioBanco:
                case EnumModalidadesDePagamentoGenerico.PixTransferenciaOutroBanco:
                    return EnumFormaDePagamento.PixTransferencia;
                case EnumModalidadesDePagamentoGenerico.PixQrCodeProprioBanco:
                case EnumModalidadesDePagamentoGenerico.PixQrCodeOutroBanco:
                    return EnumFormaDePagamento.PixQrCode;
                case EnumModalidadesDePagamentoGenerico.CreditoEmContaPoupanca:
                    return EnumFormaDePagamento.CreditoEmContaPoupanca;
                case EnumModalidadesDePagamentoGenerico.DocCompe:
                    return EnumFormaDePagamento.TransferenciasOutrosBancos;
                case EnumModalidadesDePagamentoGenerico.TedCip:
                    return formaDePagamentoBancoPadraoConsolidado == EnumFormaDePagamentoBancoPadraoConsolidado.TedOutraTitularidade ? EnumFormaDePagamento.TedOutroTitular : EnumFormaDePagamento.TedMesmoTitutlar;
                case EnumModalidadesDePagamentoGenerico.TedStr:
                    return formaDePagamentoBancoPadraoConsolidado == EnumFormaDePagamentoBancoPadraoConsolidado.TedOutraTitularidade ? EnumFormaDePagamento.TedOutroTitular : EnumFormaDePagamento.TedMesmoTitutlar;
                case EnumModalidadesDePagamentoGenerico.PagamentoDeConcessionarias:
                    return EnumFormaDePagamento.PagamentoDeContasETributosComCodigoDeBarras;
                case EnumModalidadesDePagamentoGenerico.ChequeDeOrdemDePagamento:
                    return EnumFormaDePagamento.ChequePagamentoAdministrativo;
                case EnumModalidadesDePagamentoGenerico.OrdemDePagamentoADisposição:
                    return EnumFormaDePagamento.OrdemDePagamento;
                case EnumModalidadesDePagamentoGenerico.TituloBancarioTerceiros:
                    return EnumFormaDePagamento.LiquidacaoDeTitulosDeOutrosBancos;
                case EnumModalidadesDePagamentoGenerico.TituloBancarioProprioBanco:
                    return EnumFormaDePagamento.LiquidacaoDeTitulosEmCarteiraDeCobrançaProprioBanco;
                case EnumModalidadesDePagamentoGenerico.DarfNormal:
                    return EnumFormaDePagamento.DarfNormal;
                case EnumModalidadesDePagamentoGenerico.PagamentoDeTributosSemCodigoDeBarrasEFgts:
                    return formaDePagamentoBancoPadraoConsolidado == EnumFormaDePagamentoBancoPadraoConsolidado.TributoGareSpIcms ? EnumFormaDePagamento.Gare : EnumFormaDePagamento.Gps;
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
                    // All eleven modalities here share one form with PagamentoDeConcessionarias,
                    // so V012 headers of those lots differ only in lot number and service type.
                    return EnumFormaDePagamento.PagamentoDeContasETributosComCodigoDeBarras;
                default:
                    throw new Exception($"Modalidade de Pagamento {modalidadesDePagamento} não convertida para forma de lançamento");
            }

        }

        /// <summary>
        /// Keeps the order of ListaDePagamentos. GroupBy then orders the lots by first appearance
        /// of each key, and the payments within a lot in list order.
        /// </summary>
        private List<TransacaoDePagamento> FiltrarModalidadeDeTransacoesDePagamento(EnumModalidadesDePagamentoGenerico[] transacoesDesseRegistro)
        {
            return this.ContaCorrente.ListaDePagamentos.Where(c => transacoesDesseRegistro.Contains(c.ModalidadeDePagamento)).ToList();
        }

        /// <summary>
        /// This must run after every lot has been added, because it counts the records already in
        /// the list. The lot total counts the three lot-header types, one header per lot.
        /// </summary>
        private void Adicionetrailer(ICollection<object> listaDeRegistros)
        {
            // Lots are counted by header class, so a new lot-header class must be counted here
            // too, or its lots are left out of TotalDaQuantidadeDeLotes while their records are
            // still counted.
            int quantidadeDeLotes = listaDeRegistros.OfType<Industrial240HeaderDoLoteV012>().Count();
            quantidadeDeLotes += listaDeRegistros.OfType<Industrial240HeaderDoLoteV040>().Count();
            quantidadeDeLotes += listaDeRegistros.OfType<Industrial240HeaderDoLoteV046>().Count();
            // The record total is the file header, every lot record and, through the +1, this
            // trailer itself. Example: file header + 1 lot of (header, 2 segments, trailer) = 5
            // records, plus the trailer gives "6".
            var quantidadeDeDetalhes = listaDeRegistros.Count;
            quantidadeDeDetalhes += 1;

            var trailer = ObterRegistroTrailerDoArquivo(quantidadeDeLotes, quantidadeDeDetalhes);
            listaDeRegistros.Add(trailer);
        }

        /// <summary>
        /// TotalDaQuantidadeDeLotes takes the int as it is, while the record total is turned into
        /// text.
        /// </summary>
        private Industrial240TrailerDoArquivo ObterRegistroTrailerDoArquivo(int quantidadeDeLotes, int quantidadeDeDetalhes)
        {
            var trailerDoArquivo = new Industrial240TrailerDoArquivo()
            {
                CodigoDoBanco = ContaCorrente.CodigoDoBanco,
                TotalDaQuantidadeDeLotes = quantidadeDeLotes,
                TotalDaQuantidadeDeRegistros = quantidadeDeDetalhes.ToString()
            };
            return trailerDoArquivo;
        }

        /// <summary>
        /// Called first by CrieListaDeRegistros, so the file header is the first record and is
        /// included in the file trailer's record count.
        /// </summary>
        private void AdicioneHeader(ICollection<object> listaDeRegistros)
        {
            var registroHeaderArquivo = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(registroHeaderArquivo);
        }

        /// <summary>
        /// Builds the file header from ContaCorrente. The bank name is upper-cased with accents
        /// removed but symbols kept, and the inscription, agency and account data are stripped of
        /// symbols and spaces. The file code is EnumTipoDeArquivo.Remessa as its integer text, and
        /// the density field takes the fixed constant.
        /// </summary>
        private Industrial240HeaderArquivo ObterRegistroHeaderArquivo()
        {
            // The file header's date and time come from the same DataEHoraDaRemessa value,
            // formatted as "ddMMyyyy" and "HHmmss". SequenciaNsa is the remittance number.
            var registroHeader = new Industrial240HeaderArquivo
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
                CodigoDoArquivoRemessaRetorno = ConvertExtentions.To<int>(EnumTipoDeArquivo.Remessa).ToString(),
                SequenciaNsa = ContaCorrente.NumeroDaRemessa.ToString(),
                DataDeGeracao = ContaCorrente.DataEHoraDaRemessa.ConverteDataParaString("ddMMyyyy"),
                HoraDaGeracao = ContaCorrente.DataEHoraDaRemessa.ToString("HHmmss"),
                CodigoDoConvenio = ContaCorrente.NumeroDoConvenio,
                DesidadeDoArquivo = DensidadeDoArquivoMultiPagBradesco
            };
            return registroHeader;
        }

        /// <summary>
        /// Company and beneficiary inscriptions use CPF = 1 and CNPJ = 2. Contributor inscriptions
        /// in tax segments use the opposite mapping (see
        /// ObterTipoInscricaoContribuinteSemCodigoDeBarra). Any other type throws.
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
        #endregion

        #endregion

        #endregion
    }
}
