/*
 * Builds a Sicoob CNAB 240 payment remittance as an ordered list of record objects, which a
 * FileHelpers MultiRecordEngine writes out by each object's runtime type. CrieListaDeRegistros
 * adds the file header, then calls one lot builder per family of payment modalities, then adds the
 * file trailer. Each builder filters the inherited ContaCorrente.ListaDePagamentos by its
 * modalities and groups the result. Every group becomes one lot: a lot header, detail segments and
 * a lot trailer. Lot numbers come from one counter on the instance that all builders share, while
 * sequence numbers, record counts and sums are local to each lot. Mapping helpers turn the generic
 * enums into Sicoob codes and throw on any value they do not list, which stops the whole list from
 * being built.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Manipuladores;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;
using MeldeVel.Infra.Arquivos.Pagamento.Sicoob.CNAB240.Registros;
using MeldeVel.Infra.Arquivos.Pagamento.Sicoob.CNAB240.Registros.Lote1;
using MeldeVel.Infra.Arquivos.Pagamento.Sicoob.CNAB240.Registros.Lote2;
using MeldeVel.Infra.Arquivos.Pagamento.Sicoob.CNAB240.Registros.Lote3;
using MeldeVel.Infra.Arquivos.Pagamento.Sicoob.CNAB240.Registros.Lote4;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Arquivos.Bancos;
using static MeldeVel.Infra.Arquivos.Bancos.EnumTipoDeInscricaoGenerico;

namespace MeldeVel.Infra.Arquivos.Pagamento.Sicoob.CNAB240
{
    /// <summary>
    /// The base generator calls the two overrides below: one supplies the engine and the other the
    /// record list. Company, account and payment data come from the inherited ContaCorrente, which
    /// every builder in this class reads.
    /// </summary>
    public class RemessaSicoobCnab240 : BaseGeradorDeArquivoDeRemessa
    {
        /// <summary>
        /// Incremented once per lot header and never reset. Lot numbers therefore run 1, 2, 3… in
        /// the order the Adicione methods run, and a second build on the same instance continues
        /// from the last number.
        /// </summary>
        private int _codigoSequencialParaLoteDeServico;

        /// <summary>
        /// FinalidadeDocTedTransferenciaPorBanco is split on this character. The part before it is
        /// the numeric purpose code for DOC or TED, and the part after it is the complementary text
        /// sent in segment A.
        /// </summary>
        private const char CaractereHifen = '-';
        /// <summary>
        /// The maximum length of a DOC purpose code taken from a hyphenated value. A longer numeric
        /// prefix keeps only its first two characters.
        /// </summary>
        private const int TamanhoFinalidadeLayout = 2;
        /// <summary>
        /// The TED counterpart of the DOC length above. A hyphenated TED purpose keeps at most five
        /// leading digits.
        /// </summary>
        private const int TamanhoFinalidadeTedLayout = 5;
        /// <summary>
        /// Written unchanged into the currency field of every segment J this class builds,
        /// including the segment J used for Pix QR code payments.
        /// </summary>
        private const string CodigoMoeda = "09";
        private const string EspacoVazio = " ";
        public RemessaSicoobCnab240()
        {
            // The layout is the only state the constructor sets. The lot counter starts at zero,
            // so the first lot header drawn on a new instance is numbered 1.
            LayoutBancario = new SicoobCnab240Layout();
        }

        /// <summary>
        /// Every record class added to the list must appear here. The engine picks the layout by
        /// the object's type and cannot write a record whose type it was not given.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() => new
            MultiRecordEngine(typeof(Sicoob240HeaderArquivo),
            typeof(Sicoob240HeaderLote),
            typeof(Sicoob240TrailerDoLote),
            typeof(Sicoob240TrailerDoArquivo),
            typeof(Sicoob240SegmentoA),
            typeof(Sicoob240SegmentoB),
            typeof(Sicoob240SegmentoBPix),
            typeof(Sicoob240SegmentoJ),
            typeof(Sicoob240SegmentoJ52),
            typeof(Sicoob240SegmentoJ52Pix),
            typeof(Sicoob240SegmentoO),
            typeof(Sicoob240SegmentoW),
            typeof(Sicoob240SegmentoN1Gps),
            typeof(Sicoob240SegmentoN2Darf),
            typeof(Sicoob240SegmentoN3DarfSimples),
            typeof(Sicoob240SegmentoN4GareSp),
            typeof(Sicoob240SegmentoN5Ipva),
            typeof(Sicoob240SegmentoN6Dpvat),
            typeof(Sicoob240SegmentoN7Licenc),
            typeof(Sicoob240SegmentoN8DarJ),
            typeof(Sicoob240SegmentoZ)
);
        /// <summary>
        /// Returns the list as a plain IEnumerable for the engine, which writes records in list
        /// order. Header, lots and trailer must therefore be added in file order.
        /// </summary>
        protected override IEnumerable CrieListaDeRegistros()
        {
            // The list is typed as object because it holds records of many unrelated classes. The
            // engine tells them apart only by runtime type.
            var listaDeRegistros = new List<object>();
            // Order matters: the file trailer counts the records already in the list, so the
            // header and every lot must be added before AdicioneTrailler runs.
            AdicioneHeader(listaDeRegistros);
            AdicioneRegistros(listaDeRegistros);
            AdicioneTrailler(listaDeRegistros);
            return listaDeRegistros;
        }
        /// <summary>
        /// The call order fixes the order of lots in the file and therefore their service lot
        /// numbers. Reordering these calls renumbers every lot.
        /// </summary>
        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            // Credit, DOC and TED lots come first, so when such payments exist they take lot
            // number 1. The lot number of any family therefore depends on which of the earlier
            // families produced lots in this run.
            AdicioneLoteERegistrosCreditoEmContaCreditoPoupancaDocTedCipEStr(listaDeRegistros);
            // Order-of-payment lots follow the credit lots. They use the same segment A and
            // optional segment B pairing, but build segment A with a variant that leaves out the
            // beneficiary account fields.
            AdicioneLoteERegistrosOrdemDePagamentoADisposicao(listaDeRegistros);
            // Pix transfers by key or account. These lots are separate from the Pix QR code lots,
            // which are built last with segments J and J52 Pix.
            AdicioneLoteERegistrosPix(listaDeRegistros);
            // Bank slip lots, with segment J and an optional J52 per payment.
            AdicioneLoteERegistrosTitulosBancarios(listaDeRegistros);
            AdicioneLoteERegistrosPagamentoConcessionarias(listaDeRegistros);
            // Barcode tax lots and utility lots both use segment O. They are built by separate
            // calls because each filters a different set of modalities.
            AdicioneLoteERegistrosTributosEImpostosComCodigoDeBarras(listaDeRegistros);
            AdicioneLoteERegistrosTributosComCodigoDeBarrasFgts(listaDeRegistros);
            AdicioneLoteERegistrosTributosDarfSemCodigoDeBarras(listaDeRegistros);
            AdicioneLoteERegistrosTributosGpsSemCodigoDeBarras(listaDeRegistros);
            // Pix QR code lots are always the last family, so they carry the highest lot numbers
            // in the file.
            AdicioneLoteERegistrosQrCodePix(listaDeRegistros);
        }
        /// <summary>
        /// Builds one lot per group of Pix QR code payments. Each payment becomes segment J,
        /// followed by a Pix J52 unless suppressed. This builder does not assign LayoutDoLote, so
        /// the header keeps whatever value the record class holds.
        /// </summary>
        private void AdicioneLoteERegistrosQrCodePix(ICollection<object> listaDeRegistros)
        {
            // Only these two QR code modalities are picked up here. Both map to the same dynamic
            // QR code launch form, but they still form separate lots because the modality is part
            // of the grouping key.
            var transacoesDesseRegistro = new[]
            {
                EnumModalidadesDePagamentoGenerico.PixQrCodeProprioBanco,
                EnumModalidadesDePagamentoGenerico.PixQrCodeOutroBanco,
            };

            // The filter keeps the input order, so segments inside each lot follow
            // ListaDePagamentos.
            var transacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);
            // No matching payments means no lot at all. An empty lot header or trailer is never
            // written.
            if (!transacoesDePagamento.Any())
                return;

            // Each distinct combination of modality, payment type and consolidated form becomes
            // its own lot, with its own header, sequence and trailer.
            var transacoes = transacoesDePagamento.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.TipoDePagamento,
                c.FormaDePagamentoBancoPadraoConsolidado
            }).ToList();

            // Each group draws the next lot number when its header is built. Three groups here,
            // after two lots from earlier families, take lots 3, 4 and 5.
            foreach (var transacao in transacoes)
            {
                var registroHeaderDoLote = ObterRegistroHeaderDoLote(transacao.Key.ModalidadeDePagamento,
                    transacao
                        .Key.TipoDePagamento,
                    transacao
                        .Key
                        .FormaDePagamentoBancoPadraoConsolidado);
                // The header goes in before its details, so the lot's records stay contiguous and
                // the header comes first.
                listaDeRegistros.Add(registroHeaderDoLote);
                // The sequence restarts at 1 in every lot. The count starts at 1 because the lot
                // header is already in the list, and the trailer adds itself later.
                var numeroSequencialDoLote = 1;
                var quantidadeDeRegistrosNoLote = 1;
                // The sum is decimal, so adding payment amounts does not lose cents.
                decimal somatarioDeRegistrosDoLote = 0;
                // ToList copies the grouping into a list before iterating, so the loop walks that
                // list.
                foreach (var transacaoDePagamento in transacao.ToList())
                {
                    // QR code Pix payments are written as segment J, like bank slips, and followed
                    // by a Pix segment J52 rather than the slip J52.
                    var registroDeSegmentoJ = ObterRegistroDeSegmentoJ(registroHeaderDoLote, numeroSequencialDoLote,
                        transacaoDePagamento);
                    // Segment J reads characters 9 to 18 of the barcode as the face value, so a QR
                    // code payment with a barcode shorter than nineteen characters throws inside
                    // ObterRegistroDeSegmentoJ.
                    listaDeRegistros.Add(registroDeSegmentoJ);
                    quantidadeDeRegistrosNoLote++;
                    numeroSequencialDoLote++;
                    // Only the main payment segment adds to the lot total. The J52 record carries
                    // no amount, so the trailer sum is the sum of ValorDoPagamento alone.
                    somatarioDeRegistrosDoLote += transacaoDePagamento.ValorDoPagamento;
                    // When NaoGerarSegmentoJ52 is set, only segment J is written, and neither
                    // counter moves past it. Two payments, one with J52 and one without, give J at
                    // 1, J52 at 2 and J at 3.
                    if (transacaoDePagamento.NaoGerarSegmentoJ52)
                    {
                    }
                    else
                    {
                        // The Pix J52 takes the already-incremented counter, so it always follows
                        // its J with the next sequence number.
                        var registroDeSegmentoJ52 = ObterRegistroDeSegmentoJPixQrCode(registroHeaderDoLote,
                            numeroSequencialDoLote,
                            transacaoDePagamento);
                        // The Pix J52 gets its number from the counter passed in, whereas the slip
                        // J52 in the bank slip lots takes segment J's number plus one. In both
                        // cases the result is J's number plus one.
                        listaDeRegistros.Add(registroDeSegmentoJ52);
                        quantidadeDeRegistrosNoLote++;
                        numeroSequencialDoLote++;
                    }
                }
                // The count passed in includes the header and every detail.
                // ObterRegistroTrailerDoLote adds one for the trailer itself. Two payments, each
                // with J and J52, pass 1 + 4 = 5, and the trailer records 6.
                var registroTrailerDoLote = ObterRegistroTrailerDoLote(registroHeaderDoLote.LoteDeServico,
                    quantidadeDeRegistrosNoLote,
                    somatarioDeRegistrosDoLote);
                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }
        /// <summary>
        /// Builds GPS tax lots without barcodes, one segment N1 per payment. Lots get layout 012
        /// and service type 22 whatever the payment type.
        /// </summary>
        private void AdicioneLoteERegistrosTributosGpsSemCodigoDeBarras(List<object> listaDeRegistros)
        {
            // The single modality taken here is mapped by ConverterParaLancamento to the GPS
            // launch form.
            var transacoesDesseRegistro = new[]
            {
                EnumModalidadesDePagamentoGenerico.PagamentoDeTributosSemCodigoDeBarrasEFgts,
            };

            var transacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);
            if (!transacoesDePagamento.Any())
                return;

            // SegmentoDeBoleto is part of this key, as it is for FGTS. Payments that share
            // modality, type and form but differ in that field go into separate lots.
            var transacoes = transacoesDePagamento.GroupBy(c =>
                new
                {
                    c.ModalidadeDePagamento,
                    c.TipoDePagamento,
                    c.SegmentoDeBoleto,
                    c.FormaDePagamentoBancoPadraoConsolidado
                }).ToList();

            // The set of consolidated forms that this method turns into GPS lots.
            var tributoGps = new List<EnumFormaDePagamentoBancoPadraoConsolidado>
            {
                EnumFormaDePagamentoBancoPadraoConsolidado.TributoGps
            };

            // Only groups whose consolidated form is TributoGps produce a lot. Groups of this
            // modality with any other form are filtered out here and do not appear in the file.
            foreach (var transacao in transacoes.Where(c => tributoGps.Contains(c.Key.FormaDePagamentoBancoPadraoConsolidado)))
            {
                // Only groups that passed the TributoGps filter reach this call. A group that was
                // filtered out draws no lot number and leaves no gap in the numbering.
                var registroHeaderDoLote = ObterRegistroHeaderDoLote(transacao.Key.ModalidadeDePagamento,
                    transacao
                        .Key.TipoDePagamento,
                    transacao
                        .Key
                        .FormaDePagamentoBancoPadraoConsolidado
                );
                // The header builder sets the service type from the payment type. Tax lots
                // override it to 22 and set the batch layout after construction, so these
                // assignments must come after ObterRegistroHeaderDoLote.
                registroHeaderDoLote.LayoutDoLote = "012";
                // This is the same "22" text that ConverteParaTipoDeServico returns for Tributos.
                // A GPS lot whose payments are typed as suppliers or salaries is still sent as a
                // tax service.
                registroHeaderDoLote.TipoDeServico = "22".To<int>();
                listaDeRegistros.Add(registroHeaderDoLote);
                var numeroSequencialDoLote = 1;
                var quantidadeDeRegistrosNoLote = 1;
                decimal somatarioDeRegistrosDoLote = 0;
                foreach (var transacaoDePagamento in transacao.ToList())
                {
                    // N1 takes the company's registration from ObterTipoInscricaoTributosGps and
                    // ObterInscricaoInscricaoTributosGps. A payment whose IdentificacaoContribuite
                    // is neither 0 nor 4 throws here and stops the file.
                    var registroDeSegmentoN1 = ObterRegistroDeSegmentoN1Gps(registroHeaderDoLote,
                        numeroSequencialDoLote,
                        transacaoDePagamento);
                    listaDeRegistros.Add(registroDeSegmentoN1);
                    quantidadeDeRegistrosNoLote++;
                    numeroSequencialDoLote++;
                    // The lot total adds ValorDoPagamento, not the principal, fine and interest
                    // fields that N1 also carries.
                    somatarioDeRegistrosDoLote += transacaoDePagamento.ValorDoPagamento;
                }
                var registroTrailerDoLote = ObterRegistroTrailerDoLote(registroHeaderDoLote.LoteDeServico,
                    quantidadeDeRegistrosNoLote,
                    somatarioDeRegistrosDoLote);
                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }
        /// <summary>
        /// Segment N1 sends the principal in ValorDoTributo, the fine in ValorOutraEntidade and the
        /// late-payment interest in ValorAtualizacaoMonetaria. The lot total still uses
        /// ValorDoPagamento.
        /// </summary>
        private Sicoob240SegmentoN1Gps ObterRegistroDeSegmentoN1Gps(Sicoob240HeaderLote headerDoLote,
            int numeroSequencialDoLote,
            TransacaoDePagamento transacaoDePagamento) => new()
            {
                CodigoDoLote = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistro = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                DataDoPagamento = transacaoDePagamento.DataDePagamento,
                NumeroDocAtribuidoPelaEmpresa = transacaoDePagamento.SeuNumero,
                CodigoDaReceita = transacaoDePagamento.CodigoDaReceita.RemovaSimbolos(),
                TipoDaInscricaoDaEmpresa = ObterTipoInscricaoTributosGps(transacaoDePagamento),
                NumeroDaInscricaoDaEmpresa = ObterInscricaoInscricaoTributosGps(transacaoDePagamento),
                NumeroaDocAtribuidoPeloBanco = transacaoDePagamento.NumeroDoDocumento.RemovaSimbolos(),
                Contribuinte = ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                ValorDoTributo = transacaoDePagamento.ValorPrincipal,
                ValorOutraEntidade = transacaoDePagamento.ValorDaMulta,
                ValorAtualizacaoMonetaria = transacaoDePagamento.ValorDaMora,
                ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,
                Competencia = transacaoDePagamento.DataReferencia
            };
        /// <summary>
        /// NumeroParcelaNotificacao, when present, wins over IdentificacaoContribuite and is
        /// returned without checking that code. Otherwise 0 means the company's own CNPJ/CPF, 4
        /// means its CEI code, and any other value throws.
        /// </summary>
        private string ObterInscricaoInscricaoTributosGps(TransacaoDePagamento transacaoDePagamento)
        {
            // A notification number is sent with only symbols removed, and the CnpjCpf and CEI
            // branches below are then never reached.
            if (!string.IsNullOrEmpty(transacaoDePagamento.NumeroParcelaNotificacao))
                return transacaoDePagamento.NumeroParcelaNotificacao.RemovaSimbolos();

            // Code 0 sends the company's own CNPJ/CPF with symbols and spaces removed. If the
            // company has no CnpjCpf, the null-conditional call yields null.
            if (transacaoDePagamento.IdentificacaoContribuite == 0)
                return ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos().RemovaEspacos();

            // The switch has a single case. Any value other than 4 falls through to the throw
            // below.
            switch (transacaoDePagamento.IdentificacaoContribuite)
            {
                case 4:
                    // The CEI code is returned exactly as stored on the company, with no symbol or
                    // space removal, unlike the CNPJ/CPF branch.
                    return ContaCorrente.Sacado.CodigoCei;
            }

            // The exception message includes the rejected code, so the failing payment can be
            // located. Nothing is added to the list for it.
            throw new Exception($"Identificação do contribuinte  [{transacaoDePagamento.IdentificacaoContribuite}] inválida!");
        }

        /// <summary>
        /// Must stay paired with ObterInscricaoInscricaoTributosGps. Code 0 takes the type from the
        /// company's registration using the tax mapping, 4 is sent as "4", and anything else
        /// throws, even when a notification number was supplied.
        /// </summary>
        private string ObterTipoInscricaoTributosGps(TransacaoDePagamento transacaoDePagamento)
        {
            // Code 0 uses the tax mapping, so a CPF company is sent as "2" and a CNPJ company as
            // "1". A company of any other registration type throws inside
            // ObterTipoDeInscricaoContribuinteTributo.
            if (transacaoDePagamento.IdentificacaoContribuite == 0)
                return ObterTipoDeInscricaoContribuinteTributo(ContaCorrente.Sacado.TipoDeInscricao).ToString();

            switch (transacaoDePagamento.IdentificacaoContribuite)
            {
                case 4:
                    // The CEI case is sent as the text "4", matching the number returned by the
                    // paired method.
                    return 4.ToString();
            }

            throw new Exception($"Identificação do contribuinte  [{transacaoDePagamento.IdentificacaoContribuite}] inválida!");
        }
        /// <summary>
        /// Builds FGTS lots with one segment O per payment. It overrides the layout to 012 but
        /// leaves the service type derived from the payment type, unlike the other tax lots.
        /// </summary>
        private void AdicioneLoteERegistrosTributosComCodigoDeBarrasFgts(List<object> listaDeRegistros)
        {
            // Only the Fgts modality is filtered here. ConverterParaLancamento maps it to the
            // barcode form shared with the other barcode taxes.
            var transacoesDesseRegistro = new[]
            {
                EnumModalidadesDePagamentoGenerico.Fgts,
            };

            var transacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);
            if (!transacoesDePagamento.Any())
                return;

            var transacoes = transacoesDePagamento.GroupBy(c =>
                new
                {
                    c.ModalidadeDePagamento,
                    c.TipoDePagamento,
                    c.SegmentoDeBoleto,
                    c.FormaDePagamentoBancoPadraoConsolidado
                }).ToList();

            // There is no form filter here, unlike the GPS builder, so every FGTS group becomes a
            // lot.
            foreach (var transacao in transacoes)
            {
                var registroHeaderDoLote = ObterRegistroHeaderDoLote(transacao.Key.ModalidadeDePagamento,
                    transacao
                        .Key.TipoDePagamento,
                    transacao
                        .Key
                        .FormaDePagamentoBancoPadraoConsolidado
                );
                // Only the layout is overridden here. The service type stays as
                // ConverteParaTipoDeServico derived it from the payment type.
                registroHeaderDoLote.LayoutDoLote = "012";
                listaDeRegistros.Add(registroHeaderDoLote);
                var numeroSequencialDoLote = 1;
                var quantidadeDeRegistrosNoLote = 1;
                decimal somatarioDeRegistrosDoLote = 0;
                foreach (var transacaoDePagamento in transacao.ToList())
                {
                    // Segment O cuts the barcode to 44 characters and throws if it is shorter.
                    // ObterNomeConcessionaria leaves the utility name empty for FGTS payments.
                    var registroDeSegmentoO = ObterRegistroDeSegmentoO(registroHeaderDoLote,
                        numeroSequencialDoLote,
                        transacaoDePagamento);
                    listaDeRegistros.Add(registroDeSegmentoO);
                    quantidadeDeRegistrosNoLote++;
                    numeroSequencialDoLote++;
                    // Only ValorDoPagamento enters the lot total.
                    somatarioDeRegistrosDoLote += transacaoDePagamento.ValorDoPagamento;
                }
                var registroTrailerDoLote = ObterRegistroTrailerDoLote(registroHeaderDoLote.LoteDeServico,
                    quantidadeDeRegistrosNoLote,
                    somatarioDeRegistrosDoLote);
                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }

        private Sicoob240SegmentoW ObterComposicaoFgtsGfip(Sicoob240HeaderLote headerDoLote, int numeroSequencialDoLote,
            TransacaoDePagamento transacaoDePagamento) =>
            new Sicoob240SegmentoW
            {
                CodigoDoLote = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistro = numeroSequencialDoLote,
                IdentificadorDoFgts = transacaoDePagamento.IdentificadorFgts,
                TipoDaInscricaoDaEmpresa = headerDoLote.TipoDeInscricaoDaEmpresa,
                NumeroDaInscricaoDaEmpresa = headerDoLote.NumeroInscricaooDaEmpresa,
                IdentificacaoDoTributo = "01",
                CodigoDaReceita = transacaoDePagamento.CodigoDaReceita
            };
        /// <summary>
        /// Builds DARF lots without barcodes, one segment N2 per payment, with layout 012 and
        /// service type 22. The grouping key omits SegmentoDeBoleto, unlike the GPS and FGTS
        /// builders.
        /// </summary>
        private void AdicioneLoteERegistrosTributosDarfSemCodigoDeBarras(List<object> listaDeRegistros)
        {
            // Only DarfNormal is taken. DarfSimples is handled by the barcode tax builder and
            // written as segment O.
            var transacoesDesseRegistro = new[]
            {
                EnumModalidadesDePagamentoGenerico.DarfNormal
            };

            var transacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);
            if (!transacoesDePagamento.Any())
                return;

            var transacoes = transacoesDePagamento.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.TipoDePagamento,
                c.FormaDePagamentoBancoPadraoConsolidado
            }).ToList();

            // Each group draws its lot number inside ObterRegistroHeaderDoLote, before the
            // overrides below are applied.
            foreach (var transacao in transacoes)
            {
                var registroHeaderDoLote = ObterRegistroHeaderDoLote(transacao.Key.ModalidadeDePagamento,
                    transacao
                        .Key.TipoDePagamento,
                    transacao
                        .Key
                        .FormaDePagamentoBancoPadraoConsolidado
                );
                registroHeaderDoLote.LayoutDoLote = "012";
                // Set after the header is built, replacing the service type taken from the payment
                // type, so every DARF lot goes out as 22.
                registroHeaderDoLote.TipoDeServico = "22".To<int>();
                listaDeRegistros.Add(registroHeaderDoLote);
                var numeroSequencialDoLote = 1;
                var quantidadeDeRegistrosNoLote = 1;
                decimal somatarioDeRegistrosDoLote = 0;
                foreach (var transacaoDePagamento in transacao.ToList())
                {
                    // N2 carries the movement instruction code, which N1 does not. An unmapped
                    // instruction therefore throws for DARF payments but not for GPS ones.
                    var registroDeSegmentoN2 = ObterRegistroDeSegmentoN2DarfNormal(registroHeaderDoLote,
                        numeroSequencialDoLote,
                        transacaoDePagamento);
                    listaDeRegistros.Add(registroDeSegmentoN2);
                    quantidadeDeRegistrosNoLote++;
                    numeroSequencialDoLote++;
                    // The total uses ValorDoPagamento. The principal, fine and interest written
                    // into N2 do not enter the trailer sum.
                    somatarioDeRegistrosDoLote += transacaoDePagamento.ValorDoPagamento;
                }
                var registroTrailerDoLote = ObterRegistroTrailerDoLote(registroHeaderDoLote.LoteDeServico,
                    quantidadeDeRegistrosNoLote,
                    somatarioDeRegistrosDoLote);
                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }
        /// <summary>
        /// Segment N2 uses the company's own CNPJ/CPF and name as taxpayer. The registration type
        /// comes from the tax mapping, where CPF is 2 and CNPJ is 1.
        /// </summary>
        private Sicoob240SegmentoN2Darf ObterRegistroDeSegmentoN2DarfNormal(Sicoob240HeaderLote headerDoLote,
            int numeroSequencialDoLote,
            TransacaoDePagamento transacaoDePagamento)
        {
            // A company registration type other than CPF or CNPJ throws while this initializer
            // runs, before any of the later assignments.
            var registroDeSegmentoN2Darf = new Sicoob240SegmentoN2Darf
            {
                CodigoDoLote = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistro = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                CodigoDeInstrucaoParaMovimento =
                    ConverterParaCodigoDeInstrucaoDeMovimento(transacaoDePagamento.CodigoDeInstrucaoDeMovimento),
                DataDoPagamento = transacaoDePagamento.DataDePagamento,
                NumeroDocAtribuidoPelaEmpresa = transacaoDePagamento.SeuNumero,
                CodigoDaReceita = transacaoDePagamento.CodigoDaReceita.RemovaSimbolos(),
                DataVencimento = transacaoDePagamento.DataDeVencimento,
                TipoDaInscricaoDaEmpresa = ObterTipoDeInscricaoContribuinteTributo(ContaCorrente.Sacado.TipoDeInscricao)
                    .ToString()
            };
            // If the company has no CnpjCpf, the null-conditional chain leaves this field null.
            registroDeSegmentoN2Darf.NumeroDaInscricaoDaEmpresa =
                ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos().RemovaEspacos();
            // DataReferencia is sent as the assessment period, and NumeroDoDocumento below as the
            // reference number with symbols removed.
            registroDeSegmentoN2Darf.PeriodoDeApuracao = transacaoDePagamento.DataReferencia;
            registroDeSegmentoN2Darf.NumeroDeReferencia = transacaoDePagamento.NumeroDoDocumento.RemovaSimbolos();
            registroDeSegmentoN2Darf.Contribuinte = ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos()
                .RemovaSimbolos();
            // Principal, payment, fine and interest are copied straight from the transaction. This
            // method does not check that they add up.
            registroDeSegmentoN2Darf.ValorPrincipal = transacaoDePagamento.ValorPrincipal;
            registroDeSegmentoN2Darf.ValorDoPagamento = transacaoDePagamento.ValorDoPagamento;
            registroDeSegmentoN2Darf.ValorDeMulta = transacaoDePagamento.ValorDaMulta;
            registroDeSegmentoN2Darf.ValorDeJuros = transacaoDePagamento.ValorDaMora;
            // The tribute identifier is fixed at "16" for every record this method builds.
            registroDeSegmentoN2Darf.Tributo = "16";
            return registroDeSegmentoN2Darf;
        }
        /// <summary>
        /// Pre-increment, so the first lot gets 1, not 0.
        /// </summary>
        private int ObterProximoNumeroDeLoteDeServico()
        {
            // Each call changes the instance counter, so the number is drawn once per header. It
            // is not a read-only peek.
            return ++_codigoSequencialParaLoteDeServico;
        }
        /// <summary>
        /// Adds exactly one file header. It must run before any lot builder so that the header is
        /// the first record in the list.
        /// </summary>
        private void AdicioneHeader(ICollection<object> listaDeRegistros)
        {
            var registroHeaderArquivo = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(registroHeaderArquivo);
        }
        /// <summary>
        /// Account and registration fields are stripped of symbols and spaces to fit the numeric
        /// fixed-width fields. DacAgenciaConta is always empty.
        /// </summary>
        private Sicoob240HeaderArquivo ObterRegistroHeaderArquivo()
        {
            // Registration type uses ObterTipoDeInscricao, with CPF as 1 and CNPJ as 2, and throws
            // for any other type. Date and time of generation both come from the same
            // DataEHoraDaRemessa value.
            var registroHeaderArquivo = new Sicoob240HeaderArquivo
            {
                TipoDeInscricaoDaEmpresa = ObterTipoDeInscricao(ContaCorrente.Sacado.TipoDeInscricao),
                NumeroInscricaooDaEmpresa = ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos().RemovaEspacos(),
                CodigoDoConvenioNoBanco = ContaCorrente.NumeroDoConvenio.RemovaSimbolos().RemovaEspacos(),
                Agencia = ContaCorrente.NumeroDaConta.NumeroDaAgencia.RemovaSimbolos().RemovaEspacos(),
                AgenciaDigito = ContaCorrente.NumeroDaConta.DigitoVerificadorDaAgencia.RemovaSimbolos().RemovaEspacos(),
                Conta = ContaCorrente.NumeroDaConta.NumeroDaConta.RemovaSimbolos().RemovaEspacos(),
                DacConta = ContaCorrente.NumeroDaConta.DigitoVerificadorDaConta.RemovaSimbolos().RemovaEspacos(),
                DacAgenciaConta = string.Empty,
                NomeDaEmpresa = ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                CodigoDaRemessaOuRetorno = EnumTipoDeArquivo.Remessa.To<int>(),
                DataDeGeracao = ContaCorrente.DataEHoraDaRemessa,
                HoraDaGeracao = ContaCorrente.DataEHoraDaRemessa,
                NumeroSequencialDoArquivo = ContaCorrente.NumeroDaRemessa
            };
            return registroHeaderArquivo;
        }

        /// <summary>
        /// Static because it reads only the list. It relies on AdicioneRegistros having finished,
        /// since any record added after it would be missing from both counts.
        /// </summary>
        private static void AdicioneTrailler(ICollection<object> listaDeRegistros)
        {
            // Count every lot header already in the list; each call to ObterRegistroHeaderDoLote
            // produced exactly one, so this equals the number of lots written.
            var quantidadeDeLotes = listaDeRegistros.OfType<Sicoob240HeaderLote>().Count();
            // The list now holds the file header, every lot header, detail and lot trailer. Adding
            // one for this file trailer gives the total record count. Two lots of three records
            // each give 1 + 6 + 1 = 8.
            var quantidadeDeDetalhes = listaDeRegistros.Count();
            quantidadeDeDetalhes++;
            // A file with no lots gets 0 lots and 2 records, the file header plus this trailer.
            var registroTrailerDoArquivo = ObterRegistroTrailerDoArquivo(quantidadeDeLotes, quantidadeDeDetalhes);
            listaDeRegistros.Add(registroTrailerDoArquivo);
        }
        /// <summary>
        /// A plain data holder. Both counts are computed by AdicioneTrailler.
        /// </summary>
        private static Sicoob240TrailerDoArquivo ObterRegistroTrailerDoArquivo(int quantidadeDeLotes,
            int quantidadeDeDetalhes) =>
            new Sicoob240TrailerDoArquivo
            {
                QuantidadeDeLotesNoArquivo = quantidadeDeLotes,
                QuantidadeDeRegistrosNoArquivo = quantidadeDeDetalhes
            };
        /// <summary>
        /// The BeneficiarioTerceiro flag selects whose registration type is sent: the third party's
        /// or the creditor's. Types other than CPF and CNPJ throw.
        /// </summary>
        private int ObterTipoInscricaoFavorecido(TransacaoDePagamento transacaoDePagamento)
        {
            // A third-party registration type other than CPF or CNPJ throws, just as the
            // creditor's would. The flag alone selects which party is checked.
            return transacaoDePagamento.BeneficiarioTerceiro
                ? ObterTipoDeInscricao(transacaoDePagamento.TipoInscricaoTerceiro)
                : ObterTipoDeInscricao(transacaoDePagamento.Cedente.TipoDeInscricao);
        }
        /// <summary>
        /// Same rule as the type, so the type and the number always describe the same party.
        /// </summary>
        private static string ObterInscricaoDoFavorecido(TransacaoDePagamento transacaoDePagamento)
        {
            // Symbols are removed but spaces are not, unlike the company registration in the file
            // header. A null registration on the chosen party gives null.
            return !transacaoDePagamento.BeneficiarioTerceiro
                ? transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos()
                : transacaoDePagamento.InscricaoTerceiro?.RemovaSimbolos();
        }
        /// <summary>
        /// Builds lots of credit, DOC, TED and order-cheque payments. Each payment becomes segment
        /// A and, unless suppressed, segment B. Lots use layout 045.
        /// </summary>
        private void AdicioneLoteERegistrosCreditoEmContaCreditoPoupancaDocTedCipEStr(ICollection<object>
            listaDeRegistros)
        {
            // Every modality here has a case in ObterCodigoDaCamaraCompensacao, which segment A
            // calls for each payment.
            var transacoesDesseRegistro = new[]
            {
                EnumModalidadesDePagamentoGenerico.CreditoEmContaCorrente,
                EnumModalidadesDePagamentoGenerico.CreditoEmContaRealTime,
                EnumModalidadesDePagamentoGenerico.CreditoEmContaPoupanca,
                EnumModalidadesDePagamentoGenerico.DocCompe,
                EnumModalidadesDePagamentoGenerico.TedCip,
                EnumModalidadesDePagamentoGenerico.TedStr,
                EnumModalidadesDePagamentoGenerico.ChequeDeOrdemDePagamento,
            };

            var transacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);
            if (!transacoesDePagamento.Any())
                return;

            // TED CIP and TED STR form separate lots because the modality is in the key, even when
            // their payment type and form match.
            var transacoes = transacoesDePagamento.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.TipoDePagamento,
                c.FormaDePagamentoBancoPadraoConsolidado
            }).ToList();

            foreach (var transacao in transacoes)
            {
                // ObterRegistroHeaderDoLote derives the launch form from modality and form. For
                // TED, the form decides between the same-holder and other-holder codes.
                var registroHeaderDoLote = ObterRegistroHeaderDoLote(transacao.Key.ModalidadeDePagamento,
                    transacao
                        .Key.TipoDePagamento,
                    transacao
                        .Key
                        .FormaDePagamentoBancoPadraoConsolidado);
                // The header is the same object already placed in the list, so properties set
                // after Add, such as the warning message below, still reach the written record.
                registroHeaderDoLote.LayoutDoLote = "045";
                listaDeRegistros.Add(registroHeaderDoLote);
                // Salarios is the payment type that ConverteParaTipoDeServico turns into service
                // type 30, so a salary lot carries both 30 and this message.
                if (transacao.Key.TipoDePagamento == EnumTipoDePagamentoGenerico.Salarios)
                {
                    // Set only for salary lots. The other payment types keep the message the
                    // record class defaults to.
                    registroHeaderDoLote.MensagemAviso1 = "FOLHA DE PAGAMENTO";
                }
                var numeroSequencialDoLote = 1;
                var quantidadeDeRegistrosNoLote = 1;
                decimal somatarioDeRegistrosDoLote = 0;
                foreach (var transacaoDePagamento in transacao.ToList())
                {
                    // Segment A reads the beneficiary account from ContaFavorecido and the DOC and
                    // TED purpose codes from FinalidadeDocTedTransferenciaPorBanco. A malformed
                    // purpose throws here.
                    var registroDeSegmentoA = ObterRegistroDeSegmentoA(registroHeaderDoLote,
                        numeroSequencialDoLote,
                        transacaoDePagamento);
                    listaDeRegistros.Add(registroDeSegmentoA);
                    numeroSequencialDoLote++;
                    quantidadeDeRegistrosNoLote++;
                    // The sum uses only segment A amounts. Segment B adds to the record count but
                    // never to the total.
                    somatarioDeRegistrosDoLote += transacaoDePagamento.ValorDoPagamento;
                    // When the flag is set, the payment is written as segment A alone, and neither
                    // the sequence nor the count moves past it.
                    if (transacaoDePagamento.NaoGerarSegmentoB)
                    {
                    }
                    else
                    {
                        // Segment B receives the already-incremented counter, so with one payment
                        // A is 1 and B is 2, and the next payment's A is 3.
                        var registroDeSegmentoB = ObterRegistroDeSegmentoB(registroHeaderDoLote,
                            numeroSequencialDoLote,
                            transacaoDePagamento);
                        listaDeRegistros.Add(registroDeSegmentoB);
                        quantidadeDeRegistrosNoLote++;
                        numeroSequencialDoLote++;
                    }
                }
                // One payment with segments A and B passes 3 here, and the trailer records 4.
                var registroTrailerDoLote =
                    ObterRegistroTrailerDoLote(
                        registroHeaderDoLote.LoteDeServico,
                        quantidadeDeRegistrosNoLote,
                        somatarioDeRegistrosDoLote);
                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }
        /// <summary>
        /// Builds Pix transfer lots, each payment written as segment A followed by a Pix segment B.
        /// The layout, salary message and counting match the credit lots.
        /// </summary>
        private void AdicioneLoteERegistrosPix(ICollection<object> listaDeRegistros)
        {
            var transacoesDesseRegistro = new[]
            {
                EnumModalidadesDePagamentoGenerico.PixTransferenciaProprioBanco,
                EnumModalidadesDePagamentoGenerico.PixTransferenciaOutroBanco,
            };

            // The filter is by modality only. Key type and account data are resolved later, in
            // ObterRegistroDeSegmentoBPix.
            var transacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);
            if (!transacoesDePagamento.Any())
                return;

            var transacoes = transacoesDePagamento.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.TipoDePagamento,
                c.FormaDePagamentoBancoPadraoConsolidado
            }).ToList();

            foreach (var transacao in transacoes)
            {
                var registroHeaderDoLote = ObterRegistroHeaderDoLote(transacao.Key.ModalidadeDePagamento,
                    transacao
                        .Key.TipoDePagamento,
                    transacao
                        .Key
                        .FormaDePagamentoBancoPadraoConsolidado);
                // Same layout as the credit lots, set before the header is added to the list.
                registroHeaderDoLote.LayoutDoLote = "045";
                listaDeRegistros.Add(registroHeaderDoLote);
                if (transacao.Key.TipoDePagamento == EnumTipoDePagamentoGenerico.Salarios)
                {
                    registroHeaderDoLote.MensagemAviso1 = "FOLHA DE PAGAMENTO";
                }
                var numeroSequencialDoLote = 1;
                var quantidadeDeRegistrosNoLote = 1;
                decimal somatarioDeRegistrosDoLote = 0;
                foreach (var transacaoDePagamento in transacao.ToList())
                {
                    // Segment A needs a chamber code. Both Pix transfer modalities map to 9 in
                    // ObterCodigoDaCamaraCompensacao.
                    var registroDeSegmentoA = ObterRegistroDeSegmentoA(registroHeaderDoLote,
                        numeroSequencialDoLote,
                        transacaoDePagamento);
                    listaDeRegistros.Add(registroDeSegmentoA);
                    numeroSequencialDoLote++;
                    quantidadeDeRegistrosNoLote++;
                    // The Pix segment B adds nothing to the sum, so the trailer total is the sum
                    // of the transfers.
                    somatarioDeRegistrosDoLote += transacaoDePagamento.ValorDoPagamento;

                    // Pix transfer lots always pair each segment A with a Pix segment B. There is
                    // no flag to suppress it here, unlike the credit lots.
                    var registroDeSegmentoB = ObterRegistroDeSegmentoBPix(registroHeaderDoLote,
                        numeroSequencialDoLote,
                        transacaoDePagamento);
                    listaDeRegistros.Add(registroDeSegmentoB);
                    quantidadeDeRegistrosNoLote++;
                    numeroSequencialDoLote++;
                }
                // Each payment adds two records. Three transfers pass 1 + 6 = 7, and the trailer
                // records 8.
                var registroTrailerDoLote =
                    ObterRegistroTrailerDoLote(
                        registroHeaderDoLote.LoteDeServico,
                        quantidadeDeRegistrosNoLote,
                        somatarioDeRegistrosDoLote);
                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }

        /// <summary>
        /// The key is normalised by key type. A CPF/CNPJ key loses symbols and spaces. A phone key
        /// loses parentheses, hyphens, dots, commas and spaces, so "(11) 9876-5432" becomes
        /// "1198765432".
        /// </summary>
        private Sicoob240SegmentoBPix ObterRegistroDeSegmentoBPix(Sicoob240HeaderLote headerDoLote,
            int numeroSequencialDoLote,
            TransacaoDePagamento transacaoDePagamento)
        {
            // The initializer sets the key and key type as given. The checks below then overwrite
            // ChavePix, and for account transfers the type too, depending on the key type.
            var segmentoDetalhe = new Sicoob240SegmentoBPix()
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistroNoLote = numeroSequencialDoLote,
                TipoDeInscricaooDoFavorecido = ObterTipoInscricaoFavorecido(transacaoDePagamento),
                InscriacaoFavorecido = ObterInscricaoDoFavorecido(transacaoDePagamento),
                ChavePix = transacaoDePagamento.ChavePix,
                TipoDeChavePix = transacaoDePagamento.TipoChavePix.To<int>().ToString("00")
            };

            // Only CPF/CNPJ and phone keys are rewritten. Other key types, such as e-mail or
            // random keys, are sent exactly as supplied.
            if (transacaoDePagamento.TipoChavePix == TipoChavePixEnum.ChaveCpfCnpj)
                segmentoDetalhe.ChavePix = transacaoDePagamento.ChavePix?.RemovaSimbolos().NoSpaces();
            if (transacaoDePagamento.TipoChavePix == TipoChavePixEnum.ChaveTelefone)
                segmentoDetalhe.ChavePix =  transacaoDePagamento.ChavePix?.RemoveCharacter("()-.,", "").NoSpaces();

            // With no key type and a blank key, the payment goes by account data. Type "05" is
            // sent, and the key field carries the two-digit account type code. An addressing-key
            // account is sent with the checking-account code.
            if (transacaoDePagamento.TipoChavePix == default &&
                string.IsNullOrEmpty(transacaoDePagamento.ChavePix?.Trim()))
            {
                segmentoDetalhe.TipoDeChavePix = "05";
                // The pattern sends an addressing-key account as a checking account. Any other
                // account type is sent as its own two-digit enum value.
                segmentoDetalhe.ChavePix =
                    transacaoDePagamento.ContaFavorecido.TipoConta is TipoContaBancariaEnum.ContaCorrente or TipoContaBancariaEnum.ChaveDeEnderecamento
                        ? TipoContaBancariaEnum.ContaCorrente.To<int>().ToString("00")
                        : transacaoDePagamento.ContaFavorecido.TipoConta.To<int>().ToString("00");
            }

            return segmentoDetalhe;
        }

        /// <summary>
        /// Builds order-of-payment lots. They mirror the credit lots, with layout 045 and segment A
        /// plus an optional segment B, but have no salary message.
        /// </summary>
        private void AdicioneLoteERegistrosOrdemDePagamentoADisposicao(ICollection<object>
            listaDeRegistros)
        {
            // This single modality maps to chamber code 0 and the OrdemDePagamento launch form.
            var transacoesDesseRegistro = new[]
            {
                EnumModalidadesDePagamentoGenerico.OrdemDePagamentoADisposição
            };

            var transacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);
            if (!transacoesDePagamento.Any())
                return;

            var transacoes = transacoesDePagamento.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.TipoDePagamento,
                c.FormaDePagamentoBancoPadraoConsolidado
            }).ToList();

            foreach (var transacao in transacoes)
            {
                var registroHeaderDoLote = ObterRegistroHeaderDoLote(transacao.Key.ModalidadeDePagamento,
                    transacao
                        .Key.TipoDePagamento,
                    transacao
                        .Key
                        .FormaDePagamentoBancoPadraoConsolidado);
                registroHeaderDoLote.LayoutDoLote = "045";
                listaDeRegistros.Add(registroHeaderDoLote);
                var numeroSequencialDoLote = 1;
                var quantidadeDeRegistrosNoLote = 1;
                decimal somatarioDeRegistrosDoLote = 0;
                foreach (var transacaoDePagamento in transacao.ToList())
                {
                    // The variant leaves out bank, agency and account, but it still reads
                    // DigitoVerificadorDaAgenciaEConta and the account type from ContaFavorecido.
                    var registroDeSegmentoA = ObterRegistroDeSegmentoAOrdemDePagamentoADisposicao(
                        registroHeaderDoLote,
                        numeroSequencialDoLote,
                        transacaoDePagamento);
                    listaDeRegistros.Add(registroDeSegmentoA);
                    numeroSequencialDoLote++;
                    quantidadeDeRegistrosNoLote++;
                    somatarioDeRegistrosDoLote += transacaoDePagamento.ValorDoPagamento;
                    // As in the credit lots, a set NaoGerarSegmentoB leaves segment A alone, and
                    // the next payment's segment A takes the following number.
                    if (transacaoDePagamento.NaoGerarSegmentoB)
                    {
                    }
                    else
                    {
                        var registroDeSegmentoB =
                            ObterRegistroDeSegmentoB(registroHeaderDoLote, numeroSequencialDoLote,
                                transacaoDePagamento);
                        listaDeRegistros.Add(registroDeSegmentoB);
                        quantidadeDeRegistrosNoLote++;
                        numeroSequencialDoLote++;
                    }
                }
                var registroTrailerDoLote =
                    ObterRegistroTrailerDoLote(
                        registroHeaderDoLote.LoteDeServico,
                        quantidadeDeRegistrosNoLote,
                        somatarioDeRegistrosDoLote);
                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }

        /// <summary>
        /// Static and free of state. The only derived value is the count, which adds one for the
        /// trailer itself to the header-plus-details count that the builders pass in.
        /// </summary>
        private static Sicoob240TrailerDoLote ObterRegistroTrailerDoLote(int loteDeServico,
            int quantidadeRegistrosNoLote,
            decimal somatarioDeRegistrosDoLote) =>
            new Sicoob240TrailerDoLote
            {
                LoteDeServico = loteDeServico,
                QuantidadeDeRegistrosDeLote = quantidadeRegistrosNoLote + 1,
                SomatarioDeValores = somatarioDeRegistrosDoLote
            };

        /// <summary>
        /// The payee address fields come from the creditor even when the registration fields
        /// describe a third party.
        /// </summary>
        private Sicoob240SegmentoB ObterRegistroDeSegmentoB(Sicoob240HeaderLote headerDoLote,
            int numeroSequencialDoLote,
            TransacaoDePagamento transacaoDePagamento) =>
            new Sicoob240SegmentoB
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistroNoLote = numeroSequencialDoLote,
                TipoDeInscricaooDoFavorecido = ObterTipoInscricaoFavorecido(transacaoDePagamento),
                InscriacaoFavorecido = ObterInscricaoDoFavorecido(transacaoDePagamento),
                LogradouroDoFavorecido = transacaoDePagamento.Cedente.Endereco.EmMaiusculo().RemoverAcentos()
                    .RemovaSimbolos(),
                NumeroDoLocalDoFavorecido = transacaoDePagamento.Cedente.NumeroDoEndereco.EmMaiusculo().RemoverAcentos()
                    .RemovaSimbolos(),
                ComplementoDoLocalDoFavorecido = transacaoDePagamento.Cedente.ComplementoDoEndereco.EmMaiusculo()
                    .RemoverAcentos().RemovaSimbolos(),
                BairroDoFavorecido = transacaoDePagamento.Cedente.BairroDoFavorecido.EmMaiusculo().RemoverAcentos()
                    .RemovaSimbolos(),
                CidadeDoFavorecido = transacaoDePagamento.Cedente.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                CepDoFavorecido = transacaoDePagamento.Cedente.Cep.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                EstadoDoFavorecido = transacaoDePagamento.Cedente.Uf.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                DataDeVencimento = transacaoDePagamento.DataDeVencimento,
                ValorDoDocumento = transacaoDePagamento.ValorDoDocumento,
                ValorDoAbatimento = transacaoDePagamento.ValorDoAbatimento,
                ValorDoDesconto = transacaoDePagamento.ValorDoDesconto,
                ValorDaMora = transacaoDePagamento.ValorDaMora,
                ValorDaMulta = transacaoDePagamento.ValorDaMulta,
                TipoDeChavePix = transacaoDePagamento.TipoChavePix.To<int>().ToString("00")
            };
        /// <summary>
        /// Every segment A call maps the movement type, the instruction code and the chamber code.
        /// An unmapped value in any of them throws and stops the file.
        /// </summary>
        private Sicoob240SegmentoA ObterRegistroDeSegmentoA(Sicoob240HeaderLote headerDoLote,
            int numeroSequencialDoLote,
            TransacaoDePagamento transacaoDePagamento) =>
            new Sicoob240SegmentoA
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistroNoLote = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                CodigoDeInstrucaoParaMovimento =
                    ConverterParaCodigoDeInstrucaoDeMovimento(transacaoDePagamento.CodigoDeInstrucaoDeMovimento),
                CodigoCamaraCompensacao = ObterCodigoDaCamaraCompensacao(transacaoDePagamento.ModalidadeDePagamento),
                BancoFavorecido = transacaoDePagamento.ContaFavorecido.CodigoDoBanco,
                AgenciaDoFavorecido =
                    transacaoDePagamento.ContaFavorecido.NumeroDaAgencia.RemovaSimbolos(),
                DigitoVerificadorDaAgenciaDoFavorecido =
                    transacaoDePagamento.ContaFavorecido.DigitoVerificadorDaAgencia,
                ContaCorrenteDoFavorecido =
                    transacaoDePagamento.ContaFavorecido.NumeroDaConta.RemovaSimbolos(),
                DigitoVerificadorDaContaDoFavorecido = transacaoDePagamento.ContaFavorecido.DigitoVerificadorDaConta.RemovaEspacos(),
                NomeDoFavorecido =
                    transacaoDePagamento.NomeDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                NumeroDoDocumentoNaEmpresa = transacaoDePagamento.SeuNumero,
                DataDePagamento = transacaoDePagamento.DataDePagamento,
                ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,
                FinalidadeDoc = ObterFinalidadeDoc(transacaoDePagamento),
                FinalidadeTed = ObterFinalidadeTed(transacaoDePagamento),
                FinalidadeComplementar = ObterFinalidadeComplementar(transacaoDePagamento),
                NumeroVerificadorDaAgenciaConta = transacaoDePagamento.ContaFavorecido.DigitoVerificadorDaAgenciaEConta ?? " ",
                Informacao2 = ObterInformacao(transacaoDePagamento),
            };

        /// <summary>
        /// The beneficiary's account type as a two-digit code, for example 1 becomes "01".
        /// </summary>
        private string ObterInformacao(TransacaoDePagamento transacaoDePagamento)
        {
            // The enum's integer value is formatted with two digits, so values from 0 to 99 give
            // "00" to "99".
            return transacaoDePagamento.ContaFavorecido.TipoConta.To<int>().ToString("00");
        }

        /// <summary>
        /// This order-of-payment variant fills no beneficiary bank, agency or account fields,
        /// unlike ObterRegistroDeSegmentoA.
        /// </summary>
        private Sicoob240SegmentoA ObterRegistroDeSegmentoAOrdemDePagamentoADisposicao(
            Sicoob240HeaderLote headerDoLote,
            int numeroSequencialDoLote,
            TransacaoDePagamento transacaoDePagamento) =>
            new Sicoob240SegmentoA
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistroNoLote = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                CodigoDeInstrucaoParaMovimento =
                    ConverterParaCodigoDeInstrucaoDeMovimento(transacaoDePagamento.CodigoDeInstrucaoDeMovimento),
                CodigoCamaraCompensacao = ObterCodigoDaCamaraCompensacao(transacaoDePagamento.ModalidadeDePagamento),
                NomeDoFavorecido =
                    transacaoDePagamento.NomeDoFavorecido.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                NumeroDoDocumentoNaEmpresa = transacaoDePagamento.SeuNumero,
                DataDePagamento = transacaoDePagamento.DataDePagamento,
                ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,
                FinalidadeDoc = ObterFinalidadeDoc(transacaoDePagamento),
                FinalidadeTed = ObterFinalidadeTed(transacaoDePagamento),
                FinalidadeComplementar = ObterFinalidadeComplementar(transacaoDePagamento),
                NumeroVerificadorDaAgenciaConta = transacaoDePagamento.ContaFavorecido.DigitoVerificadorDaAgenciaEConta,
                Informacao2 = ObterInformacao(transacaoDePagamento),
            };

        /// <summary>
        /// Only DOC payments carry this purpose code. Other modalities get the zero text. A
        /// numeric-only value is sent as is. Otherwise the part before the first hyphen must be
        /// numeric and is cut to 2 characters: "1234-SALARIO" gives "12", and "AB-X" throws.
        /// </summary>
        private static string ObterFinalidadeDoc(TransacaoDePagamento transacaoDePagamento)
        {
            if (transacaoDePagamento.ModalidadeDePagamento != EnumModalidadesDePagamentoGenerico.DocCompe)
                return decimal.Zero.To<string>();

            // A value made only of digits is returned whole, with no length limit, so "1234" stays
            // four characters. Only a hyphenated prefix is cut to two.
            if (transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco.EhSomenteNumeros())
                return transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco.To<string>();

            // The purpose is split on every hyphen. Only the first part is used here, and the rest
            // is read by ObterFinalidadeComplementar.
            var arrayFinalidade = transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco.Split(CaractereHifen);

            if (arrayFinalidade.Length <= decimal.Zero)
                throw new Exception("Finalidade [" + transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco +
                                    "] do Documento [" + transacaoDePagamento.SeuNumero + "] não permitida!");

            // A prefix with any non-digit character throws, and the message names both the purpose
            // text and the payment's SeuNumero.
            if (!arrayFinalidade[0].EhSomenteNumeros())
                throw new Exception("Finalidade [" + transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco +
                                    "] do Documento [" + transacaoDePagamento.SeuNumero + "] não permitida!");

            // A prefix of exactly two characters, as in "10-X", is returned whole. Only a longer
            // prefix is cut.
            if (arrayFinalidade[0].Length > TamanhoFinalidadeLayout)
                return arrayFinalidade[0].Substring(0, TamanhoFinalidadeLayout).To<string>();

            return arrayFinalidade[0].To<string>();
        }

        /// <summary>
        /// Applies only to TED CIP and TED STR, with the same parsing as the DOC purpose but cut to
        /// 5 characters: "123456-X" gives "12345".
        /// </summary>
        private static string ObterFinalidadeTed(TransacaoDePagamento transacaoDePagamento)
        {
            // Both TED modalities pass this check. DOC and every other modality return the zero
            // text.
            if (transacaoDePagamento.ModalidadeDePagamento != EnumModalidadesDePagamentoGenerico.TedCip
                &&
                transacaoDePagamento.ModalidadeDePagamento != EnumModalidadesDePagamentoGenerico.TedStr)
                return decimal.Zero.To<string>();

            // As with DOC, a numeric-only value is returned whole, so "1234567" is sent as seven
            // characters and is not cut to five.
            if (transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco.EhSomenteNumeros())
                return transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco.To<string>();

            var arrayFinalidade = transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco.Split(CaractereHifen);

            if (arrayFinalidade.Length <= decimal.Zero)
                throw new Exception("Finalidade [" + transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco +
                                    "] do Documento [" + transacaoDePagamento.SeuNumero + "] não permitida!");

            // "AB-1" throws, because the numeric test applies to the part before the first hyphen.
            if (!arrayFinalidade[0].EhSomenteNumeros())
                throw new Exception("Finalidade [" + transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco +
                                    "] do Documento [" + transacaoDePagamento.SeuNumero + "] não permitida!");

            // A prefix of five or fewer characters is returned whole: "12-X" gives "12".
            if (arrayFinalidade[0].Length > TamanhoFinalidadeTedLayout)
                return arrayFinalidade[0].Substring(0, TamanhoFinalidadeTedLayout).To<string>();

            return arrayFinalidade[0].To<string>();
        }

        /// <summary>
        /// Whatever follows the first hyphen goes in the complementary field, for every modality:
        /// "10-ALUGUEL" gives "ALUGUEL". The text after a second hyphen is dropped, and a value
        /// with no hyphen gives an empty string.
        /// </summary>
        private static string ObterFinalidadeComplementar(TransacaoDePagamento transacaoDePagamento)
        {
            // Split is called with no guard and no modality check, so a null purpose throws for
            // every segment-A payment, not only for DOC and TED.
            var arrayFinalidade = transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco.Split(CaractereHifen);
            return arrayFinalidade.Length > 1 ? arrayFinalidade[1] : "";
        }

        /// <summary>
        /// The result keeps the order of ListaDePagamentos, and GroupBy keeps first-seen order.
        /// Detail order inside a lot therefore follows the input list.
        /// </summary>
        private List<TransacaoDePagamento> FiltrarModalidadeDeTransacoesDePagamento(
            EnumModalidadesDePagamentoGenerico[] transacoesDesseRegistro)
        {
            // Contains on the small array is checked once per payment. ToList fixes the result, so
            // later changes to ListaDePagamentos do not affect this pass.
            return ContaCorrente.ListaDePagamentos.Where(c => transacoesDesseRegistro.Contains(c.ModalidadeDePagamento))
                .ToList();
        }

        /// <summary>
        /// Every lot builder calls this method and then adjusts the returned header. Lot number,
        /// service type and launch form are set here, and the company and account fields are copied
        /// from ContaCorrente.
        /// </summary>
        private Sicoob240HeaderLote ObterRegistroHeaderDoLote(
            EnumModalidadesDePagamentoGenerico modalidadesDePagamentoGenerico,
            EnumTipoDePagamentoGenerico tipoDePagamentoGenerico,
            EnumFormaDePagamentoBancoPadraoConsolidado formaDePagamentoBancoPadraoConsolidado)
        {
            // The lot number is drawn here, so each header consumes the next number even before it
            // is added to the list.
            var registroHeaderDoLote = new Sicoob240HeaderLote
            {
                LoteDeServico = ObterProximoNumeroDeLoteDeServico(),
                TipoDeOperacao = "C",
                TipoDeServico = ConverteParaTipoDeServico(tipoDePagamentoGenerico).To<int>(),
                FormaDeLancamento = ConverterParaLancamento(modalidadesDePagamentoGenerico, formaDePagamentoBancoPadraoConsolidado).To<int>(),
                TipoDeInscricaoDaEmpresa = ObterTipoDeInscricao(ContaCorrente.Sacado.TipoDeInscricao),
                NumeroInscricaooDaEmpresa =
                    ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos().EmMaiusculo(),
                CodigoDoConvenioNoBanco = ContaCorrente.NumeroDoConvenio.RemovaSimbolos(),
                Agencia = ContaCorrente.NumeroDaConta.NumeroDaAgencia.RemovaSimbolos(),
                AgenciaDigito = ContaCorrente.NumeroDaConta.DigitoVerificadorDaAgencia.RemovaSimbolos(),
                Conta = ContaCorrente.NumeroDaConta.NumeroDaConta.RemovaSimbolos(),
                DacConta = ContaCorrente.NumeroDaConta.DigitoVerificadorDaConta.RemovaSimbolos(),
                DacAgenciaConta = string.Empty,
                NomeDaEmpresa = ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Endereco = ContaCorrente.Sacado.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Complemento = ContaCorrente.Sacado.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Cep = ContaCorrente.Sacado.Cep.RemovaSimbolos().RemovaEspacos(),
                Numero = ContaCorrente.Sacado.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Cidade = ContaCorrente.Sacado.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Uf = ContaCorrente.Sacado.Uf.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                IndicaFormaDePagamento = FormaDePagamentoSicoob.DebitoContaCorrente
            };
            // The caller owns the header from here on, and the per-family overrides of layout and
            // service type are applied to this same object.
            return registroHeaderDoLote;
        }
        /// <summary>
        /// Builds bank slip lots, one segment J per payment, followed by a J52 unless suppressed.
        /// Lots use layout 040.
        /// </summary>
        private void AdicioneLoteERegistrosTitulosBancarios(ICollection<object> listaDeRegistros)
        {
            // Own-bank and other-bank slips map to different launch forms, and the grouping key
            // keeps them in separate lots.
            var transacoesDesseRegistro = new[]
            {
                EnumModalidadesDePagamentoGenerico.TituloBancarioProprioBanco,
                EnumModalidadesDePagamentoGenerico.TituloBancarioTerceiros,
            };

            var transacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);
            if (!transacoesDePagamento.Any())
                return;

            var transacoes = transacoesDePagamento.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.TipoDePagamento,
                c.FormaDePagamentoBancoPadraoConsolidado
            }).ToList();

            foreach (var transacao in transacoes)
            {
                var registroHeaderDoLote = ObterRegistroHeaderDoLote(transacao.Key.ModalidadeDePagamento,
                    transacao
                        .Key.TipoDePagamento,
                    transacao
                        .Key
                        .FormaDePagamentoBancoPadraoConsolidado);
                // This is the only builder that sets layout 040. The service type is left as
                // derived from the payment type.
                registroHeaderDoLote.LayoutDoLote = "040";
                listaDeRegistros.Add(registroHeaderDoLote);
                var numeroSequencialDoLote = 1;
                var quantidadeDeRegistrosNoLote = 1;
                decimal somatarioDeRegistrosDoLote = 0;
                foreach (var transacaoDePagamento in transacao.ToList())
                {
                    // Face value, discount and fine in segment J are derived from the barcode and
                    // the payment amount.
                    var registroDeSegmentoJ = ObterRegistroDeSegmentoJ(registroHeaderDoLote, numeroSequencialDoLote,
                        transacaoDePagamento);
                    listaDeRegistros.Add(registroDeSegmentoJ);
                    quantidadeDeRegistrosNoLote++;
                    numeroSequencialDoLote++;
                    // The J52 adds nothing to the sum, so the trailer total equals the sum of
                    // payment amounts.
                    somatarioDeRegistrosDoLote += transacaoDePagamento.ValorDoPagamento;
                    if (transacaoDePagamento.NaoGerarSegmentoJ52)
                    {
                    }
                    else
                    {
                        // J52 derives its sequence number from the J record just built, not from
                        // numeroSequencialDoLote. The two counters must stay in step: J at n, J52
                        // at n + 1.
                        var sicoob240SegmentoJ52 = ObterRegistroJ52(transacaoDePagamento, registroDeSegmentoJ);
                        listaDeRegistros.Add(sicoob240SegmentoJ52);
                        quantidadeDeRegistrosNoLote++;
                        numeroSequencialDoLote++;
                    }
                }
                var registroTrailerDoLote = ObterRegistroTrailerDoLote(registroHeaderDoLote.LoteDeServico,
                    quantidadeDeRegistrosNoLote,
                    somatarioDeRegistrosDoLote);
                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }

        /// <summary>
        /// The sequence is taken from segment J plus one. This matches the caller's counter only
        /// because the caller increments it right after adding J and before calling here.
        /// </summary>
        private Sicoob240SegmentoJ52 ObterRegistroJ52(TransacaoDePagamento transacaoDePagamento,
            Sicoob240SegmentoJ detalheSegmentoJ)
        {
            // Payer data always comes from the company. The beneficiary and drawer fields come
            // from the helpers below, and the drawer is filled only for third-party payments.
            var segmentoDetalhe = new Sicoob240SegmentoJ52
            {
                CodigoDoLote = detalheSegmentoJ.LoteDeServico,
                NumeroSequencialDoRegistro = detalheSegmentoJ.NumeroSequencialDoRegistroNoLote + 1,
                TipoDeInscricaoDoPagador = ObterTipoDeInscricao(ContaCorrente.Sacado.TipoDeInscricao),
                NumeroDeInscricaoDoPagador = ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos(),
                NomeDoPagador = ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                TipoDeInscricaoDoBeneficiario = ObterTipoInscricaoFavorecido(transacaoDePagamento),
                NumeroDeInscricaoDoBeneficiario = ObterNumeroDeInscricaoDoBeneficiarioJ52(transacaoDePagamento),
                NomeDoBeneficiario = ObterNomeDoBeneficiarioJ52(transacaoDePagamento),
                TipoDeInscricaoDoSacador = ObterTipoInscricaoSacador(transacaoDePagamento),
                NumeroDeInscricaoDoSacador = ObterNumeroDeInscricaoDoSacadorJ52(transacaoDePagamento),
                NomeDoSacador = ObterNomeDoSacadorJ52(transacaoDePagamento)
            };
            return segmentoDetalhe;
        }
        /// <summary>
        /// Builds the Pix variant of J52, with movement type, QR code link and transaction id. It
        /// carries no drawer fields, and its sequence comes from the caller's counter.
        /// </summary>
        private Sicoob240SegmentoJ52Pix ObterRegistroDeSegmentoJPixQrCode(Sicoob240HeaderLote headerDoLote,
            int numeroSequencialDoLote,
            TransacaoDePagamento transacaoDePagamento)
        {
            var segmentoDetalhe = new Sicoob240SegmentoJ52Pix
            {
                CodigoDoLote = headerDoLote.LoteDeServico,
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
            return segmentoDetalhe;
        }

        /// <summary>
        /// The choice rests on InscricaoTerceiro being filled, not on BeneficiarioTerceiro. A CNPJ
        /// is zero-padded to 15, so a 14-digit CNPJ gets one leading zero. Other numbers are
        /// zero-padded to 11 and then space-padded to 14, so an 11-digit CPF gets three trailing
        /// spaces.
        /// </summary>
        private static string ObterNumeroDeInscricaoDoBeneficiarioJ52(TransacaoDePagamento transacaoDePagamento)
        {
            // Only null or empty counts as absent. A third-party registration of spaces still
            // takes this branch.
            if (!string.IsNullOrEmpty(transacaoDePagamento.InscricaoTerceiro))
            {
                // Any third-party type other than CNPJ, including CPF, gets the 11-digit padding:
                // "123.456.789-01" becomes "12345678901" followed by three spaces.
                return transacaoDePagamento.TipoInscricaoTerceiro != Cnpj
                    ? transacaoDePagamento.InscricaoTerceiro?.RemovaSimbolos().PadLeft(11, '0').PadRight(14, ' ')
                    : transacaoDePagamento.InscricaoTerceiro?.RemovaSimbolos().PadLeft(15, '0');
            }

            // With no third-party registration, the creditor's CnpjCpf is padded by the creditor's
            // type. A 14-digit CNPJ becomes "0" followed by the 14 digits.
            return transacaoDePagamento.Cedente.TipoDeInscricao != Cnpj
                ? transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos().PadLeft(11, '0').PadRight(14, ' ')
                : transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos().PadLeft(15, '0');
        }

        /// <summary>
        /// A third-party payment with a blank third-party name falls back to the creditor's name,
        /// so the field is filled whenever the creditor has a name.
        /// </summary>
        private string ObterNomeDoBeneficiarioJ52(TransacaoDePagamento transacaoDePagamento)
        {
            // Names are trimmed, upper-cased and stripped of accents and symbols, whichever party
            // is chosen.
            return transacaoDePagamento.BeneficiarioTerceiro
                ? string.IsNullOrEmpty(transacaoDePagamento.NomeDoTerceiro?.Trim())
                    ? transacaoDePagamento.Cedente.Nome?.Trim().EmMaiusculo().RemoverAcentos().RemovaSimbolos()
                    : transacaoDePagamento.NomeDoTerceiro?.Trim().EmMaiusculo().RemoverAcentos().RemovaSimbolos()
                : transacaoDePagamento.Cedente.Nome?.Trim().EmMaiusculo().RemoverAcentos().RemovaSimbolos();
        }

        /// <summary>
        /// The drawer fields are filled only for third-party payments, with the creditor's data.
        /// Otherwise the type is 0 and the number and name are null.
        /// </summary>
        private int ObterTipoInscricaoSacador(TransacaoDePagamento transacaoDePagamento)
        {
            return transacaoDePagamento.BeneficiarioTerceiro
                ? ObterTipoDeInscricao(transacaoDePagamento.Cedente.TipoDeInscricao)
                : 0;
        }

        private string ObterNomeDoSacadorJ52(TransacaoDePagamento transacaoDePagamento)
        {
            // The drawer name is not trimmed, unlike the beneficiary name above.
            return transacaoDePagamento.BeneficiarioTerceiro
                ? transacaoDePagamento.Cedente.Nome?.EmMaiusculo().RemoverAcentos().RemovaSimbolos()
                : null;
        }

        /// <summary>
        /// Same padding rule as the beneficiary: 15 zero-padded digits for a CNPJ, otherwise 11
        /// zero-padded digits followed by three spaces to reach 14.
        /// </summary>
        private string ObterNumeroDeInscricaoDoSacadorJ52(TransacaoDePagamento transacaoDePagamento)
        {
            // For a non-third-party payment, the number is null alongside the null name and the
            // type 0 from ObterTipoInscricaoSacador.
            return !transacaoDePagamento.BeneficiarioTerceiro ? null :
                transacaoDePagamento.Cedente.TipoDeInscricao != Cnpj
                    ? transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos().PadLeft(11, '0').PadRight(14, ' ')
                    : transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos().PadLeft(15, '0');
        }
        /// <summary>
        /// Payment types not listed are sent as 20, the same code as suppliers.
        /// </summary>
        private string ConverteParaTipoDeServico(EnumTipoDePagamentoGenerico tipoDePagamentoGenerico)
        {
            // Tax, GPS, DARF and utility lots overwrite this result with 22 after the header is
            // built. FGTS, Pix and bank slip lots keep it.
            switch (tipoDePagamentoGenerico)
            {
                case EnumTipoDePagamentoGenerico.Fornecedores:
                    return "20";

                case EnumTipoDePagamentoGenerico.Tributos:
                    return "22";

                case EnumTipoDePagamentoGenerico.Salarios:
                    return "30";

                case EnumTipoDePagamentoGenerico.Beneficios:
                    return "90";

                default: return "20";
            }
        }

        /// <summary>
        /// Builds segment J for bank slips and Pix QR code payments. The face value comes from the
        /// barcode, and any gap between it and the payment amount is split into discount or fine.
        /// </summary>
        private Sicoob240SegmentoJ ObterRegistroDeSegmentoJ(Sicoob240HeaderLote headerDoLote,
            int numeroSequencialDoLote,
            TransacaoDePagamento transacaoDePagamento)
        {
            // Takes the ten characters starting at index 9 of the barcode as the face value, read
            // with two implied decimals. An empty barcode, or a slice that gives 0 or less, falls
            // back to the payment amount, so the two differences below become zero.
            var valorNominalDoTitulo = !string.IsNullOrEmpty(transacaoDePagamento.CodigoDeBarras) 
                ? transacaoDePagamento.CodigoDeBarras.Substring(9, 10).ConvertTo2Decimal()
                : 0;
            // A zero face value, whether parsed or from a missing barcode, is replaced by the
            // payment amount. A barcode whose value field reads "0000000000" is therefore sent
            // with face value equal to payment.
            if (valorNominalDoTitulo <= 0)
            {
                valorNominalDoTitulo = transacaoDePagamento.ValorDoPagamento;
            }
            
            // Only one of these two values can be non-zero. With a face value of 100.00 and a
            // payment of 95.00, discount plus rebate is 5.00 and fine plus interest is 0. With a
            // payment of 103.00, they are 0 and 3.00.
            var valorDescontoMaisAbatimento = valorNominalDoTitulo > transacaoDePagamento.ValorDoPagamento 
                ? valorNominalDoTitulo - transacaoDePagamento.ValorDoPagamento 
                : 0;
            
            // When the face value equals the payment, as in the fallback case, both differences
            // are 0.
            var valorMultaMaisJuros = valorNominalDoTitulo < transacaoDePagamento.ValorDoPagamento 
                ? transacaoDePagamento.ValorDoPagamento - valorNominalDoTitulo 
                : 0;
            
            // DataDeVencimento and DataDoPagamento are copied separately from the transaction. The
            // face-value difference does not depend on either date.
            var segmentoDetalheJ = new Sicoob240SegmentoJ
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistroNoLote = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                CodigoDeInstrucaoParaMovimento =
                    ConverterParaCodigoDeInstrucaoDeMovimento(transacaoDePagamento.CodigoDeInstrucaoDeMovimento),
                CodigoDeBarras = transacaoDePagamento.CodigoDeBarras.RemovaSimbolos().EmMaiusculo(),
                NomeDoCedente = transacaoDePagamento.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                DataDeVencimento = transacaoDePagamento.DataDeVencimento,
                ValorNominalDoTitulo = valorNominalDoTitulo,
                ValorDescontoMaisAbatimento = valorDescontoMaisAbatimento,
                ValorMultaMaisJuros = valorMultaMaisJuros,
                DataDoPagamento = transacaoDePagamento.DataDePagamento,
                ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,
                CodigoDaMoeda = CodigoMoeda,
                NumeroDoDocumentoCliente =
                    transacaoDePagamento.SeuNumero.RemovaSimbolos().EmMaiusculo()
            };
            // The barcode field must never go out blank. A missing barcode is sent as 44 zeros.
            segmentoDetalheJ.CodigoDeBarras = string.IsNullOrEmpty(segmentoDetalheJ.CodigoDeBarras) ? new String('0' ,44) : segmentoDetalheJ.CodigoDeBarras;
            return segmentoDetalheJ;
        }

        /// <summary>
        /// Registration type for headers and beneficiary fields: CPF is 1 and CNPJ is 2. Any other
        /// registration type throws.
        /// </summary>
        private int ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico tipoDeInscricao)
        {
            // Used by the file header, lot header, segment B, Pix segment B and J52 fields. Only
            // the tax segments use the reversed mapping below.
            switch (tipoDeInscricao)
            {
                case Cpf:
                    return 1;

                case Cnpj:
                    return 2;

                // The thrown exception names the parameter and carries the rejected value.
                default: throw new ArgumentOutOfRangeException(nameof(tipoDeInscricao), tipoDeInscricao, null);
            }
        }
        /// <summary>
        /// The tax segments use the reverse of ObterTipoDeInscricao: CPF is 2 and CNPJ is 1 here,
        /// against 1 and 2 in the file and lot headers. Swapping the two helpers swaps the codes.
        /// </summary>
        private int ObterTipoDeInscricaoContribuinteTributo(EnumTipoDeInscricaoGenerico tipoDeInscricao)
        {
            // Called by segment N2 and by the GPS type helper for code 0. Any type other than CPF
            // or CNPJ throws.
            switch (tipoDeInscricao)
            {
                case Cpf:
                    return 2;

                case Cnpj:
                    return 1;

                default: throw new ArgumentOutOfRangeException(nameof(tipoDeInscricao), tipoDeInscricao, null);
            }
        }
        /// <summary>
        /// Any modality not listed throws. A new modality routed to segment A must be added here,
        /// or the whole file fails.
        /// </summary>
        private int ObterCodigoDaCamaraCompensacao(
            EnumModalidadesDePagamentoGenerico modalidadeDePagamento)
        {
            // Segment A is the only caller, so only modalities that reach segment A need a case
            // here. The others are listed with code 9 as well.
            switch (modalidadeDePagamento)
            {
                case EnumModalidadesDePagamentoGenerico.CreditoEmContaCorrente:
                case EnumModalidadesDePagamentoGenerico.CreditoEmContaRealTime:
                case EnumModalidadesDePagamentoGenerico.CreditoEmContaPoupanca:
                case EnumModalidadesDePagamentoGenerico.ChequeDeOrdemDePagamento:
                case EnumModalidadesDePagamentoGenerico.OrdemDePagamentoADisposição:
                    // These five modalities send chamber code 0.
                    return 0;
                case EnumModalidadesDePagamentoGenerico.DocCompe:
                    // DOC is the only modality with 700.
                    return 700;
                case EnumModalidadesDePagamentoGenerico.TedCip:
                    // The literal 018 is the integer 18; the leading zero has no effect.
                    return 018;
                case EnumModalidadesDePagamentoGenerico.TedStr:
                    // TED STR shares the TED CIP code, so segment A writes the same chamber code
                    // for both, even though they are in separate lots.
                    return 018;
                case EnumModalidadesDePagamentoGenerico.TituloBancarioTerceiros:
                case EnumModalidadesDePagamentoGenerico.TituloBancarioProprioBanco:
                case EnumModalidadesDePagamentoGenerico.ArrecadacaoFebraban:
                case EnumModalidadesDePagamentoGenerico.Gps:
                case EnumModalidadesDePagamentoGenerico.DarfNormal:
                case EnumModalidadesDePagamentoGenerico.DarfSimples:
                case EnumModalidadesDePagamentoGenerico.DareIcmsSp:
                case EnumModalidadesDePagamentoGenerico.TributosComCodigoDeBarras:
                case EnumModalidadesDePagamentoGenerico.PixQrCodeProprioBanco:
                case EnumModalidadesDePagamentoGenerico.PixQrCodeOutroBanco:
                case EnumModalidadesDePagamentoGenerico.PixTransferenciaProprioBanco:
                case EnumModalidadesDePagamentoGenerico.PixTransferenciaOutroBanco:
                case EnumModalidadesDePagamentoGenerico.PagamentoDeConcessionarias:
                case EnumModalidadesDePagamentoGenerico.PagamentoDeTributosSemCodigoDeBarrasEFgts:
                case EnumModalidadesDePagamentoGenerico.IptuIssOutrosTributosMunicipais:
                case EnumModalidadesDePagamentoGenerico.Darj:
                case EnumModalidadesDePagamentoGenerico.Gare:
                case EnumModalidadesDePagamentoGenerico.Ipva:
                case EnumModalidadesDePagamentoGenerico.Dpvat:
                case EnumModalidadesDePagamentoGenerico.Fgts:
                case EnumModalidadesDePagamentoGenerico.Gnre:
                    // Bank slips, Pix, barcode taxes and utilities all send 9.
                    return 9;
            }
            throw new Exception($"Modalidade de Pagamento {modalidadeDePagamento} não convertida para Banco Sicoob");
        }

        /// <summary>
        /// Both AutorizaAgendamento and ReAutorizarAgendamento map to "11". Any other instruction
        /// throws and stops generation of the whole file.
        /// </summary>
        private static string ConverterParaCodigoDeInstrucaoDeMovimento(
            EnumCodigosDoMovimentoGenerico codigoDeInstrucaoDeMovimento)
        {
            // Segments A, J, O and N2 call this mapping. N1, J52 Pix and segment B never read the
            // instruction code.
            switch (codigoDeInstrucaoDeMovimento)
            {
                case EnumCodigosDoMovimentoGenerico.InclusaoDePagamento:
                    return "00";

                case EnumCodigosDoMovimentoGenerico.AutorizaAgendamento:
                    return "11";

                case EnumCodigosDoMovimentoGenerico.DesautorizaAgendamento:
                    // Revoking a scheduled payment is sent as "10".
                    return "10";

                case EnumCodigosDoMovimentoGenerico.ReAutorizarAgendamento:
                    return "11";

                case EnumCodigosDoMovimentoGenerico.ExclusaoDePagamento:
                    // Deleting a payment is sent as "99", the only code here outside the 00 to 11
                    // range.
                    return "99";

                default:
                    throw new Exception(string.Format(
                        "Instrucao de Movimento {0} não convertida para Instrucao De Movimento do Sicoob",
                        codigoDeInstrucaoDeMovimento));
            }
        }
        /// <summary>
        /// Virtual so that a derived generator can map movement types differently. Unmapped values
        /// throw.
        /// </summary>
        protected virtual int ConverterParaTipoDeMovimento(EnumTiposDeMovimentoGenerico tipoDeMovimento)
        {
            // Every segment that carries a movement type goes through this method, so an override
            // in a derived class changes it in all of them at once.
            switch (tipoDeMovimento)
            {
                case EnumTiposDeMovimentoGenerico.Alteracao:
                    return SicoobTipoDeMovimento.Alteracao;

                case EnumTiposDeMovimentoGenerico.Exclusao:
                    return SicoobTipoDeMovimento.Exclusao;

                case EnumTiposDeMovimentoGenerico.Inclusao:
                    return SicoobTipoDeMovimento.Inclusao;

                // The thrown message names the unmapped value, and no record is built for that
                // payment.
                default:
                    throw new Exception(string.Format(
                        "Tipo de Movimento {0} não convertida para Tipo de Movimento do Santander", tipoDeMovimento));
            }
        }
        /// <summary>
        /// TED CIP and TED STR resolve to the same two codes, and only the consolidated form
        /// TedOutraTitularidade selects the different-holder variant. Unlisted modalities throw.
        /// </summary>
        private EnumFormaPagamentoSicoob? ConverterParaLancamento(
            EnumModalidadesDePagamentoGenerico modalidadesDePagamento,
            EnumFormaDePagamentoBancoPadraoConsolidado
                formaDePagamentoBancoPadraoConsolidado)
        {
            // The result is nullable but every case returns a value. The header builder then
            // converts it with To<int>.
            switch (modalidadesDePagamento)
            {
                case EnumModalidadesDePagamentoGenerico.CreditoEmContaCorrente:
                case EnumModalidadesDePagamentoGenerico.CreditoEmContaRealTime:
                    // Real-time credit and ordinary checking-account credit share one launch form,
                    // but the grouping key keeps them in separate lots.
                    return EnumFormaPagamentoSicoob.CreditoEmContaCorrente;

                case EnumModalidadesDePagamentoGenerico.CreditoEmContaPoupanca:
                    return EnumFormaPagamentoSicoob.CreditoEmContaPoupanca;

                case EnumModalidadesDePagamentoGenerico.DocCompe:
                    return EnumFormaPagamentoSicoob.Doc;


                case EnumModalidadesDePagamentoGenerico.TedCip:
                    // Any consolidated form other than TedOutraTitularidade, including an unset
                    // one, gives the same-holder code.
                    return formaDePagamentoBancoPadraoConsolidado ==
                           EnumFormaDePagamentoBancoPadraoConsolidado.TedOutraTitularidade
                        ? EnumFormaPagamentoSicoob.Ted
                        : EnumFormaPagamentoSicoob.TedMesmaTitularidade;

                case EnumModalidadesDePagamentoGenerico.TedStr:
                    return formaDePagamentoBancoPadraoConsolidado ==
                           EnumFormaDePagamentoBancoPadraoConsolidado.TedOutraTitularidade
                        ? EnumFormaPagamentoSicoob.Ted
                        : EnumFormaPagamentoSicoob.TedMesmaTitularidade;

                case EnumModalidadesDePagamentoGenerico.TituloBancarioTerceiros:
                    // Other-bank slips get their own launch form, distinct from own-bank slips, so
                    // the two never share a lot header.
                    return EnumFormaPagamentoSicoob.LiquidacaoDeTitulosDeOutrosBancos;
                
                case EnumModalidadesDePagamentoGenerico.OrdemDePagamentoADisposição:
                    return EnumFormaPagamentoSicoob.OrdemDePagamento;

                case EnumModalidadesDePagamentoGenerico.TituloBancarioProprioBanco:
                    return EnumFormaPagamentoSicoob.LiquidacaoDeTitulosDoProprioBanco;

                // Only DarfNormal has its own launch form. DarfSimples shares the barcode form
                // below.
                case EnumModalidadesDePagamentoGenerico.DarfNormal:
                    return EnumFormaPagamentoSicoob.TributoDarfNormal;

                case EnumModalidadesDePagamentoGenerico.Gps:
                case EnumModalidadesDePagamentoGenerico.DarfSimples:
                case EnumModalidadesDePagamentoGenerico.DareIcmsSp:
                case EnumModalidadesDePagamentoGenerico.TributosComCodigoDeBarras:
                case EnumModalidadesDePagamentoGenerico.PagamentoDeConcessionarias:
                case EnumModalidadesDePagamentoGenerico.IptuIssOutrosTributosMunicipais:
                case EnumModalidadesDePagamentoGenerico.Darj:
                case EnumModalidadesDePagamentoGenerico.Gare:
                case EnumModalidadesDePagamentoGenerico.Ipva:
                case EnumModalidadesDePagamentoGenerico.Dpvat:
                case EnumModalidadesDePagamentoGenerico.Fgts:
                case EnumModalidadesDePagamentoGenerico.Gnre:
                    // These modalities all share one launch form, even though their lots come from
                    // different builders: barcode taxes, utilities and FGTS.
                    return EnumFormaPagamentoSicoob.PagamentoDeContasETributosComCodigoDeBarras;

                // This modality is sent as the GPS launch form. Its lots are the ones built by
                // AdicioneLoteERegistrosTributosGpsSemCodigoDeBarras.
                case EnumModalidadesDePagamentoGenerico.PagamentoDeTributosSemCodigoDeBarrasEFgts:
                    return EnumFormaPagamentoSicoob.TributoGps;

                case EnumModalidadesDePagamentoGenerico.PixQrCodeProprioBanco:
                case EnumModalidadesDePagamentoGenerico.PixQrCodeOutroBanco:
                    // Both QR code modalities share the dynamic QR code form.
                    return EnumFormaPagamentoSicoob.PixQRCodeDinamico;

                case EnumModalidadesDePagamentoGenerico.PixTransferenciaProprioBanco:
                case EnumModalidadesDePagamentoGenerico.PixTransferenciaOutroBanco:
                    return EnumFormaPagamentoSicoob.PixTransferencia;
            }
            // Reached for any modality not listed, such as one added to a lot filter without a
            // case here. The lot header is never built.
            throw new Exception(
                $"Modalidade de Pagamento {modalidadesDePagamento} não convertida para forma de lançamento");
        }

        /// <summary>
        /// The barcode is cut to its first 44 characters after symbols are removed. A barcode
        /// shorter than 44 characters makes Substring throw.
        /// </summary>
        private Sicoob240SegmentoO ObterRegistroDeSegmentoO(Sicoob240HeaderLote headerDoLote,
            int numeroSequencialDoLote,
            TransacaoDePagamento transacaoDePagamento) =>
            new Sicoob240SegmentoO
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistroDoLote = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                CodigoDaInstrucaoParaMovimento =
                    ConverterParaCodigoDeInstrucaoDeMovimento(transacaoDePagamento.CodigoDeInstrucaoDeMovimento),
                CodigoDeBarras = transacaoDePagamento.CodigoDeBarras.RemovaSimbolos().EmMaiusculo().Substring(0,44),
                DataDeVencimento = transacaoDePagamento.DataDePagamento,
                ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,
                NumeroDoDocumentoNaEmpresa =
                    transacaoDePagamento.SeuNumero.RemovaSimbolos().EmMaiusculo(),
                NomeDaConcessionaria = ObterNomeConcessionaria(transacaoDePagamento),
                DataDoPagamento = transacaoDePagamento.DataDePagamento
            };

        /// <summary>
        /// FGTS lots leave the utility name empty. Every other modality sends the payee name
        /// without accents or symbols.
        /// </summary>
        private string ObterNomeConcessionaria(TransacaoDePagamento transacaoDePagamento)
        {
            // The comparison is by modality. Utility and barcode tax payments send
            // NomeDoFavorecido, which, unlike the other names in this class, is not upper-cased.
            return transacaoDePagamento.ModalidadeDePagamento == EnumModalidadesDePagamentoGenerico.Fgts
                ? string.Empty
                : transacaoDePagamento.NomeDoFavorecido.RemoverAcentos().RemovaSimbolos();
        }
        /// <summary>
        /// Builds lots of barcode taxes, with one segment O per payment, layout 012 and service
        /// type 22.
        /// </summary>
        private void AdicioneLoteERegistrosTributosEImpostosComCodigoDeBarras(ICollection<object> listaDeRegistros)
        {
            // The lot layout, service type and detail segment are shared by all these tax
            // modalities. Each modality still gets its own lot through the grouping key.
            var tiposDeServicosParaTratar = new[]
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
                EnumModalidadesDePagamentoGenerico.TributosComCodigoDeBarras,
                EnumModalidadesDePagamentoGenerico.IptuIssOutrosTributosMunicipais,
            };
            // An array that lists a modality twice filters the same way as one that lists it once,
            // because Contains only asks whether the value is present.
            var transacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(tiposDeServicosParaTratar);

            if (!transacoesDePagamento.Any())
                return;

            // SegmentoDeBoleto is not part of this key, so payments that differ only in that field
            // share a lot.
            var transacoes = transacoesDePagamento.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.TipoDePagamento,
                c.FormaDePagamentoBancoPadraoConsolidado
            }).ToList();

            foreach (var transacao in transacoes)
            {
                // The header draws the next lot number before the tax overrides are applied.
                var registroHeaderDoLote = ObterRegistroHeaderDoLote(transacao.Key.ModalidadeDePagamento,
                    transacao
                        .Key.TipoDePagamento,
                    transacao
                        .Key
                        .FormaDePagamentoBancoPadraoConsolidado
                );
                // Same header overrides as the other tax lots: layout 012 and service type 22.
                registroHeaderDoLote.LayoutDoLote = "012";
                registroHeaderDoLote.TipoDeServico = "22".To<int>();
                listaDeRegistros.Add(registroHeaderDoLote);
                var numeroSequencialDoLote = 1;
                var quantidadeDeRegistrosNoLote = 1;
                decimal somatarioDeRegistrosDoLote = 0;
                foreach (var transacaoDePagamento in transacao.ToList())
                {
                    // Segment O puts DataDePagamento into its due-date field as well as its
                    // payment-date field, so the transaction's DataDeVencimento is never read
                    // here.
                    var registroDeSegmentoO = ObterRegistroDeSegmentoO(registroHeaderDoLote,
                        numeroSequencialDoLote,
                        transacaoDePagamento);
                    listaDeRegistros.Add(registroDeSegmentoO);
                    quantidadeDeRegistrosNoLote++;
                    numeroSequencialDoLote++;
                    // The lot total is the plain sum of payment amounts, one per segment O.
                    somatarioDeRegistrosDoLote += transacaoDePagamento.ValorDoPagamento;
                }
                var registroTrailerDoLote = ObterRegistroTrailerDoLote(registroHeaderDoLote.LoteDeServico,
                    quantidadeDeRegistrosNoLote,
                    somatarioDeRegistrosDoLote);
                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }

        /// <summary>
        /// Builds utility payment lots, with one segment O per payment, using the same header
        /// overrides as the tax lots.
        /// </summary>
        private void AdicioneLoteERegistrosPagamentoConcessionarias(ICollection<object> listaDeRegistros)
        {
            var transacoesDesseRegistro = new[]
            {
                EnumModalidadesDePagamentoGenerico.PagamentoDeConcessionarias
            };

            // Only PagamentoDeConcessionarias is taken. Its launch form is the same barcode form
            // used by the tax lots.
            var transacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);
            if (!transacoesDePagamento.Any())
                return;

            var transacoes = transacoesDePagamento.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.TipoDePagamento,
                c.FormaDePagamentoBancoPadraoConsolidado
            }).ToList();

            foreach (var transacao in transacoes)
            {
                var registroHeaderDoLote = ObterRegistroHeaderDoLote(transacao.Key.ModalidadeDePagamento,
                    transacao
                        .Key.TipoDePagamento,
                    transacao
                        .Key
                        .FormaDePagamentoBancoPadraoConsolidado
                );
                // Utility payments share segment O with the barcode taxes but form separate lots,
                // because they are filtered by a different modality.
                registroHeaderDoLote.LayoutDoLote = "012";
                registroHeaderDoLote.TipoDeServico = "22".To<int>();
                listaDeRegistros.Add(registroHeaderDoLote);
                var numeroSequencialDoLote = 1;
                var quantidadeDeRegistrosNoLote = 1;
                decimal somatarioDeRegistrosDoLote = 0;
                foreach (var transacaoDePagamento in transacao.ToList())
                {
                    // Segment O sends the payee name as the utility name, because the FGTS
                    // exception in ObterNomeConcessionaria never applies here.
                    var registroDeSegmentoO = ObterRegistroDeSegmentoO(registroHeaderDoLote,
                        numeroSequencialDoLote,
                        transacaoDePagamento);
                    listaDeRegistros.Add(registroDeSegmentoO);
                    quantidadeDeRegistrosNoLote++;
                    numeroSequencialDoLote++;
                    // Trailer counting matches the other single-segment lots: n payments pass 1 +
                    // n, and the trailer records n + 2.
                    somatarioDeRegistrosDoLote += transacaoDePagamento.ValorDoPagamento;
                }
                var registroTrailerDoLote = ObterRegistroTrailerDoLote(registroHeaderDoLote.LoteDeServico,
                    quantidadeDeRegistrosNoLote,
                    somatarioDeRegistrosDoLote);
                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }
    }
}
