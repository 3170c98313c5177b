/*
 * Reads per-user authorization rows for the connected company, with each query filtered on that
 * company's CompanyDb. The two-key ObterPor serves the permission check, which treats null as no
 * user-level authorization and falls back to group rows. The one-key overload lists every row of
 * one user.
 */
using System.Collections.Generic;
using LinqToDB.Mapping;
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AutorizacoesDeUsuario
{
    public class TodasAsAutorizacaoDeUsuario : Repositorio<AutorizacaoDeUsuario>, ITodasAsAutorizacaoDeUsuario
    {
        private readonly IEmpresaDoSapConectada _empresaDoSapConectada;

        public TodasAsAutorizacaoDeUsuario(IControleDeTransacao controleDeTransacao, IEmpresaDoSapConectada empresaDoSapConectada, MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
        {
            _empresaDoSapConectada = empresaDoSapConectada;
        }

        protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
        {
        }

        public AutorizacaoDeUsuario ObterPor(int usuarioId, string permissaoId)
        {
            // Matches on both the numeric user and the permission Id.
            return ObterSimplesPor(_empresaDoSapConectada.CompanyDb, p => p.Usuario == usuarioId && p.PermissaoId == permissaoId);
        }

        public List<AutorizacaoDeUsuario> ObterPor(int usuarioId)
        {
            return ObterPor(_empresaDoSapConectada.CompanyDb, p => p.Usuario == usuarioId);
        }
    }
}
