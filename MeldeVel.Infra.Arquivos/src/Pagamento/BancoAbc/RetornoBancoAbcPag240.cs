/*
 * Reads a bank payment return file and turns it into a ContaCorrente holding one
 * TransacaoDePagamento per payment segment. The engine built in CrieEngineDeGeracaoDoArquivo sends
 * every line through RecordSelector, which decides the record type from fixed character positions.
 * It tries file and batch headers first, then detail segments, then trailers, and throws on any
 * line none of them claim. ConvertaListaDeRegistrosEmContaCorrente then takes the parsed object
 * array, copies the file header into the account, and builds payments. Each payment segment is
 * paired with its batch header for the payment method and with the next Z segment of its batch for
 * the authentication.
 */
using System;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Pagamento.BancoAbc.Registros;
using MeldeVel.Infra.Arquivos.Pagamento.BancoAbc.Registros.Lote1;
using MeldeVel.Infra.Arquivos.Pagamento.BancoAbc.Registros.Lote2;
using MeldeVel.Infra.Arquivos.Pagamento.BancoAbc.Registros.Lote3;
using MeldeVel.Infra.Arquivos.Pagamento.BancoAbc.Registros.Lote4;
using MeldeVel.Infra.Arquivos.Pagamento.CNAB240;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using JetBrains.Annotations;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoAbc
{
    /// <summary>
    /// Return-file reader for this layout: the constructor sets the inherited layout, the engine
    /// override decides how lines become records, and the conversion override maps those records to
    /// a ContaCorrente.
    /// </summary>
    [PublicAPI]
    public class RetornoBancoAbcPag240 : BaseLeitorDeArquivosDeRetorno
    {
        public RetornoBancoAbcPag240()
        {
            // This is the only state the class assigns itself; everything else passes through
            // method parameters.
            LayoutBancario = new BancoAbcPag240Layout();
        }

        /// <summary>
        /// The selector decides the type of each line, but the engine can only build a record whose
        /// type is registered in this list, so any type RecordSelector may return has to appear
        /// here too.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            return new MultiRecordEngine(
                new RecordTypeSelector(RecordSelector),
                typeof(BancoAbcPag240HeaderArquivo),
                typeof(BancoAbcPag240TrailerDoArquivo),
                typeof(BancoAbcPag240TrailerDoLote),
                typeof(BancoAbcPag240HeaderDoLoteV030),
                typeof(BancoAbcPag240SegmentoA),
                typeof(BancoAbcPag240SegmentoJ),
                typeof(BancoAbcPag240SegmentoO),
                typeof(BancoAbcPag240SegmentoZ),
                typeof(BancoAbcPag240SegmentoAPix),
                typeof(BancoAbcPag240SegmentoBChavePix),
                typeof(BancoAbcPag240SegmentoJ52Pix),
                typeof(BancoAbcPag240SegmentoOPix),
                typeof(BancoAbcPag240SegmentoNGpsPix),
                typeof(BancoAbcPag240SegmentoNDarfPix),
                typeof(BancoAbcPag240SegmentoNDarjPix),
                typeof(BancoAbcPag240SegmentoNGareSpPix),
                typeof(BancoAbcPag240SegmentoNDarfSimpPix),
                typeof(BancoAbcPag240SegmentoNIpvaDpvatPix),
                typeof(BancoAbcPag240SegmentoWPix),
                typeof(BancoAbcPag240SegmentoW1Pix),
                typeof(BancoAbcPag240SegmentoNLicenciamentoPix),
                typeof(BancoAbcPag240HeaderDoLotePix),
                typeof(BancoAbcPag240HeaderArquivoPix),
                typeof(BancoAbcPag240TrailerDoLotePix),
                typeof(BancoAbcPag240TrailerDoLoteNPix),
                typeof(BancoAbcPag240TrailerDoArquivoPix)
            );
        }

        /// <summary>
        /// The engine calls this once per line. The three groups are tried in a fixed order,
        /// headers then details then trailers, and the first group that claims the line gives its
        /// type. A line that no group claims raises an exception carrying the line text, so one
        /// unexpected line stops the whole read; a null return would instead make FileHelpers skip
        /// the line.
        /// </summary>
        private Type RecordSelector(MultiRecordEngine engine, string recordString)
        {
            // Each Valida method sets its out parameter to null when it returns false, so only the
            // type from a true result is ever used.
            if (ValidaHeaders(recordString, out var type)) return type;
            if (ValidaDetalhes(recordString, out var tipo)) return tipo;
            if (ValidaTrailer(recordString, out var tipo2)) return tipo2;
            throw new Exception(
                "Layout não identificado ou não suportado pelo sistema\nNão foi possível identificar o registro do arquivo para a linha [" +
                recordString + "]");
        }

        /// <summary>
        /// Tests run from top to bottom and the first true one wins: the plain file header is
        /// checked before its Pix variant, and the V030 batch header before the Pix batch header.
        /// </summary>
        private static bool ValidaHeaders(string recordString, out Type type)
        {
            if (SeForHeaderDoArquivo(recordString))
            {
                type = typeof(BancoAbcPag240HeaderArquivo);
                return true;
            }

            if (SeForHeaderDoArquivoPix(recordString))
            {
                type = typeof(BancoAbcPag240HeaderArquivoPix);
                return true;
            }

            if (SeForHeaderDoLoteV030(recordString))
            {
                type = typeof(BancoAbcPag240HeaderDoLoteV030);
                return true;
            }

            if (SeForHeaderDoLotePix(recordString))
            {
                type = typeof(BancoAbcPag240HeaderDoLotePix);
                return true;
            }

            type = null;
            return false;
        }

        /// <summary>
        /// Only the first eight characters decide this, with no length requirement, so even an
        /// eight-character line "24600000" is taken as a file header.
        /// </summary>
        private static bool SeForHeaderDoArquivo(string recordString)
        {
            return recordString.StartsWith("24600000");
        }

        /// <summary>
        /// After the prefix matches, characters 14–16 are read first. If they are not "080",
        /// characters 163–165 must be "103". A line shorter than 17 characters, or shorter than 166
        /// when 14–16 are not "080", makes Substring throw ArgumentOutOfRangeException.
        /// </summary>
        private static bool SeForHeaderDoArquivoPix(string recordString)
        {
            return recordString.StartsWith("24600000") && recordString.Substring(14, 3) != "080" &&
                   recordString.Substring(163, 3) == "103";
        }


        /// <summary>
        /// Zero-based positions 7 and 8 must read "1C". This is the first test in the selector that
        /// reads past the start of the line without a prefix guard. Any non-file-header line
        /// shorter than nine characters therefore throws ArgumentOutOfRangeException here, before
        /// it can reach the "layout not identified" message.
        /// </summary>
        private static bool SeForHeaderDoLoteV030(string recordString)
        {
            return recordString.Substring(7, 2).Equals("1C");
        }

        /// <summary>
        /// Uses the same "1C" test and also needs "046" at positions 13–15, so the line must be at
        /// least 16 characters long.
        /// </summary>
        private static bool SeForHeaderDoLotePix(string recordString)
        {
            return recordString.Substring(7, 2).Equals("1C") && recordString.Substring(13, 3) == "046";
        }

        /// <summary>
        /// Each detail test needs the detail prefix and then looks at the segment letter at
        /// position 13, tried in the order A, B, J, J52, O, N, W, Z. For example, a detail line
        /// with 'J' at position 13 and "52" at positions 17–18 becomes SegmentoJ52Pix; with "01"
        /// there it becomes SegmentoJ.
        /// </summary>
        private static bool ValidaDetalhes(string recordString, out Type type1)
        {
            if (SeforSegmentoA(recordString))
            {
                type1 = typeof(BancoAbcPag240SegmentoA);
                return true;
            }

            if (SeForSegmentoBPix(recordString))
            {
                type1 = typeof(BancoAbcPag240SegmentoBChavePix);
                return true;
            }

            if (SeForSegmentoJ(recordString))
            {
                type1 = typeof(BancoAbcPag240SegmentoJ);
                return true;
            }

            if (SeForSegmentoJ52Pix(recordString))
            {
                type1 = typeof(BancoAbcPag240SegmentoJ52Pix);
                return true;
            }

            if (SeForSegmentoO(recordString))
            {
                type1 = typeof(BancoAbcPag240SegmentoO);
                return true;
            }

            // If the N subtype code is not in ObtemSegmentosN's table, type1 is left null and the
            // checks go on. The letter is still N, so the W and Z checks fail as well, the method
            // reports no match, and the line ends in the selector's exception.
            if (SeForSegmentoN(recordString))
            {
                if (ObtemSegmentosN(recordString, out type1)) return true;
            }

            if (SeForSegmentoW(recordString))
            {
                type1 = typeof(BancoAbcPag240SegmentoWPix);
                return true;
            }

            if (SeForSegmentoZ(recordString))
            {
                type1 = typeof(BancoAbcPag240SegmentoZ);
                return true;
            }


            type1 = null;
            return false;
        }

        /// <summary>
        /// Picks the N record type from the two characters at positions 17–18. Code 17 gives Gps,
        /// 16 Darf, 18 DarfSimp, 21 Darj, 22, 23 or 24 GareSp, 25 or 27 IpvaDpvat, and 26
        /// Licenciamento. Any other code returns false with a null type.
        /// </summary>
        private static bool ObtemSegmentosN(string recordString, out Type type1)
        {
            switch (recordString.Substring(17, 2))
            {
                case "17":
                    type1 = typeof(BancoAbcPag240SegmentoNGpsPix);
                    return true;
                case "16":
                    type1 = typeof(BancoAbcPag240SegmentoNDarfPix);
                    return true;
                case "18":
                    type1 = typeof(BancoAbcPag240SegmentoNDarfSimpPix);
                    return true;
                case "21":
                    type1 = typeof(BancoAbcPag240SegmentoNDarjPix);
                    return true;
                case "23":
                case "22":
                case "24":
                    type1 = typeof(BancoAbcPag240SegmentoNGareSpPix);
                    return true;
                case "25":
                case "27":
                    type1 = typeof(BancoAbcPag240SegmentoNIpvaDpvatPix);
                    return true;
                case "26":
                    type1 = typeof(BancoAbcPag240SegmentoNLicenciamentoPix);
                    return true;
                default:
                    type1 = null;
                    return false;
            }
        }

        /// <summary>
        /// The segment tests all share SeForTipoDeRegistroDetalhe and differ only by the single
        /// letter at position 13, so at most one letter test can be true for a line.
        /// </summary>
        private static bool SeforSegmentoA(string recordString)
        {
            return SeForTipoDeRegistroDetalhe(recordString) && recordString.Substring(13, 1) == "A";
        }

        private static bool SeForSegmentoBPix(string recordString)
        {
            return SeForTipoDeRegistroDetalhe(recordString) && recordString.Substring(13, 1) == "B";
        }

        /// <summary>
        /// This test and SeForSegmentoJ52Pix are complementary: a J line goes to exactly one of
        /// them, depending only on whether positions 17–18 read "52". Reading those positions needs
        /// a line of at least 19 characters.
        /// </summary>
        private static bool SeForSegmentoJ(string recordString)
        {
            return SeForTipoDeRegistroDetalhe(recordString) && recordString.Substring(13, 1) == "J" &&
                   recordString.Substring(17, 2) != "52";
        }

        private static bool SeForSegmentoJ52Pix(string recordString)
        {
            return SeForTipoDeRegistroDetalhe(recordString) && recordString.Substring(13, 1) == "J" &&
                   recordString.Substring(17, 2) == "52";
        }

        private static bool SeForSegmentoO(string recordString)
        {
            return SeForTipoDeRegistroDetalhe(recordString) && recordString.Substring(13, 1) == "O";
        }

        private static bool SeForSegmentoN(string recordString)
        {
            return SeForTipoDeRegistroDetalhe(recordString) && recordString.Substring(13, 1) == "N";
        }

        private static bool SeForSegmentoW(string recordString)
        {
            return SeForTipoDeRegistroDetalhe(recordString) && recordString.Substring(13, 1) == "W";
        }

        /// <summary>
        /// Z segments are recognised here like any detail, but PreenchePagamentos uses them only to
        /// look up authentication and never turns them into payments.
        /// </summary>
        private static bool SeForSegmentoZ(string recordString)
        {
            return SeForTipoDeRegistroDetalhe(recordString) && recordString.Substring(13, 1) == "Z";
        }

        /// <summary>
        /// A detail record starts with "246" and has '3' at position 7. The letter tests that
        /// follow need at least 14 characters.
        /// </summary>
        private static bool SeForTipoDeRegistroDetalhe(string recordString)
        {
            return recordString.StartsWith("246") && recordString.Substring(7, 1) == "3";
        }

        /// <summary>
        /// Trailers are tried only after headers and details have failed. Batch trailers are
        /// checked before file trailers, and the first true test wins.
        /// </summary>
        private static bool ValidaTrailer(string recordString, out Type recordSelector1)
        {
            if (SeForTrailerDoLote(recordString))
            {
                recordSelector1 = typeof(BancoAbcPag240TrailerDoLote);
                return true;
            }

            if (SeForTrailerDoLotePix(recordString))
            {
                recordSelector1 = typeof(BancoAbcPag240TrailerDoLotePix);
                return true;
            }

            if (SeForTrailerDoArquivo(recordString))
            {
                recordSelector1 = typeof(BancoAbcPag240TrailerDoArquivo);
                return true;
            }

            if (SeForTrailerDoArquivoPix(recordString))
            {
                recordSelector1 = typeof(BancoAbcPag240TrailerDoArquivoPix);
                return true;
            }

            recordSelector1 = null;
            return false;
        }

        /// <summary>
        /// The record type '5' at position 7 marks a batch trailer. For example, "2460001500…" has
        /// '5' at index 7 and matches.
        /// </summary>
        private static bool SeForTrailerDoLote(string recordString)
        {
            return recordString.Substring(0, 3) == "246" && recordString.Substring(7, 1) == "5";
        }

        /// <summary>
        /// The file trailer prefix puts '9' at position 7, so a line matching it can never satisfy
        /// the batch trailer test above.
        /// </summary>
        private static bool SeForTrailerDoArquivo(string recordString)
        {
            return recordString.StartsWith("24699999");
        }

        private static bool SeForTrailerDoArquivoPix(string recordString)
        {
            return recordString.StartsWith("24699999") && recordString.Substring(29, 6) == string.Empty;
        }

        private static bool SeForTrailerDoLotePix(string recordString)
        {
            return recordString.Substring(0, 3) == "246" && recordString.Substring(7, 1) == "5";
        }

        /// <summary>
        /// Works in two steps: header data first, then payments. A file without a plain file header
        /// still gives a ContaCorrente, with only its payment list filled.
        /// </summary>
        protected override ContaCorrente ConvertaListaDeRegistrosEmContaCorrente(
            object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            var contaCorrente = new ContaCorrente();
            var headerDoArquivo = BuscaHeaderDoArquivo(listaDeRegistrosDoArquivoDeRetorno);
            PreencheHeader(headerDoArquivo, contaCorrente);
            PreenchePagamentos(listaDeRegistrosDoArquivoDeRetorno, contaCorrente);
            return contaCorrente;
        }

        /// <summary>
        /// Payments come from six record types, processed in this order: A, J, O, N DARF, N GPS and
        /// N GARE SP. Within each type they keep the order of the record array. Each payment gets
        /// its method from the V030 batch header with the same batch code, and its authentication
        /// from the Z segment of the same batch that follows it.
        /// </summary>
        private void PreenchePagamentos(object[] listaDeRegistrosDoArquivoDeRetorno, ContaCorrente contaCorrente)
        {
            // These filters compare the exact runtime type, so records of any other type,
            // including a derived one, are left out. The queries are lazy and only run when the
            // loops below enumerate them.
            var segmentosA = listaDeRegistrosDoArquivoDeRetorno.Where(c => c.GetType() == typeof(BancoAbcPag240SegmentoA)).Cast<BancoAbcPag240SegmentoA>();
            var segmentosJ = listaDeRegistrosDoArquivoDeRetorno.Where(c => c.GetType() == typeof(BancoAbcPag240SegmentoJ)).Cast<BancoAbcPag240SegmentoJ>();
            var segmentosO = listaDeRegistrosDoArquivoDeRetorno.Where(c => c.GetType() == typeof(BancoAbcPag240SegmentoO)).Cast<BancoAbcPag240SegmentoO>();
            var segmentosN2Darf = listaDeRegistrosDoArquivoDeRetorno.Where(c => c.GetType() == typeof(BancoAbcPag240SegmentoNDarfPix)).Cast<BancoAbcPag240SegmentoNDarfPix>();
            var segmentosGps = listaDeRegistrosDoArquivoDeRetorno.Where(c => c.GetType() == typeof(BancoAbcPag240SegmentoNGpsPix)).Cast<BancoAbcPag240SegmentoNGpsPix>();
            var segmentosGareSp = listaDeRegistrosDoArquivoDeRetorno.Where(c => c.GetType() == typeof(BancoAbcPag240SegmentoNGareSpPix)).Cast<BancoAbcPag240SegmentoNGareSpPix>();

            // Z segments are sorted by sequence number and stored in a list once, so each lookup
            // below returns the Z with the lowest sequence number above the payment's. For
            // example, in batch 1 an A at sequence 3 with Z records at 4 and 7 gets the Z at 4,
            // and an A at 5 gets the Z at 7.
            var segmentosZ = listaDeRegistrosDoArquivoDeRetorno.Where(c => c.GetType() == typeof(BancoAbcPag240SegmentoZ)).Cast<BancoAbcPag240SegmentoZ>().OrderBy(x=>x.NumeroSequencialDoRegistro).ToList();

            // All six loops share this variable, and it changes only when a matching batch header
            // is found. A segment whose batch code has no V030 header keeps the method of the
            // segment processed before it, or the enum's default value if it is the very first.
            var formaDePagamento = default(EnumFormaDePagamento);
            foreach (var segmentoA in segmentosA)
            {
                // Scans the whole record array again for every segment. If several headers share
                // the batch code, FirstOrDefault takes the first one in array order.
                var header = listaDeRegistrosDoArquivoDeRetorno
                    .Where(c => c.GetType() == typeof(BancoAbcPag240HeaderDoLoteV030)).Cast<BancoAbcPag240HeaderDoLoteV030>()
                    .FirstOrDefault(x => x.CodigoDoLote == segmentoA.CodigoDoLote);

                if (header != null)
                {
                    formaDePagamento = (EnumFormaDePagamento) header.FormaDePagamento;
                }
                // This is null when the batch has no Z after this segment, and the authentication
                // then becomes an empty string rather than null.
                var segmentoZ = segmentosZ.FirstOrDefault(x => x.CodigoDoLote == segmentoA.CodigoDoLote && x.NumeroSequencialDoRegistro > segmentoA.NumeroSequencialDoRegistro);
                // Both dates take the A segment's payment date. ContaFavorecido and NumeroDaConta
                // are separate objects that each receive only the bank code. The movement type
                // goes through To<int> before the enum cast, and the occurrence field is passed to
                // ListaDeStringsPorGroupDe with a group size of 2.
                contaCorrente.ListaDePagamentos.Add(new TransacaoDePagamento
                {
                    TipoDeMovimento = (EnumTiposDeMovimentoGenerico) segmentoA.TipoDeMovimento.To<int>(),
                    DataDePagamento = segmentoA.DataDoPagamento,
                    DataDeVencimento = segmentoA.DataDoPagamento,
                    Cedente = new Bancos.EntidadeBancaria {Nome = segmentoA.NomeDoFavorecido},
                    ContaFavorecido = new Bancos.IdentificacaoDaContaCorrente
                    {
                        CodigoDoBanco = segmentoA.CodigoDoBanco
                    },
                    NumeroDaConta = new Bancos.IdentificacaoDaContaCorrente
                    {
                        CodigoDoBanco = segmentoA.CodigoDoBanco
                    },
                    SeuNumero = segmentoA.SeuNumero,
                    ValorDoPagamento = segmentoA.ValorDoPagamento,
                    NossoNumero = segmentoA.NossoNumero,
                    OcorrenciasDeRetorno = segmentoA.Ocorrencias.ListaDeStringsPorGroupDe(2),
                    FormaDePagamento = formaDePagamento,
                    AutenticacaoDoPagamento = segmentoZ?.AutenticacaoEletronicaDoPagamento ?? ""
                });
            }

            // The mapping is the same as for A segments, except that the due date comes from the J
            // segment's own DataDeVencimento.
            foreach (var segmentoJ in segmentosJ)
            {
                var header = listaDeRegistrosDoArquivoDeRetorno
                    .Where(c => c.GetType() == typeof(BancoAbcPag240HeaderDoLoteV030)).Cast<BancoAbcPag240HeaderDoLoteV030>()
                    .FirstOrDefault(x => x.CodigoDoLote == segmentoJ.CodigoDoLote);

                if (header != null)
                {
                    formaDePagamento = (EnumFormaDePagamento) header.FormaDePagamento;
                }
                var segmentoZ = segmentosZ.FirstOrDefault(x => x.CodigoDoLote == segmentoJ.CodigoDoLote && x.NumeroSequencialDoRegistro > segmentoJ.NumeroSequencialDoRegistro);
                contaCorrente.ListaDePagamentos.Add(new TransacaoDePagamento
                {
                    TipoDeMovimento = (EnumTiposDeMovimentoGenerico) segmentoJ.TipoDeMovimento.To<int>(),
                    DataDePagamento = segmentoJ.DataDoPagamento,
                    DataDeVencimento = segmentoJ.DataDeVencimento,
                    Cedente = new Bancos.EntidadeBancaria {Nome = segmentoJ.NomeDoFavorecido},
                    ContaFavorecido = new Bancos.IdentificacaoDaContaCorrente
                    {
                        CodigoDoBanco = segmentoJ.CodigoDoBanco
                    },
                    NumeroDaConta = new Bancos.IdentificacaoDaContaCorrente
                    {
                        CodigoDoBanco = segmentoJ.CodigoDoBanco
                    },
                    SeuNumero = segmentoJ.SeuNumero,
                    ValorDoPagamento = segmentoJ.ValorDoPagamento,
                    NossoNumero = segmentoJ.NossoNumero,
                    OcorrenciasDeRetorno = segmentoJ.Ocorrencias.ListaDeStringsPorGroupDe(2),
                    FormaDePagamento = formaDePagamento,
                    AutenticacaoDoPagamento = segmentoZ?.AutenticacaoEletronicaDoPagamento ?? ""
                });
            }

            // For O segments the payee name comes from NomeDaConcessionariaOuOrgao, the amount
            // from ValorAPagar, the due date from DataDoVencimento, and the occurrences from
            // OcorrenciasDeRetorno.
            foreach (var segmentoO in segmentosO)
            {
                var header = listaDeRegistrosDoArquivoDeRetorno
                    .Where(c => c.GetType() == typeof(BancoAbcPag240HeaderDoLoteV030)).Cast<BancoAbcPag240HeaderDoLoteV030>()
                    .FirstOrDefault(x => x.CodigoDoLote == segmentoO.CodigoDoLote);

                if (header != null)
                {
                    formaDePagamento = (EnumFormaDePagamento) header.FormaDePagamento;
                }
                var segmentoZ = segmentosZ.FirstOrDefault(x => x.CodigoDoLote == segmentoO.CodigoDoLote && x.NumeroSequencialDoRegistro > segmentoO.NumeroSequencialDoRegistro);
                contaCorrente.ListaDePagamentos.Add(new TransacaoDePagamento
                {
                    TipoDeMovimento = (EnumTiposDeMovimentoGenerico) segmentoO.TipoDeMovimento.To<int>(),
                    DataDePagamento = segmentoO.DataDoPagamento,
                    DataDeVencimento = segmentoO.DataDoVencimento,
                    Cedente = new Bancos.EntidadeBancaria {Nome = segmentoO.NomeDaConcessionariaOuOrgao},

                    ContaFavorecido = new Bancos.IdentificacaoDaContaCorrente
                    {
                        CodigoDoBanco = segmentoO.CodigoDoBanco
                    },
                    NumeroDaConta = new Bancos.IdentificacaoDaContaCorrente
                    {
                        CodigoDoBanco = segmentoO.CodigoDoBanco
                    },
                    SeuNumero = segmentoO.SeuNumero,
                    ValorDoPagamento = segmentoO.ValorAPagar,
                    NossoNumero = segmentoO.NossoNumero,
                    OcorrenciasDeRetorno = segmentoO.OcorrenciasDeRetorno.ListaDeStringsPorGroupDe(2),
                    FormaDePagamento = formaDePagamento,
                    AutenticacaoDoPagamento = segmentoZ?.AutenticacaoEletronicaDoPagamento ?? ""
                });
            }

            foreach (var segmentoN2Darf in segmentosN2Darf)
            {
                // N segments also take their payment method from the batch header with the same
                // batch code; the V030 check above reads every batch header, whatever its layout.
                var header = listaDeRegistrosDoArquivoDeRetorno
                    .Where(c => c.GetType() == typeof(BancoAbcPag240HeaderDoLoteV030)).Cast<BancoAbcPag240HeaderDoLoteV030>()
                    .FirstOrDefault(x => x.CodigoDoLote == segmentoN2Darf.CodigoDoLote);

                if (header != null)
                {
                    formaDePagamento = (EnumFormaDePagamento) header.FormaDePagamento;
                }
                var segmentoZ = segmentosZ.FirstOrDefault(x => x.CodigoDoLote == segmentoN2Darf.CodigoDoLote && x.NumeroSequencialDoRegistro > segmentoN2Darf.NumeroSequencialDoRegistro);
                // For N records the movement type is cast directly, without the To<int> step used
                // for A, J and O. Both dates are text parsed by ConverteStringParaData with the
                // pattern "ddMMyyyy": two-digit day, two-digit month, four-digit year. The payee
                // is the taxpayer name.
                contaCorrente.ListaDePagamentos.Add(new TransacaoDePagamento
                {
                    TipoDeMovimento = (EnumTiposDeMovimentoGenerico) segmentoN2Darf.TipoDeMovimento,
                    DataDePagamento = segmentoN2Darf.DataDoPagamento.ConverteStringParaData("ddMMyyyy"),
                    DataDeVencimento = segmentoN2Darf.DataDeVencimento.ConverteStringParaData("ddMMyyyy"),
                    Cedente = new Bancos.EntidadeBancaria {Nome = segmentoN2Darf.NomeContribuinte},
                    ContaFavorecido = new Bancos.IdentificacaoDaContaCorrente
                    {
                        CodigoDoBanco = segmentoN2Darf.CodigoDoBanco
                    },
                    NumeroDaConta = new Bancos.IdentificacaoDaContaCorrente
                    {
                        CodigoDoBanco = segmentoN2Darf.CodigoDoBanco
                    },
                    SeuNumero = segmentoN2Darf.SeuNumero,
                    ValorDoPagamento = segmentoN2Darf.ValorDoPagamento,
                    NossoNumero = segmentoN2Darf.NossoNumero,
                    OcorrenciasDeRetorno = segmentoN2Darf.OcorrenciasDeRetorno.ListaDeStringsPorGroupDe(2),
                    FormaDePagamento = formaDePagamento,
                    AutenticacaoDoPagamento = segmentoZ?.AutenticacaoEletronicaDoPagamento ?? ""
                });
            }

            // GPS records follow the DARF loop, with the same batch header lookup and Z pairing,
            // but their dates and names come from the GPS fields.
            foreach (var segmentoGps in segmentosGps)
            {
                var header = listaDeRegistrosDoArquivoDeRetorno
                    .Where(c => c.GetType() == typeof(BancoAbcPag240HeaderDoLoteV030)).Cast<BancoAbcPag240HeaderDoLoteV030>()
                    .FirstOrDefault(x => x.CodigoDoLote == segmentoGps.CodigoDoLote);

                if (header != null)
                {
                    formaDePagamento = (EnumFormaDePagamento) header.FormaDePagamento;
                }
                var segmentoZ = segmentosZ.FirstOrDefault(x => x.CodigoDoLote == segmentoGps.CodigoDoLote && x.NumeroSequencialDoRegistro > segmentoGps.NumeroSequencialDoRegistro);
                // No due date is assigned here, so DataDeVencimento keeps whatever value a new
                // TransacaoDePagamento starts with.
                contaCorrente.ListaDePagamentos.Add(new TransacaoDePagamento
                {
                    TipoDeMovimento = (EnumTiposDeMovimentoGenerico) segmentoGps.TipoDeMovimento,
                    DataDePagamento = segmentoGps.DataDoPagamento.ConverteStringParaData("ddMMyyyy"),
                    Cedente = new Bancos.EntidadeBancaria {Nome = segmentoGps.NomeContribuinte},
                    ContaFavorecido = new Bancos.IdentificacaoDaContaCorrente
                    {
                        CodigoDoBanco = segmentoGps.CodigoDoBanco
                    },
                    NumeroDaConta = new Bancos.IdentificacaoDaContaCorrente
                    {
                        CodigoDoBanco = segmentoGps.CodigoDoBanco
                    },
                    SeuNumero = segmentoGps.SeuNumero,
                    ValorDoPagamento = segmentoGps.ValorDoPagamento,
                    NossoNumero = segmentoGps.NossoNumero,
                    OcorrenciasDeRetorno = segmentoGps.OcorrenciasDeRetorno.ListaDeStringsPorGroupDe(2),
                    FormaDePagamento = formaDePagamento,
                    AutenticacaoDoPagamento = segmentoZ?.AutenticacaoEletronicaDoPagamento ?? ""
                });
            }

            // GARE SP records are handled like GPS: the same lookups, only the payment date parsed
            // from "ddMMyyyy", and the taxpayer name as the payee.
            foreach (var segmentoGareSp in segmentosGareSp)
            {
                var header = listaDeRegistrosDoArquivoDeRetorno
                    .Where(c => c.GetType() == typeof(BancoAbcPag240HeaderDoLoteV030)).Cast<BancoAbcPag240HeaderDoLoteV030>()
                    .FirstOrDefault(x => x.CodigoDoLote == segmentoGareSp.CodigoDoLote);

                if (header != null)
                {
                    formaDePagamento = (EnumFormaDePagamento) header.FormaDePagamento;
                }
                var segmentoZ = segmentosZ.FirstOrDefault(x => x.CodigoDoLote == segmentoGareSp.CodigoDoLote && x.NumeroSequencialDoRegistro > segmentoGareSp.NumeroSequencialDoRegistro);
                contaCorrente.ListaDePagamentos.Add(new TransacaoDePagamento
                {
                    TipoDeMovimento = (EnumTiposDeMovimentoGenerico) segmentoGareSp.TipoDeMovimento,
                    DataDePagamento = segmentoGareSp.DataDoPagamento.ConverteStringParaData("ddMMyyyy"),
                    Cedente = new Bancos.EntidadeBancaria {Nome = segmentoGareSp.NomeContribuinte},
                    ContaFavorecido = new Bancos.IdentificacaoDaContaCorrente
                    {
                        CodigoDoBanco = segmentoGareSp.CodigoDoBanco
                    },
                    NumeroDaConta = new Bancos.IdentificacaoDaContaCorrente
                    {
                        CodigoDoBanco = segmentoGareSp.CodigoDoBanco
                    },
                    SeuNumero = segmentoGareSp.SeuNumero,
                    ValorDoPagamento = segmentoGareSp.ValorDoPagamento,
                    NossoNumero = segmentoGareSp.NossoNumero,
                    OcorrenciasDeRetorno = segmentoGareSp.OcorrenciasDeRetorno.ListaDeStringsPorGroupDe(2),
                    FormaDePagamento = formaDePagamento,
                    AutenticacaoDoPagamento = segmentoZ?.AutenticacaoEletronicaDoPagamento ?? ""
                });
            }

        }

        /// <summary>
        /// SingleOrDefault returns null when the array holds no record of exactly this type, and
        /// throws InvalidOperationException when it holds more than one. A file with two plain file
        /// headers therefore fails the whole conversion.
        /// </summary>
        private static BancoAbcPag240HeaderArquivo BuscaHeaderDoArquivo(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            var headerDoArquivo = listaDeRegistrosDoArquivoDeRetorno
                .Where(c => c.GetType() == typeof(BancoAbcPag240HeaderArquivo)).Cast<BancoAbcPag240HeaderArquivo>()
                .SingleOrDefault();
            return headerDoArquivo;
        }

        /// <summary>
        /// A null header leaves the account data untouched and is not treated as an error.
        /// </summary>
        private static void PreencheHeader(BancoAbcPag240HeaderArquivo headerDoArquivo, ContaCorrente contaCorrente)
        {
            if (headerDoArquivo == null) return;
            contaCorrente.NumeroDaConta.CodigoDoBanco = headerDoArquivo.CodigoDoBanco;
            // The inscription type is turned into an int with To<int> and then cast to the generic
            // enum, so the enum values have to line up with the numeric codes in the file.
            contaCorrente.Sacado.TipoDeInscricao =
                (Bancos.EnumTipoDeInscricaoGenerico) headerDoArquivo.TipoDaInscricaoDaEmpresa.To<int>();
            contaCorrente.Sacado.CnpjCpf = headerDoArquivo.NumeroDaInscricaoDaEmpresa;
            contaCorrente.Sacado.Nome = headerDoArquivo.NomeDaEmpresa;
            contaCorrente.NumeroDaConta.NumeroDaAgencia = headerDoArquivo.Agencia;
            contaCorrente.NumeroDaConta.NumeroDaConta = headerDoArquivo.Conta;
            // The single combined check digit for agency and account is stored as the account's
            // check digit.
            contaCorrente.NumeroDaConta.DigitoVerificadorDaConta = headerDoArquivo.DigitoAgenciaEConta;
            // The file's remessa/retorno code is converted with To<int> before it is stored as the
            // origin code.
            contaCorrente.CodigoDeOrigemDoArquivo = headerDoArquivo.CodigoDoArquivoRemessaRetorno.To<int>();
        }
    }
}
