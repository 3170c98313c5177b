/*
 * Reads a bank-return file in a 240-column layout for the Vendor modality and turns it into the
 * collection occurrences of the shared ContaCorrenteCobranca. The FileHelpers engine types each
 * line through SelecionarRegistro: header, batch header, segments K, M and N, and trailers.
 * Conversion then indexes M and N by batch and sequence number and pairs each K with the M one
 * position after it and the N two positions after it. If any K lacks its M, nothing is imported
 * and a RetornoVendorComSegmentoAusenteException lists the affected titles. Each complete group
 * becomes one OcorrenciaCobranca; its reason text comes from the layout's occurrence table.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab240;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab240.Registros;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab240VND.Registros;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.BeldeLor.Cnab240VND
{
    public class RetornoBeldeLorCob240Vendor : BaseLeitorDeArquivosCobranca
    {
        /// <summary>
        /// Zero-based character indices used with Substring, so 7 reads the eighth column and 13
        /// the fourteenth.
        /// </summary>
        private const int PosicaoDoTipoDeRegistro = 7;
        private const int PosicaoDoSegmento = 13;
        private const int TamanhoDoMotivo = 3;
        private const int IntervaloDeAtualizacaoDoProgresso = 500;
        /// <summary>
        /// A K at sequence 4 is paired with the M at 5 and the N at 6 in the same batch.
        /// </summary>
        private const int DeslocamentoDoSegmentoMAposK = 1;
        private const int DeslocamentoDoSegmentoNAposK = 2;
        private const int QuantidadeMaximaDeTitulosNaMensagem = 10;

        /// <summary>
        /// Occurrence codes with their reason lists, loaded once in the constructor and searched by
        /// ObterMotivos to describe a reason code.
        /// </summary>
        private readonly List<Bancos.Ocorrencias.OcorrenciaBancaria> _ocorrenciasDoLayout;

        public RetornoBeldeLorCob240Vendor()
        {
            LayoutBancario = new BeldeLorCob240VendorLayout();
            _ocorrenciasDoLayout = new TabelasDoBeldeLorCnab240Vendor().OcorrenciaBancarias();
        }

        protected override MultiRecordEngine CrieEngineDeGeracaoDoArquivo()
        {
            return new MultiRecordEngine(
                new RecordTypeSelector(SelecionarRegistro),
                typeof(BeldeLorCob240Header),
                typeof(BeldeLorCob240VendorHeaderLote),
                typeof(BeldeLorCob240VendorSegmentoK),
                typeof(BeldeLorCob240VendorSegmentoM),
                typeof(BeldeLorCob240VendorSegmentoN),
                typeof(BeldeLorCob240TrailerLote),
                typeof(BeldeLorCob240Trailer));
        }

        /// <summary>
        /// The header must be read before the loop, because ObterDataDaOcorrencia falls back to the
        /// file date it sets. Validation must run before the loop, because ObterOcorrenciaCobranca
        /// dereferences the M segment without a null check.
        /// </summary>
        protected override ContaCorrenteCobranca ConvertaListaDeRegistrosEmOcorrenciaCobranca(object[] listaDeRegistrosDoArquivo, Action<int, int, string> progresso)
        {
            // Emptied first so the result holds only this file's occurrences.
            ContaCorrenteCobranca.OcorrenciasCobranca.Clear();

            PreencherHeader(listaDeRegistrosDoArquivo.OfType<BeldeLorCob240Header>().FirstOrDefault());

            var segmentosM = IndexarPorLoteESequencial(
                listaDeRegistrosDoArquivo.OfType<BeldeLorCob240VendorSegmentoM>(),
                segmento => segmento.LoteDeServico,
                segmento => segmento.SequencialRegistroLote);
            var segmentosN = IndexarPorLoteESequencial(
                listaDeRegistrosDoArquivo.OfType<BeldeLorCob240VendorSegmentoN>(),
                segmento => segmento.LoteDeServico,
                segmento => segmento.SequencialRegistroLote);
            var headersDoLote = listaDeRegistrosDoArquivo.OfType<BeldeLorCob240VendorHeaderLote>().ToList();
            var segmentosK = listaDeRegistrosDoArquivo.OfType<BeldeLorCob240VendorSegmentoK>().ToList();

            ValidarSegmentosKSemSegmentoM(segmentosK, segmentosM);

            int progressoAtual = 0;

            foreach (var segmentoK in segmentosK)
            {
                // Counted before the lookups, so the callback sees 1-based progress out of the
                // number of K segments.
                ExibirProgresso(++progressoAtual, segmentosK.Count, progresso);

                var segmentoM = ObterSegmentoSeguinte(segmentosM, segmentoK, DeslocamentoDoSegmentoMAposK);
                var segmentoN = ObterSegmentoSeguinte(segmentosN, segmentoK, DeslocamentoDoSegmentoNAposK);
                // Matched by exact batch text. When no batch header matches, Agencia and
                // ContaBancaria stay null.
                var headerDoLote = headersDoLote
                    .FirstOrDefault(header => header.LoteDeServico == segmentoK.LoteDeServico);

                ContaCorrenteCobranca.OcorrenciasCobranca.Add(ObterOcorrenciaCobranca(segmentoK, segmentoM, segmentoN, headerDoLote));
            }

            return ContaCorrenteCobranca;
        }

        /// <summary>
        /// Collects every K whose M is missing, not just the first, so the exception can report
        /// them all. The method returns silently when every K has its M.
        /// </summary>
        private static void ValidarSegmentosKSemSegmentoM(List<BeldeLorCob240VendorSegmentoK> segmentosK, Dictionary<(string Lote, int Sequencial), BeldeLorCob240VendorSegmentoM> segmentosM)
        {
            var segmentosKSemSegmentoM = segmentosK
                .Where(segmentoK => ObterSegmentoSeguinte(segmentosM, segmentoK, DeslocamentoDoSegmentoMAposK) == null)
                .ToList();

            if (!segmentosKSemSegmentoM.Any())
                return;

            var titulos = segmentosKSemSegmentoM
                .Select(segmentoK => new TituloComSegmentoAusente
                {
                    NossoNumero = segmentoK.NossoNumero?.Trim(),
                    LoteDeServico = segmentoK.LoteDeServico,
                    SequencialDoSegmentoK = segmentoK.SequencialRegistroLote,
                    SegmentoAusente = "M"
                })
                .ToList();

            throw new RetornoVendorComSegmentoAusenteException(
                ObterMensagemDeSegmentoAusente(titulos),
                titulos);
        }

        /// <summary>
        /// Lists at most ten titles but states the full count. With 15 missing segments the text
        /// says 15 and shows the first 10; the exception's Titulos keeps all 15.
        /// </summary>
        private static string ObterMensagemDeSegmentoAusente(List<TituloComSegmentoAusente> titulos)
        {
            var listaDeTitulos = titulos
                .Take(QuantidadeMaximaDeTitulosNaMensagem)
                .Select(titulo => $"[Nosso Número {titulo.NossoNumero} - Lote {titulo.LoteDeServico} - Sequencial {titulo.SequencialDoSegmentoK}]");

            return $"O arquivo de retorno Vendor possui Segmento K sem o Segmento M correspondente e não foi importado. {titulos.Count} título(s) com o Segmento M ausente: {string.Join(", ", listaDeTitulos)}";
        }

        private OcorrenciaCobranca ObterOcorrenciaCobranca(
            BeldeLorCob240VendorSegmentoK segmentoK,
            BeldeLorCob240VendorSegmentoM segmentoM,
            BeldeLorCob240VendorSegmentoN segmentoN,
            BeldeLorCob240VendorHeaderLote headerDoLote)
        {
            // The code is computed once because it also drives the reason lookup and the Pagamento
            // flag.
            var codigoDaOcorrencia = ObterCodigoDaOcorrencia(segmentoK, segmentoM);
            var dataDaOcorrencia = ObterDataDaOcorrencia(segmentoN, headerDoLote).ConverteDataParaString();

            return new OcorrenciaCobranca
            {
                Banco = segmentoK.Banco,
                NossoNumero = segmentoK.NossoNumero?.Trim(),
                NumeroControle = ObterNumeroDeControle(segmentoK, segmentoM),
                NumeroDocumento = segmentoM.NumeroDoDocumento?.Trim().TrimStart('0'),
                OcorrenciaCodigo = codigoDaOcorrencia,
                MotivosOcorrencia = ObterMotivos(codigoDaOcorrencia, segmentoM.MotivoOcorrencia),
                DataOcorrencia = dataDaOcorrencia,
                DataCredito = dataDaOcorrencia,
                ValorPago = segmentoM.ValorNominal,
                ValorCredito = segmentoM.ValorLiquido,
                ValorIof = segmentoM.ValorDoIof,
                Pagamento = codigoDaOcorrencia == "06",
                ModalidadeId = ModalidadeDeBoletoEnum.Vendor.To<int>(),
                Agencia = headerDoLote?.Agencia,
                ContaBancaria = headerDoLote?.Conta?.TrimStart('0'),
                DataVencimentoTitulo = segmentoM.DataPrimeiroVencimento.ConverteStringParaData("ddMMyyyy").ConverteDataParaString()
            };
        }

        /// <summary>
        /// The M segment's return code wins. The K segment's movement code is used only when M's is
        /// blank or null.
        /// </summary>
        private static string ObterCodigoDaOcorrencia(BeldeLorCob240VendorSegmentoK segmentoK, BeldeLorCob240VendorSegmentoM segmentoM)
        {
            var codigoDaOcorrenciaSegmentoM = segmentoM.CodigoMovimentoRetorno?.Trim();

            return !string.IsNullOrEmpty(codigoDaOcorrenciaSegmentoM)
                ? codigoDaOcorrenciaSegmentoM
                : segmentoK.CodigoMovimento?.Trim();
        }

        /// <summary>
        /// Preference runs the other way from the occurrence code: the K segment's company field is
        /// used first, and M's only when K's is blank.
        /// </summary>
        private static string ObterNumeroDeControle(BeldeLorCob240VendorSegmentoK segmentoK, BeldeLorCob240VendorSegmentoM segmentoM)
        {
            var usoEmpresaDoBeneficiarioDoSegmentoK = segmentoK.UsoEmpresaBeneficiario?.Trim();

            return !string.IsNullOrEmpty(usoEmpresaDoBeneficiarioDoSegmentoK)
                ? usoEmpresaDoBeneficiarioDoSegmentoK
                : segmentoM.UsoEmpresaBeneficiario?.Trim();
        }

        /// <summary>
        /// Dates are tried in order: the N segment's write-off or settlement date, then the batch
        /// header's recording date, then the file date. A MinValue result from conversion counts as
        /// no date, so an absent N or header moves on to the next source.
        /// </summary>
        private DateTime ObterDataDaOcorrencia(BeldeLorCob240VendorSegmentoN segmentoN, BeldeLorCob240VendorHeaderLote headerDoLote)
        {
            var dataDaBaixaOuLiquidacao = (segmentoN?.DataDaBaixaOuLiquidacao ?? string.Empty).ConverteStringParaData("ddMMyyyy");
            if (dataDaBaixaOuLiquidacao != DateTime.MinValue)
                return dataDaBaixaOuLiquidacao;

            var dataGravacaoDoHeader = (headerDoLote?.DataGravacao ?? string.Empty).ConverteStringParaData("ddMMyyyy");
            if (dataGravacaoDoHeader != DateTime.MinValue)
                return dataGravacaoDoHeader;

            return ContaCorrenteCobranca.DataDoArquivo;
        }

        /// <summary>
        /// Returns an empty list for a blank or all-zero reason, and otherwise exactly one entry.
        /// "5" is padded to "005" before lookup. When the occurrence or reason is not in the table,
        /// the code is kept with an empty description.
        /// </summary>
        private List<MotivoOcorrencia> ObterMotivos(string codigoDaOcorrencia, string motivoDoArquivo)
        {
            var codigoDoMotivo = motivoDoArquivo?.Trim();
            if (string.IsNullOrEmpty(codigoDoMotivo) || codigoDoMotivo.All(c => c == '0'))
                return new List<MotivoOcorrencia>();

            codigoDoMotivo = codigoDoMotivo.PadLeft(TamanhoDoMotivo, '0');

            var ocorrencia = _ocorrenciasDoLayout.FirstOrDefault(o => o.Codigo == codigoDaOcorrencia);
            var motivo = ocorrencia?.Motivos.FirstOrDefault(m => m.Codigo == codigoDoMotivo);

            return new List<MotivoOcorrencia>
            {
                new MotivoOcorrencia
                {
                    Codigo = codigoDoMotivo,
                    Descricao = motivo?.Descricao ?? string.Empty
                }
            };
        }

        /// <summary>
        /// Keys pair the batch text with the sequence converted by To&lt;int&gt;. When two segments
        /// share a key, the first in file order is kept and the rest are ignored.
        /// </summary>
        private static Dictionary<(string Lote, int Sequencial), TSegmento> IndexarPorLoteESequencial<TSegmento>(IEnumerable<TSegmento> segmentos, Func<TSegmento, string> loteDeServico, Func<TSegmento, string> sequencial)
        {
            return segmentos
                .GroupBy(segmento => (Lote: loteDeServico(segmento), Sequencial: sequencial(segmento).To<int>()))
                .ToDictionary(grupo => grupo.Key, grupo => grupo.First());
        }

        /// <summary>
        /// Returns null when no segment of the requested type sits at the offset position in the
        /// same batch.
        /// </summary>
        private static TSegmento ObterSegmentoSeguinte<TSegmento>(
            Dictionary<(string Lote, int Sequencial), TSegmento> segmentos,
            BeldeLorCob240VendorSegmentoK segmentoK,
            int deslocamento)
            where TSegmento : class
        {
            var sequencialDoSegmentoSeguinte = segmentoK.SequencialRegistroLote.To<int>() + deslocamento;
            segmentos.TryGetValue((segmentoK.LoteDeServico, sequencialDoSegmentoSeguinte), out var segmento);

            return segmento;
        }

        /// <summary>
        /// A file without a header leaves the date and bank untouched. The stored file name is
        /// reduced to its last path component.
        /// </summary>
        private void PreencherHeader(BeldeLorCob240Header header)
        {
            if (header is null)
                return;

            ContaCorrenteCobranca.DataDoArquivo = header.DataGeracao;
            ContaCorrenteCobranca.NomeArquivo = Path.GetFileName(ContaCorrenteCobranca.NomeArquivo);
            ContaCorrenteCobranca.Banco = header.Banco;
        }

        /// <summary>
        /// Fires only on multiples of 500 and only when a callback is given. With 1200 K segments
        /// it reports at 500 and 1000, not at 1200.
        /// </summary>
        private static void ExibirProgresso(int progressoAtual, int total, Action<int, int, string> progresso)
        {
            if (progressoAtual % IntervaloDeAtualizacaoDoProgresso != 0 || progresso is null)
                return;

            progresso(progressoAtual, total, $"Lendo arquivo Vendor {progressoAtual} de {total}");
        }

        private static Type SelecionarRegistro(MultiRecordEngine engine, string registro)
        {
            // Any line not starting with bank code 001, including trailers, stops reading with
            // this error.
            if (!registro.StartsWith("001"))
                throw new Exception("Os dados do arquivo não correspondem ao banco [001 - BELDELOR S.A] selecionado");

            var tipoDeRegistro = registro.Substring(PosicaoDoTipoDeRegistro, 1);

            // The character at index 7 selects the record: 0 file header, 1 batch header, 3 detail
            // segment, 5 batch trailer, 9 file trailer. Any other value is rejected.
            return tipoDeRegistro switch
            {
                "0" => typeof(BeldeLorCob240Header),
                "1" => typeof(BeldeLorCob240VendorHeaderLote),
                "3" => SelecionarSegmento(registro),
                "5" => typeof(BeldeLorCob240TrailerLote),
                "9" => typeof(BeldeLorCob240Trailer),
                _ => throw new Exception($"Não foi possível identificar o registro do arquivo para a linha [{registro}]")
            };
        }

        private static Type SelecionarSegmento(string registro)
        {
            // Detail lines are told apart by the character at index 13. Only K, M and N are
            // accepted.
            var segmento = registro.Substring(PosicaoDoSegmento, 1);

            return segmento switch
            {
                "K" => typeof(BeldeLorCob240VendorSegmentoK),
                "M" => typeof(BeldeLorCob240VendorSegmentoM),
                "N" => typeof(BeldeLorCob240VendorSegmentoN),
                _ => throw new Exception($"Segmento [{segmento}] não esperado no retorno Vendor para a linha [{registro}]")
            };
        }
    }

    /// <summary>
    /// Carries the full list of titles with a missing segment, while the message shows at most ten
    /// of them.
    /// </summary>
    public class RetornoVendorComSegmentoAusenteException : Exception
    {
        public List<TituloComSegmentoAusente> Titulos { get; }

        public RetornoVendorComSegmentoAusenteException(string mensagem, List<TituloComSegmentoAusente> titulos)
            : base(mensagem)
        {
            Titulos = titulos;
        }
    }
}
