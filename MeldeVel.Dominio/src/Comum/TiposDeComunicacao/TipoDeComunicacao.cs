/*
 * Plain data holder for a communication type code and its description.
 */
namespace MeldeVel.Dominio.Comum.TiposDeComunicacao
{
    public class TipoDeComunicacao
    {
        public int Codigo { get; set; }
        public string Descricao { get; set; }
    }
}
