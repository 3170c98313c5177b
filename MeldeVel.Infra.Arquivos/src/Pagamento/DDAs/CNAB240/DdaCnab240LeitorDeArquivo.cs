/*
 * Reads CNAB 240 DDA files with a FileHelpers MultiRecordEngine and turns the parsed records into
 * DDA transactions. For each line the engine calls RecordSelector, which picks a record type from
 * fixed character positions: header checks first, then detail, then trailer, throwing when none
 * match. ConvertaListaDeRegistrosEmDdaArquivo takes the parsed records in file order. It sets the
 * file timestamp from the file header, then builds one DdaTransacao per G segment, filled from the
 * lot header above it and the H segment right after it. Sequence numbers on the parsed records are
 * rewritten before this pairing, because the pairing relies on them.
 */
using System;
using System.Globalization;
using System.Linq;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Pagamento.DDAs.CNAB240.Registros;
using MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240.Registros.Lote2;
using MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240.Registros.Lote3;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.Infra.Arquivos.Bancos;

namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.CNAB240
{
    public class DdaCnab240LeitorDeArquivo : DdaBaseLeitorDeArquivos
    {
        public DdaCnab240LeitorDeArquivo()
        {
            LayoutBancario = new DdaCnab240Layout();
        }

        /// <summary>
        /// Every type RecordSelector can return must be in this list, because the engine only
        /// builds the record types it was given. The nine types cover file and lot headers, the G,
        /// H, Y and J segments, and both trailers.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            return new MultiRecordEngine
            (
                new RecordTypeSelector(RecordSelector),
                typeof(DdaRegistroHeaderArquivo),
                typeof(DdaRegistroHeaderLote),
                typeof(DdaDetalheLoteSegmentoG),
                typeof(DdaDetalheLoteSegmentoH),
                typeof(DdaDetalheLoteSegmentoY),
                typeof(DdaRegistroTrailerLote),
                typeof(Febraban240HeaderDoLoteV012),
                typeof(Febraban240SegmentoJ),
                typeof(DdaRegistroTrailerArquivo)
            );
        }
        /// <summary>
        /// Called by the engine once per line. The order of the three checks matters: a line is
        /// tested as a detail only if no header check matched, and as a trailer only if no segment
        /// check matched. Lines too short for the fixed positions make Substring throw
        /// ArgumentOutOfRangeException before the exception below is reached.
        /// </summary>
        private Type RecordSelector(MultiRecordEngine engine, string recordString)
        {
            Type type;

            if (ValidaHeaders(recordString, out type))
                return type;

            Type detalhesType;
            if (ValidaDetalhes(recordString, out detalhesType))
                return detalhesType;

            Type trailerType;
            if (ValidaTrailer(recordString, out trailerType))
                return trailerType;

            // The offending line is put into the message so that the unsupported record can be
            // found in the file.
            throw new Exception("Layout não identificado ou não suportado pelo sistema\n" +
                                "Não foi possível identificar o registro do arquivo para a linha [" + recordString + "]");
        }

        /// <summary>
        /// On a match, sets the out type and returns true. Otherwise it returns false with a null
        /// type, so RecordSelector can go on to the next group of checks.
        /// </summary>
        private static bool ValidaHeaders(string recordString, out Type type)
        {
            if (SeForHeaderDoArquivo(recordString))
            {
                type = typeof(DdaRegistroHeaderArquivo);
                return true;
            }
            if (SeForHeaderDoLote(recordString))
            {
                type = typeof(DdaRegistroHeaderLote);
                return true;
            }
            if (SeForHeaderDoLotePagamento(recordString))
            {
                type = typeof(Febraban240HeaderDoLoteV012);
                return true;
            }
            type = null;
            return false;
        }
        /// <summary>
        /// Zero-based indexes 3 to 7 all being "0" marks the file header. This test runs before the
        /// lot header tests.
        /// </summary>
        private static bool SeForHeaderDoArquivo(string recordString) => recordString.Substring(3, 5).Equals("00000");
        /// <summary>
        /// Two characters at indexes 7 and 8: "1I" or "1T" maps to the DDA lot header. "1C" in the
        /// next check maps to the Febraban payment lot header instead.
        /// </summary>
        private static bool SeForHeaderDoLote(string recordString) => recordString.Substring(7, 2) == "1I" || recordString.Substring(7, 2) == "1T";
        private static bool SeForHeaderDoLotePagamento(string recordString) => recordString.Substring(7, 2) == "1C";

        /// <summary>
        /// Segment J needs '3' at index 7 as well as 'J' at index 13. G, H and Y further down check
        /// index 13 alone.
        /// </summary>
        private static bool SeForSegmentoJ(string recordString) => recordString.Substring(7, 1) == "3" && recordString.Substring(13, 1) == "J";
        /// <summary>
        /// Checks J first, then G, H and Y. The first match wins, and the out type is null when
        /// nothing matches.
        /// </summary>
        private static bool ValidaDetalhes(string recordString, out Type type1)
        {
            if (SeForSegmentoJ(recordString))
            {
                type1 = typeof(Febraban240SegmentoJ);
                return true;
            }

            if (SeforSegmentoG(recordString))
            {
                type1 = typeof(DdaDetalheLoteSegmentoG);
                return true;
            }

            if (SeForSegmentoH(recordString))
            {
                type1 = typeof(DdaDetalheLoteSegmentoH);
                return true;
            }

            if (SeForSegmentoY(recordString))
            {
                type1 = typeof(DdaDetalheLoteSegmentoY);
                return true;
            }
            type1 = null;
            return false;
        }
        private static bool SeforSegmentoG(string recordString) => recordString.Substring(13, 1) == "G";
        private static bool SeForSegmentoH(string recordString) => recordString.Substring(13, 1) == "H";
        private static bool SeForSegmentoY(string recordString) => recordString.Substring(13, 1) == "Y";
        /// <summary>
        /// Reached only when no header or segment matched. Index 7 set to '5' gives the lot trailer
        /// and '9' gives the file trailer.
        /// </summary>
        private static bool ValidaTrailer(string recordString, out Type recordSelector1)
        {

            if (SeForBancoLote(recordString))
            {
                recordSelector1 = typeof(DdaRegistroTrailerLote);
                return true;
            }

            if (SeForTrailerDoArquivo(recordString))
            {
                recordSelector1 = typeof(DdaRegistroTrailerArquivo);
                return true;
            }

            recordSelector1 = null;
            return false;
        }
        private static bool SeForBancoLote(string recordString) => recordString.Substring(7, 1).StartsWith("5");
        private static bool SeForTrailerDoArquivo(string recordString) => recordString.Substring(7, 1).StartsWith("9");
        /// <summary>
        /// The file date is set only when a file header exists; otherwise DataDoArquivo is left as
        /// it was. The transactions are then appended to the same DdaArquivo that is returned.
        /// </summary>
        protected override DdaArquivo ConvertaListaDeRegistrosEmDdaArquivo(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            var headerDoArquivo = BuscaHeaderDoArquivo(listaDeRegistrosDoArquivoDeRetorno);
            // Date and time are joined with a space and must match "ddMMyyyy HHmmss" exactly:
            // eight digits of day, month and year, a space, then six digits of hour, minute and
            // second. Anything else makes ParseExact throw FormatException.
            if (headerDoArquivo != null)
                DdaArquivo.DataDoArquivo = DateTime.ParseExact(headerDoArquivo.DataDeGeracao + " " + headerDoArquivo.HoraDaGeracao, "ddMMyyyy HHmmss", CultureInfo.InvariantCulture);

            PreencheListaDda(listaDeRegistrosDoArquivoDeRetorno, DdaArquivo);
            return DdaArquivo;
        }

        /// <summary>
        /// Builds one transaction per G segment and adds it to ddaArquivo.ListaDdaTransacao. Y and
        /// J segments are parsed but never read here.
        /// </summary>
        private static void PreencheListaDda(object[] listaDeRegistrosDoArquivoDeDda, DdaArquivo ddaArquivo)
        {
            // Must run before the lists below are built, because both the header lookup and the
            // G-to-H pairing compare these rewritten sequence numbers.
            AtualizaSequenciaRegistro(listaDeRegistrosDoArquivoDeDda);

            // GetType equality keeps only records of exactly these types; subclasses are not
            // matched.
            var listaHeaderDoLote = listaDeRegistrosDoArquivoDeDda.Where(c => c.GetType() == typeof(DdaRegistroHeaderLote)).Cast<DdaRegistroHeaderLote>().ToList();
            var listaSegmentoG = listaDeRegistrosDoArquivoDeDda.Where(c => c.GetType() == typeof(DdaDetalheLoteSegmentoG)).Cast<DdaDetalheLoteSegmentoG>().ToList();
            var listaSegmentoH = listaDeRegistrosDoArquivoDeDda.Where(c => c.GetType() == typeof(DdaDetalheLoteSegmentoH)).Cast<DdaDetalheLoteSegmentoH>().ToList();

            // A null DateTime stands for "no date" in every optional date field below.
            DateTime? dataZerada = null;
            var culturaInvariante = CultureInfo.InvariantCulture;

            // Carries the current lot header across iterations, so that G segments after the first
            // one in a lot still find their header.
            var sequenciaLoteAnterior = 0;
            DdaRegistroHeaderLote headerLoteAnterior = null;
            var ocorrencias = new DdaCnab240Layout().ObterOcorrencias();

            foreach (var segmentoG in listaSegmentoG)
            {
                // Looks for a lot header between the previous header and this G. Trace: lot header
                // 1, G 2, H 3, G 4, H 5, lot header 6, G 7. G 2 finds header 1. G 4 finds none
                // between 1 and 4 and reuses header 1. G 7 finds header 6. If two headers lie in
                // that range, FirstOrDefault takes the earlier one.
                var header = listaHeaderDoLote.FirstOrDefault(x => x.Sequencia < segmentoG.Sequencia && x.Sequencia > sequenciaLoteAnterior);
                if (header != null)
                {
                    headerLoteAnterior = header;
                    sequenciaLoteAnterior = header.Sequencia;
                }
                else
                {
                    header = headerLoteAnterior;
                }

                // H pairs with G only when it has the same CodigoDoLote and the next sequence
                // number. Since only lot headers, G and H are numbered, a Y segment between them
                // does not break the pairing. With no match, segmentoH is null and every H-derived
                // field falls back to a default.
                var segmentoH = listaSegmentoH.FirstOrDefault(x => x.CodigoDoLote == segmentoG.CodigoDoLote && x.Sequencia.To<int>() == segmentoG.Sequencia.To<int>() + 1);
                // A G segment with no lot header before it is skipped and produces no transaction.
                if (header == null)
                    continue;

                // A date is parsed only when its text is present and converts to a number above
                // zero, so "00000000" becomes null. A non-zero text that is not a valid ddMMyyyy
                // date makes ParseExact throw.
                var data1Desconto = segmentoG.Data1Desconto != null && segmentoG.Data1Desconto.To<int>() > 0
                    ? DateTime.ParseExact(segmentoG.Data1Desconto, "ddMMyyyy", culturaInvariante)
                    : dataZerada;

                var data2Desconto = segmentoH?.Data2Desconto != null && segmentoH?.Data2Desconto.To<int>() > 0
                    ? DateTime.ParseExact(segmentoH?.Data2Desconto, "ddMMyyyy", culturaInvariante)
                    : dataZerada;

                var data3Desconto = segmentoH?.Data3Desconto != null && segmentoH?.Data3Desconto.To<int>() > 0
                    ? DateTime.ParseExact(segmentoH?.Data3Desconto, "ddMMyyyy", culturaInvariante)
                    : dataZerada;

                var dataLimiteProtesto = segmentoG.DataLimiteProtesto != null && segmentoG.DataLimiteProtesto.To<int>() > 0
                    ? DateTime.ParseExact(segmentoG.DataLimiteProtesto, "ddMMyyyy", culturaInvariante)
                    : dataZerada;

                var dataMulta = segmentoH?.DataMulta != null && segmentoH?.DataMulta.To<int>() > 0
                    ? DateTime.ParseExact(segmentoH?.DataMulta, "ddMMyyyy", culturaInvariante)
                    : dataZerada;

                // Builds the barcode by concatenating the G fields in barcode order: bank,
                // currency, check digit, due-date factor, value, then free field.
                var codigoBarras = segmentoG.NumeroBancoCamaraCompensadora +
                                   segmentoG.CodigoMoedaCodigoBarras +
                                   segmentoG.Dac +
                                   segmentoG.FatorVencimento +
                                   segmentoG.Valor +
                                   segmentoG.CampoLivre;

                // Tipo 1 goes through LimparCpf; every other value, including 0, goes through
                // LimparCnpj. Leading zeros are trimmed first.
                var cedenteNumeroInscricao = segmentoG.TipoInscricaoCedente == 1
                        ? segmentoG.NumeroInscricaoCedente.TrimStart('0').LimparCpf()
                        : segmentoG.NumeroInscricaoCedente.TrimStart('0').LimparCnpj();

                var empresaNumeroInscricao = header.TipoDaInscricaoDaEmpresa == 1
                        ? header.NumeroDaInscricaoDaEmpresa.TrimStart('0').LimparCpf()
                        : header.NumeroDaInscricaoDaEmpresa.TrimStart('0').LimparCnpj();

                // H-derived fields fall back to 0, decimal zero, null or a single space when no H
                // segment was paired. DescricaoMovimento is empty when the code is missing, and
                // otherwise comes from the layout's occurrence list. Issue and due dates equal to
                // DateTime.MinValue are stored as null. The drawer's inscription skips the first
                // character and takes the next 14, so that text must be at least 15 characters
                // long.
                ddaArquivo.ListaDdaTransacao.Add(new DdaTransacao
                {
                    EmpresaNome = header.NomeDaEmpresa,
                    EmpresaInscricao = empresaNumeroInscricao,
                    EmpresaCodigoConverio = header.CodigoConvenioNoBanco,
                    EmpresaConta = new IdentificacaoDaContaCorrente
                    {
                        CodigoDoBanco = header.CodigoDoBanco,
                        NumeroDaAgencia = header.Agencia,
                        DigitoVerificadorDaAgencia = header.DigitoAgencia,
                        NumeroDaConta = header.ContaCorrente,
                        DigitoVerificadorDaConta = header.DigitoContaCorrente,
                        DigitoVerificadorDaAgenciaEConta = header.Dac
                    },
                    CedenteNome = segmentoG.NomeCedente,
                    CedenteTipoInscricao = segmentoG.TipoInscricaoCedente,
                    CedenteNumeroInscricao = cedenteNumeroInscricao,
                    PracaCobranca = segmentoG.PracaCobranca,
                    CedenteConta = new IdentificacaoDaContaCorrente
                    {
                        CodigoDoBanco = segmentoG.NumeroBancoCamaraCompensadora,
                        NumeroDaAgencia = segmentoG.AgenciaCobranca,
                        DigitoVerificadorDaAgencia = segmentoG.AgenciaCobrancaDigito,
                    },
                    CodigoMoeda = segmentoG.CodigoMoeda,
                    CodigoBarras = codigoBarras,
                    CodigoDeMovimento = segmentoH?.CodigoDeMovimento,
                    DescricaoMovimento = string.IsNullOrEmpty(segmentoH?.CodigoDeMovimento) ? string.Empty : ocorrencias.FirstOrDefault(o => o.Key == segmentoH?.CodigoDeMovimento).Value ?? string.Empty,
                    CarteiraCobranca = segmentoG.CarteiraCobranca,
                    EspecieTitulo = segmentoG.EspecieTitulo,
                    EmissaoTitulo = segmentoG.EmissaoTitulo.ConverteStringParaData("ddMMyyyy") == DateTime.MinValue ? dataZerada : segmentoG.EmissaoTitulo.ConverteStringParaData("ddMMyyyy"),
                    DataVencimento = segmentoG.DataVencimento.ConverteStringParaData("ddMMyyyy") == DateTime.MinValue ? dataZerada : segmentoG.DataVencimento.ConverteStringParaData("ddMMyyyy"),
                    NumeroDocumento = segmentoG.NumeroDocumentoCobranca,
                    ValorNominalTitulo = segmentoG.ValorNominalTitulo,
                    QuantidadeMoeda = segmentoG.QuantidadeMoeda.ConvertTo2Decimal(),
                    Codigo1Desconto = segmentoG.Codigo1Desconto ?? decimal.Zero.To<int>(),
                    Data1Desconto = data1Desconto,
                    Valor1Desconto = segmentoG.Valor1Desconto,
                    CodigoJurosMora = segmentoG.CodigoJurosMora?.To<int>() ?? decimal.Zero.To<int>(),
                    JurosDeMora = segmentoG.JurosDeMora,
                    CodigoProtesto = segmentoG.CodigoProtesto?.To<int>() ?? decimal.Zero.To<int>(),
                    DataLimiteProtesto = dataLimiteProtesto,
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
                    SacadorAvalistaTipoInscricao = segmentoH?.TipoInscricaoSacadorAvalista.To<int>() ?? decimal.Zero.To<int>(),
                    SacadorAvalistaNumeroInscricao = segmentoH?.NumeroInscricaoSacadorAvalista?.Substring(1, 14).LimparCnpj(),
                    SacadorAvalistaNome = segmentoH?.NomeSacadorAvalista ?? " "
                });
            }
        }

        /// <summary>
        /// Numbers lot headers, G segments and H segments from 1 in file order, sharing one counter
        /// and overwriting whatever the parser read. Example: lot header, G, Y, H gets 1, 2,
        /// unnumbered, 3. The records are changed in place.
        /// </summary>
        private static void AtualizaSequenciaRegistro(object[] listaDeRegistrosDoArquivoDeDda)
        {
            int sequencia = 1;
            foreach (var item in listaDeRegistrosDoArquivoDeDda)
            {
                if (item is DdaRegistroHeaderLote registroHeaderLote)
                {
                    registroHeaderLote.Sequencia = sequencia;
                    sequencia++;
                }

                else if (item is DdaDetalheLoteSegmentoG segmentoG)
                {
                    segmentoG.Sequencia = sequencia;
                    sequencia++;
                }

                else if (item is DdaDetalheLoteSegmentoH segmentoH)
                {
                    segmentoH.Sequencia = sequencia;
                    sequencia++;
                }
            }
        }

        /// <summary>
        /// Returns the first record whose exact type is the file header, or null when the file has
        /// none.
        /// </summary>
        private static DdaRegistroHeaderArquivo BuscaHeaderDoArquivo(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            var header = listaDeRegistrosDoArquivoDeRetorno
                .Where(c => c.GetType() == typeof(DdaRegistroHeaderArquivo))
                .Cast<DdaRegistroHeaderArquivo>()
                .FirstOrDefault();
            return header;
        }
    }
}
