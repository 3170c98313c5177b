/*
 * Builds the ordered list of CNAB 240 record objects for a payment remittance file, and the
 * FileHelpers MultiRecordEngine that writes them. CrieListaDeRegistros adds a file header, then
 * the lots of each payment family taken from ContaCorrente.ListaDePagamentos, then a file trailer
 * whose totals are counted from the records already in the list. Within a family, payments that
 * share modality, payment type and consolidated form (and, for utility and tax lots, bill segment)
 * form one lot. Each lot has a header that takes the next number from an instance counter, detail
 * segments numbered from 1, and a lot trailer with the record count and summed value. Helper
 * methods map generic enums to bank codes and clean text fields, and they throw an exception for
 * any value they cannot map.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Extensoes;
using MeldeVel.Infra.Arquivos.Manipuladores;
using MeldeVel.Infra.Arquivos.Pagamento.BancoBtg.Cnab240.Registros;
using MeldeVel.Infra.Arquivos.Pagamento.BancoBtg.Cnab240.Registros.Lote1;
using MeldeVel.Infra.Arquivos.Pagamento.BancoBtg.Cnab240.Registros.Lote2;
using MeldeVel.Infra.Arquivos.Pagamento.BancoBtg.Cnab240.Registros.Lote3;
using MeldeVel.Infra.Arquivos.Pagamento.BancoBtg.Cnab240.Registros.Lote4;
using MeldeVel.Infra.Arquivos.Pagamento.CNAB240;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoBtg.Cnab240
{
    /// <summary>
    /// Fills the record list that the base generator consumes. ContaCorrente and LayoutBancario are
    /// inherited. The lot counter below is the only state this class adds, and it is shared by
    /// every lot header builder.
    /// </summary>
    public class RemessaBtgPag240Pix : BaseGeradorDeArquivoDeRemessa
    {
        /// <summary>
        /// Holds the last lot number handed out. It starts at the int default of zero and changes
        /// only through ObterProximoNumeroDeLoteDeServico, so lot headers are numbered 1, 2, 3 in
        /// the order they are created.
        /// </summary>
        private int _codigoSequencialParaLoteDeServico;
        /// <summary>
        /// Separates the layout part from the complementary part of
        /// FinalidadeDocTedTransferenciaPorBanco, for example "00010-CC".
        /// </summary>
        private const char CaractereHifen = '-';
        /// <summary>
        /// Maximum number of characters kept from the layout part of the purpose value, so
        /// "1234567" is cut to "12345".
        /// </summary>
        private const int TamanhoFinalidadeLayout = 5;
        /// <summary>
        /// Maximum number of characters kept from the complementary part, so "00010-ABC" yields
        /// "AB".
        /// </summary>
        private const int TamanhoFinalidadeComplementar = 2;
        /// <summary>
        /// Assigns the inherited LayoutBancario a BtgPag240PixLayout instance when the generator is
        /// created.
        /// </summary>
        public RemessaBtgPag240Pix()
        {
            LayoutBancario = new BtgPag240PixLayout();
        }
        /// <summary>
        /// Registers the record classes the engine works with, including every class
        /// CrieListaDeRegistros places in the list. A new segment class added to the list must also
        /// be added to this constructor call.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            return new MultiRecordEngine(
                typeof(BtgPag240PixHeaderArquivo),
                typeof(BtgPag240PixTrailerDoArquivo),
                typeof(BtgPag240PixTrailerDoLote),
                typeof(BtgPag240PixHeaderDoLoteV040),//Lote 2, pgto a fornecedor
                typeof(BtgPag240PixHeaderDoLoteV046),//Lote 1, doc,ted,transferencias..
                typeof(BtgPag240PixHeaderDoLoteV012),//Lote 3 ou Lote 5 , Tributos e GPS, debito automatico/concessionárias
                typeof(BtgPag240PixSegmentoA),
                typeof(BtgPag240PixSegmentoB),
                typeof(BtgPag240PixSegmentoBChavePix),
                typeof(BtgPag240PixSegmentoC),
                typeof(BtgPag240PixSegmentoJ),
                typeof(BtgPag240PixSegmentoJ52),
                typeof(BtgPag240PixSegmentoJ52Pix),
                typeof(BtgPag240PixSegmentoO),
                typeof(BtgPag240PixSegmentoW),
                typeof(BtgPag240PixSegmentoN1Gps),
                typeof(BtgPag240PixSegmentoN2Darf),
                typeof(BtgPag240PixSegmentoN3DarfSimples),
                typeof(BtgPag240PixSegmentoN4GareSp),
                typeof(BtgPag240PixSegmentoZ)
            );
        }
        /// <summary>
        /// The pre-increment returns the new value: with the counter at 0 the first call returns 1
        /// and the next returns 2. Each lot header builder calls this once, so the order of the
        /// family calls in AdicionaLoteERegistros decides every lot's number.
        /// </summary>
        private int ObterProximoNumeroDeLoteDeServico()
        {
            return ++this._codigoSequencialParaLoteDeServico;
        }
        /// <summary>
        /// Adicione registrso dos lotes na ordem em que precisam ser preenchidos
        /// 1) Sempre que mudar o tipo de detalhe (pagamento ou impostos)
        /// 2) Quando mudar a forma de pagamento ( cpc, pagto fornecedor,tributo) 
        /// 3) Quando mudar o banco do favorecido na origem do arquivo do sistema
        /// </summary>
        /// <returns>Retorna uma lista de registros onde o primeiro é o header do arquivo, os registros do meio e o trailer do arquivo ultimo registro</returns>
        protected override IEnumerable CrieListaDeRegistros()
        {
            // Order matters here. AdicioneTrailler counts the records already in this list, so the
            // file header and every lot must be added before it runs.
            var listaDeRegistros = new List<object>();
            AdicioneHeader(listaDeRegistros);
            AdicionaLoteERegistros(listaDeRegistros);
            AdicioneTrailler(listaDeRegistros);
            return listaDeRegistros;
        }
        private void AdicioneHeader(ICollection<object> listaDeRegistros)
        {
            // The file header is the first element, and it is included in the record total written
            // by the file trailer.
            var registroHeaderArquivo = ObterRegistroHeaderArquivo();
            listaDeRegistros.Add(registroHeaderArquivo);
        }
        private void AdicionaLoteERegistros(List<object> listaDeRegistros)
        {
            // The families are emitted in this fixed sequence, whatever the order of the input
            // payments. Each family returns early when no payment matches, so with only normal
            // DARF payments, for example, the file holds only V012 lots and the first one is
            // numbered 1.
            AdicionaLoteERegistrosChequeCreditoContaCorrenteDocTed(listaDeRegistros);
            AdicionaLoteERegistrosTransferenciaPix(listaDeRegistros);
            AdicionaLoteERegistrosOrdemDePagamentoADisposicao(listaDeRegistros);
            AdicioneLoteERegistrosTitulosBancarios(listaDeRegistros);
            AdicioneLoteERegistrosQrCodePix(listaDeRegistros);
            AdicioneLoteERegistrosPagamentoConcessionarias(listaDeRegistros);
            AdicioneLoteERegistrosTributosComCodigoDeBarrasSegmentoO(listaDeRegistros);
            AdicioneLoteERegistrosTributosComCodigoDeBarrasFgts(listaDeRegistros);
            AdicioneLoteERegistrosTributosSemCodigoDeBarrasN2DarfNormal(listaDeRegistros);
        }
        private void AdicioneTrailler(ICollection<object> listaDeRegistros)
        {
            // Every lot starts with exactly one header of type V012, V040 or V046, so counting
            // those three types gives the number of lots.
            int totalDeLotes = listaDeRegistros.OfType<BtgPag240PixHeaderDoLoteV012>().Count();
            totalDeLotes += listaDeRegistros.OfType<BtgPag240PixHeaderDoLoteV040>().Count();
            totalDeLotes += listaDeRegistros.OfType<BtgPag240PixHeaderDoLoteV046>().Count();
            // The count already includes the file header and all lot headers, details and lot
            // trailers, and the increment adds the file trailer itself. Example: a file header
            // plus one lot made of its header, two A, two B and its trailer is 7 records, so 8 is
            // written.
            var totalDeDetalhes = listaDeRegistros.Count;
            totalDeDetalhes++;
            var registroTrailerDoArquivo = ObterRegistroTrailerDoArquivo(totalDeLotes, totalDeDetalhes);
            listaDeRegistros.Add(registroTrailerDoArquivo);
        }
        /// <summary>
        /// Builds the V046 lots for account credits, DOC, TED, payment cheque and related credit
        /// modalities. Each payment gives a segment A and, unless NaoGerarSegmentoB is set, a
        /// segment B.
        /// </summary>
        private void AdicionaLoteERegistrosChequeCreditoContaCorrenteDocTed(ICollection<object> listaDeRegistros)
        {

            var transacoesDesseRegistro = new[] {
                EnumModalidadesDePagamentoGenerico.CreditoEmContaCorrente,
                EnumModalidadesDePagamentoGenerico.CreditoEmContaPoupanca,
                EnumModalidadesDePagamentoGenerico.DocCompe,
                EnumModalidadesDePagamentoGenerico.TedCip,
                EnumModalidadesDePagamentoGenerico.TedStr,
                EnumModalidadesDePagamentoGenerico.ChequeDeOrdemDePagamento,
                EnumModalidadesDePagamentoGenerico.CartaoSalario,
                EnumModalidadesDePagamentoGenerico.OrdemDePagamentoDeAcerto,
                EnumModalidadesDePagamentoGenerico.CreditoEmContaRealTime};
            // Filtering keeps the order of ListaDePagamentos. GroupBy keeps the order in which
            // each key is first met, so lots follow the input order within this family.
            var transacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);
            // Returning here means no header is created, so no lot number is consumed by an empty
            // family.
            if (!transacoesDePagamento.Any()) return;
            /*Agrupamento para garantir que registros do mesmo tipo de liquidção sequenciais no lote
             Pode ser um CC, outro CC, um DOC-D um DOC-C e um TED-CIP
            O agrupamento precisa estar na orderm que o layout do banco espera.
            */
            var transacoesAgrupadas = transacoesDePagamento.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.TipoDePagamento,
                c.FormaDePagamentoBancoPadraoConsolidado
            }).ToList();

            // Each distinct key gives one lot. For example, three current-account credits and one
            // TED-CIP payment give two lots, since the modality is part of the key.
            foreach (var transacaoAgrupada in transacoesAgrupadas)
            {
                var header = ObterRegistroHeaderDoLoteVersao046(transacaoAgrupada.Key.ModalidadeDePagamento, transacaoAgrupada.Key.TipoDePagamento, transacaoAgrupada.Key.FormaDePagamentoBancoPadraoConsolidado);
                listaDeRegistros.Add(header);
                // Sequence numbers restart at 1 in each lot. The quantity starts at 1 because the
                // lot header counts as a record of its lot.
                var numeroSequencialDoLote = 1;
                var quantidadeRegistrosDesseLote = 1;
                decimal somatorioDeRegistrosDoLote = 0;
                var transaoesPorAgrupamento = transacaoAgrupada.ToList();

                foreach (var transacaoDoLote in transaoesPorAgrupamento)
                {
                    // The A segment receives the lot header so it reuses that header's
                    // CodigoDoLote. It takes the current sequence number before the increments
                    // below.
                    var registroA = ObterRegistroDeSegmentoA(header, numeroSequencialDoLote, transacaoDoLote);
                    listaDeRegistros.Add(registroA);
                    quantidadeRegistrosDesseLote++;
                    numeroSequencialDoLote++;
                    // Only the payment value is summed, once per payment, whatever number of
                    // segments the payment produces.
                    somatorioDeRegistrosDoLote += transacaoDoLote.ValorDoPagamento;
                    // Skipping B also skips its increments, so the sequence number and the count
                    // stay aligned with the records actually added.
                    if (transacaoDoLote.NaoGerarSegmentoB) continue;

                    var registroB = ObterRegistroDeSegmentoB(header, numeroSequencialDoLote, transacaoDoLote);
                    listaDeRegistros.Add(registroB);
                    quantidadeRegistrosDesseLote++;
                    numeroSequencialDoLote++;
                }
                //o numero de sequencia de linhas é incrementado no trailer
                var registroTrailerDoLote = ObterRegistroTrailerDoLote(header.CodigoDoLote, quantidadeRegistrosDesseLote, somatorioDeRegistrosDoLote);
                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }
        /// <summary>
        /// Builds the V046 lots for PIX transfers. Unlike the credit family, every payment gets a
        /// segment A followed by a key-based segment B, with no flag to leave B out.
        /// </summary>
        private void AdicionaLoteERegistrosTransferenciaPix(ICollection<object> listaDeRegistros)
        {
            var transacoesDesseRegistro = new[]
            {
                EnumModalidadesDePagamentoGenerico.PixTransferenciaProprioBanco,
                EnumModalidadesDePagamentoGenerico.PixTransferenciaOutroBanco
            };
            var transacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);
            // When there are no PIX transfer payments, no header, lot number or trailer is
            // produced.
            if (!transacoesDePagamento.Any()) return;
            /*Agrupamento para garantir que registros do mesmo tipo de liquidção sequenciais no lote
             Pode ser um CC, outro CC, um DOC-D um DOC-C e um TED-CIP
            O agrupamento precisa estar na orderm que o layout do banco espera.
            */
            var transacoesAgrupadas = transacoesDePagamento.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.TipoDePagamento,
                c.FormaDePagamentoBancoPadraoConsolidado
            }).ToList();

            foreach (var transacaoAgrupada in transacoesAgrupadas)
            {
                var header = ObterRegistroHeaderDoLoteVersao046(transacaoAgrupada.Key.ModalidadeDePagamento, transacaoAgrupada.Key.TipoDePagamento, transacaoAgrupada.Key.FormaDePagamentoBancoPadraoConsolidado);
                listaDeRegistros.Add(header);
                var numeroSequencialDoLote = 1;
                var quantidadeRegistrosDesseLote = 1;
                decimal somatorioDeRegistrosDoLote = 0;
                var transaoesPorAgrupamento = transacaoAgrupada.ToList();

                foreach (var transacaoDoLote in transaoesPorAgrupamento)
                {
                    var registroA = ObterRegistroDeSegmentoA(header, numeroSequencialDoLote, transacaoDoLote);
                    listaDeRegistros.Add(registroA);
                    quantidadeRegistrosDesseLote++;
                    numeroSequencialDoLote++;
                    somatorioDeRegistrosDoLote += transacaoDoLote.ValorDoPagamento;

                    // This B carries the PIX key. Its sequence number is one past the A's, because
                    // numeroSequencialDoLote was already incremented above.
                    var registroB = ObterRegistroDeSegmentoBChavePix(header, numeroSequencialDoLote, transacaoDoLote);
                    listaDeRegistros.Add(registroB);
                    quantidadeRegistrosDesseLote++;
                    numeroSequencialDoLote++;
                }
                //o numero de sequencia de linhas é incrementado no trailer
                var registroTrailerDoLote = ObterRegistroTrailerDoLote(header.CodigoDoLote, quantidadeRegistrosDesseLote, somatorioDeRegistrosDoLote);
                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }
        /// <summary>
        /// Builds the V046 lots for payment orders made available to the payee. The A segment comes
        /// from the order-specific builder, which leaves out the payee's bank and account fields,
        /// while B follows the same NaoGerarSegmentoB rule as credits.
        /// </summary>
        private void AdicionaLoteERegistrosOrdemDePagamentoADisposicao(ICollection<object> listaDeRegistros)
        {
            var transacoesDesseRegistro = new[]
            {
                EnumModalidadesDePagamentoGenerico.OrdemDePagamentoADisposição
            };
            var transacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);
            if (!transacoesDePagamento.Any()) return;
            /*Agrupamento para garantir que registros do mesmo tipo de liquidção sequenciais no lote
             Pode ser um CC, outro CC, um DOC-D um DOC-C e um TED-CIP
            O agrupamento precisa estar na orderm que o layout do banco espera.
            */
            var transacoesAgrupadas = transacoesDePagamento.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.TipoDePagamento,
                c.FormaDePagamentoBancoPadraoConsolidado
            }).ToList();

            foreach (var transacaoAgrupada in transacoesAgrupadas)
            {
                var header = ObterRegistroHeaderDoLoteVersao046(transacaoAgrupada.Key.ModalidadeDePagamento, transacaoAgrupada.Key.TipoDePagamento, transacaoAgrupada.Key.FormaDePagamentoBancoPadraoConsolidado);
                listaDeRegistros.Add(header);
                var numeroSequencialDoLote = 1;
                var quantidadeRegistrosDesseLote = 1;
                decimal somatorioDeRegistrosDoLote = 0;
                var transaoesPorAgrupamento = transacaoAgrupada.ToList();

                foreach (var transacaoDoLote in transaoesPorAgrupamento)
                {
                    var registroA = ObterRegistroDeSegmentoAOrdemDePagamentoADisposicao(header, numeroSequencialDoLote, transacaoDoLote);
                    listaDeRegistros.Add(registroA);
                    quantidadeRegistrosDesseLote++;
                    numeroSequencialDoLote++;
                    somatorioDeRegistrosDoLote += transacaoDoLote.ValorDoPagamento;
                    // Same B rule as the credit family: when B is skipped, the next payment's A
                    // takes the following sequence number directly.
                    if (transacaoDoLote.NaoGerarSegmentoB) continue;

                    var registroB = ObterRegistroDeSegmentoB(header, numeroSequencialDoLote, transacaoDoLote);
                    listaDeRegistros.Add(registroB);
                    quantidadeRegistrosDesseLote++;
                    numeroSequencialDoLote++;
                }
                //o numero de sequencia de linhas é incrementado no trailer
                var registroTrailerDoLote = ObterRegistroTrailerDoLote(header.CodigoDoLote, quantidadeRegistrosDesseLote, somatorioDeRegistrosDoLote);
                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }
        /// <summary>
        /// Builds the V040 lots for bank slips of the same bank and of other banks. Each payment is
        /// written as a segment J, optionally followed by a J52.
        /// </summary>
        private void AdicioneLoteERegistrosTitulosBancarios(ICollection<object> listaDeRegistros)
        {
            var transacoesDesseRegistro = new[]
            {
                EnumModalidadesDePagamentoGenerico.TituloBancarioProprioBanco,
                EnumModalidadesDePagamentoGenerico.TituloBancarioTerceiros
            };
            var transacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);
            if (!transacoesDePagamento.Any()) return;
            /*Agrupamento para garantir que registros do mesmo tipo de liquidção sequenciais no lote
             Pode ser um CC, outro CC, um DOC-D um DOC-C e um TED-CIP
            O agrupamento precisa estar na orderm que o layout do banco espera.
            */
            var transacoesAgrupadas = transacoesDePagamento.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.TipoDePagamento,
                c.FormaDePagamentoBancoPadraoConsolidado
            }).ToList();

            foreach (var transacaoAgrupada in transacoesAgrupadas)
            {
                // Bank slip lots use the V040 header, which is the header type the J builder
                // accepts.
                var header = ObterRegistroHeaderDoLoteVersaoV040(transacaoAgrupada.Key.ModalidadeDePagamento, transacaoAgrupada.Key.TipoDePagamento, transacaoAgrupada.Key.FormaDePagamentoBancoPadraoConsolidado);
                listaDeRegistros.Add(header);
                var numeroSequencialDoLote = 1;
                var quantidadeRegistrosDesseLote = 1;
                decimal somatorioDeRegistrosDoLote = 0;
                var transaoesPorAgrupamento = transacaoAgrupada.ToList();

                foreach (var transacaoDoLote in transaoesPorAgrupamento)
                {
                    var registroJ = ObterRegistroDeSegmentoJ(header, numeroSequencialDoLote, transacaoDoLote);
                    listaDeRegistros.Add(registroJ);
                    quantidadeRegistrosDesseLote++;
                    numeroSequencialDoLote++;
                    somatorioDeRegistrosDoLote += transacaoDoLote.ValorDoPagamento;
                    // A J52 is written only when NaoGerarSegmentoJ52 is false and the debit
                    // account's bank code differs from the literal "084". In either skip case the
                    // J stands alone and the counters advance once, for the J only.
                    if (transacaoDoLote.NaoGerarSegmentoJ52) continue;
                    if (ContaCorrente.CodigoDoBanco == "084")
                    {
                        continue;
                    }

                    // The J52 takes its lot number from the J just built, and its sequence number
                    // is the J's plus 1, which equals numeroSequencialDoLote at this point.
                    var registroJ52 = ObterRegistroJ52(transacaoDoLote, registroJ);
                    listaDeRegistros.Add(registroJ52);
                    quantidadeRegistrosDesseLote++;
                    numeroSequencialDoLote++;
                }
                //o numero de sequencia de linhas é incrementado no trailer
                var registroTrailerDoLote = ObterRegistroTrailerDoLote(header.CodigoDoLote, quantidadeRegistrosDesseLote, somatorioDeRegistrosDoLote);
                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }
        /// <summary>
        /// Builds the V040 lots for PIX QR code payments: a segment J, then, unless
        /// NaoGerarSegmentoJ52 is set, a J52 PIX record carrying the link and TxId. The bank code
        /// check of the bank slip family does not apply here.
        /// </summary>
        private void AdicioneLoteERegistrosQrCodePix(ICollection<object> listaDeRegistros)
        {
            var transacoesDesseRegistro = new[]
            {
                EnumModalidadesDePagamentoGenerico.PixQrCodeProprioBanco,
                EnumModalidadesDePagamentoGenerico.PixQrCodeOutroBanco
            };
            var transacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);
            if (!transacoesDePagamento.Any()) return;

            var transacoesAgrupadas = transacoesDePagamento.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.TipoDePagamento,
                c.FormaDePagamentoBancoPadraoConsolidado
            }).ToList();

            foreach (var transacaoAgrupada in transacoesAgrupadas)
            {
                // QR code lots also use the V040 header, because both the J builder and the J52
                // PIX builder take that type.
                var header = ObterRegistroHeaderDoLoteVersaoV040(transacaoAgrupada.Key.ModalidadeDePagamento, transacaoAgrupada.Key.TipoDePagamento, transacaoAgrupada.Key.FormaDePagamentoBancoPadraoConsolidado);
                listaDeRegistros.Add(header);
                var numeroSequencialDoLote = 1;
                var quantidadeRegistrosDesseLote = 1;
                decimal somatorioDeRegistrosDoLote = 0;
                var transaoesPorAgrupamento = transacaoAgrupada.ToList();

                foreach (var transacaoDoLote in transaoesPorAgrupamento)
                {
                    var registroJ = ObterRegistroDeSegmentoJ(header, numeroSequencialDoLote, transacaoDoLote);
                    listaDeRegistros.Add(registroJ);
                    quantidadeRegistrosDesseLote++;
                    numeroSequencialDoLote++;
                    somatorioDeRegistrosDoLote += transacaoDoLote.ValorDoPagamento;
                    if (transacaoDoLote.NaoGerarSegmentoJ52) continue;

                    // Unlike the bank slip family, the J52 PIX gets its sequence number from the
                    // loop counter rather than from the J record. The two values are the same
                    // here.
                    var registroJ52Pix = ObterRegistroDeSegmentoJPixQrCode(header, numeroSequencialDoLote, transacaoDoLote);
                    listaDeRegistros.Add(registroJ52Pix);
                    quantidadeRegistrosDesseLote++;
                    numeroSequencialDoLote++;
                }
                //o numero de sequencia de linhas é incrementado no trailer
                var registroTrailerDoLote = ObterRegistroTrailerDoLote(header.CodigoDoLote, quantidadeRegistrosDesseLote, somatorioDeRegistrosDoLote);
                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }
        /// <summary>
        /// Builds the V012 lots for utility payments, with one segment O per payment. The grouping
        /// key also holds SegmentoDeBoleto, so bills of different segments go to separate lots, and
        /// the header uses that segment to pick the service type.
        /// </summary>
        private void AdicioneLoteERegistrosPagamentoConcessionarias(List<object> listaDeRegistros)
        {
            var transacoesDesseRegistro = new[]
            {
                EnumModalidadesDePagamentoGenerico.PagamentoDeConcessionarias
            };
            var transacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);
            if (!transacoesDePagamento.Any()) return;
            var transacoesAgrupadas = transacoesDePagamento.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.TipoDePagamento,
                c.SegmentoDeBoleto,
                c.FormaDePagamentoBancoPadraoConsolidado
            }).ToList();

            foreach (var transacaoAgrupada in transacoesAgrupadas)
            {
                // The V012 header takes four key parts, including the bill segment, which the V046
                // and V040 headers do not receive.
                var header = ObterRegistroHeaderDoLoteVersaoV012(transacaoAgrupada.Key.ModalidadeDePagamento, transacaoAgrupada.Key.TipoDePagamento, transacaoAgrupada.Key.SegmentoDeBoleto, transacaoAgrupada.Key.FormaDePagamentoBancoPadraoConsolidado);
                listaDeRegistros.Add(header);
                var numeroSequencialDoLote = 1;
                var quantidadeRegistrosDesseLote = 1;
                decimal somatorioDeRegistrosDoLote = 0;
                var transaoesPorAgrupamento = transacaoAgrupada.ToList();

                foreach (var transacaoDoLote in transaoesPorAgrupamento)
                {
                    var registroO = ObterRegistroDeSegmentoO(header, numeroSequencialDoLote, transacaoDoLote);
                    listaDeRegistros.Add(registroO);
                    quantidadeRegistrosDesseLote++;
                    numeroSequencialDoLote++;
                    somatorioDeRegistrosDoLote += transacaoDoLote.ValorDoPagamento;
                }
                //o numero de sequencia de linhas é incrementado no trailer
                var registroTrailerDoLote = ObterRegistroTrailerDoLote(header.CodigoDoLote, quantidadeRegistrosDesseLote, somatorioDeRegistrosDoLote);
                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }
        /// <summary>
        /// Builds the V012 lots for tax modalities paid with a bar code, one segment O each.
        /// Grouping uses modality, payment type, bill segment and consolidated form.
        /// </summary>
        private void AdicioneLoteERegistrosTributosComCodigoDeBarrasSegmentoO(List<object> listaDeRegistros)
        {
            var transacoesDesseRegistro = new[]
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
            var transacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);
            if (!transacoesDePagamento.Any()) return;
            var transacoesAgrupadas = transacoesDePagamento.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.TipoDePagamento,
                c.SegmentoDeBoleto,
                c.FormaDePagamentoBancoPadraoConsolidado
            }).ToList();

            foreach (var transacaoAgrupada in transacoesAgrupadas)
            {
                var header = ObterRegistroHeaderDoLoteVersaoV012(transacaoAgrupada.Key.ModalidadeDePagamento, transacaoAgrupada.Key.TipoDePagamento, transacaoAgrupada.Key.SegmentoDeBoleto, transacaoAgrupada.Key.FormaDePagamentoBancoPadraoConsolidado);
                listaDeRegistros.Add(header);
                var numeroSequencialDoLote = 1;
                var quantidadeRegistrosDesseLote = 1;
                decimal somatorioDeRegistrosDoLote = 0;
                var transaoesPorAgrupamento = transacaoAgrupada.ToList();

                foreach (var transacaoDoLote in transaoesPorAgrupamento)
                {
                    var registroO = ObterRegistroDeSegmentoO(header, numeroSequencialDoLote, transacaoDoLote);
                    listaDeRegistros.Add(registroO);
                    quantidadeRegistrosDesseLote++;
                    numeroSequencialDoLote++;
                    somatorioDeRegistrosDoLote += transacaoDoLote.ValorDoPagamento;
                }
                //o numero de sequencia de linhas é incrementado no trailer
                var registroTrailerDoLote = ObterRegistroTrailerDoLote(header.CodigoDoLote, quantidadeRegistrosDesseLote, somatorioDeRegistrosDoLote);
                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }
        /// <summary>
        /// Builds the V012 lots for FGTS. Each payment takes two records, a segment O and a segment
        /// W with the FGTS composition, so a lot with 3 payments reports 1 + 6 + 1 = 8 records.
        /// </summary>
        private void AdicioneLoteERegistrosTributosComCodigoDeBarrasFgts(List<object> listaDeRegistros)
        {
            var transacoesDesseRegistro = new[]
            {
                EnumModalidadesDePagamentoGenerico.Fgts
            };
            var transacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);
            if (!transacoesDePagamento.Any()) return;
            // FGTS has its own family even though its modality maps to the same bar code form as
            // other taxes, because each payment needs a W segment after its O.
            var transacoesAgrupadas = transacoesDePagamento.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.TipoDePagamento,
                c.SegmentoDeBoleto,
                c.FormaDePagamentoBancoPadraoConsolidado
            }).ToList();

            foreach (var transacaoAgrupada in transacoesAgrupadas)
            {
                var header = ObterRegistroHeaderDoLoteVersaoV012(transacaoAgrupada.Key.ModalidadeDePagamento, transacaoAgrupada.Key.TipoDePagamento, transacaoAgrupada.Key.SegmentoDeBoleto, transacaoAgrupada.Key.FormaDePagamentoBancoPadraoConsolidado);
                listaDeRegistros.Add(header);
                var numeroSequencialDoLote = 1;
                var quantidadeRegistrosDesseLote = 1;
                decimal somatorioDeRegistrosDoLote = 0;
                var transaoesPorAgrupamento = transacaoAgrupada.ToList();

                foreach (var transacaoDoLote in transaoesPorAgrupamento)
                {
                    var registroO = ObterRegistroDeSegmentoO(header, numeroSequencialDoLote, transacaoDoLote);
                    listaDeRegistros.Add(registroO);
                    quantidadeRegistrosDesseLote++;
                    numeroSequencialDoLote++;
                    // The W follows its O immediately and takes the next sequence number. The
                    // value is summed once per payment, after both records.
                    var registroW = ObterComposicaoFgtsGfip(header, numeroSequencialDoLote, transacaoDoLote);
                    listaDeRegistros.Add(registroW);
                    quantidadeRegistrosDesseLote++;
                    numeroSequencialDoLote++;

                    somatorioDeRegistrosDoLote += transacaoDoLote.ValorDoPagamento;
                }
                //o numero de sequencia de linhas é incrementado no trailer
                var registroTrailerDoLote = ObterRegistroTrailerDoLote(header.CodigoDoLote, quantidadeRegistrosDesseLote, somatorioDeRegistrosDoLote);
                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }
        /// <summary>
        /// Builds the V012 lots for normal DARF without bar code, one segment N2 per payment
        /// carrying the tax data.
        /// </summary>
        private void AdicioneLoteERegistrosTributosSemCodigoDeBarrasN2DarfNormal(List<object> listaDeRegistros)
        {
            var transacoesDesseRegistro = new[]
            {
                EnumModalidadesDePagamentoGenerico.DarfNormal
            };
            var transacoesDePagamento = FiltrarModalidadeDeTransacoesDePagamento(transacoesDesseRegistro);
            if (!transacoesDePagamento.Any()) return;
            var transacoesAgrupadas = transacoesDePagamento.GroupBy(c => new
            {
                c.ModalidadeDePagamento,
                c.TipoDePagamento,
                c.SegmentoDeBoleto,
                c.FormaDePagamentoBancoPadraoConsolidado
            }).ToList();

            foreach (var transacaoAgrupada in transacoesAgrupadas)
            {
                var header = ObterRegistroHeaderDoLoteVersaoV012(transacaoAgrupada.Key.ModalidadeDePagamento, transacaoAgrupada.Key.TipoDePagamento, transacaoAgrupada.Key.SegmentoDeBoleto, transacaoAgrupada.Key.FormaDePagamentoBancoPadraoConsolidado);
                listaDeRegistros.Add(header);
                var numeroSequencialDoLote = 1;
                var quantidadeRegistrosDesseLote = 1;
                decimal somatorioDeRegistrosDoLote = 0;
                var transaoesPorAgrupamento = transacaoAgrupada.ToList();

                foreach (var transacaoDoLote in transaoesPorAgrupamento)
                {
                    // In this family N2 takes the place of segment O, and no second segment is
                    // written per payment.
                    var registroN2 = ObterRegistroDeSegmentoN2Darf(header, numeroSequencialDoLote, transacaoDoLote);
                    listaDeRegistros.Add(registroN2);
                    quantidadeRegistrosDesseLote++;
                    numeroSequencialDoLote++;

                    somatorioDeRegistrosDoLote += transacaoDoLote.ValorDoPagamento;
                }
                //o numero de sequencia de linhas é incrementado no trailer
                var registroTrailerDoLote = ObterRegistroTrailerDoLote(header.CodigoDoLote, quantidadeRegistrosDesseLote, somatorioDeRegistrosDoLote);
                listaDeRegistros.Add(registroTrailerDoLote);
            }
        }
        /// <summary>
        /// Builds the file header entirely from the debit account and its payer (Sacado). Texts are
        /// uppercased and accent-stripped, and the inscription, agency and account fields pass
        /// through RemovaSimbolos and RemovaEspacos. SequenciaNsa is NumeroDaRemessa as text, and
        /// the same DataEHoraDaRemessa value feeds both the date field and the hour field.
        /// </summary>
        private BtgPag240PixHeaderArquivo ObterRegistroHeaderArquivo()
        {
            return new BtgPag240PixHeaderArquivo
            {
                CodigoDoBanco = this.ContaCorrente.CodigoDoBanco,
                NomeDoBanco = this.ContaCorrente.NomeDoBanco.EmMaiusculo().RemoverAcentos(),
                TipoDaInscricaoDaEmpresa = ObterTipoDeInscricao(this.ContaCorrente.Sacado.TipoDeInscricao),
                NumeroDaInscricaoDaEmpresa = this.ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos().RemovaEspacos(),
                Agencia = this.ContaCorrente.NumeroDaConta.NumeroDaAgencia.RemovaSimbolos().RemovaEspacos(),
                DigitoDaAgencia = this.ContaCorrente.NumeroDaConta.DigitoVerificadorDaAgencia.RemovaSimbolos().RemovaEspacos(),
                Conta = this.ContaCorrente.NumeroDaConta.NumeroDaConta.RemovaSimbolos().RemovaEspacos(),
                DigitoDaConta = this.ContaCorrente.NumeroDaConta.DigitoVerificadorDaConta.RemovaSimbolos().RemovaEspacos(),
                NomeDaEmpresa = this.ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                CodigoDoArquivoRemessaRetorno = ((int)EnumTipoDeArquivo.Remessa).ToString(),
                SequenciaNsa = this.ContaCorrente.NumeroDaRemessa.ToString(),
                DataDeGeracao = this.ContaCorrente.DataEHoraDaRemessa,
                HoraDaGeracao = this.ContaCorrente.DataEHoraDaRemessa,
                CodigoDoConvenio = this.ContaCorrente.NumeroDoConvenio
            };
        }
        /// <summary>
        /// Builds the header for V046 lots. Each call consumes a lot number, so it must run once
        /// per lot and before the details that copy CodigoDoLote. The service type is derived with
        /// UsoExclusivoDoBanco as the segment, so a supplier payment here maps to Fornecedores. The
        /// nullable form of payment is cast to int.
        /// </summary>
        private BtgPag240PixHeaderDoLoteV046 ObterRegistroHeaderDoLoteVersao046(EnumModalidadesDePagamentoGenerico modalidadesDePagamento, EnumTipoDePagamentoGenerico tipoDePagamentoGenerico, EnumFormaDePagamentoBancoPadraoConsolidado formaDePagamentoBancoPadraoConsolidado)
        {
            return new BtgPag240PixHeaderDoLoteV046
            {
                CodigoDoBanco = this.ContaCorrente.CodigoDoBanco,
                CodigoDoLote = ObterProximoNumeroDeLoteDeServico(),
                TipoDeOperacao = "C",
                TipoDeServico = (int)ConverterParaTipoDePagamento(tipoDePagamentoGenerico, EnumSegmentoDeBoletoGenerico.UsoExclusivoDoBanco),
                FormaDePagamento = (int)ConverterParaLancamento(modalidadesDePagamento, formaDePagamentoBancoPadraoConsolidado),
                TipoDaInscricaoDaEmpresa = ObterTipoDeInscricao(this.ContaCorrente.Sacado.TipoDeInscricao),
                NumeroDaInscricaoDaEmpresa = this.ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos().EmMaiusculo(),
                Agencia = this.ContaCorrente.NumeroDaConta.NumeroDaAgencia.RemovaSimbolos(),
                DigitoDaAgencia = this.ContaCorrente.NumeroDaConta.DigitoVerificadorDaAgencia,
                Conta = this.ContaCorrente.NumeroDaConta.NumeroDaConta.RemovaSimbolos(),
                DigitoDaConta = this.ContaCorrente.NumeroDaConta.DigitoVerificadorDaConta,
                DigitoAgenciaEConta = this.ContaCorrente.NumeroDaConta.DigitoVerificadorDaAgenciaEConta,
                NomeDaEmpresa = this.ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                EnderecoDaEmpresa = this.ContaCorrente.Sacado.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Complemento = this.ContaCorrente.Sacado.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),

                Cep = this.ContaCorrente.Sacado.Cep.RemovaSimbolos().RemovaEspacos(),

                Numero = this.ContaCorrente.Sacado.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Cidade = this.ContaCorrente.Sacado.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Estado = this.ContaCorrente.Sacado.Uf.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                CodigoDoConvenio = this.ContaCorrente.NumeroDoConvenio
            };
        }
        /// <summary>
        /// Builds segment A for credits, DOC, TED and PIX transfers. Payee bank and account come
        /// from ContaFavorecido, and the name comes from Cedente. Camara, FinalidadeDoc and
        /// FinalidadeTed are empty unless the payment's converted form is DOC or TED.
        /// FinalidadeComplementar is computed for every payment, so
        /// FinalidadeDocTedTransferenciaPorBanco is split even for plain credits.
        /// </summary>
        private BtgPag240PixSegmentoA ObterRegistroDeSegmentoA(BtgPag240PixHeaderDoLoteV046 headerDoLote, int numeroSequencialDoLote, TransacaoDePagamento transacaoDePagamento)
        {
            return new BtgPag240PixSegmentoA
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
                DataDoPagamento = transacaoDePagamento.DataDePagamento,
                ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,
                Camara = this.ObterCamaraCompensadoraParaDocTed(transacaoDePagamento),
                FinalidadeDoc = this.ObterFinalidadeDoc(transacaoDePagamento),
                FinalidadeTed = this.ObterFinalidadeTed(transacaoDePagamento),
                FinalidadeComplementar = this.ObterFinalidadeComplementar(transacaoDePagamento)
            };
    }
        /// <summary>
        /// Builds segment B with the payee's inscription and address. The inscription and its type
        /// come from the third party when BeneficiarioTerceiro is set, and otherwise from Cedente.
        /// The due date is written as ddMMyyyy text, and the discount, rebate, interest, fine and
        /// document values are copied unchanged.
        /// </summary>
        private BtgPag240PixSegmentoB ObterRegistroDeSegmentoB(BtgPag240PixHeaderDoLoteV046 headerDoLote, int numeroSequencialDoLote, TransacaoDePagamento transacaoDePagamento)
        {
            var tipoDaInscricaoDoFavorecido = this.ObterTipoInscricaoFavorecido(transacaoDePagamento);
            var inscricaoDoFavorecido = ObterInscricaoDoFavorecido(transacaoDePagamento);

            return new BtgPag240PixSegmentoB
            {
                CodigoDoBanco = ContaCorrente.CodigoDoBanco,
                CodigoDoLote = headerDoLote.CodigoDoLote,
                NumeroSequencialDoRegistro = numeroSequencialDoLote,
                TipoDaInscricaoDaEmpresa = tipoDaInscricaoDoFavorecido,                
                NumerodaInscricaoDoFavorecido = inscricaoDoFavorecido,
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
                ValorDoDocumento = transacaoDePagamento.ValorDoDocumento
            };
        }
        /// <summary>
        /// Builds the segment B variant for PIX transfers. The key type is written as a two-digit
        /// number (3 becomes "03"), and TxIdPix goes to Informacao10 first. PreecherInformacoesPix
        /// then places the key itself and may clear Informacao10, so that call must stay after the
        /// initializer.
        /// </summary>
        private BtgPag240PixSegmentoBChavePix ObterRegistroDeSegmentoBChavePix(BtgPag240PixHeaderDoLoteV046 headerDoLote, int numeroSequencialDoLote, TransacaoDePagamento transacaoDePagamento)
        {
            var tipoDaInscricaoDoFavorecido = this.ObterTipoInscricaoFavorecido(transacaoDePagamento);
            var inscricaoDoFavorecido = ObterInscricaoDoFavorecido(transacaoDePagamento);

            var segmentoBChavePix = new BtgPag240PixSegmentoBChavePix
            {
                CodigoDoBanco = ContaCorrente.CodigoDoBanco,
                CodigoDoLote = headerDoLote.CodigoDoLote,
                NumeroSequencialDoRegistro = numeroSequencialDoLote,
                TipoDaInscricaoDaEmpresa = tipoDaInscricaoDoFavorecido,
                NumerodaInscricaoDoFavorecido = inscricaoDoFavorecido,

                TipoChavePix = ((int)transacaoDePagamento.TipoChavePix).ToString("00"),

                Informacao10 = transacaoDePagamento.TxIdPix
            };
            PreecherInformacoesPix(transacaoDePagamento, segmentoBChavePix);
            return segmentoBChavePix;
        }
        /// <summary>
        /// Chooses the field for the key by its type. Phone keys pass through RemoveCharacter with
        /// "()-.," and then NoSpaces. E-mail and random keys go unchanged to Informacao12, and
        /// CPF/CNPJ keys go to Informacao11 after RemovaSimbolos and NoSpaces.
        /// </summary>
        private static void PreecherInformacoesPix(TransacaoDePagamento transacaoDePagamento, BtgPag240PixSegmentoBChavePix segmentoBChavePix)
        {
            switch (transacaoDePagamento.TipoChavePix)
            {
                case TipoChavePixEnum.ChaveTelefone:
                    segmentoBChavePix.Informacao12 = transacaoDePagamento.ChavePix?.RemoveCharacter("()-.,", "").NoSpaces();
                    break;
                case TipoChavePixEnum.ChaveEmail:
                case TipoChavePixEnum.ChaveAleatoria:
                    segmentoBChavePix.Informacao12 = transacaoDePagamento.ChavePix;
                    break;
                case TipoChavePixEnum.ChaveCpfCnpj:
                    segmentoBChavePix.Informacao11 = transacaoDePagamento.ChavePix?.RemovaSimbolos().NoSpaces();
                    break;
                default:
                    // Any other key type falls back to the bank-details key code and clears all
                    // three information fields, including the TxId set by the caller's
                    // initializer.
                    segmentoBChavePix.TipoChavePix = ((int)TipoChavePixEnum.ChaveDadosBancarios).ToString("00");
                    segmentoBChavePix.Informacao12 = segmentoBChavePix.Informacao11 = segmentoBChavePix.Informacao10 = string.Empty;
                    break;
            }
        }
        /// <summary>
        /// Builds segment A for payment orders. It matches the credit segment A except that no
        /// payee bank, agency or account fields are set, so they keep the record class defaults.
        /// </summary>
        private BtgPag240PixSegmentoA ObterRegistroDeSegmentoAOrdemDePagamentoADisposicao(BtgPag240PixHeaderDoLoteV046 headerDoLote, int numeroSequencialDoLote, TransacaoDePagamento transacaoDePagamento)
        {
            return new BtgPag240PixSegmentoA
            {
                CodigoDoBanco = ContaCorrente.CodigoDoBanco,
                CodigoDoLote = headerDoLote.CodigoDoLote,
                NumeroSequencialDoRegistro = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento).ToString(),
                InstrucaoParaMovimento = ConverterParaCodigoDeInstrucaoDeMovimento(transacaoDePagamento.CodigoDeInstrucaoDeMovimento),
                NomeDoFavorecido = transacaoDePagamento.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                SeuNumero = transacaoDePagamento.SeuNumero.RemovaSimbolos().EmMaiusculo(),
                DataDoPagamento = transacaoDePagamento.DataDePagamento,
                ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,
                Camara = this.ObterCamaraCompensadoraParaDocTed(transacaoDePagamento),
                FinalidadeDoc = this.ObterFinalidadeDoc(transacaoDePagamento),
                FinalidadeTed = this.ObterFinalidadeTed(transacaoDePagamento),
                FinalidadeComplementar = this.ObterFinalidadeComplementar(transacaoDePagamento)
            };
        }
        /// <summary>
        /// Builds the header for bank slip and PIX QR code lots. Unlike V046, the agency, account
        /// and digit fields all pass through RemovaSimbolos. Each call consumes one lot number, and
        /// the service type is mapped with UsoExclusivoDoBanco as the segment.
        /// </summary>
        private BtgPag240PixHeaderDoLoteV040 ObterRegistroHeaderDoLoteVersaoV040(EnumModalidadesDePagamentoGenerico modalidadeDePagamento, EnumTipoDePagamentoGenerico tipoDePagamento, EnumFormaDePagamentoBancoPadraoConsolidado formaDePagamentoBancoPadraoConsolidado)
        {
            return new BtgPag240PixHeaderDoLoteV040
            {
                CodigoDoBanco = ContaCorrente.CodigoDoBanco,
                CodigoDoLote = this.ObterProximoNumeroDeLoteDeServico(),
                TipoDeOperacao = "C",
                TipoDeServico = (int)this.ConverterParaTipoDePagamento(tipoDePagamento, EnumSegmentoDeBoletoGenerico.UsoExclusivoDoBanco),
                FormaDePagamento = (int)this.ConverterParaLancamento(modalidadeDePagamento, formaDePagamentoBancoPadraoConsolidado),
                TipoDaInscricaoDaEmpresa = this.ObterTipoDeInscricao(ContaCorrente.Sacado.TipoDeInscricao),
                NumeroDaInscricaoDaEmpresa = ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos().EmMaiusculo(),
                Agencia = ContaCorrente.NumeroDaConta.NumeroDaAgencia.RemovaSimbolos(),
                DigitoDaAgencia = ContaCorrente.NumeroDaConta.DigitoVerificadorDaAgencia.RemovaSimbolos(),
                Conta = ContaCorrente.NumeroDaConta.NumeroDaConta.RemovaSimbolos(),
                DigitoDaConta = ContaCorrente.NumeroDaConta.DigitoVerificadorDaConta.RemovaSimbolos(),
                DigitoAgenciaEConta = ContaCorrente.NumeroDaConta.DigitoVerificadorDaAgenciaEConta.RemovaSimbolos(),
                NomeDaEmpresa = ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                EnderecoDaEmpresa = ContaCorrente.Sacado.Endereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Complemento = ContaCorrente.Sacado.ComplementoDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),

                Cep = ContaCorrente.Sacado.Cep.RemovaSimbolos().RemovaEspacos(),

                Numero = ContaCorrente.Sacado.NumeroDoEndereco.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Cidade = ContaCorrente.Sacado.Cidade.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                Estado = ContaCorrente.Sacado.Uf.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                CodigoDoConvenio = ContaCorrente.NumeroDoConvenio
            };
        }
        /// <summary>
        /// Builds segment J. ValorDoTitulo is the document value, discount and rebate are summed
        /// into one field, and fine plus interest into another; for example, a discount of 10.00
        /// and a rebate of 2.50 give 12.50. The bar code is cleaned with RemovaSimbolos and
        /// uppercased.
        /// </summary>
        private BtgPag240PixSegmentoJ ObterRegistroDeSegmentoJ(BtgPag240PixHeaderDoLoteV040 headerDoLote, int numeroSequencialDoLote, TransacaoDePagamento transacaoDePagamento)
        {
            return new BtgPag240PixSegmentoJ
            {
                CodigoDoBanco = ContaCorrente.CodigoDoBanco,
                CodigoDoLote = headerDoLote.CodigoDoLote,
                NumeroSequencialDoRegistro = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento).ToString(),
                InstrucaoParaMovimento = ConverterParaCodigoDeInstrucaoDeMovimento(transacaoDePagamento.CodigoDeInstrucaoDeMovimento),
                CodigoDeBarras = transacaoDePagamento.CodigoDeBarras.RemovaSimbolos().EmMaiusculo(),
                NomeDoFavorecido = transacaoDePagamento.Cedente.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                DataDeVencimento = transacaoDePagamento.DataDeVencimento,
                ValorDoTitulo = transacaoDePagamento.ValorDoDocumento,
                ValorDoDescontoMaisAbatimento = transacaoDePagamento.ValorDoDesconto + transacaoDePagamento.ValorDoAbatimento,
                ValorDoAcrescimo = transacaoDePagamento.ValorDaMulta + transacaoDePagamento.ValorDaMora,
                DataDoPagamento = transacaoDePagamento.DataDePagamento,
                ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,
                SeuNumero = transacaoDePagamento.SeuNumero.RemovaSimbolos().EmMaiusculo()
            };
        }
        /// <summary>
        /// Builds the J52 that follows a J. The lot and movement code are copied from that J, the
        /// sequence number is the J's plus 1, and the payer is the debit account's Sacado. The
        /// drawer fields carry data only for third-party beneficiaries; otherwise the type is "0"
        /// and the name and number are null.
        /// </summary>
        private object ObterRegistroJ52(TransacaoDePagamento transacaoDePagamento, BtgPag240PixSegmentoJ detalheSegmentoJ)
        {
            var tipoDeInscricaoSacador = ObterTipoInscricaoSacador(transacaoDePagamento);
            var numeroDeInscricaoSacador = ObterNumeroDeInscricaoDoSacadorJ52(transacaoDePagamento);
            var tipoDeInscricaoBeneficiario = ObterTipoInscricaoFavorecido(transacaoDePagamento);

            return new BtgPag240PixSegmentoJ52
            {
                CodigoDoBanco = ContaCorrente.CodigoDoBanco,
                CodigoDoLote = detalheSegmentoJ.CodigoDoLote,
                NumeroSequencialDoRegistro = detalheSegmentoJ.NumeroSequencialDoRegistro + 1,
                CodigodeMovimentoDeRemessa = detalheSegmentoJ.TipoDeMovimento,
                TipoDeInscricaoDoPagador = ObterTipoDeInscricao(ContaCorrente.Sacado.TipoDeInscricao),
                NumeroDeInscricaoDoPagador = ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos(),
                NomeDoPagador = ContaCorrente.Sacado.Nome.EmMaiusculo().RemoverAcentos().RemovaSimbolos(),
                TipoDeInscricaoDoBeneficiario = tipoDeInscricaoBeneficiario,
                NumeroDeInscricaoDoBeneficiario = ObterNumeroDeInscricaoDoBeneficiarioJ52(transacaoDePagamento),
                NomeDoBeneficiario = this.ObterNomeDoBeneficiarioJ52(transacaoDePagamento),
                TipoDeInscricaoDoSacador = tipoDeInscricaoSacador.ToString(),
                NumeroDeInscricaoDoSacador = numeroDeInscricaoSacador,
                NomeDoSacador = ObterNomeDoSacadorJ52(transacaoDePagamento)
            };
        }
        /// <summary>
        /// Builds the J52 for PIX QR code. Payer and beneficiary inscriptions are filled as in the
        /// plain J52, plus the link after ObterChavePix and TxIdPix. TipoDeMovimento here is the
        /// int from ConverterParaTipoDeMovimento, not its text.
        /// </summary>
        private BtgPag240PixSegmentoJ52Pix ObterRegistroDeSegmentoJPixQrCode(BtgPag240PixHeaderDoLoteV040 headerDoLote, int numeroSequencialDoLote, TransacaoDePagamento transacaoDePagamento)
        {
            var tipoDaInscricaoDoFavorecido = this.ObterTipoInscricaoFavorecido(transacaoDePagamento);

            return new BtgPag240PixSegmentoJ52Pix
            {
                CodigoDoBanco = ContaCorrente.CodigoDoBanco,
                CodigoDoLote = headerDoLote.CodigoDoLote,
                NumeroSequencialDoRegistro = numeroSequencialDoLote,
                TipoDeMovimento = this.ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                TipoDeInscricaoDoPagador = ObterTipoDeInscricao(ContaCorrente.Sacado.TipoDeInscricao),
                NumeroDeInscricaoDoPagador = ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos(),
                TipoDeInscricaoDoBeneficiario = tipoDaInscricaoDoFavorecido,

                NumeroDeInscricaoDoBeneficiario = ObterNumeroDeInscricaoDoBeneficiarioJ52(transacaoDePagamento),
                NomeDoBeneficiario = this.ObterNomeDoBeneficiarioJ52(transacaoDePagamento),
                LinkUrlPix = transacaoDePagamento.LinkUrlPix.ObterChavePix(),
                TxId = transacaoDePagamento.TxIdPix
            };
        }
        /// <summary>
        /// Builds the header for utility and tax lots. The bill segment from the grouping key
        /// reaches ConverterParaTipoDePagamento, so a supplier payment with an energy, telecom or
        /// sanitation segment gets the concessionaires service type. The state passes only through
        /// RemovaSimbolos.
        /// </summary>
        private BtgPag240PixHeaderDoLoteV012 ObterRegistroHeaderDoLoteVersaoV012(EnumModalidadesDePagamentoGenerico modalidadesDePagamento, EnumTipoDePagamentoGenerico tipoDePagamentoGenerico, EnumSegmentoDeBoletoGenerico segmentoDeBoletoGenerico, EnumFormaDePagamentoBancoPadraoConsolidado formaDePagamentoBancoPadraoConsolidado)
        {
            return new BtgPag240PixHeaderDoLoteV012
            {
                CodigoDoBanco = ContaCorrente.CodigoDoBanco,
                CodigoDoLote = this.ObterProximoNumeroDeLoteDeServico(),
                TipoDeOperacao = "C",
                TipoDeServico = (int)this.ConverterParaTipoDePagamento(tipoDePagamentoGenerico, segmentoDeBoletoGenerico),
                FormaDePagamento = (int)ConverterParaLancamento(modalidadesDePagamento, formaDePagamentoBancoPadraoConsolidado),
                TipoDaInscricaoDaEmpresa = ObterTipoDeInscricao(ContaCorrente.Sacado.TipoDeInscricao),
                NumeroDaInscricaoDaEmpresa = ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos().EmMaiusculo(),
                Agencia = ContaCorrente.NumeroDaConta.NumeroDaAgencia.RemovaSimbolos(),
                DigitoDaAgencia = ContaCorrente.NumeroDaConta.DigitoVerificadorDaAgencia.RemovaSimbolos(),
                Conta = ContaCorrente.NumeroDaConta.NumeroDaConta.RemovaSimbolos(),
                DigitoDaConta = ContaCorrente.NumeroDaConta.DigitoVerificadorDaConta.RemovaSimbolos(),
                DigitoAgenciaEConta = ContaCorrente.NumeroDaConta.DigitoVerificadorDaAgenciaEConta.RemovaSimbolos(),
                NomeDaEmpresa = ContaCorrente.Sacado.Nome.RemoverAcentos().RemovaSimbolos().EmMaiusculo(),
                EnderecoDaEmpresa = ContaCorrente.Sacado.Endereco.RemoverAcentos().RemovaSimbolos().EmMaiusculo(),
                Complemento = ContaCorrente.Sacado.ComplementoDoEndereco.RemoverAcentos().RemovaSimbolos().EmMaiusculo(),

                Cep = ContaCorrente.Sacado.Cep.RemovaSimbolos().RemovaEspacos(),
                Numero = ContaCorrente.Sacado.NumeroDoEndereco.RemovaSimbolos().RemoverAcentos().EmMaiusculo(),
                Cidade = ContaCorrente.Sacado.Cidade.RemoverAcentos().RemovaSimbolos().EmMaiusculo(),
                Estado = ContaCorrente.Sacado.Uf.RemovaSimbolos(),
                CodigoDoConvenio = ContaCorrente.NumeroDoConvenio
            };
        }
        /// <summary>
        /// Builds segment O for bar-code bills and taxes. Both dates are ddMMyyyy strings,
        /// ValorAPagar is the payment value, and the concessionaire or agency name is Cedente's
        /// name, unaccented, cleaned and uppercased.
        /// </summary>
        private BtgPag240PixSegmentoO ObterRegistroDeSegmentoO(BtgPag240PixHeaderDoLoteV012 headerDoLote, int numeroSequencialDoLote, TransacaoDePagamento transacaoDePagamento)
        {
            return new BtgPag240PixSegmentoO
            {
                CodigoDoBanco = ContaCorrente.CodigoDoBanco,
                CodigoDoLote = headerDoLote.CodigoDoLote,
                NumeroSequencialDoRegistro = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento).ToString(),
                CodigoParaInstrucaoDeMovimento = ConverterParaCodigoDeInstrucaoDeMovimento(transacaoDePagamento.CodigoDeInstrucaoDeMovimento),
                CodigoDeBarras = transacaoDePagamento.CodigoDeBarras.RemovaSimbolos().EmMaiusculo(),
                NomeDaConcessionariaOuOrgao = transacaoDePagamento.Cedente.Nome.RemoverAcentos().RemovaSimbolos().EmMaiusculo(),
                DataDoVencimento = transacaoDePagamento.DataDeVencimento.ConverteDataParaString("ddMMyyyy"),
                ValorAPagar = transacaoDePagamento.ValorDoPagamento,
                DataDoPagamento = transacaoDePagamento.DataDePagamento.ConverteDataParaString("ddMMyyyy"),
                NumeroDocAtribuidoPelaEmpresa = transacaoDePagamento.SeuNumero.RemovaSimbolos().EmMaiusculo()
            };
        }
        /// <summary>
        /// Builds segment N2 for normal DARF. The contributor is the debit account's Sacado, not
        /// the Cedente. CodigoDaReceita and NumeroDoDocumento are cleaned with RemovaSimbolos,
        /// DataReferencia becomes the assessment period, ValorDaMora fills the interest field, and
        /// the tribute code comes from Febraban.EnumTributoFebraban.TributoDarfNormal.
        /// </summary>
        private BtgPag240PixSegmentoN2Darf ObterRegistroDeSegmentoN2Darf(BtgPag240PixHeaderDoLoteV012 headerDoLote, int numeroSequencialDoLote, TransacaoDePagamento transacaoDePagamento)
        {
            return new BtgPag240PixSegmentoN2Darf
            {
                CodigoDoBanco = ContaCorrente.CodigoDoBanco,
                CodigoDoLote = headerDoLote.CodigoDoLote,
                NumeroSequencialDoRegistro = numeroSequencialDoLote,
                TipoDeMovimento = ConverterParaTipoDeMovimento(transacaoDePagamento.TipoDeMovimento),
                CodigoDeInstrucaoParaMovimento = ConverterParaCodigoDeInstrucaoDeMovimento(transacaoDePagamento.CodigoDeInstrucaoDeMovimento),
                DataDoPagamento = transacaoDePagamento.DataDePagamento,
                NumeroDocAtribuidoPelaEmpresa = transacaoDePagamento.SeuNumero.RemovaSimbolos().EmMaiusculo(),
                CodigoDaReceita = transacaoDePagamento.CodigoDaReceita.RemovaSimbolos(),
                DataVencimento = transacaoDePagamento.DataDeVencimento,
                ValorPrincipal = transacaoDePagamento.ValorPrincipal,
                TipoDaInscricaoDaEmpresa = this.ObterTipoDeInscricao(ContaCorrente.Sacado.TipoDeInscricao),
                NumeroDaInscricaoDaEmpresa = ContaCorrente.Sacado.CnpjCpf?.RemovaSimbolos().RemovaEspacos(),
                PeriodoDeApuracao = transacaoDePagamento.DataReferencia,
                NumeroDeReferencia = transacaoDePagamento.NumeroDoDocumento.RemovaSimbolos(),
                Contribuinte = ContaCorrente.Sacado.Nome.RemoverAcentos().RemovaSimbolos().EmMaiusculo(),
                Tributo = ((int)Febraban.EnumTributoFebraban.TributoDarfNormal),
                ValorDoPagamento = transacaoDePagamento.ValorDoPagamento,
                ValorDeMulta = transacaoDePagamento.ValorDaMulta,
                ValorDeJuros = transacaoDePagamento.ValorDaMora
            };
        }
        /// <summary>
        /// Builds segment W with the FGTS data. The inscription type and number are copied from the
        /// lot header rather than computed again, so they match it exactly. CodigoDaReceita is
        /// copied as is, without the cleaning applied in N2.
        /// </summary>
        private BtgPag240PixSegmentoW ObterComposicaoFgtsGfip(BtgPag240PixHeaderDoLoteV012 headerDoLote, int numeroSequencialDoLote, TransacaoDePagamento transacaoDePagamento)
        {
            return new BtgPag240PixSegmentoW
            {
                CodigoDoBanco = ContaCorrente.CodigoDoBanco,
                CodigoDoLote = headerDoLote.CodigoDoLote,
                NumeroSequencialDoRegistro = numeroSequencialDoLote,
                IdentificadorDoFgts = transacaoDePagamento.IdentificadorFgts,
                TipoDaInscricaoDaEmpresa = headerDoLote.TipoDaInscricaoDaEmpresa,
                NumeroDaInscricaoDaEmpresa = headerDoLote.NumeroDaInscricaoDaEmpresa,
                IdentificacaoDoTributo = ((int)Febraban.EnumTributoFebraban.TributoFgts),
                CodigoDaReceita = (transacaoDePagamento.CodigoDaReceita),
                IdentificaUsoDaInformacao = ((int)Febraban.TipoDeInformacaoFebraban.EmpresaBancoNaoValida).ToString()
            };
        }
        /// <summary>
        /// Builds the lot trailer. The caller's count already includes the lot header and each
        /// detail, and the +1 adds this trailer; for example, two payments each with A and B pass
        /// in 1 + 4 = 5, and "6" is written. The total is formatted with "N2", which gives two
        /// decimals with current-culture separators, and then passed through RemovaSimbolos.
        /// </summary>
        private BtgPag240PixTrailerDoLote ObterRegistroTrailerDoLote(int loteDeServico, int quantidadeRegistrosNoLote, decimal somatorioDeRegistrosDoLote)
        {
            return new BtgPag240PixTrailerDoLote
            {
                CodigoDoBanco = this.ContaCorrente.CodigoDoBanco,
                CodigoDoLote = loteDeServico,
                TotalDaQuantidadeDeRegistrosDoLote = (quantidadeRegistrosNoLote + 1).ToString(),
                TotalValorPagos = somatorioDeRegistrosDoLote.ToString("N2").RemovaSimbolos()
            };
        }
        /// <summary>
        /// Builds the file trailer, with the lot total as a number and the record total as text;
        /// both values come from AdicioneTrailler.
        /// </summary>
        private BtgPag240PixTrailerDoArquivo ObterRegistroTrailerDoArquivo(int quantidadeDeLotes, int quantidadeDeDetalhes)
        {
            return new BtgPag240PixTrailerDoArquivo
            {
                CodigoDoBanco = this.ContaCorrente.CodigoDoBanco,
                TotalDaQuantidadeDeLotes = quantidadeDeLotes,
                TotalDaQuantidadeDeRegistros = quantidadeDeDetalhes.ToString()
            };
        }
        /// <summary>
        /// Maps the generic movement instruction to a two-character code. Inclusion and schedule
        /// authorisation share "00", and deauthorisation and pending inclusion share "09".
        /// Exclusion uses the constant from CodigoDeInstrucaoParaMovimento, and any other value
        /// throws a plain Exception that stops building the whole list.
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
                    return CodigoDeInstrucaoParaMovimento.ExclusaoDoRegistroDetalheIncluidoAnteriormente;
                default:
                    throw new Exception(string.Format("Instrucao de Movimento {0} não convertida para Instrucao De Movimento do Bradesco", codigoDeInstrucaoDeMovimento));
            }
        }
        /// <summary>
        /// Gives the beneficiary's inscription type: the third party's type when
        /// BeneficiarioTerceiro is set, otherwise Cedente's. Both go through ObterTipoDeInscricao,
        /// so anything other than CPF or CNPJ throws.
        /// </summary>
        private int ObterTipoInscricaoFavorecido(TransacaoDePagamento transacaoDePagamento)
        {
            if (transacaoDePagamento.BeneficiarioTerceiro)
            {
                return this.ObterTipoDeInscricao(transacaoDePagamento.TipoInscricaoTerceiro);
            }
            else
            {
                return this.ObterTipoDeInscricao(transacaoDePagamento.Cedente.TipoDeInscricao);
            }
        }
        /// <summary>
        /// Gives the inscription number for segment B, using the same BeneficiarioTerceiro rule. A
        /// null number stays null because of the null-conditional call.
        /// </summary>
        private static string ObterInscricaoDoFavorecido(TransacaoDePagamento transacaoDePagamento)
        {
            if (transacaoDePagamento.BeneficiarioTerceiro)
            {
                return transacaoDePagamento.InscricaoTerceiro?.RemovaSimbolos();
            }

            return transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos();
        }
        /// <summary>
        /// Gives the name for the J52 beneficiary. For third parties, the third party's name is
        /// used when it is neither null nor blank, else Cedente's name; both are trimmed,
        /// uppercased, unaccented and cleaned. Without a third party, only trimming, accent removal
        /// and uppercasing are applied.
        /// </summary>
        private string ObterNomeDoBeneficiarioJ52(TransacaoDePagamento transacaoDePagamento)
        {

            if (transacaoDePagamento.BeneficiarioTerceiro)
            {
                return string.IsNullOrEmpty(transacaoDePagamento.NomeDoTerceiro?.Trim())
                       ? transacaoDePagamento.Cedente.Nome?.Trim().EmMaiusculo().RemoverAcentos().RemovaSimbolos()
                       : transacaoDePagamento.NomeDoTerceiro?.Trim().EmMaiusculo().RemoverAcentos().RemovaSimbolos();
            }

            return transacaoDePagamento.Cedente.Nome?.Trim().RemoverAcentos().EmMaiusculo();
        }
        /// <summary>
        /// Gives the drawer inscription type for J52: Cedente's type when the payment has a
        /// third-party beneficiary, otherwise 0.
        /// </summary>
        private int ObterTipoInscricaoSacador(TransacaoDePagamento transacaoDePagamento)
        {
            return transacaoDePagamento.BeneficiarioTerceiro ? this.ObterTipoDeInscricao(transacaoDePagamento.Cedente.TipoDeInscricao) : 0;
        }
        /// <summary>
        /// Gives the drawer name: Cedente's cleaned, uppercased name for third-party payments, and
        /// null otherwise.
        /// </summary>
        private string ObterNomeDoSacadorJ52(TransacaoDePagamento transacaoDePagamento)
        {
            return transacaoDePagamento.BeneficiarioTerceiro ? transacaoDePagamento.Cedente.Nome?.EmMaiusculo().RemoverAcentos().RemovaSimbolos() : null;
        }
        /// <summary>
        /// Gives the drawer number, set only for third-party payments. A non-CNPJ number is padded
        /// left with zeros to 11 and then right with spaces to 14, so "12345678909" gains three
        /// trailing spaces. A CNPJ is padded left with zeros to 15, so "12345678000190" becomes
        /// "012345678000190".
        /// </summary>
        private string ObterNumeroDeInscricaoDoSacadorJ52(TransacaoDePagamento transacaoDePagamento)
        {
            return transacaoDePagamento.BeneficiarioTerceiro
                ? (transacaoDePagamento.Cedente.TipoDeInscricao != EnumTipoDeInscricaoGenerico.Cnpj
                    ? transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos().PadLeft(11, '0').PadRight(14, ' ')
                    : transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos().PadLeft(15, '0'))
                : null;
        }
        /// <summary>
        /// Gives the beneficiary number for J52. It uses InscricaoTerceiro whenever that is
        /// non-empty, without checking BeneficiarioTerceiro, and picks the padding from
        /// TipoInscricaoTerceiro. Otherwise Cedente's number is padded the same way, and a number
        /// already longer than the pad width is left unchanged by PadLeft.
        /// </summary>
        private static string ObterNumeroDeInscricaoDoBeneficiarioJ52(TransacaoDePagamento transacaoDePagamento)
        {

            if (!string.IsNullOrEmpty(transacaoDePagamento.InscricaoTerceiro))
            {
                return transacaoDePagamento.TipoInscricaoTerceiro != EnumTipoDeInscricaoGenerico.Cnpj
                       ? transacaoDePagamento.InscricaoTerceiro?.RemovaSimbolos().PadLeft(11, '0').PadRight(14, ' ')
                       : transacaoDePagamento.InscricaoTerceiro?.RemovaSimbolos().PadLeft(15, '0');
            }

            return transacaoDePagamento.Cedente.TipoDeInscricao != EnumTipoDeInscricaoGenerico.Cnpj ? transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos().PadLeft(11, '0').PadRight(14, ' ')
                : transacaoDePagamento.Cedente.CnpjCpf?.RemovaSimbolos().PadLeft(15, '0');
        }
        /// <summary>
        /// Maps the generic payment type to the bank's service type. Suppliers become
        /// Concessionarias only when the bill segment is energy and gas, telecom or sanitation.
        /// Salaries, benefits and taxes map directly, and any other type falls back to Fornecedores
        /// instead of throwing.
        /// </summary>
        private EnumTipoDeServico ConverterParaTipoDePagamento(EnumTipoDePagamentoGenerico tipoDePagamentoGenerico, EnumSegmentoDeBoletoGenerico segmentoDeBoletoGenerico)
        {


            var boletosEnergiaAguaETelefone = new List<EnumSegmentoDeBoletoGenerico>
            {
                EnumSegmentoDeBoletoGenerico.EnergiaEletricaEGas,
                EnumSegmentoDeBoletoGenerico.Telecomunicacoes,
                EnumSegmentoDeBoletoGenerico.Saneamento
            };

            switch (tipoDePagamentoGenerico)
            {
                case EnumTipoDePagamentoGenerico.Fornecedores:
                    return boletosEnergiaAguaETelefone.Contains(segmentoDeBoletoGenerico) ? EnumTipoDeServico.Concessionarias : EnumTipoDeServico.Fornecedores;
                case EnumTipoDePagamentoGenerico.Salarios:
                    return EnumTipoDeServico.Salarios;
                case EnumTipoDePagamentoGenerico.Beneficios:
                    return EnumTipoDeServico.Beneficios;
                case EnumTipoDePagamentoGenerico.Tributos:
                    return EnumTipoDeServico.Tributos;
            }
            return EnumTipoDeServico.Fornecedores;
        }
        /// <summary>
        /// Gives the complementary purpose: the text after the first hyphen, cut to 2 characters.
        /// "00010-CC" gives "CC", "00010-ABC" gives "AB", and a value with no hyphen gives an empty
        /// string; text after a second hyphen is ignored. The value is split directly, so it must
        /// not be null.
        /// </summary>
        private string ObterFinalidadeComplementar(TransacaoDePagamento transacaoDePagamento)
        {
            var finalidadeSplit = transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco.Split(CaractereHifen);
            //Atencao:
            //Finalidade para DOC, TED E TRANSFERENCIA:
            // - Finalidade Layout : 5 posições, o banco repudia o pagamento caso tenha mais do que esso
            // - Finalidade Complemento: a regra para enviar a complementar não é final do layout mas e se a finalidade layout for vazia,
            // a exigencia, segundo a febraban, é que a finalidade complemento deve ser enviada em detalhes especificos
            if (finalidadeSplit.Length > 1)
                return finalidadeSplit[1].Length > TamanhoFinalidadeComplementar
                    ? finalidadeSplit[1].Substring(0, TamanhoFinalidadeComplementar)
                    : finalidadeSplit[1];
            return string.Empty;
        }
        /// <summary>
        /// Gives the TED purpose, which is empty unless the converted form is TED to another holder
        /// or to the same holder. A digits-only value is used directly, cut to 5 characters.
        /// Otherwise the part before the first hyphen must be all digits and is cut to 5, so
        /// "10-CC" gives "10". Any other value throws, with the value and SeuNumero in the message.
        /// </summary>
        private string ObterFinalidadeTed(TransacaoDePagamento transacaoDePagamento)
        {
            var formaDeLancamento =
                this.ConverterParaLancamento(transacaoDePagamento.ModalidadeDePagamento,
                    transacaoDePagamento.FormaDePagamentoBancoPadraoConsolidado);

            if (formaDeLancamento != EnumFormaDePagamento.TedOutroTitular
                && formaDeLancamento != EnumFormaDePagamento.TedMesmoTitutlar) return string.Empty;

            string finalidadeTed;
            var finalidade = transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco;
            if (transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco.EhSomenteNumeros())
            {
                // The digits-only check runs before splitting, so "1234567" returns "12345" and
                // never reaches the hyphen rule.
                finalidadeTed = finalidade.Length > TamanhoFinalidadeLayout ? finalidade.Substring(0, TamanhoFinalidadeLayout) : finalidade;
                return finalidadeTed;
            }
            var finalidadeSplit = transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco.Split(CaractereHifen);
            //Atencao:
            //Finalidade para DOC, TED E TRANSFERENCIA:
            // - Finalidade Layout : 5 posições, o banco repudia o pagamento caso tenha mais do que esso
            // - Finalidade Complemento: a regra para enviar a complementar não é final do layout mas e se a finalidade layout for vazia,
            // a exigencia, segundo a febraban, é que a finalidade complemento deve ser enviada em detalhes especificos

            if (finalidadeSplit.Length <= 1)
                throw new Exception("Finalidade [" + transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco + "] do documento [" + transacaoDePagamento.SeuNumero + "] invalida para o layout!");

            if (!finalidadeSplit[0].EhSomenteNumeros()) throw new Exception("Finalidade [" + transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco + "] do documento [" + transacaoDePagamento.SeuNumero + "] invalida para o layout!");

            finalidadeTed = finalidadeSplit[0].Length > TamanhoFinalidadeLayout
                ? finalidadeSplit[0].Substring(0, TamanhoFinalidadeLayout)
                : finalidadeSplit[0];
            return finalidadeTed;
        }
        /// <summary>
        /// Gives the DOC purpose with the same digits and hyphen rules as the TED purpose, but only
        /// for payments whose form converts to TransferenciasOutrosBancos. In
        /// ConverterParaLancamento that form comes from DocCompe.
        /// </summary>
        private string ObterFinalidadeDoc(TransacaoDePagamento transacaoDePagamento)
        {
            var formaDeLancamento =
                this.ConverterParaLancamento(transacaoDePagamento.ModalidadeDePagamento,
                    transacaoDePagamento.FormaDePagamentoBancoPadraoConsolidado);

            if (formaDeLancamento != EnumFormaDePagamento.TransferenciasOutrosBancos) return string.Empty;

            string finalidadeDoc;
            var finalidade = transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco;

            if (transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco.EhSomenteNumeros())
            {
                finalidadeDoc = finalidade.Length > TamanhoFinalidadeLayout ? finalidade.Substring(0, TamanhoFinalidadeLayout) : finalidade;
                return finalidadeDoc;
            }
            var finalidadeSplit = transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco.Split(CaractereHifen);

            //Atencao:
            //Finalidade para DOC, TED E TRANSFERENCIA:
            // - Finalidade Layout : 5 posições, o banco repudia o pagamento caso tenha mais do que esso
            // - Finalidade Complemento: a regra para enviar a complementar não é final do layout mas e se a finalidade layout for vazia,
            // a exigencia, segundo a febraban, é que a finalidade complemento deve ser enviada em detalhes especificos

            if (finalidadeSplit.Length <= 1)
                throw new Exception("Finalidade [" + transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco + "] do documento [" + transacaoDePagamento.SeuNumero + "] invalida para o layout!");

            if (!finalidadeSplit[0].EhSomenteNumeros()) throw new Exception("Finalidade [" + transacaoDePagamento.FinalidadeDocTedTransferenciaPorBanco + "] do documento [" + transacaoDePagamento.SeuNumero + "] invalida para o layout!");

            finalidadeDoc = finalidadeSplit[0].Length > TamanhoFinalidadeLayout
                ? finalidadeSplit[0].Substring(0, TamanhoFinalidadeLayout)
                : finalidadeSplit[0];
            return finalidadeDoc;
        }
        /// <summary>
        /// Picks the clearing code for segment A from the converted form: "700" for DocD, "018" for
        /// transfers to other banks and both TED forms, and an empty string for everything else,
        /// including PIX and plain credits.
        /// </summary>
        private string ObterCamaraCompensadoraParaDocTed(TransacaoDePagamento transacaoDePagamento)
        {
            var formaDeLancamento =
                this.ConverterParaLancamento(transacaoDePagamento.ModalidadeDePagamento,
                    transacaoDePagamento.FormaDePagamentoBancoPadraoConsolidado);

            switch (formaDeLancamento)
            {
                case EnumFormaDePagamento.DocD:
                    return "700";
                case EnumFormaDePagamento.TransferenciasOutrosBancos:
                case EnumFormaDePagamento.TedOutroTitular:
                case EnumFormaDePagamento.TedMesmoTitutlar:
                    return "018";
                default:
                    return string.Empty;
            }
        }
        /// <summary>
        /// Returns the movement type as a number: inclusion 0, change 5, exclusion 9, and any other
        /// value throws. The method is virtual, so a derived generator can supply other codes, and
        /// every segment builder here goes through it.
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
                    throw new Exception(string.Format("Tipo de Movimento {0} não convertida para Tipo de Movimento do Banco", tipoDeMovimento));
            }
        }
        /// <summary>
        /// Maps the generic modality to the bank's form of payment. TED-CIP and TED-STR both depend
        /// on the consolidated form: only TedOutraTitularidade gives TedOutroTitular, and any other
        /// value gives TedMesmoTitutlar. Utility payments and every listed tax except normal DARF
        /// share the bar code form. A modality without a case throws, which stops the header or
        /// segment being built.
        /// </summary>
        private EnumFormaDePagamento? ConverterParaLancamento(EnumModalidadesDePagamentoGenerico modalidadesDePagamento, EnumFormaDePagamentoBancoPadraoConsolidado formaDePagamentoBancoPadraoConsolidado)
        {
            switch (modalidadesDePagamento)
            {
                case EnumModalidadesDePagamentoGenerico.CreditoEmContaCorrente:
                    return EnumFormaDePagamento.CreditoEmContaCorrenteDoProprioBanco;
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
                    return   EnumFormaDePagamento.TransferenciasOutrosBancos;
                case EnumModalidadesDePagamentoGenerico.TedCip:
                    return (formaDePagamentoBancoPadraoConsolidado == EnumFormaDePagamentoBancoPadraoConsolidado.TedOutraTitularidade)
                        ? EnumFormaDePagamento.TedOutroTitular 
                        : EnumFormaDePagamento.TedMesmoTitutlar;
                case EnumModalidadesDePagamentoGenerico.TedStr:
                    return (formaDePagamentoBancoPadraoConsolidado == EnumFormaDePagamentoBancoPadraoConsolidado.TedOutraTitularidade)
                        ? EnumFormaDePagamento.TedOutroTitular
                        : EnumFormaDePagamento.TedMesmoTitutlar;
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
                    return EnumFormaDePagamento.PagamentoDeContasETributosComCodigoDeBarras;
                default:
                    throw new Exception(string.Format("Modalidade de Pagamento {0} não convertida para forma de lançamento", modalidadesDePagamento));
            }
        }
        /// <summary>
        /// Selects the payments whose modality is in the given set, keeping their original order.
        /// It returns an empty list when none match, and each family checks for that before
        /// building any lot.
        /// </summary>
        private List<TransacaoDePagamento> FiltrarModalidadeDeTransacoesDePagamento(EnumModalidadesDePagamentoGenerico[] transacoesDesseRegistro)
        {
            return this.ContaCorrente.ListaDePagamentos.Where(c => transacoesDesseRegistro.Contains(c.ModalidadeDePagamento))
                .ToList();
        }
        /// <summary>
        /// Returns the inscription type code: 1 for CPF and 2 for CNPJ. Any other value throws
        /// ArgumentOutOfRangeException naming the parameter.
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
    }
}
