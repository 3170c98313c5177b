/*
 * Reads a V20 Chase statement into the inherited ExtratoArquivo using the same two steps as the
 * V10 reader. CorrigirArquivosQuandoNecessario turns the field commas of every line after the
 * first into semicolons. The MultiRecordEngine then types each line through RecordSelector as
 * either the comma-delimited column-title header or a semicolon-delimited transaction. Only
 * transactions are converted: each takes its date from DataReferencia, its account from
 * NumeroConta and its situation from looking up CodigoBAI in the Chase layout's situation table,
 * and amounts are stored as magnitudes.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.Chase.V10;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.Chase.V20.Registros;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.IO;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.Chase.V20
{
    public class ExtratoChaseBankLeitorDeArquivo : ExtratoBaseLeitorDeArquivos
    {
        /// <summary>
        /// This column title opens the header line. It is compared as written and fully
        /// upper-cased, so a mixed-case title such as As Of Date matches neither form.
        /// </summary>
        const string _colunaDataReferencia = @"as of date";

        public ExtratoChaseBankLeitorDeArquivo()
        {
            LayoutBancario = new ExtratoChaseBankLayout();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() =>
           new MultiRecordEngine(RecordSelector,
               typeof(ExtratoHeaderChaseBank), typeof(ExtratoTransacaoChaseBank));

        /// <summary>
        /// Tries the header first; a line that passes neither test stops parsing with an exception.
        /// </summary>
        private Type RecordSelector(MultiRecordEngine engine, string recordString)
        {
            if (ValidaHeader(recordString, out Type type1)) return type1;

            if (ValidaTransacoes(recordString, out Type type2)) return type2;

            throw new Exception("Layout não identificado ou não suportado pelo sistema");
        }

        private bool ValidaHeader(string recordString, out Type type1)
        {
            if (SeForHeaderDoArquivoExtrato(recordString))
            {
                type1 = typeof(ExtratoHeaderChaseBank);
                return true;
            }

            type1 = null;
            return false;
        }

        private bool ValidaTransacoes(string recordString, out Type type2)
        {
            if (SeForTransacoesDoExtrato(recordString))
            {
                type2 = typeof(ExtratoTransacaoChaseBank);
                return true;
            }

            type2 = null;
            return false;
        }


        private bool SeForHeaderDoArquivoExtrato(string recordString) =>
            recordString.RemovaSimbolos().StartsWith(_colunaDataReferencia) ||
            recordString.RemovaSimbolos().StartsWith(_colunaDataReferencia.ToUpper());

        /// <summary>
        /// Substring throws ArgumentOutOfRangeException for a line shorter than ten characters.
        /// Otherwise, the first ten characters, after RemovaSimbolos, must pass EhSomenteNumeros.
        /// </summary>
        private bool SeForTransacoesDoExtrato(string recordString) =>
            recordString.Substring(0, 10).RemovaSimbolos().EhSomenteNumeros();


        protected override ExtratoArquivo ConvertaListaDeRegistrosEmExtratoArquivo(object[] listaDeRegistrosDoArquivoDeExtrato)
        {
            PreencherListaDeExtratoTransacao(listaDeRegistrosDoArquivoDeExtrato);

            return ExtratoArquivo;
        }

        private void PreencherListaDeExtratoTransacao(object[] listaDeRegistrosDoArquivoDeExtrato)
        {
            // Drops header records by exact type; the lazy query is enumerated once for the first
            // record and again for the loop.
            var listaDeExtratos = listaDeRegistrosDoArquivoDeExtrato.Where(c => c.GetType() == typeof(ExtratoTransacaoChaseBank)).Cast<ExtratoTransacaoChaseBank>();

            var primeiroRegistroDoExtrato = listaDeExtratos.FirstOrDefault();
            if (primeiroRegistroDoExtrato != null)
            {
                // The file date comes from the first transaction's DataReferencia, parsed after
                // RemovaSimbolos with the two-digit-year pattern MMddyy, unlike the four-digit
                // year in the V10 reader.
                ExtratoArquivo.DataDoArquivo = primeiroRegistroDoExtrato.DataReferencia.RemovaSimbolos().ConverteStringParaData(@"MMddyy");
                ExtratoArquivo.NomeArquivo = Path.GetFileName(ExtratoArquivo.NomeArquivo);
                ExtratoArquivo.Banco = "10002";
            }

            // Read once before the loop; the cast to ILayoutDeExtrato reaches the situation table
            // of the layout set in the constructor.
            var listaStatusDoLancamento = ((ILayoutDeExtrato)LayoutBancario).ObterSituacaoDasCategorias();

            foreach (var transacaoBank in listaDeExtratos)
            {
                // TipoOcorrencia and the situation lookup both use this BAI code after
                // RemovaSimbolos.
                var tipoLancamento = transacaoBank.CodigoBAI.RemovaSimbolos();

                var dataLancamento = transacaoBank.DataReferencia.RemovaSimbolos().ConverteStringParaData(@"MMddyy");

                // A null Valor becomes 0, so such a line is still added with a zero amount.
                var valor = transacaoBank.Valor.GetValueOrDefault();
                // This is a linear search with exact key equality. When no key matches,
                // FirstOrDefault returns the default KeyValuePair, whose Value is 0, so the
                // situation is 0. With the Chase layout's keys, a BAI code matches only if it
                // equals DEBIT, CREDIT, DSLIP or CHECK exactly.
                var situacao = Convert.ToInt32(listaStatusDoLancamento.FirstOrDefault(x => x.Key == tipoLancamento).Value);

                // Stores only the magnitude, so -42.10 becomes 42.10; the side comes from situacao
                // alone.
                valor = (valor < 0) ? valor * -1 : valor;

                var transacao = new ExtratoTransacao
                {
                    TipoOcorrencia = tipoLancamento,
                    DataLancamento = dataLancamento,
                    DataContabil = dataLancamento,
                    ValorLancamento = valor,
                    BancoOrigem = "10002",
                    Banco = "10002",
                    Conta = transacaoBank.NumeroConta.RemovaSimbolos(),
                    TipoLancamento = situacao
                };

                ExtratoArquivo.ListaExtratoTransacao.Add(transacao);
            }
        }

        /// <summary>
        /// Leaves an empty file untouched. Otherwise, the first line keeps its commas for
        /// ExtratoHeaderChaseBank and every later line is converted for the semicolon-delimited
        /// ExtratoTransacaoChaseBank, then the file is written back in place.
        /// </summary>
        public override void CorrigirArquivosQuandoNecessario(string caminhoENomeDoArquivo)
        {
            var todasAsLinhas = File.ReadAllLines(caminhoENomeDoArquivo);

            var primeiraLinha = todasAsLinhas.FirstOrDefault();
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

        /// <summary>
        /// Scans character by character, tracking whether it is inside double quotes. Unlike the
        /// regex in the V10 reader, this keeps the commas of every quoted value, and single quotes
        /// are not treated as delimiters. For a,"b,c",d the result is a;"b,c";d.
        /// </summary>
        private string ObterNovaLinhaFormatada(string linha)
        {
            var sb = new System.Text.StringBuilder();
            // True while the scan is between an opening and a closing double quote.
            var criteriaAberto = false;
            for (var i = 0; i < linha.Length; i++)
            {
                var c = linha[i];
                if (c == '"')
                {
                    // Quote characters are copied and only flip the state. A doubled quote inside
                    // a quoted value therefore flips twice and leaves the value open.
                    criteriaAberto = !criteriaAberto;
                    sb.Append(c);
                }
                else if (c == ',' && !criteriaAberto)
                {
                    // Only commas outside quotes become separators, so after an unbalanced quote
                    // every later comma in the line stays a comma.
                    sb.Append(';');
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }
    }
}
