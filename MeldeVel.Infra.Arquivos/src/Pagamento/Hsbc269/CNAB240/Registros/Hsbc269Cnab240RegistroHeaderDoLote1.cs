using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.Hsbc269.CNAB240.Registros
{
    /// <summary>
    /// Header de lote como o retorno do HSBC (269) o lê: os campos de Hsbc269Cnab240RegistroHeaderDoLote.
    /// </summary>
    [FixedLengthRecord]
    public class Hsbc269Cnab240RegistroHeaderDoLote1 : Hsbc269Cnab240RegistroHeaderDoLote
    {
    }
}
