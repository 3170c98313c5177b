using FileHelpers;
using MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240.Registros;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoIndustrial.Cnab240.Registros
{
    /// <summary>
    /// Registro do CNAB 240 de pagamentos do Banco Industrial: o banco segue o padrão FEBRABAN posição a posição,
    /// então o registro tem os campos de Febraban240TrailerDoLote.
    /// </summary>
    [FixedLengthRecord]
    public class Industrial240TrailerDoLote : Febraban240TrailerDoLote
    {
    }
}
