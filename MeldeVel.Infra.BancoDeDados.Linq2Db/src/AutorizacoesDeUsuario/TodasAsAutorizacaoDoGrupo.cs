/*
 * Reads per-group authorization rows for the connected company, with every query filtered on its
 * CompanyDb. The permission check calls the two-key ObterPor once per group of the user and skips
 * any group for which it gets null. The one-key overload lists all rows of one group.
 */
using System.Collections.Generic;
using LinqToDB.Mapping;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AutorizacoesDeUsuario
{
    public class TodasAsAutorizacaoDoGrupo : Repositorio<AutorizacaoDoGrupo>, ITodasAsAutorizacaoDoGrupo
    {
        private readonly IEmpresaDoSapConectada _empresaDoSapConectada;

        public TodasAsAutorizacaoDoGrupo(IControleDeTransacao controleDeTransacao, IEmpresaDoSapConectada empresaDoSapConectada, MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
        {
            _empresaDoSapConectada = empresaDoSapConectada;
        }

        /// <summary>
        /// No fluent mapping is added here.
        /// </summary>
        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
        {
        }

        public AutorizacaoDoGrupo ObterPor(int grupoId, string permissaoId)
        {
            return ObterSimplesPor(_empresaDoSapConectada.CompanyDb, p => p.Grupo == grupoId && p.PermissaoId == permissaoId);
        }

        public List<AutorizacaoDoGrupo> ObterPor(int grupoId)
        {
            return ObterPor(_empresaDoSapConectada.CompanyDb, p => p.Grupo == grupoId);
        }
    }
}
