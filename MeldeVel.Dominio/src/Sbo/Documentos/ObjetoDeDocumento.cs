/*
 * Plain pair of a numeric code and its description, with no database mapping.
 */
namespace MeldeVel.Dominio.Sbo.Documentos
{
    public class ObjetoDeDocumento
    {
        public int Codigo { get; set; }
        public string Descricao { get; set; }
    }
}
