/*
 * Stores and reads contract file layout rows through the generic Repositorio base, always against
 * the add-on database held in _bancoDeDadosAddon. Each public method is a one-line pass-through
 * that supplies that database and, for reads and deletes by number, a predicate on Id.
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
    /// The file layouts of the contracts (IV_IB_ContractBankLayout), in the add-on database.
    /// </summary>
    public class TodosOsContratoBancarioLayout : Repositorio<ContratoBancarioLayout>, ITodosOsContratoBancarioLayout
    {
        /// <summary>
        /// BancoDeDados is read from this at every call, not stored once at construction.
        /// </summary>
        private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

        public TodosOsContratoBancarioLayout(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
            MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
        {
            _bancoDeDadosAddon = bancoDeDadosAddon;
        }

        /// <summary>
        /// Adds no fluent mapping: unlike the custom layout repository, no property here needs a
        /// type conversion.
        /// </summary>
        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
        {
        }

        public ContratoBancarioLayout ObterPor(int id)
        {
            return ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados, l => l.Id == id);
        }

        public void Incluir(ContratoBancarioLayout contratoBancarioLayout)
        {
            Incluir(_bancoDeDadosAddon.BancoDeDados, contratoBancarioLayout);
        }

        public void Atualizar(ContratoBancarioLayout contratoBancarioLayout)
        {
            Atualizar(_bancoDeDadosAddon.BancoDeDados, contratoBancarioLayout);
        }

        public void Remover(ContratoBancarioLayout contratoBancarioLayout)
        {
            Remover(_bancoDeDadosAddon.BancoDeDados, contratoBancarioLayout);
        }

        /// <summary>
        /// Deletes by a predicate on Id rather than by an entity instance, so the caller needs only
        /// the number.
        /// </summary>
        public void Remover(int id)
        {
            Remover(_bancoDeDadosAddon.BancoDeDados, l => l.Id == id);
        }
    }
}
