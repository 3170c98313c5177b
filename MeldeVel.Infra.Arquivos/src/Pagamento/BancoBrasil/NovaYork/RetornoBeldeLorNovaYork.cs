/*
 * Reads a bank return file into a ContaCorrente holding one payment per transaction found. The
 * engine's selector sends each non-blank line starting with "{1:" to the header record and every
 * other line to the raw-line record. The conversion takes the account number from the header.
 * MonteTransacoes then walks the raw lines in file order, opening a transaction at each :20: tag,
 * attaching the :21: reference and gathering :79: narrative text with its continuation lines.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Pagamento.BancoBrasil.NovaYork.Registros;
using MeldeVel.Infra.Arquivos.Pagamento.BancoBrasil.NovaYork.Registros.Remessa;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoBrasil.NovaYork
{
    public class RetornoBeldeLorNovaYork : BaseLeitorDeArquivosDeRetorno
    {
        /// <summary>
        /// Matched after leading whitespace is removed.
        /// </summary>
        private const string IdentificadorHeader = "{1:"; 
        private const string TagDetalheTransacao = ":20:";
        private const string TagDetalheRelacionada = ":21:";
        private const string TagDetalheNarrativas = ":79:";
        public RetornoBeldeLorNovaYork()
        {
            this.LayoutBancario = new BeldeLorNovaYorkLayout();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            var engine = new MultiRecordEngine(
                new RecordTypeSelector(this.RecordSelector),
                typeof(RegistroHeaderMT101),
                typeof(RegistroLinhaMT101));
            return engine;
        }

        protected override ContaCorrente ConvertaListaDeRegistrosEmContaCorrente(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            var contaCorrente = new ContaCorrente();
            var headerDoArquivo = BuscaHeaderDoArquivo(listaDeRegistrosDoArquivoDeRetorno);
            PreencheHeader(headerDoArquivo, contaCorrente);

            var registrosMt101 = BuscarDetalheTransacaoMT101(listaDeRegistrosDoArquivoDeRetorno).ToList();
            this.DetalheTransacaoMT101(registrosMt101, contaCorrente);

            return contaCorrente;
        }

        private Type RecordSelector(MultiRecordEngine engine, string recordString)
        {
            // A blank line makes ValidaLinhas fail, so the selector throws and quotes the line.
            if (ValidaLinhas(recordString, out var type)) return type;
            throw new Exception(
                $"Layout não identificado ou não suportado pelo sistema\nNão foi possível identificar o registro do arquivo para a linha [{recordString}]");
        }

        private static bool ValidaLinhas(string recordString, out Type type)
        {
            if (string.IsNullOrWhiteSpace(recordString))
            {
                type = null;
                return false;
            }

            // Any other non-blank text counts as a raw line, so no content is rejected here.
            type = recordString.TrimStart().StartsWith(IdentificadorHeader)
                ? typeof(RegistroHeaderMT101)
                : typeof(RegistroLinhaMT101);

            return true;
        }

        private static RegistroHeaderMT101 BuscaHeaderDoArquivo(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            // Returns null when there is no header, and PreencheHeader then leaves the account
            // untouched. More than one header makes SingleOrDefault throw.
            return listaDeRegistrosDoArquivoDeRetorno
                .Where(c => c.GetType() == typeof(RegistroHeaderMT101))
                .Cast<RegistroHeaderMT101>()
                .SingleOrDefault();
        }

        /// <summary>
        /// Keeps file order, which MonteTransacoes depends on.
        /// </summary>
        private static IEnumerable<RegistroLinhaMT101> BuscarDetalheTransacaoMT101(object[] listaDeRegistrosDoArquivoDeRetorno) =>
            listaDeRegistrosDoArquivoDeRetorno
                .Where(c => c.GetType() == typeof(RegistroLinhaMT101))
                .Cast<RegistroLinhaMT101>()
                .ToList();

        private static void PreencheHeader(RegistroHeaderMT101 headerDoArquivo, ContaCorrente contaCorrente)
        {
            if (headerDoArquivo == null) return;
            // The bank code is fixed as "001". The account comes from the header's 9-character
            // field.
            contaCorrente.NumeroDaConta.CodigoDoBanco = "001";
            contaCorrente.NumeroDaConta.NumeroDaConta = headerDoArquivo.ContaCorrente;
        }

        private void DetalheTransacaoMT101(List<RegistroLinhaMT101> listaDeRegistros, ContaCorrente contaCorrente)
        {
            var transacoesDeRetorno = MonteTransacoes(listaDeRegistros);
            foreach (var retorno in transacoesDeRetorno)
            {
                // SeuNumero prefers the related :21: reference and falls back to :20:.
                // DataDePagamento is the date of reading, not a value from the file.
                contaCorrente.ListaDePagamentos.Add( new TransacaoDePagamento()
                {
                    SeuNumero = retorno.ReferenciaRelacionada ?? retorno.ReferenciaTransacao,
                    OcorrenciasDeRetorno = retorno.Narrativas,
                    DataDePagamento = DateTime.Today
                });
            }
        }

        /// <summary>
        /// campoAtivo records whether untagged lines continue a :79: narrative. It is cleared by
        /// :20: and :21: and set by :79:.
        /// </summary>
        private static List<RegistroTransacaoMT101> MonteTransacoes(List<RegistroLinhaMT101> registros)
        {
            var transacoes = new List<RegistroTransacaoMT101>();
            RegistroTransacaoMT101 transacaoAtual = null;
            string campoAtivo = null;

            foreach (var linha in registros)
            {
                var texto = linha.LinhaBruta?.TrimEnd();
                // Blank and "}" lines are skipped without clearing campoAtivo, so a narrative can
                // continue past them.
                if (string.IsNullOrWhiteSpace(texto) || texto.Trim() == "}") continue;
                texto = texto.TrimStart();

                // Starts a new transaction and ends any open narrative, so untagged lines after it
                // are ignored until a :79: appears.
                if (texto.StartsWith(TagDetalheTransacao))
                {
                    transacaoAtual = new RegistroTransacaoMT101 { ReferenciaTransacao = texto.Substring(TagDetalheTransacao.Length).Trim() };
                    transacoes.Add(transacaoAtual);
                    campoAtivo = null;
                    continue;
                }

                // Sets the reference on the most recent transaction and ends any narrative.
                if (texto.StartsWith(TagDetalheRelacionada))
                {
                    transacaoAtual.ReferenciaRelacionada = texto.Substring(TagDetalheRelacionada.Length).Trim();
                    campoAtivo = null;
                    continue;
                }

                // A :79: line before any :20: is ignored.
                if (transacaoAtual != null && texto.StartsWith(TagDetalheNarrativas))
                {
                    transacaoAtual.Narrativas.Add(texto.Substring(TagDetalheNarrativas.Length).Trim());
                    campoAtivo = "Narrativas";
                    continue;
                }

                // Other lines join the open narrative, so ":79:/REJT/" followed by "ACCOUNT
                // CLOSED" gives two entries. Any other tag after :79: is also appended, while
                // lines outside a narrative are dropped.
                if (campoAtivo == "Narrativas")
                    transacaoAtual.Narrativas.Add(texto.Trim());

            }

            return transacoes;
        }
    }
}
