/*
 * Declares a lookup that returns a list of Pais objects for bank-account countries.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.Localizacoes;

namespace MeldeVel.Dominio.DetalhesDaEmpresas
{
    public interface ITodosOsPaisesDeContasBancarias
    {
        List<Pais> ObterTodos();
    }
}
