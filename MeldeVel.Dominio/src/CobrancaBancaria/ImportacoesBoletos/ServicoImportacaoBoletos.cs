/*
 * A CSV is read through the layout reader, and a file whose name already has an import is refused.
 * The header is stored first so that its generated code can be stamped on every line, and then all
 * lines are stored in one call. Validation and processing are separate calls. Processing reads
 * back from the store only the lines whose saved situation is Validado, so validation results must
 * be saved before processing. Removal deletes lines before headers, and lookups attach lines
 * either per import or in one batch for many imports.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FluentValidation;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.ImportacoesBoletos;

namespace MeldeVel.Dominio.CobrancaBancaria.ImportacoesBoletos
{
    /// <summary>
    /// Slips brought from a CSV file: the file is read into an open import with its lines, the lines
    /// are validated one by one, and processing turns the validated lines into collection slips
    /// and closes the import.
    /// </summary>
    public class ServicoImportacaoBoletos : IServicoImportacaoBoletos
    {
        private readonly ITodosOsBoletosImportacao _todosOsBoletosImportacao;
        private readonly ITodosOsBoletosImportacaoLinha _todosOsBoletosImportacaoLinha;
        /// <summary>
        /// The reader holds state: after LeiaArquivoCsv, NomeAquivo and BoletosImportacao describe
        /// that file, so they are read right after the call.
        /// </summary>
        private readonly ILayoutLeitorBoletoImportacao _layoutLeitorBoletoImportacao;
        private readonly IValidator<BoletosImportacaoLinha> _validadorDeLinha;
        private readonly ITodosOsBoletosDeCobranca _todosOsBoletosDeCobranca;
        /// <summary>
        /// The import date comes from this source rather than from the local clock.
        /// </summary>
        private readonly IDataDoServidor _dataDoServidor;
        private readonly IUsuarioConectado _usuarioConectado;

        public ServicoImportacaoBoletos(ITodosOsBoletosImportacao todosOsBoletosImportacao,
            ITodosOsBoletosImportacaoLinha todosOsBoletosImportacaoLinha,
            ILayoutLeitorBoletoImportacao layoutLeitorBoletoImportacao,
            IValidator<BoletosImportacaoLinha> validadorDeLinha,
            ITodosOsBoletosDeCobranca todosOsBoletosDeCobranca,
            IDataDoServidor dataDoServidor,
            IUsuarioConectado usuarioConectado)
        {
            _todosOsBoletosImportacao = todosOsBoletosImportacao;
            _todosOsBoletosImportacaoLinha = todosOsBoletosImportacaoLinha;
            _layoutLeitorBoletoImportacao = layoutLeitorBoletoImportacao;
            _validadorDeLinha = validadorDeLinha;
            _todosOsBoletosDeCobranca = todosOsBoletosDeCobranca;
            _dataDoServidor = dataDoServidor;
            _usuarioConectado = usuarioConectado;
        }

        /// <summary>
        /// Without preencherLinhas each header keeps its initial empty Linhas list, not null.
        /// </summary>
        public List<BoletosImportacao> ObterTodosBoletosImportados(bool preencherLinhas = false)
        {
            var importacoes = _todosOsBoletosImportacao.ObterTodos();
            // Loads the lines of all imports in one query instead of one query per import.
            if (preencherLinhas)
                PreencherLinhas(importacoes);

            return importacoes;
        }

        /// <summary>
        /// Headers only; Linhas stays empty.
        /// </summary>
        public List<BoletosImportacao> ObterTodosBoletosImportadosPor(StatusBoletoImportacaoEnum statusBoletoImportacao) =>
            _todosOsBoletosImportacao.ObterPor(statusBoletoImportacao);

        /// <summary>
        /// Returns null when no import has that name, since ComLinhas passes null through.
        /// </summary>
        public BoletosImportacao ObterBoletosImportadosPor(string nomeArquivo) =>
            ComLinhas(_todosOsBoletosImportacao.ObterPor(nomeArquivo));

        public BoletosImportacao ObterBoletosImportadosPor(int codigoBoletoImportacao) =>
            ComLinhas(_todosOsBoletosImportacao.ObterPor(codigoBoletoImportacao));

        /// <summary>
        /// A file is imported once: its name may not match an import already stored.
        /// </summary>
        public void ImportaBoletosApartirDoArquivo(string nomeELocalArquivo)
        {
            // The read must come first, because the name and the slips used below come from the
            // reader.
            _layoutLeitorBoletoImportacao.LeiaArquivoCsv(nomeELocalArquivo);

            var nomeDoArquivo = _layoutLeitorBoletoImportacao.NomeAquivo;
            // The check goes only by the name the reader reports, so a file with the same name is
            // refused even if its content differs.
            if (_todosOsBoletosImportacao.ObterPor(nomeDoArquivo) != null)
                throw new Exception($"O arquivo [{nomeDoArquivo}] já foi importado.");

            // An empty file is rejected before anything is stored, so no header without lines is
            // created.
            if (!_layoutLeitorBoletoImportacao.BoletosImportacao.Any())
                throw new Exception($"O arquivo [{nomeDoArquivo}] não possui boletos para importar.");

            var importacao = new BoletosImportacao
            {
                DataImportacao = _dataDoServidor.DataAgora(),
                NomeArquivo = nomeDoArquivo,
                NomeUsuario = _usuarioConectado.UserName,
                StatusEnum = StatusBoletoImportacaoEnum.EmAberto
            };
            // Incluir returns the generated code, and it has to be known before the lines are
            // built because each line carries it.
            importacao.Codigo = _todosOsBoletosImportacao.Incluir(importacao);

            // Every new line starts with situation EmAberto.
            importacao.Linhas = _layoutLeitorBoletoImportacao.BoletosImportacao
                .Select(boleto => ConverterEmLinha(boleto, importacao.Codigo))
                .ToList();
            _todosOsBoletosImportacaoLinha.Incluir(importacao.Linhas);
        }

        /// <summary>
        /// Each line keeps the messages of its failed rules in LogValidacao and is marked Validado
        /// or NaoValidado; the lines are then saved.
        /// </summary>
        public void ValidarBoletosImportados(List<BoletosImportacaoLinha> boletosImportacaoLinhas, Action<int, int, string> progressoArgs = null)
        {
            // The callback gets a one-based position, the total and a message before each line is
            // validated; three lines give (1,3), (2,3), (3,3).
            for (var indice = 0; indice < boletosImportacaoLinhas.Count; indice++)
            {
                var linha = boletosImportacaoLinhas[indice];
                progressoArgs?.Invoke(indice + 1, boletosImportacaoLinhas.Count, $"Validando o boleto [{linha.NossoNumero}]");

                // Validate is used instead of ValidateAndThrow so that one failing line does not
                // stop the rest.
                var resultado = _validadorDeLinha.Validate(linha);
                linha.SituacaoImportacaoEnum = resultado.IsValid ? SituacaoBoletoImportacaoEnum.Validado : SituacaoBoletoImportacaoEnum.NaoValidado;
                // Example: failed rules with messages A and B give "A", newline, "B"; a valid line
                // gets null, which clears the log of an earlier run.
                linha.LogValidacao = resultado.IsValid ? null : string.Join(Environment.NewLine, resultado.Errors.Select(e => e.ErrorMessage));
            }

            // All lines are saved in one call after the loop, and only then are the new situations
            // stored.
            _todosOsBoletosImportacaoLinha.Atualizar(boletosImportacaoLinhas);
        }

        /// <summary>
        /// Only open imports are processed; their validated lines become collection slips and the
        /// import is marked Processado. Lines not validated stay as they are.
        /// </summary>
        public void ProcessarBoletosImportados(List<BoletosImportacao> boletosImportacao)
        {
            // The filter uses the status of the objects passed in, so imports already Processado
            // are skipped and rerunning does not create their slips twice.
            foreach (var importacao in boletosImportacao.Where(b => b.StatusEnum == StatusBoletoImportacaoEnum.EmAberto))
            {
                // Lines are read from the store, so situations changed in memory but not saved are
                // not seen here.
                var linhasValidadas = _todosOsBoletosImportacaoLinha.ObterPor(new List<int> { importacao.Codigo }, SituacaoBoletoImportacaoEnum.Validado);

                // An import with no validated lines is still marked Processado.
                if (linhasValidadas.Any())
                    _todosOsBoletosDeCobranca.Incluir(linhasValidadas.Select(ConverterEmBoletoDeCobranca).ToList());

                // The status changes only after the slips are inserted, so if the insert throws
                // the import stays EmAberto.
                importacao.StatusEnum = StatusBoletoImportacaoEnum.Processado;
                _todosOsBoletosImportacao.Atualizar(importacao);
            }
        }

        public void RemoverBoletosImportacaoPor(List<BoletosImportacao> boletosImportacao)
        {
            // An empty list returns without any repository call.
            var codigos = boletosImportacao.Select(b => b.Codigo).ToList();
            if (!codigos.Any())
                return;

            // Lines are removed first because they point to the header code.
            _todosOsBoletosImportacaoLinha.RemoverPor(codigos);
            _todosOsBoletosImportacao.RemoverPor(codigos);
        }

        /// <summary>
        /// Saves the lines as given, without running the validator.
        /// </summary>
        public void AtualizarBoletosImportacaoLinas(List<BoletosImportacaoLinha> boletosImportacaoLinhas) =>
            _todosOsBoletosImportacaoLinha.Atualizar(boletosImportacaoLinhas);

        private BoletosImportacao ComLinhas(BoletosImportacao importacao)
        {
            if (importacao != null)
                importacao.Linhas = _todosOsBoletosImportacaoLinha.ObterPor(importacao.Codigo);

            return importacao;
        }

        private void PreencherLinhas(List<BoletosImportacao> importacoes)
        {
            var linhas = _todosOsBoletosImportacaoLinha.ObterPor(importacoes.Select(i => i.Codigo).ToList());
            // Groups in memory by CodigoImportacaoBoleto, and an import with no lines gets an
            // empty list.
            importacoes.ForEach(i => i.Linhas = linhas.Where(l => l.CodigoImportacaoBoleto == i.Codigo).ToList());
        }

        /// <summary>
        /// Copies the reader's record field by field. The boolean LinhaDigitavelRecalculada becomes
        /// "Y" or "N", and columns not set here, such as LogValidacao, keep their defaults of null
        /// or zero.
        /// </summary>
        private static BoletosImportacaoLinha ConverterEmLinha(BoletoCobracaImportacao boleto, int codigoImportacao) => new BoletosImportacaoLinha
        {
            CodigoImportacaoBoleto = codigoImportacao,
            SituacaoImportacaoEnum = SituacaoBoletoImportacaoEnum.EmAberto,
            NossoNumero = boleto.NossoNumero,
            Status = boleto.Status,
            Situacao = boleto.Situacao,
            DocOrigem = boleto.DocOrigem,
            CodigoParceiro = boleto.CodigoParceiro,
            ContratoBancario = boleto.ContratoBancario,
            CodigoEmpresa = boleto.CodigoEmpresa,
            CodigoMeioPagamento = boleto.CodigoMeioPagamento,
            VencimentoBoleto = boleto.VencimentoBoleto,
            DataDocumentoOrigem = boleto.DataDocumentoOrigem,
            CodigoParcela = boleto.CodigoParcela,
            ValorParcela = boleto.ValorParcela,
            ValorCorrecao = boleto.ValorCorrecao,
            JurosContratual = boleto.JurosContratual,
            JurosMoraContrato = boleto.JurosMoraContrato,
            MultaContratual = boleto.MultaContratual,
            ValorAbatimento = boleto.ValorAbatimento,
            ValorDesconto = boleto.ValorDesconto,
            MultaAtraso = boleto.MultaAtraso,
            JurosMoraAtraso = boleto.JurosMoraAtraso,
            OutrasTaxas = boleto.OutrasTaxas,
            ValorDocumento = boleto.ValorDocumento,
            LinhaDigitavel = boleto.LinhaDigitavel,
            SerialNF = boleto.SerialNF,
            NumControle = boleto.NumControle,
            TipoDocumento = boleto.TipoDocumento,
            ModalidadeCobranca = boleto.ModalidadeCobranca,
            Observacoes = boleto.Observacoes,
            CodigoContaReceber = boleto.CodigoContaReceber,
            SituacaoManual = boleto.SituacaoManual,
            ParcelasAgrupadas = boleto.ParcelasAgrupadas,
            NumImpressao = boleto.NumImpressao,
            NumEmailsEnviados = boleto.NumEmailsEnviados,
            MoedaBoleto = boleto.MoedaBoleto,
            MoedaEstrangeira = boleto.MoedaEstrangeira,
            BoletoGeradoPor = boleto.BoletoGeradoPor,
            NumBoletosEnviados = boleto.NumBoletosEnviados,
            DanfesEnviados = boleto.DanfesEnviados,
            NumXmlEnviados = boleto.NumXmlEnviados,
            BoletoSalvoServicoMeldeVel = boleto.BoletoSalvoServiçoMeldeVel,
            NomeParceiro = boleto.NomeParceiro,
            ImpostoRetinoPagamento = boleto.ImpostoRetinoPagamento,
            DataGeracaoBoleto = boleto.DataGeracaoBoleto,
            Projeto = boleto.Projeto,
            NomeFantasiaParceiro = boleto.NomeFantasiaParceiro,
            CodigoAdiantamento = boleto.CodigoAdiantamento,
            Uf = boleto.Uf,
            DataDeEnvio = boleto.DataDeEnvio,
            LinhaDigitavelRecalculada = boleto.LinhaDigitavelRecalculada ? "Y" : "N",
            TipoCobranca = boleto.TipoCobranca
        };

        /// <summary>
        /// Null dates become DateTime.MinValue, and DataLancamento and DataDocumento both come from
        /// DataDocumentoOrigem. LinhaDigitavelRecalculada is true only for "Y", so "N", null or any
        /// other text gives false.
        /// </summary>
        private static BoletoDeCobranca ConverterEmBoletoDeCobranca(BoletosImportacaoLinha linha) => new BoletoDeCobranca
        {
            NossoNumero = linha.NossoNumero,
            Status = linha.Status,
            Situacao = linha.Situacao,
            DocumentoId = linha.DocOrigem,
            ParceiroCodigo = linha.CodigoParceiro,
            ContratoId = linha.ContratoBancario,
            EmpresaId = linha.CodigoEmpresa,
            MeioDePagamento = linha.CodigoMeioPagamento,
            DataLancamento = linha.DataDocumentoOrigem ?? DateTime.MinValue,
            DataDocumento = linha.DataDocumentoOrigem ?? DateTime.MinValue,
            DataVencimento = linha.VencimentoBoleto ?? DateTime.MinValue,
            ParcelaId = linha.CodigoParcela,
            ValorDaParcela = linha.ValorParcela,
            ValorDeCorrecao = linha.ValorCorrecao,
            JurosContratual = linha.JurosContratual,
            JurosDeMoraDoContrato = linha.JurosMoraContrato,
            MultaContratual = linha.MultaContratual,
            ValorDeAbatimento = linha.ValorAbatimento,
            Desconto = linha.ValorDesconto,
            MultaPorAtraso = linha.MultaAtraso,
            JurosPorAtraso = linha.JurosMoraAtraso,
            OutrasTaxas = linha.OutrasTaxas,
            ValorDocumento = linha.ValorDocumento,
            LinhaDigitavel = linha.LinhaDigitavel,
            SerialDaNf = linha.SerialNF,
            NumeroDeControle = linha.NumControle,
            TipoDeDocumento = linha.TipoDocumento,
            ModalidadeId = linha.ModalidadeCobranca,
            Observacoes = linha.Observacoes,
            CodigoDoContasReceber = linha.CodigoContaReceber,
            SituacaoManual = linha.SituacaoManual,
            ParcelasAgrupadas = linha.ParcelasAgrupadas,
            NrImpressao = linha.NumImpressao,
            NrEmailEnviado = linha.NumEmailsEnviados,
            NrBoletoEnviado = linha.NumBoletosEnviados,
            NrDanfeEnviado = linha.DanfesEnviados,
            NrXmlEnviado = linha.NumXmlEnviados,
            MoedaDoBoleto = linha.MoedaBoleto,
            MoedaEstrangeira = linha.MoedaEstrangeira,
            BoletoGeradoPor = linha.BoletoGeradoPor,
            BoletoSalvoPeloServico = linha.BoletoSalvoServicoMeldeVel,
            ParceiroNome = linha.NomeParceiro,
            ImpostoRetinoNoPagamento = linha.ImpostoRetinoPagamento,
            DataGeracaoBoleto = linha.DataGeracaoBoleto ?? DateTime.MinValue,
            Projeto = linha.Projeto,
            ParceiroNomeFantasia = linha.NomeFantasiaParceiro,
            CodigoDoAdiantamento = linha.CodigoAdiantamento,
            Uf = linha.Uf,
            DataDeEnvio = linha.DataDeEnvio ?? DateTime.MinValue,
            LinhaDigitavelRecalculada = linha.LinhaDigitavelRecalculada == "Y",
            TipoCobranca = linha.TipoCobranca
        };
    }
}
