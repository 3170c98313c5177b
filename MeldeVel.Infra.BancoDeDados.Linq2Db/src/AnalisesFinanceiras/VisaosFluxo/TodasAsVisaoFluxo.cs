/*
 * Reads and writes VisaoFluxo records in the database given by _empresaLogada.CompanyDb, so every
 * call works on the logged company's data. Lookups, insert, update and delete go straight to the
 * Repositorio base methods. ObterTodosPor is the only one with a rule of its own: it hides views
 * marked RestringirUsuario from a user who has no VisaoFluxoUsuario row linking them to that view.
 * DefinirExtrutura adds no fluent mapping.
 */
using MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;
using System;
using System.Collections.Generic;
using System.Linq;
using ITodasAsVisaoFluxo = MeldeVel.Dominio.AnalisesFinanceiras.VisaosFluxo.ITodasAsVisaoFluxo;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.AnalisesFinanceiras.VisaosFluxo;

public class TodasAsVisaoFluxo : Repositorio<VisaoFluxo>, ITodasAsVisaoFluxo
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodasAsVisaoFluxo(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache) : base(controleDeTransacao,
        mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public VisaoFluxo ObterPor(int id)
    {
        return ObterSimplesPor(_empresaLogada.CompanyDb, s => s.Id == id);
    }

    public List<VisaoFluxo> ObterTodosPor(string usuario)
    {
        return Executar(_empresaLogada.CompanyDb, db =>
        {
            // The user link table is kept as a query, not loaded into memory, so the filter below
            // can refer to it inside the same query.
            var usuarios = ObterTabela<VisaoFluxoUsuario>(db);
            // A view restricted to users is returned only to the users listed for it.
            var query = ObterTabela<VisaoFluxo>(db)
                .Where(v => !v.RestringirUsuario || usuarios.Any(u => u.VisaoFluxoId == v.Id && u.Usuario == usuario));
            return query.ToList();
        });
    }

    public int Incluir(VisaoFluxo visaoFluxo)
    {
        var identity = IncluirComIdentity(_empresaLogada.CompanyDb, visaoFluxo);
        // Convert.ToInt32 turns the generated identity into the int Id and throws
        // OverflowException if the value is beyond the int range.
        return Convert.ToInt32(identity);
    }

    public void Atualizar(VisaoFluxo visaoFluxo)
    {
        Atualizar(_empresaLogada.CompanyDb, visaoFluxo);
    }

    public void Remover(VisaoFluxo visaoFluxo)
    {
        Remover(_empresaLogada.CompanyDb, visaoFluxo);
    }
}
