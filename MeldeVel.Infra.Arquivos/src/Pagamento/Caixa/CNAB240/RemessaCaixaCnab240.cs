/*
 * Builds the ordered list of CNAB 240 records for a payment remittance file in the
 * CaixaCnab240Layout, and registers each record class with a FileHelpers MultiRecordEngine that
 * writes the list out. The list opens with one file header, followed by one lot per group of
 * payment transactions, and closes with one file trailer. Each lot method filters the account's
 * ListaDePagamentos by modality and groups the matches by modality, payment type and consolidated
 * bank form. For each group it writes a lot header, the detail segments for each transaction and a
 * lot trailer with counts and the sum of payment values. Lot numbers come from a single counter
 * field, so they rise across every lot in the order AdicioneRegistros calls the lot methods. The
 * PIX lot methods also change the file header already in the list, so that header must be added
 * before any lot.
 */
using System.Linq;
using System;
using System.Collections;
using System.Collections.Generic;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Manipuladores;
using MeldeVel.Infra.Arquivos.Pagamento.Caixa.CNAB240.Registros;
using MeldeVel.Infra.Arquivos.Pagamento.Caixa.CNAB240.Registros.Lote1;
using MeldeVel.Infra.Arquivos.Pagamento.Caixa.CNAB240.Registros.Lote2;
using MeldeVel.Infra.Arquivos.Pagamento.Caixa.CNAB240.Registros.Lote3;
using MeldeVel.Infra.Arquivos.Pagamento.Caixa.CNAB240.Registros.Lote4;
using MeldeVel.Infra.Arquivos.Pagamento.CNAB240;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using EnumTipoDeServico = MeldeVel.Infra.Arquivos.Pagamento.CNAB240.EnumTipoDeServico;

namespace MeldeVel.Infra.Arquivos.Pagamento.Caixa.CNAB240
{
    /// <summary>
    /// Turns the account data held by the base generator (ContaCorrente, with its Sacado,
    /// NumeroDaConta and ListaDePagamentos) into typed record objects. Field values are copied from
    /// transactions and mostly normalised through the string extensions EmMaiusculo,
    /// RemoverAcentos, RemovaSimbolos and RemovaEspacos. Generic enums are translated into the
    /// layout's codes by the Converter and Obter helpers near the end of the class.
    /// </summary>
    public class RemessaCaixaCnab240 : BaseGeradorDeArquivoDeRemessa
    {
        /// <summary>
        /// Last lot number handed out. It starts at 0 and ObterProximoNumeroDeLoteDeServico
        /// pre-increments it, so the first lot is 1, the second 2, and so on. Nothing in this class
        /// resets it, so building the list again on the same instance carries on from the previous
        /// count.
        /// </summary>
        private int _codigoSequencialParaLoteDeServico;
        private const char CaractereHifen = '-';
        /// <summary>
        /// Highest number of leading digits of a DOC purpose that ObterFinalidade keeps. Longer
        /// numeric prefixes are cut down to their first two digits.
        /// </summary>
        private const int TamanhoFinalidadeLayout = 2;
        private const char CaractereMais = '+';
        /// <summary>
        /// Country prefix put in front of phone PIX keys that have at most
        /// TamanhoMaximoDoTelefoneNacional digits.
        /// </summary>
        private const string CodigoDoPaisDoBrasil = "55";
        /// <summary>
        /// Phone keys with more digits than this are taken to carry a country code already and only
        /// get the plus sign in front.
        /// </summary>
        private const int TamanhoMaximoDoTelefoneNacional = 11;
        /// <summary>
        /// Digit count that marks a CPF/CNPJ PIX key as a CNPJ. Every other length is reported as a
        /// CPF.
        /// </summary>
        private const int TamanhoDoCnpj = 14;
        /// <summary>
        /// Numeric format string that pads the PIX key type to three digits, so an enum value of 3
        /// becomes "003".
        /// </summary>
        private const string FormatoDoTipoDeChavePix = "000";
        /// <summary>
        /// Value written to the file header's bank-reserved field once any PIX lot is present.
        /// </summary>
        private const string IdentificadorDeArquivoExclusivoDePix = "PIX";

        /// <summary>
        /// Sets the layout description that the base generator uses for this bank's CNAB 240
        /// variant.
        /// </summary>
        public RemessaCaixaCnab240()
        {
            LayoutBancario = new CaixaCnab240Layout();
        }

        /// <summary>
        /// The MultiRecordEngine can only write objects whose types are registered here. Any new
        /// segment class added to the record list must also be added to this list, or writing the
        /// file will fail.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() =>
            new MultiRecordEngine(typeof(Caixa240HeaderArquivo),
                typeof(Caixa240HeaderLote), typeof(Caixa240SegmentoA),
                typeof(Caixa240SegmentoB), typeof(Caixa240SegmentoBChavePix),
                typeof(Caixa240SegmentoJ), typeof(Caixa240SegmentoJ52),
                typeof(Caixa240SegmentoJ52ChavePix), typeof(Caixa240SegmentoO),
                typeof(Caixa240SegmentoW1), 
                typeof(Caixa240TrailerDoLote), typeof(Caixa240TrailerDoArquivo),
                typeof(Caixa240SegmentoN2Darf), typeof(Caixa240SegmentoN1Gps));

        /// <summary>
        /// The order is required. The header has to be in the list before the lots, because PIX
        /// lots look it up and change it. The trailer has to come last, because it counts
        /// everything already in the list.
        /// </summary>
        protected override IEnumerable CrieListaDeRegistros()
        {
            var listaDeRegistros = new List<object>();

            AdicioneHeader(listaDeRegistros);

            AdicioneRegistros(listaDeRegistros);

            AdicioneTrailler(listaDeRegistros);

            return listaDeRegistros;
        }

        /// <summary>
        /// The order of these calls fixes both the order of the lots in the file and their lot
        /// numbers. Each method adds nothing when no transaction matches its modalities, so the
        /// numbers stay contiguous. Moving a call renumbers every lot after it.
        /// </summary>
        private void AdicioneRegistros(List<object> listaDeRegistros)
        {
            AdicioneLoteERegistrosCreditoEmContaCreditoPoupancaDocTedCipEStr(listaDeRegistros);
            AdicioneLoteERegistrosOrdemDePagamentoADisposicao(listaDeRegistros);
            AdicioneLoteERegistrosTitulosBancarios(listaDeRegistros);
            AdicioneLoteERegistrosTransferenciaPix(listaDeRegistros);
            AdicioneLoteERegistrosTitulosPixQrCode(listaDeRegistros);
            AdicioneLoteERegistrosPagamentoConcessionarias(listaDeRegistros);
            AdicioneLoteERegistrosTributosEImpostosComCodigoDeBarras(listaDeRegistros);
            AdicioneLoteERegistrosTributosFgtsPorCodigoDeBarras(listaDeRegistros);
            AdicioneLoteERegistrosTributosSemCodigoDeBarrasN2DarfNormal(listaDeRegistros);
            AdicioneLoteERegistroTributosSemCodigoDeBarrasGps(listaDeRegistros);
        }

        /// <summary>
        /// Writes one lot per group of PIX transfer transactions (same bank or another bank). Each
        /// transaction becomes a segment A followed by a PIX segment B, so each one adds two detail
        /// records and two sequence numbers.
        /// </summary>
        private void AdicioneLoteERegistrosTransferenciaPix(List<object> listaDeRegistros)
        {
            var modalidadesDoLote = new[]
            {
                EnumModalidadesDePagamentoGenerico.PixTransferenciaProprioBanco,
                EnumModalidadesDePagamentoGenerico.PixTransferenciaOutroBanco
            };

            var transacoesDePagamentoDePix =
                FiltrarModalidadeDeTransacoesDePagamento(modalidadesDoLote);

            // With no PIX transfers there is no lot, and the file header keeps its normal
            // reserved-field value.
            if (!transacoesDePagamentoDePix.Any()) return;

            // Transactions that share modality, payment type and consolidated bank form go in the
            // same lot. Each distinct key gives its own header and trailer. ToList runs the
            // grouping once, before records are added.
            var transacoesAgrupadasPorCaracteristica =
                transacoesDePagamentoDePix.GroupBy
                    (c => new {c.ModalidadeDePagamento,
                              c.TipoDePagamento, c.FormaDePagamentoBancoPadraoConsolidado})
                    .ToList();

            // Runs before the loop and only when at least one PIX transfer exists. Calling it
            // again from the QR code lot writes the same value, so it does no harm.
            MarcarArquivoComoExclusivoDePix(listaDeRegistros);

            foreach (var agrupamentoCaracteristica in transacoesAgrupadasPorCaracteristica)
            {
                var headerDoLote = ObterRegistroHeaderDoLote(
                    agrupamentoCaracteristica.Key.ModalidadeDePagamento,
                    agrupamentoCaracteristica.Key.TipoDePagamento,
                    agrupamentoCaracteristica.Key.FormaDePagamentoBancoPadraoConsolidado);
                listaDeRegistros.Add(headerDoLote);

                var transacoesDoLote = agrupamentoCaracteristica.ToList();
                // The lot-level commitment code is taken from the first transaction only. The
                // grouping key does not include it, so other values inside the group are ignored.
                headerDoLote.CodigoDeCompromisso =
                    transacoesDoLote.FirstOrDefault()
                        ?.CodigoDoCompromisso;

                PreencherTipoDeCompromissoSeNecessario(headerDoLote, transacoesDoLote);

                // The sequence number counts the details inside the lot, starting at 1. The record
                // count starts at 1 to include the lot header. The lot trailer adds one more for
                // itself.
                var numeroSequencial = 1;
                var quantidadeRegistros = 1;
                var somatorio = default(decimal);

                foreach (var transacaoDePagamento in transacoesDoLote)
                {
                    var detalheSegmentoA = ObterRegistroDeSegmentoATransferenciaPix
                        (headerDoLote, numeroSequencial, transacaoDePagamento);
                    listaDeRegistros.Add(detalheSegmentoA);

                    quantidadeRegistros++;
                    numeroSequencial++;

                    somatorio += transacaoDePagamento.ValorDoPagamento;

                    // The segment B is built after numeroSequencial has been incremented, so it
                    // gets the number right after its segment A. For example, the first
                    // transaction gets A=1 and B=2, and the second gets A=3 and B=4.
                    var detalheSegmentoB = ObterRegistroDeSegmentoBChavePix
                        (headerDoLote, numeroSequencial, transacaoDePagamento);
                    listaDeRegistros.Add(detalheSegmentoB);

                    quantidadeRegistros++;
                    numeroSequencial++;
                }

                // For two transfers, quantidadeRegistros ends at 1 + 4 = 5, and
                // ObterRegistroTrailerDoLote writes 6 (header, four details, trailer). The sum
                // holds only ValorDoPagamento of each transaction.
                var trailerDoLote = ObterRegistroTrailerDoLote
                    (headerDoLote.LoteDeServico, quantidadeRegistros, somatorio);
                listaDeRegistros.Add(trailerDoLote);
            }
        }

        /// <summary>
        /// Fills a segment A for a PIX transfer. The clearing house is fixed at 0 and the movement
        /// instruction at "00", unlike the regular segment A, which converts both. DataVencimento
        /// receives the payment date, and PeriodoDiaVencimento receives the two-digit day of the
        /// due date.
        /// </summary>
        private Caixa240SegmentoA ObterRegistroDeSegmentoATransferenciaPix
            (Caixa240HeaderLote headerDoLote, int numeroSequencialDoLote,
                TransacaoDePagamento transacaoDePagamento)
        {
            var detalheSegmentoA = new Caixa240SegmentoA
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistroNoLote = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento
                    (transacaoDePagamento.TipoDeMovimento),
                CodigoDeInstrucaoParaMovimento = "00",
                CodigoCamaraCompensacao = 0,
                NomeDoFavorecido = ObterNomeDoBeneficiarioFavorecido
                    (transacaoDePagamento),
                NumeroDoDocumentoNaEmpresa = ObterNumeroDocumentoEmpresa
                    (transacaoDePagamento),
                DataVencimento = transacaoDePagamento.DataDePagamento,
                ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,
                FinalidadeDoc = ObterFinalidade(transacaoDePagamento),
                IndicaFormaParcelamento = "1",
                PeriodoDiaVencimento = transacaoDePagamento.DataDeVencimento.ToString("dd")
            };

            // Bank account fields are filled only when the transfer is identified by bank data
            // rather than by a key. With a key, the account fields stay at their defaults and the
            // key goes in segment B.
            if (!EhPixPorDadosBancarios(transacaoDePagamento))
                return detalheSegmentoA;

