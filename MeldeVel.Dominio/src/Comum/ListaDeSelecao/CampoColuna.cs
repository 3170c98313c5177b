/*
 * Describes one column of a selection list; a new column starts visible with size zero unless the
 * caller changes it.
 */
namespace MeldeVel.Dominio.Comum.ListaDeSelecao
{
    public class CampoColuna
    {
        public CampoColuna()
        {
            IsVisible = true;
            Size = 0;
        }

        public string Name { get; set; }

        public string Description { get; set; }

        public TipoDaColuna Type { get; set; }

        public int Size { get; set; }

        public bool IsVisible { get; set; }
    }
}
