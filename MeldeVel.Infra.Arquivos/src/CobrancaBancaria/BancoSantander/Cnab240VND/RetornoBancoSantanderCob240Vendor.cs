/*
 * Reads a bank code 033 CNAB 240 vendor return into the ContaCorrenteCobranca held by the base
 * reader. The MultiRecordEngine built here calls RecordSelector for each line, which picks the
 * record type from fixed positions. The parsed records then reach
 * ConvertaListaDeRegistrosEmOcorrenciaCobranca, which clears old occurrences, copies the file
 * header and builds one OcorrenciaCobranca per K segment that has a matching M. K, M and N are
 * tied together by LoteDeServico text and consecutive sequence numbers; trailers are parsed but
 * feed nothing.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab240VND.Registros;
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab240VND
{
    public class RetornoBancoSantanderCob240Vendor : BaseLeitorDeArquivosCobranca
    {
        private const string Banco = "033";
        /// <summary>
        /// Length of the bank code, and so the offset where LoteDeServico begins.
        /// </summary>
        private const int TamanhoBanco = 3;

        public RetornoBancoSantanderCob240Vendor()
        {
            LayoutBancario = new BancoSantanderCob240VendorLayout();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // The seven types listed here are exactly the ones RecordSelector can return.
            return new MultiRecordEngine(
                recordSelector: RecordSelector,
                typeof(BancoSantanderCob240VendorHeader),
                typeof(BancoSantanderCob240VendorHeaderLote),
                typeof(BancoSantanderCob240VendorSegmentoK),
                typeof(BancoSantanderCob240VendorSegmentoM),
                typeof(BancoSantanderCob240VendorSegmentoN),
                typeof(BancoSantanderCob240VendorTrailerLote),
                typeof(BancoSantanderCob240VendorTrailer)
            );
        }

        private Type RecordSelector(MultiRecordEngine engine, string recordString)
        {
            // A line that does not start with "033" stops the read with an exception. Header and
            // trailer patterns are tested before the segment patterns.
            if (!recordString.StartsWith(Banco))
                throw new Exception("Os dados do arquivo não corresponde ao banco [033 - BANCO SANTANDER] selecionado");
            if (ValidaHeadersTrailers(recordString, out Type type)) return type;
            if (ValidaDetalhes(recordString, out type)) return type;

            // A line from this bank that matches no known pattern also throws, and the message
            // includes the line text.
            throw new Exception("Não foi possível identificar o registro do arquivo para a linha [" + recordString + "]");

        }

        private static bool ValidaHeadersTrailers(string recordString, out Type type)
        {
            if (SeForHeaderDoArquivo(recordString))
            {
                type = typeof(BancoSantanderCob240VendorHeader);
                return true;
            }
            if (SeForHeaderDoLote(recordString))
            {
                type = typeof(BancoSantanderCob240VendorHeaderLote);
                return true;
            }
            if (SeForTrailerDoLote(recordString))
            {
                type = typeof(BancoSantanderCob240VendorTrailerLote);
                return true;
            }
            if (SeForTrailerDoArquivo(recordString))
            {
                type = typeof(BancoSantanderCob240VendorTrailer);
                return true;
            }
            type = null;
            return false;
        }

        private static bool ValidaDetalhes(string recordString, out Type type)
        {
            if (SeForSegmentoK(recordString))
            {
                type = typeof(BancoSantanderCob240VendorSegmentoK);
                return true;
            }
            if (SeForSegmentoM(recordString))
            {
                type = typeof(BancoSantanderCob240VendorSegmentoM);
                return true;
            }
            if (SeForSegmentoN(recordString))
            {
                type = typeof(BancoSantanderCob240VendorSegmentoN);
                return true;
            }

            type = null;
            return false;
        }

        /// <summary>
        /// Offsets follow the record classes: 0-2 bank, 3-6 batch, 7 record type, 13 segment
        /// letter. The file header has "00000" at 3-7, the batch header has "1T" at 7-8, and the
        /// batch and file trailers have "5" and "9" at 7. Substring needs the line to reach the
        /// tested position.
        /// </summary>
        private static bool SeForHeaderDoArquivo(string recordString) => recordString.StartsWith(Banco) && recordString.Substring(TamanhoBanco, 5).Equals("00000");
        private static bool SeForHeaderDoLote(string recordString) => recordString.StartsWith(Banco) && recordString.Substring(7, 2).Equals("1T");
        private static bool SeForTrailerDoLote(string recordString) => recordString.StartsWith(Banco) && recordString.Substring(7, 1).Equals("5");
        private static bool SeForTrailerDoArquivo(string recordString) => recordString.StartsWith(Banco) && recordString.Substring(7, 1).Equals("9");

        /// <summary>
        /// Detail lines are record type "3", told apart by the letter at offset 13.
        /// </summary>
        private static bool SeForSegmentoK(string recordString) => recordString.StartsWith(Banco) && recordString.Substring(7, 1).Equals("3") && recordString.Substring(13, 1).Equals("K");
        private static bool SeForSegmentoM(string recordString) => recordString.StartsWith(Banco) && recordString.Substring(7, 1).Equals("3") && recordString.Substring(13, 1).Equals("M");
        private static bool SeForSegmentoN(string recordString) => recordString.StartsWith(Banco) && recordString.Substring(7, 1).Equals("3") && recordString.Substring(13, 1).Equals("N");

        protected override ContaCorrenteCobranca ConvertaListaDeRegistrosEmOcorrenciaCobranca(object[] listaDeRegistrosDoArquivo, Action<int, int, string> progresso)
        {
            PreencheListaDeRegistro(listaDeRegistrosDoArquivo, progresso);

            return ContaCorrenteCobranca;
        }

        private void PreencheListaDeRegistro(object[] listaDeRegistrosDoArquivo, Action<int, int, string> progresso)
        {
            // Cleared first, so the account holds only occurrences built from this record list.
            ContaCorrenteCobranca.OcorrenciasCobranca.Clear();

            // Only the first file header is used.
            var header = listaDeRegistrosDoArquivo.OfType<BancoSantanderCob240VendorHeader>().FirstOrDefault();
            var headerLotes = listaDeRegistrosDoArquivo.OfType<BancoSantanderCob240VendorHeaderLote>().ToList();
            var segmentoK = listaDeRegistrosDoArquivo.OfType<BancoSantanderCob240VendorSegmentoK>().ToList();
            var segmentoM = listaDeRegistrosDoArquivo.OfType<BancoSantanderCob240VendorSegmentoM>().ToList();
            var segmentoN = listaDeRegistrosDoArquivo.OfType<BancoSantanderCob240VendorSegmentoN>().ToList();

            PreencherHeader(header);


            foreach (var headerLote in headerLotes)
            {
                // A batch's K segments are matched by exact LoteDeServico text. The progress
                // counter and total restart for every batch.
                var segmentoKs = segmentoK.Where(x => x.LoteDeServico == headerLote.LoteDeServico).ToList();
                int progresoDeLeitura = 0, totalDeRegistros = segmentoKs.Count;

                foreach (var segmentoK1 in segmentoKs)
                {
                    // The counter is post-incremented, so the helper receives 0 for the first K
                    // and adds 1 itself.
                    ExibirMensagemDeLeituraDoArquivo(progresoDeLeitura++, totalDeRegistros, progresso);
                    var sequencial = segmentoK1.SequencialRegistroLote.To<int>();

                    // Partners are found by position: a K with sequence 7 needs an M with 8 and an
                    // N with 9 in the same batch. A K without its M is skipped; a missing N is
                    // allowed and leaves the date at DateTime.MinValue.
                    var segmentoM1 = segmentoM.FirstOrDefault(x => x.LoteDeServico == segmentoK1.LoteDeServico && x.SequencialRegistroLote.To<int>() == sequencial + 1);
                    var segmentoN1 = segmentoN.FirstOrDefault(x => x.LoteDeServico == segmentoK1.LoteDeServico && x.SequencialRegistroLote.To<int>() == sequencial + 2);

                    if (segmentoM1 == null)
                        continue;

                    var pagamento = segmentoK1.CodigoMovimentoRemessa == "06";

                    var data = DateTime.MinValue;
                    if (segmentoN1 != null)
                        data = segmentoN1.DataBaixaLiquidacao.ConverteStringParaData("ddMMyyyy");

                    // ValorPago falls back to M's ValorNominal when there is no N or N's ValorPago
                    // is zero, and the N-based discounts and interest become 0 without an N.
                    // NossoNumero keeps its full length when it has more than 13 significant
                    // digits.
                    var ocorrencia = new OcorrenciaCobranca
                    {
                        Banco = segmentoK1.Banco,
                        NossoNumero = segmentoK1.NossoNumero.Trim().TrimStart('0').PadLeft(13, '0'),
                        NumeroDocumento = segmentoM1.NumeroDocumento?.TrimStart('0'),
                        NumeroControle = segmentoM1.UsoEmpresaCedente?.Trim(),
                        OcorrenciaCodigo = segmentoK1.CodigoMovimentoRemessa,
                        DataOcorrencia = data.ConverteDataParaString("dd/MM/yyyy"),
                        ValorCredito = segmentoM1.ValorLiquido,
                        ValorPago = (segmentoN1?.ValorPago ?? 0) == 0 ? segmentoM1.ValorNominal : segmentoN1.ValorPago,
                        ValorIof = segmentoM1.ValorIOF,
                        ValorDesconto = segmentoN1?.Desconto ?? 0,
                        ValorAbatimento = segmentoN1?.ValorAbatimento ?? 0,
                        ValorJurosPago = segmentoN1?.JurosMora ?? 0,
                        ValorOutrosAcrescimos = segmentoM1.ValorEqualizacao,
                        ValorTaxaCobranca = segmentoM1.ValorTarifaBancaria,
                        Pagamento = pagamento,
                        MotivosOcorrencia = new List<MotivoOcorrencia>()
                    };
                    ContaCorrenteCobranca.OcorrenciasCobranca.Add(ocorrencia);
                }
            }
        }

        private void PreencherHeader(BancoSantanderCob240VendorHeader header)
        {
            // Without a file header nothing is copied, so DataDoArquivo, NomeArquivo and Banco
            // keep their prior values.
            if (header == null) return;
            ContaCorrenteCobranca.DataDoArquivo = header.DataGeracao;
            // Reduces the stored name to its last path component, for example a full path ending
            // in ret.txt becomes "ret.txt".
            ContaCorrenteCobranca.NomeArquivo = Path.GetFileName(ContaCorrenteCobranca.NomeArquivo);
            ContaCorrenteCobranca.Banco = header.Banco;
        }

        private void ExibirMensagemDeLeituraDoArquivo(int progressoAtual, int total, Action<int, int, string> progresso)
        {
            progressoAtual++;
            // The callback fires only at the 500th, 1000th and later K of a batch, so a batch of
            // fewer than 500 K segments never reports. A null callback is skipped.
            if (progressoAtual % 500 != 0) return;

            progresso?.Invoke(progressoAtual, total, $"Lendo arquivo Vendor {progressoAtual} de {total}");
        }
    }
}