            detalheSegmentoA.BancoFavorecido = transacaoDePagamento.ContaFavorecido.CodigoDoBanco;
            detalheSegmentoA.AgenciaDoFavorecido = transacaoDePagamento.ContaFavorecido.NumeroDaAgencia.RemovaSimbolos();
            detalheSegmentoA.DigitoVerificadorDaAgenciaDoFavorecido = transacaoDePagamento.ContaFavorecido.DigitoVerificadorDaAgencia;
            detalheSegmentoA.ContaCorrenteDoFavorecido = ObterContaCorrenteFavorecido(transacaoDePagamento);
            detalheSegmentoA.DigitoVerificadorDaContaDoFavorecido = transacaoDePagamento.ContaFavorecido.DigitoVerificadorDaConta;
            detalheSegmentoA.NumeroVerificadorDaAgenciaConta = transacaoDePagamento.ContaFavorecido.DigitoVerificadorDaAgenciaEConta;
            detalheSegmentoA.TipoDeConta = ObterTipoDeConta(transacaoDePagamento);

            return detalheSegmentoA;
        }

        /// <summary>
        /// Builds the PIX segment B. Lot, sequence and key type are always set. The key and the
        /// payee inscription are left empty when the transfer uses bank data, because segment A
        /// then carries the account.
        /// </summary>
        private Caixa240SegmentoBChavePix ObterRegistroDeSegmentoBChavePix(Caixa240HeaderLote headerDoLote,
            int numeroSequencialDoLote, TransacaoDePagamento transacaoDePagamento)
        {
            var detalheSegmentoB = new Caixa240SegmentoBChavePix
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistroNoLote = numeroSequencialDoLote,
                TipoDeChavePix = ObterTipoDeChavePix(transacaoDePagamento)
            };

            if (EhPixPorDadosBancarios(transacaoDePagamento)) return detalheSegmentoB;

            // For a CPF/CNPJ key, the key is stripped of symbols and spaces and written as both
            // the payee inscription and the key itself. Its inscription type is chosen from its
            // digit count.
            if (transacaoDePagamento.TipoChavePix == TipoChavePixEnum.ChaveCpfCnpj)
            {
                detalheSegmentoB.CnpjOuCpfDoFavorecido = transacaoDePagamento.ChavePix
                    .RemovaSimbolos().RemovaEspacos();
                detalheSegmentoB.TipoDeInscricaoDoFavorecido =
                    ObterTipoDeInscricaoDaChavePixCpfCnpj(detalheSegmentoB.CnpjOuCpfDoFavorecido);
                detalheSegmentoB.ChavePix = detalheSegmentoB.CnpjOuCpfDoFavorecido;
                return detalheSegmentoB;
            }

