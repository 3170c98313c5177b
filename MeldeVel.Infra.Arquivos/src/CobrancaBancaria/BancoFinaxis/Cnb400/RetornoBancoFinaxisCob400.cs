/*
 * Reads a bank return file. A MultiRecordEngine uses a selector that maps each line to a header,
 * detail or trailer record type. The resulting record array is turned into the shared
 * ContaCorrenteCobranca: its occurrence list is cleared, file data is copied from the first
 * header, and each type-1 detail becomes an OcorrenciaCobranca. Occurrence and reason codes are
 * looked up in the bank's occurrence table during that mapping. Progress is reported every 500
 * details.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Bancos.Ocorrencias;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoFinaxis.Cnb400.Registros.Retorno;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BancoFinaxis.Cnb400
{
    public class RetornoBancoFinaxisCob400 : BaseLeitorDeArquivosCobranca
    {
        #region Fields

        private const string FormatoDeData = "ddMMyy";
        private const string MotivoSemOcorrencia = "00";
        private const int TamanhoDoMotivo = 2;
        /// <summary>
        /// Progress is reported only when the detail count reaches a multiple of this value.
        /// </summary>
        private const int QuantidadeDeOcorrenciasPorProgresso = 500;

        /// <summary>
        /// Both positions are zero-based Substring offsets: the header is checked at characters 77
        /// to 79 of the line, and the trailer at characters 5 to 7.
        /// </summary>
        private const int PosicaoDoCodigoDoBancoNoHeader = 76;
        private const int PosicaoDoCodigoDoBancoNoTrailer = 4;

        private const int TamanhoDoCodigoDoBanco = 3;
        private const int TamanhoDoNossoNumero = 10;

        #endregion Fields

        #region ctor

        public RetornoBancoFinaxisCob400()
        {
            LayoutBancario = new BancoFinaxisCob400Layout();
        }

        #endregion ctor

        #region Overrides

        /// <summary>
        /// Fills and returns the same ContaCorrenteCobranca instance. Because the list is cleared
        /// first, repeated calls replace the occurrences instead of appending to them.
        /// </summary>
        protected override ContaCorrenteCobranca ConvertaListaDeRegistrosEmOcorrenciaCobranca(object[] listaDeRegistrosDoArquivo, Action<int, int, string> progresso)
        {
            PreencherOcorrenciasDeCobranca(listaDeRegistrosDoArquivo, progresso);
            return ContaCorrenteCobranca;
        }

        private void PreencherOcorrenciasDeCobranca(object[] listaDeRegistrosDoArquivo, Action<int, int, string> progresso)
        {
            ContaCorrenteCobranca.OcorrenciasCobranca.Clear();

            // If the array has no header record, nothing here changes, but the details are still
            // converted.
            PreencherDadosDoArquivo(listaDeRegistrosDoArquivo);

            // OfType keeps only the type-1 details, so header and trailer records never become
            // occurrences.
            var arquivoRetorno = listaDeRegistrosDoArquivo.OfType<BancoFinaxisCob400Detalhe1Retorno>().ToList();
            var ocorrenciasDoLayout = new TabelasDoBancoFinaxisCob().OcorrenciaBancarias();

            var quantidadeDeOcorrencias = arquivoRetorno.Count;
            var progressoAtual = 0;
            foreach (var detalhe in arquivoRetorno)
            {
                progressoAtual++;
                NotificarProgresso(progresso, progressoAtual, quantidadeDeOcorrencias);

                ContaCorrenteCobranca.OcorrenciasCobranca.Add(ObterOcorrenciaDeCobranca(detalhe, ocorrenciasDoLayout));
            }
        }

        private void PreencherDadosDoArquivo(object[] listaDeRegistrosDoArquivo)
        {
            var registroHeader = listaDeRegistrosDoArquivo.OfType<BancoFinaxisCob400HeaderRetorno>().FirstOrDefault();
            if (registroHeader == null) return;

            ContaCorrenteCobranca.DataDoArquivo = registroHeader.DataDeGravacao.ConverteStringParaData(FormatoDeData);
            // Strips any directory from the stored name, so "c:\in\ret.txt" becomes "ret.txt".
            // This runs only when a header exists.
            ContaCorrenteCobranca.NomeArquivo = Path.GetFileName(ContaCorrenteCobranca.NomeArquivo);
            ContaCorrenteCobranca.Banco = registroHeader.CodigoDoBanco;
        }

        private static void NotificarProgresso(Action<int, int, string> progresso, int progressoAtual, int quantidadeDeOcorrencias)
        {
            // With 1200 details, notifications fire at 500 and 1000 only. A count that is not a
            // multiple of 500 never reports its final total.
            if (progressoAtual % QuantidadeDeOcorrenciasPorProgresso != 0) return;

            var mensagem = $"Realizando a leitura do arquivo, ocorrências lidas {progressoAtual} de {quantidadeDeOcorrencias}";
            // A null callback is allowed and is simply skipped.
            progresso?.Invoke(progressoAtual, quantidadeDeOcorrencias, mensagem);
        }

        private static OcorrenciaCobranca ObterOcorrenciaDeCobranca(BancoFinaxisCob400Detalhe1Retorno detalheDeRetorno, List<OcorrenciaBancaria> ocorrenciasDoLayout)
        {
            // An occurrence code missing from the table yields null. That makes
            // pagamentoPorOcorrenciaSemData false and leaves every reason without a description.
            var ocorrenciaDoLayout = ocorrenciasDoLayout.FirstOrDefault(o => o.Codigo == detalheDeRetorno.Ocorrencia);
            var dataCredito = detalheDeRetorno.DataDoCredito.ConverteStringParaData(FormatoDeData);
            // A credit date equal to DateTime.MinValue counts as no date. A zero paid value also
            // means no payment.
            var houvePagamento = dataCredito != DateTime.MinValue && detalheDeRetorno.ValorPago > 0M;
            var pagamentoPorOcorrenciaSemData = ocorrenciaDoLayout?.StatusTitulo == StatusDeBoletoEnum.Baixado.To<int>() && detalheDeRetorno.ValorPago > 0M;

            // Fallback for a settled occurrence without a credit date. If ValorPago is 100, the
            // credit date converts to MinValue and the table status is Baixado, the occurrence
            // date becomes the credit date and Pagamento becomes true.
            if (!houvePagamento && pagamentoPorOcorrenciaSemData)
            {
                dataCredito = detalheDeRetorno.DataDaOcorrencia.ConverteStringParaData(FormatoDeData);
                houvePagamento = true;
            }

            // The "/" in "dd/MM/yyyy" is the current culture's date separator, so the text can
            // differ between machines. A MinValue credit date is formatted as well, not left
            // empty.
            return new OcorrenciaCobranca
            {
                NossoNumero = ObterNossoNumero(detalheDeRetorno),
                Banco = detalheDeRetorno.BancoCobrador,
                Carteira = detalheDeRetorno.Carteira,
                Agencia = detalheDeRetorno.AgenciaDeCobranca,
                OcorrenciaCodigo = detalheDeRetorno.Ocorrencia,
                MotivosOcorrencia = ObterMotivosDaOcorrencia(detalheDeRetorno, ocorrenciaDoLayout),

                DataOcorrencia = detalheDeRetorno.DataDaOcorrencia.ConverteStringParaData(FormatoDeData).ToString("dd/MM/yyyy"),
                DataCredito = dataCredito.ToString("dd/MM/yyyy"),

                NumeroDocumento = detalheDeRetorno.NumeroDoTitulo?.Trim(),
                NumeroControle = detalheDeRetorno.ControleDoParticipante?.TrimStart('0').Trim(),

                ValorCredito = detalheDeRetorno.ValorPago,
                ValorPago = detalheDeRetorno.ValorPago == 0M ? detalheDeRetorno.ValorNominal : detalheDeRetorno.ValorPago,
                ValorJurosPago = detalheDeRetorno.ValorJuros,
                ValorDesconto = detalheDeRetorno.ValorDesconto,
                ValorAbatimento = detalheDeRetorno.ValorAbatimento,
                ValorIof = detalheDeRetorno.ValorIof,
                ValorTaxaCobranca = detalheDeRetorno.DespesasDeCobranca,

                Pagamento = houvePagamento
            };
        }

        /// <summary>
        /// Leading zeros are dropped and the number is then re-padded to ten digits, so
        /// "00000012345" gives "0000012345". An all-zero or blank value gives an empty string, and
        /// more than ten significant digits are not truncated.
        /// </summary>
        private static string ObterNossoNumero(BancoFinaxisCob400Detalhe1Retorno detalheDeRetorno)
        {
            var nossoNumero = detalheDeRetorno.NossoNumero?.Trim().TrimStart('0');
            return string.IsNullOrEmpty(nossoNumero) ? string.Empty : nossoNumero.PadLeft(TamanhoDoNossoNumero, '0');
        }

        private static List<MotivoOcorrencia> ObterMotivosDaOcorrencia(BancoFinaxisCob400Detalhe1Retorno detalheDeRetorno, OcorrenciaBancaria ocorrenciaDoLayout)
        {
            // The reason text is split into codes with ListaDeStringsPorGroupDe, using the
            // two-character motive size.
            var motivos = detalheDeRetorno.MotivosDasRejeicoes.ListaDeStringsPorGroupDe(TamanhoDoMotivo);
            var motivosRetorno = new List<MotivoOcorrencia>();

            foreach (var motivo in motivos)
            {
                var motivoOcorrencia = ocorrenciaDoLayout?.Motivos?.FirstOrDefault(m => m.Codigo == motivo);

                // "00" is dropped only when the table has no entry for it. Any other unknown code
                // is kept with an empty description.
                if (motivoOcorrencia == null && motivo == MotivoSemOcorrencia) continue;

                motivosRetorno.Add(new MotivoOcorrencia
                {
                    Codigo = motivoOcorrencia?.Codigo ?? motivo,
                    Descricao = motivoOcorrencia?.Descricao ?? string.Empty
                });
            }

            return motivosRetorno;
        }

        /// <summary>
        /// The engine parses only these three record types. The lambda hands every line to
        /// SelecionarRegistro.
        /// </summary>
        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            return new MultiRecordEngine((engine, linhaDoArquivo) => SelecionarRegistro(engine, linhaDoArquivo),
                typeof(BancoFinaxisCob400HeaderRetorno),
                typeof(BancoFinaxisCob400Detalhe1Retorno),
                typeof(BancoFinaxisCob400TrailerRetorno));
        }

        /// <summary>
        /// Checks run header, trailer, then detail. Any line not matched, such as one starting with
        /// "2" or a "0" line without "094" at the header position, throws and stops the read.
        /// </summary>
        private Type SelecionarRegistro(MultiRecordEngine engine, string linhaDoArquivo)
        {
            if (SeForHeaderDoArquivo(linhaDoArquivo)) return typeof(BancoFinaxisCob400HeaderRetorno);
            if (SeForTrailerDoArquivo(linhaDoArquivo)) return typeof(BancoFinaxisCob400TrailerRetorno);
            if (SeForDetalhe1(linhaDoArquivo)) return typeof(BancoFinaxisCob400Detalhe1Retorno);

            throw new Exception($"Não foi possível identificar o tipo do registro para a linha [{linhaDoArquivo}]");
        }

        private static bool SeForHeaderDoArquivo(string linhaDoArquivo)
        {
            // The header must start with "0" and also carry "094" at the header offset. A "0" line
            // alone is not enough.
            return linhaDoArquivo.StartsWith("0") && linhaDoArquivo.Substring(PosicaoDoCodigoDoBancoNoHeader, TamanhoDoCodigoDoBanco).Equals("094");
        }

        private static bool SeForTrailerDoArquivo(string linhaDoArquivo)
        {
            return linhaDoArquivo.StartsWith("9") && linhaDoArquivo.Substring(PosicaoDoCodigoDoBancoNoTrailer, TamanhoDoCodigoDoBanco).Equals("094");
        }

        private static bool SeForDetalhe1(string linhaDoArquivo)
        {
            // Only the first character is checked, so any line starting with "1" is parsed as a
            // type-1 detail.
            return linhaDoArquivo.StartsWith("1");
        }

        #endregion Overrides
    }
}
