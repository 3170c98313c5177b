/*
 * Turns the lines of a CNAB 240 payment return file into a ContaCorrente that carries the
 * company's account data and a list of TransacaoDePagamento. A FileHelpers MultiRecordEngine reads
 * the file and, for each line, calls RecordSelector, which picks a record type from the bank code,
 * the record type at index 7, the operation and layout version of lot headers, and the segment
 * letter at index 13. ConvertaListaDeRegistrosEmContaCorrente then numbers the payment and Z
 * segments in file order, writing into their Sequencia properties. The Detalhe methods depend on
 * those numbers to pair each payment segment with the Z segment that follows it, so numbering must
 * come first. Each payment also takes its payment form from the lot header that shares its
 * CodigoDoLote.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Pagamento.BancoIndustrial.Cnab240.Registros;
using MeldeVel.Infra.Arquivos.Pagamento.BancoIndustrial.Cnab240.Registros.Lote1;
using MeldeVel.Infra.Arquivos.Pagamento.BancoIndustrial.Cnab240.Registros.Lote2;
using MeldeVel.Infra.Arquivos.Pagamento.BancoIndustrial.Cnab240.Registros.Lote3;
using MeldeVel.Infra.Arquivos.Pagamento.BancoIndustrial.Cnab240.Registros.Lote4;
using MeldeVel.Infra.Arquivos.Pagamento.DDAs.CNAB240.Registros;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;
using MeldeVel.Infra.Arquivos.Pagamento.Febraban;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;
using EnumFormaDePagamento = MeldeVel.Infra.Arquivos.Pagamento.CNAB240.EnumFormaDePagamento;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoIndustrial.Cnab240
{
    /// <summary>
    /// Fills two hooks of BaseLeitorDeArquivosDeRetorno: building the FileHelpers engine and
    /// converting the parsed records. Both hooks share the record classes listed in the engine.
    /// </summary>
    public class RetornoIndustrialCnab240 : BaseLeitorDeArquivosDeRetorno
    {
        /// <summary>
        /// Searched in upper case within the 79 characters that start at index 131 of a J52 line,
        /// so "pix" and "Pix" match as well; this check alone separates Industrial240SegmentoJ52Pix
        /// from Industrial240SegmentoJ52.
        /// </summary>
        private const string TipoDePagamentoPix = "PIX";

        /// <summary>
        /// Sets LayoutBancario to the layout class that goes with these record types.
        /// </summary>
        public RetornoIndustrialCnab240()
        {
            LayoutBancario = new IndustrialCnab240Layout();
        }

        /// <summary>
        /// FileHelpers parses a line only into a type listed here, so any type that RecordSelector
        /// can return needs a place in this list before its lines can be read.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            return new MultiRecordEngine(
                new RecordTypeSelector(RecordSelector),
                typeof(Industrial240HeaderArquivo),
                typeof(Industrial240TrailerDoArquivo),
                typeof(Industrial240TrailerDoLote),
                typeof(Industrial240HeaderDoLoteV040),
                typeof(Industrial240HeaderDoLoteV046),
                typeof(Industrial240HeaderDoLoteV012),
                typeof(DdaRegistroHeaderLote),
                typeof(Industrial240SegmentoA),
                typeof(Industrial240SegmentoB),
                typeof(Industrial240SegmentoC),
                typeof(Industrial240SegmentoJ),
                typeof(Industrial240SegmentoJ52),
                typeof(Industrial240SegmentoJ52Pix),
                typeof(Industrial240SegmentoO),
                typeof(Industrial240SegmentoW),
                typeof(Industrial240SegmentoN1Gps),
                typeof(Industrial240SegmentoN2Darf),
                typeof(Industrial240SegmentoN3DarfSimples),
                typeof(Industrial240SegmentoN4GareSp),
                typeof(Industrial240SegmentoZ));
        }

        /// <summary>
        /// Tries headers, then detail segments, then trailers, and stops at the first match.
        /// Headers come first because the file header test looks only at the bank code and the
        /// zeros after it. A line that fits none of the three groups stops the whole read with an
        /// exception that quotes the line.
        /// </summary>
        private Type RecordSelector(MultiRecordEngine engine, string recordString)
        {
            if (ValidaHeaders(recordString, out var type)) return type;
            if (ValidaDetalhes(recordString, out var type1)) return type1;
            if (ValidaTrailer(recordString, out var recordSelector1)) return recordSelector1;
            // The message puts the offending line in brackets, so the exception names the exact
            // line that matched no record type.
            throw new Exception(
                $"Layout não identificado ou não suportado pelo sistema\n" +
                $"Não foi possível identificar o registro do arquivo para a linha [{recordString}]");
        }

        /// <summary>
        /// Lot headers are told apart by the two characters at index 7 (record type 1 plus the
        /// operation letter) and by the three-digit layout version at index 13. For example, a line
        /// with "1C" at index 7 and "046" at index 13 maps to Industrial240HeaderDoLoteV046.
        /// Substring throws on a line shorter than 16 characters.
        /// </summary>
        private bool ValidaHeaders(string recordString, out Type type)
        {
            if (SeForHeaderDoArquivo(recordString))
            {
                type = typeof(Industrial240HeaderArquivo);
                return true;
            }

            // Version 012 lot headers introduce the tax lots whose N segments are later matched
            // against this header.
            if (SeForHeaderDoLoteV012(recordString))
            {
                type = typeof(Industrial240HeaderDoLoteV012);
                return true;
            }

            // PadLeft turns "22" into "022", so the test needs operation "I" and version "022".
            if (SeForHeaderDoLoteDda(recordString))
            {
                type = typeof(DdaRegistroHeaderLote);
                return true;
            }

            // PadLeft turns "40" into "040". This header serves the J and O segment lots.
            if (SeForHeaderDoLoteV040(recordString))
            {
                type = typeof(Industrial240HeaderDoLoteV040);
                return true;
            }

            // "046".PadLeft(3, '0') stays "046". This header serves the A segment lots.
            if (SeForHeaderDoLoteV046(recordString))
            {
                type = typeof(Industrial240HeaderDoLoteV046);
                return true;
            }

            // The null type goes out only together with false, and RecordSelector reads it only
            // after a true result.
            type = null!;
            return false;
        }

        /// <summary>
        /// Both trailer tests need the bank code in the first three characters. The record type at
        /// index 7 tells them apart: 5 marks a lot trailer and 9 the file trailer.
        /// </summary>
        private bool ValidaTrailer(string recordString, out Type recordSelector1)
        {
            if (SeForTrailerDoLote(recordString))
            {
                recordSelector1 = typeof(Industrial240TrailerDoLote);
                return true;
            }

            if (SeForTrailerDoLoteDda(recordString))
            {
                recordSelector1 = typeof(DdaRegistroTrailerLote);
                return true;
            }

            if (SeForTrailerDoArquivo(recordString))
            {
                recordSelector1 = typeof(Industrial240TrailerDoArquivo);
                return true;
            }

            recordSelector1 = null!;
            return false;
        }

        /// <summary>
        /// Every test here requires a detail record (bank code plus "3" at index 7), and the letter
        /// at index 13 then picks the segment. J lines are split further by the "52" at index 17
        /// and the PIX text. N lines are split by tax code. An N line whose tax code is not listed
        /// here fits no detail type.
        /// </summary>
        private bool ValidaDetalhes(string recordString, out Type type1)
        {
            if (SeforSegmentoA(recordString))
            {
                type1 = typeof(Industrial240SegmentoA);
                return true;
            }

            if (SeForSegmentoB(recordString))
            {
                type1 = typeof(Industrial240SegmentoB);
                return true;
            }

            // A J line with "52" at index 17 fails this test and goes on to the two J52 checks
            // below.
            if (SeForSegmentoJ(recordString))
            {
                type1 = typeof(Industrial240SegmentoJ);
                return true;
            }

            // The PIX and non-PIX J52 tests negate each other on the same text, so a J52 line
            // matches exactly one of them whatever order they run in.
            if (SeForSegmentoJ52Pix(recordString))
            {
                type1 = typeof(Industrial240SegmentoJ52Pix);
                return true;
            }

            if (SeForSegmentoJ52(recordString))
            {
                type1 = typeof(Industrial240SegmentoJ52);
                return true;
            }

            if (SeForSegmentoO(recordString))
            {
                type1 = typeof(Industrial240SegmentoO);
                return true;
            }

            if (SeForSegmentoC(recordString))
            {
                type1 = typeof(Industrial240SegmentoC);
                return true;
            }

            if (SeForSegmentoW(recordString))
            {
                type1 = typeof(Industrial240SegmentoW);
                return true;
            }

            // Each call compares the two characters at index 132 with the given tax codes. GPS is
            // tested first, then DARF, then the GARE-SP group.
            if (SeForSegmentoNDoTributo(recordString, EnumTributoFebraban.TributoGps))
            {
                type1 = typeof(Industrial240SegmentoN1Gps);
                return true;
            }

            if (SeForSegmentoNDoTributo(recordString, EnumTributoFebraban.TributoDarfNormal))
            {
                type1 = typeof(Industrial240SegmentoN2Darf);
                return true;
            }

            // The three GARE-SP tax codes all map to one record type,
            // Industrial240SegmentoN4GareSp.
            if (SeForSegmentoNDoTributo(recordString, EnumTributoFebraban.TributoGareSpIcms,
                    EnumTributoFebraban.TributoGareSpDr, EnumTributoFebraban.TributoGareSpItcmd))
            {
                type1 = typeof(Industrial240SegmentoN4GareSp);
                return true;
            }

            if (SeForSegmentoZ(recordString))
            {
                type1 = typeof(Industrial240SegmentoZ);
                return true;
            }

            type1 = null!;
            return false;
        }

        /// <summary>
        /// In CNAB 240 the bank code fills positions 1–3, the lot number fills 4–7 and the record
        /// type fills 8. A file header therefore starts with the bank code, lot 0000 and record
        /// type 0.
        /// </summary>
        private bool SeForHeaderDoArquivo(string recordString)
        {
            return recordString.StartsWith(ContaCorrente.CodigoDoBanco + "00000");
        }

        /// <summary>
        /// Needs record type 1 with operation C at index 7 and layout "012" at index 13.
        /// </summary>
        private bool SeForHeaderDoLoteV012(string recordString)
        {
            return recordString.Substring(7, 2) == "1C" &&
                   recordString.Substring(13, 3) == "012".PadLeft(3, '0');
        }

        private bool SeForHeaderDoLoteDda(string recordString)
        {
            return recordString.Substring(7, 2) == "1I" && recordString.Substring(13, 3) == "22".PadLeft(3, '0');
        }

        /// <summary>
        /// Needs record type 1 with operation C and layout "040"; it differs from V012 and V046
        /// only in the version characters.
        /// </summary>
        private bool SeForHeaderDoLoteV040(string recordString)
        {
            return recordString.Substring(7, 2) == "1C" &&
                   recordString.Substring(13, 3) == "40".PadLeft(3, '0');
        }

        /// <summary>
        /// Needs record type 1 with operation C and layout "046".
        /// </summary>
        private bool SeForHeaderDoLoteV046(string recordString)
        {
            return recordString.Substring(7, 2) == "1C" &&
                   recordString.Substring(13, 3) == "046".PadLeft(3, '0');
        }

        /// <summary>
        /// Each single-letter segment test reads one character at index 13 (position 14 in the
        /// file), after the detail-record check has passed.
        /// </summary>
        private bool SeforSegmentoA(string recordString)
        {
            return SeForTipoDeRegistroDetalhe(recordString) &&
                   recordString.Substring(13, 1) == "A";
        }

        private bool SeForSegmentoB(string recordString)
        {
            return SeForTipoDeRegistroDetalhe(recordString) &&
                   recordString.Substring(13, 1) == "B";
        }

        /// <summary>
        /// Plain J segment: letter J, with anything but "52" at index 17.
        /// </summary>
        private bool SeForSegmentoJ(string recordString)
        {
            return SeForTipoDeRegistroDetalhe(recordString) &&
                   recordString.Substring(13, 1) == "J" &&
                   recordString.Substring(17, 2) != "52";
        }

        /// <summary>
        /// A J52 line needs at least 210 characters, because the text examined runs from index 131
        /// through index 209.
        /// </summary>
        private bool SeForSegmentoJ52(string recordString)
        {
            return SeForTipoDeRegistroDetalhe(recordString) &&
                   recordString.Substring(13, 1) == "J" &&
                   recordString.Substring(17, 2) == "52" &&
                   !recordString.Substring(131, 79).ToUpper().Contains(TipoDePagamentoPix);
        }

        /// <summary>
        /// Same as the J52 test, but requires the PIX text in that range.
        /// </summary>
        private bool SeForSegmentoJ52Pix(string recordString)
        {
            return SeForTipoDeRegistroDetalhe(recordString) &&
                   recordString.Substring(13, 1) == "J" &&
                   recordString.Substring(17, 2) == "52" &&
                   recordString.Substring(131, 79).ToUpper().Contains(TipoDePagamentoPix);
        }

        private bool SeForSegmentoO(string recordString)
        {
            return SeForTipoDeRegistroDetalhe(recordString) &&
                   recordString.Substring(13, 1) == "O";
        }

        private bool SeForSegmentoC(string recordString)
        {
            return SeForTipoDeRegistroDetalhe(recordString) &&
                   recordString.Substring(13, 1) == "C";
        }

        private bool SeForSegmentoW(string recordString)
        {
            return SeForTipoDeRegistroDetalhe(recordString) &&
                   recordString.Substring(13, 1) == "W";
        }

        /// <summary>
        /// Tax segments N are told apart by the two-digit tax code at columns 132-133.
        /// </summary>
        private bool SeForSegmentoNDoTributo(string recordString, params EnumTributoFebraban[] tributos)
        {
            // Each tax enum value is converted to int and formatted with two digits, so a value of
            // 2 becomes "02" and matches "02" at index 132. Any one of the given codes is enough.
            return SeForTipoDeRegistroDetalhe(recordString) && recordString.Substring(13, 1) == "N" &&
                   tributos.Any(tributo => recordString.Substring(132, 2) == tributo.To<int>().ToString("00"));
        }

        private bool SeForSegmentoZ(string recordString)
        {
            return SeForTipoDeRegistroDetalhe(recordString) &&
                   recordString.Substring(13, 1) == "Z";
        }

        /// <summary>
        /// Shared by every segment test: the bank code prefix and record type 3 at index 7 mark a
        /// detail line.
        /// </summary>
        private bool SeForTipoDeRegistroDetalhe(string recordString)
        {
            return recordString.StartsWith(ContaCorrente.CodigoDoBanco) && recordString.Substring(7, 1) == "3";
        }

        /// <summary>
        /// Matches any line with the bank code and record type 5 at index 7; nothing else in the
        /// line is checked.
        /// </summary>
        private bool SeForTrailerDoLote(string recordString)
        {
            return recordString.Substring(0, 3) == ContaCorrente.CodigoDoBanco && recordString.Substring(7, 1) == "5";
        }

        /// <summary>
        /// Adds one condition to the lot trailer test: the character at index 59 must be a space.
        /// </summary>
        private bool SeForTrailerDoLoteDda(string recordString)
        {
            return recordString.Substring(0, 3) == ContaCorrente.CodigoDoBanco && recordString.Substring(7, 1) == "5" &&
                   recordString.Substring(59, 1).Equals(" ");
        }

        /// <summary>
        /// With a null bank code the prefix becomes "", and StartsWith("") is true for any line.
        /// Contains("9") on a one-character substring is the same as comparing it to "9".
        /// </summary>
        private bool SeForTrailerDoArquivo(string recordString)
        {
            return recordString.StartsWith(ContaCorrente.CodigoDoBanco ?? "") && recordString.Substring(7, 1).Contains("9");
        }

        /// <summary>
        /// Works in three steps: number the segments, copy the file header into the account, then
        /// build the payments. The numbering loop writes into the parsed records themselves, and
        /// the pairing of payment and Z segments in PreenchePagamentos reads those numbers back.
        /// </summary>
        protected override ContaCorrente ConvertaListaDeRegistrosEmContaCorrente(
            object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            var contaCorrente = new ContaCorrente();
            // The header is null when the file has none, and PreencheHeader then does nothing.
            var headerDoArquivo = BuscaHeaderDoArquivo(listaDeRegistrosDoArquivoDeRetorno);

            // One counter is shared by the A, J, O, N1, N2, N4 and Z segments, in file order. Example:
            // A, B, Z, A, Z yields A=1, Z=2, A=3, Z=4. B, C, J52 and W lines are not numbered and
            // keep the sequence read from the file.
            var sequenciaProximosegmentoTipoA = 1;
            // Record types not named in the switch (headers, trailers, B, C, J52, W) fall through
            // with no default and keep whatever Sequencia they were read with.
            foreach (var registroDoArquivoDeRetorno in listaDeRegistrosDoArquivoDeRetorno)
            {
                switch (registroDoArquivoDeRetorno)
                {
                    case Industrial240SegmentoA segmentoA:
                        segmentoA.Sequencia = sequenciaProximosegmentoTipoA;
                        sequenciaProximosegmentoTipoA++;
                        break;
                    case Industrial240SegmentoJ segmentoJ:
                        segmentoJ.Sequencia = sequenciaProximosegmentoTipoA;
                        sequenciaProximosegmentoTipoA++;
                        break;
                    case Industrial240SegmentoO segmentoO:
                        segmentoO.Sequencia = sequenciaProximosegmentoTipoA;
                        sequenciaProximosegmentoTipoA++;
                        break;
                    case Industrial240SegmentoN1Gps segmentoN1:
                        segmentoN1.Sequencia = sequenciaProximosegmentoTipoA;
                        sequenciaProximosegmentoTipoA++;
                        break;
                    case Industrial240SegmentoN2Darf segmentoN2:
                        segmentoN2.Sequencia = sequenciaProximosegmentoTipoA;
                        sequenciaProximosegmentoTipoA++;
                        break;
                    case Industrial240SegmentoN4GareSp segmentoN4:
                        segmentoN4.Sequencia = sequenciaProximosegmentoTipoA;
                        sequenciaProximosegmentoTipoA++;
                        break;
                    case Industrial240SegmentoZ segmentoZ:
                        segmentoZ.Sequencia = sequenciaProximosegmentoTipoA;
                        sequenciaProximosegmentoTipoA++;
                        break;
                }
            }


            // PreenchePagamentos has to run after the loop above, because it pairs segments by the
            // Sequencia values that the loop assigns.
            PreencheHeader(headerDoArquivo, contaCorrente);
            PreenchePagamentos(listaDeRegistrosDoArquivoDeRetorno, contaCorrente);
            return contaCorrente;
        }

        /// <summary>
        /// Splits the parsed records into one list per segment kind and per lot header version,
        /// then builds the payments kind by kind.
        /// </summary>
        private void PreenchePagamentos(object[] listaDeRegistrosDoArquivoDeRetorno, ContaCorrente contaCorrente)
        {
            // The filters compare exact runtime types, so a record of a derived class does not
            // land in its base class's list.
            var segmentosA = listaDeRegistrosDoArquivoDeRetorno
                .Where(c => c.GetType() == typeof(Industrial240SegmentoA)).Cast<Industrial240SegmentoA>().ToList();
            var segmentosJ = listaDeRegistrosDoArquivoDeRetorno
                .Where(c => c.GetType() == typeof(Industrial240SegmentoJ)).Cast<Industrial240SegmentoJ>().ToList();
            var segmentosO = listaDeRegistrosDoArquivoDeRetorno
                .Where(c => c.GetType() == typeof(Industrial240SegmentoO)).Cast<Industrial240SegmentoO>().ToList();
            var segmentosOps = listaDeRegistrosDoArquivoDeRetorno
                .Where(c => c.GetType() == typeof(Industrial240SegmentoN2Darf)).Cast<Industrial240SegmentoN2Darf>()
                .ToList();
            var segmentosOpsN1 = listaDeRegistrosDoArquivoDeRetorno
                .Where(c => c.GetType() == typeof(Industrial240SegmentoN1Gps)).Cast<Industrial240SegmentoN1Gps>()
                .ToList();
            var segmentosN4 = listaDeRegistrosDoArquivoDeRetorno
                .Where(c => c.GetType() == typeof(Industrial240SegmentoN4GareSp)).Cast<Industrial240SegmentoN4GareSp>()
                .ToList();
            // Z segments are sorted by their record number. When several Z segments qualify for
            // one payment, FirstOrDefault in the Detalhe methods picks the one with the lowest
            // number.
            var segmentosZ = listaDeRegistrosDoArquivoDeRetorno
                .Where(c => c.GetType() == typeof(Industrial240SegmentoZ)).Cast<Industrial240SegmentoZ>()
                .OrderBy(x => x.NumeroSequencialDoRegistro)
                .ToList();
            // One list per lot header version: A segments look up V046, J and O segments look up
            // V040, and tax segments look up V012.
            var listaHeaderLotev046 = listaDeRegistrosDoArquivoDeRetorno
                .Where(c => c.GetType() == typeof(Industrial240HeaderDoLoteV046)).Cast<Industrial240HeaderDoLoteV046>()
                .ToList();
            var listaHeaderLotev040 = listaDeRegistrosDoArquivoDeRetorno
                .Where(c => c.GetType() == typeof(Industrial240HeaderDoLoteV040)).Cast<Industrial240HeaderDoLoteV040>()
                .ToList();
            var listaHeaderLotev012 = listaDeRegistrosDoArquivoDeRetorno
                .Where(c => c.GetType() == typeof(Industrial240HeaderDoLoteV012)).Cast<Industrial240HeaderDoLoteV012>()
                .ToList();

            // Payments are appended in this fixed order of kinds, so ListaDePagamentos holds all A
            // payments, then J, O, N1, N2 and N4, and is not in file order.
            DetalheSegmentoA(contaCorrente, segmentosA, segmentosZ, listaHeaderLotev046);
            DetalheSegmentoJ(contaCorrente, segmentosJ, segmentosZ, listaHeaderLotev040);
            DetalhesDeRegistroO(contaCorrente, segmentosO, segmentosZ, listaHeaderLotev040);
            DetalhesDeRegistroN1(contaCorrente, segmentosOpsN1, segmentosZ, listaHeaderLotev012);
            DetalhesDeRegistroN2(contaCorrente, segmentosOps, segmentosZ, listaHeaderLotev012);
            DetalhesDeRegistroN4(contaCorrente, segmentosN4, segmentosZ, listaHeaderLotev012);
        }

        /// <summary>
        /// Builds one payment per A segment. Authentication data comes from the Z segment that
        /// falls between this A and the next A, and the payment form comes from the V046 header of
        /// the same lot.
        /// </summary>
        private static void DetalheSegmentoA(ContaCorrente contaCorrente,
            List<Industrial240SegmentoA> segmentosA,
            List<Industrial240SegmentoZ> segmentosZ,
            List<Industrial240HeaderDoLoteV046> headLotev046)
        {
            foreach (var segmentoA in segmentosA)
            {
                // With no V046 header for the lot, head46 is null and FormaDePagamento becomes
                // enum value 0.
                var head46 =
                    headLotev046.FirstOrDefault(x => x.CodigoDoLote == segmentoA.CodigoDoLote);
                // Sequencia grows in file order, so the first A with a higher number is the next A
                // in the file. When there is none, the bound is 0, which means "no upper limit".
                var proximoSegmentoA =
                    segmentosA.FirstOrDefault(l => l.Sequencia > segmentoA.Sequencia);
                var sequenciaProximoSegmentoA = proximoSegmentoA?.Sequencia ?? 0;
                // Worked example: with A=1, Z=2, A=3, Z=4 in one lot, A1 has the bound 3 and picks
                // Z2 (2 > 1 and 2 < 3). A3 has no later A, so its bound is 0 and it picks Z4. When
                // no Z qualifies, both authentication fields are set to empty strings.
                var contabancaria =
                    segmentosZ.FirstOrDefault(z =>
                        z.CodigoDoLote == segmentoA.CodigoDoLote && z.Sequencia > segmentoA.Sequencia &&
                        ((decimal)z.Sequencia < sequenciaProximoSegmentoA ||
                         sequenciaProximoSegmentoA == 0));

                var lista = contaCorrente.ListaDePagamentos;
                // Both DataDePagamento and DataDeVencimento are read from
                // segmentoA.DataDoPagamento. The occurrence field goes through
                // ListaDeStringsPorGroupDe(2).
                var transacaoDePagamento = new TransacaoDePagamento
                {
                    TipoDeMovimento = (EnumTiposDeMovimentoGenerico)segmentoA.TipoDeMovimento.To<int>(),
                    DataDePagamento = segmentoA.DataDoPagamento.ConverteStringParaData("ddMMyyyy"),
                    DataDeVencimento = segmentoA.DataDoPagamento.ConverteStringParaData("ddMMyyyy"),
                    Cedente = new EntidadeBancaria {Nome = segmentoA.NomeDoFavorecido},
                    ContaFavorecido = new IdentificacaoDaContaCorrente {CodigoDoBanco = segmentoA.CodigoDoBanco},
                    NumeroDaConta = new IdentificacaoDaContaCorrente {CodigoDoBanco = segmentoA.CodigoDoBanco},
                    SeuNumero = segmentoA.SeuNumero,
                    ValorDoPagamento = segmentoA.ValorDoPagamento,
                    NossoNumero = segmentoA.NossoNumero,
                    OcorrenciasDeRetorno = segmentoA.Ocorrencias.ListaDeStringsPorGroupDe(2),
                    FormaDePagamento = (EnumFormaDePagamento)(head46?.FormaDePagamento ?? 0),
                    AutenticacaoDoPagamento = contabancaria?.AutenticacaoEletronicaDoPagamento ?? string.Empty,
                    ProtocoloDoPagamento = contabancaria?.AutenticacaoBancariaProtocolo ?? string.Empty
                };
                lista.Add(transacaoDePagamento);
            }
        }

        /// <summary>
        /// Same pairing as DetalheSegmentoA, applied to J segments. Here the bound is the next J
        /// segment, and the payment form comes from the V040 header of the lot.
        /// </summary>
        private static void DetalheSegmentoJ(ContaCorrente contaCorrente,
            List<Industrial240SegmentoJ> segmentosJ,
            List<Industrial240SegmentoZ> segmentosZ,
            List<Industrial240HeaderDoLoteV040> headLotev040)
        {
            foreach (var segmentoJ in segmentosJ)
            {
                // With no V040 header for the lot, FormaDePagamento falls back to enum value 0.
                var head40 =
                    headLotev040.FirstOrDefault(x => x.CodigoDoLote == segmentoJ.CodigoDoLote);

                var proximoSegmentoJ =
                    segmentosJ.FirstOrDefault(l => l.Sequencia > segmentoJ.Sequencia);
                var sequenciaProximoSegmentoJ = proximoSegmentoJ?.Sequencia ?? 0;

                // The Z segment must belong to the same lot, come after this J and come before the
                // next J. After the last J, any later Z in the lot qualifies.
                var contabancaria =
                    segmentosZ.FirstOrDefault(z =>
                        z.CodigoDoLote == segmentoJ.CodigoDoLote && z.Sequencia > segmentoJ.Sequencia &&
                        ((decimal)z.Sequencia < sequenciaProximoSegmentoJ ||
                         sequenciaProximoSegmentoJ == 0));

                var lista = contaCorrente.ListaDePagamentos;
                // Unlike segment A, the due date is taken from the segment's own DataDeVencimento
                // field.
                var transacaoDePagamento = new TransacaoDePagamento
                {
                    TipoDeMovimento = (EnumTiposDeMovimentoGenerico)segmentoJ.TipoDeMovimento.To<int>(),
                    DataDePagamento = segmentoJ.DataDoPagamento.ConverteStringParaData("ddMMyyyy"),
                    DataDeVencimento = segmentoJ.DataDeVencimento.ConverteStringParaData("ddMMyyyy"),
                    Cedente = new EntidadeBancaria {Nome = segmentoJ.NomeDoFavorecido},
                    ContaFavorecido = new IdentificacaoDaContaCorrente {CodigoDoBanco = segmentoJ.CodigoDoBanco},
                    NumeroDaConta = new IdentificacaoDaContaCorrente {CodigoDoBanco = segmentoJ.CodigoDoBanco},
                    SeuNumero = segmentoJ.SeuNumero,
                    ValorDoPagamento = segmentoJ.ValorDoPagamento,
                    NossoNumero = segmentoJ.NossoNumero,
                    OcorrenciasDeRetorno = segmentoJ.Ocorrencias.ListaDeStringsPorGroupDe(2),
                    FormaDePagamento = (EnumFormaDePagamento)(head40?.FormaDePagamento ?? 0),
                    AutenticacaoDoPagamento = contabancaria?.AutenticacaoEletronicaDoPagamento ?? string.Empty,
                    ProtocoloDoPagamento = contabancaria?.AutenticacaoBancariaProtocolo ?? string.Empty
                };
                lista.Add(transacaoDePagamento);
            }
        }

        /// <summary>
        /// Same pairing for O segments. They share the V040 header list with the J segments.
        /// </summary>
        private static void DetalhesDeRegistroO(ContaCorrente contaCorrente,
            List<Industrial240SegmentoO> segmentosO,
            List<Industrial240SegmentoZ> segmentosZ,
            List<Industrial240HeaderDoLoteV040> headLotev040)
        {
            foreach (var segmentoO in segmentosO)
            {
                var head40 =
                    headLotev040.FirstOrDefault(x => x.CodigoDoLote == segmentoO.CodigoDoLote);

                var proximoSegmentoO =
                    segmentosO.FirstOrDefault(l => l.Sequencia > segmentoO.Sequencia);
                var sequenciaProximoSegmentoO = proximoSegmentoO?.Sequencia ?? 0;

                var contabancaria =
                    segmentosZ.FirstOrDefault(z =>
                        z.CodigoDoLote == segmentoO.CodigoDoLote && z.Sequencia > segmentoO.Sequencia &&
                        ((decimal)z.Sequencia < sequenciaProximoSegmentoO ||
                         sequenciaProximoSegmentoO == 0));

                var lista = contaCorrente.ListaDePagamentos;
                // Payee, document numbers and amount come from the O segment's own fields:
                // NomeDaConcessionariaOuOrgao, the two document numbers and ValorAPagar.
                var transacaoDePagamento = new TransacaoDePagamento
                {
                    TipoDeMovimento = (EnumTiposDeMovimentoGenerico)segmentoO.TipoDeMovimento.To<int>(),
                    DataDePagamento = segmentoO.DataDoPagamento.ConverteStringParaData("ddMMyyyy"),
                    DataDeVencimento = segmentoO.DataDoVencimento.ConverteStringParaData("ddMMyyyy"),
                    Cedente = new EntidadeBancaria {Nome = segmentoO.NomeDaConcessionariaOuOrgao},
                    ContaFavorecido = new IdentificacaoDaContaCorrente {CodigoDoBanco = segmentoO.CodigoDoBanco},
                    NumeroDaConta = new IdentificacaoDaContaCorrente {CodigoDoBanco = segmentoO.CodigoDoBanco},
                    SeuNumero = segmentoO.NumeroDocAtribuidoPelaEmpresa,
                    ValorDoPagamento = segmentoO.ValorAPagar,
                    NossoNumero = segmentoO.NumeroaDocAtribuidoPeloBanco,
                    OcorrenciasDeRetorno = segmentoO.OcorrenciasDeRetorno.ListaDeStringsPorGroupDe(2),
                    FormaDePagamento = (EnumFormaDePagamento)(head40?.FormaDePagamento ?? 0),
                    AutenticacaoDoPagamento = contabancaria?.AutenticacaoEletronicaDoPagamento ?? string.Empty,
                    ProtocoloDoPagamento = contabancaria?.AutenticacaoBancariaProtocolo ?? string.Empty
                };
                lista.Add(transacaoDePagamento);
            }
        }

        /// <summary>
        /// Same pairing for N segments of type GPS, bounded by the next GPS segment, with the
        /// payment form taken from the V012 header of the lot.
        /// </summary>
        private void DetalhesDeRegistroN1(ContaCorrente contaCorrente,
            List<Industrial240SegmentoN1Gps> segmentosN1Gps,
            List<Industrial240SegmentoZ> segmentosZ,
            List<Industrial240HeaderDoLoteV012> headLotev012)
        {
            foreach (var segmentoN in segmentosN1Gps)
            {
                var head12 =
                    headLotev012.FirstOrDefault(x => x.CodigoDoLote == segmentoN.CodigoDoLote);

                var proximoSegmentoN =
                    segmentosN1Gps.FirstOrDefault(l => l.Sequencia > segmentoN.Sequencia);
                var sequenciaProximosegmentoN = proximoSegmentoN?.Sequencia ?? 0;

                var contabancaria =
                    segmentosZ.FirstOrDefault(z =>
                        z.CodigoDoLote == segmentoN.CodigoDoLote && z.Sequencia > segmentoN.Sequencia &&
                        ((decimal)z.Sequencia < sequenciaProximosegmentoN ||
                         sequenciaProximosegmentoN == 0));

                var lista = contaCorrente.ListaDePagamentos;
                // Only this method sets TipoDePagamento to Tributos and
                // CodigoDeInstrucaoDeMovimento. Both AutenticacaoDoPagamento and
                // ProtocoloDoPagamento are filled from the Z segment's
                // AutenticacaoBancariaProtocolo. TrimStart drops leading zeros, so "000123"
                // becomes "123" and "0000" becomes "". ContaFavorecido, NumeroDaConta and
                // DataDeVencimento are left unset.
                var transacaoDePagamento = new TransacaoDePagamento
                {
                    TipoDeMovimento = (EnumTiposDeMovimentoGenerico)segmentoN.TipoDeMovimento,
                    CodigoDeInstrucaoDeMovimento =
                        (EnumCodigosDoMovimentoGenerico)Convert.ToInt32(
                            segmentoN.CodigoDeInstrucaoParaMovimento),
                    ValorDoPagamento = segmentoN.ValorDoPagamento,
                    DataDePagamento = segmentoN.DataDoPagamento.ConverteStringParaData("ddMMyyyy"),
                    AutenticacaoDoPagamento = contabancaria?.AutenticacaoBancariaProtocolo ?? string.Empty,
                    ProtocoloDoPagamento = contabancaria?.AutenticacaoBancariaProtocolo ?? string.Empty,
                    OcorrenciasDeRetorno = segmentoN.OcorrenciasDeRetorno.ListaDeStringsPorGroupDe(2),
                    TipoDePagamento = EnumTipoDePagamentoGenerico.Tributos,
                    NossoNumero = segmentoN.NumeroaDocAtribuidoPeloBanco,
                    SeuNumero = segmentoN.NumeroDocAtribuidoPelaEmpresa.TrimStart('0') ?? string.Empty,
                    FormaDePagamento = (EnumFormaDePagamento)(head12?.FormaDePagamento ?? 0),
                    Cedente = new EntidadeBancaria {Nome = segmentoN.Contribuinte ?? string.Empty}
                };
                lista.Add(transacaoDePagamento);
            }
        }

        /// <summary>
        /// Same pairing for DARF N segments, bounded by the next DARF segment, with the payment
        /// form taken from the V012 header of the lot.
        /// </summary>
        private static void DetalhesDeRegistroN2(ContaCorrente contaCorrente,
            List<Industrial240SegmentoN2Darf> segmentosN2Darf,
            List<Industrial240SegmentoZ> segmentosZ,
            List<Industrial240HeaderDoLoteV012> headLotev012)
        {
            foreach (var segmentoN in segmentosN2Darf)
            {
                var head12 =
                    headLotev012.FirstOrDefault(x => x.CodigoDoLote == segmentoN.CodigoDoLote);

                var proximoSegmentoN =
                    segmentosN2Darf.FirstOrDefault(l => l.Sequencia > segmentoN.Sequencia);
                var sequenciaProximosegmentoN = proximoSegmentoN?.Sequencia ?? 0;

                var contabancaria =
                    segmentosZ.FirstOrDefault(z =>
                        z.CodigoDoLote == segmentoN.CodigoDoLote && z.Sequencia > segmentoN.Sequencia &&
                        ((decimal)z.Sequencia < sequenciaProximosegmentoN ||
                         sequenciaProximosegmentoN == 0));

                var lista = contaCorrente.ListaDePagamentos;
                // Maps the same fields as segment A, with the due date taken from DataVencimento
                // and the payee name taken from Contribuinte.
                var transacaoDePagamento = new TransacaoDePagamento
                {
                    TipoDeMovimento = (EnumTiposDeMovimentoGenerico)segmentoN.TipoDeMovimento,
                    DataDePagamento = segmentoN.DataDoPagamento.ConverteStringParaData("ddMMyyyy"),
                    DataDeVencimento = segmentoN.DataVencimento.ConverteStringParaData("ddMMyyyy"),
                    Cedente = new EntidadeBancaria {Nome = segmentoN.Contribuinte},
                    ContaFavorecido = new IdentificacaoDaContaCorrente {CodigoDoBanco = segmentoN.CodigoDoBanco},
                    NumeroDaConta = new IdentificacaoDaContaCorrente {CodigoDoBanco = segmentoN.CodigoDoBanco},
                    SeuNumero = segmentoN.NumeroDocAtribuidoPelaEmpresa,
                    ValorDoPagamento = segmentoN.ValorDoPagamento,
                    NossoNumero = segmentoN.NumeroaDocAtribuidoPeloBanco,
                    OcorrenciasDeRetorno = segmentoN.OcorrenciasDeRetorno.ListaDeStringsPorGroupDe(2),
                    FormaDePagamento = (EnumFormaDePagamento)(head12?.FormaDePagamento ?? 0),
                    AutenticacaoDoPagamento = contabancaria?.AutenticacaoEletronicaDoPagamento ?? string.Empty,
                    ProtocoloDoPagamento = contabancaria?.AutenticacaoBancariaProtocolo ?? string.Empty
                };
                lista.Add(transacaoDePagamento);
            }
        }

        /// <summary>
        /// GARE-SP payments. No due date or protocol is set.
        /// </summary>
        private void DetalhesDeRegistroN4(ContaCorrente contaCorrente,
            List<Industrial240SegmentoN4GareSp> segmentosN4GareSp,
            List<Industrial240SegmentoZ> segmentosZ,
            List<Industrial240HeaderDoLoteV012> headLotev012)
        {
            // Uses the same pairing, bounded by the next GARE-SP segment, and the same V012 header
            // lookup as the other tax segments.
            foreach (var segmentoN in segmentosN4GareSp)
            {
                var head12 =
                    headLotev012.FirstOrDefault(x => x.CodigoDoLote == segmentoN.CodigoDoLote);

                var proximoSegmentoN =
                    segmentosN4GareSp.FirstOrDefault(l => l.Sequencia > segmentoN.Sequencia);
                var sequenciaProximosegmentoN = proximoSegmentoN?.Sequencia ?? 0;

                var contabancaria =
                    segmentosZ.FirstOrDefault(z =>
                        z.CodigoDoLote == segmentoN.CodigoDoLote && z.Sequencia > segmentoN.Sequencia &&
                        ((decimal)z.Sequencia < sequenciaProximosegmentoN ||
                         sequenciaProximosegmentoN == 0));

                var lista = contaCorrente.ListaDePagamentos;
                // Only the Z segment's AutenticacaoEletronicaDoPagamento is copied; it becomes an
                // empty string when no Z qualifies.
                var transacaoDePagamento = new TransacaoDePagamento
                {
                    TipoDeMovimento = (EnumTiposDeMovimentoGenerico)segmentoN.TipoDeMovimento,
                    DataDePagamento = segmentoN.DataDoPagamento.ConverteStringParaData("ddMMyyyy"),
                    Cedente = new EntidadeBancaria {Nome = segmentoN.Contribuinte},
                    ContaFavorecido = new IdentificacaoDaContaCorrente {CodigoDoBanco = segmentoN.CodigoDoBanco},
                    NumeroDaConta = new IdentificacaoDaContaCorrente {CodigoDoBanco = segmentoN.CodigoDoBanco},
                    SeuNumero = segmentoN.NumeroDocAtribuidoPelaEmpresa,
                    ValorDoPagamento = segmentoN.ValorDoPagamento,
                    NossoNumero = segmentoN.NumeroaDocAtribuidoPeloBanco,
                    OcorrenciasDeRetorno = segmentoN.OcorrenciasDeRetorno.ListaDeStringsPorGroupDe(2),
                    FormaDePagamento = (EnumFormaDePagamento)(head12?.FormaDePagamento ?? 0),
                    AutenticacaoDoPagamento = contabancaria?.AutenticacaoEletronicaDoPagamento ?? string.Empty
                };
                lista.Add(transacaoDePagamento);
            }
        }

        /// <summary>
        /// Returns the single file header record, or null when the file has none.
        /// </summary>
        private static Industrial240HeaderArquivo BuscaHeaderDoArquivo(
            object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            // SingleOrDefault throws InvalidOperationException when the parsed records contain
            // more than one file header.
            return listaDeRegistrosDoArquivoDeRetorno.Where(c => c.GetType() == typeof(Industrial240HeaderArquivo))
                .Cast<Industrial240HeaderArquivo>().SingleOrDefault();
        }

        /// <summary>
        /// Copies the company's registration, name, agency, account, agreement and file code from
        /// the file header into the account.
        /// </summary>
        private static void PreencheHeader(Industrial240HeaderArquivo? headerDoArquivo, ContaCorrente contaCorrente)
        {
            // Without a file header the account keeps the values it had when ContaCorrente was
            // created.
            if (headerDoArquivo == null) return;
            contaCorrente.NumeroDaConta.CodigoDoBanco = headerDoArquivo.CodigoDoBanco;
            contaCorrente.Sacado.TipoDeInscricao = (EnumTipoDeInscricaoGenerico)headerDoArquivo.TipoDaInscricaoDaEmpresa;
            contaCorrente.Sacado.CnpjCpf = headerDoArquivo.NumeroDaInscricaoDaEmpresa;
            contaCorrente.Sacado.Nome = headerDoArquivo.NomeDaEmpresa;
            contaCorrente.NumeroDaConta.NumeroDaAgencia = headerDoArquivo.Agencia;
            contaCorrente.NumeroDaConta.DigitoVerificadorDaAgencia = headerDoArquivo.DigitoDaAgencia;
            contaCorrente.NumeroDaConta.NumeroDaConta = headerDoArquivo.Conta;
            contaCorrente.NumeroDaConta.DigitoVerificadorDaConta = headerDoArquivo.DigitoDaConta;
            contaCorrente.NumeroDoConvenio = headerDoArquivo.CodigoDoConvenio;
            // CodigoDoArquivoRemessaRetorno is converted to int before it is stored as
            // CodigoDeOrigemDoArquivo.
            contaCorrente.CodigoDeOrigemDoArquivo = headerDoArquivo.CodigoDoArquivoRemessaRetorno.To<int>();
        }
    }
}
