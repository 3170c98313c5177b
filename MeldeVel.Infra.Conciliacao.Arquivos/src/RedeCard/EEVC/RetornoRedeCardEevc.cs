/*
 * Turns a fixed-width card sales return file into one reconciliation object holding card
 * transactions. A FileHelpers MultiRecordEngine built by CrieEngineDeGeracaoDoArquivo reads each
 * line, and CustomRecordSelector picks the record class from the first three characters, rejecting
 * the whole file on any unknown prefix. ConvertaListaDeRegistrosEmTransacaoCartao then takes the
 * parsed records, clears the inherited ConciliacaoDeCartao object and refills it: header fields
 * first, then one pass per record family. Sale families pair voucher records with their summaries
 * by PV and summary number, then attach instalments and optional e-commerce data, while
 * adjustments, IC records and reversals each map one record to one transaction. Every join is a
 * linear scan over the full record array.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard.EEVC
{
    /// <summary>
    /// Reads the daily sales return file. Each fixed-width line is typed by its three-digit prefix,
    /// and the sale, instalment, adjustment, IC and reversal records are then joined into card
    /// transactions.
    /// </summary>
    public class RetornoRedeCardEevc : BaseLeitorDeArquivosConciliacaoDeCartao
    {
        /// <summary>
        /// The value of TipoDeEstorno that marks a partial reversal. All other values are treated
        /// as full reversals.
        /// </summary>
        private const string TipoDeEstornoParcial = "1";

        /// <summary>
        /// The layout is created here, once per reader, so that the selector's error text and
        /// ObtemHeaderDaConciliacao can read its code, description, operator and reconciliation
        /// type for every file this instance handles.
        /// </summary>
        public RetornoRedeCardEevc()
        {
            LayoutDeConciliacaoDeCartao = new LayoutRedeCardEevc();
        }

        /// <summary>
        /// Builds the FileHelpers engine that reads the file. The engine calls CustomRecordSelector
        /// for each line and creates an instance of the returned type, so the parsed result is a
        /// mixed object array in file order. ConvertaListaDeRegistrosEmTransacaoCartao filters that
        /// array by exact type.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // Every type the selector can return must also be listed here, or the engine cannot
            // build that record. Adding a new record type needs both a selector rule and an entry
            // in this list.
            return new MultiRecordEngine(CustomRecordSelector,
                                    typeof(Eevc002HeaderDoArquivo),
                                    typeof(Eevc004HeaderDaMatriz),
                                    typeof(Eevc005Request),
                                    typeof(Eevc006ResumoDeVendaRotativo),
                                    typeof(Eevc008ComprovanteDeVendaRotativo),
                                    typeof(Eevc010ResumoDeVendaParceladoSemJuros),
                                    typeof(Eevc011AjusteACredito),
                                    typeof(Eevc012ComprovanteDeVendaParceladoSemJuros),
                                    typeof(Eevc014ParcelasDoParceladoSemJuros),
                                    typeof(Eevc016ResumoDeVendaIata),
                                    typeof(Eevc017Avs),
                                    typeof(Eevc018ComprovanteDeVendaParceladoIata),
                                    typeof(Eevc019Serasa),
                                    typeof(Eevc020ParcelasDoParceladoIata),
                                    typeof(Eevc021SecureCode),
                                    typeof(Eevc022ResumoDeVendaDolar),
                                    typeof(Eevc024ComprovanteDeVendaDolar),
                                    typeof(Eevc026TotalizadorMatriz),
                                    typeof(Eevc028TrailerDoArquivo),
                                    typeof(Eevc033RequestEc),
                                    typeof(Eevc034ComprovanteDeVendaRotativoEc),
                                    typeof(Eevc035ComprovanteDeVendaParceladoSemJurosEc),
                                    typeof(Eevc036ComprovanteDeVendaRotativoIataEc),
                                    typeof(Eevc029TransacoesIc),
                                    typeof(Eevc070Estorno));
        }

        /// <summary>
        /// FileHelpers calls this once for each line to choose the record class. The first three
        /// characters are the record type code. A line that no rule claims stops the whole read
        /// with an exception that names the layout.
        /// </summary>
        private Type CustomRecordSelector(MultiRecordEngine engine, string recordString)
        {
            Type recordType;

            // The three groups are tried in turn, and the first match returns at once. Every rule
            // tests a different three-character prefix, so at most one rule can match a line, and
            // the group order only changes how many tests run. For example, a line beginning "070"
            // fails both header tests and is claimed by ValidaDetalhes, so the trailer tests never
            // run. A line shorter than three characters matches no prefix and reaches the throw
            // below.
            if (ValidaHeaders(recordString, out recordType)) return recordType;
            if (ValidaDetalhes(recordString, out recordType)) return recordType;
            if (ValidaTrailer(recordString, out recordType)) return recordType;

            // Throwing here means one unknown record type rejects the whole file rather than
            // skipping the line.
            throw new Exception("Arquivo incompatível com o Layout [" + LayoutDeConciliacaoDeCartao.CodigoDoLayout + " - " + LayoutDeConciliacaoDeCartao.DescricaoDoLayout + "]!");
        }

        /// <summary>
        /// Recognises the 002 and 004 prefixes. When neither matches, it sets the out value to null
        /// and returns false so that the caller moves on to the next group. The selector returns
        /// the type only on true, so this null never reaches FileHelpers.
        /// </summary>
        private bool ValidaHeaders(string recordString, out Type type)
        {
            if (SeForHeaderDoArquivo(recordString))
            {
                type = typeof(Eevc002HeaderDoArquivo);
                return true;
            }

            if (SeForHeaderDaMatriz(recordString))
            {
                type = typeof(Eevc004HeaderDaMatriz);
                return true;
            }

            type = null;

            return false;
        }

        /// <summary>
        /// Checks run in the order listed, and the out value is null whenever false is returned. No
        /// two prefixes overlap, so moving a check changes only how soon a match returns, not which
        /// type is chosen.
        /// </summary>
        private static bool ValidaDetalhes(string recordString, out Type type1)
        {
            if (SeFor005Request(recordString))
            {
                type1 = typeof(Eevc005Request);
                return true;
            }

            if (SeFor006ResumoDeVendaRotativo(recordString))
            {
                type1 = typeof(Eevc006ResumoDeVendaRotativo);
                return true;
            }

            if (SeFor008ComprovanteDeVendaRotativo(recordString))
            {
                type1 = typeof(Eevc008ComprovanteDeVendaRotativo);
                return true;
            }

            if (SeFor010ResumoDeVendaParceladoSemJuros(recordString))
            {
                type1 = typeof(Eevc010ResumoDeVendaParceladoSemJuros);
                return true;
            }

            if (SeFor011AjusteACredito(recordString))
            {
                type1 = typeof(Eevc011AjusteACredito);
                return true;
            }

            if (SeFor012ComprovanteDeVendaParceladoSemJuros(recordString))
            {
                type1 = typeof(Eevc012ComprovanteDeVendaParceladoSemJuros);
                return true;
            }

            if (SeFor014ParcelasDoParceladoSemJuros(recordString))
            {
                type1 = typeof(Eevc014ParcelasDoParceladoSemJuros);
                return true;
            }

            if (SeFor016ResumoDeVendaIata(recordString))
            {
                type1 = typeof(Eevc016ResumoDeVendaIata);
                return true;
            }

            if (SeFor017Avs(recordString))
            {
                type1 = typeof(Eevc017Avs);
                return true;
            }

            if (SeFor018ComprovanteDeVendaParceladoIata(recordString))
            {
                type1 = typeof(Eevc018ComprovanteDeVendaParceladoIata);
                return true;
            }

            if (SeFor019Serasa(recordString))
            {
                type1 = typeof(Eevc019Serasa);
                return true;
            }

            if (SeFor020ParcelasDoParceladoIata(recordString))
            {
                type1 = typeof(Eevc020ParcelasDoParceladoIata);
                return true;
            }

            if (SeFor021SecureCode(recordString))
            {
                type1 = typeof(Eevc021SecureCode);
                return true;
            }

            if (SeFor022ResumoDeVendaDolar(recordString))
            {
                type1 = typeof(Eevc022ResumoDeVendaDolar);
                return true;
            }

            if (SeFor024ComprovanteDeVendaDolar(recordString))
            {
                type1 = typeof(Eevc024ComprovanteDeVendaDolar);
                return true;
            }

            if (SeFor033RequestEc(recordString))
            {
                type1 = typeof(Eevc033RequestEc);
                return true;
            }

            if (SeFor034ComprovanteDeVendaRotativoEc(recordString))
            {
                type1 = typeof(Eevc034ComprovanteDeVendaRotativoEc);
                return true;
            }

            if (SeFor035ComprovanteDeVendaParceladoSemJurosEc(recordString))
            {
                type1 = typeof(Eevc035ComprovanteDeVendaParceladoSemJurosEc);
                return true;
            }

            if (SeFor036ComprovanteDeVendaRotativoIataEc(recordString))
            {
                type1 = typeof(Eevc036ComprovanteDeVendaRotativoIataEc);
                return true;
            }

            // The 029 check sits after 036 rather than in numeric order. Its position has no
            // effect, because a line carries only one prefix.
            if (SeFor029TransacoesIc(recordString))
            {
                type1 = typeof(Eevc029TransacoesIc);
                return true;
            }

            if (SeFor070Estorno(recordString))
            {
                type1 = typeof(Eevc070Estorno);
                return true;
            }

            type1 = null;

            return false;
        }

        /// <summary>
        /// Recognises the 026 matrix totaliser and the 028 file trailer. Like the other groups, it
        /// leaves the out value null and returns false when neither prefix matches, which lets the
        /// selector fall through to its exception.
        /// </summary>
        private bool ValidaTrailer(string recordString, out Type typef)
        {
            if (SeForTotalDaMatriz(recordString))
            {
                typef = typeof(Eevc026TotalizadorMatriz);
                return true;
            }

            if (SeForTrailerDoArquivo(recordString))
            {
                typef = typeof(Eevc028TrailerDoArquivo);
                return true;
            }

            typef = null;
            return false;
        }

        /// <summary>
        /// Each prefix test uses string.StartsWith with a three-digit literal, so only the opening
        /// characters decide the type and the rest of the line is left for the record class to
        /// parse. For example, "0021..." matches here even though nothing after the prefix is
        /// checked.
        /// </summary>
        private static bool SeForHeaderDoArquivo(string recordString)
        {
            return recordString.StartsWith("002");
        }

        private static bool SeForHeaderDaMatriz(string recordString)
        {
            return recordString.StartsWith("004");
        }

        private static bool SeFor005Request(string recordString)
        {
            return recordString.StartsWith("005");
        }

        private static bool SeFor006ResumoDeVendaRotativo(string recordString)
        {
            return recordString.StartsWith("006");
        }

        private static bool SeFor008ComprovanteDeVendaRotativo(string recordString)
        {
            return recordString.StartsWith("008");
        }

        private static bool SeFor010ResumoDeVendaParceladoSemJuros(string recordString)
        {
            return recordString.StartsWith("010");
        }

        private static bool SeFor011AjusteACredito(string recordString)
        {
            return recordString.StartsWith("011");
        }

        private static bool SeFor012ComprovanteDeVendaParceladoSemJuros(string recordString)
        {
            return recordString.StartsWith("012");
        }

        private static bool SeFor014ParcelasDoParceladoSemJuros(string recordString)
        {
            return recordString.StartsWith("014");
        }

        private static bool SeFor016ResumoDeVendaIata(string recordString)
        {
            return recordString.StartsWith("016");
        }

        private static bool SeFor017Avs(string recordString)
        {
            return recordString.StartsWith("017");
        }

        private static bool SeFor018ComprovanteDeVendaParceladoIata(string recordString)
        {
            return recordString.StartsWith("018");
        }

        private static bool SeFor019Serasa(string recordString)
        {
            return recordString.StartsWith("019");
        }

        private static bool SeFor020ParcelasDoParceladoIata(string recordString)
        {
            return recordString.StartsWith("020");
        }

        private static bool SeFor021SecureCode(string recordString)
        {
            return recordString.StartsWith("021");
        }

        private static bool SeFor022ResumoDeVendaDolar(string recordString)
        {
            return recordString.StartsWith("022");
        }

        private static bool SeFor024ComprovanteDeVendaDolar(string recordString)
        {
            return recordString.StartsWith("024");
        }

        private static bool SeFor033RequestEc(string recordString)
        {
            return recordString.StartsWith("033");
        }

        private static bool SeFor034ComprovanteDeVendaRotativoEc(string recordString)
        {
            return recordString.StartsWith("034");
        }

        private static bool SeFor035ComprovanteDeVendaParceladoSemJurosEc(string recordString)
        {
            return recordString.StartsWith("035");
        }

        private static bool SeFor036ComprovanteDeVendaRotativoIataEc(string recordString)
        {
            return recordString.StartsWith("036");
        }

        private static bool SeFor029TransacoesIc(string recordString)
        {
            return recordString.StartsWith("029");
        }

        private static bool SeFor070Estorno(string recordString)
        {
            return recordString.StartsWith("070");
        }

        /// <summary>
        /// The totaliser code 026 is tested in the trailer group, not with the details, even though
        /// its number falls between detail codes.
        /// </summary>
        private static bool SeForTotalDaMatriz(string recordString)
        {
            return recordString.StartsWith("026");
        }

        private static bool SeForTrailerDoArquivo(string recordString)
        {
            return recordString.StartsWith("028");
        }

        /// <summary>
        /// Builds the reconciliation result from the parsed records, which arrive in the order
        /// FileHelpers read them. The method hands back the inherited ConciliacaoDeCartao instance
        /// itself rather than a copy.
        /// </summary>
        protected override IConciliacaoCartao ConvertaListaDeRegistrosEmTransacaoCartao(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            // The result object is reused across reads, so the transactions from any earlier file
            // are cleared first. Without this, a second file would add its rows to the first
            // file's rows.
            ConciliacaoDeCartao.TransacaoDeCartao.Clear();

            // The header step runs first so that ConciliacaoDeCartao.Operadora is set before each
            // transaction copies it.
            ObtemHeaderDaConciliacao(listaDeRegistrosDoArquivoDeRetorno);
            // Each step appends its rows directly to ConciliacaoDeCartao.TransacaoDeCartao. None
            // of them returns a value.
            ObtemTransacoesDaConciliacao(listaDeRegistrosDoArquivoDeRetorno);

            return ConciliacaoDeCartao;
        }
        /// <summary>
        /// Each step filters the full record array again by exact type and reads only records and
        /// ConciliacaoDeCartao.Operadora. Because of that, no step depends on another step's
        /// output, and reordering the calls would change only the row order, not the rows.
        /// </summary>
        private void ObtemTransacoesDaConciliacao(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            // This order sets the order of rows in TransacaoDeCartao: single-payment sales,
            // adjustments, interest-free instalments, airline, foreign currency, IC, then
            // reversals. Records of the same type keep file order within each group.
            ObterTransacao008DetalheDaVendaRotativo(listaDeRegistrosDoArquivoDeRetorno);
            ObterTransacao011AjusteACredito(listaDeRegistrosDoArquivoDeRetorno);
            ObterTransacao012DetalheDaVendaParceladoSemJuros(listaDeRegistrosDoArquivoDeRetorno);
            ObterTransacao016DetalheDaVendaParceladoIata(listaDeRegistrosDoArquivoDeRetorno);
            ObterTransacao024DetalheDaVendaDolar(listaDeRegistrosDoArquivoDeRetorno);
            ObterTransacao19TransacoesIc(listaDeRegistrosDoArquivoDeRetorno);
            ObterTransacao070Estorno(listaDeRegistrosDoArquivoDeRetorno);

        }

        /// <summary>
        /// Copies the layout's code, operator and reconciliation type, plus the file name, onto the
        /// result on every call, whether or not a header record exists. After that, it reads the
        /// date and processing type from the first 002 record.
        /// </summary>
        private void ObtemHeaderDaConciliacao(IEnumerable<object> listaDeRegistrosDoArquivoDeRetorno)
        {
            ConciliacaoDeCartao.LayoutDeConciliacaoDeCartao = LayoutDeConciliacaoDeCartao.CodigoDoLayout;
            ConciliacaoDeCartao.Operadora = LayoutDeConciliacaoDeCartao.OperadoraCodigo;
            ConciliacaoDeCartao.NomeDoArquivo = NomeDoArquivo;
            ConciliacaoDeCartao.TipoDeConciliacao = LayoutDeConciliacaoDeCartao.TipoDeConciliacao;

            // The filter compares exact runtime types, so a subclass of the header record would
            // not be found. The cast cannot fail, because only 002 instances pass the filter. A
            // second 002 record in the file is ignored.
            var header = (Eevc002HeaderDoArquivo)listaDeRegistrosDoArquivoDeRetorno.FirstOrDefault(x => x.GetType() == typeof(Eevc002HeaderDoArquivo));

            // If there is no 002 header, the file date and processing type stay as they were left
            // on the reused object.
            if (header != null)
            {
                ConciliacaoDeCartao.DataEHoraDoArquivo = header.DataDeEmissao;
                // Matching is case-sensitive, so only the lowercase word "reprocessamento" marks a
                // reprocessed file. Any other movement type is treated as a normal run.
                ConciliacaoDeCartao.TipoDeProcessamentoEnum = header.TipoDeMovimento.Contains("reprocessamento")
                                                                  ? TipoDeProcessamentoEnum.Reprocessamento
                                                                  : TipoDeProcessamentoEnum.Normal;
            }
        }

        /// <summary>
        /// Turns each single-payment voucher (008) into a transaction by pairing it with a summary
        /// (006). The summaries are materialised once, but the voucher and e-commerce filters
        /// rescan the whole array for every summary and every voucher, so the work grows with
        /// summaries times records.
        /// </summary>
        private void ObterTransacao008DetalheDaVendaRotativo(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            var listaDeResumoDeVendas = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eevc006ResumoDeVendaRotativo)).Cast<Eevc006ResumoDeVendaRotativo>().ToList();

            foreach (var resumoVenda in listaDeResumoDeVendas)
            {
                // Each sale voucher is tied to its summary by PV number and summary number. A
                // voucher whose summary is missing is never emitted. If two summaries share the
                // same PV and number, the voucher is emitted twice.
                var listaComprovanteVenda = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eevc008ComprovanteDeVendaRotativo)).Cast<Eevc008ComprovanteDeVendaRotativo>().Where(x => x.NumeroDoPv == resumoVenda.NumeroDoPv && x.NumeroDoRvRo == resumoVenda.NumeroDoRv);

                foreach (var transacao in listaComprovanteVenda)
                {
                    // The detail is built first and enriched only afterwards, so a voucher without
                    // an e-commerce match is still added with its base fields.
                    var detalheDaVenda = ObterDetalheDaVendaRotativo(transacao, resumoVenda);

                    // The e-commerce record is matched on PV, summary, NSU, card and
                    // authorisation, and the first match wins. Without one, Tid and NumeroPedido
                    // are left unset.
                    var modoComprovante = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof (Eevc034ComprovanteDeVendaRotativoEc)).Cast<Eevc034ComprovanteDeVendaRotativoEc>()
                        .FirstOrDefault(x=>x.NumeroDoPv == transacao.NumeroDoPv && x.NumeroDoRvRo == transacao.NumeroDoRvRo && x.NumeroDoCvNsu == transacao.NumeroDoCvNsu && x.NumeroDoCartao == transacao.NumeroDoCartao && x.NrAutorizacao == transacao.NrAutorizacao);

                    if (modoComprovante != null)
                    {
                        detalheDaVenda.Tid = modoComprovante.Tid;
                        detalheDaVenda.NumeroPedido = modoComprovante.NumeroDoPedido;
                    }

                    ConciliacaoDeCartao.TransacaoDeCartao.Add(detalheDaVenda);
                }
            }
        }

        /// <summary>
        /// Maps one 008 voucher and its 006 summary to a transaction. Amounts, card, NSU and
        /// capture data come from the voucher, while the bank account, summary date and credit date
        /// come from the summary.
        /// </summary>
        private TransacaoDeCartao ObterDetalheDaVendaRotativo(Eevc008ComprovanteDeVendaRotativo transacao, Eevc006ResumoDeVendaRotativo resumoVenda)
        {
            // A single-payment sale has exactly one instalment, numbered "01", due on the
            // summary's credit date and worth the voucher's net value.
            var listaDeParcelas = new List<TransacaoDeCartaoParcela>{new TransacaoDeCartaoParcela
                                                                        {
                                                                            DataVencimento = resumoVenda.DataDeCredito,
                                                                            ValorParcela = transacao.ValorLiquido,
                                                                            NumeroAutorizacao = transacao.NrAutorizacao,
                                                                            NumeroCartao = transacao.NumeroDoCartao,
                                                                            NumeroParcela = 1.ToString("00"),
                                                                            StatusCredito = 0.ToString("00")
                                                                        }
                                                                    };

            // PercentualTaxaDeDesconto is the discount as a percentage of the gross sale: a 2.50
            // discount on a 50.00 sale gives 2.50 / 50.00 * 100 = 5. NumeroRvRo and ResumoId both
            // hold the voucher's summary number as text. TransacaoId, NumeroCv and NumeroDocNsu
            // all hold the voucher NSU, and DataProcessamento reuses the summary date.
            var detalheDaVenda = new TransacaoDeCartao
            {
                TipoDeConciliacao = TipoDeConciliacao.Venda,
                TipoDeOperacao = TipoDeOperacao.VendaAVistaRotativo,
                Operadora = ConciliacaoDeCartao.Operadora,
                Bandeira = transacao.Bandeira,
                NumeroRvRo = transacao.NumeroDoRvRo.ToString(),
                ResumoId = transacao.NumeroDoRvRo.ToString(),
                TransacaoId = transacao.NumeroDoCvNsu,

                DataRvRo = resumoVenda.DataDoRv,
                AgenciaCredito = resumoVenda.Agencia,
                BancoCredito = resumoVenda.Banco,
                ContaCredito = resumoVenda.ContaCorrente,
                DataDebitoCredito = resumoVenda.DataDeCredito,
                DataTransacaoCv = transacao.DataDoCv,
                NumeroCv = transacao.NumeroDoCvNsu,
                NumeroDocNsu = transacao.NumeroDoCvNsu,
                DataProcessamento = resumoVenda.DataDoRv,
                ValorVenda = transacao.ValorDaVenda,
                ValorTaxaDeDesconto = transacao.ValorDoDesconto,
                PercentualTaxaDeDesconto = (transacao.ValorDoDesconto / transacao.ValorDaVenda) * 100,
                ValorLiquido = transacao.ValorLiquido,
                ValorGorjeta = transacao.ValorGorjeta,
                StatusTransacao = transacao.StatusCvMotivoRejeicao,
                NumeroAutorizacao = transacao.NrAutorizacao,
                NumeroDoCartao = transacao.NumeroDoCartao,
                Produto = transacao.Bandeira,
                NumeroFilial = transacao.NumeroDoPv,
                TipoDeCaptura = transacao.TipoDeCaptura,
                HoraDaTransacaoCv = transacao.HoraDaTransacao,
                NumeroDoTerminalCv = transacao.NumeroDoTerminal,
                NumeroDeParcelas = 1,
                DataVencimento = resumoVenda.DataDeCredito,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.ByNsu,
                Parcelas = listaDeParcelas
            };

            return detalheDaVenda;
        }

        /// <summary>
        /// Handles interest-free instalment sales. Each 012 voucher is paired with its 010 summary,
        /// given its 014 instalments, and optionally enriched from a 035 e-commerce record.
        /// </summary>
        private void ObterTransacao012DetalheDaVendaParceladoSemJuros(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            var listaDeResumoDeVendaParceladoSemJuros = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eevc010ResumoDeVendaParceladoSemJuros)).Cast<Eevc010ResumoDeVendaParceladoSemJuros>().ToList();

            foreach (var resumoVenda in listaDeResumoDeVendaParceladoSemJuros)
            {
                // Instalment vouchers are joined to their summary by PV and summary number, the
                // same way as single-payment sales.
                var listaComprovanteVendaParceladoSemJuros = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eevc012ComprovanteDeVendaParceladoSemJuros)).Cast<Eevc012ComprovanteDeVendaParceladoSemJuros>().Where(x => x.NumeroDoPv == resumoVenda.NumeroDoPv && x.NumeroDoRvRo == resumoVenda.NumeroDoRv);

                // A summary with no matching vouchers adds nothing. A voucher whose PV and summary
                // number match no 010 summary is never visited, so it yields no row.
                foreach (var transacao in listaComprovanteVendaParceladoSemJuros)
                {
                    // The instalment list is built before the transaction so that it can be passed
                    // in and stored in Parcelas.
                    var listaDeParcelas = ObterParcelasDoParceladoSemJuros(listaDeRegistrosDoArquivoDeRetorno, transacao, resumoVenda);
                    var detalheDaVendaDoParceladoSemJuros = ObterDetalheDaVendaDoParceladoSemJuros(transacao, resumoVenda, listaDeParcelas);

                    // The optional e-commerce record for an instalment sale supplies the TID and
                    // order number. It is matched on the same five keys as for single-payment
                    // sales.
                    var modoComprovante = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof (Eevc035ComprovanteDeVendaParceladoSemJurosEc))
                        .Cast<Eevc035ComprovanteDeVendaParceladoSemJurosEc>().FirstOrDefault(x => x.NumeroDoPv == transacao.NumeroDoPv && x.NumeroDoRvRo == transacao.NumeroDoRvRo && x.NumeroDoCvNsu == transacao.NumeroDoCvNsu && x.NumeroDoCartao == transacao.NumeroDoCartao && x.NrAutorizacao == transacao.NrAutorizacao);

                    if (modoComprovante != null)
                    {
                        detalheDaVendaDoParceladoSemJuros.Tid = modoComprovante.Tid;
                        detalheDaVendaDoParceladoSemJuros.NumeroPedido = modoComprovante.NumeroDoPedido;
                    }

                    ConciliacaoDeCartao.TransacaoDeCartao.Add(detalheDaVendaDoParceladoSemJuros);
                }
            }
        }

        /// <summary>
        /// Unlike the single-payment mapping, DataDebitoCredito is the summary's first-instalment
        /// credit date, NumeroDeParcelas is the voucher's own count, and the first-instalment and
        /// remaining-instalment net values are both copied. NumeroDeParcelas is not derived from
        /// the list, so it can differ from Parcelas.Count when instalment records are missing or
        /// filtered out. No top-level DataVencimento or tip value is set here.
        /// </summary>
        private TransacaoDeCartao ObterDetalheDaVendaDoParceladoSemJuros(Eevc012ComprovanteDeVendaParceladoSemJuros transacao, Eevc010ResumoDeVendaParceladoSemJuros resumoVenda, List<TransacaoDeCartaoParcela> listaDeParcelas)
        {
            var detalheDaVenda = new TransacaoDeCartao
            {
                TipoDeConciliacao = TipoDeConciliacao.Venda,
                TipoDeOperacao = TipoDeOperacao.VendaAVistaParceladaSemJuros,
                Operadora = ConciliacaoDeCartao.Operadora,
                Bandeira = transacao.Bandeira,
                NumeroRvRo = transacao.NumeroDoRvRo.ToString(),
                ResumoId = transacao.NumeroDoRvRo.ToString(),
                TransacaoId = transacao.NumeroDoCvNsu,

                DataRvRo = resumoVenda.DataDoRv,
                AgenciaCredito = resumoVenda.Agencia,
                BancoCredito = resumoVenda.Banco,
                ContaCredito = resumoVenda.ContaCorrente,
                DataDebitoCredito = resumoVenda.DataCreditoParcela1,
                DataTransacaoCv = transacao.DataDoCv,
                NumeroCv = transacao.NumeroDoCvNsu,
                NumeroDocNsu = transacao.NumeroDoCvNsu,
                DataProcessamento = resumoVenda.DataDoRv,
                ValorVenda = transacao.ValorDaVenda,
                ValorTaxaDeDesconto = transacao.ValorDoDesconto,
                PercentualTaxaDeDesconto = (transacao.ValorDoDesconto / transacao.ValorDaVenda) * 100,
                ValorLiquido = transacao.ValorLiquido,
                StatusTransacao = transacao.StatusCvMotivoRejeicao,
                NumeroAutorizacao = transacao.NrAutorizacao,
                NumeroDoCartao = transacao.NumeroDoCartao,
                Produto = transacao.Bandeira,
                NumeroFilial = transacao.NumeroDoPv,
                TipoDeCaptura = transacao.TipoDeCaptura,
                HoraDaTransacaoCv = transacao.HoraDaTransacao,
                NumeroDeParcelas = transacao.NrParcelas,
                NumeroDoTerminalCv = transacao.NumeroDoTerminal,
                ValorLiquidoParcela1 = transacao.ValorLiquidoParcela1,
                ValorLiquidoDemaisParcelas = transacao.ValorLiquidoDemaisParcelas,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.ByNsu,
                Parcelas = listaDeParcelas
            };

            return detalheDaVenda;
        }

        /// <summary>
        /// Worked case: NrParcelas is 3, and the summary has instalment records numbered "01",
        /// "02", "03" and "04". Record "04" is dropped. "01" gets ValorLiquidoParcela1, and "02"
        /// and "03" get ValorLiquidoDemaisParcelas, each with its own credit date from its record.
        /// </summary>
        private static List<TransacaoDeCartaoParcela> ObterParcelasDoParceladoSemJuros(object[] listaDeRegistrosDoArquivoDeRetorno, Eevc012ComprovanteDeVendaParceladoSemJuros transacao, Eevc010ResumoDeVendaParceladoSemJuros resumoVenda)
        {
            // Instalments are linked to the sale by PV, summary number and summary date, but not
            // by NSU. All sales in the same summary therefore receive the same set of instalment
            // records.
            var parcelas = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eevc014ParcelasDoParceladoSemJuros)).Cast<Eevc014ParcelasDoParceladoSemJuros>().Where(p => p.NumeroDoPv == transacao.NumeroDoPv && p.NumeroDoRvRo == transacao.NumeroDoRvRo && p.DataDoRvRo == resumoVenda.DataDoRv);
            var listaDeParcelas = new List<TransacaoDeCartaoParcela>();

            // count is the position within the filtered sequence, not the instalment number. The
            // first-instalment value therefore goes to whichever kept record comes first in file
            // order: if "02" precedes "01" in the file, "02" receives ValorLiquidoParcela1.
            var count = 0;
            // Instalments numbered above the sale's NrParcelas are dropped. Convert.ToInt32 throws
            // if NumeroDaParcela is not numeric, and it returns 0 for null, so a null number is
            // always kept.
            foreach (var parcela in parcelas.Where(x => Convert.ToInt32(x.NumeroDaParcela) <= transacao.NrParcelas))
            {
                // NumeroParcela keeps the record's text as read, for example "02", while the
                // single-payment path formats the number itself.
                var transacaoDeCartaoParcela = new TransacaoDeCartaoParcela
                {
                    ValorParcela = count == 0 ? transacao.ValorLiquidoParcela1 : transacao.ValorLiquidoDemaisParcelas,
                    DataVencimento = parcela.DataDoCredito,
                    NumeroAutorizacao = transacao.NrAutorizacao,
                    NumeroCartao = transacao.NumeroDoCartao,
                    NumeroParcela = parcela.NumeroDaParcela,
                    StatusCredito = 0.ToString("00")
                };

                // count advances only for kept records, because the Where filter runs before the
                // loop body sees a record.
                count++;

                listaDeParcelas.Add(transacaoDeCartaoParcela);
            }
            // Returns an empty list when no instalment record matches. The caller still emits the
            // sale, with that empty list in Parcelas.
            return listaDeParcelas;
        }

        /// <summary>
        /// Handles airline sales the same way as interest-free instalments. Each 018 voucher is
        /// paired with its 016 summary, the 020 instalments are attached, and an optional 036
        /// e-commerce record supplies Tid and NumeroPedido.
        /// </summary>
        private void ObterTransacao016DetalheDaVendaParceladoIata(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            var listaDeResumoDeVendaParceladoIata = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eevc016ResumoDeVendaIata)).Cast<Eevc016ResumoDeVendaIata>().ToList();

            foreach (var resumoVenda in listaDeResumoDeVendaParceladoIata)
            {
                // Airline vouchers are matched by PV and summary number. The airline summary
                // exposes NumeroDoRvRo where the other summaries use NumeroDoRv.
                var listaComprovanteVendaParceladoIata = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eevc018ComprovanteDeVendaParceladoIata)).Cast<Eevc018ComprovanteDeVendaParceladoIata>().Where(x => x.NumeroDoPv == resumoVenda.NumeroDoPv && x.NumeroDoRvRo == resumoVenda.NumeroDoRvRo);

                foreach (var transacao in listaComprovanteVendaParceladoIata)
                {
                    var listaDeParcelas = ObterParcelasDoParceladoIata(listaDeRegistrosDoArquivoDeRetorno, transacao, resumoVenda);
                    var detalheDaVendaDoParceladoIata = ObterDetalheDaVendaParceladoIata(transacao, resumoVenda, listaDeParcelas);

                    // The airline e-commerce record is optional and matched on the same five keys.
                    // When absent, Tid and NumeroPedido stay unset.
                    var modoComprovante = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof (Eevc036ComprovanteDeVendaRotativoIataEc)).Cast<Eevc036ComprovanteDeVendaRotativoIataEc>()
                        .FirstOrDefault(x=>x.NumeroDoPv == transacao.NumeroDoPv && x.NumeroDoRvRo == transacao.NumeroDoRvRo && x.NumeroDoCvNsu == transacao.NumeroDoCvNsu && x.NumeroDoCartao == transacao.NumeroDoCartao && x.NrAutorizacao == transacao.NrAutorizacao);

                    if (modoComprovante != null)
                    {
                        detalheDaVendaDoParceladoIata.Tid = modoComprovante.Tid;
                        detalheDaVendaDoParceladoIata.NumeroPedido = modoComprovante.NumeroDoPedido;
                    }

                    ConciliacaoDeCartao.TransacaoDeCartao.Add(detalheDaVendaDoParceladoIata);
                }
            }
        }

        /// <summary>
        /// Adds the airline fields on top of the instalment mapping: the four ticket numbers and
        /// the boarding fee. Here DataDebitoCredito comes from the summary's DataDeCredito, whereas
        /// the interest-free path uses the first-instalment credit date. Summary dates are read
        /// from DataDoRvRo.
        /// </summary>
        private TransacaoDeCartao ObterDetalheDaVendaParceladoIata(Eevc018ComprovanteDeVendaParceladoIata transacao, Eevc016ResumoDeVendaIata resumoVenda, List<TransacaoDeCartaoParcela> listaDeParcelas)
        {
            var detalheDaVenda = new TransacaoDeCartao
            {
                TipoDeConciliacao = TipoDeConciliacao.Venda,
                TipoDeOperacao = TipoDeOperacao.VendaAVistaParceladaAutomaticaIata,
                Operadora = ConciliacaoDeCartao.Operadora,
                Bandeira = transacao.Bandeira,
                NumeroRvRo = transacao.NumeroDoRvRo.ToString(),
                ResumoId = transacao.NumeroDoRvRo.ToString(),
                TransacaoId = transacao.NumeroDoCvNsu,
                DataRvRo = resumoVenda.DataDoRvRo,
                AgenciaCredito = resumoVenda.Agencia,
                BancoCredito = resumoVenda.Banco,
                ContaCredito = resumoVenda.ContaCorrente,
                DataDebitoCredito = resumoVenda.DataDeCredito,
                DataTransacaoCv = transacao.DataDoCv,
                NumeroCv = transacao.NumeroDoCvNsu,
                NumeroDocNsu = transacao.NumeroDoCvNsu,
                DataProcessamento = resumoVenda.DataDoRvRo,
                ValorVenda = transacao.ValorDaVenda,
                ValorTaxaDeDesconto = transacao.ValorDoDesconto,
                PercentualTaxaDeDesconto = (transacao.ValorDoDesconto / transacao.ValorDaVenda) * 100,
                ValorLiquido = transacao.ValorLiquido,
                StatusTransacao = transacao.StatusCvMotivoRejeicao,
                NumeroDoBilhete1 = transacao.NumeroDoBilhete1,
                NumeroDoBilhete2 = transacao.NumeroDoBilhete2,
                NumeroDoBilhete3 = transacao.NumeroDoBilhete3,
                NumeroDoBilhete4 = transacao.NumeroDoBilhete4,
                NumeroAutorizacao = transacao.NrAutorizacao,
                NumeroDoCartao = transacao.NumeroDoCartao,
                Produto = transacao.Bandeira,
                NumeroFilial = transacao.NumeroDoPv,
                TipoDeCaptura = transacao.TipoDeCaptura,
                HoraDaTransacaoCv = transacao.HoraDaTransacao,
                NumeroDeParcelas = transacao.NrParcelas,
                NumeroDoTerminalCv = transacao.NumeroDoTerminal,
                ValorTaxaEmbarque = transacao.ValorDaTaxaEmbarque,
                ValorLiquidoParcela1 = transacao.ValorLiquidoParcela1,
                ValorLiquidoDemaisParcelas = transacao.ValorLiquidoDemaisParcelas,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.ByNsu,
                Parcelas = listaDeParcelas
            };

            return detalheDaVenda;
        }

        /// <summary>
        /// Worked case: NrParcelas is 2, and the summary has records "01", "02" and "03". Two
        /// instalments result: the first kept record in file order gets ValorLiquidoParcela1, and
        /// the second gets ValorLiquidoDemaisParcelas.
        /// </summary>
        private static List<TransacaoDeCartaoParcela> ObterParcelasDoParceladoIata(object[] listaDeRegistrosDoArquivoDeRetorno, Eevc018ComprovanteDeVendaParceladoIata transacao, Eevc016ResumoDeVendaIata resumoVenda)
        {
            // Matched by PV, summary number and summary date only, so every sale in one airline
            // summary shares the same instalment records.
            var parcelas = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eevc020ParcelasDoParceladoIata)).Cast<Eevc020ParcelasDoParceladoIata>().Where(p => p.NumeroDoPv == transacao.NumeroDoPv && p.NumeroDoRvRo == transacao.NumeroDoRvRo && p.DataDoRvRo == resumoVenda.DataDoRvRo);
            var listaDeParcelas = new List<TransacaoDeCartaoParcela>();

            var count = 0;
            // Same filter as in the interest-free instalments. Instalments numbered above
            // NrParcelas are skipped, and a non-numeric number throws.
            foreach (var parcela in parcelas.Where(x => Convert.ToInt32(x.NumeroDaParcela) <= transacao.NrParcelas))
            {
                var transacaoDeCartaoParcela = new TransacaoDeCartaoParcela
                {
                    ValorParcela = count == 0 ? transacao.ValorLiquidoParcela1 : transacao.ValorLiquidoDemaisParcelas,
                    DataVencimento = parcela.DataDoCredito,
                    NumeroAutorizacao = transacao.NrAutorizacao,
                    NumeroCartao = transacao.NumeroDoCartao,
                    NumeroParcela = parcela.NumeroDaParcela,
                    StatusCredito = 0.ToString("00")
                };

                count++;

                listaDeParcelas.Add(transacaoDeCartaoParcela);
            }
            return listaDeParcelas;
        }

        /// <summary>
        /// Handles foreign-currency sales. Each 024 voucher is paired with its 022 summary by PV
        /// and summary number, then mapped on its own with a single instalment.
        /// </summary>
        private void ObterTransacao024DetalheDaVendaDolar(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            var listaDeResumoDeVendaDolar = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eevc022ResumoDeVendaDolar)).Cast<Eevc022ResumoDeVendaDolar>().ToList();

            foreach (var resumoVenda in listaDeResumoDeVendaDolar)
            {
                // Foreign-currency vouchers are matched to their summary by PV and summary number.
                // No e-commerce record is looked up for them.
                var listaComprovanteVendaDolar = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eevc024ComprovanteDeVendaDolar)).Cast<Eevc024ComprovanteDeVendaDolar>().Where(x => x.NumeroDoPv == resumoVenda.NumeroDoPv && x.NumeroDoRvRo == resumoVenda.NumeroDoRvRo);

                foreach (var transacao in listaComprovanteVendaDolar)
                {
                    var detalheDaVendaEmDolar = ObterDetalheDaVendaDolar(transacao, resumoVenda);
                    ConciliacaoDeCartao.TransacaoDeCartao.Add(detalheDaVendaEmDolar);
                }
            }
        }

        /// <summary>
        /// Maps a 024 voucher. Unlike the other sale paths, the net value is computed rather than
        /// read: a 200.00 sale with an 8.00 discount gives ValorLiquido 192.00, and the single
        /// instalment carries the same 192.00 on the summary's credit date.
        /// </summary>
        private TransacaoDeCartao ObterDetalheDaVendaDolar(Eevc024ComprovanteDeVendaDolar transacao, Eevc022ResumoDeVendaDolar resumoVenda)
        {
            // A date field that is empty or made only of zeros means no quote date was sent, so
            // the summary's credit date is used instead. Anything else must parse as "dd-MM-yyyy",
            // and a malformed date fails here.
            var dataCotacaoDoDolar = string.IsNullOrEmpty(transacao.DataCotacaoDolar.Trim('0')) ? resumoVenda.DataDeCredito : transacao.DataCotacaoDolar.ConverteStringParaData("dd-MM-yyyy");

            // The currency-specific fields are the quote and its date, the card's country code and
            // a fixed instalment count of one. No tip, no first-instalment or remaining-instalment
            // values and no e-commerce data are set.
            var detalheDaVenda = new TransacaoDeCartao
            {
                TipoDeConciliacao = TipoDeConciliacao.Venda,
                TipoDeOperacao = TipoDeOperacao.VendaAutomaticaDolar,
                Operadora = ConciliacaoDeCartao.Operadora,
                Bandeira = transacao.Bandeira,
                NumeroRvRo = transacao.NumeroDoRvRo.ToString(),
                ResumoId = transacao.NumeroDoRvRo.ToString(),
                TransacaoId = transacao.NumeroDoCvNsu,

                DataRvRo = resumoVenda.DataDoRvRo,
                AgenciaCredito = resumoVenda.Agencia,
                BancoCredito = resumoVenda.Banco,
                ContaCredito = resumoVenda.ContaCorrente,
                DataDebitoCredito = resumoVenda.DataDeCredito,
                DataTransacaoCv = transacao.DataDoCv,
                NumeroCv = transacao.NumeroDoCvNsu,
                NumeroDocNsu = transacao.NumeroDoCvNsu,
                DataProcessamento = resumoVenda.DataDoRvRo,
                ValorVenda = transacao.ValorDaVenda,
                ValorTaxaDeDesconto = transacao.ValorDoDesconto,
                PercentualTaxaDeDesconto = (transacao.ValorDoDesconto / transacao.ValorDaVenda) * 100,
                ValorLiquido = transacao.ValorDaVenda - transacao.ValorDoDesconto,
                StatusTransacao = transacao.StatusCvMotivoRejeicao,
                NumeroAutorizacao = transacao.NrAutorizacao,
                NumeroDoCartao = transacao.NumeroDoCartao,
                Produto = transacao.Bandeira,
                NumeroFilial = transacao.NumeroDoPv,
                TipoDeCaptura = transacao.TipoDeCaptura,
                CotacaoDoDolar = transacao.CotacaoDoDolar,
                DataCotacaoDoDolar = dataCotacaoDoDolar,
                HoraDaTransacaoCv = transacao.HoraDaTransacao,
                NumeroDoTerminalCv = transacao.NumeroDoTerminal,
                PaisDoCartao = transacao.SiglaPais,
                NumeroDeParcelas = 1,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.ByNsu,
                Parcelas = new List<TransacaoDeCartaoParcela>{new TransacaoDeCartaoParcela
                                                                    {
                                                                        DataVencimento = resumoVenda.DataDeCredito,
                                                                        ValorParcela = transacao.ValorDaVenda - transacao.ValorDoDesconto,
                                                                        NumeroAutorizacao = transacao.NrAutorizacao,
                                                                        NumeroCartao = transacao.NumeroDoCartao,
                                                                        NumeroParcela = 1.ToString("00"),
                                                                        StatusCredito = 0.ToString("00")
                                                                    }
                                                                    }
                
            };
            return detalheDaVenda;
        }

        private void ObterTransacao011AjusteACredito(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            // Credit adjustments have no summary/voucher pairing. Each 011 record becomes one
            // transaction on its own.
            var listaDeAjustesACredito = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eevc011AjusteACredito)).Cast<Eevc011AjusteACredito>().ToList();

            // Adjustments are emitted in file order, one row per record, even when two records
            // carry identical values.
            foreach (var ajuste in listaDeAjustesACredito)
            {
                // The adjusted PV fills both NumeroDoPvAjustado and NumeroFilial. The adjustment
                // amount and the credited amount are kept apart, in ValorAjuste and ValorLiquido.
                // With no sale behind it, the row has no NSU, zero instalments, an empty
                // instalment list and a NaoAplicavel grouping.
                var detalheDoAjuste = new TransacaoDeCartao
                {
                    TipoDeConciliacao = TipoDeConciliacao.Venda,
                    TipoDeOperacao = TipoDeOperacao.Ajuste,
                    NumeroDoPvAjustado = ajuste.NumeroDoPvCred,
                    NumeroFilial = ajuste.NumeroDoPvCred,
                    Operadora = ConciliacaoDeCartao.Operadora,
                    Bandeira = ajuste.Bandeira,
                    Produto = ajuste.Bandeira,
                    NumeroRvRo = ajuste.NrResumoCredito.ToString(),
                    ResumoId = ajuste.NrResumoCredito.ToString(),
                    AgenciaCredito = ajuste.Agencia,
                    BancoCredito = ajuste.Banco,
                    ContaCredito = ajuste.ContaCorrente,
                    DataDebitoCredito = ajuste.DataDoCredito,
                    DataProcessamento = ajuste.DataDoAjuste,
                    NaturezaDoMovimento = ajuste.NaturezaCredito,
                    ValorAjuste = ajuste.ValorDoAjuste,
                    ValorLiquido = ajuste.ValorDoCredito,
                    MotivoAjuste = ajuste.MovitoDoAjuste,
                    NumeroDeParcelas = 0,
                    Parcelas = new List<TransacaoDeCartaoParcela>(),
                    IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.NaoAplicavel
                };

                ConciliacaoDeCartao.TransacaoDeCartao.Add(detalheDoAjuste);
            }
        }

        private void ObterTransacao19TransacoesIc(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            // Each 029 record becomes one transaction with no summary lookup. The original summary
            // number is used as the summary, the resumo and the transaction identifier.
            var listaDeTransacoesIc = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof (Eevc029TransacoesIc)).Cast<Eevc029TransacoesIc>();

            // Nothing here depends on another record, so an IC record is emitted even when its
            // original summary is not in the array.
            foreach (var transacao in listaDeTransacoesIc)
            {
                var transacaoDeIc = ObterDetalheTransacoesIc(transacao);
                ConciliacaoDeCartao.TransacaoDeCartao.Add(transacaoDeIc);
            }
        }

        /// <summary>
        /// Maps one 029 record. Its text dates are parsed with ConverteStringParaData's default
        /// format: the original summary date fills DataRvRo and DataTransacaoCv, and the NSU
        /// transaction date fills DataDebitoCredito and DataProcessamento. Gross and net are both
        /// ValorPlusRede. The row is grouped by transaction number, and that number here holds the
        /// original summary number.
        /// </summary>
        private TransacaoDeCartao ObterDetalheTransacoesIc(Eevc029TransacoesIc transacao)
        {
            var transacaoParaIncluir = new TransacaoDeCartao
            {
                TipoDeConciliacao = TipoDeConciliacao.Cancelamento,
                TipoDeOperacao = TipoDeOperacao.VendaAutomaticaDolar,
                Operadora = ConciliacaoDeCartao.Operadora,
                NumeroRvRo = transacao.NumeroDoRvOriginal.ToString(),
                ResumoId = transacao.NumeroDoRvOriginal.ToString(),
                TransacaoId = transacao.NumeroDoRvOriginal.ToString(),
                NumeroDocNsu = transacao.NumeroNsu,
                DataRvRo = transacao.DataDoRvOriginal.ConverteStringParaData(),
                DataDebitoCredito = transacao.DataTransacaoCvNsu.ConverteStringParaData(),
                DataTransacaoCv = transacao.DataDoRvOriginal.ConverteStringParaData(),
                DataProcessamento = transacao.DataTransacaoCvNsu.ConverteStringParaData(),
                ValorVenda = transacao.ValorPlusRede,
                ValorLiquido = transacao.ValorPlusRede,
                NumeroFilial = transacao.NumeroDoPv,
                NumeroDeParcelas = 1,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.ByNumeroDaTransacao,
                TipoDeTransacao = transacao.ModoDeEntradaCartao
            };

            return transacaoParaIncluir;

        }
        private void ObterTransacao070Estorno(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            // Each 070 record becomes one transaction. Reversals carry no summary, so the summary
            // number and resumo are "0".
            var listaDeEstornos = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eevc070Estorno)).Cast<Eevc070Estorno>();
            // Each reversal is emitted on its own. No 070 record is looked up against the sales
            // already added to the list.
            foreach (var estorno in listaDeEstornos) ConciliacaoDeCartao.TransacaoDeCartao.Add(ObterDetalheDoEstorno(estorno));
        }

        /// <summary>
        /// Maps one 070 record. TransacaoId is the reversal's own NSU, while NumeroCv and
        /// NumeroDocNsu take the original sale's NSU when one is informed. The reversed amount
        /// fills ValorVenda, ValorLiquido and ValorCancelamento alike.
        /// </summary>
        private TransacaoDeCartao ObterDetalheDoEstorno(Eevc070Estorno estorno)
        {
            // Computed once and used for both NumeroCv and NumeroDocNsu.
            var numeroComprovante = ObterNumeroDoComprovanteDoEstorno(estorno);
            // The reversal date fills both DataRvRo and DataProcessamento, while DataTransacaoCv
            // and HoraDaTransacaoCv describe the original sale. The card, terminal and order
            // fields are trimmed through ?. so that a null field stays null instead of throwing.
            var transacaoDeCartao = new TransacaoDeCartao
            {
                TipoDeConciliacao = TipoDeConciliacao.Venda,
                TipoDeOperacao = ObterTipoDeOperacaoDoEstorno(estorno),
                Operadora = ConciliacaoDeCartao.Operadora,
                Bandeira = estorno.Bandeira,
                Produto = estorno.Bandeira,
                NumeroFilial = estorno.NumeroDoPv,
                NumeroRvRo = 0.ToString(),
                ResumoId = 0.ToString(),
                TransacaoId = estorno.NumeroDoNsuEstorno,
                NumeroCv = numeroComprovante,
                NumeroDocNsu = numeroComprovante,
                DataRvRo = estorno.DataDoEstorno,
                DataProcessamento = estorno.DataDoEstorno,
                DataTransacaoCv = estorno.DataDaVendaOriginal,
                HoraDaTransacaoCv = estorno.HoraDaVendaOriginal,
                NumeroDoCartao = estorno.NumeroDoCartao?.Trim(),
                NumeroDoTerminalCv = estorno.NumeroDoTerminal?.Trim(),
                Tid = ObterTidDoEstorno(estorno),
                NumeroPedido = estorno.NumeroDoPedido?.Trim(),
                ValorVenda = estorno.ValorDoEstorno,
                ValorLiquido = estorno.ValorDoEstorno,
                ValorCancelamento = estorno.ValorDoEstorno,
                NumeroDeParcelas = 0,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.ByNsu
            };

            return transacaoDeCartao;
        }

        /// <summary>
        /// The comparison is ordinal and exact, so " 1" with a leading space, or "01", is classed
        /// as a full reversal.
        /// </summary>
        private static TipoDeOperacao ObterTipoDeOperacaoDoEstorno(Eevc070Estorno estorno)
        {
            // Only a TipoDeEstorno exactly equal to "1" is a partial reversal. Any other value,
            // including blank or null, is classed as a full reversal.
            return estorno.TipoDeEstorno == TipoDeEstornoParcial ? TipoDeOperacao.VendaAVistaEstornoParcial : TipoDeOperacao.VendaAVistaEstorno;
        }
        
        /// <summary>
        /// Examples: with an original NSU of "000000" and a reversal NSU of "123456", the result is
        /// "123456". An original NSU of "000789" is returned as is, leading zeros included, because
        /// the zeros are stripped only for the test.
        /// </summary>
        private static string ObterNumeroDoComprovanteDoEstorno(Eevc070Estorno estorno)
        {
            // When the original NSU is blank or all zeros, the reversal's own NSU is used as the
            // voucher number, so NumeroCv and NumeroDocNsu always hold some identifier for
            // matching by NSU.
            return EhCampoNumericoNaoInformado(estorno.NumeroDoNsuOriginal) ? estorno.NumeroDoNsuEstorno : estorno.NumeroDoNsuOriginal;
        }

        /// <summary>
        /// Examples: "  000 " gives null, and " 0042 " gives "0042", trimmed of spaces but keeping
        /// its leading zeros.
        /// </summary>
        private static string ObterTidDoEstorno(Eevc070Estorno estorno)
        {
            // A zero-filled or blank TID becomes null rather than a string of zeros, so a later
            // step that checks Tid for a value does not match on an empty key.
            return EhCampoNumericoNaoInformado(estorno.Tid) ? null : estorno.Tid.Trim();
        }

        /// <summary>
        /// Only leading zeros are removed, so "100" and "0100" count as informed. Inner spaces are
        /// not removed either, so "0 0" leaves " 0" after the trims and also counts as informed.
        /// </summary>
        private static bool EhCampoNumericoNaoInformado(string valor)
        {
            // Treats null, empty, blank and all-zero text alike as "not informed": trimming spaces
            // and then leading zeros leaves nothing. For example "000000" and "   " both count as
            // missing, while "000120" does not.
            return string.IsNullOrEmpty(valor?.Trim().TrimStart('0'));
        }
    }
}
