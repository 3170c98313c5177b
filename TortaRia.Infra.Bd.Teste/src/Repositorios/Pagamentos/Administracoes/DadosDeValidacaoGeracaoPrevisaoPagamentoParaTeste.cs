/*
 * Returns two document identifiers of type 18 with ids 1 and 2, the same pairs as the two rows of
 * DadosDePagamentoParcelaParaTeste.ObterPagamentoParcelasParaTeste.
 */
using MeldeVel.Dominio.Sbo.Documentos;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.Administracoes;

public static class DadosDeValidacaoGeracaoPrevisaoPagamentoParaTeste
{
    public static List<IdDoDocumento> ObterIdsDeDocumentoParaTeste()
    {
        return
        [
            new IdDoDocumento
            {
                TipoDoDocumento = 18,
                DocumentoId = 1
            },
            new IdDoDocumento
            {
                TipoDoDocumento = 18,
                DocumentoId = 2
            }
        ];
    }
}
