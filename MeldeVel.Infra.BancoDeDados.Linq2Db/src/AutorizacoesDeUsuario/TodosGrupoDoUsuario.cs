/*
 * Reads the user-to-group links, stored as GrupoDoUsuario rows, from the _empresaDoSapConectada
 * company database, and ObterPor returns every link of one user. These are the same links
 * TodasAsAutorizacoesGerais joins to find group authorizations, and this repository offers no
 * write methods.
 */
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;
using System.Collections.Generic;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AutorizacoesDeUsuario;

public class TodosGrupoDoUsuario : Repositorio<GrupoDoUsuario>, ITodosGrupoDoUsuario
{
    private readonly IEmpresaDoSapConectada _empresaDoSapConectada;

    public TodosGrupoDoUsuario(IControleDeTransacao controleDeTransacao, IEmpresaDoSapConectada empresaDoSapConectada, MapeamentoCache mapeamentoCache) : base(
        controleDeTransacao, mapeamentoCache)
    {
        _empresaDoSapConectada = empresaDoSapConectada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public List<GrupoDoUsuario> ObterPor(int usuarioId)
    {
        return ObterPor(_empresaDoSapConectada.CompanyDb, p => p.UsuarioId == usuarioId);
    }
}
