using System.Collections.Generic;
using System.Linq;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.ContasRecebers;
using MeldeVel.Dominio.Sbo.DepositosCheque;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.DepositosCheque;

/// <summary>
/// The received cheques of SAP (OCHH) still open for a deposit: not cancelled, not yet in a deposit
/// (DpstAbs 0) and with the incoming payment (ORCT) that received them, whose branch they take.
/// </summary>
public class TodosOsDepositoChequeSap : Repositorio<DepositoChequeSap>, ITodosOsDepositoChequeSap
{
    private const string NaoCancelado = "N";

    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsDepositoChequeSap(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder) { }

    public DepositoChequeSap ObterPor(int codigo)
    {
        return ObterEmAberto(_empresaLogada.CompanyDb, codigo).FirstOrDefault();
    }

    public List<DepositoChequeSap> ObterTodosEmAberto()
    {
        return ObterEmAberto(_empresaLogada.CompanyDb, null);
    }

    public List<DepositoChequeSap> ObterTodosPor(string bancoDeDados = null)
    {
        return ObterEmAberto(bancoDeDados ?? _empresaLogada.CompanyDb, null);
    }

    /// <summary>
    /// The deposit column is read as it is stored and tested after reading: a cheque not cancelled
    /// whose deposit is empty (null) fails the read (InvalidOperationException) rather than being
    /// taken for an open one.
    /// </summary>
    private List<DepositoChequeSap> ObterEmAberto(string bancoDeDados, int? codigo)
    {
        return Executar(bancoDeDados, db =>
        {
            var cheques = from cheque in ObterTabela(db)
                          join contaAReceber in ObterTabela<ContaReceber>(db) on cheque.ContaAReceberId equals contaAReceber.NumeroInterno
                          where cheque.Cancelado == NaoCancelado && (codigo == null || cheque.Codigo == codigo)
                          select new { cheque, DepositoId = (int?)cheque.DepositoId, FilialId = contaAReceber.FilialCodigo };

            return cheques.ToList()
                .Select(x =>
                {
                    x.cheque.DepositoId = x.DepositoId.Value;
                    x.cheque.FilialId = x.FilialId;
                    return x.cheque;
                })
                .Where(cheque => cheque.DepositoId == 0).ToList();
        });
    }
}
