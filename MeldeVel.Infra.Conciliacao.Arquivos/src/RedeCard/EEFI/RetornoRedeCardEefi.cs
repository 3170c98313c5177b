/*
 * Parses a fixed-width settlement return file in which each line starts with a three-digit record
 * code, and turns the parsed records into TransacaoDeCartao entries on the inherited
 * ConciliacaoDeCartao object. A FileHelpers MultiRecordEngine reads the lines and calls
 * CustomRecordSelector, which maps each code to one Eefi record class and throws on any code it
 * does not know. ConvertaListaDeRegistrosEmTransacaoCartao then clears the transaction list and
 * numbers the 034, 035, 036 and 043 records in file order. It next copies file-level data from the
 * 030 header and runs one extractor per record kind in a fixed order, each appending its
 * transactions. Several extractors look up a companion 053 to 057 record with matching keys to add
 * Tid and order number, and 035 adjustments borrow bank and fee data from an earlier 034 credit.
 */
using FileHelpers;
using MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.Layout;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao;
using MeldeVel.Infra.Conciliacao.ConciliacaoDeCartao.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Conciliacao.Arquivos.ConciliacaoDeCartao.RedeCard.EEFI
{
    /// <summary>
    /// Reader for one layout, built on BaseLeitorDeArquivosConciliacaoDeCartao, from which it takes
    /// ConciliacaoDeCartao, LayoutDeConciliacaoDeCartao and NomeDoArquivo. The class itself keeps
    /// only the sequencia counter. That counter carries over from one file to the next, while the
    /// transaction list is cleared at the start of each conversion.
    /// </summary>
    public class RetornoRedeCardEefi : BaseLeitorDeArquivosConciliacaoDeCartao
    {

        /// <summary>
        /// Running number given to 034, 035, 036 and 043 records during conversion; the 035
        /// extractor compares these numbers to tell which credits came before an adjustment. It
        /// starts at 1 and is only incremented, never reset, so a second file converted by the same
        /// instance continues where the first stopped. For example, a first file with five numbered
        /// records leaves it at 6. Only relative order matters to the pairing, so the offset does
        /// not change which credit is chosen.
        /// </summary>
        private int sequencia = 1;

        public RetornoRedeCardEefi()
        {
            // The layout supplies the code and description quoted in the selector's error message.
            // In ObtemHeaderDaConciliacao it also supplies the reconciliation type and operator
            // code copied onto the result, so it must be set before any file is read.
            LayoutDeConciliacaoDeCartao = new LayoutRedeCardEefi();
        }

        /// <summary>
        /// Overrides the base reader's engine factory. The engine is built with
        /// CustomRecordSelector plus the list of record classes it may return, and the two must
        /// stay in step: adding a record code means adding its class here and a branch in the
        /// selector. The list holds 27 classes, one for each code the selector recognises, and each
        /// line the engine reads becomes an instance of the class the selector names.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            MultiRecordEngine engine;

            //Cria dinamicamente uma engine de multi records com base em valores que sao indentificador no meio da string passada
            return engine = new MultiRecordEngine(CustomRecordSelector, typeof(Eefi030HeaderDoArquivo)
                                                                      , typeof(Eefi032HeaderDaMatriz)
                                                                      , typeof(Eefi034Creditos)
                                                                      , typeof(Eefi035AjusteNetEDesagendamento)
                                                                      , typeof(Eefi036Antecipacoes)
                                                                      , typeof(Eefi037TotalizadorDeCreditos)
                                                                      , typeof(Eefi038AjusteADebitoViaBanco)
                                                                      , typeof(Eefi040Serasa)
                                                                      , typeof(Eefi041Avs)
                                                                      , typeof(Eefi042SecureCode)
                                                                      , typeof(Eefi043AjusteACredito)
                                                                      , typeof(Eefi044DebitosPendentes)
                                                                      , typeof(Eefi045DebitosLiquidados)
                                                                      , typeof(Eefi046TransacaoNegociadaLiquidada)
                                                                      , typeof(Eefi047TransacaoEmNegociacao)
                                                                      , typeof(Eefi048NegociacoesDesfeitas)
                                                                      , typeof(Eefi049DesagendamentoDeParcelas)
                                                                      , typeof(Eefi050TotalizadorMatriz)
                                                                      , typeof(Eefi052TrailerDoArquivo)
                                                                      , typeof(Eefi053AjusteNetEDesagendamentoEc)
                                                                      , typeof(Eefi054AjusteADebitoViaBancoEc)
                                                                      , typeof(Eefi055DebitosPendentesEc)
                                                                      , typeof(Eefi056DebitosLiquidadosEc)
                                                                      , typeof(Eefi057DesagendamentoDeParcelasEc)
                                                                      , typeof(Eefi064PagamentoSuspenso)
                                                                      , typeof(Eefi066ReservaTecnica)
                                                                      , typeof(Eefi069DesagendamentoDeParcelas)
                                                                      );


        }


        /// <summary>
        /// Called by the engine once per line with the raw line text; it returns the class to parse
        /// that line into. It tries header codes, then detail codes, then trailer codes, and the
        /// first match wins. Every code tested is three characters long and all of them differ, so
        /// at most one check can succeed. The grouping therefore only organises the code and does
        /// not change the result. A line starting with, say, 039 or 051 matches none of them.
        /// </summary>
        private Type CustomRecordSelector(MultiRecordEngine engine, String recordString)
        {
            // Os headers e trailers so possuem indentificador de header e nucleo(que esta dentro do arquivo)
            if (ValidaHeaders(recordString, out var type)) return type;

            //identificar detalhes de cada core(nutcleo) e retornar a classe do Eefi detalhe da core(nucleo)
            if (ValidaDetalhes(recordString, out var type1)) return type1;


            // Trailer codes 050 and 052 are tried last. Since no code overlaps another, moving
            // this check earlier would not change which class is picked.
            if (ValidaTrailer(recordString, out var typef)) return typef;

            // Instead of returning null, an unrecognised line stops the read with an exception
            // that quotes the layout code, the layout description and the full line text. For
            // example, a line beginning with 099 aborts the read at that line.
            throw new Exception("Arquivo incompatível com o Layout [" + LayoutDeConciliacaoDeCartao.CodigoDoLayout + " - " + LayoutDeConciliacaoDeCartao.DescricaoDoLayout + "] Conteudo da Linha [" + recordString + "]");

        }

        /// <summary>
        /// Recognises the two header codes, 030 and 032, and reports the matching class through the
        /// out parameter. On no match it sets the out value to null and returns false so the
        /// selector moves on.
        /// </summary>
        private bool ValidaHeaders(string recordString, out Type type)
        {
            if (SeFor030HeaderDoArquivo(recordString))
            {
                type = typeof(Eefi030HeaderDoArquivo);
                return true;
            }
            else if (SeFor032HeaderDaMatriz(recordString))
            {
                type = typeof(Eefi032HeaderDaMatriz);
                return true;
            }
            else
            {
                type = null;
                return false;
            }
        }

        /// <summary>
        /// Maps the 23 detail codes to their classes with one independent check each, returning at
        /// the first hit. Codes 053 to 057 are the companion records that the extractors later
        /// match against 035, 038, 044, 045 and 049 details to add Tid and order number.
        /// </summary>
        private static bool ValidaDetalhes(string recordString, out Type type1)
        {
            if (SeFor034Creditos(recordString))
            {
                type1 = typeof(Eefi034Creditos);
                return true;
            }
            if (SeFor035AjusteNetEDesagendamento(recordString))
            {
                type1 = typeof(Eefi035AjusteNetEDesagendamento);
                return true;
            }
            if (SeFor036Antecipacoes(recordString))
            {
                type1 = typeof(Eefi036Antecipacoes);
                return true;
            }
            if (SeFor037TotalizadorDeCreditos(recordString))
            {
                type1 = typeof(Eefi037TotalizadorDeCreditos);
                return true;
            }
            if (SeFor038AjusteADebitoViaBanco(recordString))
            {
                type1 = typeof(Eefi038AjusteADebitoViaBanco);
                return true;
            }
            if (SeFor040Serasa(recordString))
            {
                type1 = typeof(Eefi040Serasa);
                return true;
            }
            if (SeFor041Avs(recordString))
            {
                type1 = typeof(Eefi041Avs);
                return true;
            }
            if (SeFor042SecureCode(recordString))
            {
                type1 = typeof(Eefi042SecureCode);
                return true;
            }
            if (SeFor043AjusteACredito(recordString))
            {
                type1 = typeof(Eefi043AjusteACredito);
                return true;
            }
            if (SeFor044DebitosPendentes(recordString))
            {
                type1 = typeof(Eefi044DebitosPendentes);
                return true;
            }
            if (SeFor045DebitosLiquidados(recordString))
            {
                type1 = typeof(Eefi045DebitosLiquidados);
                return true;
            }
            if (SeFor046TransacaoNegociadaLiquidada(recordString))
            {
                type1 = typeof(Eefi046TransacaoNegociadaLiquidada);
                return true;
            }
            if (SeFor047TransacaoEmNegociacao(recordString))
            {
                type1 = typeof(Eefi047TransacaoEmNegociacao);
                return true;
            }
            if (SeFor048NegociacoesDesfeitas(recordString))
            {
                type1 = typeof(Eefi048NegociacoesDesfeitas);
                return true;
            }
            if (SeFor049DesagendamentoDeParcelas(recordString))
            {
                type1 = typeof(Eefi049DesagendamentoDeParcelas);
                return true;
            }
            if (SeFor053AjusteNetEDesagendamentoEc(recordString))
            {
                type1 = typeof(Eefi053AjusteNetEDesagendamentoEc);
                return true;
            }
            if (SeFor054AjusteADebitoViaBancoEc(recordString))
            {
                type1 = typeof(Eefi054AjusteADebitoViaBancoEc);
                return true;
            }
            if (SeFor055DebitosPendentesEc(recordString))
            {
                type1 = typeof(Eefi055DebitosPendentesEc);
                return true;
            }
            if (SeFor056DebitosLiquidadosEc(recordString))
            {
                type1 = typeof(Eefi056DebitosLiquidadosEc);
                return true;
            }
            if (SeFor057DesagendamentoDeParcelasEc(recordString))
            {
                type1 = typeof(Eefi057DesagendamentoDeParcelasEc);
                return true;
            }
            if (SeFor064PagamentoSuspenso(recordString))
            {
                type1 = typeof(Eefi064PagamentoSuspenso);
                return true;
            }
            if (SeFor066ReservaTecnica(recordString))
            {
                type1 = typeof(Eefi066ReservaTecnica);
                return true;
            }
            if (SeFor069DesagendamentoDeParcelas(recordString))
            {
                type1 = typeof(Eefi069DesagendamentoDeParcelas);
                return true;
            }
            // No detail code matched; the caller goes on to the trailer check.
            type1 = null;
            return false;
        }

        /// <summary>
        /// Recognises 050 and 052, the last group the selector tries, with the same out-parameter
        /// convention as the header check.
        /// </summary>
        private bool ValidaTrailer(string recordString, out Type typef)
        {
            if (SeFor050TotalizadorMatriz(recordString))
            {
                typef = typeof(Eefi050TotalizadorMatriz);
                return true;
            }
            else if (SeFor052TrailerDoArquivo(recordString))
            {
                typef = typeof(Eefi052TrailerDoArquivo);
                return true;
            }
            else
            {
                typef = null;
                return false;
            }
        }

        //*********************************************HEADER********************
        private static bool SeFor030HeaderDoArquivo(string recordString) => recordString.StartsWith("030");
        private static bool SeFor18TransacaoNegociadaLiquidadaDebito(string recordString) => recordString.StartsWith("18");
        private static bool SeFor032HeaderDaMatriz(string recordString) => recordString.StartsWith("032");

        //********************************DETALHES**************************************

        private static bool SeFor034Creditos(string recordString) => recordString.StartsWith("034");
        /// <summary>
        /// Each helper tests only the start of the line, so the code must sit in the first three
        /// characters. A line shorter than three characters, including an empty one, makes every
        /// check false.
        /// </summary>
        private static bool SeFor035AjusteNetEDesagendamento(string recordString) => recordString.StartsWith("035");
        private static bool SeFor036Antecipacoes(string recordString) => recordString.StartsWith("036");
        private static bool SeFor037TotalizadorDeCreditos(string recordString) => recordString.StartsWith("037");
        private static bool SeFor038AjusteADebitoViaBanco(string recordString) => recordString.StartsWith("038");
        private static bool SeFor040Serasa(string recordString) => recordString.StartsWith("040");
        private static bool SeFor041Avs(string recordString) => recordString.StartsWith("041");
        private static bool SeFor042SecureCode(string recordString) => recordString.StartsWith("042");
        private static bool SeFor043AjusteACredito(string recordString) => recordString.StartsWith("043");
        private static bool SeFor044DebitosPendentes(string recordString) => recordString.StartsWith("044");
        private static bool SeFor045DebitosLiquidados(string recordString) => recordString.StartsWith("045");
        private static bool SeFor046TransacaoNegociadaLiquidada(string recordString) => recordString.StartsWith("046");
        private static bool SeFor047TransacaoEmNegociacao(string recordString) => recordString.StartsWith("047");
        private static bool SeFor048NegociacoesDesfeitas(string recordString) => recordString.StartsWith("048");
        private static bool SeFor049DesagendamentoDeParcelas(string recordString) => recordString.StartsWith("049");
        private static bool SeFor050TotalizadorMatriz(string recordString) => recordString.StartsWith("050");
        private static bool SeFor052TrailerDoArquivo(string recordString) => recordString.StartsWith("052");
        private static bool SeFor053AjusteNetEDesagendamentoEc(string recordString) => recordString.StartsWith("053");
        private static bool SeFor054AjusteADebitoViaBancoEc(string recordString) => recordString.StartsWith("054");
        private static bool SeFor055DebitosPendentesEc(string recordString) => recordString.StartsWith("055");
        private static bool SeFor056DebitosLiquidadosEc(string recordString) => recordString.StartsWith("056");
        private static bool SeFor057DesagendamentoDeParcelasEc(string recordString) => recordString.StartsWith("057");
        private static bool SeFor069DesagendamentoDeParcelas(string recordString) => recordString.StartsWith("069");
        private static bool SeFor064PagamentoSuspenso(string recordString) => recordString.StartsWith("064");
        private static bool SeFor066ReservaTecnica(string recordString) => recordString.StartsWith("066");

        /// <summary>
        /// Builds the reconciliation result from the records the engine produced. The steps run in
        /// a fixed order: clear the previous transactions, number the records that need a sequence,
        /// fill the file-level fields, then append transactions kind by kind. It returns
        /// ConciliacaoDeCartao after filling it.
        /// </summary>
        protected override IConciliacaoCartao ConvertaListaDeRegistrosEmTransacaoCartao(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            // Emptying the list first keeps transactions added to this object by an earlier
            // conversion from being reported again together with the new file's.
            ConciliacaoDeCartao.TransacaoDeCartao.Clear();

            // Gives 034, 035, 036 and 043 records one shared running number in the order they
            // appear in the array. Other record kinds are skipped and do not consume a number. For
            // example, records 034, 037, 035, 034, 035 receive 1, none, 2, 3, 4. The 035 extractor
            // relies on these numbers to pair each adjustment with a credit that precedes it.
            foreach (var registro in listaDeRegistrosDoArquivoDeRetorno)
            {
                if (registro is Eefi034Creditos eefi)
                {
                    eefi.Sequencia = sequencia;
                    sequencia++;
                }
                else if (registro is Eefi035AjusteNetEDesagendamento nova)
                {
                    nova.Sequencia = sequencia;
                    sequencia++;
                }
                else if (registro is Eefi036Antecipacoes atecipacao)
                {
                    atecipacao.Sequencia = sequencia;
                    sequencia++;
                }
                else if (registro is Eefi043AjusteACredito ajusteAcredito)
                {
                    ajusteAcredito.Sequencia = sequencia;
                    sequencia++;
                }
            }

            // Must run before the extractors. It sets ConciliacaoDeCartao.Operadora, which every
            // extractor copies onto its transactions, so reversing these calls would stamp them
            // with whatever operator value the object held before.
            ObtemHeaderDaConciliacao(listaDeRegistrosDoArquivoDeRetorno);

            ObtemTransacoesDaConciliacao(listaDeRegistrosDoArquivoDeRetorno);

            return ConciliacaoDeCartao;
        }

        /// <summary>
        /// Runs the extractors in a fixed order. The transaction list therefore holds all 034
        /// credits first, then 035, 036, 038, 043, 044, 045, 046, 047, 048, 049, 064, 066 and 069
        /// entries. Each extractor scans the whole record array for its own class, so file order is
        /// kept only within one kind. Records of kinds 032, 037, 040, 041, 042, 050 and 052 add no
        /// transaction here.
        /// </summary>
        private void ObtemTransacoesDaConciliacao(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            // The credit step does not feed the later ones. The 035 extractor reads 034 records
            // from the array directly, not from this step's output.
            ObterTransacao034Creditos(listaDeRegistrosDoArquivoDeRetorno);

            ObterTransacao035AjusteNetOuDesagendamento(listaDeRegistrosDoArquivoDeRetorno);

            ObterTransacao036Antecipacao(listaDeRegistrosDoArquivoDeRetorno);

            ObterTransacao038AjusteADebitoViaBanco(listaDeRegistrosDoArquivoDeRetorno);

            ObterTransacao043AjusteACredito(listaDeRegistrosDoArquivoDeRetorno);

            ObterTransacao044AjusteADebito(listaDeRegistrosDoArquivoDeRetorno);

            ObterTransacao045DebitosLiquidados(listaDeRegistrosDoArquivoDeRetorno);

            ObterTransacao046LiquidadoNegociado(listaDeRegistrosDoArquivoDeRetorno);

            ObterTransacao047Negociado(listaDeRegistrosDoArquivoDeRetorno);

            ObterTransacao048NegociacoesDesfeitas(listaDeRegistrosDoArquivoDeRetorno);

            ObterTransacao049DesagendamentoDeParcela(listaDeRegistrosDoArquivoDeRetorno);

            ObterTransacao064PagamentoSuspenso(listaDeRegistrosDoArquivoDeRetorno);

            ObterTransacao066ReservaTecnica(listaDeRegistrosDoArquivoDeRetorno);

            ObterTransacao069DesagendamentoDeParcela(listaDeRegistrosDoArquivoDeRetorno);

        }

        /// <summary>
        /// Turns each 034 credit into a transaction, except credits that a 035 adjustment already
        /// accounts for. Credits whose movement date is unset become predated credits; the others
        /// become post-dated credits.
        /// </summary>
        private void ObterTransacao034Creditos(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            // Both lists keep only records whose runtime type is exactly the named class, in array
            // order, so a subclass of either record would not be picked up.
            var listaDeAjustesOuDesagendamento = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eefi035AjusteNetEDesagendamento)).Cast<Eefi035AjusteNetEDesagendamento>().ToList();

            var listaDeTransacao034Creditos = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eefi034Creditos)).Cast<Eefi034Creditos>().ToList();

            // A credit is dropped when some 035 has the same original PV, an original RV equal to
            // the credit's RV, and an adjustment value equal to the credit's posted value. For
            // example, a credit with PV 100, RV 55 and value 80.00 is skipped if a 035 carries PV
            // 100, RV 55 and adjustment 80.00, but kept if the adjustment is 79.90. One 035 can
            // remove several identical credits, and the 035 extractor still sees the dropped
            // credits.
            listaDeTransacao034Creditos = listaDeTransacao034Creditos.Where(c =>
                   !listaDeAjustesOuDesagendamento.Exists(
                       x => x.NumeroDoPvOriginal == c.NumeroDoPvOriginal
                            && x.NumeroDoRvOriginal == c.NumeroDoRvRo
                            && x.ValorDoAjuste == c.ValorDoLancamento)).ToList();

            foreach (var credito in listaDeTransacao034Creditos)
            {
                // The installment field is split on '/', so for '02/03' the parcel is '02' and the
                // count is 3. String.Split returns at least one element: a field without a slash,
                // such as '1', gives parcel '1' and falls back to a count of 1, and an empty field
                // gives an empty parcel.
                string[] numeroParcela = credito.NumeroDaParcela.Split('/');

                string numeroDaParcelaRv = numeroParcela.Length > 0 ? numeroParcela[0] : "";

                // The movement date decides the operation type. When it parses to
                // DateTime.MinValue, the credit is treated as predated and grouped by advance, and
                // the posting date DataDoLancamento stands in for the processing and due dates
                // below. Otherwise the credit is post-dated, grouped by due date, and the parsed
                // date is used for both.
                DateTime dataProcessamento = credito.DataDoMovimento.ConverteStringParaData();

                TipoDeOperacao tipoOperacao = TipoDeOperacao.CREDITO_POSTECIPADO;

                TipoAgrupadorNaBaixaEnum tipoAgrupadorNaBaixa = TipoAgrupadorNaBaixaEnum.POR_DATA_VENCIMENTO;

                if (dataProcessamento == DateTime.MinValue)
                {
                    tipoOperacao = TipoDeOperacao.CREDITO_PREDATADO;
                    tipoAgrupadorNaBaixa = TipoAgrupadorNaBaixaEnum.ADIANTAMENTO;
                }

                // The count comes from the text after the first slash and must be a whole number.
                // A non-numeric value makes Convert.ToInt32 throw FormatException, and a count of
                // 0 makes the division below throw DivideByZeroException. Text after a second
                // slash is ignored.
                decimal numeroDeParcelasRv = numeroParcela.Length > 1 ? Convert.ToInt32(numeroParcela[1]) : 1;

                // The discount fee is spread evenly over the installments, so a fee of 30.00 on
                // '02/03' gives 10.00 for this transaction. The percentage below uses the whole
                // fee over the gross RV value instead: 30.00 on a gross value of 600.00 gives 5,
                // and a gross value of zero makes that division throw.
                decimal valorTaxaDeDesconto = credito.ValorTaxaDesconto / numeroDeParcelasRv;

                TransacaoDeCartao detalheDoCredito = new TransacaoDeCartao
                {
                    TipoDeConciliacao = TipoDeConciliacao.COM_CIELO_AJUSTES_RECEBIVEIS,
                    TipoDeOperacao = tipoOperacao,
                    Operadora = ConciliacaoDeCartao.Operadora,
                    Bandeira = credito.Bandeira,                                           //Codigo da bandeira referente a venda
                    NumeroRvRo = credito.NumeroDoRvRo.ToString(),                             //Numero do RV
                    ResumoId = credito.NumeroDoRvRo.ToString(),                               //Numero do RV
                    DataRvRo = credito.DataDoRv,                                        //Data da venda
                    AgenciaCredito = credito.Agencia,                                         //Agencia bancaria do PV creditada
                    BancoCredito = credito.Banco,                                                //Banco. 104 para CEF, ele pode ser trocado por outro banco, nessa situacao a forma de pagamento = TED
                    ContaCredito = credito.ContaCorrente,                            //Numero da conta corrente que foi creditada
                    DataDebitoCredito = credito.DataDoLancamento,                             //Data do credito da venda. Existe quando o pais de venda e o mesmo de liquidacao.
                    DataTransacaoCv = credito.DataDoLancamento,                             //Data da venda
                    DataProcessamento = dataProcessamento == DateTime.MinValue ? credito.DataDoLancamento: dataProcessamento,                      //Data da entrada da venda
                    DataVencimento = dataProcessamento == DateTime.MinValue ? credito.DataDoLancamento : dataProcessamento,                          //Data de vencimento da parcela. Os dados com 99999999 e 00000000 determinam que a parcela nao foi emitida
                    ValorVenda = credito.ValorBrutoRv,                                          //Valor original da venda
                    ValorTaxaDeDesconto = valorTaxaDeDesconto,                          //Valor do desconto aplicado
                    PercentualTaxaDeDesconto = credito.ValorTaxaDesconto / credito.ValorBrutoRv * 100,                 //Percentual do desconto aplicado
                    ValorLiquido = credito.ValorDoLancamento,                             //Valor liquido a ser creditado/debitado
                    StatusTransacao = credito.StatusDoCredito,
                    Produto = credito.Bandeira,
                    NumeroFilial = credito.NumeroDoPv,
                    NumeroDaParacelaRv = numeroDaParcelaRv,
                    NumeroOrdemDebitoCredito = credito.NumeroDoDocumento,
                    NaturezaDoMovimento = credito.NaturezaDoLancamento,
                    TipoDeTransacao = credito.TipoDeTransacao,
                    IdentificadoNaBaixaPor = tipoAgrupadorNaBaixa,
                   
                };
                
                // Credits are appended in array order right after the list was cleared, so they
                // come before every other kind in the result.
                ConciliacaoDeCartao.TransacaoDeCartao.Add(detalheDoCredito);
            }
        }

        /// <summary>
        /// Copies the file name, reconciliation type and operator code onto the result
        /// unconditionally, then reads the first 030 header in array order if there is one. When a
        /// file holds several headers, only the first counts. A file without one leaves
        /// DataEHoraDoArquivo and TipoDeProcessamentoEnum with whatever values the object already
        /// had.
        /// </summary>
        private void ObtemHeaderDaConciliacao(IEnumerable<object> listaDeRegistrosDoArquivoDeRetorno)
        {
            ConciliacaoDeCartao.NomeDoArquivo = NomeDoArquivo;
            ConciliacaoDeCartao.TipoDeConciliacao = LayoutDeConciliacaoDeCartao.TipoDeConciliacao;
            ConciliacaoDeCartao.Operadora = LayoutDeConciliacaoDeCartao.OperadoraCodigo;

            Eefi030HeaderDoArquivo headerDoArquivo = (Eefi030HeaderDoArquivo)listaDeRegistrosDoArquivoDeRetorno.FirstOrDefault(x => x.GetType() == typeof(Eefi030HeaderDoArquivo));
            if (headerDoArquivo != null)
            {
                ConciliacaoDeCartao.DataEHoraDoArquivo = headerDoArquivo.DataDeEmissao;

                // The test is a case-sensitive substring match on the lower-case word. A movement
                // type containing 'reprocessamento' anywhere marks the file as reprocessing, while
                // an upper-case 'REPROCESSAMENTO' leaves it NORMAL.
                ConciliacaoDeCartao.TipoDeProcessamentoEnum = headerDoArquivo.TipoDeMovimento.Contains("reprocessamento") ? TipoDeProcessamentoEnum.REPROCESSAMENTO : TipoDeProcessamentoEnum.NORMAL;
                
            }
        }

        /// <summary>
        /// Copies bank, discount, status, product, installment and transaction-type data from a
        /// paired 034 credit onto a transaction already built from a 035, overwriting those fields.
        /// The installment and fee arithmetic repeats the credit extractor's: a fee of 12.00 on
        /// '01/04' gives 3.00 per installment. A zero count or a zero gross value makes the
        /// division throw.
        /// </summary>
        private void PreencherComplementoTransacao034Creditos(object[] listaDeRegistrosDoArquivoDeRetorno, Eefi034Creditos transacao, TransacaoDeCartao detalheDoCredito)
        {
            string[] numeroParcela = transacao.NumeroDaParcela.Split('/');
            string numeroDaParcelaRv = numeroParcela.Length > 0 ? numeroParcela[0] : "";
            decimal numeroDeParcelasRv = numeroParcela.Length > 1 ? Convert.ToInt32(numeroParcela[1]) : 1;
            decimal valorTaxaDeDesconto = transacao.ValorTaxaDesconto / numeroDeParcelasRv;

            detalheDoCredito.AgenciaCredito = transacao.Agencia;
            detalheDoCredito.BancoCredito = transacao.Banco;
            detalheDoCredito.ContaCredito = transacao.ContaCorrente;
            detalheDoCredito.ValorTaxaDeDesconto = valorTaxaDeDesconto;
            detalheDoCredito.PercentualTaxaDeDesconto = transacao.ValorTaxaDesconto / transacao.ValorBrutoRv * 100;
            detalheDoCredito.StatusTransacao = transacao.StatusDoCredito;
            detalheDoCredito.Produto = transacao.Bandeira;
            detalheDoCredito.NumeroDaParacelaRv = numeroDaParcelaRv;
            detalheDoCredito.TipoDeTransacao = transacao.TipoDeTransacao;

        }
      
        /// <summary>
        /// Turns each 036 advance into a TRANSACAO_ANTECIPADA transaction, without looking up any
        /// companion record. The original PV becomes the branch and the record's own PV becomes the
        /// adjusted PV. The fee is split per installment as for credits, so 20.00 on '01/02' gives
        /// 10.00, while ValorTaxaDeAntecipacao and the percentage use the whole fee. A zero count
        /// or zero gross value makes those divisions throw.
        /// </summary>
        private void ObterTransacao036Antecipacao(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            var listaDeTransacao036Antecipacoes = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eefi036Antecipacoes)).Cast<Eefi036Antecipacoes>().ToList();

            foreach (var antecipacao in listaDeTransacao036Antecipacoes)
            {
                string[] numeroParcela = antecipacao.NrParcelaDeTotal.Split('/');

                string numeroDaParcelaRv = numeroParcela.Length > 0 ? numeroParcela[0] : "";

                decimal numeroDeParcelasRv = numeroParcela.Length > 1 ? Convert.ToInt32(numeroParcela[1]) : 1;

                decimal valorTaxaDeDesconto = antecipacao.TaxaDeDesconto / numeroDeParcelasRv;

                TransacaoDeCartao detalheDeAntecipacao = new TransacaoDeCartao
                {
                    TipoDeConciliacao = TipoDeConciliacao.COM_CIELO_AJUSTES_RECEBIVEIS,
                    TipoDeOperacao = TipoDeOperacao.TRANSACAO_ANTECIPADA,
                    NumeroFilial = antecipacao.NumeroDoPvOriginal,
                    NumeroDoPvAjustado = antecipacao.NumeroDoPv,
                    Operadora = ConciliacaoDeCartao.Operadora,
                    Bandeira = antecipacao.Bandeira,                                       //Codigo da bandeira referente a venda
                    NumeroRvRo = antecipacao.NumeroDoRv.ToString(),                                 //Numero do RV
                    ResumoId = antecipacao.NumeroDoRv.ToString(),                                   //Numero do RV
                    DataTransacaoCv = antecipacao.DataDoRv,                                 //Data da venda
                    DataRvRo = antecipacao.DataDoRv,                                        //Data da venda
                    AgenciaCredito = antecipacao.Agencia,                                       //Agencia bancaria do PV creditada
                    BancoCredito = antecipacao.Banco,                                           //Banco. 104 para CEF, ele pode ser trocado por outro banco, nessa situacao a forma de pagamento = TED
                    ContaCredito = antecipacao.ContaCorrente,                                 //Numero da conta corrente que foi creditada
                    DataDebitoCredito = antecipacao.DataDoLancamento,                               //Data do credito da venda. Existe quando o pais de venda e o mesmo de liquidacao.
                    NumeroOrdemDebitoCredito = antecipacao.NumeroDoDocumento,                     //  	Refere-se ao N. da Ordem de Débito (Cod. Acerto) ou Crédito que já foi (ou vai ser) creditada ao estabelecimento. 
                    NumeroDaParacelaRv = numeroDaParcelaRv,
                    ValorTaxaDeDesconto = valorTaxaDeDesconto, 
                    PercentualTaxaDeDesconto = antecipacao.TaxaDeDesconto / antecipacao.ValorBruto * 100,//Percentual do desconto aplicado  
                    ValorVenda = antecipacao.ValorBruto,                                        //Valor original da venda 
                    ValorAjuste = antecipacao.ValorDoCreditoOriginal,
                    TipoDeAjuste = antecipacao.NaturezaDoLancamento, 
                    ValorLiquido = antecipacao.ValorDoLancamento,
                    NaturezaDoMovimento = antecipacao.NaturezaDoLancamento,
                    DataProcessamento = antecipacao.DataDoLancamento,
                    DataVencimento = antecipacao.DataDoVencimentoOriginal,
                    ValorTaxaDeAntecipacao = antecipacao.TaxaDeDesconto,
                    IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.POR_DATA_VENCIMENTO,
                };
                ConciliacaoDeCartao.TransacaoDeCartao.Add(detalheDeAntecipacao);
            }
        }

        /// <summary>
        /// Builds one transaction per 035 record, adds identifiers from a matching 053 record, and
        /// completes it with data from an earlier 034 credit that is still unpaired. Unlike the
        /// credit extractor, it reads every 034 in the array, including credits that extractor
        /// dropped because a 035 matched them.
        /// </summary>
        private void ObterTransacao035AjusteNetOuDesagendamento(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            // Holds the sequences of the 034 credits already used, so that each 034 is paired with
            // at most one 035.
            var sequenciasDetalhesUsados = new HashSet<decimal>();

            var listaDeTransacao035AjusteNetEDesagendamentos = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eefi035AjusteNetEDesagendamento)).Cast<Eefi035AjusteNetEDesagendamento>().ToList();
            var listaDeTransacao034Creditos = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eefi034Creditos)).Cast<Eefi034Creditos>().ToList();
            
            foreach (var transacao in listaDeTransacao035AjusteNetEDesagendamentos)
            {
                TransacaoDeCartao detalheDoAjusteOuDesagendamento = ObterDetalheDoAjusteOuDesagendamento(transacao);

                // The 053 lookup requires all five keys to be equal: original PV, original RV,
                // NSU, card number and authorization. Only the first match is used. With no match,
                // Tid and order number stay unset.
                var ajusteEc = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eefi053AjusteNetEDesagendamentoEc)).Cast<Eefi053AjusteNetEDesagendamentoEc>()
                                                                 .FirstOrDefault(x => x.NumeroDoPvOriginal == transacao.NumeroDoPvOriginal
                                                                                      && x.NumeroDoRvOriginal == transacao.NumeroDoRvOriginal
                                                                                      && x.NumeroDoNsu == transacao.NumeroDoNsu
                                                                                      && x.NumeroDoCartao == transacao.NumeroDoCartao
                                                                                      && x.NrAutorizacao == transacao.NumeroAutorizacao);

                if (ajusteEc != null)
                {
                    detalheDoAjusteOuDesagendamento.Tid = ajusteEc.Tid;
                    detalheDoAjusteOuDesagendamento.NumeroPedido = ajusteEc.NumeroDoPedido;
                }


                if (listaDeTransacao034Creditos.Any())
                {
                    // A 034 qualifies when it has the same PV and RV, comes before this 035, and
                    // has not been paired yet. For example, with credits at
                    // sequences 1 and 3 and 035s at 2 and 4, the 035 at 2 takes credit 1 and the
                    // one at 4 takes credit 3.
                    var transacao034 = listaDeTransacao034Creditos.FirstOrDefault(x => x.NumeroDoPvOriginal == transacao.NumeroDoPvOriginal
                        && x.NumeroDoRvRo == transacao.NumeroDoRvOriginal
                        && x.Sequencia < transacao.Sequencia
                        && !sequenciasDetalhesUsados.Contains(x.Sequencia));
                    
                    // Without a qualifying credit, the transaction keeps its bank, fee and
                    // installment fields unset, but it is still added below, so every 035 yields
                    // exactly one transaction.
                    if (transacao034 != null)
                    {
                        // Recording the sequence here is what keeps a later 035 from taking the
                        // same credit and makes the pairing one-to-one.
                        sequenciasDetalhesUsados.Add(transacao034.Sequencia);
                        // The credit's data overwrites the bank, fee, status, product, installment
                        // and transaction-type fields just built from the 035 record.
                        PreencherComplementoTransacao034Creditos(listaDeRegistrosDoArquivoDeRetorno, transacao034, detalheDoAjusteOuDesagendamento);
                    }
                }

                ConciliacaoDeCartao.TransacaoDeCartao.Add(detalheDoAjusteOuDesagendamento);
            }
        }

        /// <summary>
        /// Builds the 035 transaction. Its four dates are parsed with the explicit ddMMyyyy
        /// pattern, so the first two digits are the day, whereas most other record kinds call the
        /// extension without a pattern. ValorAjuste and ValorCancelamento both take the adjustment
        /// value, and MotivoAjuste and MotivoCancelamento both take the adjustment reason.
        /// </summary>
        private TransacaoDeCartao ObterDetalheDoAjusteOuDesagendamento(Eefi035AjusteNetEDesagendamento transacao)
        {
            DateTime dataDaCarta = transacao.DataDaCarta.ConverteStringParaData("ddMMyyyy");
            DateTime dataRvOriginal = transacao.DataDoRvOriginal.ConverteStringParaData("ddMMyyyy");
            DateTime dataDoCredito = transacao.DataDoCredito.ConverteStringParaData("ddMMyyyy");
            DateTime dateTransacaoCv = transacao.DataDaTransacaoCv.ConverteStringParaData("ddMMyyyy");
            // Only a movement type of exactly 'D' marks an unscheduling; any other value,
            // including lower-case 'd', becomes AJUSTE_A_DEBITO. The debit order number falls back
            // to NumeroDaOrdemDeDebito2 when the first field is empty or all zeros, since '000000'
            // trims to empty. DataCarta uses the dd/MM/yyyy custom format, in which '/' becomes
            // the current culture's date separator. DataVencimento repeats the credit date.
            TransacaoDeCartao detalheDoAjusteOuDesagendamento = new TransacaoDeCartao
            {
                TipoDeConciliacao = TipoDeConciliacao.COM_CIELO_AJUSTES_RECEBIVEIS,
                TipoDeOperacao = transacao.TipoDeMovimento == "D" ? TipoDeOperacao.DESAGENDAMENTO : TipoDeOperacao.AJUSTE_A_DEBITO,
                NumeroFilial = transacao.NumeroDoPvOriginal,                                      //Numero do EC onde a transação foi feita
                NumeroRvRo = transacao.NumeroDoRvOriginal.ToString(),                                   //Numero do RV
                ResumoId = transacao.NumeroDoRvOriginal.ToString(),                                     //Numero do RV
                TransacaoId = transacao.NumeroDoNsu,
                DataRvRo = dataRvOriginal,                                              //Data da venda
                Operadora = ConciliacaoDeCartao.Operadora,
                Bandeira = transacao.BandeiraRvOrigem,
                NumeroDoPvAjustado = transacao.NumeroDoPvAjustado,
                NumeroRvAjustado = transacao.NumeroDoRvAjustado,
                DataProcessamento = transacao.DataDoAjuste,
                ValorAjuste = transacao.ValorDoAjuste,
                DataDebitoCredito = dataDoCredito,    //Data do credito da venda. Existe quando o pais de venda e o mesmo de liquidacao.
                NaturezaDoMovimento = transacao.NaturezaDoAjuste,
                MotivoAjuste = transacao.MovitoDoAjuste,
                DataTransacaoCv = dateTransacaoCv,                                               //Data da venda
                NumeroDoCartao = transacao.NumeroDoCartao,                                         //Numero do cartao
                NumeroCv = transacao.NumeroDoNsu,                                                   //Numero interno da venda utilizado no EC
                NumeroAutorizacao = transacao.NumeroAutorizacao,
                NumeroCarta = transacao.NumeroDaCarta,
                DataCarta = dataDaCarta.ToString("dd/MM/yyyy"),
                ValorVenda = transacao.ValorDaTransacao,
                MotivoCancelamento = transacao.MovitoDoAjuste,
                ValorCancelamento = transacao.ValorDoAjuste,
                ValorBrutoRvOriginal = transacao.ValorBrutoRvOriginal,
                NumeroDocNsu = transacao.NumeroDoNsu,
                TipoDeAjuste = transacao.TipoDeDebito,
                NumeroOrdemDebitoCredito = string.IsNullOrEmpty(transacao.NumeroDaOrdemDeDebito.TrimStart('0')) ? transacao.NumeroDaOrdemDeDebito2 : transacao.NumeroDaOrdemDeDebito,
                ValorPedente = transacao.ValorPendente, 
                ValorLiquido = transacao.ValorTotalDoDebito,
                NumeroDeParcelas = 0,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.ANTECIPACAO_RECEBIVEIS,
                DataVencimento = dataDoCredito,
            };

            return detalheDoAjusteOuDesagendamento;
        }

        /// <summary>
        /// Turns each 038 bank debit adjustment into a transaction. It adds Tid and order number
        /// from the first 054 record whose original PV, original RV, NSU, card number
        /// (NumneroDoCartao on the 054 side) and authorization all match; without one, those fields
        /// stay unset.
        /// </summary>
        private void ObterTransacao038AjusteADebitoViaBanco(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            var listaDeEefi038AjusteADebitoViaBanco = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eefi038AjusteADebitoViaBanco)).Cast<Eefi038AjusteADebitoViaBanco>().ToList();

            foreach (var transacao in listaDeEefi038AjusteADebitoViaBanco)
            {
                TransacaoDeCartao detalheDoAjusteADebitoViabanco = ObterDetalheDoAjusteADebitoViabanco(transacao);

                var ajusteEc = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eefi054AjusteADebitoViaBancoEc)).Cast<Eefi054AjusteADebitoViaBancoEc>()
                                         .FirstOrDefault(x => x.NumeroDoPvOriginal == transacao.NumeroDoPvOriginal
                                                              && x.NumeroDoRvOriginal == transacao.NumeroDoRvOriginal
                                                              && x.NumeroDoNsu == transacao.NumeroDoNsu
                                                              && x.NumneroDoCartao == transacao.NumeroDoCartao
                                                              && x.NrAutorizacao == transacao.NumeroAutorizacao);

                if (ajusteEc != null)
                {
                    detalheDoAjusteADebitoViabanco.Tid = ajusteEc.Tid;
                    detalheDoAjusteADebitoViabanco.NumeroPedido = ajusteEc.NumeroDoPedido;
                }

                ConciliacaoDeCartao.TransacaoDeCartao.Add(detalheDoAjusteADebitoViabanco);
            }
        }

        private TransacaoDeCartao ObterDetalheDoAjusteADebitoViabanco(Eefi038AjusteADebitoViaBanco transacao)
        {
            // DataCarta stays an empty string when the letter date parses to DateTime.MinValue.
            // Otherwise it is the parsed date written dd/MM/yyyy. The field is parsed twice, once
            // to test it and once to format it.
            string dataEmissaoOrdemDeDebito = "";

            if (transacao.DataDaCarta.ConverteStringParaData() != DateTime.MinValue)
            {
                dataEmissaoOrdemDeDebito = transacao.DataDaCarta.ConverteStringParaData().ToString("dd/MM/yyyy");
            }

            // Note the sources: DataRvRo gets the parsed DataDoRvOriginal, DataProcessamento gets
            // the parsed DataDeEmissao, and the CV date gets DataDaTransacaoCv. All three use the
            // extension's default format rather than the explicit pattern of the 035 builder.
            DateTime dataDaCarta = transacao.DataDoRvOriginal.ConverteStringParaData();
            DateTime dataDoRvOriginal = transacao.DataDeEmissao.ConverteStringParaData();
            DateTime dateTransacaoCv = transacao.DataDaTransacaoCv.ConverteStringParaData();

            // The record's own PV becomes the adjusted PV and the debit summary number becomes the
            // adjusted RV, while the original PV stays the branch. Both the debit document number
            // and the process number are carried. No net value is set for this kind, and it is
            // grouped by receivables advance like the other debit kinds.
            var detalheDoAjusteADebitoViabanco = new TransacaoDeCartao
            {
                TipoDeConciliacao = TipoDeConciliacao.COM_CIELO_AJUSTES_RECEBIVEIS,
                TipoDeOperacao = TipoDeOperacao.AJUSTE_A_DEBITO_VIA_BANCO,
                NumeroFilial = transacao.NumeroDoPvOriginal,                                         //Numero do EC onde a transação foi feita
                NumeroRvRo = transacao.NumeroDoRvOriginal.ToString(),                                   //Numero do RV
                ResumoId = transacao.NumeroDoRvOriginal.ToString(),                                     //Numero do RV
                TransacaoId = transacao.NumeroDoNsu,
                DataRvRo = dataDaCarta,                                              //Data da venda
                Operadora = ConciliacaoDeCartao.Operadora,
                Bandeira = transacao.BandeiraRvOrigem,
                BancoCredito = transacao.Banco,                                             //Banco. 104 para CEF, ele pode ser trocado por outro banco, nessa situacao a forma de pagamento = TED
                AgenciaCredito = transacao.Agencia,                                         //Número da Agência 
                ContaCredito = transacao.ContaCorrente,                                 //Numero da conta corrente que foi creditada
                NumeroDoPvAjustado = transacao.NumeroDoPv,
                NumeroRvAjustado = transacao.NumeroDoResunoDoDebito,
                DataProcessamento = dataDoRvOriginal,
                DataDebitoCredito = transacao.DataDoDebito,    //Data do credito da venda. Existe quando o pais de venda e o mesmo de liquidacao.
                NaturezaDoMovimento = transacao.NaturezaDoDebito,
                MotivoAjuste = transacao.MotivoDoDebito,
                DataTransacaoCv = dateTransacaoCv,                                               //Data da venda
                NumeroDoCartao = transacao.NumeroDoCartao,                                         //Numero do cartao
                NumeroCv = transacao.NumeroDoNsu,                                                   //Numero interno da venda utilizado no EC
                NumeroAutorizacao = transacao.NumeroAutorizacao,
                NumeroCarta = transacao.NumeroDaCarta,
                DataCarta = dataEmissaoOrdemDeDebito,
                ValorBrutoRvOriginal = transacao.ValorDoCreditoOriginal,
                ValorCancelamento = transacao.ValorDoCancelamentoSolicitado,
                ValorAjuste = transacao.ValorDoDebito,
                ValorVenda = transacao.ValorDaTransacaoOriginal,
                ValorPedente = transacao.ValorPendente,
                NumeroDocNsu = transacao.NumeroDoNsu,
                TipoDeAjuste = transacao.TipoDeDebito,
                NumeroOrdemDebitoCredito = transacao.NumeroDoDocumento,
                NumeroDoProcesso = transacao.NumeroDoProcesso,
                NumeroDeParcelas = 0,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.ANTECIPACAO_RECEBIVEIS
            };
            return detalheDoAjusteADebitoViabanco;
        }

        /// <summary>
        /// Turns each 043 credit adjustment into an AJUSTE_A_CREDITO transaction, without any
        /// companion lookup. The record's PV fills both the branch and the adjusted PV, and the
        /// credit value fills both the net and adjustment values. The credit nature fills both the
        /// movement nature and the adjustment type, and the document number serves as both order
        /// number and NSU. These transactions are grouped by advance.
        /// </summary>
        private void ObterTransacao043AjusteACredito(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            var listaDeEefi043AjusteACredito = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eefi043AjusteACredito)).Cast<Eefi043AjusteACredito>().ToList();

            foreach (var transacao in listaDeEefi043AjusteACredito)
            {
                TransacaoDeCartao detalheDoAjusteACredito = new TransacaoDeCartao
                {
                    TipoDeConciliacao = TipoDeConciliacao.COM_CIELO_AJUSTES_RECEBIVEIS,
                    TipoDeOperacao = TipoDeOperacao.AJUSTE_A_CREDITO,
                    Operadora = ConciliacaoDeCartao.Operadora,
                    NumeroDoPvAjustado = transacao.NumeroDoPv,
                    NumeroFilial = transacao.NumeroDoPv,                                    //Numero do EC onde a transação foi feita
                    NumeroOrdemDebitoCredito = transacao.NumeroDoDocumento,                       //  	Refere-se ao N. da Ordem de Débito (Cod. Acerto) ou Crédito que já foi (ou vai ser) creditada ao estabelecimento. 
                    NumeroRvRo = transacao.NumeroDoResumoDoCredito.ToString(),                          //Numero do RV
                    ResumoId = transacao.NumeroDoResumoDoCredito.ToString(),                            //Numero do RV
                    NumeroDocNsu = transacao.NumeroDoDocumento,                                   //  	Refere-se ao NSU quando o credito for uma parcela de uma venda j? processada pelo Sistema, se n?o, N. do Documento 
                    NaturezaDoMovimento = transacao.NaturezaDoCredito,
                    DataProcessamento = transacao.DataDeEmissao,
                    DataDebitoCredito = transacao.DataDoCredito,    //Data do credito da venda. Existe quando o pais de venda e o mesmo de liquidacao.
                    ValorLiquido = transacao.ValorDoCredito,                             //Valor liquido a ser creditado/debitado  
                    ValorAjuste = transacao.ValorDoCredito,
                    Bandeira = transacao.Bandeira,                                       //Codigo da bandeira referente a venda
                    BancoCredito = transacao.Banco,                                           //Banco. 104 para CEF, ele pode ser trocado por outro banco, nessa situacao a forma de pagamento = TED
                    AgenciaCredito = transacao.Agencia,                                       //Agencia bancaria do PV creditada
                    ContaCredito = transacao.ContaCorrente,                                 //Numero da conta corrente que foi creditada
                    MotivoAjuste = transacao.MotivoDoCredito,
                    TipoDeAjuste = transacao.NaturezaDoCredito,
                    NumeroDeParcelas = 0,
                    IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.ADIANTAMENTO
                };
                ConciliacaoDeCartao.TransacaoDeCartao.Add(detalheDoAjusteACredito);
            }
        }

        /// <summary>
        /// Turns each 044 pending debit into an AJUSTE_A_DEBITO transaction. It adds Tid and order
        /// number from the first 055 record that agrees on original PV, original RV, NSU, card
        /// number and authorization; unmatched debits keep those fields unset.
        /// </summary>
        private void ObterTransacao044AjusteADebito(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            var listaDeEefi044DebitosPendentes = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eefi044DebitosPendentes)).Cast<Eefi044DebitosPendentes>().ToList();

            foreach (var transacao in listaDeEefi044DebitosPendentes)
            {
                TransacaoDeCartao detalheDoAjusteADebito = ObterDetalheDoAjusteADebito(transacao);

                var ajusteEc = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eefi055DebitosPendentesEc)).Cast<Eefi055DebitosPendentesEc>()
                                        .FirstOrDefault(x => x.NumeroDoPvOriginal == transacao.NumeroDoPvOriginal
                                                             && x.NumeroDoRvOriginal == transacao.NumeroDoRvOriginal
                                                             && x.NumeroDoNsu == transacao.NumeroDoNsu
                                                             && x.NumeroDoCartao == transacao.NumeroDoCartao
                                                             && x.NumeroAutorizacao == transacao.NumeroAutorizacao);

                if (ajusteEc != null)
                {
                    detalheDoAjusteADebito.Tid = ajusteEc.Tid;
                    detalheDoAjusteADebito.NumeroPedido = ajusteEc.NumeroDoPedido;
                }

                ConciliacaoDeCartao.TransacaoDeCartao.Add(detalheDoAjusteADebito);
            }
        }

        /// <summary>
        /// Builds the 044 transaction with a fixed debit nature. The settlement date is the payment
        /// date unless that field is empty or all zeros, in which case the debit order date is
        /// used: '00000000' trims to empty and falls back. The net value is the amount paid and the
        /// cancellation value is the debit order value. The compensation text joins the retention
        /// code and the method with ' - ', so code 1 and method 'X' give '1 - X'. DataCarta is
        /// copied unparsed.
        /// </summary>
        private TransacaoDeCartao ObterDetalheDoAjusteADebito(Eefi044DebitosPendentes transacao)
        {
            TransacaoDeCartao detalheDoAjusteADebito = new TransacaoDeCartao
            {
                TipoDeConciliacao = TipoDeConciliacao.COM_CIELO_AJUSTES_RECEBIVEIS,
                TipoDeOperacao = TipoDeOperacao.AJUSTE_A_DEBITO,
                NumeroFilial = transacao.NumeroDoPvOriginal,  //Numero do EC onde a transação foi feita
                NumeroRvRo = transacao.NumeroDoRvOriginal.ToString(),                             //Numero do RV
                ResumoId = transacao.NumeroDoRvOriginal.ToString(),                               //Numero do RV
                TransacaoId = transacao.NumeroDoNsu,
                DataRvRo = transacao.DataDoRvOriginal.ConverteStringParaData(),  //Data da venda
                Operadora = ConciliacaoDeCartao.Operadora,
                Bandeira = transacao.Bandeira,                                       //Codigo da bandeira referente a venda
                NumeroDoPvAjustado = transacao.NumeroDoPv,
                NumeroRvAjustado = transacao.NumeroDaOrdemDeDebito,
                DataProcessamento = transacao.DataDaOrdemDeDebito.ConverteStringParaData(),
                DataDebitoCredito = !string.IsNullOrEmpty(transacao.DataDoPagamento.TrimStart('0')) ? transacao.DataDoPagamento.ConverteStringParaData() : transacao.DataDaOrdemDeDebito.ConverteStringParaData(),//Data do credito da venda. Existe quando o pais de venda e o mesmo de liquidacao.
                NaturezaDoMovimento = TipoDeNaturezaDeMovimento.NATUREZA_DEBITO,
                MotivoAjuste = transacao.MovitoDoAjuste,
                DataTransacaoCv = transacao.DataDaTransacaoCv.ConverteStringParaData(),  //Data da venda
                NumeroDoCartao = transacao.NumeroDoCartao,                                         //Numero do cartao
                NumeroCv = transacao.NumeroDoNsu,                                                   //Numero interno da venda utilizado no EC
                NumeroAutorizacao = transacao.NumeroAutorizacao,
                NumeroCarta = transacao.NumeroDaCarta,
                DataCarta = transacao.DataDaCarta,
                ValorVenda = transacao.ValorDaTransacaoOriginal,
                ValorCancelamento = transacao.ValorDaOd,
                ValorLiquido = transacao.ValorPago,
                NumeroDocNsu = transacao.NumeroDoNsu,
                NumeroOrdemDebitoCredito = transacao.NumeroDaOrdemDeDebito,
                ValorPedente = transacao.ValorPendente,
                NumeroDoProcesso = transacao.NrProcessoChargeback,
                NumeroDoProcessoRetencao = transacao.NrProcessoRentencao,
                MeioDeComprensacao = transacao.CodigoMeioDeRentencao + " - " + transacao.MeioDeCompensacao,
                NumeroDeParcelas = 0,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.ANTECIPACAO_RECEBIVEIS
            };
            return detalheDoAjusteADebito;
        }

        /// <summary>
        /// Turns each 045 settled debit into a DEBITO_LIQUIDADO transaction. It adds Tid and order
        /// number from the first 056 record matching original PV, original RV, NSU, card number and
        /// authorization.
        /// </summary>
        private void ObterTransacao045DebitosLiquidados(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            var listaDeEefi045DebitosLiquidados = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eefi045DebitosLiquidados)).Cast<Eefi045DebitosLiquidados>().ToList();

            foreach (var transacao in listaDeEefi045DebitosLiquidados)
            {
                TransacaoDeCartao debitosLiquidados = ObterDetalheDoDebitosLiquidados(transacao);

                var ajusteEc = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eefi056DebitosLiquidadosEc))
                                                                             .Cast<Eefi056DebitosLiquidadosEc>()
                                                                              .FirstOrDefault(x => x.NumeroDoPvOriginal == transacao.NumeroDoPvOriginal
                                                                                                   && x.NumeroDoRvOriginal == transacao.NumeroDoRvOriginal
                                                                                                   && x.NumeroDoNsu == transacao.NumeroDoNsu
                                                                                                   && x.NumeroDoCartao == transacao.NumeroDoCartao
                                                                                                   && x.NumeroAutorizacao == transacao.NumeroAutorizacao);

                if (ajusteEc != null)
                {
                    debitosLiquidados.Tid = ajusteEc.Tid;
                    debitosLiquidados.NumeroPedido = ajusteEc.NumeroDoPedido;
                }

                ConciliacaoDeCartao.TransacaoDeCartao.Add(debitosLiquidados);
            }
        }

        /// <summary>
        /// Builds the 045 transaction in two stages: identifiers in the initializer, then the
        /// remaining fields one by one. The debit order number serves as both adjusted RV and order
        /// number.
        /// </summary>
        private TransacaoDeCartao ObterDetalheDoDebitosLiquidados(Eefi045DebitosLiquidados transacao)
        {
            TransacaoDeCartao debitosLiquidados = new TransacaoDeCartao
            {
                TipoDeConciliacao = TipoDeConciliacao.COM_CIELO_AJUSTES_RECEBIVEIS,
                TipoDeOperacao = TipoDeOperacao.DEBITO_LIQUIDADO,
                NumeroFilial = transacao.NumeroDoPvOriginal,  //Numero do EC onde a transação foi feita
                NumeroRvRo = transacao.NumeroDoRvOriginal.ToString(),                             //Numero do RV
                ResumoId = transacao.NumeroDoRvOriginal.ToString(),                               //Numero do RV
                TransacaoId = transacao.NumeroDoNsu,
            };

            DateTime dataDoRvOriginal = transacao.DataDoRvOriginal.ConverteStringParaData();
            // The RV date falls back to the debit order date when the original RV date parses to
            // DateTime.MinValue. Otherwise the original RV date is parsed a second time to supply
            // the value.
            debitosLiquidados.DataRvRo = dataDoRvOriginal.Equals(DateTime.MinValue)
                                ? transacao.DataDaOrdemDeDebito.ConverteStringParaData()
                                : transacao.DataDoRvOriginal.ConverteStringParaData();
            debitosLiquidados.Operadora = ConciliacaoDeCartao.Operadora;
            debitosLiquidados.Bandeira = transacao.Bandeira;
            debitosLiquidados.NumeroDoPvAjustado = transacao.NumeroDoPv;
            debitosLiquidados.NumeroRvAjustado = transacao.NumeroDaOrDemDeDebito;
            // The processing date is the debit order date, while both the settlement date and, at
            // the end, the due date come from the liquidation date.
            debitosLiquidados.DataProcessamento = transacao.DataDaOrdemDeDebito.ConverteStringParaData();
            debitosLiquidados.DataDebitoCredito = transacao.DataDaLiquidacao.ConverteStringParaData();
            debitosLiquidados.NaturezaDoMovimento = TipoDeNaturezaDeMovimento.NATUREZA_DEBITO;
            debitosLiquidados.MotivoAjuste = transacao.MovitoDoAjuste;
            debitosLiquidados.DataTransacaoCv = transacao.DataDaTransacaoCv.ConverteStringParaData();
            debitosLiquidados.NumeroDoCartao = transacao.NumeroDoCartao;
            debitosLiquidados.NumeroCv = transacao.NumeroDoNsu;
            debitosLiquidados.NumeroAutorizacao = transacao.NumeroAutorizacao;
            debitosLiquidados.NumeroCarta = transacao.NumeroDaCarta;
            // The local variable is reused here for the letter date. If that date parses to
            // DateTime.MinValue, DataCarta becomes 01/01/0001 written with the culture's date
            // separator, not an empty string as in the 038 builder.
            dataDoRvOriginal = transacao.DataDaCarta.ConverteStringParaData();
            debitosLiquidados.DataCarta = dataDoRvOriginal.ToString("dd/MM/yyyy");
            debitosLiquidados.ValorVenda = transacao.ValorDaTransacaoOriginal;
            debitosLiquidados.ValorCancelamento = transacao.ValorDaOd;
            debitosLiquidados.ValorLiquido = transacao.ValorLiquidado;
            debitosLiquidados.NumeroDocNsu = transacao.NumeroDoNsu;
            debitosLiquidados.NumeroOrdemDebitoCredito = transacao.NumeroDaOrDemDeDebito;
            debitosLiquidados.NumeroDoProcesso = transacao.NrProcessoChargeback;
            debitosLiquidados.NumeroDoProcessoRetencao = transacao.NrProcessoRentencao;
            // Joins the retention code and the compensation method with ' - ', as for 044.
            debitosLiquidados.MeioDeComprensacao = transacao.CodigoMeioDeRentencao + " - " + transacao.MeioDeCompensacao;
            debitosLiquidados.NumeroDeParcelas = 0;
            debitosLiquidados.IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.ANTECIPACAO_RECEBIVEIS;
            debitosLiquidados.DataVencimento = transacao.DataDaLiquidacao.ConverteStringParaData();
            return debitosLiquidados;
        }

        /// <summary>
        /// Turns each 046 negotiated and settled record into a LIQUIDADA_NEGOCIADA transaction,
        /// with no companion lookup.
        /// </summary>
        private void ObterTransacao046LiquidadoNegociado(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            var listaDeTransacao046LiquidadoNegociado = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eefi046TransacaoNegociadaLiquidada)).Cast<Eefi046TransacaoNegociadaLiquidada>().ToList();

            foreach (var transacao in listaDeTransacao046LiquidadoNegociado)
            {
                TransacaoDeCartao detalhe046LiquidadoNegociado = ObterDetalheLiquidadosNegociado(transacao);

                ConciliacaoDeCartao.TransacaoDeCartao.Add(detalhe046LiquidadoNegociado);
            }
        }

        /// <summary>
        /// Maps a 046 record. The liquidation date supplies the processing, settlement and due
        /// dates, and the reference document serves as transaction id, CV number and NSU. The
        /// negotiation document is used as both adjusted RV and order number. The negotiation
        /// contract fills the letter number, and the negotiation date, formatted dd/MM/yyyy, fills
        /// the letter date. The net value is the negotiated value, the sale value is the original
        /// one, and grouping is by due date.
        /// </summary>
        private TransacaoDeCartao ObterDetalheLiquidadosNegociado(Eefi046TransacaoNegociadaLiquidada transacao)
        {
            TransacaoDeCartao detalhe047Negociado = new TransacaoDeCartao
            {
                TipoDeConciliacao = TipoDeConciliacao.COM_CIELO_AJUSTES_RECEBIVEIS,
                TipoDeOperacao = TipoDeOperacao.LIQUIDADA_NEGOCIADA,
                NumeroFilial = transacao.NumeroDoPvOriginal,                          //Numero do EC onde a transação foi feita
                NumeroRvRo = transacao.NumeroRvOriginal,                             //Numero do RV
                ResumoId = transacao.NumeroRvOriginal,                               //Numero do RV
                TransacaoId = transacao.DocReferencia,
                DataRvRo = transacao.DataRvOriginal.ConverteStringParaData(),  //Data da venda
                Operadora = ConciliacaoDeCartao.Operadora,
                Bandeira = transacao.Bandeira,
                Produto = transacao.Bandeira,
                NumeroDoPvAjustado = transacao.NumeroDoPv,
                NumeroRvAjustado = transacao.DocumentoNegociacao,
                DataProcessamento = transacao.DataLiquidacao.ConverteStringParaData(),
                DataDebitoCredito = transacao.DataLiquidacao.ConverteStringParaData(),
                NaturezaDoMovimento = TipoDeNaturezaDeMovimento.NATUREZA_CREDITO,
                DataTransacaoCv = transacao.DataOrigemC.ConverteStringParaData(),  //Data da venda
                DataVencimento = transacao.DataLiquidacao.ConverteStringParaData(),
                NumeroCv = transacao.DocReferencia,
                NumeroCarta = transacao.ContratoNegociacao,
                DataCarta = transacao.DataNegociacao.ConverteStringParaData().ToString("dd/MM/yyyy"),
                ValorVenda = transacao.ValorOrigemC,
                ValorLiquido = transacao.ValorNegociacao,                             //Valor liquido a ser creditado/debitado
                NumeroDocNsu = transacao.DocReferencia,
                NumeroOrdemDebitoCredito = transacao.DocumentoNegociacao,
                NumeroDeParcelas = 0,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.POR_DATA_VENCIMENTO,
                BancoCredito = transacao.Banco,
                AgenciaCredito = transacao.Agencia,
                ContaCredito = transacao.Conta
            };
            return detalhe047Negociado;
        }

        /// <summary>
        /// Turns each 047 record still under negotiation into an EM_NEGOCIACAO transaction, with no
        /// companion lookup.
        /// </summary>
        private void ObterTransacao047Negociado(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            var listaDeTransacao047Negociados = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eefi047TransacaoEmNegociacao)).Cast<Eefi047TransacaoEmNegociacao>().ToList();

            foreach (var transacao in listaDeTransacao047Negociados)
            {
                TransacaoDeCartao detalhe047Negociado = ObterDetalheNegociado(transacao);

                ConciliacaoDeCartao.TransacaoDeCartao.Add(detalhe047Negociado);
            }
        }

        /// <summary>
        /// Maps a 047 record field for field like the 046 builder, differing only in the operation
        /// type. TipoDeOperacao is therefore what tells the two kinds apart in the result.
        /// </summary>
        private TransacaoDeCartao ObterDetalheNegociado(Eefi047TransacaoEmNegociacao transacao)
        {
            TransacaoDeCartao detalhe047Negociado = new TransacaoDeCartao
            {
                TipoDeConciliacao = TipoDeConciliacao.COM_CIELO_AJUSTES_RECEBIVEIS,
                TipoDeOperacao = TipoDeOperacao.EM_NEGOCIACAO,
                NumeroFilial = transacao.NumeroDoPvOriginal,                          //Numero do EC onde a transação foi feita
                NumeroRvRo = transacao.NumeroRvOriginal,                             //Numero do RV
                ResumoId = transacao.NumeroRvOriginal,                               //Numero do RV
                TransacaoId = transacao.DocReferencia, 
                DataRvRo = transacao.DataRvOriginal.ConverteStringParaData(),  //Data da venda
                Operadora = ConciliacaoDeCartao.Operadora,
                Bandeira = transacao.Bandeira,
                Produto = transacao.Bandeira,
                NumeroDoPvAjustado = transacao.NumeroDoPv,
                NumeroRvAjustado = transacao.DocumentoNegociacao,
                DataProcessamento = transacao.DataLiquidacao.ConverteStringParaData(),
                DataDebitoCredito = transacao.DataLiquidacao.ConverteStringParaData(),
                NaturezaDoMovimento = TipoDeNaturezaDeMovimento.NATUREZA_CREDITO,
                DataTransacaoCv = transacao.DataOrigemC.ConverteStringParaData(),  //Data da venda
                NumeroCv = transacao.DocReferencia,
                NumeroCarta = transacao.ContratoNegociacao,
                DataVencimento = transacao.DataLiquidacao.ConverteStringParaData(),
                DataCarta = transacao.DataNegociacao.ConverteStringParaData().ToString("dd/MM/yyyy"),
                ValorVenda = transacao.ValorOrigemC,
                ValorLiquido = transacao.ValorNegociacao,                             //Valor liquido a ser creditado/debitado
                NumeroDocNsu = transacao.DocReferencia,
                NumeroOrdemDebitoCredito = transacao.DocumentoNegociacao,
                NumeroDeParcelas = 0,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.POR_DATA_VENCIMENTO,
                BancoCredito = transacao.Banco,
                AgenciaCredito = transacao.Agencia,
                ContaCredito = transacao.Conta
            };
            return detalhe047Negociado;
        }

        /// <summary>
        /// Turns each 048 undone negotiation into a NEGOCIRACAO_DESFEITA transaction, with no
        /// companion lookup.
        /// </summary>
        private void ObterTransacao048NegociacoesDesfeitas(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            var listaDeTransacao048Negociacoes = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eefi048NegociacoesDesfeitas)).Cast<Eefi048NegociacoesDesfeitas>().ToList();

            foreach (var transacao in listaDeTransacao048Negociacoes)
            {
                TransacaoDeCartao detalhe048NegociacoesDesfeitas = ObterDetalheDaNegociacaoDesfeita(transacao);

                ConciliacaoDeCartao.TransacaoDeCartao.Add(detalhe048NegociacoesDesfeitas);
            }
        }

        /// <summary>
        /// Differs from the 046 and 047 builders in three ways. The processing and due dates come
        /// from the cancellation date, the settlement date still comes from the liquidation date,
        /// and grouping is by advance rather than by due date.
        /// </summary>
        private TransacaoDeCartao ObterDetalheDaNegociacaoDesfeita(Eefi048NegociacoesDesfeitas transacao)
        {
            TransacaoDeCartao detalhe048NegociacoesDesfeitas = new TransacaoDeCartao
            {
                TipoDeConciliacao = TipoDeConciliacao.COM_CIELO_AJUSTES_RECEBIVEIS,
                TipoDeOperacao = TipoDeOperacao.NEGOCIRACAO_DESFEITA,
                NumeroFilial = transacao.NumeroDoPvOriginal,                          //Numero do EC onde a transação foi feita
                NumeroRvRo = transacao.NumeroRvOriginal,                             //Numero do RV
                ResumoId = transacao.NumeroRvOriginal,                               //Numero do RV
                TransacaoId = transacao.DocReferencia,
                DataRvRo = transacao.DataRvOriginal.ConverteStringParaData(),  //Data da venda
                Operadora = ConciliacaoDeCartao.Operadora,
                Bandeira = transacao.Bandeira,
                Produto = transacao.Bandeira,
                NumeroDoPvAjustado = transacao.NumeroDoPv,
                NumeroRvAjustado = transacao.DocumentoNegociacao,
                DataProcessamento = transacao.DataDoCancelamento.ConverteStringParaData(),
                DataDebitoCredito = transacao.DataLiquidacao.ConverteStringParaData(),
                NaturezaDoMovimento = TipoDeNaturezaDeMovimento.NATUREZA_CREDITO,
                DataTransacaoCv = transacao.DataOrigemC.ConverteStringParaData(),  //Data da venda          
                DataVencimento = transacao.DataDoCancelamento.ConverteStringParaData(),
                NumeroCv = transacao.DocReferencia,
                NumeroCarta = transacao.ContratoNegociacao,
                DataCarta = transacao.DataNegociacao.ConverteStringParaData().ToString("dd/MM/yyyy"),
                ValorVenda = transacao.ValorOrigemC,
                ValorLiquido = transacao.ValorNegociacao,                           //Valor liquido a ser creditado/debitado 
                NumeroDocNsu = transacao.DocReferencia,
                NumeroOrdemDebitoCredito = transacao.DocumentoNegociacao,
                NumeroDeParcelas = 0,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.ADIANTAMENTO,
                BancoCredito = transacao.Banco,
                AgenciaCredito = transacao.Agencia,
                ContaCredito = transacao.Conta
            };
            return detalhe048NegociacoesDesfeitas;
        }

        /// <summary>
        /// Turns each 049 installment unscheduling into a transaction and adds Tid and order number
        /// from the first 057 record matching PV, RV, NSU and card number. Unlike the other
        /// companion lookups, authorization is not compared, and the keys are the record's own PV
        /// and RV rather than the original ones.
        /// </summary>
        private void ObterTransacao049DesagendamentoDeParcela(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            var listaDeEefi049DesagendamentoDeParcelas = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eefi049DesagendamentoDeParcelas)).Cast<Eefi049DesagendamentoDeParcelas>().ToList();

            foreach (var transacao in listaDeEefi049DesagendamentoDeParcelas)
            {
                TransacaoDeCartao detalheDodesagendamentoDeParcelas = ObterDetalheDoDesagendamentoDeParcela(transacao);

                var ajusteEc = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eefi057DesagendamentoDeParcelasEc))
                                                                             .Cast<Eefi057DesagendamentoDeParcelasEc>()
                                                                              .FirstOrDefault(x => x.NumeroDoPv == transacao.NumeroDoPv
                                                                                                   && x.NumeroDoRv == transacao.NumeroDoRv
                                                                                                   && x.NumeroDoNsu == transacao.NumeroDoNsu
                                                                                                   && x.NumeroDoCartao == transacao.NumeroDoCartao);

                if (ajusteEc != null)
                {
                    detalheDodesagendamentoDeParcelas.Tid = ajusteEc.Tid;
                    detalheDodesagendamentoDeParcelas.NumeroPedido = ajusteEc.NumeroDoPedido;
                }

                ConciliacaoDeCartao.TransacaoDeCartao.Add(detalheDodesagendamentoDeParcelas);
            }
        }

        /// <summary>
        /// Maps a 049 record with the NEGOCIRACAO_DESFEITA type, the same value given to 048, 064
        /// and 069 transactions. The parcel is the text before the first slash, so '03/10' gives
        /// '03', while NumeroDeParcelas stays 0. The NSU fills the transaction id, CV, document NSU
        /// and authorization. The adjustment value fills both net and adjustment values, the
        /// cancellation date gives the RV and processing dates, and the credit order emission date
        /// gives the settlement date.
        /// </summary>
        private TransacaoDeCartao ObterDetalheDoDesagendamentoDeParcela(Eefi049DesagendamentoDeParcelas transacao)
        {
            string[] numeroDaParcelaRv = transacao.NumeroDaParcela.Split('/');
            string numeroParcela = numeroDaParcelaRv.Length > 0 ? numeroDaParcelaRv[0] : "";
            TransacaoDeCartao detalheDodesagendamentoDeParcelas = new TransacaoDeCartao
            {
                TipoDeConciliacao = TipoDeConciliacao.COM_CIELO_AJUSTES_RECEBIVEIS,
                TipoDeOperacao = TipoDeOperacao.NEGOCIRACAO_DESFEITA,
                NumeroFilial = transacao.NumeroDoPv,                          
                NumeroRvRo = transacao.NumeroDoRv.ToString(),                             
                DataRvRo = transacao.DataDoCancelamento,
                ResumoId = transacao.NumeroDoRv.ToString(),
                TransacaoId = transacao.NumeroDoNsu,
                DataProcessamento = transacao.DataDoCancelamento,
                Operadora = ConciliacaoDeCartao.Operadora,
                Bandeira = transacao.Bandeira,
                DataDebitoCredito = transacao.DataEmissaoOrdemCredito,
                DataTransacaoCv = transacao.DataDaTransacao,
                NumeroDoCartao = transacao.NumeroDoCartao,
                NumeroCv = transacao.NumeroDoNsu,
                ValorVenda = transacao.ValorOriginalDaParcela,
                ValorCancelamento = transacao.ValorDoCancelamento,
                NumeroDocNsu = transacao.NumeroDoNsu,
                TipoDeAjuste = transacao.TipoDeDebito,
                NumeroCarta = transacao.NumeroDeReferencia,
                ValorLiquido = transacao.ValorDoAjuste,
                ValorAjuste = transacao.ValorDoAjuste,
                ValorBrutoRvOriginal = transacao.ValorDoRvOriginal,
                NumeroAutorizacao = transacao.NumeroDoNsu,
                NumeroDeParcelas = 0,
                NumeroDaParacelaRv = numeroParcela,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.ANTECIPACAO_RECEBIVEIS
            };
            return detalheDodesagendamentoDeParcelas;
        }

        /// <summary>
        /// Turns each 064 suspended payment into a transaction, with no companion lookup.
        /// </summary>
        private void ObterTransacao064PagamentoSuspenso(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            var listaDeEefi064PagamentoSuspenso = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eefi064PagamentoSuspenso)).Cast<Eefi064PagamentoSuspenso>().ToList();

            foreach (var transacao in listaDeEefi064PagamentoSuspenso)
            {
                TransacaoDeCartao detalhedoPagamentoSuspenso = ObterDetalheDoPagamentoSuspenso(transacao);

                ConciliacaoDeCartao.TransacaoDeCartao.Add(detalhedoPagamentoSuspenso);
            }
        }

        /// <summary>
        /// Maps a 064 record. The credit order value is used for the cancellation, gross RV, sale
        /// and net values alike, and the credit order number for the transaction id, CV, NSU and
        /// authorization. The RV date gives the RV and processing dates, and the suspension date
        /// gives the settlement date. The letter number is NumeroContrato unless it is null, in
        /// which case NumeroContratoCip is used; an empty string is not null and is kept.
        /// </summary>
        private TransacaoDeCartao ObterDetalheDoPagamentoSuspenso(Eefi064PagamentoSuspenso transacao)
        {
            string[] numeroDaParcelaRv = transacao.NumeroDaParcela.Split('/');
            string numeroParcela = numeroDaParcelaRv.Length > 0 ? numeroDaParcelaRv[0] : "";
            TransacaoDeCartao detalhedoPagamentoSuspenso = new TransacaoDeCartao
            {
                TipoDeConciliacao = TipoDeConciliacao.COM_CIELO_AJUSTES_RECEBIVEIS,
                TipoDeOperacao = TipoDeOperacao.NEGOCIRACAO_DESFEITA,
                NumeroFilial = transacao.NumeroDoEstabelecimento,
                NumeroRvRo = transacao.NumeroDoRv.ToString(),
                DataRvRo = transacao.DataDoRv,
                ResumoId = transacao.NumeroDoRv.ToString(),
                TransacaoId = transacao.NumeroOrdemDeCredito,
                DataProcessamento = transacao.DataDoRv,
                Operadora = ConciliacaoDeCartao.Operadora,
                Bandeira = transacao.Bandeira,
                DataDebitoCredito = transacao.DataSuspensaoDoCredito,
                DataTransacaoCv = transacao.DataDoLancamento,
                NumeroCv = transacao.NumeroOrdemDeCredito,
                ValorCancelamento = transacao.ValorDaOrdemDeCredito,
                NumeroDocNsu = transacao.NumeroOrdemDeCredito,
                ValorBrutoRvOriginal = transacao.ValorDaOrdemDeCredito,
                ValorVenda = transacao.ValorDaOrdemDeCredito,
                ValorLiquido = transacao.ValorDaOrdemDeCredito,
                NumeroAutorizacao = transacao.NumeroOrdemDeCredito,
                NumeroDeParcelas = 0,
                NumeroDaParacelaRv = numeroParcela,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.ANTECIPACAO_RECEBIVEIS,
                NumeroCarta = transacao.NumeroContrato == null ? transacao.NumeroContratoCip : transacao.NumeroContrato,
                DataCarta = transacao.DataOriginalContrato
            };
            return detalhedoPagamentoSuspenso;
        }

        /// <summary>
        /// Turns each 066 technical reserve into a transaction, with no companion lookup.
        /// </summary>
        private void ObterTransacao066ReservaTecnica(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            var listaDeEefi066ReservaTecnica = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eefi066ReservaTecnica)).Cast<Eefi066ReservaTecnica>().ToList();

            foreach (var transacao in listaDeEefi066ReservaTecnica)
            {
                TransacaoDeCartao detalhedadaReservaTecnica = ObterDetalheDaReservaTecnica(transacao);

                ConciliacaoDeCartao.TransacaoDeCartao.Add(detalhedadaReservaTecnica);
            }
        }

        /// <summary>
        /// Maps a 066 record as TRANSACAO_ANTECIPADA, the type also used for 036 advances. The RV
        /// date fills the RV, processing, settlement and CV dates, and the credit order value fills
        /// the sale, net and gross RV values. The document number gives the transaction id, CV and
        /// NSU, while the reference document goes into the authorization number. Bank, agency and
        /// account are carried, and the reserve status becomes the transaction status.
        /// </summary>
        private TransacaoDeCartao ObterDetalheDaReservaTecnica(Eefi066ReservaTecnica transacao)
        {
            string[] numeroDaParcelaRv = transacao.NumeroParcela.Split('/');
            string numeroParcela = numeroDaParcelaRv.Length > 0 ? numeroDaParcelaRv[0] : "";
            TransacaoDeCartao detalhedadaReservaTecnica = new TransacaoDeCartao
            {
                TipoDeConciliacao = TipoDeConciliacao.COM_CIELO_AJUSTES_RECEBIVEIS,
                TipoDeOperacao = TipoDeOperacao.TRANSACAO_ANTECIPADA,
                NumeroFilial = transacao.NumeroDoPv,
                NumeroRvRo = transacao.NumeroDoRv.ToString(),
                DataRvRo = transacao.DataDoRv,
                ResumoId = transacao.NumeroDoRv.ToString(),
                TransacaoId = transacao.NumeroDoDocumento,
                DataProcessamento = transacao.DataDoRv,
                Operadora = ConciliacaoDeCartao.Operadora,
                Bandeira = transacao.Bandeira,
                DataDebitoCredito = transacao.DataDoRv,
                DataTransacaoCv = transacao.DataDoRv,
                NumeroCv = transacao.NumeroDoDocumento,
                ValorVenda = transacao.ValorDaOrdemDeCredito,
                ValorLiquido = transacao.ValorDaOrdemDeCredito,
                NumeroDocNsu = transacao.NumeroDoDocumento,
                ValorBrutoRvOriginal = transacao.ValorDaOrdemDeCredito,
                NumeroAutorizacao = transacao.NumeroDoDocumentoReferencia,
                NumeroDeParcelas = 0,
                NumeroDaParacelaRv = numeroParcela,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.ANTECIPACAO_RECEBIVEIS,
                AgenciaCredito = transacao.Agencia,
                BancoCredito = transacao.Banco,
                ContaCredito = transacao.Conta,
                StatusTransacao = transacao.StatusReserva
            };
            return detalhedadaReservaTecnica;
        }

        /// <summary>
        /// Turns each 069 installment unscheduling into a transaction. Unlike 049, it looks up no
        /// companion record.
        /// </summary>
        private void ObterTransacao069DesagendamentoDeParcela(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            var listaDeEefi069DesagendamentoDeParcelas = listaDeRegistrosDoArquivoDeRetorno.Where(x => x.GetType() == typeof(Eefi069DesagendamentoDeParcelas)).Cast<Eefi069DesagendamentoDeParcelas>().ToList();

            foreach (var transacao in listaDeEefi069DesagendamentoDeParcelas)
            {
                TransacaoDeCartao detalheDodesagendamentoDeParcelas = ObterDetalheDoDesagendamentoDeParcela069(transacao);

                ConciliacaoDeCartao.TransacaoDeCartao.Add(detalheDodesagendamentoDeParcelas);
            }
        }

        /// <summary>
        /// Maps a 069 record from its adjusted side. The adjusted PV becomes the branch, the
        /// adjusted RV becomes the RV and summary id, the adjusted RV's brand becomes the brand,
        /// and the parcel comes from the adjusted RV's installment field. The cancellation date
        /// gives the RV and processing dates, and the adjusted RV date gives the settlement date.
        /// The NSU fills the transaction id, CV, NSU and authorization, and the original
        /// installment value is both the sale value and the gross RV value.
        /// </summary>
        private TransacaoDeCartao ObterDetalheDoDesagendamentoDeParcela069(Eefi069DesagendamentoDeParcelas transacao)
        {
            string[] numeroDaParcelaRv = transacao.NumeroDaParcelaRvAjustado.Split('/');
            string numeroParcela = numeroDaParcelaRv.Length > 0 ? numeroDaParcelaRv[0] : "";
            TransacaoDeCartao detalheDodesagendamentoDeParcelas = new TransacaoDeCartao
            {
                TipoDeConciliacao = TipoDeConciliacao.COM_CIELO_AJUSTES_RECEBIVEIS,
                TipoDeOperacao = TipoDeOperacao.NEGOCIRACAO_DESFEITA,
                NumeroFilial = transacao.NumeroDoPvAjustado,
                NumeroRvRo = transacao.NumeroDoRvAjustado.ToString(),
                DataRvRo = transacao.DataCancelamento,
                ResumoId = transacao.NumeroDoRvAjustado.ToString(),
                TransacaoId = transacao.NumeroNsu,
                DataProcessamento = transacao.DataCancelamento,
                Operadora = ConciliacaoDeCartao.Operadora,
                Bandeira = transacao.BandeiraRvAjustado,
                DataDebitoCredito = transacao.DataRvAjustado,
                DataTransacaoCv = transacao.DataDaTransacao,
                NumeroDoCartao = transacao.NumeroDoCartao,
                NumeroCv = transacao.NumeroNsu,
                ValorVenda = transacao.ValorOriginalDaParcela,
                ValorCancelamento = transacao.ValorDoCancelamento,
                NumeroDocNsu = transacao.NumeroNsu,
                TipoDeAjuste = transacao.TipoDebito,
                NumeroCarta = transacao.NumeroReferencia,
                ValorLiquido = transacao.ValorDoAjuste,
                ValorAjuste = transacao.ValorDoAjuste,
                ValorBrutoRvOriginal = transacao.ValorOriginalDaParcela,
                NumeroAutorizacao = transacao.NumeroNsu,
                NumeroDeParcelas = 0,
                NumeroDaParacelaRv = numeroParcela,
                IdentificadoNaBaixaPor = TipoAgrupadorNaBaixaEnum.ANTECIPACAO_RECEBIVEIS,
            };
            return detalheDodesagendamentoDeParcelas;
        }
    }
}
