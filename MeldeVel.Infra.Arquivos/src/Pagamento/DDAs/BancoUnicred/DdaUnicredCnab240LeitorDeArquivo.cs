/*
 * Parses a CNAB 240 DDA return file with FileHelpers' MultiRecordEngine and turns the parsed
 * records into DdaTransacao entries on the inherited DdaArquivo. Each line's record class is
 * chosen from characters at fixed zero-based positions: header checks run first, then detail
 * checks, then trailer checks, and a line none of them claims stops the read. After parsing, the
 * file date is taken from the file header. Batch headers, G segments and H segments are then
 * numbered in file order. Each G segment is joined with the batch header before it and with the H
 * segment right after it to build one transaction.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Pagamento.DDAs.BancoUnicred.Registros;
using DdaUnicredRegistroHeaderArquivo = MeldeVel.Infra.Arquivos.Pagamento.DDAs.CNAB240.Registros.DdaRegistroHeaderArquivo;
using DdaUnicredRegistroHeaderLote = MeldeVel.Infra.Arquivos.Pagamento.DDAs.CNAB240.Registros.DdaRegistroHeaderLote;
using DdaUnicredDetalheLoteSegmentoG = MeldeVel.Infra.Arquivos.Pagamento.DDAs.CNAB240.Registros.DdaDetalheLoteSegmentoG;
using DdaUnicredDetalheLoteSegmentoY03 = MeldeVel.Infra.Arquivos.Pagamento.DDAs.CNAB240.Registros.DdaDetalheLoteSegmentoY;
using DdaUnicredRegistroTrailerLote = MeldeVel.Infra.Arquivos.Pagamento.DDAs.CNAB240.Registros.DdaRegistroTrailerLote;
using DdaUnicredRegistroTrailerArquivo = MeldeVel.Infra.Arquivos.Pagamento.DDAs.CNAB240.Registros.DdaRegistroTrailerArquivo;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using MeldeVel.Infra.Arquivos.Bancos;

namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.BancoUnicred
{
    /// <summary>
    /// Reads one layout variant by supplying the record selector and the record-to-transaction
    /// conversion; the read sequence around them belongs to DdaBaseLeitorDeArquivos.
    /// </summary>
    public class DdaUnicredCnab240LeitorDeArquivo :
        DdaBaseLeitorDeArquivos
    {
        #region Construtores

        /// <summary>
        /// Stores a new DdaUnicredCnab240Layout in the inherited LayoutBancario property.
        /// PreencheListaDda builds its own layout instance to load the movement descriptions.
        /// </summary>
        public DdaUnicredCnab240LeitorDeArquivo()
        {
            LayoutBancario = new DdaUnicredCnab240Layout();
        }

        #endregion Construtores

        #region Metodos

        /// <summary>
        /// The record types listed here match every type that RecordSelector and
        /// SegmentosYPorRegistroOpcional can return.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            return new MultiRecordEngine(
                new RecordTypeSelector(RecordSelector),
                typeof(DdaUnicredRegistroHeaderArquivo),
                typeof(DdaUnicredRegistroHeaderLote),
                typeof(DdaUnicredDetalheLoteSegmentoG),
                typeof(DdaUnicredDetalheLoteSegmentoH),
                typeof(DdaUnicredDetalheLoteSegmentoY03),
                typeof(DdaUnicredDetalheLoteSegmentoY51),
                typeof(DdaUnicredDetalheLoteSegmentoY52),
                typeof(DdaUnicredDetalheLoteSegmentoY53),
                typeof(DdaUnicredRegistroTrailerLote),
                typeof(DdaUnicredRegistroTrailerArquivo));
        }

        /// <summary>
        /// Checks run in a fixed order and the first match wins. A line is tested as a header
        /// before it is tested as a detail or a trailer, so a line that would pass more than one
        /// check gets the header type. An unrecognised Y code gives a null type, and FileHelpers
        /// skips that line rather than throwing. Any other unclaimed line throws with the line text
        /// in the message.
        /// </summary>
        private Type RecordSelector(MultiRecordEngine engine, string recordString)
        {
            if (ValidaHeaders(recordString, out var type))
                return type;

            if (ValidaDetalhes(recordString, out var detalheType))
                return detalheType;

            if (ValidaTrailer(recordString, out var trailerType))
                return trailerType;

            throw new Exception($"Layout não identificado ou não suportado pelo sistema\nNão foi possível identificar o registro do arquivo para a linha [{recordString}]");
        }

        /// <summary>
        /// A file header is tested before a batch header. Both tests read fixed positions, so every
        /// line must be long enough for Substring or it throws ArgumentOutOfRangeException.
        /// </summary>
        private static bool ValidaHeaders(string recordString, out Type type)
        {
            if (SeForHeaderDoArquivo(recordString))
            {
                type = typeof(DdaUnicredRegistroHeaderArquivo);
                return true;
            }
            if (SeForHeaderDoLote(recordString))
            {
                type = typeof(DdaUnicredRegistroHeaderLote);
                return true;
            }
            type = null;
            return false;
        }

        /// <summary>
        /// Reads zero-based indexes 3–7. In CNAB 240 these are the batch number "0000" followed by
        /// record type "0". A line shorter than 8 characters throws here.
        /// </summary>
        private static bool SeForHeaderDoArquivo(string recordString)
        {
            return recordString.Substring(3, 5).Equals("00000");
        }

        private static bool SeForHeaderDoLote(string recordString)
        {
            // Reads indexes 7–8: record type '1' followed by the character 'I'. A line shorter
            // than 9 characters throws here.
            return recordString.Substring(7, 2).Equals("1I");
        }

        /// <summary>
        /// Index 13 holds the segment letter, and G, H and Y are tested in that order. A Y line
        /// always returns true, even when ObterTipoDoSegmentoY finds no type.
        /// </summary>
        private static bool ValidaDetalhes(string recordString, out Type type1)
        {
            if (SeforSegmentoG(recordString))
            {
                type1 = typeof(DdaUnicredDetalheLoteSegmentoG);
                return true;
            }

            if (SeForSegmentoH(recordString))
            {
                type1 = typeof(DdaUnicredDetalheLoteSegmentoH);
                return true;
            }

            if (SeForSegmentoY(recordString))
            {
                type1 = ObterTipoDoSegmentoY(recordString);
                return true;
            }
            type1 = null;
            return false;
        }

        /// <summary>
        /// Reads the two characters at indexes 17–18 as the optional record code. For example, "52"
        /// gives the Y52 type. When the code is not in the map, TryGetValue leaves the type null.
        /// </summary>
        private static Type ObterTipoDoSegmentoY(string recordString)
        {
            SegmentosYPorRegistroOpcional.TryGetValue(recordString.Substring(17, 2), out var type);
            return type;
        }

        private static bool SeforSegmentoG(string recordString)
        {
            return recordString.Substring(13, 1).Equals("G");
        }

        private static bool SeForSegmentoH(string recordString)
        {
            return recordString.Substring(13, 1).Equals("H");
        }
        private static bool SeForSegmentoY(string recordString)
        {
            return recordString.Substring(13, 1).Equals("Y");
        }

        /// <summary>
        /// Runs only after the header and detail checks have failed. Index 7 is the record type:
        /// '5' gives the batch trailer and '9' gives the file trailer.
        /// </summary>
        private static bool ValidaTrailer(string recordString, out Type recordSelector1)
        {

            if (SeForBancoLote(recordString))
            {
                recordSelector1 = typeof(DdaUnicredRegistroTrailerLote);
                return true;
            }

            if (SeForTrailerDoArquivo(recordString))
            {
                recordSelector1 = typeof(DdaUnicredRegistroTrailerArquivo);
                return true;
            }
            recordSelector1 = null;
            return false;
        }

        /// <summary>
        /// Tests whether index 7 is '5'. StartsWith on a one-character substring works here as an
        /// equality test.
        /// </summary>
        private static bool SeForBancoLote(string recordString)
        {
            return recordString.Substring(7, 1).StartsWith("5");
        }

        private static bool SeForTrailerDoArquivo(string recordString)
        {
            return recordString.Substring(7, 1).StartsWith("9");
        }


        /// <summary>
        /// If the file has no file header, DataDoArquivo keeps whatever value it already held.
        /// Otherwise the eight-digit date and six-digit time are joined by a space and parsed as
        /// "ddMMyyyy HHmmss". Text that does not fit this pattern throws FormatException.
        /// </summary>
        protected override DdaArquivo ConvertaListaDeRegistrosEmDdaArquivo(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            var ddaUnicredRegistroHeaderArquivo = BuscaHeaderDoArquivo(listaDeRegistrosDoArquivoDeRetorno);

            if (ddaUnicredRegistroHeaderArquivo != null)
                DdaArquivo.DataDoArquivo = DateTime.ParseExact(ddaUnicredRegistroHeaderArquivo.DataDeGeracao +
                                                               " " +
                                                               ddaUnicredRegistroHeaderArquivo.HoraDaGeracao,
                    "ddMMyyyy HHmmss", CultureInfo.InvariantCulture);

            PreencheListaDda(listaDeRegistrosDoArquivoDeRetorno, DdaArquivo);

            return DdaArquivo;
        }

        /// <summary>
        /// Join records by position. Headers, G segments and H segments receive running numbers,
        /// and each G segment then looks back for its batch header and forward for its H segment.
        /// For example, the sequence header, G, H, G, H is numbered 1, 2, 3, 4, 5. The two G
        /// segments both use header 1 and pair with H 3 and H 5.
        /// </summary>
        private static void PreencheListaDda(object[] listaDeRegistrosDoArquivoDeDda, DdaArquivo ddaArquivo)
        {
            // Must run before the lookups below, because they compare the Sequencia values
            // assigned here.
            AtualizaSequenciaRegistro(listaDeRegistrosDoArquivoDeDda);

            // GetType() == typeof(...) matches exact types only, so instances of derived types are
            // left out. Each list keeps file order.
            var headerDeLoteLista = listaDeRegistrosDoArquivoDeDda.Where(c => c.GetType() == typeof(DdaUnicredRegistroHeaderLote)).Cast<DdaUnicredRegistroHeaderLote>().ToList();
            var detalhesSegmentoG = listaDeRegistrosDoArquivoDeDda.Where(c => c.GetType() == typeof(DdaUnicredDetalheLoteSegmentoG)).Cast<DdaUnicredDetalheLoteSegmentoG>().ToList();
            var detalhesSegmentoH = listaDeRegistrosDoArquivoDeDda.Where(c => c.GetType() == typeof(DdaUnicredDetalheLoteSegmentoH)).Cast<DdaUnicredDetalheLoteSegmentoH>().ToList();

            DateTime? dataNula = null;
            var pais = CultureInfo.InvariantCulture;

            // loteAnterior holds the sequence of the last header taken. The global variable keeps
            // that header so that later G segments in the same batch can reuse it.
            var loteAnterior = 0;
            DdaUnicredRegistroHeaderLote ddaUnicredRegistroHeaderLoteGlobal = null;

            var ocorrencias = new DdaUnicredCnab240Layout().ObterOcorrencias();

            foreach (var segmentoG in detalhesSegmentoG)
            {
                // Looks for the first header, in file order, placed after the last one used and
                // before this G segment. For example, with headers at 1 and 6 and G segments at 2,
                // 4 and 7: G2 takes header 1, G4 finds none and reuses header 1, and G7 takes
                // header 6.
                var ddaUnicredRegistroHeaderLote = headerDeLoteLista.FirstOrDefault(x => x.Sequencia < segmentoG.Sequencia && x.Sequencia > loteAnterior);

                if (ddaUnicredRegistroHeaderLote != null)
                {
                    ddaUnicredRegistroHeaderLoteGlobal = ddaUnicredRegistroHeaderLote;
                    loteAnterior = ddaUnicredRegistroHeaderLote.Sequencia;
                }
                else
                    ddaUnicredRegistroHeaderLote = ddaUnicredRegistroHeaderLoteGlobal;

                // Finds the H segment in the same batch whose number is exactly one more than this
                // G segment's number. Y segments and trailers get no numbers, so a Y segment
                // between G and H does not break the pairing. With no match, segmentoH is null and
                // every field taken from H falls back to null or zero.
                var segmentoH = detalhesSegmentoH.FirstOrDefault(x => x.CodigoDoLote == segmentoG.CodigoDoLote && x.Sequencia.To<int>() == segmentoG.Sequencia.To<int>() + 1);

                // A G segment that comes before any batch header produces no transaction.
                if (ddaUnicredRegistroHeaderLote == null)
                    continue;

                // A date is parsed only when the field is not null and its numeric value is above
                // zero, so an all-zero field gives null. A nonzero value that is not a valid
                // ddMMyyyy date throws FormatException.
                DateTime? data1Desconto = segmentoG.Data1Desconto != null && segmentoG.Data1Desconto.To<int>() > 0m
                    ? DateTime.ParseExact(segmentoG.Data1Desconto, "ddMMyyyy", pais)
                    : dataNula;

                // When segmentoH is null, the lifted comparison with 0m is false, so the date
                // becomes null and no parse is attempted.
                DateTime? data2Desconto = segmentoH?.Data2Desconto != null && segmentoH?.Data2Desconto.To<int>() > 0m
                    ? DateTime.ParseExact(segmentoH?.Data2Desconto, "ddMMyyyy", pais)
                    : dataNula;

                DateTime? data3Desconto = segmentoH?.Data3Desconto != null && segmentoH?.Data3Desconto.To<int>() > 0m
                    ? DateTime.ParseExact(segmentoH?.Data3Desconto, "ddMMyyyy", pais)
                    : dataNula;

                DateTime? dataProtesto = segmentoG.DataLimiteProtesto != null && segmentoG.DataLimiteProtesto.To<int>() > 0m
                    ? DateTime.ParseExact(segmentoG.DataLimiteProtesto, "ddMMyyyy", pais)
                    : dataNula;

                DateTime? dataMulta = segmentoH?.DataMulta != null && segmentoH?.DataMulta.To<int>() > 0m
                    ? DateTime.ParseExact(segmentoH?.DataMulta, "ddMMyyyy", pais)
                    : dataNula;

                // Builds the barcode by joining six G fields in this order: bank, currency, check
                // digit, due factor, value and free field.
                var codigoBarras = segmentoG.NumeroBancoCamaraCompensadora +
                                   segmentoG.CodigoMoedaCodigoBarras + segmentoG.Dac +
                                   segmentoG.FatorVencimento + segmentoG.Valor + segmentoG.CampoLivre;

                // Leading zeros are removed before cleaning. An inscription type of 1 is cleaned
                // as a CPF, and any other value is cleaned as a CNPJ.
                var CedenteCnpjCpf = segmentoG.TipoInscricaoCedente == 1
                    ? segmentoG.NumeroInscricaoCedente.TrimStart('0').LimparCpf()
                    : segmentoG.NumeroInscricaoCedente.TrimStart('0').LimparCnpj();

                var empresaCnpjCpf = ddaUnicredRegistroHeaderLote.TipoDaInscricaoDaEmpresa == 1
                    ? ddaUnicredRegistroHeaderLote.NumeroDaInscricaoDaEmpresa.TrimStart('0').LimparCpf()
                    : ddaUnicredRegistroHeaderLote.NumeroDaInscricaoDaEmpresa.TrimStart('0').LimparCnpj();

                // With no H segment, the condition is false and the null-conditional chain in the
                // CNPJ branch yields null.
                var sacadorAvalistaCnpjCpf = segmentoH?.TipoInscricaoSacadorAvalista == 1
                    ? segmentoH.NumeroInscricaoSacadorAvalista?.TrimStart('0').LimparCpf()
                    : segmentoH?.NumeroInscricaoSacadorAvalista?.TrimStart('0').LimparCnpj();

                var ddaTransacaos = ddaArquivo.ListaDdaTransacao;

                // In the company account, bank code "112" is stored as "136", while the assignor
                // account keeps the raw G value. DescricaoMovimento uses the value of the first
                // occurrence whose key equals the H movement code, and an empty string when no
                // code or no match exists. Issue and due dates of DateTime.MinValue are stored as
                // null. A missing guarantor name becomes a single space.
                ddaTransacaos.Add(new DdaTransacao
                {
                    EmpresaNome = ddaUnicredRegistroHeaderLote.NomeDaEmpresa,
                    EmpresaInscricao = empresaCnpjCpf,
                    EmpresaCodigoConverio = ddaUnicredRegistroHeaderLote.CodigoConvenioNoBanco,
                    EmpresaConta = new IdentificacaoDaContaCorrente
                    {
                        CodigoDoBanco = ddaUnicredRegistroHeaderLote.CodigoDoBanco == "112" ? "136" : ddaUnicredRegistroHeaderLote.CodigoDoBanco,
                        NumeroDaAgencia = ddaUnicredRegistroHeaderLote.Agencia,
                        DigitoVerificadorDaAgencia = ddaUnicredRegistroHeaderLote.DigitoAgencia,
                        NumeroDaConta = ddaUnicredRegistroHeaderLote.ContaCorrente,
                        DigitoVerificadorDaConta = ddaUnicredRegistroHeaderLote.DigitoContaCorrente,
                        DigitoVerificadorDaAgenciaEConta = ddaUnicredRegistroHeaderLote.Dac
                    },
                    CedenteNome = segmentoG.NomeCedente,
                    CedenteTipoInscricao = segmentoG.TipoInscricaoCedente,
                    CedenteNumeroInscricao = CedenteCnpjCpf,
                    PracaCobranca = segmentoG.PracaCobranca,
                    CedenteConta = new IdentificacaoDaContaCorrente
                    {
                        CodigoDoBanco = segmentoG.NumeroBancoCamaraCompensadora,
                        NumeroDaAgencia = segmentoG.AgenciaCobranca,
                        DigitoVerificadorDaAgencia = segmentoG.AgenciaCobrancaDigito
                    },
                    CodigoMoeda = segmentoG.CodigoMoeda,
                    CodigoBarras = codigoBarras,
                    CodigoDeMovimento = segmentoH?.CodigoDeMovimento,
                    DescricaoMovimento = string.IsNullOrEmpty(segmentoH?.CodigoDeMovimento) ? string.Empty : ocorrencias.FirstOrDefault(o => o.Key == segmentoH?.CodigoDeMovimento).Value ?? string.Empty,
                    CarteiraCobranca = segmentoG.CarteiraCobranca,
                    EspecieTitulo = segmentoG.EspecieTitulo,
                    EmissaoTitulo = segmentoG.EmissaoTitulo.ConverteStringParaData("ddMMyyyy") == DateTime.MinValue
                        ? dataNula
                        : segmentoG.EmissaoTitulo.ConverteStringParaData("ddMMyyyy"),
                    DataVencimento = segmentoG.DataVencimento.ConverteStringParaData("ddMMyyyy") == DateTime.MinValue
                        ? dataNula
                        : segmentoG.DataVencimento.ConverteStringParaData("ddMMyyyy"),
                    NumeroDocumento = segmentoG.NumeroDocumentoCobranca,
                    ValorNominalTitulo = segmentoG.ValorNominalTitulo,
                    QuantidadeMoeda = segmentoG.QuantidadeMoeda.ConvertTo2Decimal(),
                    Codigo1Desconto = segmentoG.Codigo1Desconto ?? decimal.Zero.To<int>(),
                    Data1Desconto = data1Desconto,
                    Valor1Desconto = segmentoG.Valor1Desconto,
                    CodigoJurosMora = segmentoG.CodigoJurosMora?.To<int>() ?? decimal.Zero.To<int>(),
                    JurosDeMora = segmentoG.JurosDeMora,
                    CodigoProtesto = segmentoG.CodigoProtesto?.To<int>() ?? decimal.Zero.To<int>(),
                    DataLimiteProtesto = dataProtesto,
                    NumeroDiaProtesto = segmentoG.NumeroDiaProtesto,
                    Codigo2Desconto = segmentoH?.Codigo2Desconto ?? decimal.Zero.To<int>(),
                    Data2Desconto = data2Desconto,
                    Valor2Desconto = segmentoH?.Valor2Desconto ?? decimal.Zero,
                    Codigo3Desconto = segmentoH?.Codigo3Desconto ?? decimal.Zero.To<int>(),
                    Data3Desconto = data3Desconto,
                    Valor3Desconto = segmentoH?.Valor3Desconto ?? decimal.Zero,
                    CodigoMulta = segmentoH?.CodigoMulta?.To<int>() ?? decimal.Zero.To<int>(),
                    DataMulta = dataMulta,
                    ValorMulta = segmentoH?.ValorMulta ?? decimal.Zero,
                    ValorAbatimento = segmentoH?.ValorAbatimento ?? decimal.Zero,
                    Instrucao1 = segmentoH?.Instrucao1,
                    Instrucao2 = segmentoH?.Instrucao2,
                    SacadorAvalistaTipoInscricao = segmentoH?.TipoInscricaoSacadorAvalista ?? decimal.Zero.To<int>(),
                    SacadorAvalistaNumeroInscricao = (sacadorAvalistaCnpjCpf),
                    SacadorAvalistaNome = segmentoH?.NomeSacadorAvalista ?? " "
                });
            }
        }

        /// <summary>
        /// The counter starts at 1 and advances only for batch headers, G segments and H segments.
        /// All other records keep their existing Sequencia. The records are changed in place, so
        /// the caller's array carries the new numbers.
        /// </summary>
        private static void AtualizaSequenciaRegistro(object[] listaDeRegistrosDoArquivoDeDda)
        {
            var sequencia = 1;
            foreach (var obj in listaDeRegistrosDoArquivoDeDda)
            {
                if (obj is DdaUnicredRegistroHeaderLote ddaUnicredRegistroHeaderLote)
                {
                    ddaUnicredRegistroHeaderLote.Sequencia = sequencia;
                    sequencia++;
                }
                else if (obj is DdaUnicredDetalheLoteSegmentoG ddaUnicredDetalheLoteSegmentoG)
                {
                    ddaUnicredDetalheLoteSegmentoG.Sequencia = sequencia;
                    sequencia++;
                }
                else if (obj is DdaUnicredDetalheLoteSegmentoH ddaUnicredDetalheLoteSegmentoH)
                {
                    ddaUnicredDetalheLoteSegmentoH.Sequencia = sequencia;
                    sequencia++;
                }
            }
        }

        /// <summary>
        /// Returns the first file header in the array, or null when there is none.
        /// </summary>
        private static DdaUnicredRegistroHeaderArquivo BuscaHeaderDoArquivo(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            return listaDeRegistrosDoArquivoDeRetorno.Where(c => c.GetType() == typeof(DdaUnicredRegistroHeaderArquivo))
                .Cast<DdaUnicredRegistroHeaderArquivo>().FirstOrDefault();
        }

        #endregion Metodos

        #region Campos

        /// <summary>
        /// Maps the two-character code at indexes 17–18 of a Y line to its record type. Codes not
        /// listed here give null from ObterTipoDoSegmentoY.
        /// </summary>
        private static readonly Dictionary<string, Type> SegmentosYPorRegistroOpcional =
               new Dictionary<string, Type>
               {
                    {"03",typeof(DdaUnicredDetalheLoteSegmentoY03)},
                    {"51",typeof(DdaUnicredDetalheLoteSegmentoY51)},
                    {"52",typeof(DdaUnicredDetalheLoteSegmentoY52)},
                    {"53",typeof(DdaUnicredDetalheLoteSegmentoY53)}
               };

        #endregion Campos
    }
}
