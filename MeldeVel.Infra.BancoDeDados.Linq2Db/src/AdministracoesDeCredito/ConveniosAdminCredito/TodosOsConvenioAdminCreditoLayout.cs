/*
 * Repository for ConvenioAdminCreditoLayout rows, which belong to a convênio through
 * ConvenioCodigo. Each method takes BancoDeDados from IBancoDeDadosAddon at call time and
 * delegates to a Repositorio helper. Reads and deletes filter by ConvenioCodigo, so they return or
 * remove all layouts of one convênio at once. Updates exist in both a batch form and a
 * single-entity form.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.ConveniosAdminCredito
{
    public class TodosOsConvenioAdminCreditoLayout : Repositorio<ConvenioAdminCreditoLayout>, ITodosOsAdminCreditoLayout
    {
        private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

        public TodosOsConvenioAdminCreditoLayout(
            IControleDeTransacao controleDeTransacao, 
            IBancoDeDadosAddon bancoDeDadosAddon,
            MapeamentoCache mapeamentoCache) 
            : base(
                controleDeTransacao,
                mapeamentoCache
                )
            => _bancoDeDadosAddon = bancoDeDadosAddon;

        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
        {

        }

        public List<ConvenioAdminCreditoLayout> ObterListaPor(int convenioId) =>
            ObterPor(_bancoDeDadosAddon.BancoDeDados, c => c.ConvenioCodigo == convenioId);

        /// <summary>
        /// Batch overload: the list is copied to an array for the base Atualizar. The overload
        /// below passes a single layout through unchanged.
        /// </summary>
        public void Atualizar(List<ConvenioAdminCreditoLayout> convenioAdminCreditoLayouts) =>
            Atualizar(_bancoDeDadosAddon.BancoDeDados, convenioAdminCreditoLayouts.ToArray());

        public void Atualizar(ConvenioAdminCreditoLayout convenioAdminCreditoLayout) =>
            Atualizar(_bancoDeDadosAddon.BancoDeDados, convenioAdminCreditoLayout);

        public void Incluir(List<ConvenioAdminCreditoLayout> convenioAdminCreditoLayouts) =>
            Incluir(_bancoDeDadosAddon.BancoDeDados, convenioAdminCreditoLayouts.ToArray());

        /// <summary>
        /// Removes every layout whose ConvenioCodigo matches, not a single row.
        /// </summary>
        public void RemoverPor(int convenioId) =>
            Remover(_bancoDeDadosAddon.BancoDeDados, c => c.ConvenioCodigo == convenioId);
    }
}
