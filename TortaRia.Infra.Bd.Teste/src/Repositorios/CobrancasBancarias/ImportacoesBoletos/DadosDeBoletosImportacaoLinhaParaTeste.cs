/*
 * Builds sample data for slip-line import tests in two unrelated ways, so neither needs to be
 * called before the other. The typed builder copies each argument onto the matching
 * BoletosImportacaoLinha property. Two values are changed on the way: a null date is replaced by a
 * fixed date, and the linhaDigitavelRecalculada flag becomes the string "Y" or "N". The row
 * builder returns three column dictionaries. Each call creates new objects, so a test can change
 * what it gets without affecting later tests or other callers.
 */
using MeldeVel.Dominio.CobrancaBancaria.ImportacoesBoletos;
using System;
using System.Collections.Generic;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.ImportacoesBoletos;

/// <summary>
/// Builds sample slip lines for the import tests, either as a typed entity with overridable
/// defaults or as raw column dictionaries for direct table inserts.
/// </summary>
public static class DadosDeBoletosImportacaoLinhaParaTeste
{
    /// <summary>
    /// Every parameter has a default so a test overrides only the field it checks. The four
    /// DateTime parameters are nullable because a DateTime default cannot be a constant; null falls
    /// back to fixed dates in the initializer.
    /// </summary>
    public static BoletosImportacaoLinha ObterBoletosImportacaoLinha(
        int codigoImportacaoBoleto = 101,
        string nossoNumero = "10001",
        int status = 1,
        int situacao = 1,
        int docOrigem = 1,
        string codigoParceiro = "PN-10001",
        int contratoBancario = 201,
        int codigoEmpresa = 301,
        string codigoMeioPagamento = "01",
        DateTime? vencimentoBoleto = null,
        DateTime? dataDocumentoOrigem = null,
        int codigoParcela = 401,
        decimal valorParcela = 100m,
        decimal valorCorrecao = 1m,
        decimal jurosContratual = 2m,
        decimal jurosMoraContrato = 3m,
        decimal multaContratual = 4m,
        decimal valorAbatimento = 5m,
        decimal valorDesconto = 6m,
        decimal multaAtraso = 7m,
        decimal jurosMoraAtraso = 8m,
        decimal outrasTaxas = 9m,
        decimal valorDocumento = 100m,
        string linhaDigitavel = "00190000090123456789012345678901234567890123",
        string serialNF = "NF-0001",
        string numControle = "CTRL-0001",
        int tipoDocumento = 1,
        int modalidadeCobranca = 1,
        string observacoes = "Observacao de teste",
        int codigoContaReceber = 501,
        bool situacaoManual = false,
        bool parcelasAgrupadas = false,
        int numImpressao = 1,
        int numEmailsEnviados = 1,
        string moedaBoleto = "BRL",
        bool moedaEstrangeira = false,
        int boletoGeradoPor = 1,
        int numBoletosEnviados = 1,
        int danfesEnviados = 1,
        int numXmlEnviados = 1,
        bool boletoSalvoServicoMeldeVel = false,
        string nomeParceiro = "Parceiro Teste",
        decimal impostoRetinoPagamento = 10m,
        DateTime? dataGeracaoBoleto = null,
        string projeto = "PROJ-0001",
        string nomeFantasiaParceiro = "Fantasia Teste",
        int codigoAdiantamento = 601,
        string uf = "SP",
        DateTime? dataDeEnvio = null,
        bool linhaDigitavelRecalculada = false,
        SituacaoBoletoImportacaoEnum situacaoImportacaoEnum = SituacaoBoletoImportacaoEnum.Processada,
        string logValidacao = "Log de teste",
        int tipoCobranca = 1,
        int empresaIdDocumento = 701,
        string inscricaoParceiro = "12345678000199",
        string beneficiarioFinalCodigo = "BF-0001",
        string beneficiarioFinalNome = "Beneficiario Final Teste",
        string numeroNfse = "NFSE-0001",
        string ufCobranca = "SP",
        string codigoMunicipioCobranca = "3550308",
        string qrCodePix = "QR-0001",
        string linkUrlPix = "https://pix.teste/QR-0001",
        string queryNfse = "SELECT 1",
        string txIdPix = "TX-0001",
        int condicaoDePagamentoCodigo = 801,
        string informacaoCobranca = "Informacao de cobranca de teste")
    {
        // Null dates fall back to fixed values: origin document 2026-08-10, slip generated
        // 2026-08-09, sent 2026-08-12, due 2026-09-10. Passing an explicit date always wins over
        // these.
        return new BoletosImportacaoLinha
        {
            CodigoImportacaoBoleto = codigoImportacaoBoleto,
            NossoNumero = nossoNumero,
            Status = status,
            Situacao = situacao,
            DocOrigem = docOrigem,
            CodigoParceiro = codigoParceiro,
            ContratoBancario = contratoBancario,
            CodigoEmpresa = codigoEmpresa,
            CodigoMeioPagamento = codigoMeioPagamento,
            VencimentoBoleto = vencimentoBoleto ?? new DateTime(2026, 9, 10),
            DataDocumentoOrigem = dataDocumentoOrigem ?? new DateTime(2026, 8, 10),
            CodigoParcela = codigoParcela,
            ValorParcela = valorParcela,
            ValorCorrecao = valorCorrecao,
            JurosContratual = jurosContratual,
            JurosMoraContrato = jurosMoraContrato,
            MultaContratual = multaContratual,
            ValorAbatimento = valorAbatimento,
            ValorDesconto = valorDesconto,
            MultaAtraso = multaAtraso,
            JurosMoraAtraso = jurosMoraAtraso,
            OutrasTaxas = outrasTaxas,
            ValorDocumento = valorDocumento,
            LinhaDigitavel = linhaDigitavel,
            SerialNF = serialNF,
            NumControle = numControle,
            TipoDocumento = tipoDocumento,
            ModalidadeCobranca = modalidadeCobranca,
            Observacoes = observacoes,
            CodigoContaReceber = codigoContaReceber,
            SituacaoManual = situacaoManual,
            ParcelasAgrupadas = parcelasAgrupadas,
            NumImpressao = numImpressao,
            NumEmailsEnviados = numEmailsEnviados,
            MoedaBoleto = moedaBoleto,
            MoedaEstrangeira = moedaEstrangeira,
            BoletoGeradoPor = boletoGeradoPor,
            NumBoletosEnviados = numBoletosEnviados,
            DanfesEnviados = danfesEnviados,
            NumXmlEnviados = numXmlEnviados,
            BoletoSalvoServicoMeldeVel = boletoSalvoServicoMeldeVel,
            NomeParceiro = nomeParceiro,
            ImpostoRetinoPagamento = impostoRetinoPagamento,
            DataGeracaoBoleto = dataGeracaoBoleto ?? new DateTime(2026, 8, 9),
            Projeto = projeto,
            NomeFantasiaParceiro = nomeFantasiaParceiro,
            CodigoAdiantamento = codigoAdiantamento,
            Uf = uf,
            DataDeEnvio = dataDeEnvio ?? new DateTime(2026, 8, 12),
            LinhaDigitavelRecalculada = linhaDigitavelRecalculada ? "Y" : "N",
            SituacaoImportacaoEnum = situacaoImportacaoEnum,
            LogValidacao = logValidacao,
            TipoCobranca = tipoCobranca,
            EmpresaIdDocumento = empresaIdDocumento,
            InscricaoParceiro = inscricaoParceiro,
            BeneficiarioFinalCodigo = beneficiarioFinalCodigo,
            BeneficiarioFinalNome = beneficiarioFinalNome,
            NumeroNfse = numeroNfse,
            UfCobranca = ufCobranca,
            CodigoMunicipioCobranca = codigoMunicipioCobranca,
            QrCodePix = qrCodePix,
            LinkUrlPix = linkUrlPix,
            QueryNfse = queryNfse,
            TxIdPix = txIdPix,
            CondicaoDePagamentoCodigo = condicaoDePagamentoCodigo,
            InformacaoCobranca = informacaoCobranca
        };
    }

