/*
 * Reads a Santander CNAB 240 collection return file and turns its records into collection
 * occurrences on ContaCorrenteCobranca. A FileHelpers MultiRecordEngine parses each line, and
 * RecordSelector picks the record class from the bank code and fixed-position markers.
 * ConvertaListaDeRegistrosEmOcorrenciaCobranca then takes the parsed records and walks each batch
 * header's T segments. It pairs each T with the U and optional Y segments that follow it by batch
 * sequence number, and resolves the movement and reason codes against the bank's table. It also
 * decides whether each entry counts as a payment before adding it to the shared occurrence list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab240.Registros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab240.Registros.Retorno;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoSantander.Cnab240
{
    public class RetornoBancoSantanderCob240 : BaseLeitorDeArquivosCobranca
    {
        public RetornoBancoSantanderCob240()
        {
            LayoutBancario = new BancoSantanderCob240Layout();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // The engine can build these record classes, but it only produces the ones
            // RecordSelector returns for each line.
            return new MultiRecordEngine(
                new RecordTypeSelector(RecordSelector),
                typeof(BancoSantanderCob240RetornoHeader),
                typeof(BancoSantanderCob240RetornoHeaderLote),
                typeof(BancoSantanderCob240SegmentoT),
                typeof(BancoSantanderCob240SegmentoU),
                typeof(BancoSantanderCob240SegmentoY03Retorno),
                typeof(BancoSantanderCob240SegmentoS1),
                typeof(BancoSantanderCob240SegmentoS2),
                typeof(BancoSantanderCob240RetornoTrailerLote),
                typeof(BancoSantanderCob240Trailer)
                );
        }

        private Type RecordSelector(MultiRecordEngine engine, string recordString)
        {
            // Every line must begin with bank code 033, or the whole read stops with this
            // exception.
            if (!recordString.StartsWith("033")) throw new Exception("Os dados do arquivo não corresponde ao banco [033 - BANCO SANTANDER] selecionado");

            // Headers and trailers are tried first, then detail segments. For example, a line
            // "0330001300001T..." has '3' at index 7 and 'T' at index 13, so it falls through to
            // ValidaDetalhes and becomes a T segment.
            if (ValidaHeadersTrailers(recordString, out var type1)) return type1;
            if (ValidaDetalhes(recordString, out var type2)) return type2;

            // A detail line whose segment letter is not T, U or Y also ends here.
            throw new Exception("Não foi possível identificar o registro do arquivo para a linha [" + recordString + "]");
        }

        private static bool ValidaHeadersTrailers(string recordString, out Type type)
        {
            // The checks read fixed positions with Substring, so a line too short for a position
            // (shorter than 14 characters for the segment letter) throws from Substring rather
            // than returning false.
            if (SeForHeaderDoArquivo(recordString))
            {
                type = typeof(BancoSantanderCob240RetornoHeader);
                return true;
            }

            if (SeForHeaderDoLote(recordString))
            {
                type = typeof(BancoSantanderCob240RetornoHeaderLote);
                return true;
            }

            if (SeForTrailerDoLote(recordString))
            {
                type = typeof(BancoSantanderCob240RetornoTrailerLote);
                return true;
            }

            if (SeForTrailerDoArquivo(recordString))
            {
                type = typeof(BancoSantanderCob240Trailer);
                return true;
            }

            type = null;
            return false;
        }

        private static bool ValidaDetalhes(string recordString, out Type type1)
        {
            if (SeForSegmentoT(recordString))
            {
                type1 = typeof(BancoSantanderCob240SegmentoT);
                return true;
            }

            if (SeForSegmentoU(recordString))
            {
                type1 = typeof(BancoSantanderCob240SegmentoU);
                return true;
            }

            if (SeForSegmentoY(recordString))
            {
                type1 = typeof(BancoSantanderCob240SegmentoY03Retorno);
                return true;
            }

            type1 = null;
            return false;
        }

        /// <summary>
        /// Calling this always throws NotSupportedException.
        /// </summary>
        protected override IEnumerable CrieListaDeRegistros()
        {
            throw new NotSupportedException();
        }

        static bool SeForHeaderDoArquivo(string recordString)
        {
            // Index 3–7 being "00000" means batch number 0000 and record type 0.
            return recordString.StartsWith("033") && recordString.Substring(3, 5).Equals("00000");
        }

        static bool SeForHeaderDoLote(string recordString)
        {
            // Index 7 is the record type and index 8 the operation type, so "1T" means record type
            // 1 with operation T.
            return recordString.StartsWith("033") && recordString.Substring(7, 2).Equals("1T");
        }

        static bool SeForTrailerDoLote(string recordString)
        {
            return recordString.StartsWith("033") && recordString.Substring(7, 1).Equals("5");
        }

        static bool SeForTrailerDoArquivo(string recordString)
        {
            return recordString.StartsWith("033") && recordString.Substring(7, 1).Equals("9");
        }

        static bool SeForSegmentoT(string recordString)
        {
            // Record type 3 is a detail, and index 13 holds the segment letter.
            return recordString.StartsWith("033") && recordString.Substring(7, 1).Equals("3") && recordString.Substring(13, 1).Equals("T");
        }

        static bool SeForSegmentoU(string recordString)
        {
            return recordString.StartsWith("033") && recordString.Substring(7, 1).Equals("3") && recordString.Substring(13, 1).Equals("U");
        }

        static bool SeForSegmentoY(string recordString)
        {
            return recordString.StartsWith("033") && recordString.Substring(7, 1).Equals("3") && recordString.Substring(13, 1).Equals("Y");
        }

        void PreencheListaDeRegistro(object[] listaDeRegistrosDoArquivoDeExtrato, Action<int, int, string> progresso)
        {
            // Clearing first keeps a repeated read on the same instance from piling up occurrences
            // from earlier files.
            ContaCorrenteCobranca.OcorrenciasCobranca.Clear();

            // Matching uses the exact runtime type, and only the first file header is used.
            var headerDoArquivo = listaDeRegistrosDoArquivoDeExtrato.Where(c => c.GetType() == typeof(BancoSantanderCob240RetornoHeader)).Cast<BancoSantanderCob240RetornoHeader>().FirstOrDefault();
            var headersLote = listaDeRegistrosDoArquivoDeExtrato.Where(c => c.GetType() == typeof(BancoSantanderCob240RetornoHeaderLote)).Cast<BancoSantanderCob240RetornoHeaderLote>();
            // Segments are materialized into lists because they are searched again for every T
            // segment in the loop below.
            var segmentoTGeral = listaDeRegistrosDoArquivoDeExtrato.Where(c => c.GetType() == typeof(BancoSantanderCob240SegmentoT)).Cast<BancoSantanderCob240SegmentoT>().ToList();
            var segmentoUGeral = listaDeRegistrosDoArquivoDeExtrato.Where(c => c.GetType() == typeof(BancoSantanderCob240SegmentoU)).Cast<BancoSantanderCob240SegmentoU>().ToList();
            var segmentoYGeral = listaDeRegistrosDoArquivoDeExtrato.Where(c => c.GetType() == typeof(BancoSantanderCob240SegmentoY03Retorno)).Cast<BancoSantanderCob240SegmentoY03Retorno>().ToList();

            // The file date, bare file name and bank are set only when a file header was parsed.
            // Without one, these keep their previous values.
            if (headerDoArquivo != null)
            {
                ContaCorrenteCobranca.DataDoArquivo = headerDoArquivo.DataGeracao.ConverteStringParaData();
                // Keeps only the file name, dropping any directory part already stored in
                // NomeArquivo.
                ContaCorrenteCobranca.NomeArquivo = System.IO.Path.GetFileName(ContaCorrenteCobranca.NomeArquivo);
                ContaCorrenteCobranca.Banco = headerDoArquivo.Banco;
            }

            // Bank table of movement codes, each with its status and allowed reasons, used to
            // resolve codes below.
            var ocorrenciasBancarias = new TabelasDoBancoSantander240().OcorrenciaBancarias();

            foreach (var headerLote in headersLote)
            {
                // T segments are grouped by batch number. Those whose batch has no header line are
                // never processed, and a batch number repeated in two headers is processed twice.
                var segmentosT = segmentoTGeral.Where(t => t.LoteDeServico == headerLote.LoteDeServico).ToList();
                var index = 0;
                var count = segmentosT.Count;

                //Cada detalhe
                foreach (var segmentoT in segmentosT)
                {
                    index++;

                    // Progress is reported every 500 T segments per batch. With 1200, callbacks
                    // fire at 500 and 1000 only, and the counter restarts for each batch.
                    if (index % 500 == 0)
                        progresso?.Invoke(index, count, $"Realizando a leitura do arquivo, ocorrências lidas {index} de {count}");

                    // The U segment is the one in the same batch with sequence one past the T. For
                    // example, T 00001 pairs with U 00002, and the Y segment is looked up the same
                    // way at T+2.
                    var segmentoU = segmentoUGeral.FirstOrDefault(u => u.LoteDeServico == segmentoT.LoteDeServico &&
                        u.SequencialRegistroLote.To<int>() == segmentoT.SequencialRegistroLote.To<int>() + 1);

                    // A T without its matching U yields no occurrence at all.
                    if (segmentoU == null)
                        continue;

                    //pix
                    var segmentoY = segmentoYGeral.FirstOrDefault(u => u.LoteDeServico == segmentoT.LoteDeServico &&
                        u.SequencialRegistroLote.To<int>() == segmentoT.SequencialRegistroLote.To<int>() + 2);

                    var motivos = segmentoT.MotivosOcorrencia.ListaDeStringsPorGroupDe(2);

                    // When the movement code is not in the table, ocorrencia is null, so every
                    // reason gets an empty description and StatusTitulo cannot force a payment.
                    var ocorrencia = ocorrenciasBancarias.FirstOrDefault(x => x.Codigo == segmentoT.CodigoMovimentoRetorno);

                    var motivoOcorrencia = new List<MotivoOcorrencia>();

                    foreach (var motivo in motivos)
                    {
                        //Se a ocorrencia do banco e o 19[de lista depedente] for 00 pula esse registro que não existe
                        var ocorrenciaBancariaMotivo = ocorrencia?.Motivos.FirstOrDefault(m => m.Codigo == motivo) ?? null;

                        // Reason "00" is dropped only when the table does not list it for this
                        // movement. Other unknown codes are kept with their raw code and an empty
                        // description.
                        if (ocorrenciaBancariaMotivo == null && motivo == "00")
                            continue;

                        var motivoOcorrenciaRetorno = new MotivoOcorrencia()
                        {
                            Codigo = ocorrenciaBancariaMotivo?.Codigo ?? motivo,
                            Descricao = ocorrenciaBancariaMotivo?.Descricao ?? "",
                        };

                        motivoOcorrencia.Add(motivoOcorrenciaRetorno);

                    }

                    var dataCredito = segmentoU.DataCredito.ConverteStringParaData("ddMMyyyy");

                    // A credit counts as a payment only when a credit date was parsed (not
                    // DateTime.MinValue) and the net credit is above zero.
                    var pagamento = dataCredito != DateTime.MinValue && segmentoU.ValorLiquidoCredito > 0;

                    var dataOcorrencia = segmentoU.DataOcorrencia.ConverteStringParaData("ddMMyyyy");

                    // Movements whose table status is 4 or 7 are treated as payments even without
                    // a credit date or amount.
                    if (!pagamento && (ocorrencia?.StatusTitulo == 4 || ocorrencia?.StatusTitulo == 7))
                    {
                        pagamento = true;
                    }

                    // ValorPago falls back to the title value when U reports zero, and
                    // ValorMultaPaga is always 0. NumeroControle loses leading zeros and outer
                    // spaces, so "000123  " becomes "123".
                    var ocorrenciaCobranca = new OcorrenciaCobranca
                    {
                        NossoNumero = segmentoT.NossoNumero,
                        Banco = segmentoT.Banco,
                        DataCredito = dataCredito.ConverteDataParaString("dd/MM/yyyy"),
                        OcorrenciaCodigo = segmentoT.CodigoMovimentoRetorno,
                        ValorCredito = segmentoU.ValorLiquidoCredito,
                        Carteira = segmentoT.CodigoCarteira,
                        Agencia = segmentoT.Agencia,
                        DataOcorrencia = dataOcorrencia.ConverteDataParaString("dd/MM/yyyy"),
                        MotivosOcorrencia = motivoOcorrencia,
                        NumeroControle = segmentoT.UsoEmpresa?.TrimStart('0').Trim(),
                        NumeroDocumento = segmentoT.NumeroDocumento,
                        ValorPago = segmentoU.ValorPago == 0 ? segmentoT.ValorDoTitulo : segmentoU.ValorPago,
                        ValorMultaPaga = 0,
                        ValorAbatimento = segmentoU.ValorAbatimentos,
                        ValorIof = segmentoU.ValorIof,
                        ValorTaxaCobranca = segmentoT.ValorTarifas,
                        ValorDesconto = segmentoU.ValorDescontos,
                        ValorJurosPago = segmentoU.ValosAcrescimos,
                        ValorOutrosAcrescimos = segmentoU.OutrosCreditos,
                        ValorOutrasDespesas = segmentoU.OutrasDespesas,
                        ContaBancaria = segmentoT.ContaCobranca,
                        Pagamento = pagamento,
                    };

                    // When the Y segment at T+2 exists, its link and transaction id are copied
                    // trimmed, and a QR code is built from the untrimmed link.
                    if (segmentoY != null)
                    {
                        var qrCode = new BolePix(segmentoY.LinkUrlPix).RetornoQrCode();

                        ocorrenciaCobranca.QrCodePix = qrCode;
                        ocorrenciaCobranca.LinkUrlPix = segmentoY.LinkUrlPix?.Trim();
                        ocorrenciaCobranca.TxIdPix = segmentoY.TxIdPix?.Trim();
                    }

                    // Movement "09" with reason "92" is turned into a payment when no earlier rule
                    // did so, with ValorCredito taken from ValorPago.
                    if (!ocorrenciaCobranca.Pagamento && ocorrenciaCobranca.OcorrenciaCodigo == "09" &&
                        ocorrenciaCobranca.MotivosOcorrencia.Any(x => x.Codigo == "92"))
                    {
                        ocorrenciaCobranca.ValorCredito = ocorrenciaCobranca.ValorPago;
                        ocorrenciaCobranca.Pagamento = true;
                    }

                    // Occurrences are appended in T order within each batch, with batches in
                    // header order.
                    this.ContaCorrenteCobranca.OcorrenciasCobranca.Add(ocorrenciaCobranca);
                }
            }
        }


        /// <summary>
        /// Returns the shared ContaCorrenteCobranca instance that PreencheListaDeRegistro just
        /// cleared and refilled.
        /// </summary>
        protected override ContaCorrenteCobranca ConvertaListaDeRegistrosEmOcorrenciaCobranca(object[] listaDeRegistrosDoArquivoDeExtrato, Action<int, int, string> progresso)
        {
            PreencheListaDeRegistro(listaDeRegistrosDoArquivoDeExtrato, progresso);

            return ContaCorrenteCobranca;
        }
    }
}
