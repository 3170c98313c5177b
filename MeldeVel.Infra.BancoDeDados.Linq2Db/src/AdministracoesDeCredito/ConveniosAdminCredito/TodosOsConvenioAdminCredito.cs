/*
 * Repository for ConvenioAdminCredito built on the generic Repositorio base. Every public method
 * reads BancoDeDados from the injected IBancoDeDadosAddon and passes it to a base-class helper,
 * together with the entity or a predicate on Codigo. No method here opens or keeps a connection
 * itself. DefinirExtrutura adds nothing to the fluent mapping.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using MeldeVel.Dominio.AdministracoesDeCredito.ConveniosAdminCredito;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AdministracoesDeCredito.ConveniosAdminCredito
{
    public class TodosOsConvenioAdminCredito : Repositorio<ConvenioAdminCredito>, ITodosOsConvenioAdminCredito
    {
        /// <summary>
        /// BancoDeDados is read from the addon on each call rather than cached, so every operation
        /// uses the connection the addon exposes at that moment.
        /// </summary>
        private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

        public TodosOsConvenioAdminCredito(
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

        public void Atualizar(ConvenioAdminCredito convenioAdminCredito) =>
            Atualizar(_bancoDeDadosAddon.BancoDeDados, convenioAdminCredito);

        public int Incluir(ConvenioAdminCredito convenioAdminCredito)
        {
            // The value returned by the identity insert goes through Convert.ToInt32 to give the
            // int key that the interface returns.
            var seRetornou = IncluirComIdentity(_bancoDeDadosAddon.BancoDeDados, convenioAdminCredito);

            return Convert.ToInt32(seRetornou);
        }

        public ConvenioAdminCredito ObterPor(int convenioId) =>
             ObterSimplesPor(_bancoDeDadosAddon.BancoDeDados, c => c.Codigo == convenioId);

        public List<ConvenioAdminCredito> ObterTodos() =>
            ObterTodas(_bancoDeDadosAddon.BancoDeDados);

        /// <summary>
        /// Deletes only by Codigo. Filial and layout rows that refer to this convênio through
        /// ConvenioCodigo are not removed here.
        /// </summary>
        public void RemoverPor(int convenioId) =>
            Remover(_bancoDeDadosAddon.BancoDeDados, c => c.Codigo == convenioId);
    }
}
