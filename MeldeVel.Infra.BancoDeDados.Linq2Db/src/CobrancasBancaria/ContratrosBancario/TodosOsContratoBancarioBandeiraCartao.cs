/*
 * Repository for the card brands linked to bank contracts, forwarding each call to the generic
 * base operations against the add-on database. It offers single and batch insert, single update,
 * and removal of all brands of a contract; there is no per-row removal.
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
    /// The card brands of each contract (IV_IB_ContratoBancarioBandeiraCartao), in the add-on database.
    /// </summary>
    public class TodosOsContratoBancarioBandeiraCartao : Repositorio<ContratoBancarioBandeiraCartao>, ITodosOsContratoBancarioBandeiraCartao
    {
        private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

        public TodosOsContratoBancarioBandeiraCartao(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
            MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
        {
            _bancoDeDadosAddon = bancoDeDadosAddon;
        }

        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
        {
        }

        /// <summary>
        /// Every brand row of every contract, unfiltered.
        /// </summary>
        public List<ContratoBancarioBandeiraCartao> ObterTodos()
        {
            return ObterTodos(_bancoDeDadosAddon.BancoDeDados);
        }

        /// <summary>
        /// Brands of one contract, matched on ContratoId.
        /// </summary>
        public List<ContratoBancarioBandeiraCartao> ObterPor(int contratoId)
        {
            return ObterPor(_bancoDeDadosAddon.BancoDeDados, b => b.ContratoId == contratoId);
        }

        public void Incluir(ContratoBancarioBandeiraCartao contratoBancarioBandeiraCartao)
        {
            Incluir(_bancoDeDadosAddon.BancoDeDados, contratoBancarioBandeiraCartao);
        }

        /// <summary>
        /// The list becomes an array so the batch insert overload of the base is used.
        /// </summary>
        public void Incluir(List<ContratoBancarioBandeiraCartao> bandeirasCartao)
        {
            Incluir(_bancoDeDadosAddon.BancoDeDados, bandeirasCartao.ToArray());
        }

        public void Atualizar(ContratoBancarioBandeiraCartao contratoBancarioBandeiraCartao)
        {
            Atualizar(_bancoDeDadosAddon.BancoDeDados, contratoBancarioBandeiraCartao);
        }

        /// <summary>
        /// Deletes every brand of the contract in one call, so replacing a contract's brands means
        /// removing and then inserting.
        /// </summary>
        public void RemoverPor(int contratoId)
        {
            Remover(_bancoDeDadosAddon.BancoDeDados, b => b.ContratoId == contratoId);
        }
    }
}
