using FileHelpers;
using MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240.Registros.Lote2;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoAbc.Registros.Lote2
{
    /// <summary>
    /// Registro do CNAB 240 de pagamentos do Banco ABC (246), que segue o padrão FEBRABAN posição a posição:
    /// os campos de Febraban240SegmentoJ52Pix.
    /// </summary>
    [FixedLengthRecord]
    public class BancoAbcPag240SegmentoJ52Pix : Febraban240SegmentoJ52Pix
    {
    }
}
