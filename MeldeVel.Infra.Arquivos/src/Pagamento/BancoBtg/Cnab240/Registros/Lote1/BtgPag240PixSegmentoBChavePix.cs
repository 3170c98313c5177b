using FileHelpers;
using MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240.Registros.Lote1;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoBtg.Cnab240.Registros.Lote1
{
    /// <summary>
    /// Registro do CNAB 240 de pagamentos do BTG: o BTG segue o padrão FEBRABAN posição a posição,
    /// então o registro tem os campos de Febraban240SegmentoBChavePix.
    /// </summary>
    [FixedLengthRecord]
    public class BtgPag240PixSegmentoBChavePix : Febraban240SegmentoBChavePix
    {
    }
}
