/*
 * Builds DocumentoOuParcela inputs for two cases. One identifies a whole document along with its
 * boleto, DANFE and XML service statuses, each defaulting to NaoInformado so a test sets only the
 * one it targets. The other identifies an installment whose due date is to be updated.
 */
using System;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Servicos;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Documentos;

public static class DadosDeDocumentoOuParcelaParaTeste
{
    /// <summary>
    /// Due date used when the caller passes none.
    /// </summary>
    private static readonly DateTime VencimentoPadraoDaParcela = new DateTime(2026, 12, 31);

    public static DocumentoOuParcela ObterDocumentoOuParcela(int tipoDeDocumento, int documentoId, StatusDoServicoEnum statusDoBoleto = StatusDoServicoEnum.NaoInformado, StatusDoServicoEnum statusDaDanfe = StatusDoServicoEnum.NaoInformado, StatusDoServicoEnum statusDoXml = StatusDoServicoEnum.NaoInformado)
    {
        return new DocumentoOuParcela
        {
            TipoDeDocumento = tipoDeDocumento,
            DocumentoId = documentoId,
            StatusBoletoEnum = statusDoBoleto,
            StatusDanfeEnum = statusDaDanfe,
            StatusXmlEnum = statusDoXml
        };
    }

    /// <summary>
    /// Leaves the status properties unset; when vencimentoDaParcela is null or omitted, ?? falls
    /// back to VencimentoPadraoDaParcela.
    /// </summary>
    public static DocumentoOuParcela ObterParcelaParaAtualizarVencimento(int tipoDeDocumento, int documentoId, int parcelaId, DateTime? vencimentoDaParcela = null)
    {
        return new DocumentoOuParcela
        {
            TipoDeDocumento = tipoDeDocumento,
            DocumentoId = documentoId,
            ParcelaId = parcelaId,
            VencimentoDaParcela = vencimentoDaParcela ?? VencimentoPadraoDaParcela
        };
    }
}
