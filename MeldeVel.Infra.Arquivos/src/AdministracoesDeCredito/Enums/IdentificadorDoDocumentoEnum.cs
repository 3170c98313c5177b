/*
 * Tells which field identifies a document, with zero, the default of an unset field, meaning not
 * informed.
 */
using System.ComponentModel;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums
{
    public enum IdentificadorDoDocumentoEnum
    {
        [Description("Não Informada")]
        NaoInforado = 0,
        [Description("Serial Da Nota")]
        SerialNota = 1,
        [Description("Número do Documento")]
        IdDocumento = 2
    }
}
