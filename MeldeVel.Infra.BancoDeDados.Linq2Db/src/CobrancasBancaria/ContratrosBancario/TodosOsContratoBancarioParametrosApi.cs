/*
 * Persists a contract's API parameters in the add-on database via Repositorio. The contract's set
 * is read with ObterTodosPor by ContratoCodigo, written back as lists in bulk, and cleared for a
 * whole contract with Remover(int).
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
    /// The API parameters of each contract (IV_IB_ParametrosApi), in the add-on database.
    /// </summary>
    public class TodosOsContratoBancarioParametrosApi : Repositorio<ContratoBancarioParametrosApi>, ITodosOsContratoBancarioParametrosApi
    {
        private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

        public TodosOsContratoBancarioParametrosApi(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
            MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
        {
            _bancoDeDadosAddon = bancoDeDadosAddon;
        }

        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
        {
        }

        /// <summary>
        /// Gives a list because the filter on ContratoCodigo can match many rows.
        /// </summary>
        public List<ContratoBancarioParametrosApi> ObterTodosPor(int contratoCodigo)
        {
            return ObterPor(_bancoDeDadosAddon.BancoDeDados, p => p.ContratoCodigo == contratoCodigo);
        }

        /// <summary>
        /// Each list is copied to an array for the base overload; a null list throws
        /// NullReferenceException before any database call.
        /// </summary>
        public void Incluir(List<ContratoBancarioParametrosApi> contratoBancarioCampos)
        {
            Incluir(_bancoDeDadosAddon.BancoDeDados, contratoBancarioCampos.ToArray());
        }

        public void Atualizar(List<ContratoBancarioParametrosApi> contratoBancarioCampos)
        {
            Atualizar(_bancoDeDadosAddon.BancoDeDados, contratoBancarioCampos.ToArray());
        }

        public void Remover(List<ContratoBancarioParametrosApi> contratoBancarioCampos)
        {
            Remover(_bancoDeDadosAddon.BancoDeDados, contratoBancarioCampos.ToArray());
        }

        /// <summary>
        /// Although the parameter is named contratoId, it is compared with ContratoCodigo, the
        /// column ObterTodosPor filters on. So this removes exactly the rows that call returns.
        /// </summary>
        public void Remover(int contratoId)
        {
            Remover(_bancoDeDadosAddon.BancoDeDados, p => p.ContratoCodigo == contratoId);
        }
    }
}
