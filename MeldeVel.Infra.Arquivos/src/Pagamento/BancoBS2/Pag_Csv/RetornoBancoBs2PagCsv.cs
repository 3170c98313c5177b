/*
 * Reads a semicolon-separated payment return file and turns it into a ContaCorrente. FileHelpers
 * calls RecordSelector on each line and picks the header, detail or trailer record type from the
 * first column. ConvertaListaDeRegistrosEmContaCorrente then takes the parsed records, copies the
 * header's sender data onto the account, adds one TransacaoDePagamento per detail, and finally
 * adds one value-only entry for the trailer. Because of that order, when a trailer exists its
 * entry is always the last item in ListaDePagamentos.
 */
using MeldeVel.Infra.Arquivos.Pagamento.BancoBS2.Pag_Csv.Registros;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoBS2.Pag_Csv
{
    public class RetornoBancoBs2PagCsv : BaseLeitorDeArquivosDeRetorno
    {
        public RetornoBancoBs2PagCsv()
        {
            // Both this reader and the remessa generator use BancoBs2PagCsvLayout, so the files
            // they read and write share one layout.
            LayoutBancario = new BancoBs2PagCsvLayout();
        }

        /// <summary>
        /// The selector delegate lets the engine choose, line by line, which of the three record
        /// classes to parse into.
        /// </summary>
        protected override FileHelpers.MultiRecordEngine CrieEngineDeGeracaoDoArquivo() => new FileHelpers.MultiRecordEngine(
            new FileHelpers.RecordTypeSelector(RecordSelector),
            typeof(BancoBs2PagCsvHeader),
            typeof(BancoBs2PagCsvDetalhe1),
            typeof(BancoBs2PagCsvTrailer));

        /// <summary>
        /// FileHelpers calls this for every line to pick the record type; an unrecognised line
        /// aborts the whole read with an exception.
        /// </summary>
        private Type RecordSelector(FileHelpers.MultiRecordEngine engine, string recordString)
        {
            // The checks run in a fixed order. A line starting with "H" whose third column is not
            // "218" fails all three checks and reaches the exception below.
            if (ValidaHeaders(recordString, out var type)) return type;

            if (ValidaDetalhes(recordString, out var type1)) return type1;

            if (ValidaTraillers(recordString, out var typeSelector)) return typeSelector;

            // The message includes the raw line, so the failing input can be found in the file.
            throw new Exception($"Layout não identificado ou não suportado pelo sistema\nNão foi possível identificar o registro do arquivo para a linha [{recordString}]");
        }

        /// <summary>
        /// Follows the Try pattern: on a mismatch the out value is null and the method returns
        /// false.
        /// </summary>
        private static bool ValidaHeaders(string recordString, out Type type)
        {
            if (SeForHeaderDoArquivo(recordString))
            {
                type = typeof(BancoBs2PagCsvHeader);
                return true;
            }

            type = null;
            return false;
        }

        private static bool ValidaDetalhes(string recordString, out Type type)
        {
            if (SeForDetalherDoArquivo(recordString))
            {
                type = typeof(BancoBs2PagCsvDetalhe1);
                return true;
            }

            type = null;
            return false;
        }

        private static bool ValidaTraillers(string recordString, out Type recordSelector)
        {
            if (SeForTraillerDoArquivo(recordString))
            {
                recordSelector = typeof(BancoBs2PagCsvTrailer);
                return true;
            }

            recordSelector = null;
            return false;
        }

        /// <summary>
        /// Also needs at least three fields; a line starting with "H" but with fewer fields throws
        /// IndexOutOfRangeException here.
        /// </summary>
        static bool SeForHeaderDoArquivo(string recordString) => recordString.Split(';')[0] == "H" 
            && recordString.Split(';')[2] == "218";
        /// <summary>
        /// Only the first column is compared, exactly and case-sensitively, so "d" or " D" is not
        /// recognised. A line with no ';' is compared as a whole, so a bare "T" counts as a
        /// trailer.
        /// </summary>
        static bool SeForDetalherDoArquivo(string recordString) => recordString.Split(';')[0] == "D";
        static bool SeForTraillerDoArquivo(string recordString) => recordString.Split(';')[0] == "T";

        /// <summary>
        /// Records arrive in file order as FileHelpers produced them, each already typed by
        /// RecordSelector.
        /// </summary>
        protected override ContaCorrente ConvertaListaDeRegistrosEmContaCorrente(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            var contaCorrente = new ContaCorrente();
            // SingleOrDefault throws if the file has more than one header or more than one
            // trailer, and yields null if there is none.
            var csvHeaderDoArquivo = BuscaHeaderDoArquivo(listaDeRegistrosDoArquivoDeRetorno);
            var csvTraillerDoArquivo = BuscaTrailerDoArquivo(listaDeRegistrosDoArquivoDeRetorno);

            // Details must be added before the trailer so that the trailer's value-only entry
            // comes after every real payment.
            PreencheHeader(csvHeaderDoArquivo, contaCorrente);

            PreencheDetalhes(listaDeRegistrosDoArquivoDeRetorno, contaCorrente);

            PreencheTrailer(csvTraillerDoArquivo, contaCorrente);

            return contaCorrente;
        }

        static void PreencheHeader(BancoBs2PagCsvHeader csvHeaderDoArquivo, ContaCorrente contaCorrente)
        {
            // A file without a header leaves the account data at its defaults instead of failing.
            if (csvHeaderDoArquivo == null)
                return;

            // For any header the selector accepted, this value is "218".
            contaCorrente.NumeroDaConta.CodigoDoBanco = csvHeaderDoArquivo.CodigoBancario;
            contaCorrente.Sacado.Nome = csvHeaderDoArquivo.NomeRemetente;
            contaCorrente.Sacado.CnpjCpf = csvHeaderDoArquivo.IdRemetente;
            // The header date is parsed with the "yyyyMMdd" format, so no time of day is set here.
            contaCorrente.DataEHoraDaRemessa = csvHeaderDoArquivo.DataDeCriacao;
        }

        static void PreencheDetalhes(object[] listaDeRegistrosDoArquivoDeRetorno, ContaCorrente contaCorrente)
        {
            // The list is built before the loop, so adding payments to the account does not affect
            // the iteration.
            var csvDetalhesDoArquivo = BuscaDetalhe(listaDeRegistrosDoArquivoDeRetorno);
            foreach (var csvDetalheDoArquivo in csvDetalhesDoArquivo)
            {
                PreencheDetalhe(csvDetalheDoArquivo, contaCorrente);
            }
        }

        /// <summary>
        /// Carries over only the columns listed below; the debit account, account type, Pix key and
        /// sequence numbers are not read back.
        /// </summary>
        static void PreencheDetalhe(BancoBs2PagCsvDetalhe1 retornoDeDetalhe, ContaCorrente contaCorrente)
        {
            if (retornoDeDetalhe == null)
                return;

            // IdBeneficiario fills both the payee document and SeuNumero, so callers cannot tell
            // the two apart on return.
            contaCorrente.ListaDePagamentos.Add(new TransacaoDePagamento
            {
                Cedente = new Bancos.EntidadeBancaria
                {
                    CnpjCpf = retornoDeDetalhe.IdBeneficiario
                },
                ContaFavorecido = new Bancos.IdentificacaoDaContaCorrente
                {
                    NumeroDaConta = retornoDeDetalhe.NumeroContaCredito,
                    NumeroDaAgencia = retornoDeDetalhe.AgenciaCredito,
                    CodigoDoBanco = retornoDeDetalhe.CodigoBanco
                },
                SeuNumero = retornoDeDetalhe.IdBeneficiario,
                DataDePagamento = retornoDeDetalhe.DataDeOperacao,
                ValorDoDocumento = retornoDeDetalhe.ValorPagamento,
                NomeDoFavorecido = retornoDeDetalhe.NomeBeneficiario,
                FinalidadeDocTedTransferenciaPorBanco = retornoDeDetalhe.CodigoFinalidade,
                OcorrenciasDeRetorno = new List<string> //Existe o mesmo campo em outro campo do header também, mas preferimos pegar nos campos dos detalhes
                {
                    retornoDeDetalhe.CodigoRetorno
                },
                AutenticacaoDoPagamento = retornoDeDetalhe.NumeroDeAutenticacaoDoPagamento
            });
        }

        /// <summary>
        /// A missing trailer adds nothing, so ListaDePagamentos then holds only the detail
        /// payments.
        /// </summary>
        static void PreencheTrailer(BancoBs2PagCsvTrailer retornoDoArquivo, ContaCorrente contaCorrente)
        {
            if (retornoDoArquivo == null)
                return;
            // The trailer total is added as an extra payment with only a value, so consumers must
            // not count it as a real transaction.
            contaCorrente.ListaDePagamentos.Add(new TransacaoDePagamento
            {
                ValorDoDocumento = retornoDoArquivo.ValorPagamento
            });
        }

        /// <summary>
        /// The exact-type match keeps details and trailers out, so only header lines count towards
        /// the single header allowed.
        /// </summary>
        private static BancoBs2PagCsvHeader BuscaHeaderDoArquivo(object[] listaDeRegistrosDoArquivoDeRetorno) => listaDeRegistrosDoArquivoDeRetorno
                                                            .Where(c => c.GetType() == typeof(BancoBs2PagCsvHeader))
                                                            .Cast<BancoBs2PagCsvHeader>()
                                                            .SingleOrDefault();
        
        /// <summary>
        /// Details come back in file order, which is also the order of their payments in
        /// ListaDePagamentos.
        /// </summary>
        private static IEnumerable<BancoBs2PagCsvDetalhe1> BuscaDetalhe(object[] listaDeRegistrosDoArquivoDeRetorno) => listaDeRegistrosDoArquivoDeRetorno
                                                            .Where(c => c.GetType() == typeof(BancoBs2PagCsvDetalhe1))
                                                            .Cast<BancoBs2PagCsvDetalhe1>()
                                                            .ToList();

        private static BancoBs2PagCsvTrailer BuscaTrailerDoArquivo(object[] listaDeRegistrosDoArquivoDeRetorno) => listaDeRegistrosDoArquivoDeRetorno
                                                            .Where(c => c.GetType() == typeof(BancoBs2PagCsvTrailer))
                                                            .Cast<BancoBs2PagCsvTrailer>()
                                                            .SingleOrDefault();
    }
}
