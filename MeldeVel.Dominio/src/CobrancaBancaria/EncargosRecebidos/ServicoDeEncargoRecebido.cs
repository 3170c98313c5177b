/*
 * Turns a bank return occurrence into received-charge records for fine plus interest on a
 * collection slip, and inserts or updates them through the injected repository. CriarEncargos
 * screens out occurrences that yield no charge. CriarEncargo then copies slip, installment,
 * occurrence and SAP document fields into a pending record, and PreencherDadosDoRetorno adds the
 * return and branch data. Creating records does not persist them; callers pass the result to
 * Incluir. AlterarStatus validates its input before the repository update and stamps the change
 * with the connected user's name and the local time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos.Filtros;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.Arquivos.Bancos;

namespace MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos
{
    public class ServicoDeEncargoRecebido : IServicoDeEncargoRecebido
    {
        /// <summary>
        /// Serves both as the installment count a slip must have to get a charge and as the
        /// document count stamped on each record.
        /// </summary>
        private const int UmaParcela = 1;
        /// <summary>
        /// The whole charge falls on the single installment, so the apportioned amount equals the
        /// full fine plus interest.
        /// </summary>
        private const int PercentualIntegral = 100;
        /// <summary>
        /// The limit is checked against the trimmed reason, not the raw input.
        /// </summary>
        private const int TamanhoMaximoDoMotivo = 254;

        private readonly ITodosOsEncargosRecebidos _todosOsEncargosRecebidos;
        private readonly IUsuarioConectado _usuarioConectado;

        public ServicoDeEncargoRecebido(ITodosOsEncargosRecebidos todosOsEncargosRecebidos, IUsuarioConectado usuarioConectado)
        {
            _todosOsEncargosRecebidos = todosOsEncargosRecebidos;
            _usuarioConectado = usuarioConectado;
        }

        public List<EncargoRecebido> CriarEncargos(
            BoletoDeCobranca boleto,
            List<BoletoDeCobrancaParcela> parcelasDoBoleto,
            RetornoCobrancaOcorrencia ocorrencia,
            DocumentoDoSap documentoDoSap,
            OrigemDoRetornoEnum origemDoRetorno,
            string referenciaDoRetorno,
            int filialId,
            string cnpjDaFilial)
        {
            // Returns an empty list, never null, unless fine plus interest is positive, the slip
            // is ungrouped with exactly one installment, and it is a Boleto or Pix charge. For
            // example, Multa 2.50 and Juros 1.20 give 3.70, which passes the first test.
            if (ObterValorDeMultaEJuros(ocorrencia) <= 0
                || !EhTituloComUmaParcela(boleto, parcelasDoBoleto)
                || !EhTituloComEncargo(boleto))
                return new List<EncargoRecebido>();

            // The check above guarantees exactly one element, so this does not yield null here.
            var parcela = parcelasDoBoleto.FirstOrDefault();
            var encargo = CriarEncargo(boleto, parcela, ocorrencia, documentoDoSap);
            PreencherDadosDoRetorno(encargo, origemDoRetorno, referenciaDoRetorno, filialId, cnpjDaFilial);

            return new List<EncargoRecebido> { encargo };
        }

        public void Incluir(List<EncargoRecebido> encargos)
        {
            // Skips the repository call when there is nothing to insert.
            if (!encargos.Any()) return;

            _todosOsEncargosRecebidos.Incluir(encargos);
        }

        public List<EncargoRecebido> ObterPor(params IFiltraEncargoRecebido[] filtros)
        {
            // Filters are forwarded unchanged, so the repository alone decides how they combine.
            return _todosOsEncargosRecebidos.ObterPor(filtros);
        }

        public void AlterarStatus(List<int> codigos, StatusDeEncargoRecebidoEnum novoStatus, string motivo)
        {
            ValidarAlteracaoDeStatus(codigos, novoStatus, motivo);
            // The reason is trimmed before storage, matching the trimmed text whose length was
            // validated; the timestamp is local time.
            _todosOsEncargosRecebidos.AtualizarStatus(codigos, novoStatus, motivo.Trim(), _usuarioConectado.UserName, DateTime.Now);
        }

        /// <summary>
        /// Throws a plain Exception with a user-facing message; the checks run in order, so the
        /// first failing rule is the one reported.
        /// </summary>
        private static void ValidarAlteracaoDeStatus(List<int> codigos, StatusDeEncargoRecebidoEnum novoStatus, string motivo)
        {
            if (codigos == null || !codigos.Any())
                throw new Exception("Selecione ao menos um encargo para alterar o status.");

            // Rejects numeric values cast into the enum that match no declared member.
            if (!Enum.IsDefined(typeof(StatusDeEncargoRecebidoEnum), novoStatus))
                throw new Exception("Informe o novo status do encargo.");

            if (string.IsNullOrWhiteSpace(motivo))
                throw new Exception("Informe o motivo da alteração de status do encargo.");

            // Example: 260 characters that include 10 leading or trailing spaces trim to 250 and
            // pass.
            if (motivo.Trim().Length > TamanhoMaximoDoMotivo)
                throw new Exception($"O motivo deve ter no máximo {TamanhoMaximoDoMotivo} caracteres.");
        }

        private static bool EhTituloComUmaParcela(BoletoDeCobranca boleto, List<BoletoDeCobrancaParcela> parcelasDoBoleto)
        {
            // A grouped slip is excluded even when it lists only one installment.
            return !boleto.ParcelasAgrupadas && parcelasDoBoleto.Count == UmaParcela;
        }

        private static bool EhTituloComEncargo(BoletoDeCobranca boleto)
        {
            return boleto.TipoCobrancaEnum == TipoCobrancaEnum.Boleto
                || boleto.TipoCobrancaEnum == TipoCobrancaEnum.Pix;
        }

        private static TipoDeTituloDoEncargoEnum ObterTipoDeTitulo(BoletoDeCobranca boleto)
        {
            // A Pix charge maps to PixComVencimento whatever its TxIdPix; a Boleto with a
            // non-blank TxIdPix maps to BoleCode, and otherwise to Boleto.
            if (boleto.TipoCobrancaEnum == TipoCobrancaEnum.Pix)
                return TipoDeTituloDoEncargoEnum.PixComVencimento;

            return string.IsNullOrWhiteSpace(boleto.TxIdPix)
                ? TipoDeTituloDoEncargoEnum.Boleto
                : TipoDeTituloDoEncargoEnum.BoleCode;
        }

        private static decimal ObterValorDeMultaEJuros(RetornoCobrancaOcorrencia ocorrencia)
        {
            // Example: Multa 2.00 and Juros 0.35 give 2.35; a negative component can offset the
            // other and make the sum non-positive, which blocks creation.
            return ocorrencia.Multa + ocorrencia.Juros;
        }

        private static EncargoRecebido CriarEncargo(
            BoletoDeCobranca boleto,
            BoletoDeCobrancaParcela parcela,
            RetornoCobrancaOcorrencia ocorrencia,
            DocumentoDoSap documentoDoSap)
        {
            // Computed once and written to both the total and the apportioned amount, which match
            // because the share is 100 percent.
            var valorDeMultaEJuros = ObterValorDeMultaEJuros(ocorrencia);

            return new EncargoRecebido
            {
                OrigemDoEncargoEnum = OrigemDoEncargoEnum.RecebimentoBancario,
                BoletoId = boleto.Codigo,
                TipoDeTituloEnum = ObterTipoDeTitulo(boleto),
                NossoNumero = boleto.NossoNumero,
                TxIdPix = boleto.TxIdPix,
                ContratoId = boleto.ContratoId,
                Banco = ocorrencia.Banco,
                TituloAgrupado = boleto.ParcelasAgrupadas,
                DataDoPagamento = ocorrencia.DataOcorrencia,
                DataDoCredito = ocorrencia.DataCredito,
                DataDeApuracao = boleto.DataDoPagamento,
                ValorOriginalDoTitulo = boleto.ValorDocumento,
                ValorPagoDoTitulo = ocorrencia.ValorPago,
                ValorDeMultaEJurosDoTitulo = valorDeMultaEJuros,
                ValorDaMulta = ocorrencia.Multa,
                ValorDosJuros = ocorrencia.Juros,
                ValorDoDesconto = ocorrencia.Desconto,
                ValorDoAbatimento = ocorrencia.ValorAbatimento,
                TipoDoObjeto = parcela.TipoDoObjetoDoSap.ToString(),
                DocumentoId = parcela.DocumentoId,
                NumeroDoDocumento = documentoDoSap?.NumeroDocumento ?? 0,
                TipoDoDocumento = documentoDoSap?.TipoDeItemServicoId,
                ModeloDaNota = boleto.ModeloDaNota,
                SerialDaNota = parcela.SerialNota,
                ChaveDeAcesso = boleto.ChaveAcesso,
                Parcela = parcela.Parcela,
                ParceiroCodigo = boleto.ParceiroCodigo,
                ParceiroNome = boleto.ParceiroNome,
                CnpjCpfDoParceiro = boleto.InscricaoParceiro,
                ValorDaParcelaNoTitulo = parcela.ValorDaParcela,
                PercentualDoRateio = PercentualIntegral,
                ValorDeMultaEJurosRateado = valorDeMultaEJuros,
                ContasAReceberId = ocorrencia.CodigoContaReceber,
                StatusEnum = StatusDeEncargoRecebidoEnum.Pendente,
            };
        }

        /// <summary>
        /// Applied after the record is built, this unconditionally overwrites the return, branch
        /// and creation-time fields.
        /// </summary>
        private static void PreencherDadosDoRetorno(
            EncargoRecebido encargo,
            OrigemDoRetornoEnum origemDoRetorno,
            string referenciaDoRetorno,
            int filialId,
            string cnpjDaFilial)
        {
            encargo.FilialId = filialId;
            encargo.CnpjDaFilial = cnpjDaFilial;
            encargo.OrigemDoRetornoEnum = origemDoRetorno;
            encargo.ReferenciaDoRetorno = referenciaDoRetorno;
            encargo.QuantidadeDeDocumentos = UmaParcela;
            encargo.DataDeCriacao = DateTime.Now;
        }
    }
}
