/*
 * Declares currency lookups, either by code or as a full list.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.DetalhesDaEmpresas
{
    public interface ITodasAsMoedas
    {
        Moeda ObterPor(string codigoDaMoeda);

        List<Moeda> ObterTodas();
    }
}
