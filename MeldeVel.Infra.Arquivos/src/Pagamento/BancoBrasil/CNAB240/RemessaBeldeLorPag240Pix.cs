/*
 * Builds the records of a CNAB 240 payment remittance file in the Pix-capable layout, from the
 * payer, account and payment list held in ContaCorrente, as FileHelpers record objects for the
 * engine created here. CrieListaDeRegistros adds the file header, then one family of batches per
 * payment kind, then the file trailer. Each family method filters the payments by modality, groups
 * them, and writes a batch header, its detail segments and a batch trailer for each group. The
 * count and sum for that trailer are kept as the segments are added. Batch numbers come from one
 * counter field that every batch header built by the instance advances, and each detail copies its
 * batch number from its header. Small converter methods turn the generic enums into the bank's
 * codes, and most of them throw on a value they do not map.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.BancoBrasil.CNAB240
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;
    using System.Linq;
    using FileHelpers;
    using Infra.Arquivos.Arquivos;
    using Infra.Arquivos.Bancos;
    using Infra.Arquivos.Manipuladores;
    using Infra.Arquivos.Pagamento;
    using Infra.Arquivos.Pagamento.BancoBrasil.CNAB240.Enumeradores;
    using Infra.Arquivos.Pagamento.BancoBrasil.CNAB240.Registros;
    using Infra.Arquivos.Pagamento.BancoBrasil.CNAB240.Registros.Lote1;
    using Infra.Arquivos.Pagamento.BancoBrasil.CNAB240.Registros.Lote2;
    using Infra.Arquivos.Pagamento.BancoBrasil.CNAB240.Registros.Lote3;
    using Infra.Arquivos.Pagamento.BancoBrasil.CNAB240.Registros.Lote4;
    using Infra.Arquivos.Pagamento.BancoBrasil.CNAB240.Registros.Retorno;
    using Infra.Arquivos.Pagamento.CNAB240;
    using Infra.Arquivos.Pagamento.Enums;
    using Infra.Tipos.Extensoes;

    /// <summary>
    /// ContaCorrente and LayoutBancario are members of BaseGeradorDeArquivoDeRemessa. Every builder
    /// in this class reads the payer (Sacado), the account, the remittance data and
    /// ListaDePagamentos from ContaCorrente. The only state of its own is the batch counter, which
    /// lives as long as the instance.
    /// </summary>
    public class RemessaBeldeLorPag240Pix : BaseGeradorDeArquivoDeRemessa
    {
        /// <summary>
        /// Number of the last batch header built, 0 before the first one. Only
        /// ObterProximoNumeroDeLoteDeServico changes it, and each batch header and batch trailer
        /// reads the value it produced.
        /// </summary>
        private int _codigoSequencialParaLoteDeServico;
        /// <summary>
        /// Separator used by ObterFinalidade on purposes such as "10-TEXT". Only the text before
        /// the first hyphen is kept as the code.
        /// </summary>
        private const char CaractereHifen = '-';
        /// <summary>
        /// Longest numeric purpose kept when the purpose has to be split. A longer leading part is
        /// cut to its first 5 characters.
        /// </summary>
        private const int TamanhoFinalidadeLayout = 5;
        /// <summary>
        /// Written by ObterOutrasInformacao2 into Informacao2 of the A segment, for savings credits
        /// only.
        /// </summary>
        private const string CodigoParaCreditoEmContaPoupanca = "11";
        private const string stringZero = "0";

        public RemessaBeldeLorPag240Pix()
        {
            // Set in the constructor, so the layout object exists before either override is called
            // on the instance.
            LayoutBancario = new BancoBrasilPag240PixLayout();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // The engine can only write objects whose type is listed here. Any record type that a
            // builder adds to the list needs an entry in this call, or writing that record fails.
            // The list names headers, trailers and every segment type, A, B, B with Pix key, C, J,
            // J52, J52 with Pix key, N1 to N8, O, W1, W for GRU and Z.
            return new MultiRecordEngine(
                typeof(BancoBrasilPag240PixHeaderArquivo),
                typeof(BancoBrasilPag240PixTrailerDeArquivo),
                typeof(BancoBrasilPag240PixHeaderLote),
                typeof(BancoBrasilPag240PixTrailerDeLote),
                typeof(BancoBrasilPag240PixSegmentoA),
                typeof(BancoBrasilPag240PixSegmentoB),
                typeof(BancoBrasilPag240PixSegmentoBChavePix),
                typeof(BancoBrasilPag240PixSegmentoC),
                typeof(BancoBrasilPag240PixSegmentoJ),
                typeof(BancoBrasilPag240PixSegmentoJ52),
                typeof(BancoBrasilPag240PixSegmentoJ52ChavePix),
                typeof(BancoBrasilPag240PixSegmentoN1),
                typeof(BancoBrasilPag240PixSegmentoN2),
                typeof(BancoBrasilPag240PixSegmentoN3),
                typeof(BancoBrasilPag240PixSegmentoN4),
                typeof(BancoBrasilPag240PixSegmentoN5),
                typeof(BancoBrasilPag240PixSegmentoN6),
                typeof(BancoBrasilPag240PixSegmentoN7),
                typeof(BancoBrasilPag240PixSegmentoN8),
                typeof(BancoBrasilPag240PixSegmentoO),
                typeof(BancoBrasilPag240PixSegmentoW1),
                typeof(BancoBrasilPag240PixSegmentoWGru),
                typeof(BancoBrasilPag240PixSegmentoZ));
        }

        /// <summary>
        /// The file header comes first and the file trailer last. The trailer counts the records
        /// added before it, so this order must stay.
        /// </summary>
        protected override IEnumerable CrieListaDeRegistros()
        {
            // A new list is made on each call, but the batch counter is not cleared. Only the
            // records start from empty, and batch numbers carry on from any earlier call on the
            // same instance.
            var listaDeRegistros = new List<object>();
            AdicioneHeader(listaDeRegistros);
            // Every batch family runs here, and a family with no matching payment adds nothing.
            // With an empty ListaDePagamentos the list ends as the file header plus the file
            // trailer, and the trailer then reports 0 batches and 2 records.
            AdicioneDetalheDeSegmento(listaDeRegistros);
            AdicioneTrailer(listaDeRegistros);

            return listaDeRegistros;
        }

        /// <summary>
        /// This call order sets the order of batches in the file and the numbers they get. Changing
        /// the order renumbers every later batch.
        /// </summary>
        private void AdicioneDetalheDeSegmento(List<object> listaDeRegistros)
        {
            // Credit, DOC, TED and cheque payments are written first. When any exist, batch 1
            // belongs to this family.
            AdicioneLoteERegistrosCreditoEmContaCorrenteDocTed(listaDeRegistros);

            // Pix transfers follow. Their batch numbers start after the last credit batch.
            AdicionaLoteERegistrosTransferenciaPix(listaDeRegistros);

            // Payment orders at disposal come third.
            AdicioneLoteERegistrosOrdemDePagamentoADisposicao(listaDeRegistros);

            // Bank slip batches with J and optional J52 segments.
            AdicioneLoteERegistrosTitulosDeCobranca(listaDeRegistros);

            // Pix QR Code batches reuse the J segment and always add the J52 carrying the Pix
            // link.
            AdicioneLoteERegistrosPixQrCode(listaDeRegistros);

            // Utility payments, with O segments only.
            AdicioneLoteERegistrosPagamentoConcessionaria(listaDeRegistros);

            // Taxes with a barcode. FGTS and GRU modalities are included here and add a W segment
            // after each O.
            AdicioneLoteERegistrosPagamentoTributosComCodigoBarras(listaDeRegistros);

            // DARF without a barcode, with N2 segments.
            AdicioneLoteERegistrosPagamentoTributosSemCodigoBarrasDarf(listaDeRegistros);

            // GPS and GARE both read the PagamentoDeTributosSemCodigoDeBarrasEFgts modality and
            // split it by consolidated form. All GPS batches therefore come before all GARE
            // batches.
            AdicioneLoteERegistrosPagamentoTributosSemCodigoBarrasGps(listaDeRegistros);

            // Last family. After it, AdicioneTrailer counts every batch header written above.
            AdicioneLoteERegistrosPagamentoTributosGare(listaDeRegistros);
        }

        /// <summary>
        /// Writes GARE batches. It selects the same modality as the GPS method and then keeps only
        /// the GARE forms. Groups of that modality with any other form get no batch from this
        /// method.
        /// </summary>
        private void AdicioneLoteERegistrosPagamentoTributosGare(List<object> listaDeRegistros)
        {
            // Single modality. The GARE forms are picked further down, from the group key.
            var modalidadesDesseRegistro = new[] { EnumModalidadesDePagamentoGenerico.PagamentoDeTributosSemCodigoDeBarrasEFgts };
            var transacoesDesseRegistro = this.ContaCorrente.ListaDePagamentos.Where(c =>
                modalidadesDesseRegistro.Contains(c.ModalidadeDePagamento)).ToList();
            // With no payment of this modality, no header is built and the batch counter does not
            // move. Numbering of the batches that follow is unaffected.
            if (!transacoesDesseRegistro.Any()) return;

            // Anonymous-type keys compare by value, so each distinct combination of the four
            // fields becomes one batch. SegmentoDeBoleto is part of the key but is not passed to
            // the header, so payments that differ only in it still get separate batches. GroupBy
            // yields groups in order of each key's first appearance in ListaDePagamentos, and that
            // order sets the batch numbers.
            var transacoesGrupadas = transacoesDesseRegistro.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.TipoDePagamento,
                c.SegmentoDeBoleto,
                c.FormaDePagamentoBancoPadraoConsolidado
            }).ToList();

            var tributosGare = new List<EnumFormaDePagamentoBancoPadraoConsolidado>
            {
                EnumFormaDePagamentoBancoPadraoConsolidado.TributoGareSpIcms,
                EnumFormaDePagamentoBancoPadraoConsolidado.TributoGareSpDr,
                EnumFormaDePagamentoBancoPadraoConsolidado.TributoGareSpItCmd
            };
            // Groups whose form is not one of the three GARE forms are skipped here. They are
            // handled elsewhere or not at all.
            foreach (var transacaoGrupada in transacoesGrupadas.Where(c =>
                tributosGare.Contains(c.Key.FormaDePagamentoBancoPadraoConsolidado)))
            {
                // The batch header converts the form through
                // ConverterFormaDePagamentoTributoBanco. Only TributoGps and the three GARE forms
                // map; any other form throws there and stops the file.
                var header = ObterRegistroHeaderDoLote(
                    transacaoGrupada.Key.ModalidadeDePagamento,
                    transacaoGrupada.Key.TipoDePagamento,
                    "043",
                    transacaoGrupada.Key.FormaDePagamentoBancoPadraoConsolidado);

                // The header is added before its segments, so it comes first within the batch, and
                // the trailer closes the batch.
                listaDeRegistros.Add(header);

                // Each batch starts with sequence 1, and the count starts at 1 to include the
                // header. The sum only adds ValorDoPagamento.
                var sequencialDoRegistroNoLote = 1;
                var quantidadeDeRegistrosNoLote = 1;
                var somatorioDosRegistrosNoLote = 0m;
                // Within a group, GroupBy keeps the order the payments had in ListaDePagamentos,
                // so the segment sequence numbers follow that order.
                var transacoes = transacaoGrupada.ToList();
                foreach (var transacao in transacoes)
                {
                    // One N4 per payment and no other segment. Example: 3 payments make a header,
                    // three N4 with sequences 1 to 3, and a trailer. The count passed is 4 and the
                    // trailer writes 5.
                    var registroGare = ObterRegistroDeSegmentoGare(
                        header,
                        sequencialDoRegistroNoLote,
                        transacao);

                    listaDeRegistros.Add(registroGare);

                    quantidadeDeRegistrosNoLote++;
                    sequencialDoRegistroNoLote++;
                    // N4 writes ValorDoPagamento as its total too, so the trailer sum equals the
                    // sum of the totals in this batch.
                    somatorioDosRegistrosNoLote += transacao.ValorDoPagamento;
                }

                // The header is passed only for its LoteDeServico, so the trailer carries the same
                // batch number as the header and segments.
                var trailerDoLote = ObterRegistroTrailerDeLote(
                    header,
                    quantidadeDeRegistrosNoLote,
                    somatorioDosRegistrosNoLote);

                // The next group, if any, builds a new header and so takes the next batch number.
                listaDeRegistros.Add(trailerDoLote);
            }
        }

        /// <summary>
        /// Writes GPS batches. These come from the same modality as GARE but only for the
        /// TributoGps form. Service type and launch form are overwritten after the header is built.
        /// </summary>
        private void AdicioneLoteERegistrosPagamentoTributosSemCodigoBarrasGps(List<object> listaDeRegistros)
        {
            // Same selection as the GARE method. The two methods differ only in the form filter,
            // the layout version and the segment they write.
            var modalidadesDesseRegistro = new[] { EnumModalidadesDePagamentoGenerico.PagamentoDeTributosSemCodigoDeBarrasEFgts };
            var transacoesDesseRegistro = this.ContaCorrente.ListaDePagamentos.Where(c =>
                modalidadesDesseRegistro.Contains(c.ModalidadeDePagamento)).ToList();
            // An early return here keeps GPS from consuming any batch number.
            if (!transacoesDesseRegistro.Any()) return;

            // Same four-field key as GARE. Each distinct TipoDePagamento inside TributoGps gets
            // its own batch.
            var transacoesGrupadas = transacoesDesseRegistro.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.TipoDePagamento,
                c.SegmentoDeBoleto,
                c.FormaDePagamentoBancoPadraoConsolidado
            }).ToList();

            var tributoGps = new List<EnumFormaDePagamentoBancoPadraoConsolidado>
            {
                EnumFormaDePagamentoBancoPadraoConsolidado.TributoGps
            };
            foreach (var transacaoGrupada in transacoesGrupadas.Where(c =>
                tributoGps.Contains(c.Key.FormaDePagamentoBancoPadraoConsolidado)))
            {
                // Layout version 012, the same as the DARF and barcode tax batches, while GARE
                // uses 043.
                var header = ObterRegistroHeaderDoLote(
                    transacaoGrupada.Key.ModalidadeDePagamento,
                    transacaoGrupada.Key.TipoDePagamento,
                    "012",
                    transacaoGrupada.Key.FormaDePagamentoBancoPadraoConsolidado);
                // Replaces the service type derived from TipoDePagamento. A supplier or salary
                // payment of this kind is still written as Diversos.
                header.TipoDoServico = EnumTipoDeServico.Diversos.To<int>();
                // Sets the launch form to Gps explicitly. ConverterParaLancamento also yields Gps
                // for a TributoGps group.
                header.FormaDeLancamento = EnumFormaDePagamento.Gps.To<int>();

                listaDeRegistros.Add(header);

                var sequencialDoRegistroNoLote = 1;
                var quantidadeDeRegistrosNoLote = 1;
                var somatorioDosRegistrosNoLote = 0m;
                var transacoes = transacaoGrupada.ToList();
                foreach (var transacao in transacoes)
                {
                    // One N1 per payment. Its sequence is the counter value before the increments
                    // below, so the first N1 is 1.
                    var registroN1 = ObterRegistroDeSegmentoN1Gps(
                        header,
                        sequencialDoRegistroNoLote,
                        transacao);

                    listaDeRegistros.Add(registroN1);

                    quantidadeDeRegistrosNoLote++;
                    sequencialDoRegistroNoLote++;
                    // The sum uses ValorDoPagamento, while the N1 total field is filled from
                    // ValorDoDocumento.
                    somatorioDosRegistrosNoLote += transacao.ValorDoPagamento;
                }

                // Count is 1 plus one per payment, and the trailer adds 1. Example: 2 payments
                // pass 3 and write 4.
                var trailerDoLote = ObterRegistroTrailerDeLote(
                    header,
                    quantidadeDeRegistrosNoLote,
                    somatorioDosRegistrosNoLote);

                listaDeRegistros.Add(trailerDoLote);
            }
        }

        /// <summary>
        /// Builds the GPS N1 segment. The contributor defaults to the payer's own data. When the
        /// beneficiary is a third party, the type, registration and name are replaced with the
        /// third party's data.
        /// </summary>
        private BancoBrasilPag240PixSegmentoN1 ObterRegistroDeSegmentoN1Gps(
            BancoBrasilPag240PixHeaderLote headerDoLote,
            int numeroSequencialDoLote,
            TransacaoDePagamento transacaoDePagamento)
        {
            // ValorPrevistoDoPagamentoDoInss is principal minus other entities. Example: principal
            // 1000.00 with other entities 150.00 gives 850.00. Monetary update takes ValorDaMora,
            // the competence takes DataReferencia, and the tribute code is the Gps enum value as
            // text. The contributor type and identification come from the two tax helpers, which
            // fall back from the transaction to the payer.
            var registroDeSegmentoN1 =
                new BancoBrasilPag240PixSegmentoN1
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

            // BeneficiarioTerceiro is the only switch. Without it, every contributor field keeps
            // the payer-based values set above.
            if (!transacaoDePagamento.BeneficiarioTerceiro)
            {
                return registroDeSegmentoN1;
            }

            // A third-party registration type other than CPF or CNPJ throws
            // ArgumentOutOfRangeException.
            registroDeSegmentoN1.TipoDeIdentificacaoDoContribuinte = ObterTipoDeInscricaoContribuinteTributos(transacaoDePagamento.TipoInscricaoTerceiro).To<int>().ToString();
            // The third party's registration is cleaned of accents, spaces and symbols but not
            // padded to 14, unlike the value from ObterInscricaoTributosSemCodigoDeBarras. A null
            // InscricaoTerceiro leaves the field null.
            registroDeSegmentoN1.IdentificacaoDoContribuinte = transacaoDePagamento.InscricaoTerceiro?.RemoverAcentos().RemovaEspacos().RemovaSimbolos();
            // A null NomeDoTerceiro leaves the name null. It does not fall back to the payer's
            // name.
            registroDeSegmentoN1.NomeDoContribuinte = transacaoDePagamento.NomeDoTerceiro?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            return registroDeSegmentoN1;
        }

        /// <summary>
        /// Returns the contributor identification as a 14-character field, in this order:
        /// installment or notification number, then the CEI code when IdentificacaoContribuite is
        /// 4, then the transaction's own registration, and finally the payer's CPF/CNPJ.
        /// </summary>
        private string ObterInscricaoTributosSemCodigoDeBarras(TransacaoDePagamento transacaoDePagamento)
        {
            // Trim makes a value made only of spaces count as absent, so it falls through to the
            // CEI and registration checks below.
            if (!string.IsNullOrEmpty(transacaoDePagamento.NumeroParcelaNotificacao?.Trim()))
            {
                // When IdentificacaoContribuite is not 0 the value is zero-padded on the left to
                // 14. When it is 0 it is space-padded on the right. Example: "12345" becomes
                // "00000000012345" or "12345         ".
                return transacaoDePagamento.IdentificacaoContribuite != 0 ?
                    transacaoDePagamento.NumeroParcelaNotificacao?.RemovaSimbolos().RemovaEspacos().PadLeft(14, '0') :
                    transacaoDePagamento.NumeroParcelaNotificacao?.RemovaSimbolos().RemovaEspacos().PadRight(14, ' ');
            }

            // The CEI code is returned without padding or symbol removal.
            if (transacaoDePagamento.IdentificacaoContribuite == 4)
            {
                return ContaCorrente.Sacado.CodigoCei;
            }

            // A null InscricaoDoContribuinte makes the ?. chain give null, which IsNullOrEmpty
            // treats as empty, so the payer's registration is used next.
            if (!string.IsNullOrEmpty(transacaoDePagamento.InscricaoDoContribuinte?.RemovaSimbolos()))
            {
                // A CPF is padded on the right with spaces. Any other registration is padded on
                // the left with zeros. Example: a CNPJ of 14 digits stays unchanged, and a CPF of
                // 11 digits gets 3 trailing spaces.
                return transacaoDePagamento.TipoInscricaoContribuinte != EnumTipoDeInscricaoGenerico.Cpf ?
                    transacaoDePagamento.InscricaoDoContribuinte?.RemovaSimbolos().RemovaEspacos().PadLeft(14, '0') :
                        transacaoDePagamento.InscricaoDoContribuinte?.RemovaSimbolos().RemovaEspacos().PadRight(14, ' ');
            }

            // Last fallback, the payer's CnpjCpf. It is padded by the payer's own type with the
            // same CPF and other rule. A null CnpjCpf gives null.
            return ContaCorrente.Sacado.TipoDeInscricao != EnumTipoDeInscricaoGenerico.Cpf ?
                ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos().RemovaEspacos().PadLeft(14, '0') :
                ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos().RemovaEspacos().PadRight(14, ' ');
        }

        /// <summary>
        /// Picks the contributor registration type. IdentificacaoContribuite values -1 and -2 mean
        /// it was not given, so the transaction's registration type is tried next, and then the
        /// payer's type.
        /// </summary>
        private string ObterTipoInscricaoTributosSemCodigoDeBarras(TransacaoDePagamento transacaoDePagamento)
        {
            // Any IdentificacaoContribuite other than -1 and -2 is treated as a generic
            // registration type number and mapped. A number with no case in
            // ObterTipoDeInscricaoContribuite throws there.
            if (!new[] { -1, -2 }.Contains(
                transacaoDePagamento.IdentificacaoContribuite))
                return ObterTipoDeInscricaoContribuite(transacaoDePagamento.IdentificacaoContribuite);

            // TipoInscricaoContribuinte is used only when it is neither NaoInformado nor Padrao.
            // Its int value goes through the same mapping as above.
            if (!new[] { EnumTipoDeInscricaoGenerico.NaoInformado, EnumTipoDeInscricaoGenerico.Padrao }.Contains(
                transacaoDePagamento.TipoInscricaoContribuinte))
                return ObterTipoDeInscricaoContribuite(transacaoDePagamento.TipoInscricaoContribuinte.To<int>());

            // The fallback passes only CPF and CNPJ. Any other payer registration type throws.
            return ObterTipoDeInscricaoContribuinteTributos(ContaCorrente.Sacado.TipoDeInscricao).ToString();
        }

        /// <summary>
        /// Maps the generic registration type to the tax layout code. Types without a case here,
        /// such as NaoInformado, throw with the type's description.
        /// </summary>
        private string ObterTipoDeInscricaoContribuite(int tipoInscricaoContribuinte)
        {
            // The int is cast directly to the enum. A number that matches no named case lands in
            // default and throws, so every value of IdentificacaoContribuite that reaches here
            // must be one of the eight listed types.
            var tipoDeInscricao = (EnumTipoDeInscricaoGenerico)tipoInscricaoContribuinte;
            switch (tipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cei:
                    return EnumTipoInscriacaoContibuinteBbTributos.CEI.To<int>().ToString();
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return EnumTipoInscriacaoContibuinteBbTributos.CNPJ.To<int>().ToString();
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return EnumTipoInscriacaoContibuinteBbTributos.CPF.To<int>().ToString();
                case EnumTipoDeInscricaoGenerico.Nb:
                    return EnumTipoInscriacaoContibuinteBbTributos.NB.To<int>().ToString();
                case EnumTipoDeInscricaoGenerico.NTitulo:
                    return EnumTipoInscriacaoContibuinteBbTributos.NTitulo.To<int>().ToString();
                case EnumTipoDeInscricaoGenerico.PisPasep:
                    return EnumTipoInscriacaoContibuinteBbTributos.NITPISPASEP.To<int>().ToString();
                case EnumTipoDeInscricaoGenerico.Referencia:
                    return EnumTipoInscriacaoContibuinteBbTributos.REFERENCIA.To<int>().ToString();
                case EnumTipoDeInscricaoGenerico.Debcad:
                    return EnumTipoInscriacaoContibuinteBbTributos.DEBCAD.To<int>().ToString();
                default:
                    // The exception carries the type's description text as its actual value, not
                    // the number.
                    throw new ArgumentOutOfRangeException("tipoInscricao", tipoDeInscricao.GetDescription(), null);
            }
        }

        /// <summary>
        /// Builds the GARE N4 segment. The receipt code is cut to exactly 4 characters. Example:
        /// "46" becomes "0046", and "123456" becomes "1234".
        /// </summary>
        private BancoBrasilPag240PixSegmentoN4 ObterRegistroDeSegmentoGare(
            BancoBrasilPag240PixHeaderLote headerDoLote,
            int numeroSequencialDoLote,
            TransacaoDePagamento transacaoDePagamento)
        {
            // The contributor type comes from the payer's registration type only, through
            // ObterTipoDeInscricaoContribuinteTributos, which throws for anything but CPF or CNPJ.
            // The identification comes from the ordered lookup in
            // ObterInscricaoTributosSemCodigoDeBarras. SeuNumero is copied without cleaning. The
            // tribute code maps the consolidated form again, giving Gare for the three GARE forms.
            // ValorDaReceita takes the principal and the total takes ValorDoPagamento. The state
            // registration loses symbols and spaces.
            var registroDeSegmentoGare = new BancoBrasilPag240PixSegmentoN4()
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistroNoLote = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                CodigoDaInstrucaoDeMovimento = ConverterParaCodigoDeInstrucaoDeMovimento(transacaoDePagamento.CodigoDeInstrucaoDeMovimento),
                DataDoPagamento = transacaoDePagamento.DataDePagamento,
                NumeroDoDocumentoEmpresa = transacaoDePagamento.SeuNumero,
                CodigoDaReceitaDoTributo = transacaoDePagamento.CodigoDaReceita.RemovaSimbolos().PadLeft(4, '0').Substring(0, 4),
                DataDeVencimento = transacaoDePagamento.DataDeVencimento,
                TipoDeIdentificacaoDoContribuinte = ObterTipoDeInscricaoContribuinteTributos(ContaCorrente.Sacado.TipoDeInscricao),
                IdentificacaoDoContribuinte = ObterInscricaoTributosSemCodigoDeBarras(transacaoDePagamento),
                PeriodoDeReferencia = transacaoDePagamento.DataReferencia,
                NomeDoContribuinte = ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                CodigoDeIdentificacaoDoTributo = ConverterFormaDePagamentoTributoBanco(transacaoDePagamento.FormaDePagamentoBancoPadraoConsolidado).To<int>(),
                ValorDaReceita = transacaoDePagamento.ValorPrincipal,
                ValorDoTotalDoPagamento = transacaoDePagamento.ValorDoPagamento,
                ValorDaMulta = transacaoDePagamento.ValorDaMulta,
                ValorDosJurosEncargos = transacaoDePagamento.ValorDaMora,
                NumeroDaParcela = transacaoDePagamento.NumeroParcelaNotificacao,
                DividaAtiva = transacaoDePagamento.DividaAtivaEtiqueta.ToString(),
                InscricaoEstadual = ContaCorrente.Sacado.InscricaoEstadual?.RemovaSimbolos().RemovaEspacos(),
            };

            // Returned without any third-party branch, unlike N1. A third-party beneficiary does
            // not change the contributor fields here.
            return registroDeSegmentoGare;
        }

        /// <summary>
        /// Builds the file header from the payer's account and registration data. Remittance date
        /// and time both come from the same DataEHoraDaRemessa value.
        /// </summary>
        private void AdicioneHeader(ICollection<object> listaDeRegistros)
        {
            // Convenio, agency, account and their check digits lose both symbols and spaces here,
            // while the batch header only removes symbols. The registration type throws for a
            // payer that is neither CPF nor CNPJ, which stops generation at the very first record.
            // Date and hour of generation both take the same value. The occurrence field is an
            // empty string padded to ten zeros.
            var regitroHeaderArquivo = new BancoBrasilPag240PixHeaderArquivo
            {
                TipoDeInscricaoDaEmpresa = ObterTipoDeInscricao(this.ContaCorrente.Sacado.TipoDeInscricao),
                NumeroDeInscricaoDaEmpresa = this.ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos().RemovaEspacos(),
                NumeroConvenio = this.ContaCorrente.NumeroDoConvenio.RemovaSimbolos().RemovaEspacos(),
                AgenciaMantenedoraDaConta = this.ContaCorrente.NumeroDaConta.NumeroDaAgencia.RemovaSimbolos().RemovaEspacos(),
                DigitoVerificadorDaAgencia = this.ContaCorrente.NumeroDaConta.DigitoVerificadorDaAgencia.RemovaSimbolos().RemovaEspacos(),
                NumeroDaContaCorrente = this.ContaCorrente.NumeroDaConta.NumeroDaConta.RemovaSimbolos().RemovaEspacos(),
                DigitoVerificadorConta = this.ContaCorrente.NumeroDaConta.DigitoVerificadorDaConta.RemovaSimbolos().RemovaEspacos(),
                NomeDaEmpresa = this.ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                CodigoDaRemessaOuRetorno = EnumTipoDeArquivo.Remessa.To<int>(),
                DataDeGeracaoDoArquivo = ContaCorrente.DataEHoraDaRemessa,
                HoraDeGeracaoDoArquivo = ContaCorrente.DataEHoraDaRemessa,
                NumeroSequencialDoArquivo = ContaCorrente.NumeroDaRemessa,
                CodigoOcorrencia = string.Empty.PadLeft(10, '0')
            };

            // Both QR Code modalities and both transfer modalities mark the file as Pix.
            var modalidadesDoPix = new List<EnumModalidadesDePagamentoGenerico>
                {
                    EnumModalidadesDePagamentoGenerico.PixQrCodeOutroBanco,
                    EnumModalidadesDePagamentoGenerico.PixQrCodeProprioBanco,
                    EnumModalidadesDePagamentoGenerico.PixTransferenciaProprioBanco,
                    EnumModalidadesDePagamentoGenerico.PixTransferenciaOutroBanco,
                };

            // The header is marked "Pix" only when at least one transaction uses one of the four
            // Pix modalities. Otherwise the field is left empty.
            var contemPix =
                ContaCorrente.ListaDePagamentos.Count(x =>
                    modalidadesDoPix.Contains(x.ModalidadeDePagamento)) > decimal.Zero;

            regitroHeaderArquivo.HeaderIdPix = contemPix ? "Pix" : string.Empty;

            // The file header is the first entry in the list. AdicioneTrailer counts it in the
            // total of records.
            listaDeRegistros.Add(regitroHeaderArquivo);
        }

        /// <summary>
        /// Writes credit, DOC, TED and cheque batches. Besides modality, type and form, the
        /// grouping also splits by the payee's account type and purpose. That is because both
        /// values decide the header's launch form.
        /// </summary>
        private void AdicioneLoteERegistrosCreditoEmContaCorrenteDocTed(
            ICollection<object> listaDeRegistros)
        {
            // Savings and real-time credits share this method with current account credits. The
            // header's launch form for each group is then chosen by ConverterParaLancamento from
            // the account type and purpose.
            var modalidadesDesseRegistro =
                new[]
                {
                    EnumModalidadesDePagamentoGenerico.CreditoEmContaCorrente,
                    EnumModalidadesDePagamentoGenerico.CreditoEmContaPoupanca,
                    EnumModalidadesDePagamentoGenerico.CreditoEmContaRealTime,
                    EnumModalidadesDePagamentoGenerico.DocCompe,
                    EnumModalidadesDePagamentoGenerico.TedCip,
                    EnumModalidadesDePagamentoGenerico.TedStr,
                    EnumModalidadesDePagamentoGenerico.ChequeDeOrdemDePagamento,
                };

            // A payment is taken once even if its modality could appear in more than one family,
            // because each family method filters its own fixed modality list.
            var transacoesDesseRegistro = ContaCorrente.ListaDePagamentos.Where(
                c => modalidadesDesseRegistro.Contains(c.ModalidadeDePagamento)).ToList();
            // No credit, DOC, TED or cheque payment means no batch, and the Pix transfers then
            // take batch 1.
            if (!transacoesDesseRegistro.Any()) return;

            // ContaFavorecido must not be null for any of these transactions, since its TipoConta
            // is read for grouping.
            var transacoesGrupadas = transacoesDesseRegistro.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.TipoDePagamento,
                c.FormaDePagamentoBancoPadraoConsolidado,
                c.ContaFavorecido.TipoConta,
                c.FinalidadeDocTedTransferenciaPorBanco
            }).ToList();

            // Example: two TED payments equal in modality, type and form but with purposes "10"
            // and "11" fall into two groups. They get two batches with consecutive numbers.
            foreach (var transacaoGrupada in transacoesGrupadas)
            {
                // Only this family passes the account type and purpose to the header. Every other
                // caller leaves them at their defaults, NaoDefinido and null.
                var header = ObterRegistroHeaderDoLote(
                    transacaoGrupada.Key.ModalidadeDePagamento,
                    transacaoGrupada.Key.TipoDePagamento,
                    "043",
                    transacaoGrupada.Key.FormaDePagamentoBancoPadraoConsolidado,
                    transacaoGrupada.Key.TipoConta,
                    transacaoGrupada.Key.FinalidadeDocTedTransferenciaPorBanco);

                // This must run after the header is built, because it checks the FormaDeLancamento
                // computed there.
                AlterarTipoServicoSeNecessario(header);

                // Added after the possible service-type change, so the header written already
                // carries 98 when it applies.
                listaDeRegistros.Add(header);

                var sequencialDoRegistroNoLote = 1;
                var quantidadeDeRegistrosNoLote = 1;
                var somatorioDosRegistrosNoLote = 0m;
                var transacoes = transacaoGrupada.ToList();
                foreach (var transacao in transacoes)
                {
                    // The A segment carries the value, and only A adds to the sum. The B segment
                    // below adds to the count but not to the sum.
                    var registroA = ObterRegistroDeSegmentoA(
                        header,
                        sequencialDoRegistroNoLote,
                        transacao);

                    listaDeRegistros.Add(registroA);

                    quantidadeDeRegistrosNoLote++;
                    sequencialDoRegistroNoLote++;
                    // Example of one payment with B: A at sequence 1, B at 2, and the next A at 3.
                    // The count passed to the trailer is 3 and 4 is written.
                    somatorioDosRegistrosNoLote += transacao.ValorDoPagamento;

                    // When the B segment is skipped, neither the sequence nor the count moves, so
                    // the numbers stay consecutive.
                    if (transacao.NaoGerarSegmentoB)
                        continue;

                    // The B uses the sequence already moved on by the A.
                    var registroB = ObterRegistroDeSegmentoB(
                        header,
                        sequencialDoRegistroNoLote,
                        transacao);

                    listaDeRegistros.Add(registroB);

                    quantidadeDeRegistrosNoLote++;
                    sequencialDoRegistroNoLote++;
                }

                // The trailer count includes B segments only for payments that produced one.
                var trailerDoLote = ObterRegistroTrailerDeLote(
                    header,
                    quantidadeDeRegistrosNoLote,
                    somatorioDosRegistrosNoLote);

                listaDeRegistros.Add(trailerDoLote);
            }
        }

        /// <summary>
        /// Savings credit batches use service type 98 in place of the one derived from the payment
        /// type.
        /// </summary>
        private static void AlterarTipoServicoSeNecessario(BancoBrasilPag240PixHeaderLote headerDoLote)
        {
            // FormaDeLancamento holds the int of the launch form chosen by
            // ConverterLancamentoProprioBanco. Either a "PP" purpose or a savings account type
            // leads to the savings form and so to service type 98.
            if (headerDoLote.FormaDeLancamento == EnumFormaDePagamento.CreditoEmContaPoupanca.To<int>())
            {
                // The number is written as a literal and does not go through EnumTipoDeServico.
                headerDoLote.TipoDoServico = 98;
            }
        }

        /// <summary>
        /// Writes Pix transfer batches. Every transaction always gets an A segment followed by a B
        /// segment carrying the key, with no skip flag.
        /// </summary>
        private void AdicionaLoteERegistrosTransferenciaPix(ICollection<object> listaDeRegistros)
        {
            // Same-bank and other-bank transfers are grouped separately, since the modality is
            // part of the key.
            var modalidadesDesseRegistro =
                new[]
                {
                    EnumModalidadesDePagamentoGenerico.PixTransferenciaProprioBanco,
                    EnumModalidadesDePagamentoGenerico.PixTransferenciaOutroBanco,
                };

            var transacoesDesseRegistro = ContaCorrente.ListaDePagamentos.Where(
                c => modalidadesDesseRegistro.Contains(c.ModalidadeDePagamento)).ToList();
            // An early return here leaves the batch numbering of the later families unchanged.
            if (!transacoesDesseRegistro.Any()) return;

            // No account type or purpose in the key. The header form is PixTransferencia for both
            // modalities.
            var transacoesGrupadas = transacoesDesseRegistro.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.TipoDePagamento,
                c.FormaDePagamentoBancoPadraoConsolidado,
            }).ToList();

            foreach (var transacaoGrupada in transacoesGrupadas)
            {
                // Layout 043 as for credits. The service type is not overwritten, so it follows
                // TipoDePagamento: suppliers, salaries or Diversos.
                var header = ObterRegistroHeaderDoLote(
                    transacaoGrupada.Key.ModalidadeDePagamento,
                    transacaoGrupada.Key.TipoDePagamento,
                    "043",
                    transacaoGrupada.Key.FormaDePagamentoBancoPadraoConsolidado);

                listaDeRegistros.Add(header);

                // Each payment adds exactly two records, so n payments pass 2n+1 to the trailer,
                // which writes 2n+2.
                var sequencialDoRegistroNoLote = 1;
                var quantidadeDeRegistrosNoLote = 1;
                var somatorioDosRegistrosNoLote = 0m;
                var transacoes = transacaoGrupada.ToList();
                foreach (var transacao in transacoes)
                {
                    // This overload with the same name builds the A segment. It does not add a
                    // batch.
                    var registroA = AdicionaLoteERegistrosTransferenciaPix(
                        header,
                        sequencialDoRegistroNoLote,
                        transacao);

                    // The A segment for Pix fills Informacao2 with the 24-character account code.
                    listaDeRegistros.Add(registroA);

                    quantidadeDeRegistrosNoLote++;
                    sequencialDoRegistroNoLote++;
                    somatorioDosRegistrosNoLote += transacao.ValorDoPagamento;

                    // The B with the key takes the advanced sequence, so A at 1 is followed by B
                    // at 2.
                    var registroB = ObterRegistroDeSegmentoBChavePix(header, sequencialDoRegistroNoLote, transacao);

                    listaDeRegistros.Add(registroB);

                    quantidadeDeRegistrosNoLote++;
                    sequencialDoRegistroNoLote++;
                }

                // The sum counts only the A values. Example: payments of 10.00 and 25.50 give a
                // sum of 35.50, written as "3550".
                var trailerDoLote = ObterRegistroTrailerDeLote(
                    header,
                    quantidadeDeRegistrosNoLote,
                    somatorioDosRegistrosNoLote);

                listaDeRegistros.Add(trailerDoLote);
            }
        }

        /// <summary>
        /// Builds the B segment for a Pix key. The key type is written as 3 digits, for example 1
        /// becomes "001". CPF/CNPJ keys have symbols and spaces removed. Phone keys lose "()-.,",
        /// spaces and the leading "+" as far as RemoveCharacter removes it.
        /// </summary>
        private BancoBrasilPag240PixSegmentoBChavePix ObterRegistroDeSegmentoBChavePix(
            BancoBrasilPag240PixHeaderLote headerDoLote,
            int numeroSequencialDoLote,
            TransacaoDePagamento transacaoDePagamento)
        {
            // Key, Observacoes and TxIdPix are first copied as given. The type checks below may
            // replace the key. The payee type and registration use the same third-party rules as
            // the plain B segment.
            var registroSegmentoB = new BancoBrasilPag240PixSegmentoBChavePix
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistroNoLote = numeroSequencialDoLote,
                TipoDeInscricaoDoFavorecido = ObterTipoInscricaoFavorecido(transacaoDePagamento),
                NumeroDeInscricaoDoFavorecido = ObterInscricaoDoFavorecido(transacaoDePagamento),
                TipoChavePix = transacaoDePagamento.TipoChavePix.To<int>().ToString("000"),
                InformacaoComplPix = transacaoDePagamento.Observacoes,
                ChavePix = transacaoDePagamento.ChavePix,
                TxIdPix = transacaoDePagamento.TxIdPix
            };

            // A null key stays null because of the ?. chain.
            if (transacaoDePagamento.TipoChavePix == TipoChavePixEnum.ChaveCpfCnpj)
            {
                registroSegmentoB.ChavePix =
                    transacaoDePagamento.ChavePix?
                        .RemovaSimbolos()
                        .NoSpaces();
            }

            // After the listed characters are removed, NoSpaces drops the spaces that remain in
            // the phone key.
            if (transacaoDePagamento.TipoChavePix == TipoChavePixEnum.ChaveTelefone)
            {
                registroSegmentoB.ChavePix =
                    transacaoDePagamento.ChavePix?
                        .RemoveCharacter("()-.,", "")
                        .NoSpaces();
            }

            // Any key type other than ChaveDadosBancarios returns here with the key cleaned above.
            if (transacaoDePagamento.TipoChavePix != TipoChavePixEnum.ChaveDadosBancarios)
                return registroSegmentoB;

            // For ChaveDadosBancarios the type is forced to "005" and the key field holds the payee's
            // account type as 2 digits. Example: account type 1 becomes "01".
            var tipoChavePix = "005";
            registroSegmentoB.TipoChavePix = tipoChavePix;
            // ContaFavorecido must be set for this key type, since its TipoConta is read. The key
            // text given by the payment is discarded.
            registroSegmentoB.ChavePix =
                transacaoDePagamento.ContaFavorecido.TipoConta.To<int>()
                    .ToString("D2");

            return registroSegmentoB;
        }

        /// <summary>
        /// Writes "payment order at disposal" batches. The A segment has no payee bank or account
        /// data, and the B segment can be skipped in the same way as for credits.
        /// </summary>
        private void AdicioneLoteERegistrosOrdemDePagamentoADisposicao(
            ICollection<object> listaDeRegistros)
        {
            // One modality. Payments of it split into one batch per TipoDePagamento and
            // consolidated form.
            var modalidadesDesseRegistro = new[] { EnumModalidadesDePagamentoGenerico.OrdemDePagamentoADisposição };
            var transacoesDesseRegistro = ContaCorrente.ListaDePagamentos.Where(
                c => modalidadesDesseRegistro.Contains(c.ModalidadeDePagamento)).ToList();
            // Without such payments nothing is added, and the batch counter is left as it was.
            if (!transacoesDesseRegistro.Any()) return;

            var transacoesGrupadas = transacoesDesseRegistro.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.TipoDePagamento,
                c.FormaDePagamentoBancoPadraoConsolidado
            }).ToList();

            foreach (var transacaoGrupada in transacoesGrupadas)
            {
                // ConverterParaLancamento gives OrdemDePagamento for this modality, and the
                // service type follows TipoDePagamento.
                var header = ObterRegistroHeaderDoLote(
                    transacaoGrupada.Key.ModalidadeDePagamento,
                    transacaoGrupada.Key.TipoDePagamento,
                    "043",
                    transacaoGrupada.Key.FormaDePagamentoBancoPadraoConsolidado);

                listaDeRegistros.Add(header);

                var sequencialDoRegistroNoLote = 1;
                var quantidadeDeRegistrosNoLote = 1;
                var somatorioDosRegistrosNoLote = 0m;
                var transacoes = transacaoGrupada.ToList();
                foreach (var transacao in transacoes)
                {
                    // The camera code for this modality is the Cc code, the same as account
                    // credits.
                    var registroA = ObterRegistroDeSegmentoAOrdemDePagamentoADisposicao(
                        header,
                        sequencialDoRegistroNoLote,
                        transacao);

                    listaDeRegistros.Add(registroA);

                    quantidadeDeRegistrosNoLote++;
                    sequencialDoRegistroNoLote++;
                    somatorioDosRegistrosNoLote += transacao.ValorDoPagamento;

                    // Same skip rule as credits: the A has already been counted and summed, so
                    // skipping B only leaves out its line and its count.
                    if (transacao.NaoGerarSegmentoB)
                        continue;

                    // B fills the payee address from Cedente, so Cedente and its address fields
                    // must be set even for this modality.
                    var registroB = ObterRegistroDeSegmentoB(
                        header,
                        sequencialDoRegistroNoLote,
                        transacao);
                    listaDeRegistros.Add(registroB);

                    quantidadeDeRegistrosNoLote++;
                    sequencialDoRegistroNoLote++;
                }

                // The count includes the header, each A and each B written.
                var trailerDoLote = ObterRegistroTrailerDeLote(
                    header,
                    quantidadeDeRegistrosNoLote,
                    somatorioDosRegistrosNoLote);

                listaDeRegistros.Add(trailerDoLote);
            }
        }

        /// <summary>
        /// Builds a batch trailer from the running count and sum of its batch. The caller starts
        /// the count at 1 so that the batch header is included, and the +1 here adds the trailer
        /// itself. Example: a header and two A+B pairs give a count of 5, and 6 is written.
        /// </summary>
        private static BancoBrasilPag240PixTrailerDeLote ObterRegistroTrailerDeLote(
            BancoBrasilPag240PixHeaderLote headerDoLote,
            int quantidadeRegistrosNoLote,
            decimal somatarioDeRegistrosDoLote)
        {
            // SomatoriaDosValores turns the sum into digits only. "N2" rounds to two decimals and
            // adds group separators of the current culture, then both comma and dot are removed.
            // Example: 1234.5 formats as "1,234.50" or "1.234,50", and both end as "123450", the
            // amount in cents. The occurrence field is ten zeros.
            var registroTrailerDoLote = new BancoBrasilPag240PixTrailerDeLote
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                QuantidadeDeRegistrosDoLote = (quantidadeRegistrosNoLote + 1),
                SomatoriaDosValores = somatarioDeRegistrosDoLote.ToString("N2").Replace(",", "").Replace(".", ""),
                CodigosDasOcorrenciasParaRetorno = string.Empty.PadLeft(10, '0')
            };
            return registroTrailerDoLote;
        }

        /// <summary>
        /// Builds the standard B segment with the payee's address and document values. Cedente and
        /// its address fields are read directly, so Cedente must be set.
        /// </summary>
        private BancoBrasilPag240PixSegmentoB ObterRegistroDeSegmentoB(
            BancoBrasilPag240PixHeaderLote headerDoLote,
            int numeroSequencialDoLote,
            TransacaoDePagamento transacaoDePagamento)
        {
            // Every address field is uppercased and cleaned of accents and symbols, the state code
            // included. The payee type goes through ObterTipoInscricaoFavorecido, which throws for
            // anything but CPF or CNPJ. The registration keeps its length without padding.
            // CodigoOuDocumentoDoFavorecido takes CodigoHistoricoDoLancamento.
            var registroSegmentoB = new BancoBrasilPag240PixSegmentoB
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
            return registroSegmentoB;
        }

        /// <summary>
        /// Builds the A segment for credit, DOC and TED. The camera code comes from the modality,
        /// and a modality not listed there throws.
        /// </summary>
        private BancoBrasilPag240PixSegmentoA ObterRegistroDeSegmentoA(
            BancoBrasilPag240PixHeaderLote headerDoLote,
            int numeroSequencialDoLote,
            TransacaoDePagamento transacaoDePagamento)
        {
            // The agency and its digit are trimmed, with null kept as null. The account number and
            // digit are copied as stored. NomeDoFavorecido is always the Cedente's name, also when
            // BeneficiarioTerceiro is set. CodigoFinalidadeDaTed comes from ObterFinalidade, so a
            // purpose that is neither numeric nor hyphenated throws while this record is built.
            // The occurrence field is "0" padded to ten zeros.
            var registroDeSegmentoA = new BancoBrasilPag240PixSegmentoA
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistroNoLote = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                CodigoDaInstrucaoParaMovimento = ConverterParaCodigoDeInstrucaoDeMovimento(transacaoDePagamento.CodigoDeInstrucaoDeMovimento),
                CodigoDaCamaraCentralizadora = ObterCodigoDaCamaraCompensacao(transacaoDePagamento.ModalidadeDePagamento),
                CodigoDoBancoFavorecido = transacaoDePagamento.ContaFavorecido.CodigoDoBanco,
                AgenciaMantenedoraDaConta = transacaoDePagamento.ContaFavorecido.NumeroDaAgencia?.Trim(),
                DigitoVerificadorDaAgencia = transacaoDePagamento.ContaFavorecido.DigitoVerificadorDaAgencia?.Trim(),
                NumeroDaContaCorrente = transacaoDePagamento.ContaFavorecido.NumeroDaConta,
                DigitoVerificadorDaConta = transacaoDePagamento.ContaFavorecido.DigitoVerificadorDaConta,
                NomeDoFavorecido = transacaoDePagamento.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                NumeroDoDocumentoDoCliente = transacaoDePagamento.SeuNumero,
                DataDoPagamento = transacaoDePagamento.DataDePagamento,
                ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,
                CodigoFinalidadeDaTed = ObterFinalidade(transacaoDePagamento),
                Informacao2 = ObterOutrasInformacao2(transacaoDePagamento),
                CodigosDasOcorrenciasParaRetorno = decimal.Zero.ToString(CultureInfo.InvariantCulture).PadLeft(10, '0')
            };
            return registroDeSegmentoA;
        }

        /// <summary>
        /// Only savings credits fill Informacao2, with the code "11". All other credit modalities
        /// leave it null.
        /// </summary>
        private string ObterOutrasInformacao2(TransacaoDePagamento transacaoDePagamento)
        {
            // CodigoParaCreditoEmContaPoupanca is "11". Current, real-time, DOC, TED and cheque
            // payments get null.
            return transacaoDePagamento.ModalidadeDePagamento ==
                EnumModalidadesDePagamentoGenerico.CreditoEmContaPoupanca ?
                CodigoParaCreditoEmContaPoupanca :
                null;
        }

        /// <summary>
        /// Builds the A segment for a Pix transfer. It is field for field the same as
        /// ObterRegistroDeSegmentoA, except that Informacao2 takes the 24-character account code in
        /// place of the savings code. The camera code is the Pix code for both transfer modalities.
        /// ObterFinalidade still runs, so a Pix payment needs a numeric or hyphenated purpose.
        /// </summary>
        private BancoBrasilPag240PixSegmentoA AdicionaLoteERegistrosTransferenciaPix(
            BancoBrasilPag240PixHeaderLote headerDoLote,
            int numeroSequencialDoLote,
            TransacaoDePagamento transacaoDePagamento)
        {
            var registroDeSegmentoA = new BancoBrasilPag240PixSegmentoA
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistroNoLote = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                CodigoDaInstrucaoParaMovimento = ConverterParaCodigoDeInstrucaoDeMovimento(transacaoDePagamento.CodigoDeInstrucaoDeMovimento),
                CodigoDaCamaraCentralizadora = ObterCodigoDaCamaraCompensacao(transacaoDePagamento.ModalidadeDePagamento),
                CodigoDoBancoFavorecido = transacaoDePagamento.ContaFavorecido.CodigoDoBanco,
                AgenciaMantenedoraDaConta = transacaoDePagamento.ContaFavorecido.NumeroDaAgencia?.Trim(),
                DigitoVerificadorDaAgencia = transacaoDePagamento.ContaFavorecido.DigitoVerificadorDaAgencia?.Trim(),
                NumeroDaContaCorrente = transacaoDePagamento.ContaFavorecido.NumeroDaConta,
                DigitoVerificadorDaConta = transacaoDePagamento.ContaFavorecido.DigitoVerificadorDaConta,
                NomeDoFavorecido = transacaoDePagamento.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                NumeroDoDocumentoDoCliente = transacaoDePagamento.SeuNumero,
                DataDoPagamento = transacaoDePagamento.DataDePagamento,
                ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,
                CodigoFinalidadeDaTed = ObterFinalidade(transacaoDePagamento),
                CodigosDasOcorrenciasParaRetorno = decimal.Zero.ToString(CultureInfo.InvariantCulture).PadLeft(10, '0'),
                Informacao2 = ObterInformacao2ParaSegmentoAQuandoForPix(transacaoDePagamento)
            };
            return registroDeSegmentoA;
        }

        /// <summary>
        /// Builds the 24-character Pix account code: 14 digits of registration, 8 digits of ISPB
        /// and 2 digits of account type. Example: a CPF of 11 digits becomes 3 zeros plus the CPF,
        /// then an 8-digit ISPB, then "01".
        /// </summary>
        private string ObterInformacao2ParaSegmentoAQuandoForPix(TransacaoDePagamento transacaoDePagamento)
        {
            // Any other modality gets an empty string. The only caller shown passes the two Pix
            // transfer modalities.
            if (transacaoDePagamento.ModalidadeDePagamento !=
                EnumModalidadesDePagamentoGenerico.PixTransferenciaOutroBanco
                && transacaoDePagamento.ModalidadeDePagamento !=
                EnumModalidadesDePagamentoGenerico.PixTransferenciaProprioBanco)
            {
                return string.Empty;
            }

            // The registration follows ObterInscricaoDoFavorecido, so a third party's registration
            // is used when BeneficiarioTerceiro is set.
            var inscricao = ObterInscricaoDoFavorecido(transacaoDePagamento);
            // When no bank is found for the code, the ISPB part becomes empty and the result is 16
            // characters long instead of 24.
            var banco = BancoIspb.ObterPor(transacaoDePagamento.ContaFavorecido.CodigoDoBanco);
            // The enum's int value is formatted with at least two digits by the "00" format below.
            // Example: 2 becomes "02".
            var tipoDeConta = transacaoDePagamento.ContaFavorecido.TipoConta.To<int>();
            // PadLeft only pads and never cuts. A 14-digit CNPJ goes in as it is, and a CPF of 11
            // digits gets three leading zeros. The ISPB is trimmed and padded with zeros to 8.
            var codigoDaContaFormat =
                $"{inscricao.RemovaSimbolos().PadLeft(14, '0')}" +
                $"{banco?.CodigoIspb?.Trim().PadLeft(8, '0')}" +
                $"{tipoDeConta:00}";
            return codigoDaContaFormat;
        }

        /// <summary>
        /// Builds the A segment for a payment order at disposal. Bank code, agency and account
        /// fields are not set, so they keep their record defaults, and Informacao2 is left unset.
        /// The camera code is Cc, and ObterFinalidade still runs, so the purpose must pass its
        /// checks.
        /// </summary>
        private BancoBrasilPag240PixSegmentoA ObterRegistroDeSegmentoAOrdemDePagamentoADisposicao(
            BancoBrasilPag240PixHeaderLote headerDoLote,
            int numeroSequencialDoLote,
            TransacaoDePagamento transacaoDePagamento)
        {
            var registroDeSegmentoA = new BancoBrasilPag240PixSegmentoA
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistroNoLote = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                CodigoDaInstrucaoParaMovimento = ConverterParaCodigoDeInstrucaoDeMovimento(transacaoDePagamento.CodigoDeInstrucaoDeMovimento),
                CodigoDaCamaraCentralizadora = ObterCodigoDaCamaraCompensacao(transacaoDePagamento.ModalidadeDePagamento),
                NomeDoFavorecido = transacaoDePagamento.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                NumeroDoDocumentoDoCliente = transacaoDePagamento.SeuNumero,
                DataDoPagamento = transacaoDePagamento.DataDePagamento,
                ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,
                CodigoFinalidadeDaTed = ObterFinalidade(transacaoDePagamento),
                CodigosDasOcorrenciasParaRetorno = decimal.Zero.ToString(CultureInfo.InvariantCulture).PadLeft(10, '0')
            };
            return registroDeSegmentoA;
        }

        /// <summary>
        /// Returns the numeric purpose code. A value that is all digits is returned as it is. For a
        /// value like "123456-TEXT", the part before the first hyphen is used and cut to 5 digits,
        /// giving "12345".
        /// </summary>
        private static string ObterFinalidade(TransacaoDePagamento transacaoDePagamento)
        {
            // A value that passes EhSomenteNumeros is returned at any length. The cut to 5
            // characters applies only to the split form.
            if (transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco.EhSomenteNumeros())
                return transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco;

            // The message names both the purpose and SeuNumero, so the rejected payment can be
            // found from the error.
            var finalidadeIndevida =
                $"Finalidade [{transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco}] " +
                $"do Documento [{transacaoDePagamento.SeuNumero}] não permitida!";

            // Split on every hyphen. Only the part before the first one is used, so "10-A-B" gives
            // "10".
            var partesDaFinalidade = transacaoDePagamento
                .FinalidadeDocTedTransferenciaPorBanco.Split(CaractereHifen);

            // A value that is not numeric and has no hyphen, such as "ABC", throws with the
            // document number in the message.
            if (partesDaFinalidade.Length <= 1)
            {
                throw new Exception(finalidadeIndevida);
            }

            // A value like "AB-12" throws, because the part before the hyphen must be all digits.
            if (!partesDaFinalidade[0].EhSomenteNumeros())
            {
                throw new Exception(finalidadeIndevida);
            }

            // Example: "12-TEXT" gives "12", which is shorter than 5 and returned without padding.
            return (partesDaFinalidade[0].Length > TamanhoFinalidadeLayout) ?
                partesDaFinalidade[0].Substring(0, TamanhoFinalidadeLayout) :
                partesDaFinalidade[0];
        }

        /// <summary>
        /// Writes bank slip batches with layout version "030" and service type Diversos. Each J
        /// segment is followed by a J52 unless NaoGerarSegmentoJ52 is set.
        /// </summary>
        private void AdicioneLoteERegistrosTitulosDeCobranca(
            ICollection<object> listaDeRegistros)
        {
            // Own-bank and third-party slips form separate batches, since the modality is part of
            // the group key.
            var modalidadesDesseRegistro =
                new[]
                {
                    EnumModalidadesDePagamentoGenerico.TituloBancarioProprioBanco,
                    EnumModalidadesDePagamentoGenerico.TituloBancarioTerceiros,
                };

            var transacoesDesseRegistro = ContaCorrente.ListaDePagamentos.Where(
                c => modalidadesDesseRegistro.Contains(c.ModalidadeDePagamento)).ToList();
            // Without slip payments no batch is built here, and the QR Code batches take the next
            // number.
            if (!transacoesDesseRegistro.Any()) return;

            // Key of modality, type and form. Two payments of the same slip modality but different
            // TipoDePagamento land in two batches.
            var transacoesGrupadas = transacoesDesseRegistro.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.TipoDePagamento,
                c.FormaDePagamentoBancoPadraoConsolidado
            }).ToList();

            foreach (var transacaoGrupada in transacoesGrupadas)
            {
                // Layout 030. ConverterParaLancamento gives the own-bank liquidation form or
                // LiquidacaoDeTitulosDeOutrosBancos from the modality.
                var header = ObterRegistroHeaderDoLote(
                    transacaoGrupada.Key.ModalidadeDePagamento,
                    transacaoGrupada.Key.TipoDePagamento,
                    "030",
                    transacaoGrupada.Key.FormaDePagamentoBancoPadraoConsolidado);
                // Forced to Diversos whatever TipoDePagamento says, so supplier slips are not sent
                // as Fornecedores.
                header.TipoDoServico = EnumTipoDeServico.Diversos.To<int>();

                listaDeRegistros.Add(header);

                var sequencialDoRegistroNoLote = 1;
                var quantidadeDeRegistrosNoLote = 1;
                var somatorioDosRegistrosNoLote = 0m;
                var transacoes = transacaoGrupada.ToList();
                foreach (var transacao in transacoes)
                {
                    // The J segment is built before the counters move, so its sequence is the
                    // current value, starting at 1.
                    var registroJ = ObterRegistroDeSegmentoJ(
                        header,
                        sequencialDoRegistroNoLote,
                        transacao);

                    listaDeRegistros.Add(registroJ);

                    quantidadeDeRegistrosNoLote++;
                    sequencialDoRegistroNoLote++;
                    somatorioDosRegistrosNoLote += transacao.ValorDoPagamento;

                    // When set, only the J is written for the payment. It counts once and adds its
                    // value.
                    if (transacao.NaoGerarSegmentoJ52)
                        continue;

                    // J52 takes its batch number and its sequence (the J sequence + 1) from the J
                    // segment. That matches the counter already advanced above.
                    var registrojRecebido52 = ObterRegistroJ52(transacao, registroJ);

                    // The J52 adds one to the count but nothing to the sum.
                    listaDeRegistros.Add(registrojRecebido52);

                    quantidadeDeRegistrosNoLote++;
                    sequencialDoRegistroNoLote++;
                }

                // Example: two slips, one with J52 and one without, pass 1+2+1 = 4 and the trailer
                // writes 5.
                var trailerDoLote = ObterRegistroTrailerDeLote(
                    header,
                    quantidadeDeRegistrosNoLote,
                    somatorioDosRegistrosNoLote);

                listaDeRegistros.Add(trailerDoLote);
            }
        }

        /// <summary>
        /// Writes Pix QR Code batches. These always pair a J segment with a J52 carrying the Pix
        /// link.
        /// </summary>
        private void AdicioneLoteERegistrosPixQrCode(
            ICollection<object> listaDeRegistros)
        {
            // Same-bank and other-bank QR Codes make separate batches because the modality is part
            // of the key.
            var modalidadesDesseRegistro =
                new[]
                {
                    EnumModalidadesDePagamentoGenerico.PixQrCodeProprioBanco,
                    EnumModalidadesDePagamentoGenerico.PixQrCodeOutroBanco,
                };

            var transacoesDesseRegistro = ContaCorrente.ListaDePagamentos.Where(
                c => modalidadesDesseRegistro.Contains(c.ModalidadeDePagamento)).ToList();
            // An early return here leaves the counter for the utility batches that follow.
            if (!transacoesDesseRegistro.Any()) return;

            var transacoesGrupadas = transacoesDesseRegistro.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.TipoDePagamento,
                c.FormaDePagamentoBancoPadraoConsolidado
            }).ToList();

            foreach (var transacaoGrupada in transacoesGrupadas)
            {
                // Layout 030 as for slips. The header form from ConverterParaLancamento is
                // PixQrCode for both modalities.
                var header = ObterRegistroHeaderDoLote(
                    transacaoGrupada.Key.ModalidadeDePagamento,
                    transacaoGrupada.Key.TipoDePagamento,
                    "030",
                    transacaoGrupada.Key.FormaDePagamentoBancoPadraoConsolidado);
                // Service type is forced to Diversos, the same as for slips.
                header.TipoDoServico = EnumTipoDeServico.Diversos.To<int>();

                listaDeRegistros.Add(header);

                var sequencialDoRegistroNoLote = 1;
                var quantidadeDeRegistrosNoLote = 1;
                var somatorioDosRegistrosNoLote = 0m;
                var transacoes = transacaoGrupada.ToList();
                foreach (var transacao in transacoes)
                {
                    // The same J builder as slips, so the barcode rules of
                    // ObterRegistroDeSegmentoJ apply to QR Code payments too.
                    var registroJ = ObterRegistroDeSegmentoJ(
                        header,
                        sequencialDoRegistroNoLote,
                        transacao);

                    listaDeRegistros.Add(registroJ);

                    quantidadeDeRegistrosNoLote++;
                    sequencialDoRegistroNoLote++;
                    somatorioDosRegistrosNoLote += transacao.ValorDoPagamento;

                    // Takes the J's batch and sequence plus one, which matches the counter already
                    // advanced. There is no flag to skip it, so every QR Code payment adds two
                    // records.
                    var registrojRecebido52ChavePix = ObterRegistroJ52ChavePix(transacao, registroJ);

                    listaDeRegistros.Add(registrojRecebido52ChavePix);

                    quantidadeDeRegistrosNoLote++;
                    sequencialDoRegistroNoLote++;
                }

                // n payments pass 2n+1 and the trailer writes 2n+2.
                var trailerDoLote = ObterRegistroTrailerDeLote(
                    header,
                    quantidadeDeRegistrosNoLote,
                    somatorioDosRegistrosNoLote);

                listaDeRegistros.Add(trailerDoLote);
            }
        }

        /// <summary>
        /// Builds the J segment. When a barcode is present, the nominal value is read from the 10
        /// characters starting at index 9 and converted with two decimals. A value of zero or less
        /// falls back to the payment value.
        /// </summary>
        private BancoBrasilPag240PixSegmentoJ ObterRegistroDeSegmentoJ(
            BancoBrasilPag240PixHeaderLote headerDoLote,
            int numeroSequencialDoLote,
            TransacaoDePagamento transacaoDePagamento)
        {
            // Substring(9, 10) reads the characters at indexes 9 to 18. A non-empty barcode
            // shorter than 19 characters throws ArgumentOutOfRangeException. The substring is
            // taken from the raw value, before RemovaSimbolos, so the positions only line up when
            // the stored barcode is already plain digits. An empty or null barcode uses the
            // payment value directly.
            var valorNominal = !string.IsNullOrEmpty(transacaoDePagamento.CodigoDeBarras) ?
                transacaoDePagamento.CodigoDeBarras.Substring(9, 10).ConvertTo2Decimal() : transacaoDePagamento.ValorDoPagamento;

            // A zero amount in the barcode, as on slips without a fixed value, also falls back to
            // the payment value. The discount and mora computed below are then both zero.
            if (valorNominal <= decimal.Zero)
            {
                valorNominal = transacaoDePagamento.ValorDoPagamento;
            }

            // The gap between the nominal value and the paid value goes to only one field.
            // Example: nominal 100.00 paid 95.00 gives a discount of 5.00, and paid 103.00 gives
            // mora plus fine of 3.00.
            var valorDoDescontoOuAbatimento = valorNominal > transacaoDePagamento.ValorDoPagamento ?
                valorNominal - transacaoDePagamento.ValorDoPagamento : decimal.Zero;
            // Only one of discount and mora can be non-zero. When nominal and paid are equal, both
            // are zero.
            var valorDaMoraMaisMulta = valorNominal < transacaoDePagamento.ValorDoPagamento ?
                transacaoDePagamento.ValorDoPagamento - valorNominal : decimal.Zero;

            // Both dates are written as ddMMyyyy strings, while the other segments receive date
            // values. TipoDeMovimento is the bank code as text, for example "0" for an inclusion.
            // The barcode is written cleaned and uppercased. The payee name is always the
            // Cedente's. The occurrence field is ten zeros.
            var registroDeSegmentoJ = new BancoBrasilPag240PixSegmentoJ
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistroNoLote = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento).ToString(),
                CodigoDaInstrucaoParaMovimento = ConverterParaCodigoDeInstrucaoDeMovimento(transacaoDePagamento.CodigoDeInstrucaoDeMovimento),
                CodigoDeBarras = transacaoDePagamento.CodigoDeBarras.RemovaSimbolos().EmMaiusculo(),
                NomeDoCedente = transacaoDePagamento.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                DataDoVencimento = transacaoDePagamento.DataDeVencimento.ConverteDataParaString("ddMMyyyy"),
                ValorNominalDoTitulo = valorNominal,
                ValorDoDescontoMaisAbatimento = valorDoDescontoOuAbatimento,
                ValorDaMoraMaisMulta = valorDaMoraMaisMulta,
                DataDoPagamento = transacaoDePagamento.DataDePagamento.ConverteDataParaString("ddMMyyyy"),
                ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,
                NumeroDoDocumentoEmpresa = transacaoDePagamento.SeuNumero.RemovaSimbolos().EmMaiusculo(),
                CodigosDasOcorrenciasParaRetorno = decimal.Zero.ToString(CultureInfo.InvariantCulture).PadLeft(10, '0')
            };
            return registroDeSegmentoJ;
        }

        /// <summary>
        /// Builds the J52 with payer, beneficiary and drawer. The drawer is filled only for a
        /// third-party beneficiary, and otherwise has type 0 and number "0".
        /// </summary>
        private object ObterRegistroJ52(
            TransacaoDePagamento transacaoDePagamento,
            BancoBrasilPag240PixSegmentoJ bancoBrasilPag240PixSegmentoJ)
        {
            // The J52 reuses the J's batch, the J's sequence plus one and its movement type. The
            // payer comes from the account, and its type is written as the text "1" or "2". For a
            // third-party beneficiary, the beneficiary is the third party and the drawer is the
            // Cedente. Otherwise the beneficiary is the Cedente and the drawer has type "0",
            // number "0" and a null name.
            var registroJ52 = new BancoBrasilPag240PixSegmentoJ52
            {
                CodigoDoLote = bancoBrasilPag240PixSegmentoJ.LoteDeServico,
                NumeroSequencialDoRegistro = bancoBrasilPag240PixSegmentoJ.NumeroSequencialDoRegistroNoLote + 1,
                TipoDeMovimento = bancoBrasilPag240PixSegmentoJ.TipoDeMovimento,
                TipoDeInscricaoDoPagador = ObterTipoDeInscricao(this.ContaCorrente.Sacado.TipoDeInscricao).ToString(),
                NumeroDeInscricaoDoPagador = this.ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos(),
                NomeDoPagador = this.ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                TipoDeInscricaoDoBeneficiario = ObterTipoInscricaoFavorecido(transacaoDePagamento).ToString(),
                NumeroDeInscricaoDoBeneficiario = ObterNumeroDeInscricaoDoBeneficiarioJ52(transacaoDePagamento),
                NomeDoBeneficiario = ObterNomeDoBeneficiarioJ52(transacaoDePagamento),
                TipoDeInscricaoDoSacador = ObterTipoInscricaoSacador(transacaoDePagamento).ToString(),
                NumeroDeInscricaoDoSacador = ObterNumeroDeInscricaoDoSacador(transacaoDePagamento),
                NomeDoSacador = ObterNomeDoSacadorJ52(transacaoDePagamento)
            };

            return registroJ52;
        }

        /// <summary>
        /// Builds the J52 for a QR Code payment. It has the same batch, sequence and movement as
        /// the J and the same payer and beneficiary registration as the plain J52. The beneficiary
        /// name is always the Cedente's, and there is no drawer. The type fields are passed as ints
        /// rather than text. LinkUrlPix is copied unchanged.
        /// </summary>
        private BancoBrasilPag240PixSegmentoJ52ChavePix ObterRegistroJ52ChavePix(
            TransacaoDePagamento transacaoDePagamento,
            BancoBrasilPag240PixSegmentoJ bancoBrasilPag240PixSegmentoJ)
        {
            var registroJ52ChavePix = new BancoBrasilPag240PixSegmentoJ52ChavePix
            {
                CodigoDoLote = bancoBrasilPag240PixSegmentoJ.LoteDeServico,
                NumeroSequencialDoRegistro = bancoBrasilPag240PixSegmentoJ.NumeroSequencialDoRegistroNoLote + 1,
                TipoDeMovimento = bancoBrasilPag240PixSegmentoJ.TipoDeMovimento,
                TipoDeInscricaoDoPagador = ObterTipoDeInscricao(this.ContaCorrente.Sacado.TipoDeInscricao),
                NumeroDeInscricaoDoPagador = this.ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos(),
                NomeDoPagador = this.ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                TipoDeInscricaoDoBeneficiario = ObterTipoInscricaoFavorecido(transacaoDePagamento),
                NumeroDeInscricaoDoBeneficiario = ObterNumeroDeInscricaoDoBeneficiarioJ52(transacaoDePagamento),
                NomeDoBeneficiario = transacaoDePagamento.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                LinkUrlPix = transacaoDePagamento.LinkUrlPix,
            };

            return registroJ52ChavePix;
        }

        /// <summary>
        /// For a third party, the third party's name is used. If that name is empty, the Cedente
        /// name is used.
        /// </summary>
        private string ObterNomeDoBeneficiarioJ52(TransacaoDePagamento transacaoDePagamento)
        {
            // Example: a third party with NomeDoTerceiro "  " trims to empty and falls back to the
            // Cedente's name. Without a third party, the Cedente's name is used directly. Both
            // names are trimmed, uppercased and cleaned of accents and symbols.
            return transacaoDePagamento.BeneficiarioTerceiro ?
                string.IsNullOrEmpty(
                    transacaoDePagamento.NomeDoTerceiro?.Trim()) ?
                    transacaoDePagamento.Cedente.Nome?.Trim().EmMaiusculo().RemoverAcentos().RemovaSimbolos() :
                        transacaoDePagamento.NomeDoTerceiro?.Trim().EmMaiusculo().RemoverAcentos().RemovaSimbolos() :
                transacaoDePagamento.Cedente.Nome?.Trim().EmMaiusculo().RemoverAcentos().RemovaSimbolos();
        }

        /// <summary>
        /// For a third party, the drawer is the Cedente, and its CPF or CNPJ code becomes 1 or 2.
        /// Any other Cedente type throws through ObterTipoDeInscricao. Without a third party the
        /// type is 0.
        /// </summary>
        private int ObterTipoInscricaoSacador(TransacaoDePagamento transacaoDePagamento)
        {
            return transacaoDePagamento.BeneficiarioTerceiro ?
                            ObterTipoDeInscricao(transacaoDePagamento.Cedente.TipoDeInscricao) : 0;
        }

        /// <summary>
        /// The drawer name is filled only when the Cedente acts as drawer, that is, for a
        /// third-party beneficiary.
        /// </summary>
        private string ObterNomeDoSacadorJ52(TransacaoDePagamento transacaoDePagamento)
        {
            return transacaoDePagamento.BeneficiarioTerceiro ?
                transacaoDePagamento.Cedente.Nome?.EmMaiusculo().RemoverAcentos().RemovaSimbolos() :
                null;
        }

        /// <summary>
        /// For a third party this is the Cedente's CnpjCpf without symbols. Otherwise it is the
        /// text "0".
        /// </summary>
        private string ObterNumeroDeInscricaoDoSacador(TransacaoDePagamento transacaoDePagamento)
        {
            return (transacaoDePagamento.BeneficiarioTerceiro ?
                transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos() : "0").ToString();
        }

        /// <summary>
        /// Both this and the payer type go through ObterTipoDeInscricao, which accepts only CPF (1)
        /// and CNPJ (2) and throws for anything else.
        /// </summary>
        private int ObterTipoInscricaoFavorecido(TransacaoDePagamento transacaoDePagamento)
        {
            return transacaoDePagamento.BeneficiarioTerceiro ?
                this.ObterTipoDeInscricao(transacaoDePagamento.TipoInscricaoTerceiro) :
                this.ObterTipoDeInscricao(transacaoDePagamento.Cedente.TipoDeInscricao);
        }

        /// <summary>
        /// The payee registration for the A, B and B-with-key segments and for the Pix account
        /// code. It is the third party's when BeneficiarioTerceiro is set, else the Cedente's, with
        /// symbols removed and no padding. A null source gives null.
        /// </summary>
        private static string ObterInscricaoDoFavorecido(TransacaoDePagamento transacaoDePagamento)
        {
            return transacaoDePagamento.BeneficiarioTerceiro ?
                transacaoDePagamento.InscricaoTerceiro?.RemovaSimbolos() :
                transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos();
        }

        /// <summary>
        /// Same selection as ObterInscricaoDoFavorecido. Both J52 builders use it for the
        /// beneficiary registration.
        /// </summary>
        private static string ObterNumeroDeInscricaoDoBeneficiarioJ52(TransacaoDePagamento transacaoDePagamento)
        {
            return transacaoDePagamento.BeneficiarioTerceiro ?
                transacaoDePagamento.InscricaoTerceiro?.RemovaSimbolos() :
                transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos();
        }

        /// <summary>
        /// Writes utility payment batches with the O segment. The launch form set on the header
        /// replaces the one mapped from the modality.
        /// </summary>
        private void AdicioneLoteERegistrosPagamentoConcessionaria(
            ICollection<object> listaDeRegistros)
        {
            // Only PagamentoDeConcessionarias. Barcode taxes have their own method even though
            // they also use the O segment.
            var modalidadesDesseRegistro = new[] { EnumModalidadesDePagamentoGenerico.PagamentoDeConcessionarias };
            var transacoesDesseRegistro = ContaCorrente.ListaDePagamentos.Where(
                c => modalidadesDesseRegistro.Contains(c.ModalidadeDePagamento)).ToList();
            // An early return here keeps the batch numbering of the tax batches that follow.
            if (!transacoesDesseRegistro.Any()) return;

            var transacoesGrupadas = transacoesDesseRegistro.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.TipoDePagamento,
                c.FormaDePagamentoBancoPadraoConsolidado
            }).ToList();

            foreach (var transacaoGrupada in transacoesGrupadas)
            {
                // Layout 030, the same as slips. Taxes with a barcode use 012.
                var header = ObterRegistroHeaderDoLote(
                    transacaoGrupada.Key.ModalidadeDePagamento,
                    transacaoGrupada.Key.TipoDePagamento,
                    "030",
                    transacaoGrupada.Key.FormaDePagamentoBancoPadraoConsolidado);
                header.TipoDoServico = EnumTipoDeServico.Diversos.To<int>();
                // ConverterParaLancamento had given PagamentoDeConcessionarias. The header carries
                // the bills-and-taxes-with-barcode form instead.
                header.FormaDeLancamento = EnumFormaDePagamento.PagamentoDeContasETributosComCodigoDeBarras.To<int>();

                listaDeRegistros.Add(header);

                var sequencialDoRegistroNoLote = 1;
                var quantidadeDeRegistrosNoLote = 1;
                var somatorioDosRegistrosNoLote = 0m;
                var transacoes = transacaoGrupada.ToList();
                foreach (var transacao in transacoes)
                {
                    // One O per payment and nothing else. n payments pass n+1, and the trailer
                    // writes n+2.
                    var registroO = ObterRegistroDeSegmentoO(header, sequencialDoRegistroNoLote, transacao);

                    listaDeRegistros.Add(registroO);

                    quantidadeDeRegistrosNoLote++;
                    sequencialDoRegistroNoLote++;
                    somatorioDosRegistrosNoLote += transacao.ValorDoPagamento;
                }

                var trailerDoLote = ObterRegistroTrailerDeLote(
                    header,
                    quantidadeDeRegistrosNoLote,
                    somatorioDosRegistrosNoLote);

                listaDeRegistros.Add(trailerDoLote);
            }
        }

        private BancoBrasilPag240PixSegmentoO ObterRegistroDeSegmentoO(
            BancoBrasilPag240PixHeaderLote headerDoLote,
            int numeroSequencialDoLote,
            TransacaoDePagamento transacaoDePagamento)
        {
            // The barcode is stripped of symbols and uppercased but not cut. The utility or agency
            // name is the Cedente's name, cleaned of accents and symbols before uppercasing.
            // NossoNumero is copied as stored into the bank document number. SeuNumero is cleaned
            // of symbols. The occurrence field is ten zeros.
            var registroDeSegmentoO = new BancoBrasilPag240PixSegmentoO()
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
            return registroDeSegmentoO;
        }

        /// <summary>
        /// Builds the N2 segment for DARF without a barcode. The DARF batch method is its only
        /// caller shown.
        /// </summary>
        private BancoBrasilPag240PixSegmentoN2 ObterRegistroDeSegmentoN2DarfNormal(
            BancoBrasilPag240PixHeaderLote headerDoLote,
            int numeroSequencialDoLote,
            TransacaoDePagamento transacaoDePagamento)
        {
            // The contributor type string from ObterTipoInscricaoTributosSemCodigoDeBarras is
            // turned into an int with To<int>. The identification follows the same fallback order
            // as N1 and N4. The total is ValorDoDocumento, with principal, fine and interest
            // copied into their own fields. The reference number is the document number without
            // symbols. The tribute code is the DarfNormal enum value as text.
            var registroDeSegmentoN2 =
                new BancoBrasilPag240PixSegmentoN2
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

            return registroDeSegmentoN2;
        }

        /// <summary>
        /// Builds the W1 segment for FGTS. Without a third party, the type field gets the payer's
        /// type code and the identification field gets the payer's CPF/CNPJ.
        /// </summary>
        private BancoBrasilPag240PixSegmentoW1 ObterComposicaoFgts(
            BancoBrasilPag240PixHeaderLote headerDoLote,
            int numeroSequencialDoLote,
            TransacaoDePagamento transacaoDePagamento)
        {
            // IdentificadorFgts fills both IdentificadorDeTributo and CampoIdentificadorFgts.
            // CodigoDaReceita is copied without cleaning. The payer's CnpjCpf loses accents,
            // spaces and symbols but is not padded. A payer type other than CPF or CNPJ throws
            // here even when a third party replaces it below.
            var segmentoW1 = new BancoBrasilPag240PixSegmentoW1
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistroNoLote = numeroSequencialDoLote,
                IdentificadorDeTributo = transacaoDePagamento.IdentificadorFgts,
                CodigoDaReceitaDoTributo = transacaoDePagamento.CodigoDaReceita,
                TipoDeIdentificacaoDoContribuinte = ObterTipoDeInscricaoContribuinteTributos(ContaCorrente.Sacado.TipoDeInscricao).ToString(),
                IdentificacaoDoContribuinte = ContaCorrente.Sacado.CnpjCpf?.RemoverAcentos().RemovaEspacos().RemovaSimbolos(),
                CampoIdentificadorFgts = transacaoDePagamento.IdentificadorFgts,
            };

            // Without a third party, the payer-based contributor is kept.
            if (!transacaoDePagamento.BeneficiarioTerceiro)
            {
                return segmentoW1;
            }

            // The third party's type must be CPF or CNPJ, or
            // ObterTipoDeInscricaoContribuinteTributos throws. The code is written as its number
            // in text.
            segmentoW1.TipoDeIdentificacaoDoContribuinte = ObterTipoDeInscricaoContribuinteTributos(transacaoDePagamento.TipoInscricaoTerceiro).To<int>().ToString();
            segmentoW1.IdentificacaoDoContribuinte = transacaoDePagamento.InscricaoTerceiro?.RemoverAcentos().RemovaEspacos().RemovaSimbolos();

            return segmentoW1;
        }

        /// <summary>
        /// Builds the GRU W segment with tribute identifier "88" and a competence date in MMyyyy
        /// format. The contributor is the payer, or the third party when there is one.
        /// </summary>
        private BancoBrasilPag240PixSegmentoWGru ObterComposicaoGru(
            BancoBrasilPag240PixHeaderLote headerDoLote,
            int numeroSequencialDoLote,
            TransacaoDePagamento transacaoDePagamento)
        {
            // No contributor type field is set in this segment. The competence is formatted as
            // MMyyyy, six digits with the month first. The contributor starts as the payer's
            // CnpjCpf without accents, spaces or symbols. Principal, fine, discount and interest
            // come straight from the payment.
            var segmentoWGru = new BancoBrasilPag240PixSegmentoWGru
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistroNoLote = numeroSequencialDoLote,
                IdentificadorTributo = "88",
                Competencia = transacaoDePagamento.DataReferencia.ConverteDataParaString("MMyyyy"),
                IdentificacaoContribuinte = ContaCorrente.Sacado.CnpjCpf?.RemoverAcentos().RemovaEspacos().RemovaSimbolos(),
                ValorPrincipal = transacaoDePagamento.ValorPrincipal,
                MultaMora = transacaoDePagamento.ValorDaMulta,
                ValorDesconto = transacaoDePagamento.ValorDoDesconto,
                Juros = transacaoDePagamento.ValorDaMora,
            };

            if (!transacaoDePagamento.BeneficiarioTerceiro)
            {
                return segmentoWGru;
            }

            // Only the identification changes for a third party. With a null InscricaoTerceiro,
            // the field becomes null.
            segmentoWGru.IdentificacaoContribuinte = transacaoDePagamento.InscricaoTerceiro?.RemoverAcentos().RemovaEspacos().RemovaSimbolos();

            return segmentoWGru;
        }

        /// <summary>
        /// Writes batches for taxes with a barcode. Every transaction gets an O segment. FGTS
        /// transactions add a W1 and GRU transactions add a W segment, and each of these advances
        /// the count and the sequence.
        /// </summary>
        private void AdicioneLoteERegistrosPagamentoTributosComCodigoBarras(
            ICollection<object> listaDeRegistros)
        {
            // Fgts and Gru are on this list, so their payments land here with an O segment plus a
            // W segment. DarfNormal and the no-barcode tax modality are handled by their own
            // methods.
            var modalidadesDesseRegistro =
                new[] {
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
                    EnumModalidadesDePagamentoGenerico.Fgts,
                    EnumModalidadesDePagamentoGenerico.Gru,
            };

            var transacoesDesseRegistro = ContaCorrente.ListaDePagamentos.Where(
                c => modalidadesDesseRegistro.Contains(c.ModalidadeDePagamento)).ToList();
            // With no barcode tax payment, no batch is added and the DARF batches take the next
            // number.
            if (!transacoesDesseRegistro.Any()) return;

            var transacoesGrupadas = transacoesDesseRegistro.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.TipoDePagamento,
                c.FormaDePagamentoBancoPadraoConsolidado
            }).ToList();

            foreach (var transacaoGrupada in transacoesGrupadas)
            {
                // Layout 012, the same as GPS and DARF.
                var header = ObterRegistroHeaderDoLote(
                    transacaoGrupada.Key.ModalidadeDePagamento,
                    transacaoGrupada.Key.TipoDePagamento,
                    "012",
                    transacaoGrupada.Key.FormaDePagamentoBancoPadraoConsolidado);
                // Service type and launch form are forced here, so the form mapped per modality in
                // the header is not kept for these batches.
                header.TipoDoServico = EnumTipoDeServico.Diversos.To<int>();
                header.FormaDeLancamento = EnumFormaDePagamento.PagamentoDeContasETributosComCodigoDeBarras.To<int>();

                listaDeRegistros.Add(header);

                var sequencialDoRegistroNoLote = 1;
                var quantidadeDeRegistrosNoLote = 1;
                var somatorioDosRegistrosNoLote = 0m;
                var transacoes = transacaoGrupada.ToList();
                foreach (var transacao in transacoes)
                {
                    // Every modality here writes an O segment first. Only Fgts and Gru add a
                    // second segment.
                    var registroO = ObterRegistroDeSegmentoO(
                        header,
                        sequencialDoRegistroNoLote,
                        transacao);

                    listaDeRegistros.Add(registroO);

                    quantidadeDeRegistrosNoLote++;
                    sequencialDoRegistroNoLote++;
                    somatorioDosRegistrosNoLote += transacao.ValorDoPagamento;

                    // The switch uses the group's modality, which is the same for every
                    // transaction in the group.
                    switch (transacaoGrupada.Key.ModalidadeDePagamento)
                    {
                        // Example: an FGTS group of 2 payments writes O, W1, O, W1 with sequences
                        // 1 to 4. It passes 5 and the trailer writes 6. The W1 value is not added
                        // to the sum.
                        case EnumModalidadesDePagamentoGenerico.Fgts:
                            var segmentoW1 = ObterComposicaoFgts(header, sequencialDoRegistroNoLote, transacao);
                            listaDeRegistros.Add(segmentoW1);
                            quantidadeDeRegistrosNoLote++;
                            sequencialDoRegistroNoLote++;
                            break;
                        // GRU follows the same pattern with the W segment. Any other modality in
                        // the group adds only its O.
                        case EnumModalidadesDePagamentoGenerico.Gru:
                            var segmentoWGru = ObterComposicaoGru(header, sequencialDoRegistroNoLote, transacao);
                            listaDeRegistros.Add(segmentoWGru);
                            quantidadeDeRegistrosNoLote++;
                            sequencialDoRegistroNoLote++;
                            break;
                    }
                }

                var trailerDoLote = ObterRegistroTrailerDeLote(
                    header,
                    quantidadeDeRegistrosNoLote,
                    somatorioDosRegistrosNoLote);

                listaDeRegistros.Add(trailerDoLote);
            }
        }

        /// <summary>
        /// Writes DARF batches without a barcode, using the N2 segment.
        /// </summary>
        private void AdicioneLoteERegistrosPagamentoTributosSemCodigoBarrasDarf(
            ICollection<object> listaDeRegistros)
        {
            // Only DarfNormal. DarfSimples goes through the barcode tax method.
            var modalidadesDesseRegistro = new[] { EnumModalidadesDePagamentoGenerico.DarfNormal };
            var transacoesDesseRegistro = ContaCorrente.ListaDePagamentos.Where(
                c => modalidadesDesseRegistro.Contains(c.ModalidadeDePagamento)).ToList();
            if (!transacoesDesseRegistro.Any()) return;

            var transacoesGrupadas = transacoesDesseRegistro.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.TipoDePagamento,
                c.FormaDePagamentoBancoPadraoConsolidado
            }).ToList();

            foreach (var transacaoGrupada in transacoesGrupadas)
            {
                // Layout 012. ConverterParaLancamento already gives DarfNormal for this modality.
                var header = ObterRegistroHeaderDoLote(
                    transacaoGrupada.Key.ModalidadeDePagamento,
                    transacaoGrupada.Key.TipoDePagamento,
                    "012",
                    transacaoGrupada.Key.FormaDePagamentoBancoPadraoConsolidado);
                header.TipoDoServico = EnumTipoDeServico.Diversos.To<int>();
                // Sets DarfNormal explicitly, the same form the N2 writes as its tribute code.
                header.FormaDeLancamento = EnumFormaDePagamento.DarfNormal.To<int>();

                listaDeRegistros.Add(header);

                var sequencialDoRegistroNoLote = 1;
                var quantidadeDeRegistrosNoLote = 1;
                var somatorioDosRegistrosNoLote = 0m;
                var transacoes = transacaoGrupada.ToList();
                foreach (var transacao in transacoes)
                {
                    // One N2 per payment, and its sequence starts at 1 in each batch.
                    var registroN2 = ObterRegistroDeSegmentoN2DarfNormal(
                        header,
                        sequencialDoRegistroNoLote,
                        transacao);

                    listaDeRegistros.Add(registroN2);

                    quantidadeDeRegistrosNoLote++;
                    sequencialDoRegistroNoLote++;
                    somatorioDosRegistrosNoLote += transacao.ValorDoPagamento;
                }

                var trailerDoLote = ObterRegistroTrailerDeLote(
                    header,
                    quantidadeDeRegistrosNoLote,
                    somatorioDosRegistrosNoLote);

                listaDeRegistros.Add(trailerDoLote);
            }
        }

        /// <summary>
        /// Builds the file trailer. It has to run after every batch has been added, because it
        /// counts the records already in the list.
        /// </summary>
        private void AdicioneTrailer(List<object> listaDeRegistros)
        {
            // The number of batches is taken from the batch headers present. A modality with no
            // transactions adds no header and so does not count as a batch.
            var quantidadeDeHeadersDeLote = listaDeRegistros.OfType<BancoBrasilPag240PixHeaderLote>().Count();
            // Counts every entry added so far: the file header, batch headers, details and batch
            // trailers.
            var quantidadeDeRegistros = listaDeRegistros.Count();
            // The count covers every record in the list, which includes the file header and every
            // batch header and trailer. The +1 adds this file trailer, which is not in the list
            // yet. Example: 1 file header and one batch of 4 records give 5 entries, and 6 is
            // written.
            quantidadeDeRegistros += 1;//Deve-se levar em consideração este trailer
            // Example: two batches of 4 and 6 lines after the file header give 11 entries. The
            // trailer writes 2 batches and 12 records.
            var registroTrailerDaArquivo = ObterRegistroTrailerDeArquivo(
                quantidadeDeHeadersDeLote, quantidadeDeRegistros);

            listaDeRegistros.Add(registroTrailerDaArquivo);
        }

        /// <summary>
        /// Copies the two counts as given. Both must already be final, because nothing is added
        /// before the trailer after this.
        /// </summary>
        private static BancoBrasilPag240PixTrailerDeArquivo ObterRegistroTrailerDeArquivo(
            int quantidadeDeLotes,
            int quantidadeRegistroNoArquivo)
        {
            var registroTrailerDoArquivo = new BancoBrasilPag240PixTrailerDeArquivo
            {
                QuantidadeDeLotesDoArquivo = quantidadeDeLotes,
                QuantidadeDeRegistrosDoArquivo = quantidadeRegistroNoArquivo
            };

            return registroTrailerDoArquivo;
        }

        /// <summary>
        /// Maps a modality to the clearing camera code. TedStr uses the same TedCip code as TedCip.
        /// Any modality not listed throws.
        /// </summary>
        private int ObterCodigoDaCamaraCompensacao(EnumModalidadesDePagamentoGenerico modalidadeDePagamento)
        {
            // Only modalities that build an A segment are listed. The J, O and N builders never
            // call this.
            switch (modalidadeDePagamento)
            {
                case EnumModalidadesDePagamentoGenerico.CreditoEmContaCorrente:
                case EnumModalidadesDePagamentoGenerico.CreditoEmContaPoupanca:
                case EnumModalidadesDePagamentoGenerico.CreditoEmContaRealTime:
                case EnumModalidadesDePagamentoGenerico.OrdemDePagamentoADisposição:
                case EnumModalidadesDePagamentoGenerico.ChequeDeOrdemDePagamento:
                    return EnumDeCodigoCamaraCompensacao.Cc.To<int>();
                case EnumModalidadesDePagamentoGenerico.DocCompe:
                    return EnumDeCodigoCamaraCompensacao.Doc.To<int>();
                case EnumModalidadesDePagamentoGenerico.TedCip:
                    return EnumDeCodigoCamaraCompensacao.TedCip.To<int>();
                case EnumModalidadesDePagamentoGenerico.TedStr:
                    // Example: a TedStr payment writes the TedCip code in its A segment, although
                    // its header form may be Ted or TedAudin.
                    return EnumDeCodigoCamaraCompensacao.TedCip.To<int>();
                case EnumModalidadesDePagamentoGenerico.PixTransferenciaProprioBanco:
                case EnumModalidadesDePagamentoGenerico.PixTransferenciaOutroBanco:
                    return EnumDeCodigoCamaraCompensacao.Pix.To<int>();
                default:
                    // Reached only if the modality lists of the A-segment batch methods gain a
                    // modality with no case here.
                    throw new ArgumentOutOfRangeException("modalidadeDePagamento", modalidadeDePagamento, null);
            }
        }

        /// <summary>
        /// Generic movement types map to bank codes: inclusion 0, change 5, deletion 9. Any other
        /// type throws.
        /// </summary>
        protected virtual int ConverterParaTipoDeMovimento(
            EnumTiposDeMovimentoGenerico tipoDeMovimento)
        {
            // Virtual, so a subclass can change the mapping. The A, J, N1, N2, N4 and O builders
            // call it, and the J52 copies the J's value.
            switch (tipoDeMovimento)
            {
                case EnumTiposDeMovimentoGenerico.Alteracao:
                    return 5;
                case EnumTiposDeMovimentoGenerico.Exclusao:
                    return 9;
                case EnumTiposDeMovimentoGenerico.Inclusao:
                    return 0;
                default:
                    // The message names the unmapped movement type, and the exception stops the
                    // file at the first such payment.
                    throw new Exception(string.Format("Tipo de Movimento {0} não convertida para Tipo de Movimento do BeldeLor", tipoDeMovimento));
            }
        }

        /// <summary>
        /// Instruction codes are 2-character strings. Any other instruction throws.
        /// </summary>
        private static string ConverterParaCodigoDeInstrucaoDeMovimento(EnumCodigosDoMovimentoGenerico codigoDeInstrucaoDeMovimento)
        {
            // Example: AutorizaAgendamento gives "14" and ExclusaoDePagamento gives "99". The A,
            // J, N1, N2, N4 and O builders all use this mapping.
            switch (codigoDeInstrucaoDeMovimento)
            {
                case EnumCodigosDoMovimentoGenerico.InclusaoDePagamento:
                    return "00";
                case EnumCodigosDoMovimentoGenerico.AutorizaAgendamento:
                    return "14";
                case EnumCodigosDoMovimentoGenerico.DesautorizaAgendamento:
                    return "10";
                case EnumCodigosDoMovimentoGenerico.ReAutorizarAgendamento:
                    return "11";
                case EnumCodigosDoMovimentoGenerico.ExclusaoDePagamento:
                    return "99";
                default:
                    // An unmapped instruction stops generation at the first payment that carries
                    // it.
                    throw new Exception(string.Format("Instrucao de Movimento {0} não convertida para Instrucao De Movimento do BeldeLor", codigoDeInstrucaoDeMovimento));
            }
        }

        /// <summary>
        /// Purposes not listed fall back to Outros and never throw.
        /// </summary>
        public static EnumFinalidadeDoDoc ConvertaEnumeradorDeFinalidadesDoDocCompeTed(
            EnumFinalidadesDocCompeTedGenerico enumFinalidadesDocCompeTedGenerico)
        {
            // Maps each generic DOC, COMPE or TED purpose to the bank's purpose enum by matching
            // case. Example: PagamentoDeSalario gives PagamentoDeSalarios.
            switch (enumFinalidadesDocCompeTedGenerico)
            {
                case EnumFinalidadesDocCompeTedGenerico.CreditoEmContaCorrente:
                    return EnumFinalidadeDoDoc.CreditoEmConta;
                case EnumFinalidadesDocCompeTedGenerico.PagamentoDeAluguelCondominios:
                    return EnumFinalidadeDoDoc.PagamentoDeAluguelCondominio;
                case EnumFinalidadesDocCompeTedGenerico.PagamentoDeDuplicatasTitulos:
                    return EnumFinalidadeDoDoc.PagamentoDeDuplicataTitulos;
                case EnumFinalidadesDocCompeTedGenerico.PagamentoDeDividendos:
                    return EnumFinalidadeDoDoc.PagamentoDeDividendos;
                case EnumFinalidadesDocCompeTedGenerico.PagamentoDeMensalidadesEscolares:
                    return EnumFinalidadeDoDoc.PagamentoDeMensalidadeEscolar;
                case EnumFinalidadesDocCompeTedGenerico.PagamentoDeSalario:
                    return EnumFinalidadeDoDoc.PagamentoDeSalarios;
                case EnumFinalidadesDocCompeTedGenerico.PagamentoDeFornecHonor:
                    return EnumFinalidadeDoDoc.PagamentoDeFornecedoresHonorarios;
                case EnumFinalidadesDocCompeTedGenerico.OperacoesDeCambioFundosBolsaDeValores:
                    return EnumFinalidadeDoDoc.OperacoesDeCambioFundos;
                case EnumFinalidadesDocCompeTedGenerico.RepasseDeArrecPagtoDeTributos:
                    return EnumFinalidadeDoDoc.RepasseDeArrecadacaoPagamentoDeTributos;
                case EnumFinalidadesDocCompeTedGenerico.DocCompeTedParaPoupanca:
                    return EnumFinalidadeDoDoc.DocParaPoupanca;
                case EnumFinalidadesDocCompeTedGenerico.DocCompeTedParaDepositoJudicial:
                    return EnumFinalidadeDoDoc.DocParaDepositoJudicial;
                case EnumFinalidadesDocCompeTedGenerico.PensaoAlimenticia:
                    return EnumFinalidadeDoDoc.PensaoAlimenticia;
                case EnumFinalidadesDocCompeTedGenerico.RestituicaoDeImpostoDeRenda:
                    return EnumFinalidadeDoDoc.RestiruicaoDeImpostoDeRenda;
                default:
                    // Any generic purpose without its own case, including values added to the enum
                    // later, becomes Outros.
                    return EnumFinalidadeDoDoc.Outros;
            }
        }

        /// <summary>
        /// Only suppliers and salaries have their own service type. Everything else becomes
        /// Diversos.
        /// </summary>
        private EnumTipoDeServico ConverteParaTipoDeServico(
            EnumTipoDePagamentoGenerico transacaoTipoDePagamento)
        {
            // Only seeds TipoDoServico in ObterRegistroHeaderDoLote. Several batch methods then
            // force Diversos, and savings credit batches change it to 98.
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
        /// Every batch header gets its batch number here. Each detail record copies LoteDeServico
        /// from the header, so a header has to be built before any of its details. TipoDoServico
        /// and FormaDeLancamento are defaults that some callers overwrite after this returns.
        /// </summary>
        private BancoBrasilPag240PixHeaderLote ObterRegistroHeaderDoLote(
            EnumModalidadesDePagamentoGenerico modalidadesDePagamentoGenerico,
            EnumTipoDePagamentoGenerico tipoDePagamentoGenerico,
            string versaoDoLayout,
            EnumFormaDePagamentoBancoPadraoConsolidado formaDePagamentoBancoPadraoConsolidado,
            TipoContaBancariaEnum tipoCreditoEmConta = TipoContaBancariaEnum.NaoDefinido,
            string finalidadetransf = null)
        {
            // Object initializers run in order, so the batch number is taken before the launch
            // form is computed. In this class every header built is added to the list.
            // TipoDeOperacao is always "C". The payer's registration type throws for anything but
            // CPF or CNPJ. Convenio, agency and account lose symbols only. Address fields are
            // uppercased and cleaned, and Uf has no accent removal. The occurrence field is ten
            // zeros.
            var registroHeaderDoLote = new BancoBrasilPag240PixHeaderLote
            {
                LoteDeServico = ObterProximoNumeroDeLoteDeServico(),
                TipoDeOperacao = "C",
                TipoDoServico = ConverteParaTipoDeServico(tipoDePagamentoGenerico).To<int>(),
                FormaDeLancamento = ConverterParaLancamento(modalidadesDePagamentoGenerico, formaDePagamentoBancoPadraoConsolidado, tipoCreditoEmConta, finalidadetransf).To<int>(),
                LayoutDoLote = versaoDoLayout,
                TipoDeInscricaoDaEmpresa = ObterTipoDeInscricao(this.ContaCorrente.Sacado.TipoDeInscricao),
                NumeroInscricaoDaEmpresa = this.ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos().EmMaiusculo(),
                NumeroConvenio = this.ContaCorrente.NumeroDoConvenio.RemovaSimbolos(),
                AgenciaMantenedoraDaConta = this.ContaCorrente.NumeroDaConta.NumeroDaAgencia.RemovaSimbolos(),
                DigitoVerificadorDaAgencia = this.ContaCorrente.NumeroDaConta.DigitoVerificadorDaAgencia.RemovaSimbolos(),
                NumeroDaContaCorrente = this.ContaCorrente.NumeroDaConta.NumeroDaConta.RemovaSimbolos(),
                DigitoVerificadorDaConta = this.ContaCorrente.NumeroDaConta.DigitoVerificadorDaConta.RemovaSimbolos(),
                DigitoVerificadorDaAgenciaConta = string.Empty,
                NomeDaEmpresa = this.ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Endereco = this.ContaCorrente.Sacado.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Complemento = this.ContaCorrente.Sacado.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Cep = this.ContaCorrente.Sacado.Cep.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Numero = this.ContaCorrente.Sacado.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Cidade = this.ContaCorrente.Sacado.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Uf = this.ContaCorrente.Sacado.Uf.EmMaiusculo().RemovaSimbolos(),
                Ocorrencias = string.Empty.PadLeft(10, '0'),
            };

            return registroHeaderDoLote;
        }

        /// <summary>
        /// Batch numbers start at 1 and go up by one for each header built by this instance. The
        /// counter is never reset here, so a second file built with the same instance carries on
        /// from the last number.
        /// </summary>
        private int ObterProximoNumeroDeLoteDeServico()
        {
            // Pre-increment: the field is raised first and the new value returned. A field at 0
            // becomes 1, and 1 is returned.
            return ++_codigoSequencialParaLoteDeServico;
        }

        /// <summary>
        /// Maps a modality to the batch launch form. Savings and current account credits depend on
        /// the account type and purpose. Tax payments without a barcode depend on the consolidated
        /// form. An unmapped modality throws.
        /// </summary>
        private EnumFormaDePagamento? ConverterParaLancamento(
            EnumModalidadesDePagamentoGenerico modalidadesDePagamento,
            EnumFormaDePagamentoBancoPadraoConsolidado formaDePagamentoBancoPadraoConsolidado,
            TipoContaBancariaEnum tipoCreditoEmConta,
            string finalidadetransf)
        {
            // Some batch methods overwrite this result afterwards: barcode taxes, utilities, GPS
            // and DARF set their own form. GARE, slips, QR Code, Pix transfers, payment orders and
            // credits keep it.
            switch (modalidadesDePagamento)
            {
                case EnumModalidadesDePagamentoGenerico.CreditoEmContaCorrente:
                case EnumModalidadesDePagamentoGenerico.CreditoEmContaPoupanca:
                case EnumModalidadesDePagamentoGenerico.CreditoEmContaRealTime:
                    // Only these three credit modalities use the account type and purpose from the
                    // group key.
                    return ConverterLancamentoProprioBanco(tipoCreditoEmConta, finalidadetransf);
                case EnumModalidadesDePagamentoGenerico.DocCompe:
                    return EnumFormaDePagamento.TransferenciasOutrosBancos;
                case EnumModalidadesDePagamentoGenerico.TedCip:
                    // TED goes out as Ted only for TedOutraTitularidade. All other forms are sent
                    // as TedAudin.
                    return formaDePagamentoBancoPadraoConsolidado == EnumFormaDePagamentoBancoPadraoConsolidado.TedOutraTitularidade
                    ? EnumFormaDePagamento.Ted
                    : EnumFormaDePagamento.TedAudin;

                // TedStr follows exactly the TedCip rule.
                case EnumModalidadesDePagamentoGenerico.TedStr:
                    return formaDePagamentoBancoPadraoConsolidado == EnumFormaDePagamentoBancoPadraoConsolidado.TedOutraTitularidade
                   ? EnumFormaDePagamento.Ted
                   : EnumFormaDePagamento.TedAudin;
                case EnumModalidadesDePagamentoGenerico.PixTransferenciaProprioBanco:
                case EnumModalidadesDePagamentoGenerico.PixTransferenciaOutroBanco:
                    // Same form for same-bank and other-bank transfers. The modality in the group
                    // key still keeps them in separate batches.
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
                case EnumModalidadesDePagamentoGenerico.Gru:
                    // GRU is written with the generic bills-and-taxes-with-barcode form. Its batch
                    // method sets that same form on the header.
                    return EnumFormaDePagamento.PagamentoDeContasETributosComCodigoDeBarras;
                case EnumModalidadesDePagamentoGenerico.PagamentoDeTributosSemCodigoDeBarrasEFgts:
                    // Defers to the consolidated form. In this class only TributoGps and GARE
                    // groups reach this case, because both batch methods filter by form before
                    // they build the header.
                    return ConverterFormaDePagamentoTributoBanco(formaDePagamentoBancoPadraoConsolidado);
                default:
                    // The message names the modality, and the exception escapes from the header
                    // build and stops the file.
                    throw new Exception(string.Format("Modalidade de Pagamento {0} não convertida para forma de lançamento", modalidadesDePagamento));
            }
        }

        /// <summary>
        /// The purpose "PP" marks savings. A value that is not all digits must contain a hyphen,
        /// because [1] reads the part after the first one. Example: "01-PP" becomes "PP", which
        /// means savings, while "ABC" throws IndexOutOfRangeException.
        /// </summary>
        private EnumFormaDePagamento? ConverterLancamentoProprioBanco(
            TipoContaBancariaEnum tipoDeConta,
            string finalidadetransf)
        {
            // A null purpose, the default of the header method, reaches EhSomenteNumeros here.
            var finalidadeTemplateAntigo = finalidadetransf.EhSomenteNumeros() ? finalidadetransf : finalidadetransf.Split('-')[1];

            // ToUpper makes "pp" match as well. A "PP" purpose makes the credit a savings credit
            // whatever the account type.
            if (finalidadeTemplateAntigo.ToUpper() == "PP")
                return EnumFormaDePagamento.CreditoEmContaPoupanca;
            // Example: purpose "10" is numeric and is not "PP", so the account type decides.
            // ContaPoupanca gives the savings form, and any other type, NaoDefinido included,
            // gives the current account form.
            return (tipoDeConta == TipoContaBancariaEnum.ContaPoupanca) ?
                        EnumFormaDePagamento.CreditoEmContaPoupanca : EnumFormaDePagamento.CreditoEmContaCorrente;
        }

        /// <summary>
        /// Only TributoGps and the three GARE forms map. Every other consolidated form throws with
        /// its name in the message.
        /// </summary>
        private EnumFormaDePagamento? ConverterFormaDePagamentoTributoBanco(
            EnumFormaDePagamentoBancoPadraoConsolidado formaDePagamentoBancoPadraoConsolidado)
        {
            // Used by ConverterParaLancamento for the header form and by the GARE N4 for its
            // tribute code.
            switch (formaDePagamentoBancoPadraoConsolidado)
            {
                case EnumFormaDePagamentoBancoPadraoConsolidado.TributoGps:
                    return EnumFormaDePagamento.Gps;
                case EnumFormaDePagamentoBancoPadraoConsolidado.TributoGareSpIcms:
                case EnumFormaDePagamentoBancoPadraoConsolidado.TributoGareSpDr:
                case EnumFormaDePagamentoBancoPadraoConsolidado.TributoGareSpItCmd:
                    return EnumFormaDePagamento.Gare;
                default:
                    throw new Exception(string.Format("Forma de Pagamento {0} não convertida para forma de pagamento banco", formaDePagamentoBancoPadraoConsolidado));
            }
        }

        /// <summary>
        /// The company registration is written as 1 for CPF and 2 for CNPJ. Any other type throws.
        /// </summary>
        private int ObterTipoDeInscricao(EnumTipoDeInscricaoGenerico tipoDeInscricao)
        {
            // Used for the file header, every batch header, the payer and beneficiary of both J52
            // builders, the drawer, and the payee type in the B segments. A payer that is neither
            // CPF nor CNPJ stops the file at its header.
            switch (tipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return 1;
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return 2;
                default:
                    // The actual value passed is the enum itself, so the message shows the type's
                    // name.
                    throw new ArgumentOutOfRangeException("tipoDeInscricao", tipoDeInscricao, null);
            }
        }

        /// <summary>
        /// Maps CPF and CNPJ to the tax layout's contributor codes. It is used for the payer in N4,
        /// W1 and the last fallback of the tax type lookup, and for third parties in N1 and W1. Any
        /// other type throws ArgumentOutOfRangeException with the enum as its value.
        /// </summary>
        private int ObterTipoDeInscricaoContribuinteTributos(EnumTipoDeInscricaoGenerico tipoDeInscricao)
        {
            switch (tipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return EnumTipoInscriacaoContibuinteBbTributos.CPF.To<int>();
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return EnumTipoInscriacaoContibuinteBbTributos.CNPJ.To<int>();
                default:
                    throw new ArgumentOutOfRangeException("tipoDeInscricao", tipoDeInscricao, null);
            }
        }
    }
}
