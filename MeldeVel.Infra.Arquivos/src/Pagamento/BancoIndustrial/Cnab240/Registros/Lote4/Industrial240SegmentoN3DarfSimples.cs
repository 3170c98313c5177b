using FileHelpers;
using MeldeVel.Infra.Arquivos.Pagamento.Febraban.Cnab240.Registros.Lote4;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoIndustrial.Cnab240.Registros.Lote4
{
    /// <summary>
    /// Registro do CNAB 240 de pagamentos do Banco Industrial: o banco segue o padrão FEBRABAN posição a posição,
    /// então o registro tem os campos de Febraban240SegmentoN3DarfSimples.
    /// </summary>
    [FixedLengthRecord]
    public class Industrial240SegmentoN3DarfSimples : Febraban240SegmentoN3DarfSimples
    {
    }
}
