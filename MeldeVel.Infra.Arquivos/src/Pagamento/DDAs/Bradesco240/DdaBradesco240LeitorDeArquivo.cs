/*
 * Parses a 240-column Bradesco DDA return file into a DdaArquivo holding one DdaTransacao per G
 * detail segment. For each line, the FileHelpers multi-record engine asks RecordSelector for the
 * record class, which it picks by testing fixed character positions. The selector tries headers,
 * then detail segments, then trailers, and fails on any line none of them claims. After parsing,
 * ConvertaListaDeRegistrosEmDdaArquivo takes the date and time from the single file header.
 * PreencheListaDda then pairs each G segment with its lot header, its H segment and a Y03 segment
 * by lot code and record number, writing the results into the inherited DdaArquivo.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.Arquivos.Pagamento.DDAs.Bradesco240.Registros;
using MeldeVel.Infra.Arquivos.Pagamento.DDAs.Enumeradores;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.Bradesco240
{
    public class DdaBradesco240LeitorDeArquivo : DdaBaseLeitorDeArquivos
    {
        public DdaBradesco240LeitorDeArquivo()
        {
            // Gives the base reader the Bradesco 240 layout for this file type.
            LayoutBancario = new DdaBradesco240Layout();
        }

        /// <summary>
        /// Every class RecordSelector can return must be listed here, so a new record type has to
        /// be added in both places.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            return new MultiRecordEngine(
                new RecordTypeSelector(RecordSelector),
                typeof(DdaBradesco240HeaderDoArquivo),
                typeof(DdaBradesco240HeaderDoLoteV010),
                typeof(DdaBradesco240HeaderDoLoteV022),
                typeof(DdaBradesco240TrailerDoLote),
                typeof(DdaBradesco240TrailerDoArquivo),
                typeof(DdaBradesco240SegmentoG),
                typeof(DdaBradesco240SegmentoH),
                typeof(DdaBradesco240SegmentoY2),
                typeof(DdaBradesco240SegmentoY3),
                typeof(DdaBradesco240SegmentoY51)
            );
        }

        /// <summary>
        /// The first match wins. A line no test claims raises an exception carrying the raw line,
        /// which stops the whole read instead of skipping that line.
        /// </summary>
        private Type RecordSelector(MultiRecordEngine engine, string recordString)
        {
            if (ValidaHeaders(recordString, out var type)) return type;

            if (ValidaDetalhes(recordString, out var conciliacaoType)) return conciliacaoType;

            if (ValidaTrailer(recordString, out var trailerType)) return trailerType;

            throw new Exception("Layout não identificado ou não suportado pelo sistema"
                + $"\nNão foi possível identificar o registro do arquivo para a linha [{recordString}]");
        }

        private static bool ValidaHeaders(string recordString, out Type type)
        {
            if (SeForHeaderDoArquivo(recordString))
            {
                type = typeof(DdaBradesco240HeaderDoArquivo);
                return true;
            }

            if (SeForHeaderDoLoteV022_020(recordString))
            {
                type = typeof(DdaBradesco240HeaderDoLoteV022);
                return true;
            }

            if (SeForHeaderDoLoteV010(recordString))
            {
                type = typeof(DdaBradesco240HeaderDoLoteV010);
                return true;
            }

            type = null;

            return false;
        }

        /// <summary>
        /// Matches bank 237, lot 0000 and record type 0 in the first eight columns, the values the
        /// file header holds in CodigoDoBanco, CodigoDoLote and TipoDeRegistro.
        /// </summary>
        private static bool SeForHeaderDoArquivo(string recordString)
        {
            return recordString.StartsWith("23700000");
        }

        /// <summary>
        /// The characters at indexes 7 and 8 must be "1I", and the three characters from index 13
        /// must be 022 or 020; both of these versions are read with the V022 class.
        /// </summary>
        private static bool SeForHeaderDoLoteV022_020(string recordString)
        {
            return recordString.Substring(7, 2) == "1I"
                   && (recordString.Substring(13, 3) == "022"
                       || recordString.Substring(13, 3) == "020");
        }

        /// <summary>
        /// Uses the same "1I" test with version 010. Such lots parse, but PreencheListaDda later
        /// skips their G segments because it only looks up V022 headers.
        /// </summary>
        private static bool SeForHeaderDoLoteV010(string recordString)
        {
            return recordString.Substring(7, 2) == "1I"
                   && recordString.Substring(13, 3) == "010";
        }

        /// <summary>
        /// Tests the segment letter at index 13. For Y segments the two characters from index 17
        /// choose the subtype, so a Y line with any other subtype matches nothing here and reaches
        /// the selector's exception unless a trailer test claims it.
        /// </summary>
        private static bool ValidaDetalhes(string recordString, out Type type1)
        {
            if (SeforSegmentoG(recordString))
            {
                type1 = typeof(DdaBradesco240SegmentoG);
                return true;
            }
            
            if (SeForSegmentoH(recordString))
            {
                type1 = typeof(DdaBradesco240SegmentoH);
                return true;
            }
            
            if (SeForSegmentoY02(recordString))
            {
                type1 = typeof(DdaBradesco240SegmentoY2);
                return true;
            }
            
            if (SeForSegmentoY03(recordString))
            {
                type1 = typeof(DdaBradesco240SegmentoY3);
                return true;
            }
            
            if (SeForSegmentoY51(recordString))
            {
                type1 = typeof(DdaBradesco240SegmentoY51);
                return true;
            }
            
            type1 = null;

            return false;
        }

        private static bool SeforSegmentoG(string recordString)
        {
            return recordString.StartsWith("237") && recordString.Substring(13, 1) == "G";
        }
        
        private static bool SeForSegmentoH(string recordString)
        {
            return recordString.StartsWith("237") && recordString.Substring(13, 1) == "H";
        }
        
        private static bool SeForSegmentoY02(string recordString)
        {
            return recordString.StartsWith("237") && recordString.Substring(13, 1) == "Y" && recordString.Substring(17, 2) == "02";
        }
        
        private static bool SeForSegmentoY03(string recordString)
        {
            return recordString.StartsWith("237") && recordString.Substring(13, 1) == "Y" && recordString.Substring(17, 2) == "03";
        }
        
        private static bool SeForSegmentoY51(string recordString)
        {
            return recordString.StartsWith("237") && recordString.Substring(13, 1) == "Y" && recordString.Substring(17, 2) == "51";
        }

        private static bool ValidaTrailer(string recordString, out Type recordSelector1)
        {
            if (SeForTrailerDoLote(recordString))
            {
                recordSelector1 = typeof(DdaBradesco240TrailerDoLote);
                return true;
            }

            if (SeForTrailerDoArquivo(recordString))
            {
                recordSelector1 = typeof(DdaBradesco240TrailerDoArquivo);
                return true;
            }

            recordSelector1 = null;

            return false;
        }

        /// <summary>
        /// A "5" at index 7 marks a lot trailer.
        /// </summary>
        private static bool SeForTrailerDoLote(string recordString)
        {
            return recordString.StartsWith("237") && recordString.Substring(7, 1).StartsWith("5");
        }

        /// <summary>
        /// Five nines in columns 4 to 8 mark the file trailer; index 7 then holds "9", so this line
        /// never satisfies the lot trailer test.
        /// </summary>
        private static bool SeForTrailerDoArquivo(string recordString)
        {
            return recordString.StartsWith("237") && recordString.Substring(3, 5).StartsWith("99999");
        }
        
        protected override DdaArquivo ConvertaListaDeRegistrosEmDdaArquivo(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            // Expects exactly one file header; SingleOrDefault throws when two are present.
            var headerDoArquivo = BuscaHeaderDoArquivo(listaDeRegistrosDoArquivoDeRetorno);

            // The generation date and time are joined with a space and parsed as "ddMMyyyy HHmmss"
            // in the invariant culture, so both fields must be fully numeric and valid or
            // ParseExact throws.
            DdaArquivo.DataDoArquivo =
                     DateTime.ParseExact($"{headerDoArquivo.DataDeGeracao} {headerDoArquivo.HoraDaGeracao}",
                                         "ddMMyyyy HHmmss",
                                         CultureInfo.InvariantCulture);

            PreencheListaDda(listaDeRegistrosDoArquivoDeRetorno, DdaArquivo);
            
            return DdaArquivo;
        }
        
        /// <summary>
        /// Appends to ddaArquivo.ListaDdaTransacao and keeps existing items, so running it twice
        /// over the same records duplicates the transactions.
        /// </summary>
        private void PreencheListaDda(object[] listaDeRegistrosDoArquivoDeDda,
            DdaArquivo ddaArquivo)
        {
            // Lazy query over the parsed records; G segments are handled in file order.
            var listaSegmentoG = listaDeRegistrosDoArquivoDeDda.Where(c => c.GetType() == typeof(DdaBradesco240SegmentoG)).Cast<DdaBradesco240SegmentoG>();

            DateTime? data = null;
            var culturaAtual = CultureInfo.InvariantCulture;
            
            foreach (var segmentoG in listaSegmentoG)
            {
                // The lot header is matched by lot code only, and only V022 headers are searched,
                // so lots with a V010 header never match.
                var headerLoteV022  = listaDeRegistrosDoArquivoDeDda.Where(c => c.GetType() == typeof(DdaBradesco240HeaderDoLoteV022)).Cast<DdaBradesco240HeaderDoLoteV022>()
                    .FirstOrDefault(x => x.CodigoDoLote == segmentoG.CodigoDoLote);
                // H is taken as the record directly after this G in the same lot: for a G numbered
                // 3, only an H numbered 4 matches.
                var segmentoH = listaDeRegistrosDoArquivoDeDda.Where(c => c.GetType() == typeof(DdaBradesco240SegmentoH)).Cast<DdaBradesco240SegmentoH>().FirstOrDefault(x => x.CodigoDoLote == segmentoG.CodigoDoLote && x.NumeroDoRegistroNoLote.To<int>() == (segmentoG.NumeroDoRegistroNoLote.To<int>() + 1));
                // Finds the first G in file order of the same lot with a higher record number,
                // which bounds the Y03 search below. When there is none, the bound becomes 0,
                // meaning no upper limit.
                var proximoSegmentoG = listaSegmentoG.FirstOrDefault(g=> g.CodigoDoLote == segmentoG.CodigoDoLote && g.NumeroDoRegistroNoLote.To<int>() > segmentoG.NumeroDoRegistroNoLote.To<int>());
                decimal proximoDetalheG = proximoSegmentoG?.NumeroDoRegistroNoLote.To<int>() ?? 0;
                
                // Y03 must lie after this G and before the next G. Example: G at 3, next G at 7,
                // and Y03 records at 6 and 9 gives the one at 6. If the G at 3 were the lot's
                // last, the first Y03 after 3 would be used.
                var segmentoY03 = listaDeRegistrosDoArquivoDeDda.Where(c => c.GetType() == typeof(DdaBradesco240SegmentoY3)).Cast<DdaBradesco240SegmentoY3>().FirstOrDefault(
                    x => x.CodigoDoLote == segmentoG.CodigoDoLote &&
                         x.NumeroDoRegistroNoLote.To<int>() > segmentoG.NumeroDoRegistroNoLote.To<int>() &&
                         (x.NumeroDoRegistroNoLote.To<int>() < proximoDetalheG || proximoDetalheG == 0));
                
                // G segments in lots without a V022 header produce no transaction; the lookups
                // above still run before this check.
                if (headerLoteV022 == null)
                    continue;

                // Each optional date is parsed only when present and nonzero, so a field of all
                // zeros becomes null. data is never assigned, so the fallback is always null.
                var dataDeDescontoNotNull = segmentoG.Data1Desconto != null && segmentoG.Data1Desconto.To<int>() > 0
                    ? (DateTime?)DateTime.ParseExact(segmentoG.Data1Desconto, "ddMMyyyy", culturaAtual)
                    : data;
                
                var data2DescontoNotNull = segmentoH != null && segmentoH.Data2Desconto != null && segmentoH.Data2Desconto.To<int>() > 0
                    ? (DateTime?)DateTime.ParseExact(segmentoH.Data2Desconto, "ddMMyyyy", culturaAtual)
                    : data;

                var data3DescontoNotNull = segmentoH != null && segmentoH.Data3Desconto != null && segmentoH.Data3Desconto.To<int>() > 0
                    ? (DateTime?)DateTime.ParseExact(segmentoH.Data3Desconto, "ddMMyyyy", culturaAtual)
                    : data;
                
                var dataLimiteProtestoNotNull =
                    segmentoG.DataLimiteProtesto != null && segmentoG.DataLimiteProtesto.To<int>() > 0
                        ? (DateTime?)DateTime.ParseExact(segmentoG.DataLimiteProtesto, "ddMMyyyy", culturaAtual)
                        : data;
                
                var dataMultaNotNull = segmentoH != null && segmentoH.DataMulta != null && segmentoH.DataMulta.To<int>() > 0
                    ? (DateTime?)DateTime.ParseExact(segmentoH.DataMulta, "ddMMyyyy", culturaAtual)
                    : data;

                var codigoBarras = segmentoG.CodigoDeBarras;
                
                // Type 1 cleans the number as a CPF and any other value as a CNPJ, after the
                // leading zero padding is stripped.
                var inscricaoCedente = segmentoG.TipoInscricaoCedente == 1
                    ? segmentoG.NumeroInscricaoCedente.TrimStart('0').LimparCpf()
                    : segmentoG.NumeroInscricaoCedente.TrimStart('0').LimparCnpj();

                // The payer inscription comes from the Y03 segment. With no Y03, the CNPJ branch
                // runs on a null segment and yields null.
                var inscricaoSacado = SeSegmentoY03TemCorresponderCpf(segmentoY03)
                    ? segmentoY03?.NumeroInscricaoSacado.TrimStart('0').LimparCpf()
                    : segmentoY03?.NumeroInscricaoSacado.TrimStart('0').LimparCnpj();

                // Falls back to the lot header's company inscription when Y03 gave nothing, so
                // EmpresaInscricao is filled from one source or the other.
                if (string.IsNullOrEmpty(inscricaoSacado))
                    inscricaoSacado = headerLoteV022.TipoDaInscricaoDaEmpresa == 1
                        ? headerLoteV022.NumeroDaInscricaoDaEmpresa.TrimStart('0').LimparCpf()
                        : headerLoteV022.NumeroDaInscricaoDaEmpresa.TrimStart('0').LimparCnpj();

                IList<DdaTransacao> listaTran = ddaArquivo.ListaDdaTransacao;
                // Fields taken from H default to 0 or null when no H segment follows the G. The
                // interest code is set to ValorAoDia whatever the file contains.
                listaTran.Add(new DdaTransacao
                {
                    EmpresaNome = headerLoteV022.NomeDaEmpresa,
                    EmpresaInscricao = inscricaoSacado,
                    EmpresaCodigoConverio = headerLoteV022.CodigoConvenioNoBanco,
                    EmpresaConta = new IdentificacaoDaContaCorrente
                    {
                        CodigoDoBanco = headerLoteV022.CodigoDoBanco,
                        NumeroDaAgencia = headerLoteV022.Agencia,
                        DigitoVerificadorDaAgencia = headerLoteV022.DigitoAgencia,
                        NumeroDaConta = headerLoteV022.ContaCorrente,
                        DigitoVerificadorDaConta = headerLoteV022.DigitoContaCorrente,
                        DigitoVerificadorDaAgenciaEConta = headerLoteV022.Dac
                    },
                    CedenteNome = segmentoG.NomeCedente,
                    CedenteTipoInscricao = segmentoG.TipoInscricaoCedente,
                    CedenteNumeroInscricao = inscricaoCedente,
                    PracaCobranca = segmentoG.PracaCobranca,
                    CedenteConta = new IdentificacaoDaContaCorrente
                    {
                        CodigoDoBanco = segmentoG.CodigoDoBanco,
                        NumeroDaAgencia = segmentoG.AgenciaCobranca,
                        DigitoVerificadorDaAgencia = segmentoG.AgenciaCobrancaDigito
                    },
                    CodigoMoeda = segmentoG.CodigoMoeda,
                    CodigoBarras = codigoBarras,
                    CarteiraCobranca = Convert.ToInt32(0m.To<string>()),
                    EspecieTitulo = segmentoG.EspecieTitulo,
                    EmissaoTitulo = segmentoG.EmissaoTitulo,
                    DataVencimento = segmentoG.DataVencimento,
                    NumeroDocumento = segmentoG.NumeroDocumentoCobranca,
                    ValorNominalTitulo = segmentoG.ValorNominalTitulo,
                    QuantidadeMoeda = segmentoG.QuantidadeMoeda,
                    Codigo1Desconto = segmentoG.Codigo1Desconto?.To<int>() ?? 0,
                    Data1Desconto = dataDeDescontoNotNull,
                    Valor1Desconto = segmentoG.Valor1Desconto,
                    CodigoJurosMora = EnumDdaCodigoJuroMoraGenerico.ValorAoDia.To<int>(),
                    JurosDeMora = segmentoG.JurosDeMora,
                    CodigoProtesto = segmentoG.CodigoProtesto,
                    DataLimiteProtesto = dataLimiteProtestoNotNull,
                    NumeroDiaProtesto = segmentoG.NumeroDiaProtesto,
                    Codigo2Desconto = segmentoH?.Codigo2Desconto?.To<int>() ?? 0,
                    Data2Desconto = data2DescontoNotNull,
                    Valor2Desconto = segmentoH?.Valor2Desconto ?? 0,
                    Codigo3Desconto = segmentoH?.Codigo3Desconto?.To<int>() ?? 0,
                    Data3Desconto = data3DescontoNotNull,
                    Valor3Desconto = segmentoH?.Valor3Desconto ?? 0,
                    CodigoMulta = segmentoH?.CodigoMulta?.To<int>() ?? 0,
                    DataMulta = dataMultaNotNull,
                    ValorMulta = segmentoH?.ValorMulta ?? 0,
                    ValorAbatimento = segmentoH?.ValorAbatimento ?? 0,
                    Instrucao1 = segmentoH?.Informacao,
                    Instrucao2 = segmentoH?.Informacao,
                    SacadorAvalistaTipoInscricao = (segmentoH?.TipoInscricaoSacadorAvalista ?? "0").To<int>(),
                    SacadorAvalistaNumeroInscricao = segmentoH?.NumeroInscricaoSacadorAvalista.Substring(1,14).LimparCnpj(),
                    SacadorAvalistaNome = segmentoH?.NomeSacadorAvalista
                });
            }
        }

        /// <summary>
        /// A missing Y03 counts as not CPF, which sends the caller to its CNPJ branch.
        /// </summary>
        private static bool SeSegmentoY03TemCorresponderCpf(DdaBradesco240SegmentoY3 segmentoY03)
        {
            return segmentoY03 != null && segmentoY03.TipoInscricaoSacado == 1;
        }

        /// <summary>
        /// Returns null when no file header was parsed and throws when more than one was.
        /// </summary>
        private static DdaBradesco240HeaderDoArquivo BuscaHeaderDoArquivo(object[] listaDeRegistrosDoArquivoDeRetorno)
        {
            return listaDeRegistrosDoArquivoDeRetorno.Where(c => c.GetType() == typeof(DdaBradesco240HeaderDoArquivo))
                .Cast<DdaBradesco240HeaderDoArquivo>().SingleOrDefault();
        }
    }
}
