using FileHelpers;
using MeldeVel.Infra.Arquivos.Pagamento.BancoAbc.Registros.Lote3;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoAbc.Registros.Lote1
{
    /// <summary>
    /// Header de lote de layout 046 (com Pix) do CNAB 240 de pagamentos do Banco ABC (246): os campos de
    /// BancoAbcPag240HeaderDoLoteV030, com "046" nas colunas 14-16.
    /// </summary>
    [FixedLengthRecord]
    public class BancoAbcPag240HeaderDoLotePix : BancoAbcPag240HeaderDoLoteV030
    {
    }
}
