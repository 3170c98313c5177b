/*
 * Repository for the companies linked to bank contracts, each row carrying a payment method code,
 * in the add-on database. Besides batch insert, update and removal, it looks rows up by contract,
 * by contract and company, and by company and payment method.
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
    /// The companies of each contract, with their payment method and accounts
    /// (IV_IB_ContractBankCompany), in the add-on database.
    /// </summary>
    public class TodosOsContratoBancarioEmpresa : Repositorio<ContratoBancarioEmpresa>, ITodosOsContratoBancarioEmpresa
    {
        private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

        public TodosOsContratoBancarioEmpresa(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
            MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
        {
            _bancoDeDadosAddon = bancoDeDadosAddon;
        }

        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
        {
        }

        public List<ContratoBancarioEmpresa> ObterTodosPor(int contratoCodigo)
        {
            return ObterPor(_bancoDeDadosAddon.BancoDeDados, e => e.ContratoCodigo == contratoCodigo);
        }

        /// <summary>
        /// Looks up the row of one company in one contract; both codes must match.
        /// </summary>
        public ContratoBancarioEmpresa ObterPor(int contratoCodigo, int empresaCodigo)
        {
            return ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados, e => e.ContratoCodigo == contratoCodigo && e.EmpresaCodigo == empresaCodigo);
        }

        /// <summary>
        /// Lists become arrays so the batch overloads of the base are used.
        /// </summary>
        public void Incluir(List<ContratoBancarioEmpresa> contratoBancarioEmpresas)
        {
            Incluir(_bancoDeDadosAddon.BancoDeDados, contratoBancarioEmpresas.ToArray());
        }

        public void Atualizar(List<ContratoBancarioEmpresa> contratoBancarioEmpresas)
        {
            Atualizar(_bancoDeDadosAddon.BancoDeDados, contratoBancarioEmpresas.ToArray());
        }

        public void Remover(List<ContratoBancarioEmpresa> contratoBancarioEmpresas)
        {
            Remover(_bancoDeDadosAddon.BancoDeDados, contratoBancarioEmpresas.ToArray());
        }

        /// <summary>
        /// Clears every company of the contract; the parameter is compared with ContratoCodigo.
        /// </summary>
        public void Remover(int contratoId)
        {
            Remover(_bancoDeDadosAddon.BancoDeDados, e => e.ContratoCodigo == contratoId);
        }

        /// <summary>
        /// Rows of one company with one payment method, across all contracts.
        /// </summary>
        public List<ContratoBancarioEmpresa> ObterTodosPor(int empresaId, string formaDePagamento)
        {
            return ObterPor(_bancoDeDadosAddon.BancoDeDados, e => e.EmpresaCodigo == empresaId && e.FormaDePagamentoCodigo == formaDePagamento);
        }

        /// <summary>
        /// Company and payment method are tested separately: with companies {1,2} and methods
        /// {A,B}, a row for company 1 with method B also matches. Empty lists match no row.
        /// </summary>
        public List<ContratoBancarioEmpresa> ObterTodosPor(List<int> empresasIds, List<string> formasDePagamento)
        {
            return ObterPor(_bancoDeDadosAddon.BancoDeDados, e => empresasIds.Contains(e.EmpresaCodigo) && formasDePagamento.Contains(e.FormaDePagamentoCodigo));
        }
    }
}
