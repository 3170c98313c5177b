/*
 * Reads a 240-column statement file by letting a FileHelpers MultiRecordEngine pick a record class
 * for every line, then folds the parsed records into the inherited ExtratoArquivo. The selector
 * recognises lines by the 107 prefix, the character at offset 7 and a few fixed codes, and it
 * rejects any other line with an exception. Conversion takes the first file header and the first
 * batch header for file-level data. It turns every E-segment detail into one ExtratoTransacao,
 * appended to ExtratoArquivo.ListaExtratoTransacao.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.Bocom.Cnab240.Registros;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.IO;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.Bocom.Cnab240
{
    public class ExtratoCnab240BocomLeitorDeArquivo : ExtratoBaseLeitorDeArquivos
    {
        public ExtratoCnab240BocomLeitorDeArquivo()
        {
            // Assigned in the constructor, so the inherited LayoutBancario already holds the 107
            // layout before any file is read.
            LayoutBancario = new ExtratoCnab240BocomLayout();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {

            // Only these five record classes can be produced, so RecordSelector must return one of
            // them for every line.
            return new MultiRecordEngine(
                recordSelector: RecordSelector,
                recordTypes: new Type[]{
                    typeof(ExtratoCnab240BocomHeaderArquivo),
                    typeof(ExtratoCnab240BocomHeaderLote),
                    typeof(ExtratoCnab240BocomSegmentoE),
                    typeof(ExtratoCnab240BocomTrailerLote),
                    typeof(ExtratoCnab240BocomTrailerArquivo)
                });


        }
        private Type RecordSelector(MultiRecordEngine engine, string recordString)
        {
            // The whole-file header and trailer are tested first, then the batch header, the
            // E-segment detail and the batch trailer; the first match wins.
            if (ValidaHeadersTrailers(recordString, out Type type)) return type;

            if (ValidaDetalhes(recordString, out Type rType)) return rType;

            // A single unrecognised line aborts the whole read with this exception, and that
            // includes a type-3 detail whose segment letter is not E.
            throw new Exception("Layout não identificado ou não suportado pelo sistema");
        }

        private static bool ValidaHeadersTrailers(string recordString, out Type type)
        {
            if (SeForHeaderDoArquivo(recordString))
            {
                type = typeof(ExtratoCnab240BocomHeaderArquivo);
                return true;
            }


            if (SeForTrailerDoArquivo(recordString))
            {
                type = typeof(ExtratoCnab240BocomTrailerArquivo);
                return true;
            }

            type = null;

            return false;
        }
        private static bool ValidaDetalhes(string recordString, out Type type1)
        {
            if (SeForHeaderDoLote(recordString))
            {
                type1 = typeof(ExtratoCnab240BocomHeaderLote);
                return true;
            }

            if (SeForLancamento(recordString))
            {
                type1 = typeof(ExtratoCnab240BocomSegmentoE);
                return true;
            }

            if (SeForTrailerDoLote(recordString))
            {
                type1 = typeof(ExtratoCnab240BocomTrailerLote);
                return true;
            }

            type1 = null;

            return false;
        }


        private static bool SeForHeaderDoArquivo(string recordString)
        {
            return recordString.StartsWith("10700000");
        }
        private static bool SeForTrailerDoArquivo(string recordString)
        {
            return recordString.StartsWith("10799999");
        }
        private static bool SeForHeaderDoLote(string recordString)
        {
            // Batch header: offset 7 is 1, offset 8 is E and offsets 9 to 10 are 04, so a line
            // beginning 10700011E04 qualifies.
            return recordString.StartsWith("107") &&
                             recordString.Substring(7, 1).Equals("1") &&
                             recordString.Substring(8, 1).Equals("E") &&
                             recordString.Substring(9, 2).Equals("04");
        }
        private static bool SeForLancamento(string recordString)
        {
            // Detail line: record type 3 at offset 7 and segment letter E at offset 13. Substring
            // throws if a 107-prefixed type-3 line is shorter than 14 characters.
            return recordString.StartsWith("107") &&
                   recordString.Substring(7, 1).Equals("3") &&
                   recordString.Substring(13, 1).Equals("E");
        }
        private static bool SeForTrailerDoLote(string recordString)
        {
            // Any 107 line with record type 5 at offset 7 counts as a batch trailer, with no
            // further check.
            return recordString.StartsWith("107") &&
                       recordString.Substring(7, 1).Equals("5");
        }
        private void PreencheListaDeExtrato(object[] listaDeRegistrosDoArquivoDeExtrato)
        {
            // Types are compared exactly with GetType, and FirstOrDefault keeps only the first
            // header of each kind. With several batches, only the first batch header supplies the
            // opening balance, while details from every batch are still added.
            var header = listaDeRegistrosDoArquivoDeExtrato.Where(c => c.GetType() == typeof(ExtratoCnab240BocomHeaderArquivo)).Cast<ExtratoCnab240BocomHeaderArquivo>().FirstOrDefault();
            var headerLote = listaDeRegistrosDoArquivoDeExtrato.Where(c => c.GetType() == typeof(ExtratoCnab240BocomHeaderLote)).Cast<ExtratoCnab240BocomHeaderLote>().FirstOrDefault();
            var listaDeLancamentos = listaDeRegistrosDoArquivoDeExtrato.Where(c => c.GetType() == typeof(ExtratoCnab240BocomSegmentoE)).Cast<ExtratoCnab240BocomSegmentoE>();

            if (header != null)
            {
                ExtratoArquivo.DataDoArquivo = header.DataGeracao;
                // Reduces the stored name to its file-name part, dropping any directory path.
                ExtratoArquivo.NomeArquivo = Path.GetFileName(ExtratoArquivo.NomeArquivo);
                ExtratoArquivo.Banco = header.Banco;
            }

            if (headerLote != null)
            {
                ExtratoArquivo.SaldoInicial = headerLote.ValorSaldo;
            }

            foreach (var lancamento in listaDeLancamentos)
            {
                // When the accounting-date text converts to DateTime.MinValue, the launch date is
                // used in its place.
                var dataContabil = lancamento.DataContabil.ConverteStringParaData();
                dataContabil = dataContabil == DateTime.MinValue ? lancamento.DataLancamento : dataContabil;

                var extratoTransferencia = new ExtratoTransacao
                {
                    CnpjExtrato = header?.NumeroInscricao,
                    Convenio = header?.Convenio,
                    DataLancamento = lancamento.DataLancamento,
                    DataContabil = dataContabil,
                    Banco = lancamento.Banco,
                    Agencia = ObterAgencia(lancamento),
                    Conta = ObterConta(lancamento),
                    TipoInscricao = lancamento.TipoDeInscricao.To<int>(),
                    Inscricao = lancamento.NumeroInscricao,
                    Documento = lancamento.NumeroDocumento?.SomenteNumeros(),
                    ComplementoDocumento = ObterComplemento(lancamento.NumeroDocumento),
                    NumeroLancamento = lancamento.CodigoHistorico,
                    TipoOcorrencia = lancamento.CategoriaLancamento,
                    Historico = lancamento.DescricaoHistorico,
                    Ocorrencia = lancamento.DescricaoHistorico,
                    TipoLancamento = ObterTipoDeLancamento(lancamento),
                    ValorLancamento = lancamento.ValorLancamento,
                    BancoOrigem = ObterBancoOrigem(lancamento),
                    AgenciaOrigem = ObterAgenciaOrigem(lancamento),
                    ContaOrigem = ObterContaOrigem(lancamento)
                };

                ExtratoArquivo.ListaExtratoTransacao.Add(extratoTransferencia);
            }
        }

        /// <summary>
        /// Counts the digits, then takes the characters from that position up to position 39. For a
        /// 39-character value that starts with 5 digits, Substring(5, 34) returns the last 34
        /// characters, trimmed. This assumes the digits come first, and Substring throws when the
        /// value is shorter than 39 characters.
        /// </summary>
        private string ObterComplemento(string numeroDocumento)
        {
            var tamanhoNumerico = numeroDocumento.SomenteNumeros().Length;
            var tamanhoRetorno = 39 - tamanhoNumerico;
            var retorno = numeroDocumento.Substring(tamanhoNumerico, tamanhoRetorno);
            return retorno?.Trim();
        }

        /// <summary>
        /// With complement type 01, the complement holds the origin bank at 0 to 2, the agency at 3
        /// to 7 and the account at 8 to 19. Otherwise spaces of the same width are returned, here
        /// 12 of them.
        /// </summary>
        private string ObterContaOrigem(ExtratoCnab240BocomSegmentoE lancamento)
        {
            return lancamento.TipoComplemento.Equals("01") ? lancamento.Complemento.Substring(8, 12) : "".PadLeft(12);
        }
        private string ObterAgenciaOrigem(ExtratoCnab240BocomSegmentoE lancamento)
        {
            return lancamento.TipoComplemento.Equals("01") ? lancamento.Complemento.Substring(3, 5) : "".PadLeft(5);
        }
        private string ObterBancoOrigem(ExtratoCnab240BocomSegmentoE lancamento)
        {
            return lancamento.TipoComplemento.Equals("01") ? lancamento.Complemento.Substring(0, 3) : "".PadLeft(3);
        }
        private int ObterTipoDeLancamento(ExtratoCnab240BocomSegmentoE lancamento)
        {
            // A blank value means not informed, D is a debit, and any other non-blank value, not
            // only C, becomes a credit.
            if (string.IsNullOrEmpty(lancamento.TipoLancamento.Trim())) return ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>();

            return lancamento.TipoLancamento.Equals("D") ? ExtratoTipoDebitoCreditoEnum.Debito.To<int>() : ExtratoTipoDebitoCreditoEnum.Credito.To<int>();
        }
        private static string ObterConta(ExtratoCnab240BocomSegmentoE lancamento)
        {
            // Trim removes only spaces, so zero padding stays: account 000000012345 with digit 6
            // gives 000000012345-6, and a blank digit gives just the account.
            return string.IsNullOrEmpty(lancamento.DigitoConta.Trim()) ? lancamento.Conta.Trim() : $"{lancamento.Conta.Trim()}-{lancamento.DigitoConta}";
        }
        private static string ObterAgencia(ExtratoCnab240BocomSegmentoE lancamento)
        {
            return string.IsNullOrEmpty(lancamento.DigitoAgencia.Trim()) ? lancamento.Agencia.Trim() : $"{lancamento.Agencia.Trim()}-{lancamento.DigitoAgencia}";
        }
        protected override ExtratoArquivo ConvertaListaDeRegistrosEmExtratoArquivo(object[] listaDeRegistrosDoArquivoDeExtrato)
        {
            // Fills the inherited ExtratoArquivo in place and returns that same instance rather
            // than a new one.
            PreencheListaDeExtrato(listaDeRegistrosDoArquivoDeExtrato);

            return ExtratoArquivo;
        }
    }
}
