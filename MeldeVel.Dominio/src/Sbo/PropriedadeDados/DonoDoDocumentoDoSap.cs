/*
 * Plain holder linking a document, by type and id, to an integer owner value.
 */
namespace MeldeVel.Dominio.Sbo.PropriedadeDados
{
    public class DonoDoDocumentoDoSap
    {
        public int TipoDoDocumento { get; set; }
        public int DocumentoId { get; set; }
        public int DonoTitular { get; set; }      
    }
}
