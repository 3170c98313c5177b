/*
 * Reads a Chase comma-separated statement into the inherited ExtratoArquivo.
 * CorrigirArquivosQuandoNecessario rewrites the file so that every line after the first uses
 * semicolons between fields while commas inside a quoted value are kept. The FileHelpers
 * MultiRecordEngine then passes each line through RecordSelector, which types a line starting with
 * Details as the comma-delimited header and any other line as a semicolon-delimited transaction.
 * ConvertaListaDeRegistrosEmExtratoArquivo keeps only the transactions and turns each into an
 * ExtratoTransacao with a positive amount and a debit or credit type.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.Chase.V10.Registros;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.Chase.V10
{
    public class ExtratoChaseBankLeitorDeArquivo : ExtratoBaseLeitorDeArquivos
    {
        public ExtratoChaseBankLeitorDeArquivo()
        {
            // Sets the inherited LayoutBancario to the Chase layout before any file is read.
            LayoutBancario = new ExtratoChaseBankLayout();
        }

        protected override ExtratoArquivo ConvertaListaDeRegistrosEmExtratoArquivo(object[] listaDeRegistrosDoArquivoDeExtrato)
        {
            // Appends to the inherited ExtratoArquivo and returns that same instance rather than a
            // new one.
            PreencheListaDeExtrato(listaDeRegistrosDoArquivoDeExtrato);

            return ExtratoArquivo;
        }

        private void PreencheListaDeExtrato(object[] listaDeRegistrosDoArquivoDeExtrato)
        {
            // The exact type comparison drops the header records. The query is lazy, so it runs
            // once for FirstOrDefault and again for the loop, both times over the same array.
            var listaDeExtratos = listaDeRegistrosDoArquivoDeExtrato.Where(c => c.GetType() == typeof(TransacaoChaseBank)).Cast<TransacaoChaseBank>();

            var primeiroRegistroDoExtrato = listaDeExtratos.FirstOrDefault();
            // With no transactions, the file date, name and bank keep their previous values and
            // the loop adds nothing.
            if (primeiroRegistroDoExtrato != null)
            {
                // The file date comes from the first transaction's posting date, parsed after
                // RemovaSimbolos with the month-first pattern MMddyyyy.
                ExtratoArquivo.DataDoArquivo = primeiroRegistroDoExtrato.DataPostagem.RemovaSimbolos().ConverteStringParaData(@"MMddyyyy");
                // Keeps only the file name part, dropping any directory from the path stored
                // earlier.
                ExtratoArquivo.NomeArquivo = Path.GetFileName(ExtratoArquivo.NomeArquivo);
                ExtratoArquivo.Banco = "10002";
            }

            foreach (var transacaoBank in listaDeExtratos)
            {
                var dataLancamento = transacaoBank.DataPostagem.RemovaSimbolos().ConverteStringParaData(@"MMddyyyy");

                var valor = transacaoBank.Motante;
                // Stores only the magnitude, so -150.25 becomes 150.25; the side is carried by
                // TipoLancamento instead.
                valor = (valor < 0) ? valor * -1 : valor;

                var transacao = new ExtratoTransacao
                {
                    TipoOcorrencia = transacaoBank.TipoDeLancamento,
                    DataLancamento = dataLancamento,
                    DataContabil = dataLancamento,
                    ValorLancamento = valor,
                    BancoOrigem = "10002",
                    TipoLancamento = ObtertipoDeLancamento(transacaoBank),
                    Banco = "10002"
                };

                ExtratoArquivo.ListaExtratoTransacao.Add(transacao);
            }
        }

        /// <summary>
        /// A blank first column gives NaoInformado. DEBIT and the check entries (CHECK, DSLIP), in
        /// any case, are debits, and anything else is counted as a credit.
        /// </summary>
        private int ObtertipoDeLancamento(TransacaoChaseBank lancamento)
        {
            var tipoLancamento = lancamento.TipoDeLancamento?.Trim();
            if (string.IsNullOrEmpty(tipoLancamento)) return ExtratoTipoDebitoCreditoEnum.NaoInformado.To<int>();

            // Matching is by prefix on the trimmed, upper-cased text, so a value such as Check
            // 1024 also counts as a debit.
            return new[] { "DEBIT", "CHECK", "DSLIP" }.Any(tipoLancamento.ToUpper().StartsWith) ? ExtratoTipoDebitoCreditoEnum.Debito.To<int>() : ExtratoTipoDebitoCreditoEnum.Credito.To<int>();
        }

        /// <summary>
        /// Registers both record types; the engine asks RecordSelector which one to use for each
        /// line it reads.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() =>
            new MultiRecordEngine(RecordSelector,
                typeof(HeaderChaseBank), typeof(TransacaoChaseBank));

        /// <summary>
        /// The header test runs first, and a line that fails it is handed to the transaction test.
        /// </summary>
        private Type RecordSelector(MultiRecordEngine engine, string recordString)
        {
            if (ValidaHeader(recordString, out Type type1)) return type1;

            if (ValidaTransacoes(recordString, out Type type2)) return type2;

            throw new Exception("Layout não identificado ou não suportado pelo sistema");
        }

        private bool ValidaHeader(string recordString, out Type type1)
        {
            if (SeForHeaderDoArquivo(recordString))
            {
                type1 = typeof(HeaderChaseBank);
                return true;
            }

            type1 = null;
            return false;
        }
        /// <summary>
        /// Only the exact spellings Details and DETAILS mark a header, so a line starting with
        /// details in lower case is read as a transaction.
        /// </summary>
        private bool SeForHeaderDoArquivo(string recordString) => recordString.StartsWith(@"Details") || recordString.StartsWith(@"Details".ToUpper());

        private bool ValidaTransacoes(string recordString, out Type type2)
        {
            if (SeForTransacoes(recordString))
            {
                type2 = typeof(TransacaoChaseBank);
                return true;
            }

            type2 = null;
            return false;
        }

        /// <summary>
        /// This is the exact negation of the header test, so every line that is not a header is
        /// typed as a transaction.
        /// </summary>
        private bool SeForTransacoes(string recordString) => !recordString.StartsWith(@"Details") && !recordString.StartsWith(@"Details".ToUpper());

        /// <summary>
        /// Rewrites the file in place. The first line keeps its commas to suit the comma-delimited
        /// HeaderChaseBank, while every later line gets semicolons so that the semicolon-delimited
        /// TransacaoChaseBank can split it.
        /// </summary>
        public override void CorrigirArquivosQuandoNecessario(string caminhoENomeDoArquivo)
        {
            var todasAsLinhas = File.ReadAllLines(caminhoENomeDoArquivo);

            var primeiraLinha = todasAsLinhas.FirstOrDefault();
            // An empty file is left as it is and not rewritten.
            if (primeiraLinha == null)
                return;

            var listaDeLinhasComTextoCorrigido = new System.Collections.Generic.List<string>
            {
                primeiraLinha
            };

            foreach (var textoDaLinha in todasAsLinhas.Skip(1))
                listaDeLinhasComTextoCorrigido.Add(ObterNovaLinhaFormatada(textoDaLinha));

            File.WriteAllLines(caminhoENomeDoArquivo, listaDeLinhasComTextoCorrigido);
        }

        private string ObterNovaLinhaFormatada(string linha)
        {
            // Matches a value opened by a double or single quote and closed by the same character,
            // scanning lazily. Each character may be preceded by a backslash, so an escaped quote
            // does not end the value. Match finds only the first such value in the line.
            var regex = @"([""'])(?:(?=(\\?))\2.)*?\1";
            var regexToMatch = new Regex(regex, RegexOptions.Compiled | RegexOptions.IgnoreCase);
            var match = regexToMatch.Match(linha);
            // With no quoted value, every comma becomes a semicolon, so DEBIT,x,-10.00 becomes
            // DEBIT;x;-10.00.
            if (!match.Success || match.Value.Length == 0)
                return linha.Replace(@",", @";");

            var valorASubstituir = match.Value;
            // Masks the commas inside the quoted value with the token {0} so that the global
            // replace below leaves them alone.
            var novoValor = match.Value.Replace(@",", @"{0}");

            // Replaces every occurrence of the quoted text, turns the remaining commas into
            // semicolons, then restores the masked commas: DEBIT,"A, B",-10.00 becomes DEBIT;"A,
            // B";-10.00. A literal {0} already in the line also ends up as a comma.
            return linha.Replace(valorASubstituir, novoValor).Replace(@",", @";").Replace(@"{0}", @",");
        }
    }
}
