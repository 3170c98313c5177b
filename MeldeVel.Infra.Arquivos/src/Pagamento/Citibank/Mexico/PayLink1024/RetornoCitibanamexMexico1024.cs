/*
 * Reads a return file into a ContaCorrente. The constructor sets the banking layout, and the
 * engine can parse three line types. For each line, RecordSelector picks the type from a
 * three-letter prefix and an exact length. If a line matches none of them, the read fails with an
 * exception that quotes the line. After parsing, only the PAY records are kept, and each one
 * becomes a TransacaoDePagamento in the account's payment list. The bank code is fixed at "002" on
 * the payment and on the account.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Conversores;
using MeldeVel.Infra.Arquivos.Pagamento.Citibank.Mexico.PayLink1024;
using MeldeVel.Infra.Arquivos.Pagamento.Citibank.Mexico.PayLink1024.Registros;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.Pagamento.Citibank.Mexico.PayLink1024
{
    public class RetornoCitibanamexMexico1024 : BaseLeitorDeArquivosDeRetorno
    {
        public RetornoCitibanamexMexico1024()
        {
            LayoutBancario = new CitiBanamex1024Layout();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // Only these three types are registered, so any line the selector routes elsewhere
            // cannot be parsed.
            return new MultiRecordEngine(typeof(PayRecord1024), typeof(InvoiceRecord250), typeof(TrailerRecord100))
            {
                RecordSelector = RecordSelector
            };
        }

        /// <summary>
        /// The engine calls this for each line. A line with no matching type ends the whole read
        /// instead of being skipped.
        /// </summary>
        private Type RecordSelector(MultiRecordEngine engine, string recordString)
        {
            Type type;
            if (ValidaDetalhes(recordString, out type))
                return type;

            throw new Exception("Layout não identificado ou não suportado pelo sistema\nNão foi possível identificar o registro do arquivo para a linha [" + recordString + "]");
        }

        private static bool ValidaDetalhes(string recordString, out Type type)
        {
            // The three prefixes differ, so the order of these checks does not change the result.
            if (SeForPayRecord(recordString))
            {
                type = typeof(PayRecord1024);
                return true;
            }
            if (SeForInvoiceRecord(recordString))
            {
                type = typeof(InvoiceRecord250);
                return true;
            }
            if (SeForTrailerRecord(recordString))
            {
                type = typeof(TrailerRecord100);
                return true;
            }
            type = null;
            return false;
        }

        private static bool SeForPayRecord(string recordString)
        {
            // Both tests must hold: a line that starts with "PAY" but is 1000 characters long
            // fails here, matches no other check and raises the exception.
            return recordString.StartsWith("PAY") && recordString.Length.Equals(1024);
        }

        private static bool SeForInvoiceRecord(string recordString)
        {
            return recordString.StartsWith("VOI") && recordString.Length.Equals(250);
        }

        private static bool SeForTrailerRecord(string recordString)
        {
            return recordString.StartsWith("TRL") && recordString.Length.Equals(100);
        }

        protected override ContaCorrente ConvertaListaDeRegistrosEmContaCorrente(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            var contaCorrente = new ContaCorrente();
            PreencheRegistros(listaDeRegistrosDoArquivoDeRetorno, contaCorrente);
            return contaCorrente;
        }

        private static void PreencheRegistros(object[] listaDeRegistrosDoArquivoDeRetorno, ContaCorrente contaCorrente)
        {
            // ToList runs the filter once, before the loop starts.
            var retornoPayRecord = BuscaPayRecord(listaDeRegistrosDoArquivoDeRetorno);
            foreach (PayRecord1024 item in retornoPayRecord)
            {
                PreenchePayRecord(item, contaCorrente);
            }
        }

        private static void PreenchePayRecord(PayRecord1024 retornoPayRecord, ContaCorrente contaCorrente)
        {
            if (retornoPayRecord == null)
                return;

            // SuasReferencias is trimmed to drop its fixed-width space padding. The total
            // transaction value fills both the document value and the payment value.
            // CodigoTransacao becomes the authentication, and every payment gets the single
            // occurrence "00".
            contaCorrente.ListaDePagamentos.Add(new TransacaoDePagamento()
            {
                Cedente = new EntidadeBancaria()
                {
                    CnpjCpf = retornoPayRecord.IdentificacaoBeneficiario.RemovaSimbolos().RemovaEspacos(),
                    Nome = retornoPayRecord.NomeBeneficiario
                },
                ContaFavorecido = new IdentificacaoDaContaCorrente() { CodigoDoBanco = "002" },                
                NumeroDaConta = new IdentificacaoDaContaCorrente() { CodigoDoBanco = "002" },
                SeuNumero = retornoPayRecord.SuasReferencias.Trim(),
                DataDePagamento = retornoPayRecord.DataPagamento,
                ValorDoDocumento = retornoPayRecord.ValorTotalTransacao,
                NomeDoFavorecido = retornoPayRecord.NomeBeneficiario,
                AutenticacaoDoPagamento = retornoPayRecord.CodigoTransacao,
                OcorrenciasDeRetorno = new List<string>() { "00" },
                ValorDoPagamento = retornoPayRecord.ValorTotalTransacao
            });

            // Runs once per PAY record, so the code stays "002". If the file has no PAY records,
            // it is never set.
            contaCorrente.NumeroDaConta.CodigoDoBanco = "002";
        }

        private static IEnumerable<PayRecord1024> BuscaPayRecord(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            // The exact type comparison leaves out subclasses as well as invoice and trailer
            // records.
            return listaDeRegistrosDoArquivoDeRetorno.Where(c => c.GetType() == typeof(PayRecord1024)).Cast<PayRecord1024>().ToList();
        }
    }
}
