/*
 * Reads permission-tree nodes of the connected company through the shared repository base, with
 * every query scoped to that company's CompanyDb. Permissao and PermissaoSl use ObterPor to decide
 * whether a node must be added or renamed, and treat null as absent. ObterTodasPor returns the
 * direct children of one parent Id.
 */
using System.Collections.Generic;
using LinqToDB.Mapping;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AutorizacoesDeUsuario
{
    public class TodasAsArvoreAutorizacaoDeUsuario : Repositorio<ArvoreAutorizacaoDeUsuario>, ITodasAsArvoreAutorizacaoDeUsuario
    {
        private readonly IEmpresaDoSapConectada _empresaDoSapConectada;

        public TodasAsArvoreAutorizacaoDeUsuario(IControleDeTransacao controleDeTransacao, IEmpresaDoSapConectada empresaDoSapConectada, MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
        {
            _empresaDoSapConectada = empresaDoSapConectada;
        }

        /// <summary>
        /// Adds no fluent mapping for this entity.
        /// </summary>
        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
        {
        }

        public ArvoreAutorizacaoDeUsuario ObterPor(string id)
        {
            return ObterSimplesPor(_empresaDoSapConectada.CompanyDb, a =>  a.Id == id);
        }

        public List<ArvoreAutorizacaoDeUsuario> ObterTodas()
        {
            return ObterTodas(_empresaDoSapConectada.CompanyDb);
        }

        public List<ArvoreAutorizacaoDeUsuario> ObterTodasPor(string paiId)
        {
            return ObterPor(_empresaDoSapConectada.CompanyDb, a => a.PaiId == paiId);
        }
    }
}
