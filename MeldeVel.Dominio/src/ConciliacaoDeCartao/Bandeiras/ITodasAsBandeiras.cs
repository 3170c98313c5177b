/*
 * Declares storage for card operator brands: lookup by id or composite key, lists by operator,
 * consolidator or all, key/value pairs, and bulk insert, update and removal.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.ConciliacaoDeCartao.Bandeiras
{
    public interface ITodasAsBandeiras
    {
        BandeiraDaOperadora ObterPor(int id);
        /// <summary>
        /// One brand is found only through consolidator code, operator and brand code together.
        /// </summary>
        BandeiraDaOperadora ObterPor(string consolidadorCodigo, string operadora, string codigo);
        List<BandeiraDaOperadora> ObterPorOperadora(string consolidadorCodigo, string codigoDaOperadora);
        /// <summary>
        /// Returns the brands of one consolidator and operator as string key/value pairs instead of
        /// entities.
        /// </summary>
        List<KeyValuePair<string, string>> ObterTodasChavesEValores(string consolidadorCodigo, string codigoDaOperadora);

        List<BandeiraDaOperadora> ObterTodas();

        void Incluir(List<BandeiraDaOperadora> bandeiras);

        void Remover(List<BandeiraDaOperadora> bandeiras);

        List<BandeiraDaOperadora> ObterPorConsoliador(string consolidadorCodigo);

        void Atualizar(List<BandeiraDaOperadora> bandeiras);
    }
}
