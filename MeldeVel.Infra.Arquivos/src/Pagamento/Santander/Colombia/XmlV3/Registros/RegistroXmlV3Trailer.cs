/*
 * Blank-line record type paired with the header for the remittance engine, also comma-delimited.
 */
using FileHelpers;
using System;

namespace MeldeVel.Infra.Arquivos.Pagamento.Santander.Colombia.XmlV3.Registros
{
    [DelimitedRecord(",")]
    public class RegistroXmlV3Trailer
    {
        #region linha em branco

        public String LinhaEmBranco;

        #endregion

    }
}
