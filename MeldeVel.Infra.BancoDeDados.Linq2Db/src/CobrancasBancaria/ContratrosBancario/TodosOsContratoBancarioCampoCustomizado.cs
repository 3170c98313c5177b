/*
 * Repository for the custom fields of bank contracts, forwarding to the generic base operations in
 * the add-on database. Lists are turned into arrays for the batch insert, update and removal
 * overloads, and one overload clears all fields of a contract.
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
    /// The custom fields of each contract (IV_IB_ContractBankData), in the add-on database.
    /// </summary>
    public class TodosOsContratoBancarioCampoCustomizado : Repositorio<ContratoBancarioCampoCustomizado>, ITodosOsContratoBancarioCampoCustomizado
    {
        private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

        public TodosOsContratoBancarioCampoCustomizado(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
            MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
        {
            _bancoDeDadosAddon = bancoDeDadosAddon;
        }

        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
        {
        }

        /// <summary>
        /// All custom fields of one contract, matched on ContratoCodigo.
        /// </summary>
        public List<ContratoBancarioCampoCustomizado> ObterTodosPor(int contratoCodigo)
        {
            return ObterPor(_bancoDeDadosAddon.BancoDeDados, c => c.ContratoCodigo == contratoCodigo);
        }

        /// <summary>
        /// Inserts the whole list in one batch call; an empty list passes an empty array.
        /// </summary>
        public void Incluir(List<ContratoBancarioCampoCustomizado> contratoBancarioCampos)
        {
            Incluir(_bancoDeDadosAddon.BancoDeDados, contratoBancarioCampos.ToArray());
        }

        public void Atualizar(List<ContratoBancarioCampoCustomizado> contratoBancarioCampos)
        {
            Atualizar(_bancoDeDadosAddon.BancoDeDados, contratoBancarioCampos.ToArray());
        }

        /// <summary>
        /// Removes only the given field rows.
        /// </summary>
        public void Remover(List<ContratoBancarioCampoCustomizado> contratoBancarioCampos)
        {
            Remover(_bancoDeDadosAddon.BancoDeDados, contratoBancarioCampos.ToArray());
        }

        /// <summary>
        /// Removes every field of the contract; the contratoId parameter is compared with
        /// ContratoCodigo.
        /// </summary>
        public void Remover(int contratoId)
        {
            Remover(_bancoDeDadosAddon.BancoDeDados, c => c.ContratoCodigo == contratoId);
        }
    }
}
