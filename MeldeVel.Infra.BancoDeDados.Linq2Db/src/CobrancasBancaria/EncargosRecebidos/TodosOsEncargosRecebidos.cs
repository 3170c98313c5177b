/*
 * Repository for EncargoRecebido that runs every query and write against the database name from
 * the injected addon. Filter objects each supply an optional predicate, and
 * MontarExpressaoDeFiltro drops the null ones and joins the rest with AND before ObterPor runs.
 * AtualizarStatus sends one set-based LINQ to DB update for all matching codes without loading the
 * entities first.
 */
using System.Linq.Expressions;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos;
using MeldeVel.Dominio.CobrancaBancaria.EncargosRecebidos.Filtros;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.EncargosRecebidos;

public class TodosOsEncargosRecebidos : Repositorio<EncargoRecebido>, ITodosOsEncargosRecebidos
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodosOsEncargosRecebidos(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon, MapeamentoCache mapeamentoCache) 
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }
    
    protected override void DefinirExtrutura(LinqToDB.Mapping.FluentMappingBuilder fluentMappingBuilder) { }

    public List<EncargoRecebido> ObterPor(List<int> boletoIds)
    {
        return this.ObterPor(_bancoDeDadosAddon.BancoDeDados, e => boletoIds.Contains(e.BoletoId));
    }
    
    public List<EncargoRecebido> ObterPor(params IFiltraEncargoRecebido[] filtros)
    {
        // Filters that are empty contribute nothing, so only the criteria actually set narrow the
        // query.
        var expressao = MontarExpressaoDeFiltro(filtros);

        return this.ObterPor(_bancoDeDadosAddon.BancoDeDados, expressao);
    }
    
    public void Incluir(List<EncargoRecebido> encargos)
    {
        // IncluirBook takes an array, so the list is copied with ToArray.
        IncluirBook(_bancoDeDadosAddon.BancoDeDados, encargos.ToArray());
    }

    public void AtualizarStatus(List<int> codigos, StatusDeEncargoRecebidoEnum status, string motivo, string usuario, DateTime dataDaAtualizacao)
    {
        // The Status column holds the enum's integer code, matching the int lists used by
        // FiltraEncargoRecebidoPorStatus.
        var codigoDoStatus = (int)status;
        
        this.ExecutarComBancoETabela(_bancoDeDadosAddon.BancoDeDados, (db, tabela) =>
        {
            // Every row whose Codigo is in codigos gets the same status, reason, user and
            // timestamp in a single UPDATE statement.
            tabela.Where(e => codigos.Contains(e.Codigo))
                  .Set(e => e.Status, codigoDoStatus)
                  .Set(e => e.MotivoDoStatus, motivo)
                  .Set(e => e.UsuarioDaAtualizacao, usuario)
                  .Set(e => e.DataDaAtualizacao, dataDaAtualizacao)
                  .Update();
            
            // The callback must return an EncargoRecebido-typed value, so null is returned and the
            // Update row count is discarded.
            return (EncargoRecebido)null!;
        });
    }
    
    private static Expression<Func<EncargoRecebido, bool>> MontarExpressaoDeFiltro(IEnumerable<IFiltraEncargoRecebido> filtros)
    {
        // Example: a Banco filter with an empty list gives null and is dropped, and a Status
        // filter with [2] is used alone. Adding Banco ["001"] gives Banco AND Status. With no
        // filters, or only null ones, the null seed is returned unchanged.
        return filtros.Select(filtro => filtro.ObterExpressaoParaFiltro())
                      .Where(expressao => expressao != null)
                      .Aggregate((Expression<Func<EncargoRecebido, bool>>)null!, (todas, expressao) => todas == null ? expressao : todas.CombinarComAClausulaAnd(expressao))!;
    }
}
