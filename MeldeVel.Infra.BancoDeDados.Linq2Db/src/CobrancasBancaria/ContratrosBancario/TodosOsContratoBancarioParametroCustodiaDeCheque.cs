/*
 * Persists the cheque custody settings of contracts in the add-on database via Repositorio. Reads
 * return either the whole table or the single row of one contract by ContratoId. Writes handle one
 * entity at a time, and removal goes by contract rather than by entity.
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
    /// The cheque custody settings of each contract (IV_IB_ContratoBancarioParametroCustodiaDeCheque), in the add-on database.
    /// </summary>
    public class TodosOsContratoBancarioParametroCustodiaDeCheque : Repositorio<ContratoBancarioParametroCustodiaDeCheque>, ITodosOsContratoBancarioParametroCustodiaDeCheque
    {
        private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

        public TodosOsContratoBancarioParametroCustodiaDeCheque(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
            MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
        {
            _bancoDeDadosAddon = bancoDeDadosAddon;
        }

        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
        {
        }

        public List<ContratoBancarioParametroCustodiaDeCheque> ObterTodos()
        {
            return ObterTodos(_bancoDeDadosAddon.BancoDeDados);
        }

        /// <summary>
        /// Looks up by ContratoId, not a row key, and returns a single entity, so each contract is
        /// treated as having one settings row.
        /// </summary>
        public ContratoBancarioParametroCustodiaDeCheque ObterPor(int contratoId)
        {
            return ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados, p => p.ContratoId == contratoId);
        }

        public void Incluir(ContratoBancarioParametroCustodiaDeCheque contratoBancarioCustodiaDeCheque)
        {
            Incluir(_bancoDeDadosAddon.BancoDeDados, contratoBancarioCustodiaDeCheque);
        }

        public void Atualizar(ContratoBancarioParametroCustodiaDeCheque contratoBancarioCustodiaDeCheque)
        {
            Atualizar(_bancoDeDadosAddon.BancoDeDados, contratoBancarioCustodiaDeCheque);
        }

        /// <summary>
        /// A predicate delete on ContratoId removes every settings row of the contract, not just
        /// the one ObterPor would return.
        /// </summary>
        public void RemoverPor(int contratoId)
        {
            Remover(_bancoDeDadosAddon.BancoDeDados, p => p.ContratoId == contratoId);
        }
    }
}
