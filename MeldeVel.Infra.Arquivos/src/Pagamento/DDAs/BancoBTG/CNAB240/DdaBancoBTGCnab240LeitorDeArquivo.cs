/*
 * Turns a CNAB240 DDA return file into a DdaArquivo holding one DdaTransacao per segment G line. A
 * FileHelpers MultiRecordEngine reads the file, and RecordSelector picks a record type for each
 * line from characters at fixed positions, checking headers, then details, then trailers. After
 * parsing, the file header supplies the file date. Lot headers and G and H segments are then
 * renumbered in file order, so each G can be tied to the lot header before it and to the H segment
 * that comes right after it. Zero dates become null, and inscription numbers are formatted as CPF
 * or CNPJ.
 */
using MeldeVel.Infra.Tipos.Extensoes;
using FileHelpers;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Pagamento.DDAs.BancoBTG.CNAB240.Registros;
using System;
using System.Globalization;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.BancoBTG.CNAB240
{
    public class DdaBancoBTGCnab240LeitorDeArquivo : DdaBaseLeitorDeArquivos
    {
        /// <summary>
        /// Sets the inherited LayoutBancario to this layout; PreencheListaDda also creates its own
        /// instance of the same layout to read movement descriptions.
        /// </summary>
        public DdaBancoBTGCnab240LeitorDeArquivo() => LayoutBancario = new DdaBancoBTGCnab240Layout();

        /// <summary>
        /// RecordSelector must return one of these seven types for every line, or parsing stops.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo() => new MultiRecordEngine(RecordSelector,
            typeof(DdaBancoBTGRegistroHeaderArquivo),
            typeof(DdaBancoBTGRegistroHeaderLote),
            typeof(DdaBancoBTGSegmentoG),
            typeof(DdaBancoBTGSegmentoH),
            typeof(DdaBancoBTGSegmentoY),
            typeof(DdaBancoBTGRegistroTrailerLote),
            typeof(DdaBancoBTGRegistroTrailerArquivo)
            );

        /// <summary>
        /// The order of the chain decides ambiguous lines: a line with "00000" at indices 3 to 7 is
        /// taken as a file header even if index 13 holds G. A line that matches no check throws,
        /// which aborts reading the whole file.
        /// </summary>
        private Type RecordSelector(MultiRecordEngine engine, string recordString) =>
            ValidaHeaders(recordString, out var recordSelector) ? recordSelector :
            ValidaDetalhes(recordString, out var recordSelector1) ? recordSelector1 :
            ValidaTrailer(recordString, out var recordSelector2) ? recordSelector2 : throw new Exception($"Layout não identificado ou não suportado pelo sistema\nNão foi possível identificar o registro do arquivo para a linha [{recordString}]");

        /// <summary>
        /// The file header test runs before the lot header test, so a line that passes both is
        /// typed as a file header.
        /// </summary>
        private static bool ValidaHeaders(string recordString, out Type type)
        {
            if (SeForHeaderDoArquivo(recordString))
            {
                type = typeof(DdaBancoBTGRegistroHeaderArquivo);
                return true;
            }
            else if (SeForHeaderDoLote(recordString))
            {
                type = typeof(DdaBancoBTGRegistroHeaderLote);
                return true;
            }

            type = null;
            return false;
        }

        /// <summary>
        /// Reads zero-based indices 3 to 7; a line shorter than 8 characters makes Substring throw
        /// ArgumentOutOfRangeException rather than return false.
        /// </summary>
        private static bool SeForHeaderDoArquivo(string recordString) => recordString.Substring(3, 5).Equals("00000");

        /// <summary>
        /// Only the pairs "1I" and "1T" at indices 7 and 8 count as a lot header; any other pair
        /// falls through to the detail and trailer checks.
        /// </summary>
        private static bool SeForHeaderDoLote(string recordString) => recordString.Substring(7, 2) == "1I" || recordString.Substring(7,2) == "1T";

        /// <summary>
        /// Tells segments apart by the single letter at index 13, tested as G, then H, then Y.
        /// </summary>
        private static bool ValidaDetalhes(string recordString, out Type type1)
        {
            if (SeforSegmentoG(recordString))
            {
                type1 = typeof(DdaBancoBTGSegmentoG);
                return true;
            }
            if (SeForSegmentoH(recordString))
            {
                type1 = typeof(DdaBancoBTGSegmentoH);
                return true;
            }
            if (SeForSegmentoY(recordString))
            {
                type1 = typeof(DdaBancoBTGSegmentoY);
                return true;
            }
            type1 = null;
            return false;
        }

        /// <summary>
        /// Lines shorter than 14 characters throw here, because this runs before the trailer
        /// checks.
        /// </summary>
        private static bool SeforSegmentoG(string recordString) => recordString.Substring(13, 1) == "G";

        private static bool SeForSegmentoH(string recordString) => recordString.Substring(13, 1) == "H";

        private static bool SeForSegmentoY(string recordString) => recordString.Substring(13, 1) == "Y";

        /// <summary>
        /// Reached only when neither a header nor a G, H or Y segment matched.
        /// </summary>
        private static bool ValidaTrailer(string recordString, out Type recordSelector1)
        {
            if (SeForBancoLote(recordString))
            {
                recordSelector1 = typeof(DdaBancoBTGRegistroTrailerLote);
                return true;
            }
            if (SeForTrailerDoArquivo(recordString))
            {
                recordSelector1 = typeof(DdaBancoBTGRegistroTrailerArquivo);
                return true;
            }
            recordSelector1 = null;
            return false;
        }

        /// <summary>
        /// Only index 7 is read, so StartsWith on that one character is a plain equality test: "5"
        /// marks a lot trailer.
        /// </summary>
        private static bool SeForBancoLote(string recordString) => recordString.Substring(7, 1).StartsWith("5");

        /// <summary>
        /// "9" at index 7 marks the file trailer.
        /// </summary>
        private static bool SeForTrailerDoArquivo(string recordString) => recordString.Substring(7, 1).StartsWith("9");

        /// <summary>
        /// Date and time are joined with a space and must match "ddMMyyyy HHmmss" exactly, or
        /// ParseExact throws FormatException. When the file has no header, DataDoArquivo keeps
        /// whatever value it already had.
        /// </summary>
        protected override DdaArquivo ConvertaListaDeRegistrosEmDdaArquivo(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            var headerArquivo = BuscaHeaderDoArquivo(listaDeRegistrosDoArquivoDeRetorno);
            if (headerArquivo != null)
                DdaArquivo.DataDoArquivo = DateTime.ParseExact(headerArquivo.DataDeGeracao + " " + headerArquivo.HoraDaGeracao, @"ddMMyyyy HHmmss", CultureInfo.InvariantCulture);
            PreencheListaDda(listaDeRegistrosDoArquivoDeRetorno, DdaArquivo);
            return DdaArquivo;
        }

        /// <summary>
        /// Adds one transaction per G segment, filling fields from the G, its lot header and, when
        /// one is found, its H segment.
        /// </summary>
        private static void PreencheListaDda(object[] listaDeRegistrosDoArquivoDeDda, DdaArquivo ddaArquivo)
        {
            // Must run before the matching below, since both the lot lookup and the H lookup
            // compare the Sequencia values set here.
            AtualizaSequenciaRegistro(listaDeRegistrosDoArquivoDeDda);
            // GetType equality keeps only exact types, so instances of derived record types are
            // left out.
            var listaHeaders = listaDeRegistrosDoArquivoDeDda.Where(c => c.GetType() == typeof(DdaBancoBTGRegistroHeaderLote)).Cast<DdaBancoBTGRegistroHeaderLote>().ToList();
            var listaDetalhesSegmentoG = listaDeRegistrosDoArquivoDeDda.Where(c => c.GetType() == typeof(DdaBancoBTGSegmentoG)).Cast<DdaBancoBTGSegmentoG>().ToList();
            var listaDetalhesSegmentoH = listaDeRegistrosDoArquivoDeDda.Where(c => c.GetType() == typeof(DdaBancoBTGSegmentoH)).Cast<DdaBancoBTGSegmentoH>().ToList();
            DateTime? defaultDateTime = null;
            var culture = CultureInfo.InvariantCulture;

            // These hold the current lot: the Sequencia of the last lot header found and the
            // header itself, reused for each later G until a newer header appears.
            int sequenciaLoteAnterior = 0;
            DdaBancoBTGRegistroHeaderLote menoSequenciaLote = null;
            var descricaoOcorrencia = new DdaBancoBTGCnab240Layout().ObterOcorrencias();

            foreach (var segmentoG in listaDetalhesSegmentoG)
            {
                // Worked example: with a header numbered 1, G 2, H 3, header 4 and G 5, G 2 finds
                // header 1 (between 0 and 2), and G 5 finds header 4 (between 1 and 5). A G with
                // no newer header keeps using the last one.
                var loteDoRegistro = listaHeaders.FirstOrDefault(x => x.Sequencia < segmentoG.Sequencia && x.Sequencia > sequenciaLoteAnterior);
                if (loteDoRegistro != null)
                {
                    menoSequenciaLote = loteDoRegistro;
                    sequenciaLoteAnterior = loteDoRegistro.Sequencia;
                }
                else loteDoRegistro = menoSequenciaLote;

                // The H must share the G's lot code and be numbered exactly one higher. Y segments
                // and trailers get no number, so a Y between G and H does not break the match.
                var segmentoH = listaDetalhesSegmentoH.FirstOrDefault(x => x.CodigoDoLote == segmentoG.CodigoDoLote && x.Sequencia.To<int>() == segmentoG.Sequencia.To<int>() + 1);

                // A G that comes before any lot header is skipped and produces no transaction.
                if (loteDoRegistro == null)
                    continue;

                // A null or all-zero date becomes null. A non-zero value that is not valid
                // ddMMyyyy throws FormatException and stops the whole conversion.
                var data1Desconto = segmentoG.Data1Desconto != null ? segmentoG.Data1Desconto.To<int>() > 0 ? DateTime.ParseExact(segmentoG.Data1Desconto, "ddMMyyyy", culture) : defaultDateTime : defaultDateTime;
                // With no matching H, segmentoH is null and the H-based dates stay null.
                var data2Desconto = (segmentoH?.Data2Desconto != null && segmentoH?.Data2Desconto.To<int>() > 0) ? DateTime.ParseExact(segmentoH?.Data2Desconto, "ddMMyyyy", culture) : defaultDateTime;
                var data3Desconto = (segmentoH?.Data3Desconto != null && segmentoH?.Data3Desconto.To<int>() > 0) ? DateTime.ParseExact(segmentoH?.Data3Desconto, "ddMMyyyy", culture) : defaultDateTime;
                var dataLimiteProtesto = segmentoG.DataLimiteProtesto != null ? segmentoG.DataLimiteProtesto.To<int>() > 0 ? DateTime.ParseExact(segmentoG.DataLimiteProtesto, "ddMMyyyy", culture) : defaultDateTime : defaultDateTime;
                var dataMulta = (segmentoH?.DataMulta != null && segmentoH?.DataMulta.To<int>() > 0) ? DateTime.ParseExact(segmentoH?.DataMulta, "ddMMyyyy", culture) : defaultDateTime;

                // Type 1 means CPF: leading zeros are stripped, then padded back to 11 digits, so
                // "00012345678901" becomes "12345678901". Any other type is padded to 14 digits
                // and formatted as CNPJ.
                var cpfOuCnpjCedente = segmentoG.TipoInscricaoBeneficiario == 1 ? segmentoG.NumeroInscricaoBeneficiario.TrimStart('0').PadLeft(11, '0').ComoCpf() : segmentoG.NumeroInscricaoBeneficiario.TrimStart('0').PadLeft(14, '0').ComoCnpj();
                var cpfOuCnpjSacado = loteDoRegistro.TipoDaInscricaoDaEmpresa == 1 ? loteDoRegistro.NumeroDaInscricaoDaEmpresa.TrimStart('0').PadLeft(11, '0').ComoCpf() : loteDoRegistro.NumeroDaInscricaoDaEmpresa.TrimStart('0').PadLeft(14, '0').ComoCnpj();

                // Without an H, the H-based amounts and codes fall back to zero and the H-based
                // texts to null, except the guarantor name, which becomes a single space. If a
                // movement code has no entry in the occurrence list, the default pair's null Value
                // turns into an empty description. A MinValue result from ConverteStringParaData
                // is stored as null.
                ddaArquivo.ListaDdaTransacao.Add(new DdaTransacao()
                {
                    EmpresaNome = loteDoRegistro.NomeDaEmpresa,
                    EmpresaInscricao = cpfOuCnpjSacado,
                    EmpresaCodigoConverio = loteDoRegistro.CodigoConvenioNoBanco,
                    EmpresaConta = new IdentificacaoDaContaCorrente
                    {
                        CodigoDoBanco = loteDoRegistro.CodigoDoBanco,
                        NumeroDaAgencia = loteDoRegistro.Agencia,
                        DigitoVerificadorDaAgencia = loteDoRegistro.DigitoAgencia,
                        NumeroDaConta = loteDoRegistro.ContaCorrente,
                        DigitoVerificadorDaConta = loteDoRegistro.DigitoContaCorrente,
                        DigitoVerificadorDaAgenciaEConta = loteDoRegistro.Dac
                    },
                    CedenteNome = segmentoG.NomeBeneficiario,
                    CedenteTipoInscricao = segmentoG.TipoInscricaoBeneficiario,
                    CedenteNumeroInscricao = cpfOuCnpjCedente,
                    PracaCobranca = segmentoG.PracaCobranca,
                    CedenteConta = new IdentificacaoDaContaCorrente
                    {
                        CodigoDoBanco = segmentoG.CodigoDoBanco,
                        NumeroDaAgencia = segmentoG.AgenciaCobranca,
                        DigitoVerificadorDaAgencia = segmentoG.AgenciaCobrancaDigito,
                    },
                    CodigoMoeda = segmentoG.CodigoMoeda,
                    CodigoBarras = segmentoG.CodigoDeBarras,
                    CodigoDeMovimento = segmentoH?.CodigoDeMovimento,
                    DescricaoMovimento = string.IsNullOrEmpty(segmentoH?.CodigoDeMovimento) ? string.Empty : (descricaoOcorrencia.FirstOrDefault(o => o.Key == segmentoH?.CodigoDeMovimento).Value ?? string.Empty),
                    CarteiraCobranca = segmentoG.CarteiraCobranca,
                    EspecieTitulo = segmentoG.EspecieTitulo,
                    EmissaoTitulo = segmentoG.EmissaoTitulo.ConverteStringParaData(@"ddMMyyyy") == DateTime.MinValue ? defaultDateTime : segmentoG.EmissaoTitulo.ConverteStringParaData(@"ddMMyyyy"),
                    DataVencimento = segmentoG.DataVencimento.ConverteStringParaData(@"ddMMyyyy") == DateTime.MinValue ? defaultDateTime : segmentoG.DataVencimento.ConverteStringParaData(@"ddMMyyyy"),
                    NumeroDocumento = segmentoG.NumeroDocumentoCobranca,
                    ValorNominalTitulo = segmentoG.ValorNominalTitulo,
                    QuantidadeMoeda = segmentoG.QuantidadeMoeda,
                    Codigo1Desconto = segmentoG.Codigo1Desconto ?? decimal.Zero.To<int>(),
                    Data1Desconto = data1Desconto,
                    Valor1Desconto = segmentoG.Valor1Desconto,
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
                    Instrucao1 = segmentoH?.Mensagem1,
                    Instrucao2 = segmentoH?.Mensagem2,
                    SacadorAvalistaTipoInscricao = segmentoH?.TipoInscricaoSacadorAvalista.To<int>() ?? decimal.Zero.To<int>(),
                    SacadorAvalistaNumeroInscricao = segmentoH?.NumeroInscricaoSacadorAvalista.ComoCpfOuCnpj(),
                    SacadorAvalistaNome = segmentoH?.NomeSacadorAvalista ?? " "
                });
            }
        }
        /// <summary>
        /// Numbers lot headers, G segments and H segments from 1 in file order; every other record
        /// type keeps its parsed Sequencia.
        /// </summary>
        private static void AtualizaSequenciaRegistro(object[] listaDeRegistrosDoArquivoDeDda)
        {
            int iSequenciaRegistro = 1;
            foreach (var registro in listaDeRegistrosDoArquivoDeDda)
            {
                if (registro is DdaBancoBTGRegistroHeaderLote headerLote)
                {
                    headerLote.Sequencia = iSequenciaRegistro;
                    iSequenciaRegistro++;
                }
                else if (registro is DdaBancoBTGSegmentoG detalheU)
                {
                    detalheU.Sequencia = iSequenciaRegistro;
                    iSequenciaRegistro++;
                }
                else if (registro is DdaBancoBTGSegmentoH segmentoHh)
                {
                    segmentoHh.Sequencia = iSequenciaRegistro;
                    iSequenciaRegistro++;
                }
            }
        }

        /// <summary>
        /// Returns the first file header record, or null when the file has none.
        /// </summary>
        private static DdaBancoBTGRegistroHeaderArquivo BuscaHeaderDoArquivo(object[] listaDeRegistrosDoArquivoDeRetorno)
            => listaDeRegistrosDoArquivoDeRetorno.Where(c => c.GetType() == typeof(DdaBancoBTGRegistroHeaderArquivo)).Cast<DdaBancoBTGRegistroHeaderArquivo>().FirstOrDefault();
    }
}
