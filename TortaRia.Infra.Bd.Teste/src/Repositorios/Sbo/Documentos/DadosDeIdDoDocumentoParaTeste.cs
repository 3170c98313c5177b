/*
 * Holds the document type codes the tests use (18, its negative -18, and 19) and builds an
 * IdDoDocumento from a type and an id.
 */
using MeldeVel.Dominio.Sbo.Documentos;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Documentos;

public static class DadosDeIdDoDocumentoParaTeste
{
    public const int TipoDaNotaFiscalDeEntrada = 18;
    public const int TipoDaNotaFiscalDeEntradaReserva = -18;
    public const int TipoDaNotaDeCreditoDeCompra = 19;

    public static IdDoDocumento ObterIdDoDocumento(int tipoDoDocumento, int documentoId)
    {
        return new IdDoDocumento
        {
            TipoDoDocumento = tipoDoDocumento,
            DocumentoId = documentoId
        };
    }
}
