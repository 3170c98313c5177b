/*
 * Reads a 240-column payment return file whose lines start with bank code 104 and turns it into
 * one ContaCorrente. FileHelpers' MultiRecordEngine calls RecordSelector for each line. The
 * selector tries header, detail and trailer rules in a fixed order and throws on the first line
 * that none of them accept. ConvertaListaDeRegistrosEmContaCorrente takes the typed records as an
 * object array, copies the file header into the account, then runs five passes over every batch
 * header, one per payment kind. Within a batch, each payment record is paired with the following
 * Z, and for A also a following B, by comparing sequence numbers within the batch.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Pagamento.Caixa.CNAB240.Registros;
using MeldeVel.Infra.Arquivos.Pagamento.Caixa.CNAB240.Registros.Lote1;
using MeldeVel.Infra.Arquivos.Pagamento.Caixa.CNAB240.Registros.Lote2;
using MeldeVel.Infra.Arquivos.Pagamento.Caixa.CNAB240.Registros.Lote3;
using MeldeVel.Infra.Arquivos.Pagamento.Caixa.CNAB240.Registros.Lote4;
using MeldeVel.Infra.Arquivos.Pagamento.Enums;
using MeldeVel.Infra.Tipos.Extensoes;
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.Caixa.CNAB240
{
    /// <summary>
    /// Reads a 240-column payment return file. Each line is mapped to a record type by the first
    /// matching rule. The records are then turned into one ContaCorrente holding the company data
    /// and every payment result.
    /// </summary>
    public class RetornoCaixaCnab240 : BaseLeitorDeArquivosDeRetorno
    {
        /// <summary>
        /// Three-digit codes for every Pix key type except NaoDefinido, such as enum value 1 giving
        /// "001". A B segment whose columns 14-16 hold one of these codes is read as a Pix key
        /// segment.
        /// </summary>
        private static readonly List<string> TiposDeChavePixDoSegmentoB =
            Enum.GetValues(typeof(TipoChavePixEnum)).Cast<TipoChavePixEnum>()
                .Where(c => c != TipoChavePixEnum.NaoDefinido).Select(c => c.To<int>().ToString("000")).ToList();

        /// <summary>
        /// Each new reader gets its own CaixaCnab240Layout in the inherited LayoutBancario
        /// property. The engine is not built here; the override below builds it.
        /// </summary>
        public RetornoCaixaCnab240()
        {
            LayoutBancario = new CaixaCnab240Layout();
        }

        /// <summary>
        /// The selector is passed as a delegate, so every line goes through the rules in this class
        /// before FileHelpers parses its fields into the chosen record class.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // Every type the selector can return must be listed here. FileHelpers cannot build a
            // record whose type it was not given.
            var multiEngine = new MultiRecordEngine(
                new RecordTypeSelector(RecordSelector),
                typeof(Caixa240HeaderArquivo),
                typeof(Caixa240HeaderLote),
                typeof(Caixa240SegmentoA),
                typeof(Caixa240SegmentoB),
                typeof(Caixa240SegmentoBChavePix),
                typeof(Caixa240SegmentoG),
                typeof(Caixa240SegmentoH),
                typeof(Caixa240SegmentoJ),
                typeof(Caixa240SegmentoJ52),
                typeof(Caixa240SegmentoJ52ChavePix),
                typeof(Caixa240SegmentoO),
                typeof(Caixa240SegmentoW1),
                typeof(Caixa240SegmentoY),
                typeof(Caixa240SegmentoZ),
                typeof(Caixa240TrailerDoLote),
                typeof(Caixa240TrailerDoArquivo),
                typeof(Caixa240SegmentoN2Darf),
                typeof(Caixa240SegmentoN1Gps)
            );

            return multiEngine;
        }

        /// <summary>
        /// Headers are tried first, then details, then trailers. The first rule that matches
        /// decides the type.
        /// </summary>
        private Type RecordSelector(MultiRecordEngine engine, string recordString)
        {
            // Each Valida method sets its out type only when it returns true. On false it sets
            // null, and the next group writes into the same variable.
            if (ValidaHeaders(recordString, out var type))
                return type;

            // A line with 104 and type 3 whose segment letter matches none of the detail rules
            // returns false here. The trailer rules need type 5 or a 10499999 prefix, so such a
            // line ends at the exception below.
            if (ValidaDetalhes(recordString, out type))
                return type;

            if (ValidaTrailhes(recordString, out type))
                return type;


            // One unrecognised line stops the whole read. The message carries the raw line so it
            // can be located.
            throw new Exception("Layout não identificado ou não suportado pelo sistema\n" +
                                "Não foi possível identificar o registro do arquivo para a linha [" + recordString + "]");
        }

        /// <summary>
        /// Stops at the first rule that matches, so order matters wherever two rules accept the
        /// same line. Every rule begins with SeForBancoCaixaTipoRegistro, so a line without 104 and
        /// type 3 passes through all of them and leaves type1 null.
        /// </summary>
        private static bool ValidaDetalhes(string recordString, out Type type1)
        {
            if (SeforSegmentoA(recordString))
            {
                type1 = typeof(Caixa240SegmentoA);
                return true;
            }

            // This must run before the plain B check. SeForSegmentoB accepts any B line, so a Pix
            // B placed after it would never be reached.
            if (SeForSegmentoBChavePix(recordString))
            {
                type1 = typeof(Caixa240SegmentoBChavePix);
                return true;
            }

            if (SeForSegmentoB(recordString))
            {
                type1 = typeof(Caixa240SegmentoB);
                return true;
            }

            // G, H, J52, J52 Pix, W and Y lines are recognised so that parsing does not stop on
            // them, but none of the conversion passes below read those types.
            if (SeForSegmentoG(recordString))
            {
                type1 = typeof(Caixa240SegmentoG);
                return true;
            }

            if (SeForSegmentoH(recordString))
            {
                type1 = typeof(Caixa240SegmentoH);
                return true;
            }

            // A J line is a plain J when columns 17-60 are all digits. Otherwise the two J52 rules
            // below decide, using columns 17-18 and the pix25 marker.
            if (SeForSegmentoJ(recordString))
            {
                type1 = typeof(Caixa240SegmentoJ);
                return true;
            }

            // Plain J52 requires that pix25 be absent and the Pix variant requires that it be
            // present, so neither can take the other's lines.
            if (SeForSegmentoJ52(recordString))
            {
                type1 = typeof(Caixa240SegmentoJ52);
                return true;
            }

            if (SeForSegmentoJ52ChavePix(recordString))
            {
                type1 = typeof(Caixa240SegmentoJ52ChavePix);
                return true;
            }

            if (SeForSegmentoO(recordString))
            {
                type1 = typeof(Caixa240SegmentoO);
                return true;
            }

            if (SeForSegmentoW(recordString))
            {
                type1 = typeof(Caixa240SegmentoW1);
                return true;
            }

            if (SeForSegmentoY(recordString))
            {
                type1 = typeof(Caixa240SegmentoY);
                return true;
            }

            if (SeForSegmentoZ(recordString))
            {
                type1 = typeof(Caixa240SegmentoZ);
                return true;
            }

            // N lines are split by columns 132-133: 16 or 18 selects the DARF type and 17 the GPS
            // type. Any other value there leaves an N line unmatched.
            if (SeForSegmentoN2Darf(recordString))
            {
                type1 = typeof(Caixa240SegmentoN2Darf);
                return true;
            }

            // A value of 17 in columns 132-133 maps to Caixa240SegmentoN1Gps, which is the only
            // GPS record type the engine was given.
            if (SeForSegmentoN2Gps(recordString))
            {
                type1 = typeof(Caixa240SegmentoN1Gps);
                return true;
            }

            type1 = null;
            return false;
        }

        /// <summary>
        /// The single | binds tighter than &amp;&amp;, so this reads as bank and type 3, then
        /// segment N, then (16 or 18). Both Equals calls run because | does not short-circuit.
        /// </summary>
        private static bool SeForSegmentoN2Darf(string recordString)
        {
            return SeForBancoCaixaTipoRegistro(recordString) && recordString.Substring(13, 1) == "N"
                                                             && recordString.Substring(132, 2).Equals("16") |
                                                             recordString.Substring(132, 2).Equals("18");
        }

        /// <summary>
        /// Unlike the DARF rule, this accepts only the one code 17.
        /// </summary>
        private static bool SeForSegmentoN2Gps(string recordString)
        {
            return SeForBancoCaixaTipoRegistro(recordString) && recordString.Substring(13, 1) == "N" &&
                   recordString.Substring(132, 2).Equals("17");
        }

        /// <summary>
        /// The batch trailer is tested first. The file trailer begins 10499999, so column 7 holds 9
        /// and can never satisfy the batch trailer's type 5.
        /// </summary>
        private static bool ValidaTrailhes(string recordString, out Type recordSelector1)
        {
            if (SeForTrailerDoLote(recordString))
            {
                recordSelector1 = typeof(Caixa240TrailerDoLote);
                return true;
            }

            if (SeForTrailerDoArquivo(recordString))
            {
                recordSelector1 = typeof(Caixa240TrailerDoArquivo);
                return true;
            }

            recordSelector1 = null;
            return false;
        }

        /// <summary>
        /// The file header is tested first. It has 0 in column 7, so it cannot also satisfy the
        /// batch header's 1C test.
        /// </summary>
        private static bool ValidaHeaders(string recordString, out Type type)
        {
            if (SeForHeaderDoArquivo(recordString))
            {
                type = typeof(Caixa240HeaderArquivo);
                return true;
            }

            if (SeForHeaderDoLote(recordString))
            {
                type = typeof(Caixa240HeaderLote);
                return true;
            }

            type = null;
            return false;
        }

        /// <summary>
        /// Bank 104, batch 0000 and record type 0 make up the file header. The file trailer below
        /// uses batch 9999 and type 9.
        /// </summary>
        private static bool SeForHeaderDoArquivo(string recordString)
        {
            return recordString.StartsWith("10400000");
        }

        /// <summary>
        /// Unlike every other rule here, this one does not look at the bank code. Any line with 1C
        /// at columns 7-8 and 041 or 030 at columns 13-15 is taken as a batch header.
        /// </summary>
        private static bool SeForHeaderDoLote(string recordString)
        {
            // A batch header has type 1 and operation C in columns 7-8, with layout version 041 or
            // 030 in columns 13-15.
            return recordString.Substring(7, 2) == "1C" && (recordString.Substring(13, 3) == "041" || recordString.Substring(13, 3) == "030");
        }

        private static bool SeForTrailerDoArquivo(string recordString)
        {
            return recordString.StartsWith("10499999");
        }

        /// <summary>
        /// Detail segment letters sit in column 13. This rule and the other single-letter rules
        /// below look only at that character after the shared bank-and-type test.
        /// </summary>
        private static bool SeforSegmentoA(string recordString)
        {
            return SeForBancoCaixaTipoRegistro(recordString) && recordString.Substring(13, 1) == "A";
        }

        private static bool SeForSegmentoB(string recordString)
        {
            return SeForBancoCaixaTipoRegistro(recordString) && recordString.Substring(13, 1) == "B";
        }

        /// <summary>
        /// A B line whose columns 14-16 hold anything not in the code list, such as spaces or a
        /// code for NaoDefinido, falls through to the plain B rule.
        /// </summary>
        private static bool SeForSegmentoBChavePix(string recordString)
        {
            return SeForBancoCaixaTipoRegistro(recordString) && recordString.Substring(13, 1) == "B" &&
                   TiposDeChavePixDoSegmentoB.Contains(recordString.Substring(14, 3));
        }

        private static bool SeForSegmentoG(string recordString)
        {
            return SeForBancoCaixaTipoRegistro(recordString) && recordString.Substring(13, 1) == "G";
        }

        private static bool SeForSegmentoH(string recordString)
        {
            return SeForBancoCaixaTipoRegistro(recordString) && recordString.Substring(13, 1) == "H";
        }

        private static bool SeForSegmentoJ(string recordString)
        {
            // A J line counts as a bill only when columns 17-60 hold 44 digits. J52 lines carry
            // non-numeric data there, so they fall through to the checks below.
            return SeForBancoCaixaTipoRegistro(recordString) && recordString.Substring(13, 1) == "J" &&
                   recordString.Substring(17, 44).EhSomenteNumeros();
        }

        private static bool SeForSegmentoJ52(string recordString)
        {
            // Columns 132-210 are read, so a line shorter than 211 characters makes Substring
            // throw instead of returning false.
            return SeForBancoCaixaTipoRegistro(recordString) && recordString.Substring(13, 1) == "J" && recordString.Substring(17, 2) == "52" &&
                   !recordString.Substring(17, 44).EhSomenteNumeros()
                   && !recordString.Substring( 132, 79).Contains("pix25");
        }

        private static bool SeForSegmentoJ52ChavePix(string recordString)
        {
            // A J52 line whose columns 132-210 contain "pix25" is read as the Pix variant. Every
            // other J52 line goes to the plain type above.
            return SeForBancoCaixaTipoRegistro(recordString) && recordString.Substring(13, 1) == "J" && recordString.Substring(17, 2) == "52" &&
                   recordString.Substring( 132, 79).Contains("pix25");
        }

        private static bool SeForSegmentoO(string recordString)
        {
            return SeForBancoCaixaTipoRegistro(recordString) && recordString.Substring(13, 1) == "O";
        }

        private static bool SeForSegmentoW(string recordString)
        {
            return SeForBancoCaixaTipoRegistro(recordString) && recordString.Substring(13, 1) == "W";
        }

        private static bool SeForSegmentoY(string recordString)
        {
            return SeForBancoCaixaTipoRegistro(recordString) && recordString.Substring(13, 1) == "Y";
        }

        private static bool SeForSegmentoZ(string recordString)
        {
            return SeForBancoCaixaTipoRegistro(recordString) && recordString.Substring(13, 1) == "Z";
        }

        private static bool SeForTrailerDoLote(string recordString)
        {
            // Record type 5 in column 7 marks a batch trailer.
            return recordString.Substring(0, 3) == "104" && recordString.Substring(7, 1) == "5";
        }

        private static bool SeForBancoCaixaTipoRegistro(string recordString)
        {
            // Detail lines have bank code 104 in columns 0-2 and record type 3 in column 7. Every
            // segment check depends on this.
            return recordString.Substring(0, 3) == "104" && recordString.Substring(7, 1) == "3";
        }

        /// <summary>
        /// Results are appended by kind: A, then J, then O, then DARF, then GPS. Within a kind they
        /// follow batch order, so the list does not follow file order.
        /// </summary>
        protected override ContaCorrente ConvertaListaDeRegistrosEmContaCorrente(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            // When the file has no header, PreencheHeader returns early and this account keeps its
            // default values.
            var contaCorrente = new ContaCorrente();

            // Finds the one file header. A file with two headers makes SingleOrDefault throw
            // before any payment is read.
            var headerDoArquivo = BuscaHeaderDoArquivo(listaDeRegistrosDoArquivoDeRetorno);

            PreencheHeader(headerDoArquivo, contaCorrente);

            // Each pass walks every batch header and rescans the whole record array for each
            // batch, so the work grows with batches times records. Each pass only appends to
            // ListaDePagamentos. A record whose LoteDeServico matches no batch header is never
            // reached.
            ObterTransacaoSegmentoA(listaDeRegistrosDoArquivoDeRetorno, contaCorrente);
            ObterTransacaoSegmentoJ(listaDeRegistrosDoArquivoDeRetorno, contaCorrente);
            // This step reads O segments.
            ObterTransacaoSegmentoK(listaDeRegistrosDoArquivoDeRetorno, contaCorrente);
            // Tax payments come last: all DARF results for all batches, then all GPS results.
            ObterTransacaoSegmentoN2Darf(listaDeRegistrosDoArquivoDeRetorno, contaCorrente);
            ObterTransacaoSegmentoN1Gps(listaDeRegistrosDoArquivoDeRetorno, contaCorrente);

            return contaCorrente;
        }

        /// <summary>
        /// For each batch, collects its J records in array order and its Z records sorted by
        /// sequence, then pairs them. Plain J52 and J52 Pix records are separate types and are not
        /// picked up here.
        /// </summary>
        private static void ObterTransacaoSegmentoJ(object[] listaDeRegistrosDoArquivoDeRetorno,
            ContaCorrente contaCorrente)
        {
            // Batches come from the batch headers. If two headers carry the same batch number,
            // that batch is processed twice and its results are added twice.
            var listaDeLotes = ObterRegistroDeLoteDoArquivo(listaDeRegistrosDoArquivoDeRetorno);

            foreach (var loteDeServico in listaDeLotes)
            {
                var listaDeRegitrosJ = ObterDetalheSegmentoJ(listaDeRegistrosDoArquivoDeRetorno,
                    loteDeServico.LoteDeServico);

                var listaDeRegitrosZ = ObterDetalheSegmentoZ(listaDeRegistrosDoArquivoDeRetorno,
                    loteDeServico.LoteDeServico);

                DetalhesDeRegistroJ(listaDeRegitrosJ, listaDeRegitrosZ, contaCorrente);
            }
        }

        /// <summary>
        /// For each batch, maps every A record. A Pix B or plain B and a Z are looked up for each A
        /// individually, not collected per batch.
        /// </summary>
        private void ObterTransacaoSegmentoA(object[] listaDeRegistrosDoArquivoDeRetorno,
            ContaCorrente contaCorrente)
        {
            var listaDeLotes = ObterRegistroDeLoteDoArquivo(listaDeRegistrosDoArquivoDeRetorno);

            foreach (var loteDeServico in listaDeLotes)
            {
                // The A records keep array order, so results follow the order of A lines within
                // the batch.
                var listaDeRegistrosA = BuscarDetalheSegmentoA(listaDeRegistrosDoArquivoDeRetorno,
                    loteDeServico.LoteDeServico);

                DetalhesDeRegistroA(listaDeRegistrosDoArquivoDeRetorno, listaDeRegistrosA, contaCorrente);
            }
        }

        /// <summary>
        /// For each batch, maps its DARF records, each paired with the next Z found by sequence
        /// number.
        /// </summary>
        private void ObterTransacaoSegmentoN2Darf(object[] listaDeRegistrosDoArquivoDeRetorno,
            ContaCorrente contaCorrente)
        {
            var listaDeLotes = ObterRegistroDeLoteDoArquivo(listaDeRegistrosDoArquivoDeRetorno);

            foreach (var loteDeServico in listaDeLotes)
            {
                var listaDeRegistrosN2Darf = BuscarDetalheSegmentoN2Darf(listaDeRegistrosDoArquivoDeRetorno,
                    loteDeServico.LoteDeServico);

                DetalhesDeRegistroN2Darf(listaDeRegistrosDoArquivoDeRetorno, listaDeRegistrosN2Darf, contaCorrente);
            }
        }

        /// <summary>
        /// Same flow as the DARF pass, reading the GPS record type.
        /// </summary>
        private void ObterTransacaoSegmentoN1Gps(object[] listaDeRegistrosDoArquivoDeRetorno,
         ContaCorrente contaCorrente)
        {
            var listaDeLotes = ObterRegistroDeLoteDoArquivo(listaDeRegistrosDoArquivoDeRetorno);

            foreach (var loteDeServico in listaDeLotes)
            {
                var listaDeRegistrosN1Gps = BuscarDetalheSegmentoN1Gps(listaDeRegistrosDoArquivoDeRetorno,
                    loteDeServico.LoteDeServico);

                DetalhesDeRegistroN1Gps(listaDeRegistrosDoArquivoDeRetorno, listaDeRegistrosN1Gps, contaCorrente);
            }
        }

        /// <summary>
        /// Same shape as the J pass. Each batch's O records are paired with that batch's Z list,
        /// which is sorted by sequence number.
        /// </summary>
        private static void ObterTransacaoSegmentoK(object[] listaDeRegistrosDoArquivoDeRetorno,
            ContaCorrente contaCorrente)
        {
            var listaDeLotes = ObterRegistroDeLoteDoArquivo(listaDeRegistrosDoArquivoDeRetorno);

            foreach (var loteDeServico in listaDeLotes)
            {
                var listaDeRegitrosK = ObterDetalheSegmentoO(listaDeRegistrosDoArquivoDeRetorno,
                    loteDeServico.LoteDeServico);

                var listaDeRegitrosZ = ObterDetalheSegmentoZ(listaDeRegistrosDoArquivoDeRetorno,
                    loteDeServico.LoteDeServico);

                DetalhesDeRegistroO(listaDeRegitrosK, listaDeRegitrosZ, contaCorrente);
            }
        }

        /// <summary>
        /// Example: J at sequence 1, Z at 2, J at 3 and Z at 4 pairs the first J with Z 2 and the
        /// second J with Z 4.
        /// </summary>
        private static void DetalhesDeRegistroJ(List<Caixa240SegmentoJ> listaDeRegitrosJ,
            List<Caixa240SegmentoZ> listaDeRegitrosZ, ContaCorrente contaCorrente)
        {
            foreach (var registroJ in listaDeRegitrosJ)
            {
                // The first Z in the batch with a higher sequence number than the J is used. The
                // list is already sorted by sequence. With no such Z, the authentication and
                // protocol stay null.
                var registroZ = listaDeRegitrosZ.FirstOrDefault(c =>
                    c.NumeroSequencialDoRegistroDoLote > registroJ.NumeroSequencialDoRegistroNoLote);

                // One result is added per J, with or without a matching Z.
                contaCorrente.ListaDePagamentos.Add(ObterTransacaoDePagamentoRegistroJ(registroJ, registroZ));
            }
        }

        /// <summary>
        /// Maps one J and its optional Z. The type code is cast to the generic enum, and the
        /// instruction code is converted with Convert.ToInt32 before the cast, so a value that
        /// cannot be converted throws and stops the whole conversion. The creditor name becomes the
        /// Cedente name and the client document number becomes SeuNumero unchanged.
        /// </summary>
        private static TransacaoDePagamento ObterTransacaoDePagamentoRegistroJ(Caixa240SegmentoJ registroJ,
            Caixa240SegmentoZ? registroZ)
        {
            var transacao = new TransacaoDePagamento
            {
                TipoDeMovimento = (EnumTiposDeMovimentoGenerico)registroJ.TipoDeMovimento,
                CodigoDeInstrucaoDeMovimento =
                    (EnumCodigosDoMovimentoGenerico)(Convert.ToInt32(registroJ.CodigoDeInstrucaoParaMovimento)),
                Cedente = new EntidadeBancaria { Nome = registroJ.NomeDoCedente },
                SeuNumero = registroJ.NumeroDoDocumentoCliente,
                OcorrenciasDeRetorno = registroJ.Ocorrencias.ListaDeStringsPorGroupDe(2),
                DataDeVencimento = registroJ.DataDeVencimento,
                ValorDoPagamento = registroJ.ValorDoPagamento,
                DataDePagamento = registroJ.DataDoPagamento,
                AutenticacaoDoPagamento = registroZ != null ? registroZ.AutenticacaoDoPagamento : null,
                ProtocoloDoPagamento = registroZ != null ? registroZ.ProtocoloDePagamento : null
            };

            // A missing payment date reads as DateTime.MinValue, so the due date is used in its
            // place.
            if (transacao.DataDePagamento == DateTime.MinValue)
            {
                transacao.DataDePagamento = transacao.DataDeVencimento;
            }

            return transacao;
        }

        /// <summary>
        /// Follows the same loop as the J details. Each O record gives exactly one result, whether
        /// or not a Z follows it.
        /// </summary>
        private static void DetalhesDeRegistroO(List<Caixa240SegmentoO> listaDeRegitrosK,
            List<Caixa240SegmentoZ> listaDeRegitrosZ,
            ContaCorrente contaCorrente)
        {
            foreach (var registroK in listaDeRegitrosK)
            {
                // Uses the same pairing rule as for J: the first Z in the batch after this O.
                var registroZ =
                    listaDeRegitrosZ.FirstOrDefault(c =>
                        c.NumeroSequencialDoRegistroDoLote > registroK.NumeroSequencialDoRegistroNoLote);

                contaCorrente.ListaDePagamentos.Add(ObterTransacaoDePagamentoRegistroO(registroK, registroZ));
            }
        }

        /// <summary>
        /// The name of the utility or public body becomes the Cedente name, and the company
        /// document number becomes SeuNumero without the 88/99 rewrite that A records get. The
        /// payment date is kept exactly as read, with no fallback to the due date.
        /// </summary>
        private static TransacaoDePagamento ObterTransacaoDePagamentoRegistroO(Caixa240SegmentoO registroK, Caixa240SegmentoZ? registroZ)
        {
            var transacao = new TransacaoDePagamento
                {
                    TipoDeMovimento = (EnumTiposDeMovimentoGenerico)registroK.TipoDeMovimento,
                    CodigoDeInstrucaoDeMovimento = (EnumCodigosDoMovimentoGenerico)(Convert.ToInt32(registroK.CodigoDaInstrucaoDeMovimento)),
                    Cedente = new EntidadeBancaria {Nome = registroK.NomeDaConcessionariaOuOrgaoPublico },
                    SeuNumero = registroK.NumeroDoDocumentoEmpresa,
                    OcorrenciasDeRetorno = registroK.CodigosDasOcorrenciasParaRetorno.ListaDeStringsPorGroupDe(2),
                    DataDeVencimento = registroK.DataDoVencimento,
                    ValorDoPagamento = registroK.ValorDoPagamento,
                    DataDePagamento = registroK.DataDoPagamento,
                AutenticacaoDoPagamento = registroZ != null ? registroZ.AutenticacaoDoPagamento : null,
                ProtocoloDoPagamento = registroZ != null ? registroZ.ProtocoloDePagamento : null
            };

            return transacao;
        }

        /// <summary>
        /// Example: a batch with A at 1, B at 2, Z at 3, A at 4, B at 5 and Z at 6 gives the first
        /// A B 2 and Z 3, and the second A B 5 and Z 6, provided neither B is a Pix B.
        /// </summary>
        private void DetalhesDeRegistroA(object[] listaDeRegistrosDoArquivoDeRetorno,
            List<Caixa240SegmentoA> listaDeRegistrosA, ContaCorrente contaCorrente)
        {
            foreach (var registroA in listaDeRegistrosA)
            {
                // The Z, Pix B and plain B for this A are each the first of their kind in the same
                // batch with a higher sequence number.
                var registroZ = BuscarDetalheSegmentoZ(listaDeRegistrosDoArquivoDeRetorno, registroA.LoteDeServico,
                    registroA.NumeroSequencialDoRegistroNoLote);

                // Each lookup filters and sorts all records of its type in the file again, once
                // for every A record.
                var registroBChavePix =
                    BuscarDetalheSegmentoBChavePix(listaDeRegistrosDoArquivoDeRetorno, registroA.LoteDeServico,
                        registroA.NumeroSequencialDoRegistroNoLote);

                // A Pix B takes priority. The plain B is looked up only when no Pix B follows this
                // A.
                if (registroBChavePix != null)
                {
                    contaCorrente.ListaDePagamentos.Add(
                        ObterTransacaoDePagamentoRegistroAChavePix(registroBChavePix, registroA, registroZ)
                    );
                }
                else
                {
                    // This search runs only on this branch. A plain B that follows an A which
                    // already has a Pix B is not read for that A.
                    var registroB =
                        BuscarDetalheSegmentoB(listaDeRegistrosDoArquivoDeRetorno, registroA.LoteDeServico,
                            registroA.NumeroSequencialDoRegistroNoLote);

                    contaCorrente.ListaDePagamentos.Add(
                        ObterTransacaoDePagamentoRegistroA(registroB, registroA, registroZ)
                    );
                }
            }
        }
         /// <summary>
         /// Builds the result from A, the Pix B and an optional Z. Both dates come from A's date
         /// field. The payee name comes from A and the CPF or CNPJ from the Pix B. The key text is
         /// trimmed and its type code goes through ObterTipoDeChavePixDoRetorno. No mora, fine,
         /// discount, rebate or document value is set on this path, because the Pix B type gives
         /// none of them here.
         /// </summary>
         private static TransacaoDePagamento ObterTransacaoDePagamentoRegistroAChavePix(
            Caixa240SegmentoBChavePix registroB,
            Caixa240SegmentoA registroA, Caixa240SegmentoZ? registroZ
        )
        {
            var transacao = new TransacaoDePagamento
            {
                Cedente = ObterEntidadeBancariaDaChavePix(registroB, registroA),
                NumeroDaConta = ObterIdentificacaoDaContaCorrente(registroA),
                DataDePagamento = registroA.DataVencimento,
                DataDeVencimento = registroA.DataVencimento,
                TipoDeMovimento = (EnumTiposDeMovimentoGenerico)registroA.TipoDeMovimento,
                CodigoDeInstrucaoDeMovimento =
                    (EnumCodigosDoMovimentoGenerico)(Convert.ToInt32(registroA.CodigoDeInstrucaoParaMovimento)),
                ValorDoPagamento = registroA.ValorDoPagamento,
                NomeDoFavorecido = registroA.NomeDoFavorecido,
                TipoChavePix = ObterTipoDeChavePixDoRetorno(registroB.TipoDeChavePix),
                ChavePix = registroB.ChavePix?.Trim(),
                AutenticacaoDoPagamento = registroZ != null ? registroZ.AutenticacaoDoPagamento : null,
                ProtocoloDoPagamento = registroZ != null ? registroZ.ProtocoloDePagamento : null,
                OcorrenciasDeRetorno = registroA.OcorrenciasParaRetorno.ListaDeStringsPorGroupDe(2)
            };

            // This runs after the initializer because it sets SeuNumero, which the initializer
            // leaves unset.
            ObterSeuNumero(registroA, transacao);

            return transacao;
        }

        /// <summary>
        /// The null-conditional Trim keeps a null name or document as null instead of throwing.
        /// </summary>
        private static EntidadeBancaria ObterEntidadeBancariaDaChavePix(Caixa240SegmentoBChavePix registroB,
            Caixa240SegmentoA registroA)
        {
            return new EntidadeBancaria
            {
                Nome = registroA.NomeDoFavorecido?.Trim(),
                CnpjCpf = registroB.CnpjOuCpfDoFavorecido?.Trim()
            };
        }

        /// <summary>
        /// For example, "003" becomes (TipoChavePixEnum)3. A number with no matching enum member is
        /// still cast and kept as that number, because C# enum casts do not check range.
        /// </summary>
        private static TipoChavePixEnum ObterTipoDeChavePixDoRetorno(string tipoDeChavePix)
        {
            // A blank or non-numeric type code gives NaoDefinido instead of letting
            // Convert.ToInt32 throw.
            return string.IsNullOrWhiteSpace(tipoDeChavePix) || !tipoDeChavePix.EhSomenteNumeros()
                ? TipoChavePixEnum.NaoDefinido
                : (TipoChavePixEnum)Convert.ToInt32(tipoDeChavePix);
        }

        /// <summary>
        /// The dates come from two records: the payment date from A's DataVencimento and the due
        /// date from B. Mora, fine, rebate, document value and discount come from B, while the paid
        /// amount and the payee name come from A. The Cedente carries only the registration type
        /// from B.
        /// </summary>
        private static TransacaoDePagamento ObterTransacaoDePagamentoRegistroA(Caixa240SegmentoB registroB,
            Caixa240SegmentoA registroA, Caixa240SegmentoZ? registroZ)
        {
            
            var transacao = new TransacaoDePagamento
            {
            Cedente = ObterEntidadeBancaria(registroB),
            NumeroDaConta = ObterIdentificacaoDaContaCorrente(registroA),
            DataDePagamento = registroA.DataVencimento,
            DataDeVencimento = registroB.DataDeVencimento,
            TipoDeMovimento = (EnumTiposDeMovimentoGenerico)registroA.TipoDeMovimento,
            CodigoDeInstrucaoDeMovimento =
                (EnumCodigosDoMovimentoGenerico)(Convert.ToInt32(registroA.CodigoDeInstrucaoParaMovimento)),
            ValorDaMora = registroB.ValorDaMora,
            ValorDaMulta = registroB.ValorDaMulta,
            ValorDoPagamento = registroA.ValorDoPagamento,
            ValorDoAbatimento = registroB.ValorDoAbatimento,
            ValorDoDocumento = registroB.ValorDoDocumento,
            ValorDoDesconto = registroB.ValorDoDesconto,
            NomeDoFavorecido = registroA.NomeDoFavorecido,
            AutenticacaoDoPagamento = registroZ != null ? registroZ.AutenticacaoDoPagamento : null,
            ProtocoloDoPagamento = registroZ != null ? registroZ.ProtocoloDePagamento : null,
            OcorrenciasDeRetorno = registroA.OcorrenciasParaRetorno.ListaDeStringsPorGroupDe(2)
            };

            // Uses the same SeuNumero rule as the Pix path.
            ObterSeuNumero(registroA, transacao);

            return transacao;
        }

        /// <summary>
        /// Both prefixes keep only the four characters after the first two. For example,
        /// "8812345678" gives "TEC1234", and "8800000" gives just "TEC" because TrimStart removes
        /// all four zeros. The 88 check runs first, and any other number is copied as read.
        /// </summary>
        private static void ObterSeuNumero(Caixa240SegmentoA registroA, TransacaoDePagamento transacao)
        {
            // Document numbers starting with 88 or 99 are rewritten. The number is left-padded to
            // 6 characters, characters 2-5 are taken and leading zeros are dropped. For example,
            // "88123456" gives "TEC1234", "880012" gives "TEC12" and "99" gives "TPC99".
            if (registroA.NumeroDoDocumentoNaEmpresa.StartsWith("88"))
            {
                transacao.SeuNumero = "TEC" + registroA.NumeroDoDocumentoNaEmpresa.PadLeft(6, '0')
                    .Substring(2, 4).TrimStart('0');
            }
            else if (registroA.NumeroDoDocumentoNaEmpresa.StartsWith("99"))
            {
                transacao.SeuNumero = "TPC" + registroA.NumeroDoDocumentoNaEmpresa.PadLeft(6, '0')
                    .Substring(2, 4).TrimStart('0');
            }
            else
                transacao.SeuNumero = registroA.NumeroDoDocumentoNaEmpresa;
        }

        /// <summary>
        /// Results are appended in the order the DARF records appear in the array for the batch.
        /// The Z search uses the N record's NumeroSequencialDoRegistro.
        /// </summary>
        private void DetalhesDeRegistroN2Darf(object[] listaDeRegistrosDoArquivoDeRetorno,
            List<Caixa240SegmentoN2Darf> listaDeRegitrosN2Darf, ContaCorrente contaCorrente)
        {
            foreach (var registroN2 in listaDeRegitrosN2Darf)
            {
                // Uses the same Z rule as for A: the first Z in the batch with a higher sequence
                // number than this record.
                var registroZ = BuscarDetalheSegmentoZ(listaDeRegistrosDoArquivoDeRetorno, registroN2.LoteDeServico,
                    registroN2.NumeroSequencialDoRegistro);
                
                contaCorrente.ListaDePagamentos.Add(
                    ObterTransacaoDePagamentoRegistroN2Darf(registroN2, registroZ)
                );
            }
        }

        /// <summary>
        /// Both DataDeVencimento and DataDePagamento take the record's payment date, and the
        /// taxpayer name becomes the Cedente name. The occurrence field is trimmed before grouping
        /// here, which the A, J and O mappings do not do.
        /// </summary>
        private static TransacaoDePagamento ObterTransacaoDePagamentoRegistroN2Darf(
            Caixa240SegmentoN2Darf registroN2,
            Caixa240SegmentoZ? registroZ)
        {
            var transacao = new TransacaoDePagamento
            {
                TipoDeMovimento = (EnumTiposDeMovimentoGenerico)registroN2.TipoDeMovimento,
                CodigoDeInstrucaoDeMovimento =
                    (EnumCodigosDoMovimentoGenerico)Convert.ToInt32(registroN2.CodigoDeInstrucaoParaMovimento),
                Cedente = new EntidadeBancaria { Nome = registroN2.Contribuinte },
                SeuNumero = registroN2.NumeroDocAtribuidoPelaEmpresa,
                OcorrenciasDeRetorno = registroN2.OcorrenciasDeRetorno.Trim().ListaDeStringsPorGroupDe(2),
                DataDeVencimento = registroN2.DataDoPagamento,
                ValorDoPagamento = registroN2.ValorDoPagamento,
                DataDePagamento = registroN2.DataDoPagamento,
                AutenticacaoDoPagamento = registroZ != null ? registroZ.AutenticacaoDoPagamento : null,
                ProtocoloDoPagamento = registroZ != null ? registroZ.ProtocoloDePagamento : null
            };

            return transacao;
        }
        
        /// <summary>
        /// For each GPS record, the Z search starts after that record's sequence number within its
        /// batch.
        /// </summary>
        private void DetalhesDeRegistroN1Gps(object[] listaDeRegistrosDoArquivoDeRetorno,
            List<Caixa240SegmentoN1Gps> listaDeRegitrosN1Gps, ContaCorrente contaCorrente)
        {
            foreach (var registroN1 in listaDeRegitrosN1Gps)
            {
                var registroZ = BuscarDetalheSegmentoZ(listaDeRegistrosDoArquivoDeRetorno, registroN1.LoteDeServico,
                     registroN1.NumeroSequencialDoRegistro);
                
                contaCorrente.ListaDePagamentos.Add(
                    ObterTransacaoDePagamentoRegistroN1Gps(registroN1, registroZ)
                );
            }
        }

        /// <summary>
        /// Copies the same fields as the DARF mapping, from the GPS record: the payment date fills
        /// both dates, and the occurrence field is trimmed first.
        /// </summary>
        private static TransacaoDePagamento ObterTransacaoDePagamentoRegistroN1Gps(
            Caixa240SegmentoN1Gps registroN1,
            Caixa240SegmentoZ? registroZ)
        {
            var transacao = new TransacaoDePagamento
            {
                TipoDeMovimento = (EnumTiposDeMovimentoGenerico)registroN1.TipoDeMovimento,
                CodigoDeInstrucaoDeMovimento =
                    (EnumCodigosDoMovimentoGenerico) Convert.ToInt32(registroN1.CodigoDeInstrucaoParaMovimento),
                Cedente = new EntidadeBancaria {Nome = registroN1.Contribuinte},
                SeuNumero = registroN1.NumeroDocAtribuidoPelaEmpresa,
                OcorrenciasDeRetorno = registroN1.OcorrenciasDeRetorno.Trim().ListaDeStringsPorGroupDe(2),
                DataDeVencimento = registroN1.DataDoPagamento,
                ValorDoPagamento = registroN1.ValorDoPagamento,
                DataDePagamento = registroN1.DataDoPagamento,
                AutenticacaoDoPagamento = registroZ != null ? registroZ.AutenticacaoDoPagamento : null,
                ProtocoloDoPagamento = registroZ != null ? registroZ.ProtocoloDePagamento : null
            };
            return transacao;
        }

        /// <summary>
        /// Builds the payee account from A's bank, branch, account and check digits. Both A
        /// mappings call this, so they fill the account fields the same way.
        /// </summary>
        private static IdentificacaoDaContaCorrente ObterIdentificacaoDaContaCorrente(Caixa240SegmentoA registroA)
        {
            return new IdentificacaoDaContaCorrente
            {
                NumeroDaConta = registroA.ContaCorrenteDoFavorecido,
                CodigoDoBanco = registroA.BancoFavorecido,
                NumeroDaAgencia = registroA.AgenciaDoFavorecido,
                DigitoVerificadorDaAgencia = registroA.DigitoVerificadorDaAgenciaDoFavorecido,
                DigitoVerificadorDaConta = registroA.DigitoVerificadorDaContaDoFavorecido
            };
        }

        private static EntidadeBancaria ObterEntidadeBancaria(Caixa240SegmentoB registroB)
        {
            // Only the registration type is taken from B. The name and tax number of the payee
            // stay unset on this path.
            return new EntidadeBancaria
            {
                TipoDeInscricao = (EnumTipoDeInscricaoGenerico)registroB.TipoDeInscricaooDoFavorecido
            };
        }

        private static void PreencheHeader(Caixa240HeaderArquivo headerDoArquivo, ContaCorrente contaCorrente)
        {
            // The account is left untouched when the file has no header.
            if (headerDoArquivo == null)
                return;

            // The company's registration goes to Sacado and its bank account to NumeroDaConta.
            // Within this class, these are the only fields of contaCorrente set outside the
            // payment list.
            contaCorrente.NumeroDaConta.CodigoDoBanco = headerDoArquivo.CodigoDoBanco;
            contaCorrente.Sacado.TipoDeInscricao = (EnumTipoDeInscricaoGenerico)headerDoArquivo.TipoDeInscricaoDaEmpresa;
            contaCorrente.Sacado.CnpjCpf = headerDoArquivo.NumeroInscricaooDaEmpresa;
            contaCorrente.NumeroDoConvenio = headerDoArquivo.CodigoDoConvenioNoBanco;
            contaCorrente.ParametroTransmissao = headerDoArquivo.ParametroTransmissao;
            contaCorrente.Sacado.Nome = headerDoArquivo.NomeDaEmpresa;
            contaCorrente.NumeroDaConta.NumeroDaConta = headerDoArquivo.Conta;
            contaCorrente.NumeroDaConta.NumeroDaAgencia = headerDoArquivo.Agencia;
            contaCorrente.NumeroDaConta.DigitoVerificadorDaConta = headerDoArquivo.DacConta;
            contaCorrente.NumeroDaConta.DigitoVerificadorDaAgencia = headerDoArquivo.AgenciaDigito;
            contaCorrente.CodigoDeOrigemDoArquivo = headerDoArquivo.CodigoDaRemessaOuRetorno;
        }

        /// <summary>
        /// The headers are returned in file order, which sets the batch order of results in every
        /// pass.
        /// </summary>
        private static IEnumerable<Caixa240HeaderLote> ObterRegistroDeLoteDoArquivo(
            object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            // The match is on the exact type, so a subclass of Caixa240HeaderLote would not be
            // counted.
            return listaDeRegistrosDoArquivoDeRetorno
                .Where(c => c.GetType() == typeof(Caixa240HeaderLote))
                .Cast<Caixa240HeaderLote>().ToList();
        }

        private static Caixa240HeaderArquivo BuscaHeaderDoArquivo(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            // SingleOrDefault returns null when there is no file header and throws when there is
            // more than one.
            return listaDeRegistrosDoArquivoDeRetorno
                .Where(c => c.GetType() == typeof(Caixa240HeaderArquivo)).Cast<Caixa240HeaderArquivo>()
                .SingleOrDefault();
        }

        /// <summary>
        /// Filters by batch number only and keeps array order.
        /// </summary>
        public static List<Caixa240SegmentoA> BuscarDetalheSegmentoA(object[] listaDeDetalhesSegmento,
            int loteDeServico)
        {
            return BuscarDetalheSegmento<Caixa240SegmentoA>(listaDeDetalhesSegmento).Where(c => c.LoteDeServico == loteDeServico)
                .ToList();
        }

        /// <summary>
        /// A B with a sequence number equal to or lower than the A's is never returned. With no
        /// later B in the batch, the result is null.
        /// </summary>
        public static Caixa240SegmentoB BuscarDetalheSegmentoB(object[] listaDeDetalhesSegmento, int loteDeServico,
            int numeroDaSequenciaDoA)
        {
            // Sorting by sequence first makes FirstOrDefault return the B nearest after the given
            // A.
            return BuscarDetalheSegmento<Caixa240SegmentoB>(listaDeDetalhesSegmento)
                .OrderBy(c => c.NumeroSequencialDoRegistroNoLote)
                .FirstOrDefault(c => c.LoteDeServico == loteDeServico &&
                                     c.NumeroSequencialDoRegistroNoLote > numeroDaSequenciaDoA);
        }

        /// <summary>
        /// Runs the same search as for the plain B, but over the Pix B type only. It returns null
        /// when no Pix B follows the A in its batch.
        /// </summary>
        public static Caixa240SegmentoBChavePix BuscarDetalheSegmentoBChavePix(object[] listaDeDetalhesSegmento,
            int loteDeServico, int numeroDaSequenciaDoA)
        {
            return BuscarDetalheSegmento<Caixa240SegmentoBChavePix>(listaDeDetalhesSegmento)
                .OrderBy(c => c.NumeroSequencialDoRegistroNoLote)
                .FirstOrDefault(c => c.LoteDeServico == loteDeServico &&
                                     c.NumeroSequencialDoRegistroNoLote > numeroDaSequenciaDoA);
        }

        /// <summary>
        /// Used for A, DARF and GPS records. It returns null when no later Z exists in the batch,
        /// so the mappings leave authentication and protocol null.
        /// </summary>
        public static Caixa240SegmentoZ BuscarDetalheSegmentoZ(object[] listaDeDetalhesSegmento, int loteDeServico,
            int numeroDaSequenciaDoBouA)
        {
            // Sorting by sequence makes the nearest following Z win.
            return BuscarDetalheSegmento<Caixa240SegmentoZ>(listaDeDetalhesSegmento)
                .OrderBy(c => c.NumeroSequencialDoRegistroDoLote)
                .FirstOrDefault(c => c.LoteDeServico == loteDeServico
                                     && c.NumeroSequencialDoRegistroDoLote > numeroDaSequenciaDoBouA);
        }

        /// <summary>
        /// Keeps array order and applies no sort, because the pairing step uses the order of the Z
        /// list rather than this one.
        /// </summary>
        public static List<Caixa240SegmentoJ> ObterDetalheSegmentoJ(object[] listaDeDetalhesSegmento, int loteDeServico)
        {
            return BuscarDetalheSegmento<Caixa240SegmentoJ>(listaDeDetalhesSegmento)
                .Where(c => c.LoteDeServico == loteDeServico).ToList();
        }

        /// <summary>
        /// The J and O pairing takes the first Z with FirstOrDefault and relies on this ascending
        /// order to get the nearest following Z.
        /// </summary>
        public static List<Caixa240SegmentoZ> ObterDetalheSegmentoZ(object[] listaDeDetalhesSegmento, int loteDeServico)
        {
            return BuscarDetalheSegmento<Caixa240SegmentoZ>(listaDeDetalhesSegmento)
                .Where(c => c.LoteDeServico == loteDeServico).OrderBy(x => x.NumeroSequencialDoRegistroDoLote).ToList();
        }

        /// <summary>
        /// Gives the O records of one batch in array order.
        /// </summary>
        public static List<Caixa240SegmentoO> ObterDetalheSegmentoO(object[] listaDeDetalhesSegmento, int loteDeServico)
        {
            return BuscarDetalheSegmento<Caixa240SegmentoO>(listaDeDetalhesSegmento)
                .Where(c => c.LoteDeServico == loteDeServico).ToList();
        }

        /// <summary>
        /// Gives the DARF records of one batch in array order.
        /// </summary>
        public static List<Caixa240SegmentoN2Darf> BuscarDetalheSegmentoN2Darf(
            object[] listaDeDetalhesSegmento, int loteDeServico)
        {
            return BuscarDetalheSegmento<Caixa240SegmentoN2Darf>(listaDeDetalhesSegmento)
                .Where(c => c.LoteDeServico == loteDeServico).ToList();
        }

        /// <summary>
        /// Gives the GPS records of one batch in array order.
        /// </summary>
        public static List<Caixa240SegmentoN1Gps> BuscarDetalheSegmentoN1Gps(
            object[] listaDeDetalhesSegmento, int loteDeServico)
        {
            return BuscarDetalheSegmento<Caixa240SegmentoN1Gps>(listaDeDetalhesSegmento)
                .Where(c => c.LoteDeServico == loteDeServico).ToList();
        }

        /// <summary>
        /// Returns an empty list when no record of type T is present, so a caller's loop over it
        /// simply adds nothing.
        /// </summary>
        public static List<T> BuscarDetalheSegmento<T>(object[] listaDeDetalhesSegmento)
        {
            // The match is on the exact runtime type. This keeps, for example, the Pix B and plain
            // B types separate even when one derives from the other.
            return
                listaDeDetalhesSegmento.Where(c => c.GetType() == typeof(T)).Cast<T>().ToList();
        }
    }
}
