using FileHelpers;


namespace MeldeVel.Infra.Arquivos.Pagamento.Citibank.XmlV3.Registros
{
    /// <summary>
    /// Define o layout do registro trailer do arquivo de remessa Citibank XmlV3
    /// </summary>    
    [DelimitedRecord(",")]
    public class RegistroXmlV3Trailer
    {
        /// <summary>
        /// This exists only so the engine has a record type; the XML is written without it.
        /// </summary>
        public string LinhaEmBranco;
    }
}