            detalheSegmentoB.ChavePix = ObterChavePixFormatada(transacaoDePagamento);
            return detalheSegmentoB;
        }

        /// <summary>
        /// Returns "2" for a 14-character key and "1" for any other length or for null. This is the
        /// same CPF=1/CNPJ=2 scheme that ObterTipoDeInscricao uses, but here it is chosen from the
        /// length alone.
        /// </summary>
        private static string ObterTipoDeInscricaoDaChavePixCpfCnpj(string chaveCpfCnpj)
        {
            return chaveCpfCnpj?.Length == TamanhoDoCnpj
                ? 2.ToString()
                : 1.ToString();
        }

        /// <summary>
        /// Transfers that count as bank-data transfers (including an undefined type or a blank key)
        /// always report the ChaveDadosBancarios type. Other transfers report their own key type.
        /// Both are formatted to three digits.
        /// </summary>
        private string ObterTipoDeChavePix(TransacaoDePagamento transacaoDePagamento)
        {
            return EhPixPorDadosBancarios(transacaoDePagamento)
                ? TipoChavePixEnum.ChaveDadosBancarios.To<int>().ToString(FormatoDoTipoDeChavePix)
                : transacaoDePagamento.TipoChavePix.To<int>().ToString(FormatoDoTipoDeChavePix);
        }

        /// <summary>
        /// Email and random keys are only upper-cased and have their accents removed. Phone keys
        /// have symbols and spaces stripped and get a plus sign in front; "+55" is added when the
        /// digits do not already include a country code.
        /// </summary>
        private string ObterChavePixFormatada(TransacaoDePagamento transacaoDePagamento)
        {
            if (transacaoDePagamento.TipoChavePix != TipoChavePixEnum.ChaveTelefone)
                return transacaoDePagamento.ChavePix.EmMaiusculo().RemoverAcentos();

            var chavePixSemSimbolos = transacaoDePagamento.ChavePix.RemovaSimbolos()
                .RemovaEspacos();

            // Example: "11987654321" has 11 digits, which is not more than the limit, so the
            // result is "+5511987654321". "5511987654321" has 13 digits, so the result is
            // "+5511987654321" without a second country code.
            return chavePixSemSimbolos.Length > TamanhoMaximoDoTelefoneNacional
                ? $"{CaractereMais}{chavePixSemSimbolos}"
                : $"{CaractereMais}{CodigoDoPaisDoBrasil}{chavePixSemSimbolos}";
        }

        /// <summary>
        /// A transfer counts as made by bank account data if its key type is ChaveDadosBancarios or
        /// NaoDefinido, or if its key is null or whitespace. So a typed key with an empty value is
        /// also sent as account data.
        /// </summary>
        private bool EhPixPorDadosBancarios(TransacaoDePagamento transacaoDePagamento)
        {
            if (transacaoDePagamento.TipoChavePix == TipoChavePixEnum.ChaveDadosBancarios)
                return true;

            if (transacaoDePagamento.TipoChavePix == TipoChavePixEnum.NaoDefinido)
                return true;

            return string.IsNullOrWhiteSpace(transacaoDePagamento.ChavePix);
        }

        /// <summary>
        /// Finds the file header already in the list and writes the PIX marker into its
        /// bank-reserved field. The record object is changed in place, which works only because
        /// CrieListaDeRegistros adds the header before any lot.
        /// </summary>
        private static void MarcarArquivoComoExclusivoDePix(IEnumerable<object> listaDeRegistros)
        {
            var registroDeHeaderDeArquivo = listaDeRegistros
                .OfType<Caixa240HeaderArquivo>()
                .FirstOrDefault();

            // If no file header is in the list, nothing is marked and the method returns without
            // error.
            if (registroDeHeaderDeArquivo == null) return;

            registroDeHeaderDeArquivo.UsoReservadoAoBanco = IdentificadorDeArquivoExclusivoDePix;
        }

        /// <summary>
        /// Writes lots for PIX QR code payments. They use the same grouping and counting as the
        /// other lots, but each transaction produces a segment J followed by a PIX segment J52, so
        /// each one adds two detail records.
        /// </summary>
        private void AdicioneLoteERegistrosTitulosPixQrCode(List<object> listaDeRegistros)
        {
            var modalidadesDoLote = new[]
            {
                EnumModalidadesDePagamentoGenerico.PixQrCodeOutroBanco,
                EnumModalidadesDePagamentoGenerico.PixQrCodeProprioBanco,
            };

            var transacoesDePagamentoDePix =
                FiltrarModalidadeDeTransacoesDePagamento(modalidadesDoLote);

            if (!transacoesDePagamentoDePix.Any()) return;

            var transacoesAgrupadasPorCaracteristica =
                transacoesDePagamentoDePix.GroupBy
                    (c => new {c.ModalidadeDePagamento,
                              c.TipoDePagamento, c.FormaDePagamentoBancoPadraoConsolidado})
                    .ToList();

            MarcarArquivoComoExclusivoDePix(listaDeRegistros);

            foreach (var agrupamentoCaracteristica in transacoesAgrupadasPorCaracteristica)
            {
                var headerDoLote = ObterRegistroHeaderDoLote(
                    agrupamentoCaracteristica.Key.ModalidadeDePagamento,
                    agrupamentoCaracteristica.Key.TipoDePagamento,
                    agrupamentoCaracteristica.Key.FormaDePagamentoBancoPadraoConsolidado);
                listaDeRegistros.Add(headerDoLote);

                var transacoesDoLote = agrupamentoCaracteristica.ToList();
                headerDoLote.CodigoDeCompromisso =
                    transacoesDoLote.FirstOrDefault()
                        ?.CodigoDoCompromisso;

                PreencherTipoDeCompromissoSeNecessario(headerDoLote, transacoesDoLote);

                var numeroSequencial = 1;
                var quantidadeRegistros = 1;
                var somatorio = default(decimal);

                foreach (var transacaoDePagamento in transacoesDoLote)
                {
                    var detalheSegmentoJ = ObterRegistroDeSegmentoJPixQrCode
                        (headerDoLote, numeroSequencial, transacaoDePagamento);
                    listaDeRegistros.Add(detalheSegmentoJ);

                    quantidadeRegistros++;
                    numeroSequencial++;

                    somatorio += transacaoDePagamento.ValorDoPagamento;

                    // The J52 takes its lot and sequence from the segment J just built (J number +
                    // 1). That matches numeroSequencial after the increment above, so the next J
                    // starts two numbers after the previous one.
                    var detalheSegmentoJ52 = ObterRegistroJ52ChavePix(transacaoDePagamento,
                        detalheSegmentoJ);
                    listaDeRegistros.Add(detalheSegmentoJ52);

                    quantidadeRegistros++;
                    numeroSequencial++;
                }

                var trailerDoLote = ObterRegistroTrailerDoLote
                    (headerDoLote.LoteDeServico, quantidadeRegistros, somatorio);
                listaDeRegistros.Add(trailerDoLote);
            }
        }

        /// <summary>
        /// Same field mapping as ObterRegistroDeSegmentoJ. Discount and rebate are added into one
        /// value, as are fine and late interest. Barcode and document number are stripped of
        /// symbols and upper-cased.
        /// </summary>
        private Caixa240SegmentoJ ObterRegistroDeSegmentoJPixQrCode
            (Caixa240HeaderLote headerDoLote, int numeroSequencialDoLote,
                TransacaoDePagamento transacaoDePagamento) =>
            new Caixa240SegmentoJ
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistroNoLote = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                CodigoDeInstrucaoParaMovimento =
                    ConverterParaCodigoDeInstrucaoDeMovimento(transacaoDePagamento
                        .CodigoDeInstrucaoDeMovimento),
                CodigoDeBarras = transacaoDePagamento.CodigoDeBarras.RemovaSimbolos().EmMaiusculo(),
                NomeDoCedente = transacaoDePagamento.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                DataDeVencimento = transacaoDePagamento.DataDeVencimento,
                ValorNominalDoTitulo = transacaoDePagamento.ValorDoDocumento,
                ValorDescontoMaisAbatimento = transacaoDePagamento.ValorDoDesconto
                                              + transacaoDePagamento.ValorDoAbatimento,
                ValorMultaMaisJuros = transacaoDePagamento.ValorDaMulta + transacaoDePagamento.ValorDaMora,
                DataDoPagamento = transacaoDePagamento.DataDePagamento,
                ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,
                NumeroDoDocumentoCliente = transacaoDePagamento.SeuNumero.RemovaSimbolos().EmMaiusculo(),
                CodigoDaMoeda = "09"
            };

        /// <summary>
        /// Payer data comes from the account's Sacado, and beneficiary data comes from the third
        /// party or the Cedente (see the J52 helpers). Instead of the drawer fields of the regular
        /// J52, it carries the transaction's PIX URL.
        /// </summary>
        private Caixa240SegmentoJ52ChavePix ObterRegistroJ52ChavePix(TransacaoDePagamento transacaoDePagamento,
            Caixa240SegmentoJ detalheSegmentoJ) =>
            new Caixa240SegmentoJ52ChavePix
            {
                CodigoDoLote = detalheSegmentoJ.LoteDeServico,
                NumeroSequencialDoRegistro = detalheSegmentoJ.NumeroSequencialDoRegistroNoLote + 1,
                TipoDeInscricaoDoPagador = ObterTipoDeInscricao(ContaCorrente.Sacado.TipoDeInscricao),
                NumeroDeInscricaoDoPagador = ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos(),
                NomeDoPagador = ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                TipoDeInscricaoDoBeneficiario = ObterTipoInscricaoFavorecidoJ52(transacaoDePagamento),
                NumeroDeInscricaoDoBeneficiario = ObterNumeroDeInscricaoDoBeneficiarioJ52(transacaoDePagamento),
                NomeDoBeneficiario = ObterNomeDoBeneficiarioFavorecido(transacaoDePagamento),
                LinkUrlPix = transacaoDePagamento.LinkUrlPix
            };

        /// <summary>
        /// Writes GPS tax lots without barcode, using one segment N per transaction. Only groups
        /// whose consolidated bank form is TributoGps get a lot. Transactions of this modality with
        /// any other form produce no record here.
        /// </summary>
        private void AdicioneLoteERegistroTributosSemCodigoDeBarrasGps
            (List<object> listaDeRegistros)
        {
            var modalidadesDoLote = new[]
            {
                EnumModalidadesDePagamentoGenerico.PagamentoDeTributosSemCodigoDeBarrasEFgts
            };

            var transacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(modalidadesDoLote);

            if (!transacoesDePagamento.Any()) return;

            // SegmentoDeBoleto is part of this key. Transactions that differ only in that field go
            // into separate lots, even though the header is built from the other three key parts
            // alone.
            var transacoesAgrupadasPorCaracteristica =
                transacoesDePagamento.GroupBy
                    (c => new {c.ModalidadeDePagamento,
                              c.TipoDePagamento, c.SegmentoDeBoleto,
                              c.FormaDePagamentoBancoPadraoConsolidado})
                    .ToList();
            
            var formasDePagamentoGpsPorBanco = new List<EnumFormaDePagamentoBancoPadraoConsolidado>
            {
                EnumFormaDePagamentoBancoPadraoConsolidado.TributoGps
            };
            
            // Filtering after grouping keeps ConverterParaLancamento from seeing forms that
            // ConverterFormaDePagamentoTributoBanco cannot map, because that method throws for any
            // form other than TributoGps.
            var transacoesAgrupadasPorCaracteristicaDoGps =
                transacoesAgrupadasPorCaracteristica.Where
                    (c => formasDePagamentoGpsPorBanco.Contains(c.Key.FormaDePagamentoBancoPadraoConsolidado));

            foreach (var agrupamentoCaracteristica in transacoesAgrupadasPorCaracteristicaDoGps)
            {
                var headerDoLote = ObterRegistroHeaderDoLote(
                    agrupamentoCaracteristica.Key.ModalidadeDePagamento,
                    agrupamentoCaracteristica.Key.TipoDePagamento,
                    agrupamentoCaracteristica.Key.FormaDePagamentoBancoPadraoConsolidado);
                listaDeRegistros.Add(headerDoLote);

                var transacoesDoLote = agrupamentoCaracteristica.ToList();
                headerDoLote.CodigoDeCompromisso =
                    transacoesDoLote.FirstOrDefault()
                        ?.CodigoDoCompromisso;

                PreencherTipoDeCompromissoSeNecessario(headerDoLote, transacoesDoLote);

                var numeroSequencial = 1;
                var quantidadeRegistros = 1;
                var somatorio = default(decimal);

                foreach (var transacaoDePagamento in transacoesDoLote)
                {
                    var detalheSegmentoN =
                        ObterRegistroDeSegmentoN1(headerDoLote, numeroSequencial, transacaoDePagamento);
                    listaDeRegistros.Add(detalheSegmentoN);

                    quantidadeRegistros++;
                    numeroSequencial++;

                    somatorio += transacaoDePagamento.ValorDoPagamento;
                }

                var trailerDoLote = ObterRegistroTrailerDoLote
                    (headerDoLote.LoteDeServico, quantidadeRegistros, somatorio);
                listaDeRegistros.Add(trailerDoLote);
            }
        }

        /// <summary>
        /// Fills the GPS segment N. The tax value is the principal minus the other-entities amount;
        /// for example, a principal of 1000.00 with 150.00 for other entities gives 850.00. Late
        /// interest is written as monetary update. The contributor name is always the account's
        /// Sacado, while type and number come from the tax inscription helpers.
        /// </summary>
        private object ObterRegistroDeSegmentoN1(Caixa240HeaderLote headerDoLote,
            int numeroSequencialDoLote, TransacaoDePagamento transacaoDePagamento) =>
            new Caixa240SegmentoN1Gps
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistro = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                CodigoDeInstrucaoParaMovimento =
                    ConverterParaCodigoDeInstrucaoDeMovimento(transacaoDePagamento.CodigoDeInstrucaoDeMovimento),
                DataDoPagamento = transacaoDePagamento.DataDePagamento,
                NumeroDocAtribuidoPelaEmpresa = transacaoDePagamento.SeuNumero,
                CodigoDaReceita = transacaoDePagamento.CodigoDaReceita.RemovaSimbolos(),
                TipoDaInscricaoDaEmpresa =
                    ObterTipoInscricaoTributosSemCodigoDeBarras(transacaoDePagamento),
                NumeroDaInscricaoDaEmpresa =
                    ObterInscricaoTributosSemCodigoDeBarras(transacaoDePagamento).RemovaEspacos(),
                NumeroaDocAtribuidoPeloBanco = transacaoDePagamento.NumeroDoDocumento.RemovaSimbolos(),
                Contribuinte = ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                ValorDoTributo = transacaoDePagamento.ValorPrincipal - transacaoDePagamento.ValorOutrasEntidade,
                ValorOutraEntidade = transacaoDePagamento.ValorOutrasEntidade,
                ValorAtualizacaoMonetaria = transacaoDePagamento.ValorDaMora,
                ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,
                Competencia = transacaoDePagamento.DataReferencia
            };

        /// <summary>
        /// Chooses the contributor number in this order: a non-blank parcel/notification number,
        /// the Sacado's CEI code when the identification is CEI, the transaction's contributor
        /// inscription, and finally the Sacado's CPF/CNPJ. Every path except CEI strips symbols and
        /// spaces and left-pads with zeros to 14, so "12345678901" becomes "00012345678901".
        /// </summary>
        private string ObterInscricaoTributosSemCodigoDeBarras(TransacaoDePagamento transacaoDePagamento)
        {
            // The notification number wins over every other source. Whitespace alone does not
            // count, because the value is trimmed before the emptiness test.
            if (!string.IsNullOrEmpty(transacaoDePagamento.NumeroParcelaNotificacao?.Trim()))
            {
                return transacaoDePagamento.IdentificacaoContribuite ==
                       (int) EnumTipoDeInscricaoGenerico.Cpf
                    ? transacaoDePagamento.NumeroParcelaNotificacao?.RemovaSimbolos()
                        .RemovaEspacos().PadLeft(14, '0')
                    : transacaoDePagamento.NumeroParcelaNotificacao?.RemovaSimbolos()
                        .RemovaEspacos().PadLeft(14, '0');
            }

            // For CEI the Sacado's code is returned as stored, without stripping or padding. The
            // caller then removes spaces.
            if (transacaoDePagamento.IdentificacaoContribuite ==
                (int) EnumTipoDeInscricaoGenerico.Cei)
            {
                return ContaCorrente.Sacado.CodigoCei;
            }

            // Emptiness is tested after symbols are removed, so a value made only of symbols falls
            // through to the Sacado's CPF/CNPJ.
            var inscricaoDoContribuinte = transacaoDePagamento.InscricaoDoContribuinte?
                .RemovaSimbolos();

            if (!string.IsNullOrEmpty(inscricaoDoContribuinte))
            {
                return transacaoDePagamento.TipoInscricaoContribuinte == EnumTipoDeInscricaoGenerico.Cpf
                    ? transacaoDePagamento.InscricaoDoContribuinte?.RemovaSimbolos()
                        .RemovaEspacos().PadLeft(14, '0')
                    : transacaoDePagamento.InscricaoDoContribuinte?.RemovaSimbolos()
                        .RemovaEspacos().PadLeft(14, '0');
            }

            // Last resort: the paying company's own inscription.
            return ContaCorrente.Sacado.TipoDeInscricao == EnumTipoDeInscricaoGenerico.Cpf
                ? ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos().RemovaEspacos()
                    .PadLeft(14, '0')
                : ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos().RemovaEspacos().PadLeft(14, '0');
        }

        /// <summary>
        /// Chooses the inscription type in the same order of sources as the number: the integer
        /// identification, then the contributor's type, then the Sacado's type. Padrao and
        /// NaoInformado are skipped at each step. The result uses the tax-segment codes of
        /// ObterTipoDeInscricaoContribuite.
        /// </summary>
        private string ObterTipoInscricaoTributosSemCodigoDeBarras
            (TransacaoDePagamento transacaoDePagamento)
        {
            if (transacaoDePagamento.IdentificacaoContribuite !=
                (int) EnumTipoDeInscricaoGenerico.Padrao
                && transacaoDePagamento.IdentificacaoContribuite !=
                (int) EnumTipoDeInscricaoGenerico.NaoInformado)
            {
                return ObterTipoDeInscricaoContribuite(transacaoDePagamento
                    .IdentificacaoContribuite);
            }

            // Reached only when the integer identification is Padrao or NaoInformado.
            if (transacaoDePagamento.TipoInscricaoContribuinte !=
                EnumTipoDeInscricaoGenerico.NaoInformado
                && transacaoDePagamento.TipoInscricaoContribuinte !=
                EnumTipoDeInscricaoGenerico.Padrao)
            {
                return
                    ObterTipoDeInscricaoContribuite(transacaoDePagamento
                        .TipoInscricaoContribuinte
                        .To<int>());
            }

            // If the Sacado's type is also unmapped, ObterTipoDeInscricaoContribuite throws.
            return ObterTipoDeInscricaoContribuite(ContaCorrente.Sacado.TipoDeInscricao.To<int>());
        }

        /// <summary>
        /// Maps an inscription type to the one-character code of the tax segments. Here CNPJ is "1"
        /// and CPF is "2", the reverse of ObterTipoDeInscricao, which the headers and J52 use. Any
        /// type without a case, including Padrao and NaoInformado, throws
        /// ArgumentOutOfRangeException with the type's description.
        /// </summary>
        private string
            ObterTipoDeInscricaoContribuite(int tipoInscricaoContribuinte)
        {
            var tipoDeInscricao = (EnumTipoDeInscricaoGenerico) tipoInscricaoContribuinte;

            switch (tipoDeInscricao)
            {
                case EnumTipoDeInscricaoGenerico.Cei:
                    return "4";
                case EnumTipoDeInscricaoGenerico.Cnpj:
                    return "1";
                case EnumTipoDeInscricaoGenerico.Cpf:
                    return "2";
                case EnumTipoDeInscricaoGenerico.Nb:
                    return "6";
                case EnumTipoDeInscricaoGenerico.NTitulo:
                    return "7";
                case EnumTipoDeInscricaoGenerico.PisPasep:
                    return "3";
                case EnumTipoDeInscricaoGenerico.Referencia:
                    return "9";
                case EnumTipoDeInscricaoGenerico.Debcad:
                    return "8";
                default:
                    throw new ArgumentOutOfRangeException
                        ("tipoInscricao", tipoDeInscricao.GetDescription(), null);
            }
        }

        /// <summary>
        /// Writes DARF Normal lots, with one segment N per transaction and no companion segment.
        /// Header, counters and trailer follow the same pattern as the other lots.
        /// </summary>
        private void AdicioneLoteERegistrosTributosSemCodigoDeBarrasN2DarfNormal
            (List<object> listaDeRegistros)
        {
            var modalidadesDoLote = new[]
            {
                EnumModalidadesDePagamentoGenerico.DarfNormal
            };

            var transacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(modalidadesDoLote);

            if (!transacoesDePagamento.Any()) return;

            var transacoesAgrupadasPorCaracteristica =
                transacoesDePagamento.GroupBy
                    (c => new {c.ModalidadeDePagamento,
                              c.TipoDePagamento, c.FormaDePagamentoBancoPadraoConsolidado})
                    .ToList();

            foreach (var agrupamentoCaracteristica in transacoesAgrupadasPorCaracteristica)
            {
                var headerDoLote = ObterRegistroHeaderDoLote(
                    agrupamentoCaracteristica.Key.ModalidadeDePagamento,
                    agrupamentoCaracteristica.Key.TipoDePagamento,
                    agrupamentoCaracteristica.Key.FormaDePagamentoBancoPadraoConsolidado);
                listaDeRegistros.Add(headerDoLote);

                var transacoesDoLote = agrupamentoCaracteristica.ToList();
                headerDoLote.CodigoDeCompromisso =
                    transacoesDoLote.FirstOrDefault()
                        ?.CodigoDoCompromisso;

                PreencherTipoDeCompromissoSeNecessario(headerDoLote, transacoesDoLote);

                var numeroSequencial = 1;
                var quantidadeRegistros = 1;
                var somatorio = default(decimal);

                foreach (var transacaoDePagamento in transacoesDoLote)
                {
                    var detalheSegmentoN1 =
                        ObterRegistroDeSegmentoN2(headerDoLote, numeroSequencial, transacaoDePagamento);
                    listaDeRegistros.Add(detalheSegmentoN1);

                    quantidadeRegistros++;
                    numeroSequencial++;

                    somatorio += transacaoDePagamento.ValorDoPagamento;
                }

                var trailerDoLote = ObterRegistroTrailerDoLote
                    (headerDoLote.LoteDeServico, quantidadeRegistros, somatorio);
                listaDeRegistros.Add(trailerDoLote);
            }
        }

        /// <summary>
        /// Fills the DARF segment N. Due date and reference period are written as "ddMMyyyy"
        /// strings. The tax code is the integer value of TributoDarfNormal. Principal, fine and
        /// late interest go in separate fields, next to the payment value that the lot trailer adds
        /// up.
        /// </summary>
        private Caixa240SegmentoN2Darf ObterRegistroDeSegmentoN2
            (Caixa240HeaderLote headerDoLote, int numeroSequencialDoLote,
                TransacaoDePagamento
                    transacaoDePagamento) =>
            new Caixa240SegmentoN2Darf
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistro = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                CodigoDeInstrucaoParaMovimento =
                    ConverterParaCodigoDeInstrucaoDeMovimento(transacaoDePagamento.CodigoDeInstrucaoDeMovimento),
                DataDoPagamento = transacaoDePagamento.DataDePagamento,
                NumeroDocAtribuidoPelaEmpresa = transacaoDePagamento.SeuNumero,
                CodigoDaReceita = transacaoDePagamento.CodigoDaReceita.RemovaSimbolos(),
                DataVencimento = transacaoDePagamento.DataDeVencimento.ToString("ddMMyyyy"),

                TipoDaInscricaoDaEmpresa =
                    ObterTipoInscricaoTributosSemCodigoDeBarras(transacaoDePagamento),
                NumeroDaInscricaoDaEmpresa =
                    ObterInscricaoTributosSemCodigoDeBarras(transacaoDePagamento).RemovaEspacos(),
                PeriodoDeApuracao = transacaoDePagamento.DataReferencia.ToString("ddMMyyyy"),
                NumeroDeReferencia = transacaoDePagamento.NumeroDoDocumento.RemovaSimbolos(),
                Contribuinte = ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Tributo = EnumFormaPagamentoCaixa.TributoDarfNormal.To<int>().ToString(),
                ValorPrincipal = transacaoDePagamento.ValorPrincipal,
                ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,
                ValorDeMulta = transacaoDePagamento.ValorDaMulta,
                ValorDeJuros = transacaoDePagamento.ValorDaMora
            };

        /// <summary>
        /// Pre-increment, so the first value returned is 1. Each call uses up a number, so it must
        /// only be called once per lot header.
        /// </summary>
        private int ObterProximoNumeroDeLoteDeServico()
            => ++_codigoSequencialParaLoteDeServico;

        /// <summary>
        /// Adds exactly one file header. MarcarArquivoComoExclusivoDePix relies on it being the
        /// first Caixa240HeaderArquivo in the list.
        /// </summary>
        private void AdicioneHeader(ICollection<object> listaDeRegistros)
        {
            var registroHeaderDeArquivo = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(registroHeaderDeArquivo);
        }

        /// <summary>
        /// Fills the file header from the account. Inscription, agreement, branch, account and
        /// check digits are stripped of symbols and spaces. The remittance code is the integer
        /// value of EnumTipoDeArquivo.Remessa. Date and time both come from DataEHoraDaRemessa, and
        /// the environment is fixed at "P".
        /// </summary>
        private Caixa240HeaderArquivo ObterRegistroHeaderArquivo() =>
            new Caixa240HeaderArquivo
            {
                TipoDeInscricaoDaEmpresa = ObterTipoDeInscricao(ContaCorrente.Sacado.TipoDeInscricao),
                NumeroInscricaooDaEmpresa = ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos().RemovaEspacos(),
                CodigoDoConvenioNoBanco = ContaCorrente.NumeroDoConvenio.RemovaSimbolos().RemovaEspacos(),
                Agencia = ContaCorrente.NumeroDaConta.NumeroDaAgencia.RemovaSimbolos().RemovaEspacos(),
                AgenciaDigito =
                    ContaCorrente.NumeroDaConta.DigitoVerificadorDaAgencia.RemovaSimbolos().RemovaEspacos(),
                Conta = ObterNumeroDaConta(ContaCorrente.NumeroDaConta),
                DacConta = ContaCorrente.NumeroDaConta.DigitoVerificadorDaConta
                    .RemovaSimbolos().RemovaEspacos(),
                ParametroTransmissao = ContaCorrente.ParametroTransmissao,
                CodigoDaRemessaOuRetorno = EnumTipoDeArquivo.Remessa.To<int>(),
                DataDeGeracao = ContaCorrente.DataEHoraDaRemessa,
                HoraDaGeracao = ContaCorrente.DataEHoraDaRemessa,
                NumeroSequencialDoArquivo = ContaCorrente.NumeroDaRemessa,
                TipoAmbiente = "P",
                NomeDaEmpresa = ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos()
            };

        /// <summary>
        /// Counts the lots by counting the lot headers, since each lot adds exactly one. The total
        /// includes the file header, every lot header, detail and lot trailer, plus one for this
        /// trailer. For example, one lot with two details gives 1 + (1 + 2 + 1) + 1 = 6 records.
        /// </summary>
        private static void AdicioneTrailler(ICollection<object> listaDeRegistros)
        {
            // The count is of Caixa240HeaderLote objects, so it is the number of lots, not the
            // number of segment A records.
            var quantidadeDeRegistrosSegmentoA = listaDeRegistros.OfType<Caixa240HeaderLote>().Count();
            var quantidadeTotalDeRegistros = listaDeRegistros.Count();

            // registro do trailler tbm deve ser levado em conta
            quantidadeTotalDeRegistros++;

            // Must run after every other record is added, or the totals will not match the file.
            var trailerDoArquivo = ObterRegistroTrailerDoArquivo(quantidadeDeRegistrosSegmentoA,
                quantidadeTotalDeRegistros);

            listaDeRegistros.Add(trailerDoArquivo);
        }

        /// <summary>
        /// Only the two counts are set here. Every other trailer field keeps the defaults of the
        /// record class.
        /// </summary>
        private static Caixa240TrailerDoArquivo ObterRegistroTrailerDoArquivo(int quantidadeDeLotes,
            int quantidadeDeDetalhes) => new Caixa240TrailerDoArquivo
        {
            QuantidadeDeLotesNoArquivo = quantidadeDeLotes,
            QuantidadeDeRegistrosNoArquivo = quantidadeDeDetalhes
        };

        /// <summary>
        /// Writes lots for credit to checking, real-time or savings accounts, DOC, TED CIP/STR and
        /// administrative cheque. Each transaction gives a segment A, and a segment B unless the
        /// transaction turns it off, so a lot can hold a mix of one-record and two-record
        /// transactions.
        /// </summary>
        private void AdicioneLoteERegistrosCreditoEmContaCreditoPoupancaDocTedCipEStr
            (ICollection<object> listaDeRegistros)
        {
            var modalidadesDoLote = new[]
            {
                EnumModalidadesDePagamentoGenerico.CreditoEmContaCorrente,
                EnumModalidadesDePagamentoGenerico.CreditoEmContaRealTime,
                EnumModalidadesDePagamentoGenerico.CreditoEmContaPoupanca,
                EnumModalidadesDePagamentoGenerico.DocCompe,
                EnumModalidadesDePagamentoGenerico.TedCip,
                EnumModalidadesDePagamentoGenerico.TedStr,
                EnumModalidadesDePagamentoGenerico.ChequeDeOrdemDePagamento,
            };

            var transacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(modalidadesDoLote);

            if (!transacoesDePagamento.Any()) return;

            var transacoesAgrupadasPorCaracteristica =
                transacoesDePagamento.GroupBy
                    (c => new {c.ModalidadeDePagamento,
                              c.TipoDePagamento, c.FormaDePagamentoBancoPadraoConsolidado})
                    .ToList();

            foreach (var agrupamentoCaracteristica in transacoesAgrupadasPorCaracteristica)
            {
                var headerDoLote = ObterRegistroHeaderDoLote(
                    agrupamentoCaracteristica.Key.ModalidadeDePagamento,
                    agrupamentoCaracteristica.Key.TipoDePagamento,
                    agrupamentoCaracteristica.Key.FormaDePagamentoBancoPadraoConsolidado);
                listaDeRegistros.Add(headerDoLote);

                var transacoesDoLote = agrupamentoCaracteristica.ToList();
                headerDoLote.CodigoDeCompromisso =
                    transacoesDoLote.FirstOrDefault()
                        ?.CodigoDoCompromisso;

                PreencherTipoDeCompromissoSeNecessario(headerDoLote, transacoesDoLote);

                var numeroSequencial = 1;
                var quantidadeRegistros = 1;
                var somatorio = default(decimal);

                foreach (var transacaoDePagamento in transacoesDoLote)
                {
                    var detalheSegmentoA = ObterRegistroDeSegmentoA
                        (headerDoLote, numeroSequencial, transacaoDePagamento);
                    listaDeRegistros.Add(detalheSegmentoA);

                    numeroSequencial++;
                    quantidadeRegistros++;

                    somatorio += transacaoDePagamento.ValorDoPagamento;

                    // When the segment B is skipped, neither counter moves again, so the next
                    // segment A takes the very next number and the lot trailer counts only the
                    // records actually added.
                    if (transacaoDePagamento.NaoGerarSegmentoB) continue;

                    var detalheSegmentoB = ObterRegistroDeSegmentoB
                        (headerDoLote, numeroSequencial, transacaoDePagamento);
                    listaDeRegistros.Add(detalheSegmentoB);

                    quantidadeRegistros++;
                    numeroSequencial++;
                }

                var trailerDoLote = ObterRegistroTrailerDoLote
                    (headerDoLote.LoteDeServico, quantidadeRegistros, somatorio);
                listaDeRegistros.Add(trailerDoLote);
            }
        }

        /// <summary>
        /// Overwrites the header's commitment type only when the first transaction has a non-empty
        /// TipoCompromisso. Otherwise the value set earlier stays: "01" from
        /// ConverteParaTipoDeCompromisso, or "03" set by the barcode lots.
        /// </summary>
        private void PreencherTipoDeCompromissoSeNecessario(Caixa240HeaderLote headerDoLote,
            List<TransacaoDePagamento> transacoesDoLote)
        {
            if (string.IsNullOrEmpty(transacoesDoLote.FirstOrDefault()?.TipoCompromisso)) return;

            headerDoLote.TipoDeCompromisso =
                transacoesDoLote.FirstOrDefault()?.TipoCompromisso;
        }

        /// <summary>
        /// Writes lots for payment orders held at the payee's disposal. It uses the segment A/B
        /// pattern of the credit lots, but its segment A carries no payee bank account.
        /// </summary>
        private void AdicioneLoteERegistrosOrdemDePagamentoADisposicao(
            ICollection<object> listaDeRegistros)
        {
            var modalidadesDoLote = new[] {EnumModalidadesDePagamentoGenerico.OrdemDePagamentoADisposição};
            var transacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(modalidadesDoLote);
            if (!transacoesDePagamento.Any()) return;

            var transacoesAgrupadasPorCaracteristica =
                transacoesDePagamento.GroupBy
                    (c => new {c.ModalidadeDePagamento,
                              c.TipoDePagamento, c.FormaDePagamentoBancoPadraoConsolidado})
                    .ToList();

            foreach (var agrupamentoCaracteristica in transacoesAgrupadasPorCaracteristica)
            {
                var headerDoLote = ObterRegistroHeaderDoLote(
                    agrupamentoCaracteristica.Key.ModalidadeDePagamento,
                    agrupamentoCaracteristica.Key.TipoDePagamento,
                    agrupamentoCaracteristica.Key.FormaDePagamentoBancoPadraoConsolidado);
                listaDeRegistros.Add(headerDoLote);

                var transacoesDoLote = agrupamentoCaracteristica.ToList();
                headerDoLote.CodigoDeCompromisso =
                    transacoesDoLote.FirstOrDefault()
                        ?.CodigoDoCompromisso;

                PreencherTipoDeCompromissoSeNecessario(headerDoLote, transacoesDoLote);

                var numeroSequencial = 1;
                var quantidadeRegistros = 1;
                var somatorio = default(decimal);

                foreach (var transacaoDePagamento in transacoesDoLote)
                {
                    // The specific segment A is needed here: it leaves the payee's bank, branch
                    // and account empty, and it writes SeuNumero unchanged instead of the TEC/TPC
                    // transformation.
                    var detalheSegmentoA = ObterRegistroDeSegmentoAOrdemDePAgamentoADisposicao
                        (headerDoLote, numeroSequencial, transacaoDePagamento);
                    listaDeRegistros.Add(detalheSegmentoA);

                    numeroSequencial++;
                    quantidadeRegistros++;

                    somatorio += transacaoDePagamento.ValorDoPagamento;

                    if (transacaoDePagamento.NaoGerarSegmentoB) continue;

                    var detalheSegmentoB = ObterRegistroDeSegmentoB(headerDoLote, numeroSequencial,
                        transacaoDePagamento);
                    listaDeRegistros.Add(detalheSegmentoB);

                    quantidadeRegistros++;
                    numeroSequencial++;
                }

                var trailerDoLote = ObterRegistroTrailerDoLote(headerDoLote.LoteDeServico,
                    quantidadeRegistros, somatorio);
                listaDeRegistros.Add(trailerDoLote);
            }
        }

        /// <summary>
        /// Adds one to the count it receives, to include the trailer itself. Callers therefore pass
        /// header plus details; for example, 1 + 3 details becomes 5.
        /// </summary>
        private static Caixa240TrailerDoLote ObterRegistroTrailerDoLote(int loteDeServico,
            int quantidadeRegistrosNoLote, decimal somatarioDeRegistrosDoLote) =>
            new Caixa240TrailerDoLote
            {
                LoteDeServico = loteDeServico,
                QuantidadeDeRegistrosDeLote = quantidadeRegistrosNoLote + 1,
                SomatarioDeValores = somatarioDeRegistrosDoLote
            };

        /// <summary>
        /// Fills the address-bearing segment B. The payee inscription comes from the third party or
        /// the Cedente, and the address comes from the Cedente. Address fields are upper-cased and
        /// stripped of accents and symbols, and the street number is trimmed first.
        /// DataDeVencimento receives the payment date, and the four adjustment amounts are copied
        /// as they are.
        /// </summary>
        private Caixa240SegmentoB ObterRegistroDeSegmentoB
            (Caixa240HeaderLote headerDoLote, int numeroSequencialDoLote,
                TransacaoDePagamento transacaoDePagamento) =>
            new Caixa240SegmentoB
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistroNoLote = numeroSequencialDoLote,
                TipoDeInscricaooDoFavorecido = ObterTipoInscricaoFavorecido(transacaoDePagamento),
                CnpjPuCpfFavorecido = ObterInscricaoDoFavorecido(transacaoDePagamento),
                LogradouroDoFavorecido = transacaoDePagamento.Cedente.Endereco.EmMaiusculo()
                    .RemoverAcentos().RemovaSimbolos(),
                NumeroDoLocalDoFavorecido = transacaoDePagamento.Cedente.NumeroDoEndereco.Trim()
                    .EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                ComplementoDoLocalDoFavorecido = transacaoDePagamento.Cedente
                    .ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                BairroDoFavorecido = transacaoDePagamento.Cedente.BairroDoFavorecido.EmMaiusculo()
                    .RemoverAcentos().RemovaSimbolos(),
                CidadeDoFavorecido = transacaoDePagamento.Cedente.Cidade.EmMaiusculo().RemoverAcentos()
                    .RemovaSimbolos(),
                CepDoFavorecido = transacaoDePagamento.Cedente.Cep.EmMaiusculo().RemoverAcentos()
                    .RemovaSimbolos(),
                EstadoDoFavorecido = transacaoDePagamento.Cedente.Uf.EmMaiusculo().RemoverAcentos()
                    .RemovaSimbolos(),
                DataDeVencimento = transacaoDePagamento.DataDePagamento,
                ValorDoAbatimento = transacaoDePagamento.ValorDoAbatimento,
                ValorDoDesconto = transacaoDePagamento.ValorDoDesconto,
                ValorDaMora = transacaoDePagamento.ValorDaMora,
                ValorDaMulta = transacaoDePagamento.ValorDaMulta
            };

        /// <summary>
        /// Fills the segment A for account credits, DOC and TED. The clearing house comes from the
        /// modality, the account number from ObterContaCorrenteFavorecido, the document number from
        /// the TEC/TPC rule, the purpose from ObterFinalidade and the account type from
        /// ObterTipoDeConta. DataVencimento receives the payment date.
        /// </summary>
        private Caixa240SegmentoA ObterRegistroDeSegmentoA(Caixa240HeaderLote headerDoLote,
            int numeroSequencialDoLote, TransacaoDePagamento transacaoDePagamento) =>
            new Caixa240SegmentoA
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistroNoLote = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                CodigoDeInstrucaoParaMovimento =
                    ConverterParaCodigoDeInstrucaoDeMovimento(transacaoDePagamento
                        .CodigoDeInstrucaoDeMovimento),
                CodigoCamaraCompensacao = ObterCodigoDaCamaraCompensacao(transacaoDePagamento
                    .ModalidadeDePagamento),
                BancoFavorecido = transacaoDePagamento.ContaFavorecido.CodigoDoBanco,
                AgenciaDoFavorecido = transacaoDePagamento.ContaFavorecido.NumeroDaAgencia
                    .RemovaSimbolos(),
                DigitoVerificadorDaAgenciaDoFavorecido =
                    transacaoDePagamento.ContaFavorecido.DigitoVerificadorDaAgencia,
                ContaCorrenteDoFavorecido = ObterContaCorrenteFavorecido(transacaoDePagamento),
                DigitoVerificadorDaContaDoFavorecido =
                    transacaoDePagamento.ContaFavorecido.DigitoVerificadorDaConta,
                NomeDoFavorecido = ObterNomeDoBeneficiarioFavorecido(transacaoDePagamento),
                NumeroDoDocumentoNaEmpresa = ObterNumeroDocumentoEmpresa(transacaoDePagamento),
                DataVencimento = transacaoDePagamento.DataDePagamento,
                ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,
                FinalidadeDoc = ObterFinalidade(transacaoDePagamento),
                NumeroVerificadorDaAgenciaConta =
                    transacaoDePagamento.ContaFavorecido.DigitoVerificadorDaAgenciaEConta,
                IndicaFormaParcelamento = "1",
                TipoDeConta = ObterTipoDeConta(transacaoDePagamento),
                PeriodoDiaVencimento = transacaoDePagamento.DataDeVencimento.ToString("dd")
            };

        /// <summary>
        /// Strips symbols and leading zeros from the payee's account. A null account becomes an
        /// empty string.
        /// </summary>
        private string ObterContaCorrenteFavorecido(TransacaoDePagamento transacaoDePagamento)
        {
            var contaCorrente = (transacaoDePagamento.ContaFavorecido.NumeroDaConta ?? string.Empty)
                .RemovaSimbolos().TrimStart('0');
            // When the payee bank code is "104" and an operation is present, the result is the
            // operation padded to 4 digits followed by the account padded to 8. For example,
            // operation "013" and account "0001234" give "0013" + "00001234" = "001300001234".
            if (transacaoDePagamento.ContaFavorecido.CodigoDoBanco == "104" &&
                !string.IsNullOrEmpty(transacaoDePagamento.ContaFavorecido.Operacao))
            {
                var operacao = transacaoDePagamento.ContaFavorecido.Operacao.TrimStart('0');
                return operacao.PadLeft(4, '0') + contaCorrente?.PadLeft(8, '0');
            }

            return contaCorrente;
        }

        /// <summary>
        /// Replaces a TEC or TPC marker in SeuNumero with a prefix of 88 or 99, padded with zeros.
        /// Any other value is returned unchanged. Replace removes every occurrence of the marker.
        /// </summary>
        private string ObterNumeroDocumentoEmpresa(TransacaoDePagamento transacaoDePagamento)
        {
            if (transacaoDePagamento.SeuNumero.Contains("TEC"))
            {
                var valor = transacaoDePagamento.SeuNumero.Replace("TEC", "");
                var quantidadeDeCaracteres = Math.Max(6 - valor.Length, 0);
                // Example: "TEC123" gives "123", a pad length of 6 - 3 = 3, and "88".PadRight(3,
                // '0') = "880", so the result is "880123". When the rest has five or more
                // characters, PadRight cannot shorten "88", so "TEC12345" gives "8812345".
                return $"{88}".PadRight(quantidadeDeCaracteres, '0') + valor;
            }

            if (transacaoDePagamento.SeuNumero.Contains("TPC"))
            {
                var valor = transacaoDePagamento.SeuNumero.Replace("TPC", "");
                var quantidadeDeCaracteres = Math.Max(6 - valor.Length, 0);
                return $"{99}".PadRight(quantidadeDeCaracteres, '0') + valor;
            }

            return transacaoDePagamento.SeuNumero;
        }

        /// <summary>
        /// Only TED lots take the account type from the transaction. Any other launch form returns
        /// "1". ConverterParaLancamento throws for modalities it does not map, so that exception
        /// can come out of here as well.
        /// </summary>
        private string ObterTipoDeConta(TransacaoDePagamento transacaoDePagamento)
        {
            if (ConverterParaLancamento(transacaoDePagamento.ModalidadeDePagamento,
                transacaoDePagamento.FormaDePagamentoBancoPadraoConsolidado).GetValueOrDefault() !=
                EnumFormaPagamentoCaixa.Ted)
            {
                return "1";
            }

            // The type is the trimmed text after the first hyphen of the purpose; for example, "10
            // - 2" splits into "10 " and " 2", giving "2". A purpose without a hyphen gives "1".
            var finalidade = transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco;
            var valores = finalidade.Split('-');
            return !finalidade.Contains("-") || valores.Length <= 1
                ? "1"
                : valores[1].Trim();
        }

        private Caixa240SegmentoA ObterRegistroDeSegmentoAOrdemDePAgamentoADisposicao
        (Caixa240HeaderLote headerDoLote, int numeroSequencialDoLote,
            TransacaoDePagamento transacaoDePagamento) =>
            new Caixa240SegmentoA
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistroNoLote = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                CodigoDeInstrucaoParaMovimento =
                    ConverterParaCodigoDeInstrucaoDeMovimento(transacaoDePagamento
                        .CodigoDeInstrucaoDeMovimento),
                CodigoCamaraCompensacao = ObterCodigoDaCamaraCompensacao(transacaoDePagamento
                    .ModalidadeDePagamento),
                NomeDoFavorecido = ObterNomeDoBeneficiarioFavorecido(transacaoDePagamento),
                NumeroDoDocumentoNaEmpresa = transacaoDePagamento.SeuNumero,
                DataVencimento = transacaoDePagamento.DataDePagamento,
                ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,
                FinalidadeDoc = ObterFinalidade(transacaoDePagamento),
                NumeroVerificadorDaAgenciaConta =
                    transacaoDePagamento.ContaFavorecido.DigitoVerificadorDaAgenciaEConta,
                IndicaFormaParcelamento = "1"
            };

        /// <summary>
        /// Only DOC transactions carry a purpose. Every other modality returns 0.
        /// </summary>
        private static int ObterFinalidade(TransacaoDePagamento transacaoDePagamento)
        {
            if (transacaoDePagamento.ModalidadeDePagamento != EnumModalidadesDePagamentoGenerico.DocCompe)
                return decimal.Zero.To<int>();

            // A purely numeric purpose is used whole, so "01" becomes 1.
            if (transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco.EhSomenteNumeros())
                return transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco.To<int>();

            // varios bancos como o Santander possuem mais que duas casas de digitos
            // Tentar converter as duas primeiras casas.

            var valores = transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco.Split('-');

            // Otherwise the text before the first hyphen is used, and it must be numeric or an
            // exception naming the purpose and SeuNumero is thrown. For example, "AB-Outros"
            // throws.
            if (valores.Length <= 0)
                throw new Exception("Finalidade [" + transacaoDePagamento
                    .FinalidadeDocTedTransferenciaPorBanco + "] do Documento [" +
                    transacaoDePagamento.SeuNumero + "] não permitida!");

            if (!valores[0].EhSomenteNumeros())
                throw new Exception("Finalidade [" + transacaoDePagamento
                    .FinalidadeDocTedTransferenciaPorBanco + "] do Documento [" +
                    transacaoDePagamento.SeuNumero + "] não permitida!");

            // A numeric prefix longer than two digits keeps only its first two: "123-Texto"
            // becomes "12" and then 12. "5-Texto" becomes 5.
            return valores[0].Length > TamanhoFinalidadeLayout
                ? valores[0].Substring(0, 2).To<int>()
                : valores[0].To<int>();
        }

        /// <summary>
        /// Selects the account's payments whose modality is in the array, keeping their original
        /// order, which is also their order in each lot. A payment whose modality no lot method
        /// lists is never written.
        /// </summary>
        private List<TransacaoDePagamento> FiltrarModalidadeDeTransacoesDePagamento
           (EnumModalidadesDePagamentoGenerico[] transacoesDesseRegistro) =>
            ContaCorrente.ListaDePagamentos.Where(c => transacoesDesseRegistro
                .Contains(c.ModalidadeDePagamento)).ToList();

        /// <summary>
        /// Builds a lot header and takes the next lot number, so each call opens a new lot.
        /// Operation is fixed at "C". Service type and launch form come from the converters, and
        /// ConverterParaLancamento throws for unmapped modalities before any record of the lot is
        /// added. Company data comes from the Sacado, stripped of accents and symbols.
        /// </summary>
        private Caixa240HeaderLote ObterRegistroHeaderDoLote
            (EnumModalidadesDePagamentoGenerico modalidadesDePagamentoGenerico,
                EnumTipoDePagamentoGenerico tipoDePagamentoGenerico,
                EnumFormaDePagamentoBancoPadraoConsolidado formaDePagamentoBancoPadraoConsolidado) =>
            new Caixa240HeaderLote
            {
                LoteDeServico = ObterProximoNumeroDeLoteDeServico(),
                TipoDeOperacao = "C",
                TipoDeServico = ConverteParaTipoDeServico(tipoDePagamentoGenerico).To<int>(),
                FormaDeLancamento = ConverterParaLancamento(modalidadesDePagamentoGenerico,
                    formaDePagamentoBancoPadraoConsolidado).To<int>(),
                TipoDeInscricaoDaEmpresa = ObterTipoDeInscricao(ContaCorrente.Sacado.TipoDeInscricao),
                NumeroInscricaooDaEmpresa = ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos().EmMaiusculo(),
                CodigoDoConvenioNoBanco = ContaCorrente.NumeroDoConvenio.RemovaSimbolos(),
                ParametroTransmissao = ContaCorrente.ParametroTransmissao,
                Agencia = ContaCorrente.NumeroDaConta.NumeroDaAgencia.RemovaSimbolos(),
                AgenciaDigito = ContaCorrente.NumeroDaConta.DigitoVerificadorDaAgencia.RemovaSimbolos(),
                Conta = ObterNumeroDaConta(ContaCorrente.NumeroDaConta),
                DacConta = ContaCorrente.NumeroDaConta.DigitoVerificadorDaConta.RemovaSimbolos(),
                DacAgenciaConta = string.Empty,
                NomeDaEmpresa = ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Endereco = ContaCorrente.Sacado.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Complemento = ContaCorrente.Sacado.ComplementoDoEndereco.EmMaiusculo()
                    .RemoverAcentos().RemovaSimbolos(),
                Cep = ContaCorrente.Sacado.Cep.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Numero = ContaCorrente.Sacado.NumeroDoEndereco.EmMaiusculo().RemoverAcentos()
                    .RemovaSimbolos(),
                Uf = ContaCorrente.Sacado.Uf.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                TipoDeCompromisso = ConverteParaTipoDeCompromisso(modalidadesDePagamentoGenerico,
                    tipoDePagamentoGenerico),
                Cidade = ContaCorrente.Sacado.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos()
            };

        /// <summary>
        /// Reads the account's own number from ContaCorrente.NumeroDaConta. With no operation, it
        /// is the number stripped of symbols and spaces. With an operation, the result is the
        /// trimmed operation padded to 4 digits followed by the number padded to 8: operation "13"
        /// and account "1234" give "001300001234".
        /// </summary>
        private string ObterNumeroDaConta(IdentificacaoDaContaCorrente numeroDaConta)
        {
            if (string.IsNullOrEmpty(ContaCorrente.NumeroDaConta.ContaOperacao?.Trim()))
                return ContaCorrente.NumeroDaConta.NumeroDaConta
                    .RemovaSimbolos().RemovaEspacos();

            var operacao = ContaCorrente.NumeroDaConta.ContaOperacao?.Trim()
                .PadLeft(4, '0');
            var contaCorrente = ContaCorrente.NumeroDaConta.NumeroDaConta
                .RemovaSimbolos().RemovaEspacos().PadLeft(8, '0');
            return operacao + contaCorrente;
        }

        /// <summary>
        /// Every branch of both switches returns "01", so any combination of type and modality gets
        /// "01". PreencherTipoDeCompromissoSeNecessario or the barcode lots may overwrite it
        /// afterwards.
        /// </summary>
        private string ConverteParaTipoDeCompromisso(
            EnumModalidadesDePagamentoGenerico modalidadesDePagamentoGenerico,
            EnumTipoDePagamentoGenerico tipoDePagamentoGenerico)
        {
            switch (tipoDePagamentoGenerico)
            {
                case EnumTipoDePagamentoGenerico.Fornecedores:
                    switch (modalidadesDePagamentoGenerico)
                    {
                        case EnumModalidadesDePagamentoGenerico.CreditoEmContaCorrente:
                        case EnumModalidadesDePagamentoGenerico.CreditoEmContaPoupanca:
                        case EnumModalidadesDePagamentoGenerico.CreditoEmContaRealTime:
                        case EnumModalidadesDePagamentoGenerico.PagamentoDeConcessionarias:
                            return "01";
                    }

                    return "01";
                case EnumTipoDePagamentoGenerico.Tributos:
                    return "01";
                default:
                    return "01";
            }
        }

        /// <summary>
        /// Writes lots for bank bills from this bank or other banks. Each transaction gives a
        /// segment J, and a segment J52 unless NaoGerarSegmentoJ52 is set.
        /// </summary>
        private void AdicioneLoteERegistrosTitulosBancarios(ICollection<object> listaDeRegistros)
        {
            var modalidadesDoLote = new[]
            {
                EnumModalidadesDePagamentoGenerico.TituloBancarioProprioBanco,
                EnumModalidadesDePagamentoGenerico.TituloBancarioTerceiros,
            };

            var transacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(modalidadesDoLote);

            if (!transacoesDePagamento.Any()) return;

            var transacoesAgrupadasPorCaracteristica =
                transacoesDePagamento.GroupBy
                    (c => new {c.ModalidadeDePagamento,
                              c.TipoDePagamento, c.FormaDePagamentoBancoPadraoConsolidado})
                    .ToList();

            foreach (var agrupamentoCaracteristica in transacoesAgrupadasPorCaracteristica)
            {
                var headerDoLote = ObterRegistroHeaderDoLote(
                    agrupamentoCaracteristica.Key.ModalidadeDePagamento,
                    agrupamentoCaracteristica.Key.TipoDePagamento,
                    agrupamentoCaracteristica.Key.FormaDePagamentoBancoPadraoConsolidado);
                listaDeRegistros.Add(headerDoLote);

                var transacoesDoLote = agrupamentoCaracteristica.ToList();
                headerDoLote.CodigoDeCompromisso =
                    transacoesDoLote.FirstOrDefault()
                        ?.CodigoDoCompromisso;

                PreencherTipoDeCompromissoSeNecessario(headerDoLote, transacoesDoLote);

                var numeroSequencial = 1;
                var quantidadeRegistros = 1;
                var somatorio = default(decimal);

                foreach (var transacaoDePagamento in transacoesDoLote)
                {
                    var detalheSegmentoJ =
                        ObterRegistroDeSegmentoJ(headerDoLote, numeroSequencial, transacaoDePagamento);
                    listaDeRegistros.Add(detalheSegmentoJ);

                    quantidadeRegistros++;
                    numeroSequencial++;

                    somatorio += transacaoDePagamento.ValorDoPagamento;

                    // When the J52 is skipped the counters stay where they are, so the next J
                    // takes the following number.
                    if (transacaoDePagamento.NaoGerarSegmentoJ52) continue;

                    // The J52 takes its sequence from the J (J + 1). That equals numeroSequencial
                    // at this point, so both counters stay in step.
                    var detalheSegmentoJ52 = ObterRegistroJ52(transacaoDePagamento, detalheSegmentoJ);

                    listaDeRegistros.Add(detalheSegmentoJ52);

                    quantidadeRegistros++;
                    numeroSequencial++;
                }

                var trailerDoLote = ObterRegistroTrailerDoLote
                    (headerDoLote.LoteDeServico, quantidadeRegistros, somatorio);

                listaDeRegistros.Add(trailerDoLote);
            }
        }

        /// <summary>
        /// Types without a case, including values added to the enum later, fall back to
        /// Fornecedores instead of throwing.
        /// </summary>
        private static EnumTipoDeServico
            ConverteParaTipoDeServico(EnumTipoDePagamentoGenerico transacaoTipoDePagamento)
        {
            switch (transacaoTipoDePagamento)
            {
                case EnumTipoDePagamentoGenerico.Fornecedores:
                    return EnumTipoDeServico.Fornecedores;
                case EnumTipoDePagamentoGenerico.Tributos:
                    return EnumTipoDeServico.Tributos;
                case EnumTipoDePagamentoGenerico.Salarios:
                    return EnumTipoDeServico.Salarios;
                case EnumTipoDePagamentoGenerico.Beneficios:
                    return EnumTipoDeServico.Beneficios;
                case EnumTipoDePagamentoGenerico.Diversos:
                    return EnumTipoDeServico.Diversos;
                default:
                    return EnumTipoDeServico.Fornecedores;
            }
        }

        /// <summary>
        /// Fills the bill segment J. The barcode is stripped of symbols and upper-cased. The
        /// nominal value is ValorDoDocumento, discount plus rebate and fine plus late interest are
        /// each added into one amount, and the currency code is fixed at "09".
        /// </summary>
        private Caixa240SegmentoJ ObterRegistroDeSegmentoJ(Caixa240HeaderLote headerDoLote,
            int numeroSequencialDoLote, TransacaoDePagamento transacaoDePagamento) =>
            new Caixa240SegmentoJ
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistroNoLote = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                CodigoDeInstrucaoParaMovimento =
                    ConverterParaCodigoDeInstrucaoDeMovimento(transacaoDePagamento
                        .CodigoDeInstrucaoDeMovimento),
                CodigoDeBarras = transacaoDePagamento.CodigoDeBarras.RemovaSimbolos().EmMaiusculo(),
                NomeDoCedente = transacaoDePagamento.Cedente.Nome.EmMaiusculo().RemoverAcentos()
                    .RemovaSimbolos(),
                DataDeVencimento = transacaoDePagamento.DataDeVencimento,
                ValorNominalDoTitulo = transacaoDePagamento.ValorDoDocumento,
                ValorDescontoMaisAbatimento =
                    transacaoDePagamento.ValorDoDesconto + transacaoDePagamento.ValorDoAbatimento,
                ValorMultaMaisJuros =
                    transacaoDePagamento.ValorDaMulta + transacaoDePagamento.ValorDaMora,
                DataDoPagamento = transacaoDePagamento.DataDePagamento,
                ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,
                NumeroDoDocumentoCliente = transacaoDePagamento.SeuNumero.RemovaSimbolos().EmMaiusculo(),
                CodigoDaMoeda = "09"
            };

        /// <summary>
        /// Fills the bill J52. The payer is always the account's Sacado. When BeneficiarioTerceiro
        /// is set, the third party becomes the beneficiary and the Cedente becomes the drawer;
        /// otherwise the Cedente is the beneficiary and the drawer type is 0 with a null number and
        /// name.
        /// </summary>
        private Caixa240SegmentoJ52 ObterRegistroJ52(TransacaoDePagamento transacaoDePagamento,
            Caixa240SegmentoJ detalheSegmentoJ) =>
            new Caixa240SegmentoJ52
            {
                CodigoDoLote = detalheSegmentoJ.LoteDeServico,
                NumeroSequencialDoRegistro = detalheSegmentoJ.NumeroSequencialDoRegistroNoLote + 1,
                TipoDeInscricaoDoPagador = ObterTipoDeInscricao(ContaCorrente.Sacado.TipoDeInscricao),
                NumeroDeInscricaoDoPagador = ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos(),
                NomeDoPagador = ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                TipoDeInscricaoDoBeneficiario = ObterTipoInscricaoFavorecidoJ52(transacaoDePagamento),
                NumeroDeInscricaoDoBeneficiario = ObterNumeroDeInscricaoDoBeneficiarioJ52(transacaoDePagamento),
                NomeDoBeneficiario = ObterNomeDoBeneficiarioFavorecido(transacaoDePagamento),
                TipoDeInscricaoDoSacador = ObterTipoInscricaoSacador(transacaoDePagamento),
                NumeroDeInscricaoDoSacador = ObterNumeroDeInscricaoDoSacadorJ52(transacaoDePagamento),
                NomeDoSacador = ObterNomeDoSacadorJ52(transacaoDePagamento)
            };

        /// <summary>
        /// Uses the third party's type when BeneficiarioTerceiro is set, and the Cedente's type
        /// otherwise. ObterTipoDeInscricao throws for anything other than CPF or CNPJ.
        /// </summary>
        private int ObterTipoInscricaoFavorecidoJ52(TransacaoDePagamento transacaoDePagamento)
        {
            return transacaoDePagamento.BeneficiarioTerceiro
                ? ObterTipoDeInscricao(transacaoDePagamento.TipoInscricaoTerceiro)
                : ObterTipoDeInscricao(transacaoDePagamento.Cedente.TipoDeInscricao);
        }

        /// <summary>
        /// The drawer is the Cedente only when a third party is the beneficiary; otherwise 0 is
        /// written.
        /// </summary>
        private int ObterTipoInscricaoSacador(TransacaoDePagamento transacaoDePagamento)
        {
            return transacaoDePagamento.BeneficiarioTerceiro
                ? ObterTipoDeInscricao(transacaoDePagamento.Cedente.TipoDeInscricao)
                : 0;
        }

        /// <summary>
        /// Returns null when there is no third party, which leaves the drawer name empty.
        /// </summary>
        private string ObterNomeDoSacadorJ52(TransacaoDePagamento transacaoDePagamento)
        {
            return !transacaoDePagamento.BeneficiarioTerceiro
                ? null
                : transacaoDePagamento.Cedente.Nome
                    ?.EmMaiusculo().RemoverAcentos().RemovaSimbolos();
        }

        /// <summary>
        /// Same padding rule as the beneficiary number: CPF-type values end at 14 digits and CNPJ
        /// values at 15. For example, "12345678901" becomes "00012345678901".
        /// </summary>
        private string ObterNumeroDeInscricaoDoSacadorJ52(TransacaoDePagamento transacaoDePagamento)
        {
            return !transacaoDePagamento.BeneficiarioTerceiro
                ? null
                : transacaoDePagamento.Cedente.TipoDeInscricao !=
                EnumTipoDeInscricaoGenerico.Cnpj
                    ? transacaoDePagamento.Cedente.CnpjCpf?
                        .RemovaSimbolos().PadLeft(11, '0').PadLeft(14, '0')
                    : transacaoDePagamento.Cedente.CnpjCpf?
                        .RemovaSimbolos().PadLeft(15, '0');
        }

        /// <summary>
        /// A third-party beneficiary with a blank name falls back to the Cedente's name. Names are
        /// trimmed, upper-cased and stripped of accents and symbols. A null Cedente name gives
        /// null.
        /// </summary>
        private string ObterNomeDoBeneficiarioFavorecido(TransacaoDePagamento transacaoDePagamento)
        {
            if (transacaoDePagamento.BeneficiarioTerceiro)
            {
                return string.IsNullOrEmpty(transacaoDePagamento.NomeDoTerceiro?.Trim())
                    ? transacaoDePagamento.Cedente.Nome?.Trim().EmMaiusculo().RemoverAcentos()
                        .RemovaSimbolos()
                    : transacaoDePagamento.NomeDoTerceiro
                        .Trim().EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            }

            return transacaoDePagamento.Cedente.Nome?.Trim().EmMaiusculo().RemoverAcentos()
                .RemovaSimbolos();
        }

        /// <summary>
        /// A non-CNPJ number is padded to 11 and then to 14 digits, so an 11-digit CPF gets three
        /// leading zeros. A CNPJ is padded to 15, so a 14-digit CNPJ gets one leading zero. A null
        /// inscription stays null.
        /// </summary>
        private static string ObterNumeroDeInscricaoDoBeneficiarioJ52(
            TransacaoDePagamento transacaoDePagamento)
        {
            if (transacaoDePagamento.BeneficiarioTerceiro)
            {
                return transacaoDePagamento.TipoInscricaoTerceiro !=
                       EnumTipoDeInscricaoGenerico.Cnpj
                    ? transacaoDePagamento.InscricaoTerceiro?.RemovaSimbolos().PadLeft(11, '0')
                        .PadLeft(14, '0')
                    : transacaoDePagamento.InscricaoTerceiro?.RemovaSimbolos().PadLeft(15, '0');
            }

            return transacaoDePagamento.Cedente.TipoDeInscricao != EnumTipoDeInscricaoGenerico.Cnpj
                ? transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos()
                    .PadLeft(11, '0').PadLeft(14, '0')
                : transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos().PadLeft(15, '0');
        }

        /// <summary>
        /// Same choice as the J52 beneficiary type, used by segment B.
        /// </summary>
        private int ObterTipoInscricaoFavorecido(TransacaoDePagamento transacaoDePagamento)
        {
            return transacaoDePagamento.BeneficiarioTerceiro
                ? ObterTipoDeInscricao(transacaoDePagamento.TipoInscricaoTerceiro)
                : ObterTipoDeInscricao(transacaoDePagamento.Cedente.TipoDeInscricao);
        }

        /// <summary>
        /// Unlike the J52 number, this one is only stripped of symbols, with no zero padding.
        /// </summary>
        private static string ObterInscricaoDoFavorecido(TransacaoDePagamento transacaoDePagamento)
        {
            return transacaoDePagamento.BeneficiarioTerceiro
                ? transacaoDePagamento.InscricaoTerceiro?.RemovaSimbolos()
                : transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos();
        }

        /// <summary>
        /// Only CPF (1) and CNPJ (2) are accepted. Any other type throws, which stops the whole
        /// list from being built, because this method fills the file and lot headers.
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
        /// Public helper that translates a generic DOC/TED purpose into the bank's purpose enum.
        /// Any purpose without its own case, including new ones, becomes Outros.
        /// </summary>
        public static EnumFinalidadeDoDoc ConvertaEnumeradorDeFinalidadesDoDocCompeTed(
            EnumFinalidadesDocCompeTedGenerico enumFinalidadesDocCompeTedGenerico)
        {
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
                    return EnumFinalidadeDoDoc.Outros;
            }
        }

        /// <summary>
        /// Gives the clearing-house code written in segment A: 0 for in-bank credits, cheques and
        /// orders at disposal, 700 for DOC and 18 for both TED types. Any other modality throws, so
        /// only the credit and payment-order lots may call it.
        /// </summary>
        private int ObterCodigoDaCamaraCompensacao(
            EnumModalidadesDePagamentoGenerico modalidadeDePagamento)
        {
            switch (modalidadeDePagamento)
            {
                case EnumModalidadesDePagamentoGenerico.CreditoEmContaCorrente:
                case EnumModalidadesDePagamentoGenerico.CreditoEmContaRealTime:
                case EnumModalidadesDePagamentoGenerico.CreditoEmContaPoupanca:
                case EnumModalidadesDePagamentoGenerico.ChequeDeOrdemDePagamento:
                case EnumModalidadesDePagamentoGenerico.OrdemDePagamentoADisposição:
                    return 0;
                case EnumModalidadesDePagamentoGenerico.DocCompe:
                    return 700;
                case EnumModalidadesDePagamentoGenerico.TedCip:
                    return 18;
                case EnumModalidadesDePagamentoGenerico.TedStr:
                    return 18;
                default:
                    throw new ArgumentOutOfRangeException
                        (nameof(modalidadeDePagamento), modalidadeDePagamento, null);
            }
        }

        /// <summary>
        /// Maps the generic movement instruction to a two-digit code. Authorise, pending inclusion
        /// and re-authorise all give "11". Unmapped values throw with the value in the message.
        /// </summary>
        private static string ConverterParaCodigoDeInstrucaoDeMovimento(
            EnumCodigosDoMovimentoGenerico codigoDeInstrucaoDeMovimento)
        {
            switch (codigoDeInstrucaoDeMovimento)
            {
                case EnumCodigosDoMovimentoGenerico.InclusaoDePagamento:
                    return "00";
                case EnumCodigosDoMovimentoGenerico.AutorizaAgendamento:
                case EnumCodigosDoMovimentoGenerico.InclusaoDePagamentoPendente:
                    return "11";
                case EnumCodigosDoMovimentoGenerico.DesautorizaAgendamento:
                    return "10";
                case EnumCodigosDoMovimentoGenerico.ReAutorizarAgendamento:
                    return "11";
                case EnumCodigosDoMovimentoGenerico.ExclusaoDePagamento:
                    return "99";
                default:
                    throw new Exception(string.Format
                        ("Instrucao de Movimento {0} não convertida para Instrucao De Movimento Caixa",
                            codigoDeInstrucaoDeMovimento));
            }
        }

        /// <summary>
        /// Virtual, so a derived generator can map movement types differently. Every segment
        /// builder here goes through it, and any type other than change, delete or include throws.
        /// </summary>
        protected virtual int ConverterParaTipoDeMovimento(EnumTiposDeMovimentoGenerico tipoDeMovimento)
        {
            switch (tipoDeMovimento)
            {
                case EnumTiposDeMovimentoGenerico.Alteracao:
                    return CaixaTipoDeMovimento.Alteracao;
                case EnumTiposDeMovimentoGenerico.Exclusao:
                    return CaixaTipoDeMovimento.Exclusao;
                case EnumTiposDeMovimentoGenerico.Inclusao:
                    return CaixaTipoDeMovimento.Inclusao;
                default:
                    throw new Exception(string.Format(
                        "Tipo de Movimento {0} não convertida para Tipo de Movimento do Santander",
                        tipoDeMovimento));
            }
        }

        /// <summary>
        /// Maps a modality to the bank's launch form. Eleven barcode tax modalities share a single
        /// form. The tax-without-barcode modality is resolved from the consolidated bank form
        /// instead. Any modality not listed throws, and this happens while a lot header or the TED
        /// account type is being built.
        /// </summary>
        private EnumFormaPagamentoCaixa? ConverterParaLancamento(
            EnumModalidadesDePagamentoGenerico modalidadesDePagamento,
            EnumFormaDePagamentoBancoPadraoConsolidado formaDePagamentoBancoPadraoConsolidado)
        {
            switch (modalidadesDePagamento)
            {
                case EnumModalidadesDePagamentoGenerico.PixQrCodeProprioBanco:
                case EnumModalidadesDePagamentoGenerico.PixQrCodeOutroBanco:
                    return EnumFormaPagamentoCaixa.PixQrCodeDinamico;
                case EnumModalidadesDePagamentoGenerico.PixTransferenciaProprioBanco:
                case EnumModalidadesDePagamentoGenerico.PixTransferenciaOutroBanco:
                    return EnumFormaPagamentoCaixa.PixTransferencia;
                case EnumModalidadesDePagamentoGenerico.CreditoEmContaCorrente:
                case EnumModalidadesDePagamentoGenerico.CreditoEmContaRealTime:
                    return EnumFormaPagamentoCaixa.CreditoEmContaCorrente;
                case EnumModalidadesDePagamentoGenerico.CreditoEmContaPoupanca:
                    return EnumFormaPagamentoCaixa.CreditoEmContaPoupanca;
                case EnumModalidadesDePagamentoGenerico.DocCompe:
                    return EnumFormaPagamentoCaixa.Doc;
                case EnumModalidadesDePagamentoGenerico.TedCip:
                case EnumModalidadesDePagamentoGenerico.TedStr:
                    return EnumFormaPagamentoCaixa.Ted;
                case EnumModalidadesDePagamentoGenerico.ChequeDeOrdemDePagamento:
                    return EnumFormaPagamentoCaixa.ChequePagamentoAdministrativo;
                case EnumModalidadesDePagamentoGenerico.OrdemDePagamentoADisposição:
                    return EnumFormaPagamentoCaixa.OpDisposicao;
                case EnumModalidadesDePagamentoGenerico.TituloBancarioTerceiros:
                    return EnumFormaPagamentoCaixa.LiquidacaoDeTitulosDeOutrosBancos;
                case EnumModalidadesDePagamentoGenerico.TituloBancarioProprioBanco:
                    return EnumFormaPagamentoCaixa.LiquidacaoDeTitulosDoProprioBanco;
                case EnumModalidadesDePagamentoGenerico.DarfNormal:
                    return EnumFormaPagamentoCaixa.TributoDarfNormal;
                case EnumModalidadesDePagamentoGenerico.Gps:
                case EnumModalidadesDePagamentoGenerico.DarfSimples:
                case EnumModalidadesDePagamentoGenerico.DareIcmsSp:
                case EnumModalidadesDePagamentoGenerico.TributosComCodigoDeBarras:
                case EnumModalidadesDePagamentoGenerico.IptuIssOutrosTributosMunicipais:
                case EnumModalidadesDePagamentoGenerico.Darj:
                case EnumModalidadesDePagamentoGenerico.Gare:
                case EnumModalidadesDePagamentoGenerico.Dpvat:
                case EnumModalidadesDePagamentoGenerico.Fgts:
                case EnumModalidadesDePagamentoGenerico.Gnre:
                case EnumModalidadesDePagamentoGenerico.Ipva:
                    return EnumFormaPagamentoCaixa.PagamentoDeContasETributosComCodigoDeBarras;
                case EnumModalidadesDePagamentoGenerico.DepositoJudicialEmPoupanca:
                    return EnumFormaPagamentoCaixa.PagamentoGuiaDepositoJudicial;
                case EnumModalidadesDePagamentoGenerico.PagamentoDeConcessionarias:
                    return EnumFormaPagamentoCaixa.PagamentoConsessionarias;
                // The second argument matters only here. For every other modality the consolidated
                // bank form is ignored.
                case EnumModalidadesDePagamentoGenerico.PagamentoDeTributosSemCodigoDeBarrasEFgts:
                    return ConverterFormaDePagamentoTributoBanco(formaDePagamentoBancoPadraoConsolidado);
                default:
                    throw new Exception(string.Format(
                        "Modalidade de Pagamento {0} não convertida para forma de lançamento",
                        modalidadesDePagamento));
            }
        }

        /// <summary>
        /// Only TributoGps is mapped. Every other form throws, which is why the GPS lot method
        /// filters its groups to that form before building headers.
        /// </summary>
        private EnumFormaPagamentoCaixa? ConverterFormaDePagamentoTributoBanco(
            EnumFormaDePagamentoBancoPadraoConsolidado formaDePagamentoBancoPadraoConsolidado)
        {
            switch (formaDePagamentoBancoPadraoConsolidado)
            {
                case EnumFormaDePagamentoBancoPadraoConsolidado.TributoGps:
                    return EnumFormaPagamentoCaixa.TributoGps;
            }
            
            throw new Exception(string.Format(
                "Forma de Pagamento {0} não convertida para forma de pagamento banco",
                formaDePagamentoBancoPadraoConsolidado));
        }

        /// <summary>
        /// Fills the barcode segment O shared by concessionaire, barcode-tax and FGTS lots. Barcode
        /// and company document number are stripped of symbols and upper-cased. The name comes from
        /// the Cedente, and the bank document number is NossoNumero unchanged.
        /// </summary>
        private Caixa240SegmentoO ObterRegistroDeSegmentoO
            (Caixa240HeaderLote headerDoLote, int numeroSequencialDoLote,
                TransacaoDePagamento transacaoDePagamento)
        {
            var detalheSegmentoO = new Caixa240SegmentoO
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistroNoLote = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                CodigoDaInstrucaoDeMovimento =
                    ConverterParaCodigoDeInstrucaoDeMovimento(transacaoDePagamento
                        .CodigoDeInstrucaoDeMovimento),
                CodigoDeBarras = transacaoDePagamento.CodigoDeBarras.RemovaSimbolos().EmMaiusculo(),
                NomeDaConcessionariaOuOrgaoPublico = transacaoDePagamento.Cedente.Nome.EmMaiusculo()
                    .RemoverAcentos().RemovaSimbolos(),
                DataDoVencimento = transacaoDePagamento.DataDeVencimento,
                DataDoPagamento = transacaoDePagamento.DataDePagamento,
                ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,
                NumeroDoDocumentoEmpresa = transacaoDePagamento.SeuNumero.RemovaSimbolos().EmMaiusculo(),
                NumeroDoDocumentoBanco = transacaoDePagamento.NossoNumero
            };
            return detalheSegmentoO;
        }

        /// <summary>
        /// Writes lots for tax and duty payments made by barcode, with one segment O per
        /// transaction. ObterRegistroHeaderDoLote still runs ConverterParaLancamento, which maps
        /// every modality listed here, before the header is adjusted below.
        /// </summary>
        private void AdicioneLoteERegistrosTributosEImpostosComCodigoDeBarras
            (ICollection<object> listaDeRegistros)
        {
            var modalidadesDoLote = new[]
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
                EnumModalidadesDePagamentoGenerico.IptuIssOutrosTributosMunicipais
            };

            var transacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(modalidadesDoLote);

            if (!transacoesDePagamento.Any()) return;

            var transacoesAgrupadasPorCaracteristica =
                transacoesDePagamento.GroupBy
                    (c => new {c.ModalidadeDePagamento,
                              c.TipoDePagamento, c.FormaDePagamentoBancoPadraoConsolidado})
                    .ToList();

            foreach (var agrupamentoCaracteristica in transacoesAgrupadasPorCaracteristica)
            {
                var headerDoLote = ObterRegistroHeaderDoLote(agrupamentoCaracteristica.Key
                        .ModalidadeDePagamento, agrupamentoCaracteristica.Key.TipoDePagamento,
                    agrupamentoCaracteristica.Key.FormaDePagamentoBancoPadraoConsolidado);
                // Overrides the converted service type and launch form, so these lots always
                // report tributes and the barcode launch form from EnumFormaDePagamento, whatever
                // the transaction's payment type is.
                headerDoLote.TipoDeServico =
                    EnumTipoDeServico.Tributos.To<int>();
                headerDoLote.FormaDeLancamento =
                    EnumFormaDePagamento.PagamentoDeContasETributosComCodigoDeBarras.To<int>();

                listaDeRegistros.Add(headerDoLote);

                var transacoesDoLote = agrupamentoCaracteristica.ToList();
                headerDoLote.CodigoDeCompromisso =
                    transacoesDoLote.FirstOrDefault()
                        ?.CodigoDoCompromisso;
                // Sets "03" as the default commitment type for these lots. It is replaced only
                // when the first transaction has a TipoCompromisso of its own.
                headerDoLote.TipoDeCompromisso = "03";

                // Must come after the "03" assignment, so that a value from the transaction wins
                // over the default.
                PreencherTipoDeCompromissoSeNecessario(headerDoLote, transacoesDoLote);

                var numeroSequencial = 1;
                var quantidadeRegistros = 1;
                var somatorio = default(decimal);

                foreach (var transacaoDePagamento in transacoesDoLote)
                {
                    var detalheSegmentoO =
                        ObterRegistroDeSegmentoO(headerDoLote, numeroSequencial, transacaoDePagamento);
                    listaDeRegistros.Add(detalheSegmentoO);

                    quantidadeRegistros++;
                    numeroSequencial++;

                    somatorio += transacaoDePagamento.ValorDoPagamento;
                }

                var trailerDoLote = ObterRegistroTrailerDoLote
                    (headerDoLote.LoteDeServico, quantidadeRegistros, somatorio);
                listaDeRegistros.Add(trailerDoLote);
            }
        }

        /// <summary>
        /// Writes FGTS lots paid by barcode. Each transaction gives a segment O followed by a
        /// segment W1, so each one adds two records. Unlike the other barcode lots, the header
        /// keeps the converted service type and launch form and the "01" commitment default.
        /// </summary>
        private void AdicioneLoteERegistrosTributosFgtsPorCodigoDeBarras
            (ICollection<object> listaDeRegistros)
        {
            var modalidadesDoLote = new[]
            {
                EnumModalidadesDePagamentoGenerico.Fgts
            };

            var transacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(modalidadesDoLote);

            if (!transacoesDePagamento.Any()) return;

            var transacoesAgrupadasPorCaracteristica =
                transacoesDePagamento.GroupBy
                    (c => new {c.ModalidadeDePagamento,
                              c.TipoDePagamento, c.FormaDePagamentoBancoPadraoConsolidado})
                    .ToList();

            foreach (var agrupamentoCaracteristica in transacoesAgrupadasPorCaracteristica)
            {
                var headerDoLote = ObterRegistroHeaderDoLote(agrupamentoCaracteristica.Key
                        .ModalidadeDePagamento, agrupamentoCaracteristica.Key.TipoDePagamento,
                    agrupamentoCaracteristica.Key.FormaDePagamentoBancoPadraoConsolidado);
                listaDeRegistros.Add(headerDoLote);

                var transacoesDoLote = agrupamentoCaracteristica.ToList();
                headerDoLote.CodigoDeCompromisso =
                    transacoesDoLote.FirstOrDefault()
                        ?.CodigoDoCompromisso;

                PreencherTipoDeCompromissoSeNecessario(headerDoLote, transacoesDoLote);

                var numeroSequencial = 1;
                var quantidadeRegistros = 1;
                var somatorio = default(decimal);

                foreach (var transacaoDePagamento in transacoesDoLote)
                {
                    var detalheSegmentoO =
                        ObterRegistroDeSegmentoO(headerDoLote, numeroSequencial, transacaoDePagamento);
                    listaDeRegistros.Add(detalheSegmentoO);

                    quantidadeRegistros++;
                    numeroSequencial++;

                    somatorio += transacaoDePagamento.ValorDoPagamento;

                    // Built after the increment, so the W1 numbers directly follow their O: 1/2,
                    // 3/4 and so on.
                    var detalheSegmentoW1 =
                        ObterRegistroDeSegmentoW1(headerDoLote, numeroSequencial, transacaoDePagamento);
                    listaDeRegistros.Add(detalheSegmentoW1);

                    quantidadeRegistros++;
                    numeroSequencial++;
                }

                var trailerDoLote = ObterRegistroTrailerDoLote
                    (headerDoLote.LoteDeServico, quantidadeRegistros, somatorio);
                listaDeRegistros.Add(trailerDoLote);
            }
        }

        /// <summary>
        /// The contributor type and number are copied from the lot header, so they are always the
        /// paying company's, coded as in ObterTipoDeInscricao. The tax identifier is fixed at "01",
        /// and the FGTS identifier and revenue code come from the transaction.
        /// </summary>
        private Caixa240SegmentoW1 ObterRegistroDeSegmentoW1(Caixa240HeaderLote headerDoLote,
            int numeroSequencialDoLote, TransacaoDePagamento transacaoDePagamento) =>
            new Caixa240SegmentoW1
            {
                LoteDeServico = headerDoLote.LoteDeServico,
                NumeroSequencialDoRegistroNoLote = numeroSequencialDoLote,
                CampoIdentificadorFgts = transacaoDePagamento.IdentificadorFgts,
                TipoDeIdentificacaoDoContribuinte = headerDoLote.TipoDeInscricaoDaEmpresa,
                IdentificacaoDoContribuinte = headerDoLote.NumeroInscricaooDaEmpresa,
                IdentificadorDeTributo = "01",
                CodigoDaReceitaDoTributo = transacaoDePagamento.CodigoDaReceita
            };

        /// <summary>
        /// Writes concessionaire payment lots, with one segment O per transaction. It builds the
        /// header the same way as the barcode tax lots, including the forced service type, launch
        /// form and "03" commitment default.
        /// </summary>
        private void AdicioneLoteERegistrosPagamentoConcessionarias(
            ICollection<object> listaDeRegistros)
        {
            var modalidadesDoLote = new[]
            {
                EnumModalidadesDePagamentoGenerico.PagamentoDeConcessionarias
            };

            var transacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(modalidadesDoLote);

            if (!transacoesDePagamento.Any()) return;

            var transacoesAgrupadasPorCaracteristica =
                transacoesDePagamento.GroupBy
                    (c => new {c.ModalidadeDePagamento,
                              c.TipoDePagamento, c.FormaDePagamentoBancoPadraoConsolidado})
                    .ToList();

            foreach (var agrupamentoCaracteristica in transacoesAgrupadasPorCaracteristica)
            {
                var headerDoLote = ObterRegistroHeaderDoLote(agrupamentoCaracteristica.Key
                        .ModalidadeDePagamento, agrupamentoCaracteristica.Key.TipoDePagamento,
                    agrupamentoCaracteristica.Key.FormaDePagamentoBancoPadraoConsolidado);
                // Replaces what ObterRegistroHeaderDoLote derived from PagamentoDeConcessionarias,
                // so these lots share the tribute service type and barcode launch form.
                headerDoLote.TipoDeServico =
                    EnumTipoDeServico.Tributos.To<int>();
                headerDoLote.FormaDeLancamento =
                    EnumFormaDePagamento.PagamentoDeContasETributosComCodigoDeBarras.To<int>();

                listaDeRegistros.Add(headerDoLote);

                var transacoesDoLote = agrupamentoCaracteristica.ToList();
                headerDoLote.CodigoDeCompromisso =
                    transacoesDoLote.FirstOrDefault()
                        ?.CodigoDoCompromisso;
                // A default only; PreencherTipoDeCompromissoSeNecessario below keeps it when the
                // first transaction has no commitment type.
                headerDoLote.TipoDeCompromisso = "03";

                PreencherTipoDeCompromissoSeNecessario(headerDoLote, transacoesDoLote);

                var numeroSequencial = 1;
                var quantidadeRegistros = 1;
                var somatorio = default(decimal);

                foreach (var transacaoDePagamento in transacoesDoLote)
                {
                    var detalheSegmentoO =
                        ObterRegistroDeSegmentoO(headerDoLote, numeroSequencial, transacaoDePagamento);
                    listaDeRegistros.Add(detalheSegmentoO);

                    quantidadeRegistros++;
                    numeroSequencial++;

                    somatorio += transacaoDePagamento.ValorDoPagamento;
                }

                var trailerDoLote = ObterRegistroTrailerDoLote
                    (headerDoLote.LoteDeServico, quantidadeRegistros, somatorio);
                listaDeRegistros.Add(trailerDoLote);
            }
        }
    }
}
