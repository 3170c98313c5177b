/*
 * Turns the lines of a collection return file from bank 604 into collection occurrences. A
 * FileHelpers MultiRecordEngine asks RecordSelector which record class fits each line.
 * RecordSelector requires the 604 prefix and picks the class from fixed character positions,
 * trying file and lot headers and trailers before the T, U and Y segments. The parsed records then
 * reach ConvertaListaDeRegistrosEmOcorrenciaCobranca, which clears and refills the inherited
 * ContaCorrenteCobranca. Each T segment is grouped under its lot header, paired with the U segment
 * that follows it, and merged into one OcorrenciaCobranca. When a file holds several lots, a
 * running sequence stamped on records in file order keeps lots apart.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoIndustrial.Cnab240.Registros;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoIndustrial.Cnab240
{
    /// <summary>
    /// Keeps no results of its own; everything read goes into the inherited ContaCorrenteCobranca,
    /// whose occurrence list is emptied and rebuilt on each conversion.
    /// </summary>
    public class RetornoBancoIndustrialCob240 : BaseLeitorDeArquivosCobranca
    {
        public RetornoBancoIndustrialCob240()
        {
            LayoutBancario = new BancoIndustrialCob240Layout();
        }

        /// <summary>
        /// Every class RecordSelector can return is listed here, so the engine can build an
        /// instance for whichever type the selector picks.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
            //O construtor de MultiRecordeEngine recebe dois parametros:
            //O Seletor de gerenciador de registros cuja responsabilidade é indicar pra qual registro uma linha do arquivo deve ser convertida
            //A lista de registros a serem processados usando os registros
            => new MultiRecordEngine(RecordSelector, typeof(BancoIndustrialCob240Header),
                typeof(BancoIndustrialCob240HeaderLote),
                typeof(BancoIndustrialCob240SegmentoT),
                typeof(BancoIndustrialCob240SegmentoU),
                typeof(BancoIndustrialCob240SegmentoY),
                typeof(BancoIndustrialCob240TrailerLote),
                typeof(BancoIndustrialCob240Trailer));

        //Metodo que ira selecionar o registro
        private Type RecordSelector(MultiRecordEngine engine, string recordString)
        {
            //Primeiro sera selecionado o Layout para conversão
            if (!recordString.StartsWith("604"))
                throw new Exception("Os dados do arquivo não corresponde ao banco [604 - BCO INDUSTRIAL] selecionado");

            //Depois é validado se é header ou footer
            if (ValidaHeadersTrailers(recordString, out Type type))
                return type;

            //Por ultimo os detalles
            return ValidaDetalhes(recordString, out Type type1) ? type1 : throw new Exception("Não foi possível identificar o registro do arquivo para a linha [" + recordString + "]");
        }

        /// <summary>
        /// The four checks cannot overlap. The file header's 00000 at indexes 3 to 7 puts '0' at
        /// index 7, and the file trailer's 99999 puts '9' there. Neither can therefore match the
        /// lot header test for 1T or the lot trailer test for '5'.
        /// </summary>
        private static bool ValidaHeadersTrailers(string recordString, out Type type)
        {
            if (SeForHeaderDoArquivo(recordString))
            {
                type = typeof(BancoIndustrialCob240Header);
                return true;
            }

            if (SeForHeaderDoLote(recordString))
            {
                type = typeof(BancoIndustrialCob240HeaderLote);
                return true;
            }

            if (SeForTrailerDoLote(recordString))
            {
                type = typeof(BancoIndustrialCob240TrailerLote);
                return true;
            }

            if (SeForTrailerDoArquivo(recordString))
            {
                type = typeof(BancoIndustrialCob240Trailer);
                return true;
            }

            // Returning false with a null type lets RecordSelector go on to the detail checks.
            type = null;
            return false;
        }

        /// <summary>
        /// Details share record type '3' at index 7 and differ by the segment letter at index 13. A
        /// '3' line with any other letter returns false, and RecordSelector then throws an error
        /// naming that line.
        /// </summary>
        private static bool ValidaDetalhes(string recordString, out Type type1)
        {
            if (SeForSegmentoT(recordString))
            {
                type1 = typeof(BancoIndustrialCob240SegmentoT);
                return true;
            }

            if (SeForSegmentoU(recordString))
            {
                type1 = typeof(BancoIndustrialCob240SegmentoU);
                return true;
            }

            if (SeForSegmentoY(recordString))
            {
                type1 = typeof(BancoIndustrialCob240SegmentoY);
                return true;
            }

            type1 = null;
            return false;
        }

        // Metodos para detectar e retorna o "Tipo" do Registro
        private static bool SeForHeaderDoArquivo(string recordString)
            => recordString.StartsWith("604") && recordString.Substring(3, 5).Equals("00000");

        /// <summary>
        /// Matches only when indexes 7 and 8 read 1T together. Like the other checks, Substring
        /// throws ArgumentOutOfRangeException for a line too short to reach the positions tested,
        /// instead of returning false.
        /// </summary>
        private static bool SeForHeaderDoLote(string recordString)
            => recordString.StartsWith("604") && recordString.Substring(7, 2).Equals("1T");

        /// <summary>
        /// Only index 7 is tested, so any 604 line with '5' there counts as a lot trailer.
        /// </summary>
        private static bool SeForTrailerDoLote(string recordString)
            => recordString.StartsWith("604") && recordString.Substring(7, 1).Equals("5");

        private static bool SeForTrailerDoArquivo(string recordString)
            => recordString.StartsWith("604") && recordString.Substring(3, 5).Equals("99999");

        /// <summary>
        /// Needs at least 14 characters, because the segment letter is read at index 13.
        /// </summary>
        private static bool SeForSegmentoT(string recordString)
            => recordString.StartsWith("604") && recordString.Substring(7, 1).Equals("3") && recordString.Substring(13, 1).Equals("T");

        private static bool SeForSegmentoU(string recordString)
            => recordString.StartsWith("604") && recordString.Substring(7, 1).Equals("3") && recordString.Substring(13, 1).Equals("U");

        private static bool SeForSegmentoY(string recordString)
            => recordString.StartsWith("604") && recordString.Substring(7, 1).Equals("3") && recordString.Substring(13, 1).Equals("Y");

        /// <summary>
        /// Builds one OcorrenciaCobranca for each T segment that has a matching U segment, grouped
        /// lot by lot, and reports progress through the optional callback.
        /// </summary>
        private void PreencheListaDeRegistro(object[] listaDeRegistrosDoArquivoDeExtrato, Action<int, int, string> progresso)
        {
            // Clearing first means a second conversion on the same instance starts from an empty
            // list instead of appending to the previous file's results.
            ContaCorrenteCobranca.OcorrenciasCobranca.Clear();

            //Busca do Header do Lote
            var headersDeLote = listaDeRegistrosDoArquivoDeExtrato.Where(c => c.GetType() == typeof(BancoIndustrialCob240HeaderLote)).Cast<BancoIndustrialCob240HeaderLote>();
            // headersDeLote is a lazy query over the array. Count, the loop below and each
            // next-lot lookup run it again. Because it yields the same objects, it sees the
            // Sequencia values assigned below.
            var multiplosLotes = headersDeLote.Count() > 1;

            //Como a engine lê o arquivo de forma sequencial, será necessário preencher um numero sequencial
            //Sequencial esse que será usado depois para trazer o relacionamento entre os registros
            if (multiplosLotes)
            {
                // One counter is shared by lot headers, T segments and U segments, so values rise
                // in file order across all three. For example: header 1, T 2, U 3, T 4, U 5, next
                // header 6. Trailers and Y segments get no number.
                int sequenciaAuxiliar = 1;

                foreach (var registro in listaDeRegistrosDoArquivoDeExtrato)
                {
                    switch (registro)
                    {
                        case BancoIndustrialCob240HeaderLote header:
                            header.Sequencia = sequenciaAuxiliar;
                            sequenciaAuxiliar++;
                            break;
                        case BancoIndustrialCob240SegmentoT segmentoT:
                            segmentoT.Sequencia = sequenciaAuxiliar;
                            sequenciaAuxiliar++;
                            break;
                        case BancoIndustrialCob240SegmentoU segmentoU:
                            segmentoU.Sequencia = sequenciaAuxiliar;
                            sequenciaAuxiliar++;
                            break;
                    }
                }
            }


            // Only the first file header is used. Without one, the account's date, file name and
            // bank are left as they were.
            var headerArquivo = listaDeRegistrosDoArquivoDeExtrato.Where(c => c.GetType() == typeof(BancoIndustrialCob240Header)).Cast<BancoIndustrialCob240Header>().FirstOrDefault();
            var segmentosT = listaDeRegistrosDoArquivoDeExtrato.Where(c => c.GetType() == typeof(BancoIndustrialCob240SegmentoT)).Cast<BancoIndustrialCob240SegmentoT>().ToList();
            var segmentosU = listaDeRegistrosDoArquivoDeExtrato.Where(c => c.GetType() == typeof(BancoIndustrialCob240SegmentoU)).Cast<BancoIndustrialCob240SegmentoU>().ToList();
            if (headerArquivo != null)
            {
                ContaCorrenteCobranca.DataDoArquivo = headerArquivo.DataGeracao;
                // Strips any directory part, leaving just the file name.
                ContaCorrenteCobranca.NomeArquivo = Path.GetFileName(ContaCorrenteCobranca.NomeArquivo);
                ContaCorrenteCobranca.Banco = headerArquivo.Banco;
            }

            var ocorrenciass = new TabelasDoBancoIndustrialCob240();
            // Occurrence codes with their motive tables, searched once per T segment below.
            var ocorrencias = ocorrenciass.OcorrenciaBancarias();

            foreach (var headerLote in headersDeLote)
            {
                // Headers come in file order, so the first one with a larger Sequencia is the next
                // lot. The last lot has none, and the 0 from ?? removes the upper bound in the
                // filters below.
                var proximoLote = headersDeLote.FirstOrDefault(l => l.Sequencia > headerLote.Sequencia);
                var sequenciaProximoLote = proximoLote?.Sequencia ?? 0;

                // With several lots, a T belongs to this lot only if its lot number matches and
                // its Sequencia falls after this header and before the next. With headers at 1 and
                // 6, T segments numbered 2 and 4 qualify. With a single lot, Sequencia is never
                // assigned, so the lot number alone decides.
                var segmentosDoLote = multiplosLotes
                    ? segmentosT.Where(t => t.LoteDeServico == headerLote.LoteDeServico && t.Sequencia > headerLote.Sequencia && (t.Sequencia < sequenciaProximoLote || sequenciaProximoLote == 0)).ToList()
                    : segmentosT.Where(t => t.LoteDeServico == headerLote.LoteDeServico).ToList();

                var segmentosDoLotePosition = 0;
                var segmentosDoLoteCount = segmentosDoLote.Count;

                foreach (var segmentoT in segmentosDoLote)
                {
                    segmentosDoLotePosition++;
                    // Progress is reported on every 500th T segment, counted within the current
                    // lot. A lot with fewer than 500 segments reports nothing.
                    if (segmentosDoLotePosition % 500 == 0)
                        progresso?.Invoke(segmentosDoLotePosition, segmentosDoLoteCount, $"Realizando a leitura do arquivo, ocorrências lidas {segmentosDoLotePosition} de {segmentosDoLoteCount}");

                    // The matching U must be in the same lot and carry the next in-lot record
                    // number, compared after To<int>. For example, T 7 pairs with U 8. With
                    // several lots, the U must also come after this T and before the next lot
                    // header.
                    BancoIndustrialCob240SegmentoU segmentoU;
                    //A data do credito esta em outro registro
                    if (multiplosLotes)
                        //Data de Credito esta no segmento U que não possui sequeciais e lote definido
                        segmentoU = segmentosU.FirstOrDefault(u => u.LoteDeServico == segmentoT.LoteDeServico && u.SequencialRegistroLote.To<int>() == segmentoT.SequencialRegistroLote.To<int>() + 1
                                                                                                               && u.Sequencia > segmentoT.Sequencia && (u.Sequencia < sequenciaProximoLote || sequenciaProximoLote == 0));
                    else
                        segmentoU = segmentosU.FirstOrDefault(u => u.LoteDeServico == segmentoT.LoteDeServico && u.SequencialRegistroLote.To<int>() == segmentoT.SequencialRegistroLote.To<int>() + 1);

                    // A T segment without its U segment produces no occurrence at all.
                    if (segmentoU == null)
                        continue;

                    // MotivosOcorrencia is cut into two-character pieces. Each piece is looked up
                    // in the motive list of the occurrence whose code equals the T segment's
                    // Ocorrencia.
                    var motivosPorIndex = segmentoT.MotivosOcorrencia.ListaDeStringsPorGroupDe(2);

                    var ocorrencia = ocorrencias.FirstOrDefault(x => x.Codigo == segmentoT.Ocorrencia);
                    var motivos = new List<MotivoOcorrencia>();
                    foreach (var motivo in motivosPorIndex)
                    {
                        var motivoBanco = ocorrencia?.Motivos.FirstOrDefault(m => m.Codigo == motivo);

                        // An unrecognised 00 is dropped. Any other unrecognised code is kept with
                        // an empty description. If the occurrence code itself is unknown, every
                        // motive counts as unrecognised.
                        if (motivoBanco == null
                            && motivo == "00")
                            continue;

                        var codigoMotivo = new MotivoOcorrencia
                        {
                            Codigo = motivoBanco?.Codigo ?? motivo,
                            Descricao = motivoBanco?.Descricao ?? ""
                        };
                        motivos.Add(codigoMotivo);
                    }

                    var dataCredito = segmentoU.DataCredito.ConverteStringParaData("ddMMyyyy");
                    var dataOcorrencia = segmentoU.DataOcorrencia.ConverteStringParaData("ddMMyyyy");
                    var valorLiquidoCredito = segmentoU.ValorLiquidoCredito;
                    // Counts as a payment only when the credit date differs from DateTime.MinValue
                    // and the net credit is above zero.
                    bool pagamento = (dataCredito != DateTime.MinValue) && (valorLiquidoCredito > 0M);

                    //Para outros casos onde a data de credito ficou vazia, porem
                    if (!pagamento && ocorrencia?.StatusTitulo == 4 && segmentoU.ValorPago > 0M)
                    {
                        // Fallback for when that test fails: an occurrence with StatusTitulo 4 and
                        // a positive paid value still counts as a payment.
                        pagamento = true;
                    }

                    var nossoNumero = segmentoT.NossoNumero.Trim();
                    // Keeps only the rightmost 12 characters. For example, 000123456789012 becomes
                    // 123456789012.
                    if (nossoNumero.Length > 12)
                    {
                        nossoNumero = nossoNumero.Substring(nossoNumero.Length - 12, 12);
                    }

                    // Dates are rewritten from ddMMyyyy to dd/MM/yyyy. NumeroControle loses its
                    // leading zeros, so 000045 becomes 45, and stays null when SeuNumero is null.
                    // The fee comes from the T segment, while the paid amounts come from the U
                    // segment.
                    var ocorrenciaCobranca = new OcorrenciaCobranca
                    {
                        NossoNumero = nossoNumero,
                        Banco = segmentoT.Banco,
                        DataCredito = dataCredito.ConverteDataParaString("dd/MM/yyyy"),
                        OcorrenciaCodigo = segmentoT.Ocorrencia,
                        ValorCredito = valorLiquidoCredito,
                        Carteira = segmentoT.Carteira,
                        Agencia = segmentoT.Agencia,
                        ContaBancaria = segmentoT.Conta,
                        DataOcorrencia = dataOcorrencia.ConverteDataParaString("dd/MM/yyyy"),
                        MotivosOcorrencia = motivos,
                        NumeroControle = segmentoT.SeuNumero?.TrimStart('0').Trim(),
                        NumeroDocumento = segmentoT.NumeroDocumento,
                        ValorPago = segmentoU.ValorPago,
                        ValorMultaPaga = segmentoU.ValorJurosMulta,
                        ValorAbatimento = segmentoU.ValorAbatimentos,
                        ValorIof = segmentoU.ValorIof,
                        ValorTaxaCobranca = segmentoT.ValorTarifas,
                        ValorDesconto = segmentoU.ValorDescontos,
                        Pagamento = pagamento
                    };

                    ContaCorrenteCobranca.OcorrenciasCobranca.Add(ocorrenciaCobranca);
                }
            }
        }

        /// <summary>
        /// Fills the inherited account from the parsed records in place and returns that same
        /// instance, not a copy.
        /// </summary>
        protected override ContaCorrenteCobranca ConvertaListaDeRegistrosEmOcorrenciaCobranca(object[] listaDeRegistrosDoArquivoDeExtrato, Action<int, int, string> progresso)
        {
            PreencheListaDeRegistro(listaDeRegistrosDoArquivoDeExtrato, progresso);
            return ContaCorrenteCobranca;
        }
    }
}
