/*
 * Reads a Sicredi CNAB 240 return file (bank code 748) into the inherited ContaCorrenteCobranca.
 * The base class gets a FileHelpers MultiRecordEngine from CrieEngineDeGeracaoDoArquivo, and that
 * engine calls RecordSelector on each line to pick a record type by fixed character positions. The
 * parsed records then reach ConvertaListaDeRegistrosEmOcorrenciaCobranca, which groups them by lot
 * and pairs each T segment with the U segment that follows it, plus an optional Pix Y segment.
 * Each pair becomes one OcorrenciaCobranca, with motives and the occurrence status taken from the
 * Sicredi CNAB 400 occurrence table.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSicredi.Cnab240.Registros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSicredi.Cnab400;
using MeldeVel.Infra.Tipos.Extensoes;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSicredi.Cnab240
{
  
    public class RetornoBancoSicrediCob240 : BaseLeitorDeArquivosCobranca
    {
        public RetornoBancoSicrediCob240()
        {
            LayoutBancario = new BancoSicrediCob240Layout();
        }

        /// <summary>
        /// Every type RecordSelector can return must be in this list, or the engine cannot build
        /// that record.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            return new MultiRecordEngine(
                new RecordTypeSelector(RecordSelector),
                typeof(BancoSicrediCob240Header), 
                typeof(BancoSicrediCob240HeaderLote),
                typeof(BancoSicrediCob240SegmentoT),
                typeof(BancoSicrediCob240SegmentoU),
                typeof(BancoSicrediCob240SegmentoY04),
                typeof(BancoSicrediCob240TrailerLote),
                typeof(BancoSicrediCob240Trailer));
        }

        /// <summary>
        /// Returns the same inherited ContaCorrenteCobranca instance that PreencheListaDeRegistro
        /// fills, not a new object.
        /// </summary>
        protected override ContaCorrenteCobranca ConvertaListaDeRegistrosEmOcorrenciaCobranca(object[] listaDeRegistrosDoArquivo, Action<int, int, string> progresso)
        {
            PreencheListaDeRegistro(listaDeRegistrosDoArquivo, progresso);
            return ContaCorrenteCobranca;
        }

        private void PreencheListaDeRegistro(object[] listaDeRegistrosDoArquivo, Action<int, int, string> progresso)
        {
            // Clearing first means a second read on the same reader replaces the earlier
            // occurrences instead of appending to them.
            ContaCorrenteCobranca.OcorrenciasCobranca.Clear();
            // Only the first file header is used; without one, the date, bank and file name are
            // left as they were.
            var headerDoArquivo = listaDeRegistrosDoArquivo.Where(c => c.GetType() == typeof(BancoSicrediCob240Header)).Cast<BancoSicrediCob240Header>().FirstOrDefault();
            var headerDoLote = listaDeRegistrosDoArquivo.Where(c => c.GetType() == typeof(BancoSicrediCob240HeaderLote)).Cast<BancoSicrediCob240HeaderLote>();
            var segmentosT = listaDeRegistrosDoArquivo.Where(c => c.GetType() == typeof(BancoSicrediCob240SegmentoT)).Cast<BancoSicrediCob240SegmentoT>().ToList();
            var segmentosU = listaDeRegistrosDoArquivo.Where(c => c.GetType() == typeof(BancoSicrediCob240SegmentoU)).Cast<BancoSicrediCob240SegmentoU>().ToList();
            var segmentosY04 = listaDeRegistrosDoArquivo.Where(c => c.GetType() == typeof(BancoSicrediCob240SegmentoY04)).Cast<BancoSicrediCob240SegmentoY04>().ToList();

            if (headerDoArquivo != null)
            {
                ContaCorrenteCobranca.DataDoArquivo = headerDoArquivo.DataGeracao;
                // Strips any directory part, so "C:\ret\A.RET" becomes "A.RET".
                ContaCorrenteCobranca.NomeArquivo = Path.GetFileName(ContaCorrenteCobranca.NomeArquivo);
                ContaCorrenteCobranca.Banco = headerDoArquivo.Banco;
            }

            // Movement codes and their motives are looked up in the CNAB 400 table, which is also
            // used here for the 240 layout.
            var ocorrenciaBancarias = new TabelasDoBancoSicredi400().OcorrenciaBancarias();

            foreach (var headerLote in headerDoLote)
            {
                // T segments are matched to lots by LoteServico, so a T segment whose lot has no
                // lot header is never read.
                var listaT = segmentosT.Where(t => t.LoteServico == headerLote.LoteServico).ToList();
                var contadorDetalhes = 0;
                var totalDetalhes = listaT.Count();
                foreach (var segmentoT in listaT)
                {

                    contadorDetalhes++;
                    
                    // The count restarts for each lot, and progress is reported only at 500, 1000
                    // and so on, so a lot with fewer than 500 T segments reports nothing.
                    if(contadorDetalhes % 500 == 0)
                        progresso?.Invoke(contadorDetalhes, totalDetalhes, $"Realizando a leitura do arquivo, ocorrências lidas {contadorDetalhes} de {totalDetalhes}");

                    // The U segment must carry the next sequence number in the same lot: a T at
                    // sequence 1 pairs with a U at 2. A T with no such U is skipped and produces
                    // no occurrence.
                    var segmentoU = segmentosU.FirstOrDefault(u => u.LoteServico == segmentoT.LoteServico && u.SequencialLote.To<int>() == segmentoT.SequencialLote.To<int>() + 1);
                    if (segmentoU == null)
                        continue;

                    // The Pix segment is optional and must follow the U: T at 1, U at 2, Y at 3.
                    var segmentoY04 = segmentosY04.FirstOrDefault(y => y.LoteServico == segmentoT.LoteServico && y.SequencialRegistroLote.To<int>() == segmentoU.SequencialLote.To<int>() + 1);
                    // May be null for a code missing from the table. Both ObterMotivosRetorno and
                    // ehDocumentoPago accept null.
                    var ocorrencia = ocorrenciaBancarias.FirstOrDefault(x => x.Codigo == segmentoT.CodigoMovimento);

                    // Both dates come in as ddMMyyyy and are stored as dd/MM/yyyy strings, so
                    // "05032024" becomes "05/03/2024".
                    DateTime dataDoCredito = segmentoU.DataCredito.ConverteStringParaData("ddMMyyyy");
                    DateTime dataDaOcorrencia = segmentoU.DataOcorrencia.ConverteStringParaData("ddMMyyyy");

                    // ValorCredito and ValorPago both take the U segment's ValorPago. The bank fee
                    // comes from the T segment.
                    var occor = new OcorrenciaCobranca
                        {
                            NossoNumero = ObterNossoNumero(segmentoT),
                            Banco = segmentoT.Banco,
                            DataCredito = dataDoCredito.ConverteDataParaString("dd/MM/yyyy"),
                            OcorrenciaCodigo = segmentoT.CodigoMovimento,
                            ValorCredito = segmentoU.ValorPago,
                            Carteira = segmentoT.CodigoCarteira,
                            Agencia = segmentoT.Agencia,
                            ContaBancaria = segmentoT.Conta,
                            DataOcorrencia =  dataDaOcorrencia.ConverteDataParaString("dd/MM/yyyy"),
                            MotivosOcorrencia = ObterMotivosRetorno(segmentoT, ocorrencia),
                            NumeroControle = segmentoT.NumeroControle?.TrimStart(new char[] {'0'}).Trim(),
                            NumeroDocumento = segmentoT.NumeroDocumento,
                            ValorPago = segmentoU.ValorPago,
                            ValorAbatimento = segmentoU.ValorAbatimento,
                            ValorIof = segmentoU.ValorIof,
                            ValorTaxaCobranca = segmentoT.ValorTarifa,
                            ValorDesconto = segmentoU.ValorDesconto,
                            ValorJurosPago = segmentoU.ValorAcrecimo,
                            Pagamento = ehDocumentoPago(segmentoU, ocorrencia, dataDoCredito)
                        };

                        // Pix fields are filled only when a matching Y segment exists and are
                        // otherwise left unset.
                        if (segmentoY04 != null)
                        {
                            // The Pix key or URL from the Y segment is passed to BolePix with two
                            // null arguments. The QR code it returns is stored together with the
                            // raw link and TxId.
                            var bolePix = new BolePix(segmentoY04.ChavePixOuUrlPix, null, null);
                            var qrCode = bolePix.RetornoQrCode();
                            occor.QrCodePix = qrCode;
                            occor.LinkUrlPix = segmentoY04.ChavePixOuUrlPix;
                            occor.TxIdPix = segmentoY04.TxId;
                        }

                    ContaCorrenteCobranca.OcorrenciasCobranca.Add(occor);
                }

                
            }
        }

        /// <summary>
        /// Keeps at most the last 12 characters of the trimmed value, so "0001234567890123" becomes
        /// "234567890123". Shorter values are returned unchanged.
        /// </summary>
        private string ObterNossoNumero(BancoSicrediCob240SegmentoT segmentoT)
        {
            var nosso = segmentoT.NossoNumero.Trim();
            if (nosso.Length > 12)
            {
                nosso = nosso.Substring(nosso.Length - 12, 12);
            }

            return nosso;
        }

        /// <summary>
        /// A document counts as paid when it has a credit date other than DateTime.MinValue and a
        /// paid amount above zero. Without the credit date, it still counts as paid if the
        /// occurrence status is BaixadoPagamento and the amount is above zero. A zero amount is
        /// never paid.
        /// </summary>
        private bool ehDocumentoPago(BancoSicrediCob240SegmentoU segmentoU, OcorrenciaBancaria ocorrencia, DateTime dataDoCredito)
        {
            var pagamento = (dataDoCredito != DateTime.MinValue && segmentoU.ValorPago > 0);
            if (!pagamento && ocorrencia?.StatusTitulo == (int) EnumStatusTituloBancario.BaixadoPagamento && segmentoU.ValorPago > 0)
            {
                pagamento = true;
            }

            return pagamento;
        }

        /// <summary>
        /// The Motivos field is split into two-character codes and each code is checked against the
        /// occurrence's motive list.
        /// </summary>
        private List<MotivoOcorrencia> ObterMotivosRetorno(BancoSicredi.Cnab240.Registros.BancoSicrediCob240SegmentoT segmentoT, OcorrenciaBancaria ocorrencia)
        {
            var motivos = segmentoT.Motivos.ListaDeStringsPorGroupDe(2);

            var lista = new List<MotivoOcorrencia>();

            foreach (var motivo in motivos)
            {
                var ocorrenciaMotivo = ocorrencia?.Motivos.FirstOrDefault(m => m.Codigo == motivo);
                // "00" is dropped only when the table has no entry for it. Any other unknown code
                // is kept with an empty description. When the occurrence is null, every code
                // except "00" is kept.
                if (ocorrenciaMotivo == null && motivo == "00")
                    continue;

                var motivoOcorrencia = new MotivoOcorrencia
                {
                    Codigo = ocorrenciaMotivo?.Codigo ?? motivo,
                    Descricao = ocorrenciaMotivo?.Descricao ?? ""
                };

                lista.Add(motivoOcorrencia);
            }

            return lista;
        }

        /// <summary>
        /// Every line must start with 748, the Sicredi bank code; any other line aborts the whole
        /// read with an exception. Headers and trailers are tested before detail segments, and an
        /// unrecognized line also throws, with its text in the message.
        /// </summary>
        private Type RecordSelector(MultiRecordEngine engine, string recordString)
        {
           if (!recordString.StartsWith("748"))
                throw new Exception($@"Os dados do arquivo não corresponde ao banco [748 - SICREDI] selecionado");

            if (ValidaHeadersTrailers(recordString, out var type))
                return type;

            if (ValidaDetalhes(recordString, out var type1))
                return type1;

            throw new Exception($@"Não foi possível identificar o registro do arquivo para a linha [" + recordString + "]");
       }

       private bool ValidaDetalhes(string recordString, out Type type1)
       {
           if (SeForSegmentoT(recordString))
           {
                type1 = typeof(BancoSicrediCob240SegmentoT);
                return true;
           }

           if (SeForSegmentoU(recordString))
           {
               type1 = typeof(BancoSicrediCob240SegmentoU);
               return true;
           }

           if (SeForSegmentoY03OuY04(recordString))
           {
               type1 = typeof(BancoSicrediCob240SegmentoY04);
               return true;
           }

           type1 = null;
           return false;
       }

       /// <summary>
       /// Order matters here. A file header has "00000" at positions 3 to 7, so character 7 is "0"
       /// and cannot be mistaken for a lot header ("1"). A file trailer has "9" there, so it cannot
       /// be mistaken for a lot trailer ("5").
       /// </summary>
       private bool ValidaHeadersTrailers(string recordString, out Type type)
        {
            if (SeForHeaderDoArquivo(recordString))
            {
                type = typeof (BancoSicrediCob240Header);
                return true;
            }

            if (SeForHeaderDoLote(recordString))
            {
                type = typeof(BancoSicrediCob240HeaderLote);
                return true;
            }

            if (SeForTrailerDoLote(recordString))
            {
                type = typeof(BancoSicrediCob240TrailerLote);
                return true;
            }

            if (SeForTrailerDoArquivo(recordString))
            {
                type = typeof(BancoSicrediCob240Trailer);
                return true;
            }

            type = null;
            return false;
        }

        private static bool SeForHeaderDoArquivo(string recordString)
       {
           return recordString.StartsWith("748") && recordString.Substring(3, 5).Equals("00000");
       }

       private static bool SeForHeaderDoLote(string recordString)
       {
           return recordString.StartsWith("748") && recordString.Substring(7, 1).Equals("1");
       }

      private static bool SeForTrailerDoLote(string recordString)
       {
            return recordString.StartsWith("748") && recordString.Substring(7, 1).Equals("5");
       }

      private static bool SeForTrailerDoArquivo(string recordString)
       {
           return recordString.StartsWith("748") && recordString.Substring(3, 5).Equals("99999");
       }

      /// <summary>
      /// Detail records have "3" at position 7, and the segment letter at position 13 tells T from
      /// U.
      /// </summary>
      private static bool SeForSegmentoT(string recordString)
       {
           return recordString.StartsWith("748") && recordString.Substring(7, 1).Equals("3") && recordString.Substring(13, 1).Equals("T");
       }

      private static bool SeForSegmentoU(string recordString)
       {
           return recordString.StartsWith("748") && recordString.Substring(7, 1).Equals("3") && recordString.Substring(13, 1).Equals("U");
       }

       /// <summary>
       /// Lines accepted here are parsed as BancoSicrediCob240SegmentoY04 and later joined to the U
       /// segment before them.
       /// </summary>
       private static bool SeForSegmentoY03OuY04(string recordString)
       {
            return recordString.StartsWith("748") &&
                   recordString.Substring(7, 1).Equals("3") &&
                   recordString.Substring(13, 1).Equals("Y") && recordString.Substring(17, 2).Equals("04") || recordString.Substring(17, 2).Equals("03");
        }
    }
}
