using FileHelpers;
using MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240.Registros.Lote4;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoAbc.Registros.Lote4
{
    /// <summary>
    /// Registro do CNAB 240 de pagamentos do Banco ABC (246), que segue o padrão FEBRABAN posição a posição:
    /// os campos de Febraban240SegmentoW.
    /// </summary>
    [FixedLengthRecord]
    public class BancoAbcPag240SegmentoW1Pix : Febraban240SegmentoW
    {
    }
}
