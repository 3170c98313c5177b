/*
 * Turns a CNAB 240 return file for bank code 269 into a ContaCorrente that holds the account
 * holder data and one TransacaoDePagamento per payment detail. CrieEngineDeGeracaoDoArquivo builds
 * a FileHelpers MultiRecordEngine whose selector, RecordSelector, reads fixed zero-based character
 * positions of each line to pick its record type. It tries headers first, then detail segments,
 * then trailers, and throws when none fits. The parsed records then reach
 * ConvertaListaDeRegistrosEmContaCorrente as a mixed object array. That method fills the account
 * from the single file header and builds payments from segments A, J and O. Each payment is linked
 * to its lot header for the payment form and to the next Z segment for the authentication; an A
 * segment is also linked to the following B segment for the due date.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Pagamento.CNAB240;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;
using MeldeVel.Infra.Arquivos.Pagamento.Hsbc269.CNAB240.Registros;
using MeldeVel.Infra.Arquivos.Pagamento.Hsbc269.CNAB240.Registros.Lote1;
using MeldeVel.Infra.Arquivos.Pagamento.Hsbc269.CNAB240.Registros.Lote2;
using MeldeVel.Infra.Arquivos.Pagamento.Hsbc269.CNAB240.Registros.Lote3;
using MeldeVel.Infra.Arquivos.Pagamento.Hsbc269.CNAB240.Registros.Lote4;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Infra.Arquivos.Pagamento.Hsbc269.CNAB240
{
    /// <summary>
    /// Subclass of BaseLeitorDeArquivosDeRetorno that supplies the 269 layout, the record engine
    /// and the conversion of parsed records; apart from its two constants it declares no state of
    /// its own.
    /// </summary>
    public class Hsbc269Cnab240Retorno : BaseLeitorDeArquivosDeRetorno
    {
        /// <summary>
        /// Compared with the two characters at zero-based index 132 of a segment N line to pick the
        /// N1 type; a public const is copied into calling assemblies at compile time.
        /// </summary>
        public const string N1Gps = "17";
        /// <summary>
        /// Second value accepted at index 132 of a segment N line; an N line carrying neither
        /// constant matches no detail or trailer test and ends in the RecordSelector exception.
        /// </summary>
        public const string N2DarfNormal = "16";

        public Hsbc269Cnab240Retorno()
        {
            // Assigns the inherited LayoutBancario a new Hsbc269Cnab240Layout each time an
            // instance is created.
            LayoutBancario = new Hsbc269Cnab240Layout();
        }

        /// <summary>
        /// Registers all fifteen record types that RecordSelector can return; any type added to the
        /// selector must also be listed here so the engine can parse it.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            return new MultiRecordEngine(RecordSelector, 
                // Header
                typeof(Hsbc269Cnab240RegistroHeaderArquivo), 
                // Trailer
                typeof(Hsbc269Cnab240RegistroTrailerDoArquivo),
                // Header do lote 1
                typeof(Hsbc269Cnab240RegistroHeaderDoLote1),
                // Trailer do lote 1
                typeof(Hsbc269Cnab240RegistroTrailerDoLote),
                //Detalhes
                typeof(Hsbc269Cnab240DetalheSegmentoA),
                typeof(Hsbc269Cnab240DetalheSegmentoB),
                typeof(Hsbc269Cnab240DetalheSegmentoBPix),
                typeof(Hsbc269Cnab240DetalheSegmentoJ),
                typeof(Hsbc269Cnab240DetalheSegmentoJ52),
                typeof(Hsbc269Cnab240DetalheSegmentoJ52Pix),

                typeof(Hsbc269Cnab240DetalheSegmentoN1GPS),
                typeof(Hsbc269Cnab240DetalheSegmentoN2DarfNormal),
                typeof(Hsbc269Cnab240DetalheSegmentoW),

                typeof(Hsbc269Cnab240DetalheSegmentoO),

                typeof(Hsbc269RetornoCnab240DetalheSegmentoZ)
            );
        }

        /// <summary>
        /// FileHelpers calls this for each line read, and the returned type decides how the line is
        /// parsed. The order matters: header checks run first, then detail segments, then trailers,
        /// and the first match wins. It never returns null, so an unrecognised line raises an
        /// exception instead of being passed over.
        /// </summary>
        private Type RecordSelector(MultiRecordEngine engine, string recordString)
        {
            if (ValidaHeaders(recordString, out var headerSelector))
                return headerSelector;

            if (ValidaDetalhes(recordString, out var recordSelector))
                return recordSelector;

            if (ValidaTrailer(recordString, out var recordSelector1))
            {
                return recordSelector1;
            }

            // The message carries the whole offending line so it can be located in the file.
            throw new Exception("Layout não identificado ou não suportado pelo sistema\n" +
                                "Não foi possível identificar o registro do arquivo " +
                                $"para a linha [{recordString}]");
        }

        /// <summary>
        /// Sets type to the file header or lot header type and returns true; otherwise it sets null
        /// and returns false, so the out value only counts when the result is true.
        /// </summary>
        private static bool ValidaHeaders(string recordString, out Type type)
        {
            if (SeForHeaderDoArquivo(recordString))
            {
                type = typeof(Hsbc269Cnab240RegistroHeaderArquivo);
                return true;
            }

            if (SeForHeaderDoLote(recordString))
            {
                type = typeof(Hsbc269Cnab240RegistroHeaderDoLote1);
                return true;
            }

            type = null;
            return false;
        }

        /// <summary>
        /// File header: bank 269 in the first three characters, lot 0000 in the next four and
        /// record type 0 at index 7, which together make the eight characters checked.
        /// </summary>
        private static bool SeForHeaderDoArquivo(string recordString) => recordString.StartsWith("26900000");
        /// <summary>
        /// Lot header: 1 at index 7 followed by C at index 8, with no bank code check. Substring
        /// throws ArgumentOutOfRangeException on a line shorter than nine characters, so such a
        /// line fails here unless it already matched as a file header.
        /// </summary>
        private static bool SeForHeaderDoLote(string recordString) => recordString.Substring(7, 2) == "1C";

        /// <summary>
        /// Tries the segments in a fixed order and stops at the first match. J52Pix accepts every
        /// line that J52 accepts, so J52 must come first; likewise BPix is reached only by B lines
        /// that the B test rejected. Swapping either pair would send lines to the wrong type.
        /// </summary>
        private static bool ValidaDetalhes(string recordString, out Type type1)
        {
            if (SeforSegmentoA(recordString))
            {
                type1 = typeof(Hsbc269Cnab240DetalheSegmentoA);
                return true;
            }
            
            if (SeForSegmentoB(recordString))
            {
                type1 = typeof(Hsbc269Cnab240DetalheSegmentoB);
                return true;
            }

            if (SeForSegmentoBPix(recordString))
            {
                type1 = typeof(Hsbc269Cnab240DetalheSegmentoBPix);
                return true;
            }
            
            if (SeForSegmentoJ(recordString))
            {
                type1 = typeof(Hsbc269Cnab240DetalheSegmentoJ);
                return true;
            }
            
            if (SeForSegmentoJ52(recordString))
            {
                type1 = typeof(Hsbc269Cnab240DetalheSegmentoJ52);
                return true;
            }

            if (SeForSegmentoJ52Pix(recordString))
            {
                type1 = typeof(Hsbc269Cnab240DetalheSegmentoJ52Pix);
                return true;
            }
            
            if (SeForSegmentoZ(recordString))
            {
                type1 = typeof(Hsbc269RetornoCnab240DetalheSegmentoZ);
                return true;
            }

            // Unlike A, B, J and Z, the N, O and W tests check only record type 3 at index 7 and
            // the segment letter, not the bank code in the first three characters.
            if (SeForSegmentoN1(recordString))
            {
                type1 = typeof(Hsbc269Cnab240DetalheSegmentoN1GPS);
                return true;
            }

            if (SeForSegmentoN2(recordString))
            {
                type1 = typeof(Hsbc269Cnab240DetalheSegmentoN2DarfNormal);
                return true;
            }

            if (SeForSegmentoO(recordString))
            {
                type1 = typeof(Hsbc269Cnab240DetalheSegmentoO);
                return true;
            }
            
            if (SeForSegmentoW(recordString))
            {
                type1 = typeof(Hsbc269Cnab240DetalheSegmentoW);
                return true;
            }

            type1 = null;
            return false;
        }

        /// <summary>
        /// Segment A: a bank 269 detail line (see SeForBancoHsbcTipoRegistro) with A at index 13.
        /// </summary>
        private static bool SeforSegmentoA(string recordString) =>
            SeForBancoHsbcTipoRegistro(recordString) && recordString.Substring(13, 1) == "A";

        private static bool SeForSegmentoB(string recordString)
        {
            // The three characters at index 14 must be 005 or all blank; 5.ToString("000")
            // produces the text "005".
            var empty = new string(' ', 3);
            return SeForBancoHsbcTipoRegistro(recordString)
                   && recordString.Substring(13, 1) == "B"
                   && (recordString.Substring(14, 3) == 5.ToString("000") || recordString.Substring(14, 3) == empty);
        }

        /// <summary>
        /// Reached only by B lines whose index 14–16 field was neither 005 nor blank; it then also
        /// needs IsZeroOrNull to be false for that field, otherwise the line matches no type and
        /// ends in the RecordSelector exception.
        /// </summary>
        private static bool SeForSegmentoBPix(string recordString) =>
            SeForBancoHsbcTipoRegistro(recordString) && recordString.Substring(13, 1) == "B" &&
            !recordString.Substring(14, 3).IsZeroOrNull();

        /// <summary>
        /// Any J line whose two characters at index 17 are not 52 is a plain J segment.
        /// </summary>
        private static bool SeForSegmentoJ(string recordString) =>
            SeForBancoHsbcTipoRegistro(recordString)
            && recordString.Substring(13, 1) == "J"
            && recordString.Substring(17, 2) != "52";

        /// <summary>
        /// J52 additionally requires the fifteen characters from index 132 to pass
        /// EhSomenteNumeros; J52 lines that fail this check fall through to SeForSegmentoJ52Pix.
        /// </summary>
        private static bool SeForSegmentoJ52(string recordString) =>
            SeForBancoHsbcTipoRegistro(recordString) &&
            recordString.Substring(13, 1) == "J"
            && recordString.Substring(17, 2) == "52"
            && recordString.Substring(132, 15).EhSomenteNumeros();

        /// <summary>
        /// Same test as J52 but without the index 132 check, so it catches exactly the J52 lines
        /// that J52 rejected, as long as it stays after SeForSegmentoJ52 in ValidaDetalhes.
        /// </summary>
        private static bool SeForSegmentoJ52Pix(string recordString) =>
            SeForBancoHsbcTipoRegistro(recordString) &&
            recordString.Substring(13, 1) == "J"
            && recordString.Substring(17, 2) == "52"; 

        /// <summary>
        /// Segment Z lines are the ones PreenchePagamentos uses for the payment authentication.
        /// </summary>
        private static bool SeForSegmentoZ(string recordString) =>
            SeForBancoHsbcTipoRegistro(recordString) && recordString.Substring(13, 1) == "Z";
        
        /// <summary>
        /// Needs record type 3, segment N and N1Gps ("17") at index 132–133.
        /// </summary>
        private static bool SeForSegmentoN1(string recordString) =>
            recordString.Substring(7, 1) == "3"
            && recordString.Substring(13, 1) == "N"
            && recordString.Substring(132, 2) == N1Gps;
        
        /// <summary>
        /// Same as N1 but with N2DarfNormal ("16"); a value of "17" there has already gone to N1.
        /// </summary>
        private static bool SeForSegmentoN2(string recordString) =>
            recordString.Substring(7, 1) == "3"
            && recordString.Substring(13, 1) == "N"
            && recordString.Substring(132, 2) == N2DarfNormal;
        private static bool SeForSegmentoO(string recordString) =>
            recordString.Substring(7, 1) == "3"
            && recordString.Substring(13, 1) == "O";
        
        private static bool SeForSegmentoW(string recordString) =>
            recordString.Substring(7, 1) == "3"
            && recordString.Substring(13, 1) == "W";

        /// <summary>
        /// Shared detail test: bank 269 at indices 0–2 and record type 3 at index 7, which marks a
        /// detail record in CNAB 240.
        /// </summary>
        private static bool SeForBancoHsbcTipoRegistro(string recordString) =>
            recordString.Substring(0, 3) == "269" && recordString.Substring(7, 1) == "3";

        /// <summary>
        /// The lot trailer is tested before the file trailer, but they cannot overlap: the lot
        /// trailer needs 5 at index 7, while both file trailer prefixes have 9 there.
        /// </summary>
        private static bool ValidaTrailer(string recordString, out Type recordSelector1)
        {
            if (SeForBancoLote(recordString))
            {
                recordSelector1 = typeof(Hsbc269Cnab240RegistroTrailerDoLote);
                return true;
            }
            if (SeForTrailerDoArquivo(recordString))
            {
                recordSelector1 = typeof(Hsbc269Cnab240RegistroTrailerDoArquivo);
                return true;
            }

            recordSelector1 = null;
            return false;
        }

        /// <summary>
        /// Lot trailer: bank 269 and record type 5 at index 7.
        /// </summary>
        private static bool SeForBancoLote(string recordString) =>
            recordString.Substring(0, 3) == "269" && recordString.Substring(7, 1) == "5";

        /// <summary>
        /// Either of two eight-character prefixes, both bank 269 with 9 at index 7; the four
        /// characters between them are 9999 in one and 0009 in the other.
        /// </summary>
        private static bool SeForTrailerDoArquivo(string recordString) =>
            recordString.StartsWith("26999999") || recordString.StartsWith("26900099");

        /// <summary>
        /// Builds the result in two steps: account and holder fields from the file header, then one
        /// payment per A, J or O segment. A file with no header still yields payments, and the
        /// account fields keep the values ContaCorrente starts with.
        /// </summary>
        protected override ContaCorrente ConvertaListaDeRegistrosEmContaCorrente(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            var contaCorrente = new ContaCorrente();

            // SingleOrDefault returns null when no file header was parsed and throws
            // InvalidOperationException when more than one was.
            var headerDoArquivo = BuscaHeaderDoArquivo(listaDeRegistrosDoArquivoDeRetorno);

            PreencheHeader(headerDoArquivo, contaCorrente);

            PreenchePagamentos(listaDeRegistrosDoArquivoDeRetorno, contaCorrente);
            return contaCorrente;
        }

        /// <summary>
        /// Records are matched by exact runtime type with GetType(), so BPix, J52, J52Pix, N1, N2
        /// and W records are not read here. Payments are appended in this order: all A segments,
        /// then all J, then all O, each group in file order.
        /// </summary>
        private void PreenchePagamentos(object[] listaDeRegistrosDoArquivoDeRetorno, ContaCorrente contaCorrente)
        {
            // A, J and O stay lazy queries, each enumerated once by its loop. B and Z are
            // materialized with ToList because they are searched again for every payment, so the
            // array is filtered only once for them.
            var segmentosA = listaDeRegistrosDoArquivoDeRetorno
                .Where(c => c.GetType() == typeof(Hsbc269Cnab240DetalheSegmentoA))
                .Cast<Hsbc269Cnab240DetalheSegmentoA>();
            
            var segmentosB = listaDeRegistrosDoArquivoDeRetorno
                .Where(c => c.GetType() == typeof(Hsbc269Cnab240DetalheSegmentoB))
                .Cast<Hsbc269Cnab240DetalheSegmentoB>().ToList();

            var segmentosJ = listaDeRegistrosDoArquivoDeRetorno
                .Where(c => c.GetType() == typeof(Hsbc269Cnab240DetalheSegmentoJ))
                .Cast<Hsbc269Cnab240DetalheSegmentoJ>();
            
            var segmentosO = listaDeRegistrosDoArquivoDeRetorno
                .Where(c => c.GetType() == typeof(Hsbc269Cnab240DetalheSegmentoO))
                .Cast<Hsbc269Cnab240DetalheSegmentoO>();
            
            var segmentosZ = listaDeRegistrosDoArquivoDeRetorno
                .Where(c => c.GetType() == typeof(Hsbc269RetornoCnab240DetalheSegmentoZ))
                .Cast<Hsbc269RetornoCnab240DetalheSegmentoZ>().ToList();

            // Declared outside the loops, so its value carries over: a segment whose lot header is
            // not found gets the payment form of the previous segment processed, and the first
            // such segment gets the enum default, zero.
            var formaDePagamento = default(EnumFormaDePagamento);

            foreach (var segmentoA in segmentosA)
            {
                // Scans the whole record array for every A segment to find the lot header with the
                // same LoteDeServico, comparing the raw field values.
                var header = listaDeRegistrosDoArquivoDeRetorno
                  .Where(c => c.GetType() == typeof(Hsbc269Cnab240RegistroHeaderDoLote1))
                  .Cast<Hsbc269Cnab240RegistroHeaderDoLote1>().FirstOrDefault(x => x.LoteDeServico == segmentoA.LoteDeServico);
                
                // The authentication comes from the first Z of the same lot whose sequence number
                // is greater than the A's. For example, with A at 1, B at 2 and Z at 3 in one lot,
                // the Z at 3 is taken. If no later Z exists in that lot, segmentoZ is null and the
                // authentication becomes an empty string.
                var segmentoZ = segmentosZ
                    .Where(x => x.CodigoDoLote == segmentoA.LoteDeServico)
                    .OrderBy(x => x.NumeroSequencialDoRegistro)
                    .Where(x => x.NumeroSequencialDoRegistro.To<int>() > segmentoA.NumeroSequencialDoRegistroNoLote.To<int>())
                    .FirstOrDefault();

                if (header != null)
                {
                    // The cast accepts any integer produced from FormaDeLancamento, including
                    // values that have no named EnumFormaDePagamento member.
                    formaDePagamento = (EnumFormaDePagamento)header.FormaDeLancamento.To<int>();
                }
               
                // The due date comes from the B segment directly after this A in the same lot.
                // ContaFavorecido and NumeroDaConta each get a separate new object that carries
                // only the segment's bank code.
                contaCorrente.ListaDePagamentos.Add(new TransacaoDePagamento()
                {
                    TipoDeMovimento = (EnumTiposDeMovimentoGenerico)segmentoA.TipoDeMovimento,
                    DataDePagamento = ObterDataDePagamento(segmentoA),
                    DataDeVencimento = ObterDataDeVencimento(ObterSegmentoB(segmentosB, segmentoA), segmentoA),
                    Cedente = new Bancos.EntidadeBancaria() { Nome = segmentoA.NomeDoFavorecido },
                    ContaFavorecido = new Bancos.IdentificacaoDaContaCorrente() { CodigoDoBanco = segmentoA.CodigoDoBanco },
                    NumeroDaConta = new Bancos.IdentificacaoDaContaCorrente() { CodigoDoBanco = segmentoA.CodigoDoBanco },
                    SeuNumero = segmentoA.NumeroDocumentoCliente,
                    ValorDoPagamento = segmentoA.ValorPagamento,
                    OcorrenciasDeRetorno = segmentoA.OcorrenciaRetorno.ListaDeStringsPorGroupDe(2),
                    FormaDePagamento = formaDePagamento,
                    AutenticacaoDoPagamento = segmentoZ?.AutenticacaoPagamento ?? ""
                });
            }
            // J segments use the same header and Z lookup as A. Their payment and due dates are
            // parsed from ddMMyyyy text with no fallback.
            foreach (var segmentoJ in segmentosJ)
            {
                var header = listaDeRegistrosDoArquivoDeRetorno
                    .Where(c => c.GetType() == typeof(Hsbc269Cnab240RegistroHeaderDoLote1))
                    .Cast<Hsbc269Cnab240RegistroHeaderDoLote1>().FirstOrDefault(x => x.LoteDeServico == segmentoJ.LoteDeServico);

                var segmentoZ = segmentosZ
                    .Where(x => x.CodigoDoLote == segmentoJ.LoteDeServico)
                    .OrderBy(x => x.NumeroSequencialDoRegistro)
                    .Where(x => x.NumeroSequencialDoRegistro.To<int>() > segmentoJ.NumeroSequencialDoRegistroNoLote.To<int>())
                    .FirstOrDefault();

                if (header != null)
                {
                    formaDePagamento = (EnumFormaDePagamento)header.FormaDeLancamento.To<int>();
                }

                // Unlike the A payment, this one takes the payee name from NomeDoCedente and also
                // fills CodigoDeBarras.
                contaCorrente.ListaDePagamentos.Add(new TransacaoDePagamento()
                {
                    TipoDeMovimento = (EnumTiposDeMovimentoGenerico)segmentoJ.TipoDeMovimento,
                    DataDePagamento = segmentoJ.DataDoPagamento.ConverteStringParaData("ddMMyyyy"),
                    DataDeVencimento = segmentoJ.DataDeVencimento.ConverteStringParaData("ddMMyyyy"),
                    Cedente = new Bancos.EntidadeBancaria() { Nome = segmentoJ.NomeDoCedente },
                    ContaFavorecido = new Bancos.IdentificacaoDaContaCorrente() { CodigoDoBanco = segmentoJ.CodigoDoBanco },
                    NumeroDaConta = new Bancos.IdentificacaoDaContaCorrente() { CodigoDoBanco = segmentoJ.CodigoDoBanco },
                    SeuNumero = segmentoJ.NumDocCliente,
                    ValorDoPagamento = segmentoJ.ValorDoPagamento,
                    CodigoDeBarras = segmentoJ.CodigoDeBarras,
                    OcorrenciasDeRetorno = segmentoJ.Ocorrencia.ListaDeStringsPorGroupDe(2),
                    FormaDePagamento = formaDePagamento,
                    AutenticacaoDoPagamento = segmentoZ?.AutenticacaoPagamento ?? ""
                });
            }
            // O segments repeat the pattern, taking the payee name from NomeDoOrgao and also
            // filling the barcode.
            foreach (var segmentoO in segmentosO)
            {
                var header = listaDeRegistrosDoArquivoDeRetorno
                    .Where(c => c.GetType() == typeof(Hsbc269Cnab240RegistroHeaderDoLote1))
                    .Cast<Hsbc269Cnab240RegistroHeaderDoLote1>().FirstOrDefault(x => x.LoteDeServico == segmentoO.LoteDeServico);

                // Here both lot codes pass through To<int>() before they are compared, whereas the
                // A and J loops compare the raw values.
                var segmentoZ = segmentosZ
                    .Where(x => x.CodigoDoLote.To<int>() == segmentoO.LoteDeServico.To<int>())
                    .OrderBy(x => x.NumeroSequencialDoRegistro)
                    .Where(x => x.NumeroSequencialDoRegistro.To<int>() > segmentoO.NumeroSequencialDoRegistroNoLote.To<int>())
                    .FirstOrDefault();
                
                if (header != null)
                {
                    formaDePagamento = (EnumFormaDePagamento)header.FormaDeLancamento.To<int>();
                }

                contaCorrente.ListaDePagamentos.Add(new TransacaoDePagamento()
                {
                    TipoDeMovimento = (EnumTiposDeMovimentoGenerico)segmentoO.TipoDeMovimento,
                    DataDePagamento = segmentoO.DataDePagamento.ConverteStringParaData("ddMMyyyy"),
                    DataDeVencimento = segmentoO.DataDeVencimento.ConverteStringParaData("ddMMyyyy"),
                    Cedente = new Bancos.EntidadeBancaria() { Nome = segmentoO.NomeDoOrgao },
                    ContaFavorecido = new Bancos.IdentificacaoDaContaCorrente() { CodigoDoBanco = segmentoO.CodigoDoBanco },
                    NumeroDaConta = new Bancos.IdentificacaoDaContaCorrente() { CodigoDoBanco = segmentoO.CodigoDoBanco },
                    SeuNumero = segmentoO.NumeroDocumentoCliente,
                    ValorDoPagamento = segmentoO.ValorDoPagamento,
                    CodigoDeBarras = segmentoO.CodigoDeBarras,
                    OcorrenciasDeRetorno = segmentoO.OcorrenciaRetorno.ListaDeStringsPorGroupDe(2),
                    FormaDePagamento = formaDePagamento,
                    AutenticacaoDoPagamento = segmentoZ?.AutenticacaoPagamento ?? ""
                });
            }
        }

        /// <summary>
        /// Prefers the return date DataPagamentoRet, read as ddMMyyyy; when that conversion gives
        /// DateTime.MinValue, it falls back to the A segment's DataDePagamento.
        /// </summary>
        private static DateTime ObterDataDePagamento(Hsbc269Cnab240DetalheSegmentoA segmentoA)
        {
            var dataPagamentoRetorno = segmentoA.DataPagamentoRet.ConverteStringParaData("ddMMyyyy");
            if (dataPagamentoRetorno == DateTime.MinValue)
                return segmentoA.DataDePagamento;
            return dataPagamentoRetorno;
        }

        private static Hsbc269Cnab240DetalheSegmentoB ObterSegmentoB(List<Hsbc269Cnab240DetalheSegmentoB> segmentosB, Hsbc269Cnab240DetalheSegmentoA segmentoA)
        {
            // The B detail is expected directly after its A in the same lot: an A with sequence 7
            // looks for the B with sequence 8. Only plain B records are in the list, so a BPix at
            // that position is not found and the result is null.
            int sequencialDoSegmentoB = segmentoA.NumeroSequencialDoRegistroNoLote.To<int>() + 1;
            return segmentosB.FirstOrDefault(x => x.LoteDeServico == segmentoA.LoteDeServico && x.NumeroSequencialDoRegistroNoLote.To<int>() == sequencialDoSegmentoB);
        }

        private static DateTime ObterDataDeVencimento(Hsbc269Cnab240DetalheSegmentoB segmentoB, Hsbc269Cnab240DetalheSegmentoA segmentoA)
        {
            // When no B was found, the null-conditional passes null to ConverteStringParaData.
            // When the converted date is DateTime.MinValue, the A segment's DataDePagamento is
            // used, not the return date chosen by ObterDataDePagamento.
            var dataVencimento = (segmentoB?.DataVencimento).ConverteStringParaData("ddMMyyyy");
            if (dataVencimento == DateTime.MinValue)
                return segmentoA.DataDePagamento;
            return dataVencimento;
        }

        private static Hsbc269Cnab240RegistroHeaderArquivo BuscaHeaderDoArquivo(object[] listaDeRegistrosDoArquivoDeRetorno) =>
            listaDeRegistrosDoArquivoDeRetorno
                .Where(c => c.GetType() == typeof(Hsbc269Cnab240RegistroHeaderArquivo))
                .Cast<Hsbc269Cnab240RegistroHeaderArquivo>().SingleOrDefault();

        /// <summary>
        /// With no header, nothing is filled and the account keeps the values ContaCorrente starts
        /// with.
        /// </summary>
        private static void PreencheHeader(Hsbc269Cnab240RegistroHeaderArquivo headerDoArquivo, ContaCorrente contaCorrente)
        {
            if (headerDoArquivo == null)
                return;
            // NumeroDaConta and Sacado are written through directly, so a new ContaCorrente must
            // already hold non-null instances of both.
            contaCorrente.NumeroDaConta.CodigoDoBanco = headerDoArquivo.CodigoDoBanco;
            // TipoDeInscricaoDaEmpresa is cast straight to the generic inscription enum, so each
            // numeric code maps to whichever member has that value.
            contaCorrente.Sacado.TipoDeInscricao = (Bancos.EnumTipoDeInscricaoGenerico)headerDoArquivo.TipoDeInscricaoDaEmpresa;
            contaCorrente.Sacado.CnpjCpf = headerDoArquivo.NumeroInscricaooDaEmpresa;
            contaCorrente.Sacado.Nome = headerDoArquivo.EmpresaNome;

            contaCorrente.NumeroDaConta.NumeroDaConta = headerDoArquivo.EmpresaContaNumero;
            contaCorrente.NumeroDaConta.NumeroDaAgencia = headerDoArquivo.EmpresaAgenciaNumero;
            contaCorrente.CodigoDeOrigemDoArquivo = headerDoArquivo.CodigoDaRemessaOuRetorno;
        }
    }
}
