/*
 * Contract for SAP projects: one by code, which may be null when absent, all of them, or those
 * matching a search field and value. Selection-list conditions and the database name are optional.
 */
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.Comum.ListaDeSelecao;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using System.Linq.Expressions;

namespace MeldeVel.Dominio.Sbo.Projetos
{
    public interface ITodosOsSboProjeto
    {
        SboProjeto? ObterPor(string? bancoDeDados, string codigo);
        List<SboProjeto> ObterTodosPor(string? bancoDeDados = null);
        List<SboProjeto> ObterPor(string campoDePesquisa, string valorParaPesquisa, List<MeldeVel.Dominio.Comum.ListaDeSelecao.CondicaoListaDeSelecao>? condicaoLista = null, string? bancoDeDados = null);
    }
}
