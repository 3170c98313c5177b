using FileHelpers;
using MeldeVel.Infra.Arquivos.Pagamento.BancoAsa.CNAB240.Registros.Lote4;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoAbc.Registros.Lote4
{
    /// <summary>
    /// Registro do CNAB 240 de pagamentos do Banco ABC (246), que segue o padrão FEBRABAN posição a posição:
    /// os campos do segmento N de IPVA do padrão, como BancoAsaPag240SegmentoN5Ipva.
    /// </summary>
    [FixedLengthRecord]
    public class BancoAbcPag240SegmentoNIpvaDpvatPix : BancoAsaPag240SegmentoN5Ipva
    {
    }
}
