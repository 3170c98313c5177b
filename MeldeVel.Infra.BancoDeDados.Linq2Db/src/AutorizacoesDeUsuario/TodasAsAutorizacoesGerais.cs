/*
 * Gathers the general authorization strings that apply to one user, read from the
 * _empresaDoSapConectada company database rather than the logged company's. It runs two queries in
 * one Executar call. The first reads the user's own AutorizacoesGeraisDoUsuario rows. The second
 * joins the user's GrupoDoUsuario links on GrupoId to AutorizacoesGeraisDoGrupo, covering every
 * group the user is in.
 */
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AutorizacoesDeUsuario;

public class TodasAsAutorizacoesGerais : Repositorio<AutorizacoesGeraisDoUsuario>, ITodasAsAutorizacoesGerais
{
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;

    public TodasAsAutorizacoesGerais(IControleDeTransacao controleDeTransacao, IEmpresaDoSapConectada empresaDoSapConectada,
        MapeamentoCache mapeamentoCache) : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaDoSapConectada = empresaDoSapConectada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public List<string> ObterDoUsuarioEDosSeusGrupos(int usuarioId)
    {
        return Executar(_empresaDoSapConectada.CompanyDb, db =>
        {
            var autorizacoesDoUsuario = ObterTabela<AutorizacoesGeraisDoUsuario>(db)
                .Where(usuario => usuario.UsuarioId == usuarioId)
                .Select(usuario => usuario.Autorizacoes)
                .ToList();

            var grupos = ObterTabela<GrupoDoUsuario>(db);
            var autorizacoesDoGrupo = ObterTabela<AutorizacoesGeraisDoGrupo>(db);

            var autorizacoesDosGrupos = grupos
                .Join(autorizacoesDoGrupo, vinculo => vinculo.GrupoId, grupo => grupo.GrupoId, (vinculo, grupo) => new { vinculo, grupo })
                .Where(h => h.vinculo.UsuarioId == usuarioId)
                .Select(h => h.grupo.Autorizacoes)
                .ToList();

            // User entries come first, then group entries, and Concat keeps duplicates: if the
            // user has "A" and a group has "A" and "B", the result is "A", "A", "B".
            return autorizacoesDoUsuario.Concat(autorizacoesDosGrupos).ToList();
        });
    }
}
