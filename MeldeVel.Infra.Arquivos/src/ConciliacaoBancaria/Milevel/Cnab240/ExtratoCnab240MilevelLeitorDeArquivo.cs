/*
 * Reads a CNAB 240 bank statement with FileHelpers and turns it into an ExtratoArquivo holding one
 * ExtratoTransacao per accepted segment E line. A MultiRecordEngine asks RecordSelector for each
 * line's record type, which is chosen from characters at fixed positions. The parsed objects then
 * reach ConvertaListaDeRegistrosEmExtratoArquivo, which copies the file header into ExtratoArquivo
 * and groups segment E records under each lote header by LoteServico. Each segment is then mapped
 * to a transaction, and the lote header's balance becomes its SaldoInicial. The two trailer types
 * are aliased from the Itau Cnab240 registros namespace.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.Milevel.Cnab240.Registros;
using ExtratoCnab240MilevelTrailerLote = MeldeVel.Infra.Arquivos.ConciliacaoBancaria.Itau.Cnab240.Registros.ExtratoCnab240MilevelTrailerLote;
using ExtratoCnab240MilevelTrailerArquivo = MeldeVel.Infra.Arquivos.ConciliacaoBancaria.Itau.Cnab240.Registros.ExtratoCnab240MilevelTrailerArquivo;
using MeldeVel.Infra.Arquivos.Conversores;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.Milevel.Cnab240
{
    public class ExtratoCnab240MilevelLeitorDeArquivo : ExtratoBaseLeitorDeArquivos
    {
        /// <summary>
        /// Values of segment E's one-character TipoLancamento field. PreencherTipoLancamento trims
        /// the field before matching it against these.
        /// </summary>
        private const string CodigoLancamentoFuturo = "5";
        private const string CodigoLancamentoDebito = "D";
        private const string CodigoLancamentoCredito = "C";

        public ExtratoCnab240MilevelLeitorDeArquivo()
        {
            // Sets the inherited LayoutBancario so the base reader works with this bank's layout.
            LayoutBancario = new ExtratoCnab240MilevelLayout();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // The engine can only produce these five record types. Which one a line becomes is
            // decided by RecordSelector, not by the order listed here.
            return new MultiRecordEngine(
                        new RecordTypeSelector(RecordSelector),
                        typeof(ExtratoCnab240MilevelHeaderArquivo),
                        typeof(ExtratoCnab240MilevelHeaderLote),
                        typeof(ExtratoCnab240MilevelSegmentoE),
                        typeof(ExtratoCnab240MilevelTrailerLote),
                        typeof(ExtratoCnab240MilevelTrailerArquivo));
        }

        /// <summary>
        /// File header and trailer are tested first, then lote header, segment E and lote trailer.
        /// A line matching none of them ends the read with an exception. The checks call Substring
        /// at fixed indexes, so a line too short for the positions being read throws
        /// ArgumentOutOfRangeException instead.
        /// </summary>
        private Type RecordSelector(MultiRecordEngine engine, string recordString)
        {
            if (ValidaHeadersTrailers(recordString, out Type type))
                return type;

            if (ValidaDetalhes(recordString, out Type type1))
                return type1;

            throw new Exception("Layout não identificado ou não suportado pelo sistema");
        }

        private static bool ValidaHeadersTrailers(string recordString, out Type type)
        {
            if (SeForHeaderDoArquivo(recordString))
            {
                type = typeof(ExtratoCnab240MilevelHeaderArquivo);
                return true;
            }

            if (SeForTrailerDoArquivo(recordString))
            {
                type = typeof(ExtratoCnab240MilevelTrailerArquivo);
                return true;
            }

            type = null;
            return false;
        }

        private static bool ValidaDetalhes(string recordString, out Type type1)
        {
            if (SeForHeaderDoLote(recordString))
            {
                type1 = typeof(ExtratoCnab240MilevelHeaderLote);
                return true;
            }

            if (SeForLancamento(recordString))
            {
                type1 = typeof(ExtratoCnab240MilevelSegmentoE);
                return true;
            }

            if (SeForTrailerDoLote(recordString))
            {
                type1 = typeof(ExtratoCnab240MilevelTrailerLote);
                return true;
            }

            type1 = null;
            return false;
        }

        /// <summary>
        /// Throws NotSupportedException on every call. This reader builds its result in
        /// ConvertaListaDeRegistrosEmExtratoArquivo instead.
        /// </summary>
        protected override IEnumerable CrieListaDeRegistros()
        {
            throw new NotSupportedException();
        }

        /// <summary>
        /// Indexes 3 to 7 cover the 4-digit lote field plus the record type digit, so "00000" means
        /// lote 0000 with type 0.
        /// </summary>
        private static bool SeForHeaderDoArquivo(string recordString)
        {
            return recordString.Substring(3, 5).Equals("00000");
        }

        /// <summary>
        /// "99999" means lote 9999 with record type 9.
        /// </summary>
        private static bool SeForTrailerDoArquivo(string recordString)
        {
            return recordString.Substring(3, 5).Equals("99999");
        }

        /// <summary>
        /// Requires record type "1" at index 7, TipoOperacao "E" or "C" at index 8 and TipoServico
        /// "04" at indexes 9-10.
        /// </summary>
        private static bool SeForHeaderDoLote(string recordString)
        {
            return recordString.Substring(7, 1).Equals("1") && (recordString.Substring(8, 1).Equals("E") || recordString.Substring(8, 1).Equals("C")) && recordString.Substring(9, 2).Equals("04");
        }

        /// <summary>
        /// Requires record type "3" at index 7 and Segmento "E" at index 13, which comes right
        /// after the 5-character NumeroRegistro.
        /// </summary>
        private static bool SeForLancamento(string recordString)
        {
            return recordString.Substring(7, 1).Equals("3") && recordString.Substring(13, 1).Equals("E");
        }

        /// <summary>
        /// Only the type digit is tested. The file trailer's "99999" never gets here, because
        /// RecordSelector matches it first.
        /// </summary>
        private static bool SeForTrailerDoLote(string recordString)
        {
            return recordString.Substring(7, 1).Equals("5");
        }

        private void PreencheListaDeExtrato(object[] listaDeRegistrosDoArquivoDeExtrato)
        {
            // Records are filtered by exact runtime type, and only the first file header is used.
            // If there is none, ExtratoArquivo keeps its current file data and every transaction
            // gets a null CnpjExtrato and Convenio.
            var header = listaDeRegistrosDoArquivoDeExtrato.Where(c => c.GetType() == typeof(ExtratoCnab240MilevelHeaderArquivo)).Cast<ExtratoCnab240MilevelHeaderArquivo>().FirstOrDefault();
            var segmentosE = listaDeRegistrosDoArquivoDeExtrato.Where(c => c.GetType() == typeof(ExtratoCnab240MilevelSegmentoE)).Cast<ExtratoCnab240MilevelSegmentoE>().ToList();
            var listaHeaderLote = listaDeRegistrosDoArquivoDeExtrato.Where(c => c.GetType() == typeof(ExtratoCnab240MilevelHeaderLote)).Cast<ExtratoCnab240MilevelHeaderLote>().ToList();


            if (header != null)
            {
                ExtratoArquivo.DataDoArquivo = header.DataGeracao;
                // Cuts the stored NomeArquivo down to the file name, with no directory part.
                ExtratoArquivo.NomeArquivo = System.IO.Path.GetFileName(ExtratoArquivo.NomeArquivo);
                ExtratoArquivo.Banco = header.Banco;
            }
            
            foreach (var headerLote in listaHeaderLote)
            {
                int sequenciaLote = headerLote.LoteServico;
                // The next lote is the first header after this one in list order whose LoteServico
                // is larger. It is null when there is none.
                var sequenciaProximoLote = listaHeaderLote.FirstOrDefault(x => x.LoteServico > sequenciaLote)?.LoteServico;

                // Example: with lote headers 1 and 2, lote 1 takes the segments with LoteServico
                // 1, and lote 2, having no next lote, takes every segment with LoteServico 2 or
                // more. The null test matters because comparing an int with a null int? gives
                // false, which would drop every segment of the last lote. A next value of 0 also
                // leaves the range open.
                var listaSegmentos = segmentosE.Where(x => x.LoteServico >= sequenciaLote && (x.LoteServico < sequenciaProximoLote || sequenciaProximoLote == null || sequenciaProximoLote == 0));

                foreach (var lancamento in listaSegmentos)
                {
                    // The segment's DataLancamento goes to the transaction's DataLancamento. The
                    // transaction's DataContabil takes the segment's DataContabil, or falls back
                    // to DataLancamento when DataContabil is DateTime.MinValue.
                    var dataContabil = lancamento.DataLancamento;
                    var dataLancamento = lancamento.DataContabil == DateTime.MinValue ? dataContabil : lancamento.DataContabil;
                    // A segment whose DataLancamento is MinValue and whose value is zero or less
                    // produces no transaction.
                    if (dataContabil == DateTime.MinValue && lancamento.ValorLancamento <= 0)
                        continue;

                    // Every transaction of a lote carries that lote header's ValorSaldo as
                    // SaldoInicial. Historico and Ocorrencia both take DescricaoHistorico.
                    var transacao = new ExtratoTransacao
                    {
                        CnpjExtrato = header?.NumeroInscricao,
                        Convenio = header?.Convenio,
                        DataLancamento = dataContabil,
                        DataContabil = dataLancamento,
                        Banco = lancamento.Banco,
                        Agencia = ObterAgencia(lancamento),
                        Conta = ObterConta(lancamento),
                        TipoInscricao = lancamento.TipoDeInscricao.To<int>(),
                        Inscricao = lancamento.NumeroInscricao,
                        Documento = ObterNumeroDoDocumento(lancamento),
                        ComplementoDocumento = ObterComplemento(lancamento.NumeroDocumentoComplemento),
                        NumeroLancamento = lancamento.CodigoHistorico,
                        TipoOcorrencia = lancamento.CategoriaLancamento,
                        Historico = lancamento.DescricaoHistorico,
                        Ocorrencia = lancamento.DescricaoHistorico,
                        ValorLancamento = lancamento.ValorLancamento,
                        BancoOrigem = ObterBancoOrigem(lancamento),
                        AgenciaOrigem = ObterAgenciaOrigem(lancamento),
                        ContaOrigem = ObterContaOrigem(lancamento),
                        SaldoInicial = headerLote.ValorSaldo
                    };

                    PreencherTipoLancamento(lancamento, transacao);

                    // Transactions are appended to the shared ExtratoArquivo list, so each
                    // conversion call adds to whatever the list already holds.
                    ExtratoArquivo.ListaExtratoTransacao.Add(transacao);

                }
            }
        }

        /// <summary>
        /// Takes the first 5 characters of the 44-character NumeroDocumentoComplemento.
        /// ObterComplemento takes the other 39.
        /// </summary>
        private string ObterNumeroDoDocumento(ExtratoCnab240MilevelSegmentoE lancamento)
        {
            var numeroDocumento = lancamento.NumeroDocumentoComplemento.Substring(0, 5);

            return numeroDocumento;
        }
        /// <summary>
        /// "D" maps to Debito and "C" to Credito. "5" maps to NaoInformado but is still marked as
        /// coming from the file. Any other value, including a blank one after Trim, gives
        /// NaoInformado and leaves TipoOperacaoVemDoArquivo as it was.
        /// </summary>
        private void PreencherTipoLancamento(ExtratoCnab240MilevelSegmentoE lancamento, ExtratoTransacao transacao)
        {
            switch (lancamento.TipoLancamento.Trim())
            {
                case CodigoLancamentoDebito:
                    transacao.TipoLancamento = ExtratoTipoDebitoCreditoEnum.Debito.To<int>();
                    transacao.TipoOperacaoVemDoArquivo = true;
                    break;
                case CodigoLancamentoCredito:
                    transacao.TipoLancamento = ExtratoTipoDebitoCreditoEnum.Credito.To<int>();
                    transacao.TipoOperacaoVemDoArquivo = true;
                    break;

                case CodigoLancamentoFuturo:
                    transacao.TipoLancamento = ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>();
                    transacao.TipoOperacaoVemDoArquivo = true;
                    break;
                default:
                    transacao.TipoLancamento = ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>();
                    break;
            }
        }
        private string ObterComplemento(string numeroDocumento)
        {

            // Takes characters 5 to 43, so the 5 plus 39 characters cover the whole 44-character
            // field. The result is trimmed.
            var complemento = numeroDocumento.Substring(5, 39);

            return complemento.Trim();
        }

        /// <summary>
        /// When TipoComplemento is "01", the 20 characters of ComplementoLancamento are split into
        /// origin bank (0-2), agency (3-7) and account (8-19). Otherwise these three methods return
        /// spaces of width 12, 5 and 3.
        /// </summary>
        private string ObterContaOrigem(ExtratoCnab240MilevelSegmentoE lancamento)
        {
            return lancamento.TipoComplemento.Equals("01") ? lancamento.ComplementoLancamento.Substring(8, 12) : "".PadLeft(12);
        }
        private string ObterAgenciaOrigem(ExtratoCnab240MilevelSegmentoE lancamento)
        {
            return lancamento.TipoComplemento.Equals("01") ? lancamento.ComplementoLancamento.Substring(3, 5) : "".PadLeft(5);
        }
        private string ObterBancoOrigem(ExtratoCnab240MilevelSegmentoE lancamento)
        {
            return lancamento.TipoComplemento.Equals("01") ? lancamento.ComplementoLancamento.Substring(0, 3) : "".PadLeft(3);
        }

        /// <summary>
        /// For bank "047", leading zeros are stripped and then one more character is dropped:
        /// "000001234567" becomes "1234567" and then "234567". Every other bank keeps Conta exactly
        /// as read, zeros included.
        /// </summary>
        private static string ObterConta(ExtratoCnab240MilevelSegmentoE lancamento)
        {
            var conta = lancamento.Conta.TrimStart('0');
            return lancamento.Banco == "047" ? conta.Substring(1, conta.Length - 1) : lancamento.Conta;
        }
        /// <summary>
        /// Returns the agency exactly as read, with no trimming or digit added.
        /// </summary>
        private static string ObterAgencia(ExtratoCnab240MilevelSegmentoE lancamento)
        {
            return lancamento.Agencia;
        }

        /// <summary>
        /// Fills the inherited ExtratoArquivo and returns that same instance rather than a new
        /// object.
        /// </summary>
        protected override ExtratoArquivo ConvertaListaDeRegistrosEmExtratoArquivo(object[] listaDeRegistrosDoArquivoDeExtrato)
        {
            PreencheListaDeExtrato(listaDeRegistrosDoArquivoDeExtrato);

            return ExtratoArquivo;
        }
    }
}
