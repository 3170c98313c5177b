/*
 * Declares SAP configuration checks: the multi-branch flag for the current or a named database,
 * the database version, and whether a database or a table exists.
 */
namespace MeldeVel.Dominio.Sbo
{
    public interface IServicoDeConfiguracoesDoSap
    {
        bool MultiFilialEstaHabilitado();
        bool MultiFilialEstaHabilitado(string bancoDeDados);
        VersaoDeBancoDeDados ObterVersaoDoBancoDeDados();
        bool ExisteOBancoDeDados(string bancoDeDados);
        bool ExisteATabelaNoBancoDeDados(string bancoDeDados, string tabela);
    }
}
