using FileHelpers;
using MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240.Registros.Lote3;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoAbc.Registros.Lote3
{
    /// <summary>
    /// Registro do CNAB 240 de pagamentos do Banco ABC (246), que segue o padrão FEBRABAN posição a posição:
    /// os campos de Febraban240SegmentoO.
    /// </summary>
    [FixedLengthRecord]
    public class BancoAbcPag240SegmentoOPix : Febraban240SegmentoO
    {
    }
}
