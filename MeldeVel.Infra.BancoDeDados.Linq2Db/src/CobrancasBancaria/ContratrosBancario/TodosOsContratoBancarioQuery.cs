/*
 * Persists the queries attached to contracts in the add-on database via Repositorio. A single
 * query is found by Codigo and a contract's set by ContratoCodigo. Inserts, updates and deletes
 * take lists, which are copied to arrays for the base calls.
 */
using MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;
using System.Collections.Generic;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ContratrosBancario
{
    /// <summary>
    /// The queries (data sources) of the contracts (IV_IB_ContratoBancarioQuery), in the add-on
    /// database.
    /// </summary>
    public class TodosOsContratoBancarioQuery : Repositorio<ContratoBancarioQuery>, ITodosOsContratoBancarioQuery
    {
        private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

        public TodosOsContratoBancarioQuery(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
            MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
        {
            _bancoDeDadosAddon = bancoDeDadosAddon;
        }

        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
        {
        }

        /// <summary>
        /// Codigo identifies one query, so a single entity is returned; ObterPorContrato gives all
        /// queries of a contract.
        /// </summary>
        public ContratoBancarioQuery ObterPor(int codigo)
        {
            return ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados, q => q.Codigo == codigo);
        }

        public List<ContratoBancarioQuery> ObterPorContrato(int contratoCodigo)
        {
            return ObterPor(_bancoDeDadosAddon.BancoDeDados, q => q.ContratoCodigo == contratoCodigo);
        }

        public void Incluir(List<ContratoBancarioQuery> contratoQuery)
        {
            Incluir(_bancoDeDadosAddon.BancoDeDados, contratoQuery.ToArray());
        }

        public void Atualizar(List<ContratoBancarioQuery> contratoQuery)
        {
            Atualizar(_bancoDeDadosAddon.BancoDeDados, contratoQuery.ToArray());
        }

        /// <summary>
        /// Removes only the given entities; this repository has no delete by contract code.
        /// </summary>
        public void Remover(List<ContratoBancarioQuery> contratoQuery)
        {
            Remover(_bancoDeDadosAddon.BancoDeDados, contratoQuery.ToArray());
        }
    }
}
