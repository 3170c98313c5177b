using FileHelpers;

namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.ImportacoesBoletos
{
    /// <summary>
    /// The first line of the slip import file when it names the columns (NossoNumero;Status;...).
    /// </summary>
    [DelimitedRecord(";")]
    public class RegistroBoletoImportacaoCsvCabecalho
    {
        [FieldArrayLength(1, 200)]
        public string[] Colunas;
    }
}
