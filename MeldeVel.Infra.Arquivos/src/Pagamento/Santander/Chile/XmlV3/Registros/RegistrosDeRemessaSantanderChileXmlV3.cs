/*
 * Comma-delimited FileHelpers record types for the Santander Chile XML layout, each holding a
 * single string field.
 */
using FileHelpers;
using MeldeVel.Infra.Arquivos.Pagamento.Santander.Chile.XmlV3;

namespace MeldeVel.Infra.Arquivos.Pagamento.Santander.Chile.XmlV3.Registros
{
    [DelimitedRecord(",")]
    public class RegistroChileXmlV3Header
    {
        public string LinhaEmBranco;
    }

    [DelimitedRecord(",")]
    public class RegistroChileXmlV3Trailer
    {
        public string LinhaEmBranco;
    }        
}
