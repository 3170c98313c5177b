/*
 * Repository for ConvenioAdminCreditoFilial rows, which are tied to a convênio through
 * ConvenioCodigo. Each method takes BancoDeDados from IBancoDeDadosAddon at call time and hands it
 * to a Repositorio helper. Lists are copied to arrays for the batch insert. Every read and delete
 * filters on ConvenioCodigo, so it acts on whole convênios rather than on single rows.
 */
using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.ConveniosAdminCredito
{
    public class TodosOsConvenioAdminCreditoFilial : Repositorio<ConvenioAdminCreditoFilial>, ITodosOsAdminCreditoFilial  
    {
        private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

        public TodosOsConvenioAdminCreditoFilial(
            IControleDeTransacao controleDeTransacao,
            IBancoDeDadosAddon bancoDeDadosAddon,
            MapeamentoCache mapeamentoCache
            ) : base(
                controleDeTransacao,
                mapeamentoCache
                )
            => _bancoDeDadosAddon = bancoDeDadosAddon;

        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
        {
        }

        public List<ConvenioAdminCreditoFilial> ObterListaPor(int convenioId) => 
            ObterPor(_bancoDeDadosAddon.BancoDeDados, c => c.ConvenioCodigo == convenioId);

        /// <summary>
        /// List.ToArray copies the list into the array form the base Incluir takes; a null list
        /// throws NullReferenceException here.
        /// </summary>
        public void Incluir(List<ConvenioAdminCreditoFilial> convenioAdminCreditoFiliais) =>
            Incluir(_bancoDeDadosAddon.BancoDeDados, convenioAdminCreditoFiliais.ToArray());

        public void Remover(List<ConvenioAdminCreditoFilial> convenioAdminCreditoFiliais)
        {
            // The filter is built from the ConvenioCodigo of each passed item, so every row
            // sharing a convênio with any item is deleted. For example, a single item with
            // ConvenioCodigo 7 removes all rows whose ConvenioCodigo is 7.
            var filiaisIds = convenioAdminCreditoFiliais.Select(c => c.ConvenioCodigo);
            Remover(_bancoDeDadosAddon.BancoDeDados, c => filiaisIds.Contains(c.ConvenioCodigo));
        }

        public void RemoverPor(int convenioId) =>
            Remover(_bancoDeDadosAddon.BancoDeDados, c => c.ConvenioCodigo == convenioId);
    }
}
