/*
 * Plain holder pairing a string code with a name.
 */
namespace MeldeVel.Dominio.Localizacoes
{
    public class Pais
    {
        public string Codigo { get; set; }
        public string Nome { get; set; }
    }
}
