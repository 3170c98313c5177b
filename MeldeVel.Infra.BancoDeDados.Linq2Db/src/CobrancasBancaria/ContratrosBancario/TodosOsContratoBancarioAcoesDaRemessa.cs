/*
 * Repository for the remittance actions of bank contracts: every method forwards to the generic
 * base operations, naming the add-on database, whose name is fetched from the injected service on
 * each call. Lists are converted to arrays for the batch overloads.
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
    /// The remittance actions of each contract (IV_IB_ContractBankRemittanceAction), in the add-on database.
    /// </summary>
    public class TodosOsContratoBancarioAcoesDaRemessa : Repositorio<ContratoBancarioAcoesDaRemessa>, ITodosOsContratoBancarioAcoesDaRemessa
    {
        private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

        public TodosOsContratoBancarioAcoesDaRemessa(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
            MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
        {
            _bancoDeDadosAddon = bancoDeDadosAddon;
        }

        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
        {
        }

        /// <summary>
        /// One action by its own code, as opposed to the contract code used below.
        /// </summary>
        public ContratoBancarioAcoesDaRemessa ObterPor(int codigo)
        {
            return ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados, a => a.Codigo == codigo);
        }

        public List<ContratoBancarioAcoesDaRemessa> ObterPorContratoCodigo(int contratoCodigo)
        {
            return ObterPor(_bancoDeDadosAddon.BancoDeDados, a => a.ContratoCodigo == contratoCodigo);
        }

        /// <summary>
        /// Batch insert of the whole list; an empty list reaches the base as an empty array.
        /// </summary>
        public void Incluir(List<ContratoBancarioAcoesDaRemessa> acoesDaRemessa)
        {
            Incluir(_bancoDeDadosAddon.BancoDeDados, acoesDaRemessa.ToArray());
        }

        public void Atualizar(List<ContratoBancarioAcoesDaRemessa> acoesDaRemessa)
        {
            Atualizar(_bancoDeDadosAddon.BancoDeDados, acoesDaRemessa.ToArray());
        }

        /// <summary>
        /// Removes only the given objects, unlike the overload below that clears a whole contract.
        /// </summary>
        public void Remover(List<ContratoBancarioAcoesDaRemessa> acoesDaRemessa)
        {
            Remover(_bancoDeDadosAddon.BancoDeDados, acoesDaRemessa.ToArray());
        }

        /// <summary>
        /// Removes every action of the contract at once, whatever rows the caller holds; the
        /// parameter is matched against ContratoCodigo.
        /// </summary>
        public void Remover(int contratoId)
        {
            Remover(_bancoDeDadosAddon.BancoDeDados, a => a.ContratoCodigo == contratoId);
        }
    }
}
