/*
 * Defines a comma-delimited FileHelpers record type whose only field is a single string.
 */
using FileHelpers;

namespace MeldeVel.Infra.Arquivos.Pagamento.Citibank.EmeaXmlV3.Registros
{
    [DelimitedRecord(",")]
    public class RegistroEmeaXmlV3Header
    {
        public string LinhaEmBranco;
    }
}
