/*
 * Reads a return file of fixed-width lines into a ContaCorrenteCobranca.
 * CrieEngineDeGeracaoDoArquivo builds a FileHelpers MultiRecordEngine whose RecordSelector picks
 * the record class from each line's first character, and for header and trailer also checks bank
 * code "310". The parsed records reach ConvertaListaDeRegistrosEmOcorrenciaCobranca, which clears
 * the account's occurrence list and copies file date, name and bank from the first header. It then
 * turns each type-1 detail into an OcorrenciaCobranca, resolving occurrence and reason codes
 * against the table from TabelasDoBancoVortxCob. Progress goes to an optional callback every 500
 * details.
 */
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.Conversores;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoVortx.Cnb400.Registros.Retorno;
using MeldeVel.Infra.Tipos.Extensoes;
using FileHelpers;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoVortx.Cnb400
{
    public class RetornoBancoVortxCob400 : BaseLeitorDeArquivosCobranca
    {
        /// <summary>
        /// Dates arrive as six-character ddMMyy text; they are parsed to DateTime and then
        /// rewritten as dd/MM/yyyy strings.
        /// </summary>
        private const string FormatoDaDataDoArquivo = "ddMMyy";
        private const string FormatoDaDataDeExibicao = "dd/MM/yyyy";
        private const int TamanhoDoMotivoDeRejeicao = 2;
        private const string MotivoNaoInformado = "00";
        private const string OcorrenciaDeConfirmacaoDeProtesto = "19";
        private const string OcorrenciaDeSustacaoDeProtesto = "20";
        /// <summary>
        /// Zero-based Substring indexes: the header's bank code occupies characters 77–79 of the
        /// line and the trailer's characters 5–7.
        /// </summary>
        private const int PosicaoDoCodigoDoBancoNoHeader = 76;
        private const int PosicaoDoCodigoDoBancoNoTrailer = 4;
        private const int TamanhoDoCodigoDoBanco = 3;
        /// <summary>
        /// Carteira is taken from indexes 1–3 of the beneficiary identification, that is, its 2nd
        /// to 4th characters.
        /// </summary>
        private const int PosicaoDaCarteiraNaIdentificacao = 1;
        private const int TamanhoDaCarteiraNaIdentificacao = 3;
        private const int RegistrosProcessadosParaInformarProgresso = 500;
        private const string CodigoDoBancoVortx = "310";

        public RetornoBancoVortxCob400()
        {
            // Assigns the inherited LayoutBancario at construction, so it is in place before any
            // file is read.
            LayoutBancario = new BancoVortxCob400Layout();
        }

        protected override ContaCorrenteCobranca ConvertaListaDeRegistrosEmOcorrenciaCobranca(object[] listaDeRegistrosDoArquivo, Action<int, int, string> progresso)
        {
            // Fills the inherited ContaCorrenteCobranca in place and returns that same instance,
            // so the result and the reader's state are one object.
            PreencheListaDeRegistro(listaDeRegistrosDoArquivo, progresso);
            return ContaCorrenteCobranca;
        }

        private void PreencheListaDeRegistro(object[] listaDeRegistrosDoArquivo, Action<int, int, string> progresso)
        {
            // Cleared first so that reading another file with the same reader does not append to
            // the previous file's occurrences.
            ContaCorrenteCobranca.OcorrenciasCobranca.Clear();
            PreencherDadosDoArquivo(listaDeRegistrosDoArquivo);

            // Exact type comparison, so only type-1 details become occurrences; header, trailer
            // and type-3 records are parsed but not converted here.
            var detalhes1Retorno = listaDeRegistrosDoArquivo
                .Where(c => c.GetType() == typeof(BancoVortxCob400Detalhe1Retorno))
                .Cast<BancoVortxCob400Detalhe1Retorno>()
                .ToList();

            // Built once per file and shared by every detail's code lookup.
            List<OcorrenciaBancaria> ocorrenciasDoLayout = new TabelasDoBancoVortxCob().OcorrenciaBancarias();
            int totalDeOcorrencias = detalhes1Retorno.Count;
            int progressoAtual = 0;

            foreach (BancoVortxCob400Detalhe1Retorno detalhe1Retorno in detalhes1Retorno)
            {
                // Incremented before reporting, so the 500th detail triggers the first callback.
                progressoAtual++;
                InformarProgresso(progresso, progressoAtual, totalDeOcorrencias);
                ContaCorrenteCobranca.OcorrenciasCobranca.Add(ObterOcorrenciaCobranca(detalhe1Retorno, ocorrenciasDoLayout));
            }
        }

        private void PreencherDadosDoArquivo(object[] listaDeRegistrosDoArquivo)
        {
            var header = listaDeRegistrosDoArquivo
                .Where(c => c.GetType() == typeof(BancoVortxCob400HeaderRetorno))
                .Cast<BancoVortxCob400HeaderRetorno>()
                .FirstOrDefault();

            // Without a header, file date, name and bank keep their previous values, but the
            // details are still converted.
            if (header == null) return;

            ContaCorrenteCobranca.DataDoArquivo = header.DataDeGravacaoDoArquivo.ConverteStringParaData(FormatoDaDataDoArquivo);
            // Keeps only the file name, dropping any directory part already stored in NomeArquivo.
            ContaCorrenteCobranca.NomeArquivo = Path.GetFileName(ContaCorrenteCobranca.NomeArquivo);
            ContaCorrenteCobranca.Banco = header.CodigoDoBanco;
        }

        private static void InformarProgresso(Action<int, int, string> progresso, int progressoAtual, int totalDeOcorrencias)
        {
            // Reports only on multiples of 500: with 1,200 details the callback fires at 500 and
            // 1,000, and the final 1,200 is never reported; a null progresso is skipped.
            if (progressoAtual % RegistrosProcessadosParaInformarProgresso != 0) return;
            var mensagem = $"Realizando a leitura do arquivo, ocorrências lidas {progressoAtual} de {totalDeOcorrencias}";
            progresso?.Invoke(progressoAtual, totalDeOcorrencias, mensagem);
        }

        private OcorrenciaCobranca ObterOcorrenciaCobranca(BancoVortxCob400Detalhe1Retorno detalhe1Retorno, List<OcorrenciaBancaria> ocorrenciasDoLayout)
        {
            // Null when the code is not in the bank table; the reason builders then keep the raw
            // codes with empty descriptions.
            var ocorrenciaDoLayout = ocorrenciasDoLayout.FirstOrDefault(x => x.Codigo == detalhe1Retorno.IdentificacaoDaOcorrencia);

            var dataDoCredito = detalhe1Retorno.DataDoCredito.ConverteStringParaData(FormatoDaDataDoArquivo);
            var dataDeOcorrencia = detalhe1Retorno.DataDaOcorrenciaNoBanco.ConverteStringParaData(FormatoDaDataDoArquivo);
            var dataDeVencimento = detalhe1Retorno.DataDeVencimentoDoTitulo.ConverteStringParaData(FormatoDaDataDoArquivo);

            // A title counts as paid only when the parsed credit date is not DateTime.MinValue and
            // ValorPago is positive.
            var pagamento = dataDoCredito != DateTime.MinValue && detalhe1Retorno.ValorPago > 0;

            // ValorCredito keeps the raw amount paid, while ValorPago falls back to the title
            // value when nothing was paid: paid 0 on a 150.00 title gives ValorCredito 0,
            // ValorPago 150.00 and Pagamento false.
            return new OcorrenciaCobranca
            {
                NossoNumero = detalhe1Retorno.IdentificacaoDoTituloNoBanco?.Trim(),
                Banco = detalhe1Retorno.BancoCobrador,
                Agencia = detalhe1Retorno.AgenciaCobranca,
                Carteira = ObterCarteira(detalhe1Retorno),
                OcorrenciaCodigo = detalhe1Retorno.IdentificacaoDaOcorrencia,
                MotivosOcorrencia = ObterMotivosDaOcorrencia(detalhe1Retorno, ocorrenciaDoLayout),
                DataOcorrencia = dataDeOcorrencia.ConverteDataParaString(FormatoDaDataDeExibicao),
                DataCredito = dataDoCredito.ConverteDataParaString(FormatoDaDataDeExibicao),
                DataVencimentoTitulo = dataDeVencimento.ConverteDataParaString(FormatoDaDataDeExibicao),
                NumeroControle = detalhe1Retorno.NumeroDeControleDoParticipante?.Trim(),
                NumeroDocumento = detalhe1Retorno.NumeroDoDocumento?.Trim(),
                ValorCredito = detalhe1Retorno.ValorPago,
                ValorPago = detalhe1Retorno.ValorPago == 0 ? detalhe1Retorno.ValorDoTitulo : detalhe1Retorno.ValorPago,
                ValorAbatimento = detalhe1Retorno.AbatimentoConcedido,
                ValorDesconto = detalhe1Retorno.DescontoConcedido,
                ValorJurosPago = detalhe1Retorno.JurosDeMora,
                ValorOutrosAcrescimos = detalhe1Retorno.OutrosCreditos,
                ValorTaxaCobranca = detalhe1Retorno.DespesasDeCobranca,
                Pagamento = pagamento
            };
        }

        private static string ObterCarteira(BancoVortxCob400Detalhe1Retorno detalhe1Retorno)
        {
            // Null is treated as empty, so the length guard returns an empty carteira instead of
            // throwing.
            var identificacao = detalhe1Retorno.IdentificacaoDaEmpresaBeneficiariaNoBanco ?? string.Empty;

            // Substring(1, 3) needs at least four characters.
            if (identificacao.Length < PosicaoDaCarteiraNaIdentificacao + TamanhoDaCarteiraNaIdentificacao) return string.Empty;

            // Example: an identification starting "00090" yields "009", trimmed to "9"; "000"
            // trims to an empty string.
            return identificacao
                .Substring(PosicaoDaCarteiraNaIdentificacao, TamanhoDaCarteiraNaIdentificacao)
                .TrimStart('0');
        }


        private static List<MotivoOcorrencia> ObterMotivosDaOcorrencia(BancoVortxCob400Detalhe1Retorno detalhe1Retorno, OcorrenciaBancaria ocorrenciaDoLayout)
        {
            // Codes 19 and 20 carry one reason in the protest-instruction field; every other code
            // reads the rejection-reasons field.
            if (EhOcorrenciaDeInstrucaoDeProtesto(detalhe1Retorno.IdentificacaoDaOcorrencia))

                return ObterMotivoDaInstrucaoDeProtesto(detalhe1Retorno, ocorrenciaDoLayout);

            return ObterMotivosDeRejeicao(detalhe1Retorno, ocorrenciaDoLayout);
        }

        private static bool EhOcorrenciaDeInstrucaoDeProtesto(string codigoDaOcorrencia)
        {
            return codigoDaOcorrencia == OcorrenciaDeConfirmacaoDeProtesto
                || codigoDaOcorrencia == OcorrenciaDeSustacaoDeProtesto;
        }

        private static List<MotivoOcorrencia> ObterMotivoDaInstrucaoDeProtesto(BancoVortxCob400Detalhe1Retorno detalhe1Retorno, OcorrenciaBancaria ocorrenciaDoLayout)
        {
            var motivos = new List<MotivoOcorrencia>();
            // Trimmed and upper-cased before comparison with table codes, so lower-case input
            // still matches; a blank or missing value yields an empty list.
            var codigoDoMotivo = detalhe1Retorno.MotivoDaInstrucaoDeProtesto?.Trim().ToUpper();

            if (string.IsNullOrEmpty(codigoDoMotivo)) return motivos;

            var motivoDoLayout = ocorrenciaDoLayout?.Motivos
                .FirstOrDefault(m => m.Codigo == codigoDoMotivo);

            // A code absent from the table is still reported, with an empty description.
            motivos.Add(new MotivoOcorrencia
            {
                Codigo = motivoDoLayout?.Codigo ?? codigoDoMotivo,
                Descricao = motivoDoLayout?.Descricao ?? string.Empty
            });

            return motivos;
        }


        private static List<MotivoOcorrencia> ObterMotivosDeRejeicao(BancoVortxCob400Detalhe1Retorno detalhe1Retorno, OcorrenciaBancaria ocorrenciaDoLayout)
        {
            var motivos = new List<MotivoOcorrencia>();
            // A null field is passed as an empty string rather than calling the extension on null;
            // the field is split into two-character codes.
            List<string> codigosDosMotivos = (detalhe1Retorno.MotivosDeRejeicao ?? string.Empty).ListaDeStringsPorGroupDe(TamanhoDoMotivoDeRejeicao);

            foreach (string codigoDoMotivo in codigosDosMotivos)
            {
                var motivoDoLayout = ocorrenciaDoLayout?.Motivos
                    .FirstOrDefault(m => m.Codigo == codigoDoMotivo);

                // Filler "00" is skipped only when the table has no entry for it; if the table
                // lists "00", it is kept with its description, and unknown non-zero codes are kept
                // with an empty description.
                if (motivoDoLayout == null && codigoDoMotivo == MotivoNaoInformado)
                    continue;

                motivos.Add(new MotivoOcorrencia
                {
                    Codigo = motivoDoLayout?.Codigo ?? codigoDoMotivo,
                    Descricao = motivoDoLayout?.Descricao ?? string.Empty
                });
            }

            return motivos;
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            // Only these four classes can be produced, so the selector must map every line to one
            // of them.
            return new MultiRecordEngine(
                new RecordTypeSelector(RecordSelector),
                typeof(BancoVortxCob400HeaderRetorno),
                typeof(BancoVortxCob400Detalhe1Retorno),
                typeof(BancoVortxCob400Detalhe3Retorno),
                typeof(BancoVortxCob400TrailerRetorno)
            );
        }

        private Type RecordSelector(MultiRecordEngine engine, string recordString)
        {
            // Header and trailer are tested first because they need the bank code as well as the
            // leading digit.
            if (SeForHeaderDoArquivo(recordString)) return typeof(BancoVortxCob400HeaderRetorno);

            if (SeForTrailerDoArquivo(recordString)) return typeof(BancoVortxCob400TrailerRetorno);

            if (SeForDetalhe1(recordString)) return typeof(BancoVortxCob400Detalhe1Retorno);

            if (SeForDetalhe3(recordString)) return typeof(BancoVortxCob400Detalhe3Retorno);

            // Any other line, including a 0 or 9 line without "310" at its position, stops the
            // read with this exception quoting the line.
            throw new Exception($"Não foi possível identificar o tipo do registro para a linha [{recordString}]");
        }

        private static bool SeForDetalhe1(string recordString)
        {
            return recordString.StartsWith("1");
        }

        private static bool SeForDetalhe3(string recordString)
        {
            return recordString.StartsWith("3");
        }

        private static bool SeForHeaderDoArquivo(string recordString)
        {
            return recordString.StartsWith("0") && EhCodigoDoBancoNaPosicao(recordString, PosicaoDoCodigoDoBancoNoHeader);
        }

        private static bool SeForTrailerDoArquivo(string recordString)
        {
            return recordString.StartsWith("9") && EhCodigoDoBancoNaPosicao(recordString, PosicaoDoCodigoDoBancoNoTrailer);
        }

        private static bool EhCodigoDoBancoNaPosicao(string recordString, int posicao)
        {
            // Short lines return false instead of letting Substring throw; the comparison is
            // ordinal and exact, so padding or any other bank code fails.
            if (recordString.Length < posicao + TamanhoDoCodigoDoBanco) return false;

            return recordString
                .Substring(posicao, TamanhoDoCodigoDoBanco)
                .Equals(CodigoDoBancoVortx);
        }
    }
}
