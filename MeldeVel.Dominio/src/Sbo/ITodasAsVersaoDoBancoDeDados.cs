/*
 * Declares a database version read and existence checks for a database, a table or a column.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Sbo
{
    public interface ITodasAsVersaoDoBancoDeDados
    {
        VersaoDeBancoDeDados Obter();
        bool ExisteOBancoDeDados(string bancoDeDados);
        bool ExisteATabelaNoBancoDeDados(string bancoDeDados, string tabela);
        bool ExisteAColunaNoBancoDeDados(string bancoDeDados, string tabela, string nomeColuna);
        /// <summary>
        /// Takes a list of database names and returns a list of strings.
        /// </summary>
        List<string> ObterSeExistirPor(List<string> bancosDeDados);
    }
}
