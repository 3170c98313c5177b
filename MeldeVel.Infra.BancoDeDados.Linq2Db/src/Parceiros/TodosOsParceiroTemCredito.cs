using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Parceiros;

/// <summary>
/// Tells whether a business partner holds a credit in the SAP company: its account balance is
/// below zero, for the whole company (OCRD.Balance) or, when asked, for the branch of the company
/// alone (the sum of its journal lines, JDT1, of that branch).
/// </summary>
public class TodosOsParceiroTemCredito : Repositorio<Parceiro>, ITodosOsParceiroTemCredito
{
    public TodosOsParceiroTemCredito(IControleDeTransacao controleDeTransacao, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    public bool ValidaSeOParceiroTemCredito(IEmpresaLocal empresaLocal, string parceiroCodigo, bool verificarSaldoPelaFilial)
    {
        return Executar(empresaLocal.BancoDeDados, db =>
        {
            var saldo = verificarSaldoPelaFilial
                ? ObterTabela<LinhaDoLancamento>(db)
                    .Where(l => l.ShortName == parceiroCodigo && l.BPLId == empresaLocal.CodigoDaFilial)
                    .Sum(l => (decimal?)(l.Debit - l.Credit)) ?? 0m
                : ObterTabela<SaldoDoParceiro>(db)
                    .Where(p => p.CardCode == parceiroCodigo)
                    .Select(p => (decimal?)p.Balance)
                    .FirstOrDefault() ?? 0m;
            return saldo < 0m;
        });
    }

    [Table("OCRD")]
    private class SaldoDoParceiro
    {
        [Column] public string CardCode { get; set; }
        [Column] public decimal Balance { get; set; }
    }

    [Table("JDT1")]
    private class LinhaDoLancamento
    {
        [Column] public string ShortName { get; set; }
        [Column] public int BPLId { get; set; }
        [Column] public decimal Debit { get; set; }
        [Column] public decimal Credit { get; set; }
    }
}
