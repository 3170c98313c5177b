/*
 * Parses an Itau CNAB 160 statement with a FileHelpers MultiRecordEngine and turns the parsed
 * records into an ExtratoArquivo. For each line, RecordSelector picks the header, detail or
 * trailer type from the record code at zero-based index 21, and any other code stops the read with
 * an exception. PreencheListaDeExtrato then fills the file-level data from the first header and
 * adds one ExtratoTransacao per detail record to ExtratoArquivo.ListaExtratoTransacao.
 */
using System;
using System.IO;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.ConciliacaoBancaria.Itau.Cnab160.Registros;
using MeldeVel.Infra.Arquivos.Layouts;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.ConciliacaoBancaria.Itau.Cnab160
{
    public class ExtratoCnab160ItauLeitorDeArquivo : ExtratoBaseLeitorDeArquivos
    {
        /// <summary>
        /// Length of a CPF with no formatting; TipoInscricaoECnpjOuCpf treats any longer document
        /// as a CNPJ.
        /// </summary>
        private const int tamanhoCpf = 11;

        public ExtratoCnab160ItauLeitorDeArquivo()
        {
            LayoutBancario = new ExtratoCnab160ItauLayout();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // Every type RecordSelector can return must be registered here so the engine can build
            // it.
            return new MultiRecordEngine(RecordSelector
                    , typeof(ExtratoCnab160ItauHeaderArquivo)
                    , typeof(ExtratoCnab160ItauDetalhe)
                    , typeof(ExtratoCnab160ItauTrailerArquivo)
                    );
        }

        /// <summary>
        /// Header and trailer are tested before detail, and a line that matches none throws, so one
        /// unknown line aborts the whole file.
        /// </summary>
        private Type RecordSelector(MultiRecordEngine engine, string recordString)
        {
            Type type;
            if (ValidaHeadersTrailers(recordString, out type))
                return type;

            Type type1;
            if (ValidaDetalhes(recordString, out type1))
                return type1;

            throw new Exception("Layout não identificado ou não suportado pelo sistema");
        }

        private static bool ValidaHeadersTrailers(string recordString, out Type type)
        {
            if (SeForHeaderDoArquivo(recordString))
            {
                type = typeof(ExtratoCnab160ItauHeaderArquivo);
                return true;
            }

            if (SeForTrailerDoArquivo(recordString))
            {
                type = typeof(ExtratoCnab160ItauTrailerArquivo);
                return true;
            }

            type = null;
            return false;
        }

        private static bool ValidaDetalhes(string recordString, out Type type1)
        {
            if (SeForLancamento(recordString))
            {
                type1 = typeof(ExtratoCnab160ItauDetalhe);
                return true;
            }

            type1 = null;
            return false;
        }

        #region Valida Registro

        /// <summary>
        /// The header test reads one character and the others read two, so codes "00" through "09"
        /// all count as header, while "99" fails it and reaches the trailer test. A line shorter
        /// than 22 or 23 characters makes Substring throw.
        /// </summary>
        private static bool SeForHeaderDoArquivo(string recordString) => recordString.Substring(21, 1).Equals(@"0");
        private static bool SeForTrailerDoArquivo(string recordString) => recordString.Substring(21, 2).Equals(@"99");
        private static bool SeForLancamento(string recordString) => recordString.Substring(21, 2).Equals(@"10");

        #endregion

        private void PreencheListaDeExtrato(object[] listaDeRegistrosDoArquivoDeExtrato)
        {
            // Only the first header is used; with no header the file date, name and bank stay
            // unset, but details are still added.
            var headerArquivo = listaDeRegistrosDoArquivoDeExtrato
                    .Where(c => c.GetType() == typeof(ExtratoCnab160ItauHeaderArquivo))
                    .Cast<ExtratoCnab160ItauHeaderArquivo>().FirstOrDefault()
                ;

            var extratoLancamentos = listaDeRegistrosDoArquivoDeExtrato
                    .Where(c => c.GetType() == typeof(ExtratoCnab160ItauDetalhe))
                    .Cast<ExtratoCnab160ItauDetalhe>()
                ;

            if (headerArquivo != null)
            {
                // The header date has a two-digit year (ddMMyy), while detail dates use dd/MM/yyyy
                // with slashes.
                ExtratoArquivo.DataDoArquivo = headerArquivo.DataDeGeracao.ConverteStringParaData(@"ddMMyy");
                // Keeps only the file name, dropping any directory part.
                ExtratoArquivo.NomeArquivo = Path.GetFileName(ExtratoArquivo.NomeArquivo);
                ExtratoArquivo.Banco = "341";
            }
            
            foreach (var extrato in extratoLancamentos)
            {
                // Every detail becomes a credit whose value also fills SaldoInicial. Conta joins
                // the account number and its check digit, for example "12345" + "6" gives
                // "123456".
                var reg = new ExtratoTransacao {
                    Convenio = extrato.NumeroDeControle,
                    DataContabil = extrato.DataDoLancamento.ConverteStringParaData("dd/MM/yyyy"),
                    DataLancamento = extrato.DataDoLancamento.ConverteStringParaData("dd/MM/yyyy"),
                    
                    Banco = "341",
                    Agencia = extrato.Agencia,
                    Conta = extrato.Conta + extrato.DacAgenciaConta,

                    TipoOcorrencia = extrato.TipoDeDocumento,
                    TipoLancamento = ExtratoTipoDebitoCreditoEnum.Credito.To<int>(),
                    ValorLancamento = extrato.ValorDoCredito,

                    BancoOrigem = extrato.BancoDeOrigem,
                    AgenciaOrigem = extrato.AgenciaDeOrigem,
                    ContaOrigem = extrato.ContaDeOrigem,

                    TipoOperacaoVemDoArquivo = false,

                    SaldoInicial = extrato.ValorDoCredito,
                    Documento = extrato.CpfCnpjDoRemetente,
                    Historico = null
                };

                // Transactions are appended in the order the detail records appear in the file.
                ExtratoArquivo.ListaExtratoTransacao.Add(reg);
            }
        }

        private int TipoInscricaoECnpjOuCpf(string cpfCnpj)
        {
            // For example, "12345678901" (11 characters) gives Cpf and a 14-character document
            // gives Cnpj; a null argument throws.
            return cpfCnpj.Length > tamanhoCpf ? EnumTipoDeInscricaoGenerico.Cnpj.To<int>() : EnumTipoDeInscricaoGenerico.Cpf.To<int>();
        }


        protected override ExtratoArquivo ConvertaListaDeRegistrosEmExtratoArquivo(object[] listaDeRegistrosDoArquivoDeExtrato)
        {
            // Fills the shared ExtratoArquivo first, then returns that same instance.
            PreencheListaDeExtrato(listaDeRegistrosDoArquivoDeExtrato);            
            return ExtratoArquivo;
        }
    }
}
