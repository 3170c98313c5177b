/*
 * Reads a BeldeLor CNAB 240 return file and builds the collection occurrences held on
 * ContaCorrenteCobranca. CrieEngineDeGeracaoDoArquivo gives FileHelpers a MultiRecordEngine whose
 * RecordSelector picks a record type for each line from fixed character positions.
 * ConvertaListaDeRegistrosEmOcorrenciaCobranca then passes the parsed objects to
 * PreencheListaDeRegistro. That method walks each lot header, pairs every T segment with the U
 * segment that directly follows it and with an optional Y segment, and adds one OcorrenciaCobranca
 * per pair. The shared ContaCorrenteCobranca is cleared and refilled on each conversion.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab240.Registros;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab240.Convenio4
{
    /// <summary>
    /// Reads a BeldeLor CNAB 240 collection return file and turns each T/U segment pair into
    /// an OcorrenciaCobranca on ContaCorrenteCobranca.
    /// </summary>
    public class RetornoBeldeLorCob240Convenio4 : BaseLeitorDeArquivosCobranca
    {
        public RetornoBeldeLorCob240Convenio4()
        {
            // The layout is set here so the base reader has it before any file is read.
            LayoutBancario = new BeldeLorCob240Convenio4Layout();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // Every record class that RecordSelector can return must be listed here for the engine
            // to build it.
            return new MultiRecordEngine(RecordSelector,
                   typeof(BeldeLorCob240Header),
                   typeof(BeldeLorCob240HeaderLote),
                   typeof(BeldeLorCob240SegmentoT),
                   typeof(BeldeLorCob240SegmentoU),
                   typeof(BeldeLorCob240SegmentoS1E2),
                   typeof(BeldeLorCob240TrailerLote),
                   typeof(BeldeLorCob240Trailer),
                   typeof(BeldeLorCob240SegmentoY4));
        }

        /// <summary>
        /// Any line not starting with "001" stops the whole read with an exception. Header and
        /// trailer checks run before the detail checks, and a line that matches neither group also
        /// throws, quoting the line.
        /// </summary>
        private Type RecordSelector(MultiRecordEngine engine, string recordString)
        {
            if (!recordString.StartsWith("001"))
                throw new Exception("Os dados do arquivo não corresponde ao banco [001 - BELDELOR S.A] selecionado");
            if (ValidaHeadersTrailers(recordString, out var recordHeadersTrailers))
                return recordHeadersTrailers;
            if (ValidaDetalhes(recordString, out var recordItau))
                return recordItau;
            throw new Exception($"Não foi possível identificar o registro do arquivo para a linha [{recordString}]");
        }

        /// <summary>
        /// Tests the file header, lot header, lot trailer and file trailer in that order and stops
        /// at the first match. A line starting with "001" but shorter than the offsets tested makes
        /// Substring throw ArgumentOutOfRangeException.
        /// </summary>
        private static bool ValidaHeadersTrailers(string recordString, out Type type)
        {
            if (SeForHeaderDoArquivo(recordString))
            {
                type = typeof(BeldeLorCob240Header);
                return true;
            }
            if (SeForHeaderDoLote(recordString))
            {
                type = typeof(BeldeLorCob240HeaderLote);
                return true;
            }
            if (SeForTrailerDoLote(recordString))
            {
                type = typeof(BeldeLorCob240TrailerLote);
                return true;
            }
            if (SeForTrailerDoArquivo(recordString))
            {
                type = typeof(BeldeLorCob240Trailer);
                return true;
            }
            type = null;
            return false;
        }

        /// <summary>
        /// Detail lines need record type "3" at index 7 and a segment letter at index 13. Y
        /// segments are accepted only when indices 17–18 hold "03" or "04".
        /// </summary>
        private static bool ValidaDetalhes(string recordString, out Type type1)
        {
            if (SeForSegmentoT(recordString))
            {
                type1 = typeof(BeldeLorCob240SegmentoT);
                return true;
            }

            if (SeForSegmentoU(recordString))
            {
                type1 = typeof(BeldeLorCob240SegmentoU);
                return true;
            }
            if (SeForSegmentoY03OuY04(recordString))
            {
                type1 = typeof(BeldeLorCob240SegmentoY4);
                return true;
            }
            type1 = null;
            return false;
        }

        private static bool SeForHeaderDoArquivo(string recordString)
        {
            // Indices 3–7 hold lot "0000" followed by record type "0". For "00100000…",
            // Substring(3, 5) is "00000", so the line is the file header.
            return recordString.StartsWith("001")
                   && recordString.Substring(3, 5).Equals("00000");
        }

        private static bool SeForHeaderDoLote(string recordString)
        {
            // Matches record type "1" at index 7 followed by "T" at index 8.
            return recordString.StartsWith("001")
                   && recordString.Substring(7, 2).Equals("1T");
        }

        private static bool SeForTrailerDoLote(string recordString)
        {
            return recordString.StartsWith("001")
                   && recordString.Substring(7, 1).Equals("5");
        }

        private static bool SeForTrailerDoArquivo(string recordString)
        {
            // Lot "9999" followed by record type "9".
            return recordString.StartsWith("001")
                   && recordString.Substring(3, 5).Equals("99999");
        }

        private static bool SeForSegmentoT(string recordString)
        {
            return recordString.StartsWith("001")
                   && recordString.Substring(7, 1).Equals("3")
                   && recordString.Substring(13, 1).Equals("T");
        }

        private static bool SeForSegmentoU(string recordString)
        {
            return recordString.StartsWith("001")
                   && recordString.Substring(7, 1).Equals("3")
                   && recordString.Substring(13, 1).Equals("U");
        }
        private static bool SeForSegmentoY03OuY04(string recordString)
        {
            return recordString.StartsWith("001")
                   && recordString.Substring(7, 1).Equals("3")
                   && recordString.Substring(13, 1).Equals("Y")
                   && (recordString.Substring(17, 2).Equals("03") || recordString.Substring(17, 2).Equals("04"));
        }

        /// <summary>
        /// Callers pass progresso, which may be null. Only the first file header is used. Records
        /// are filtered by exact runtime type, so subclasses are not picked up.
        /// </summary>
        private void PreencheListaDeRegistro(object[] listaDeRegistrosDoArquivo, Action<int, int, string> progresso)
        {
            // Clearing first means a second call replaces the earlier occurrences instead of
            // adding to them.
            ContaCorrenteCobranca.OcorrenciasCobranca.Clear();
            var header = listaDeRegistrosDoArquivo.Where(c => c.GetType() == typeof(BeldeLorCob240Header)).Cast<BeldeLorCob240Header>().FirstOrDefault();
            var headerLotes = listaDeRegistrosDoArquivo.Where(c => c.GetType() == typeof(BeldeLorCob240HeaderLote)).Cast<BeldeLorCob240HeaderLote>();
            var segmentosTs = listaDeRegistrosDoArquivo.Where(c => c.GetType() == typeof(BeldeLorCob240SegmentoT)).Cast<BeldeLorCob240SegmentoT>().ToList();
            var segmentosUs = listaDeRegistrosDoArquivo.Where(c => c.GetType() == typeof(BeldeLorCob240SegmentoU)).Cast<BeldeLorCob240SegmentoU>().ToList();
            var segmentosY4Ls = listaDeRegistrosDoArquivo.Where(c => c.GetType() == typeof(BeldeLorCob240SegmentoY4)).Cast<BeldeLorCob240SegmentoY4>().ToList();
            if (header != null)
            {
                ContaCorrenteCobranca.DataDoArquivo = header.DataGeracao;
                // Keeps only the file name part of the path already stored, for example
                // "C:\ret\a.ret" becomes "a.ret".
                ContaCorrenteCobranca.NomeArquivo = Path.GetFileName(ContaCorrenteCobranca.NomeArquivo);
                ContaCorrenteCobranca.Banco = header.Banco;
            }

            // The bank's occurrence table is used below to find StatusTitulo and motive
            // descriptions by movement code.
            var ocorrenciaBancarias = new TabelasDoBeldeLorCnab240().OcorrenciaBancarias();

            // T segments are reached only through a lot header with the same LoteDeServico. A T in
            // a lot that has no header produces no occurrence.
            foreach (var headerLote in headerLotes)
            {
                // Ordinal counts only the T segments in this lot and restarts with each lot.
                var segmentosT = segmentosTs.Where(t => t.LoteDeServico == headerLote.LoteDeServico).ToList();
                var indice = 0;
                var total = segmentosT.Count;
                foreach (var segmentoT in segmentosT)
                {
                    indice++;
                    // Reports only at multiples of 500. With 1200 T segments, progress is reported
                    // at 500 and 1000. A lot with fewer than 500 reports nothing.
                    if (indice % 500 == 0)
                    {
                       var mensagem = $"Realizando a leitura do arquivo, ocorrências lidas {indice} de {total}";
                       progresso?.Invoke(indice, total, mensagem);
                    }

                    // The U must come right after the T in the same lot. For example, T at
                    // sequence 00007 needs U at 00008. Sequences are compared as integers, so
                    // leading zeros do not matter.
                    var segmentoU = segmentosUs.FirstOrDefault(u => u.LoteDeServico == segmentoT.LoteDeServico &&
                                                                   u.SequencialRegistroLote.To<int>() == segmentoT.SequencialRegistroLote.To<int>() + 1);
                    // A T with no matching U is skipped and produces no occurrence.
                    if (segmentoU == null) continue;

                    // Takes the first Y segment after the U in the same lot and before the next T,
                    // so it belongs to this T.
                    var proximoT = segmentosT.Select(t => t.SequencialRegistroLote.To<int>())
                                             .Where(s => s > segmentoT.SequencialRegistroLote.To<int>())
                                             .DefaultIfEmpty(int.MaxValue).Min();
                    // Example: T=7, U=8, Y=9 and the next T=10 gives proximoT=10, so Y=9 fits. For
                    // the last T, proximoT is int.MaxValue, so any later Y in the lot qualifies.
                    // If no Y matches, both Pix fields stay null.
                    var segmentoY4L = segmentosY4Ls.FirstOrDefault(u => u.LoteDeServico == segmentoT.LoteDeServico &&
                                                                       u.SequencialRegistroLote.To<int>() > segmentoT.SequencialRegistroLote.To<int>() + 1 &&
                                                                       u.SequencialRegistroLote.To<int>() < proximoT);

                    var motivos = segmentoT.MotivosOcorrencia.ListaDeStringsPorGroupDe(2);
                    // This is null when the movement code is not in the table. In that case no
                    // motive gets a description and StatusTitulo cannot force payment.
                    var ocorrenciaBancaria = ocorrenciaBancarias.FirstOrDefault(x => x.Codigo == segmentoT.CodigoMovimentoRetorno);

                    var motivosOcorrencia = new List<MotivoOcorrencia>();
                    foreach (var motivo in motivos)
                    {
                        var motivoApp = ocorrenciaBancaria?.Motivos?.FirstOrDefault(m => m.Codigo == motivo);
                        // A "00" motive is dropped only when the table has no entry for it. Other
                        // unknown codes are kept with an empty description.
                        if (motivoApp == null && motivo == "00") continue;
                        var motivoOcorrencia = new MotivoOcorrencia
                        {
                            Codigo = motivoApp?.Codigo ?? motivo,
                            Descricao = motivoApp?.Descricao ?? ""
                        };
                        motivosOcorrencia.Add(motivoOcorrencia);
                    }


                    var dataCredito = segmentoU.DataCredito.ConverteStringParaData("ddMMyyyy");
                    var dataOcorrencia = segmentoU.DataOcorrencia.ConverteStringParaData("ddMMyyyy");

                    // A credit date equal to DateTime.MinValue counts as no credit. Payment needs
                    // both a credit date and a net credit above zero.
                    var foiPago = dataCredito != DateTime.MinValue && segmentoU.ValorLiquidoCredito > 0;
                    var modalidade = TipoCobrancaBeldeLor.ObterModalidade(segmentoT.CodigoCarteira);
                    // Even without a credit, StatusTitulo 4 or 7 in the table marks the occurrence
                    // as paid.
                    if (!foiPago && (ocorrenciaBancaria?.StatusTitulo == 4 || ocorrenciaBancaria?.StatusTitulo == 7))
                    {
                        foiPago = true;
                    }
                    
                    var valorpago = segmentoU.ValorPago;
                    // For modality 2, a paid value of zero or less is replaced by the title value.
                    // For example, ValorPago 0 with ValorDoTitulo 150.00 gives 150.00.
                    if (modalidade == 2 && valorpago <= 0)
                    {
                        valorpago = segmentoT.ValorDoTitulo;
                    }

                    // Leading zeros are stripped from the account. SeuNumero loses leading zeros
                    // and then surrounding spaces, so "000123 " becomes "123".
                    // AtualizaDataDeVencimento is true only for movement code "14".
                    var ocoCobrancaApp = new OcorrenciaCobranca()
                    {
                        NossoNumero = segmentoT.NossoNumero.Trim(),
                        Banco = segmentoT.Banco,
                        DataCredito = dataCredito.ConverteDataParaString(),
                        OcorrenciaCodigo = segmentoT.CodigoMovimentoRetorno,
                        ValorCredito = segmentoU.ValorLiquidoCredito,
                        Carteira = segmentoT.CodigoCarteira,
                        Agencia = segmentoT.Agencia,
                        ContaBancaria = segmentoT.Conta?.TrimStart('0'),
                        DataOcorrencia = dataOcorrencia.ConverteDataParaString(),
                        MotivosOcorrencia = motivosOcorrencia,
                        NumeroControle = segmentoT.SeuNumero?.TrimStart('0').Trim(),
                        NumeroDocumento = segmentoT.NumeroDocumento,
                        ValorPago = valorpago,
                        ValorMultaPaga = segmentoU.ValosJurosMultasAcrescimos,
                        ValorAbatimento = segmentoU.ValorAbatimentos,
                        ValorIof = segmentoU.ValorIof,
                        ValorTaxaCobranca = segmentoT.ValorTarifas,
                        ValorDesconto = segmentoU.ValorDescontos,
                        Pagamento = foiPago,
                        ModalidadeId = modalidade,
                        LinkUrlPix = segmentoY4L?.LinkUrlPix,
                        TxIdPix = segmentoY4L?.TxIdPix,
                        AtualizaDataDeVencimento = "14".Equals(segmentoT.CodigoMovimentoRetorno),
                        DataVencimentoTitulo = segmentoT.DataVencimento.ConverteStringParaData("ddMMyyyy").ConverteDataParaString()
                    };
                    ContaCorrenteCobranca.OcorrenciasCobranca.Add(ocoCobrancaApp);
                }
            }
        }
        
        /// <summary>
        /// Returns the same ContaCorrenteCobranca instance the reader holds, refilled by
        /// PreencheListaDeRegistro.
        /// </summary>
        protected override ContaCorrenteCobranca ConvertaListaDeRegistrosEmOcorrenciaCobranca(object[] listaDeRegistrosDoArquivoDeExtrato, Action<int, int, string> progresso)
        {
            PreencheListaDeRegistro(listaDeRegistrosDoArquivoDeExtrato, progresso);
            return ContaCorrenteCobranca;
        }
    }
}
