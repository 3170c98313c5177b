using FileHelpers;
using MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240.Registros.Lote1;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoAbc.Registros.Lote1
{
    /// <summary>
    /// Registro do CNAB 240 de pagamentos do Banco ABC (246), que segue o padrão FEBRABAN posição a posição:
    /// os campos de Febraban240SegmentoBChavePix.
    /// </summary>
    [FixedLengthRecord]
    public class BancoAbcPag240SegmentoBChavePix : Febraban240SegmentoBChavePix
    {
    }
}
