/*
 * Holds a branch's state registration number for one Uf, matched by FilialId and Uf.
 */
using LinqToDB.Mapping;

namespace MeldeVel.Dominio.Filiais
{
    public class InscricaoEstadualFilial
    {
        public int FilialId { get; set; }
        public string Uf { get; set; }
        public string NumeroInscricao { get; set; }
    }
}
