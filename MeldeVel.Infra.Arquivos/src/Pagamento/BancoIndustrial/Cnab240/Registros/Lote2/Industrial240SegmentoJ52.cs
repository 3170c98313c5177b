using FileHelpers;
using MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240.Registros.Lote2;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoIndustrial.Cnab240.Registros.Lote2
{
    /// <summary>
    /// Registro do CNAB 240 de pagamentos do Banco Industrial: o banco segue o padrão FEBRABAN posição a posição,
    /// então o registro tem os campos de Febraban240SegmentoJ52.
    /// </summary>
    [FixedLengthRecord]
    public class Industrial240SegmentoJ52 : Febraban240SegmentoJ52
    {
    }
}
