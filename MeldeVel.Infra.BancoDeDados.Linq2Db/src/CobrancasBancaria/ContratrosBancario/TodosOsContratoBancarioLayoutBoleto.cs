/*
 * Reads and writes the slip print format rows of contracts through Repositorio, always on the
 * add-on database. Single rows are found by Codigo or by NomeFormato, and a contract's whole set
 * by ContratoCodigo. Writes take a list, so a contract's formats can be saved, changed or removed
 * in one call each.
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
    /// The slip print formats of each contract (IV_IB_ContratoBancarioLayoutBoleto), in the add-on database.
    /// </summary>
    public class TodosOsContratoBancarioLayoutBoleto : Repositorio<ContratoBancarioLayoutBoleto>, ITodosOsContratoBancarioLayoutBoleto
    {
        private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

        public TodosOsContratoBancarioLayoutBoleto(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
            MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
        {
            _bancoDeDadosAddon = bancoDeDadosAddon;
        }

        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
        {
        }

        public ContratoBancarioLayoutBoleto ObterPor(int codigo)
        {
            return ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados, l => l.Codigo == codigo);
        }

        /// <summary>
        /// The predicate has no contract condition, so a format name is matched across all
        /// contracts and a single row comes back.
        /// </summary>
        public ContratoBancarioLayoutBoleto ObterPor(string nomeFormato)
        {
            return ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados, l => l.NomeFormato == nomeFormato);
        }

        /// <summary>
        /// Gives every format of the contract as a list, where the ObterPor overloads give at most
        /// one row.
        /// </summary>
        public List<ContratoBancarioLayoutBoleto> ObterPorContrato(int contratoCodigo)
        {
            return ObterPor(_bancoDeDadosAddon.BancoDeDados, l => l.ContratoCodigo == contratoCodigo);
        }

        /// <summary>
        /// The list is copied with ToArray because the base overload takes an array; a null list
        /// throws NullReferenceException here, before the database is touched.
        /// </summary>
        public void Incluir(List<ContratoBancarioLayoutBoleto> contratoBancarioLayoutBoleto)
        {
            Incluir(_bancoDeDadosAddon.BancoDeDados, contratoBancarioLayoutBoleto.ToArray());
        }

        public void Atualizar(List<ContratoBancarioLayoutBoleto> contratoBancarioLayoutBoleto)
        {
            Atualizar(_bancoDeDadosAddon.BancoDeDados, contratoBancarioLayoutBoleto.ToArray());
        }

        public void Remover(List<ContratoBancarioLayoutBoleto> contratoBancarioLayoutBoleto)
        {
            Remover(_bancoDeDadosAddon.BancoDeDados, contratoBancarioLayoutBoleto.ToArray());
        }
    }
}
