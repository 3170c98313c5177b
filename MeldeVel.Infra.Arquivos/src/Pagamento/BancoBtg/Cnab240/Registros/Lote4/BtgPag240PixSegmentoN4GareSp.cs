using FileHelpers;
using MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240.Registros.Lote4;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoBtg.Cnab240.Registros.Lote4
{
    /// <summary>
    /// Registro do CNAB 240 de pagamentos do BTG: o BTG segue o padrão FEBRABAN posição a posição,
    /// então o registro tem os campos de Febraban240SegmentoN4GareSp.
    /// </summary>
    [FixedLengthRecord]
    public class BtgPag240PixSegmentoN4GareSp : Febraban240SegmentoN4GareSp
    {
    }
}
