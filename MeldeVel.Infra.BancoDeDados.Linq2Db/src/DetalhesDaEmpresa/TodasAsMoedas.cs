/*
 * Looks up currencies in the logged company's database, handing CompanyDb to the base repository's
 * ObterSimplesPor and ObterTodas.
 */
using System.Collections.Generic;
using System.Linq.Expressions;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.DetalhesDaEmpresas;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.DetalhesDaEmpresa
{
    public class TodasAsMoedas : Repositorio<Moeda>, ITodasAsMoedas
    {
        private readonly IEmpresaLogada _empresaLogada;

        public TodasAsMoedas(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
            MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
        {
            _empresaLogada = empresaLogada;
        }
        
        /// <summary>
        /// Adds no fluent mappings of its own.
        /// </summary>
        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
        {
            
        }

        public Moeda ObterPor(string codigoDaMoeda)
        {
            // Filters on Codigo equal to codigoDaMoeda; what comes back when no currency matches
            // is decided by ObterSimplesPor.
            return ObterSimplesPor(_empresaLogada.CompanyDb, s => s.Codigo == codigoDaMoeda);
        }

        public List<Moeda> ObterTodas()
        {
            return ObterTodas(_empresaLogada.CompanyDb);
        }
    }
}