    /// <summary>
    /// Raw rows keyed by column name for bulk insert, bypassing the entity mapping. Two rows share
    /// import code 101 and one uses 102, so a query by import code should return two lines for 101
    /// and one for 102.
    /// </summary>
    public static List<Dictionary<string, object>> ObterLinhasParaTeste()
    {
        // The collection expression builds a new list and new dictionaries on every call, so
        // inserting or changing one test's rows never alters another's. NossoNumero (10001 to
        // 10003), DocOrigem (1 to 3) and CodigoParceiro are different in every row, so any of them
        // can pick out a single line. Every row has a ValorDocumento of 100m, so for example the
        // two lines for import 101 add up to 200m and the single line for 102 to 100m.
        return
        [
            new()
            {
                // Keys must match column names exactly, since these dictionaries skip the typed
                // mapping. Situacao stores the enum as its int value, while SituacaoImportacao
                // holds plain ints that differ between rows (1, 3, 1).
                ["CodigoImportacaoBoleto"] = 101,
                ["NossoNumero"] = "10001",
                ["Situacao"] = (int)SituacaoBoletoImportacaoEnum.Processada,
                ["DocOrigem"] = 1,
                ["SituacaoImportacao"] = 1,
                ["CodigoParceiro"] = "PN-10001",
                ["ValorDocumento"] = 100m
            },
              new()
            {
                ["CodigoImportacaoBoleto"] = 101,
                ["NossoNumero"] = "10002",
                ["Situacao"] = (int)SituacaoBoletoImportacaoEnum.Processada,
                ["DocOrigem"] = 2,
                ["SituacaoImportacao"] = 3,
                ["CodigoParceiro"] = "PN-10002",
                ["ValorDocumento"] = 100m
            },
            new()
            {
                ["CodigoImportacaoBoleto"] = 102,
                ["NossoNumero"] = "10003",
                ["Situacao"] = (int)SituacaoBoletoImportacaoEnum.Processada,
                ["DocOrigem"] = 3,
                ["SituacaoImportacao"] = 1,
                ["CodigoParceiro"] = "PN-10003",
                ["ValorDocumento"] = 100m
            }
        ];
    }
}
