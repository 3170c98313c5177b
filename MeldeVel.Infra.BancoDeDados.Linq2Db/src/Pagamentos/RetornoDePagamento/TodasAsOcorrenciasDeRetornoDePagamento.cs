/*
 * Stores and reads the occurrences of payment returns through the base Repositorio, always in the
 * logged-in company's database. DefinirExtrutura maps the entity to its prefixed table with an
 * identity key and marks the display-only properties as not stored. Every public method wraps one
 * base call and passes it CompanyDb. An occurrence belongs to a return through
 * RetornoPagamento_Id, which the per-return reads and RemoverTodos use.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.RetornoDePagamento;

/// <summary>
/// The occurrences read from the payment return files (IV_IB_OcorrenciaDoRetornoDeOrdemDePagamento),
/// each tied to its return by RetornoPagamento_Id.
/// </summary>
public class TodasAsOcorrenciasDeRetornoDePagamento : Repositorio<OcorrenciaDoRetornoDeOrdemDePagamento>, ITodasAsOcorrenciasDeRetornoDePagamento
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodasAsOcorrenciasDeRetornoDePagamento(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        // Properties marked IsNotColumn are neither read nor written, so after a read they hold
        // only their defaults until other code fills them. RetornoDeOrdemDePagamentoId is among
        // them, and the stored link to the return is RetornoPagamento_Id.
        fluentMappingBuilder.Entity<OcorrenciaDoRetornoDeOrdemDePagamento>()
            .HasTableName(ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("OcorrenciaDoRetornoDeOrdemDePagamento"))
            .Property(o => o.Codigo).IsPrimaryKey().IsIdentity()
            .Property(o => o.FormaDePagamentoDescricao).IsNotColumn()
            .Property(o => o.CodigoDoBanco).IsNotColumn()
            .Property(o => o.DataPagamento).IsNotColumn()
            .Property(o => o.FilialDescricao).IsNotColumn()
            .Property(o => o.LancamentoContabilTransitoria).IsNotColumn()
            .Property(o => o.NrBoleto).IsNotColumn()
            .Property(o => o.ContratoDestinoDescricao).IsNotColumn()
            .Property(o => o.ContratoOrigemDescricao).IsNotColumn()
            .Property(o => o.RetornoDeOrdemDePagamentoId).IsNotColumn()
            .Property(o => o.SituacaoDescricao).IsNotColumn()
            .Property(o => o.StatusDescricao).IsNotColumn()
            .Property(o => o.TipoDePagamentoDescricao).IsNotColumn()
            .Property(o => o.CodigoDoPagamento).IsNotColumn();
    }

    public List<OcorrenciaDoRetornoDeOrdemDePagamento> ObterTodas() => ObterTodos(_empresaLogada.CompanyDb);

    public List<OcorrenciaDoRetornoDeOrdemDePagamento> ObterTodasPorStatus(StatusDoRetornoDeOrdemDePagamento tiposDeStatus)
    {
        // The enum is cast to its int code because the stored Status is compared as an int.
        var status = (int)tiposDeStatus;
        return ObterPor(_empresaLogada.CompanyDb, o => o.Status == status);
    }

    public OcorrenciaDoRetornoDeOrdemDePagamento ObterPeloCodigo(int codigo) => ObterSimplesPor(_empresaLogada.CompanyDb, o => o.Codigo == codigo);

    /// <summary>
    /// Inserts the whole list as an array in one base call. A null list throws at ToArray.
    /// </summary>
    public void IncluirListaDeOcorrencia(List<OcorrenciaDoRetornoDeOrdemDePagamento> listaDeOcorrencias) =>
        Incluir(_empresaLogada.CompanyDb, listaDeOcorrencias.ToArray());

    /// <summary>
    /// Deletes by the occurrence's own code, while RemoverTodos below deletes by return.
    /// </summary>
    public void Remover(int codigo) => Remover(_empresaLogada.CompanyDb, o => o.Codigo == codigo);

    /// <summary>
    /// Removes every occurrence of the returns given.
    /// </summary>
    public void RemoverTodos(int[] codigoRetornoDePagamento) =>
        Remover(_empresaLogada.CompanyDb, o => codigoRetornoDePagamento.Contains(o.RetornoPagamento_Id));

    public void Atualizar(OcorrenciaDoRetornoDeOrdemDePagamento ocorrenciaDoRetorno) => Atualizar(_empresaLogada.CompanyDb, ocorrenciaDoRetorno);

    public void AtualizarLista(List<OcorrenciaDoRetornoDeOrdemDePagamento> listaDeOcorrencias) =>
        Atualizar(_empresaLogada.CompanyDb, listaDeOcorrencias.ToArray());

    /// <summary>
    /// Reads the occurrences of one return. ObterTodasCodigosRetornos does the same for several
    /// returns, and an empty list matches none.
    /// </summary>
    public List<OcorrenciaDoRetornoDeOrdemDePagamento> ObterTodasCodigoRetorno(int codigoRetorno) =>
        ObterPor(_empresaLogada.CompanyDb, o => o.RetornoPagamento_Id == codigoRetorno);

    public List<OcorrenciaDoRetornoDeOrdemDePagamento> ObterTodasCodigosRetornos(List<int> codigoRetorno) =>
        ObterPor(_empresaLogada.CompanyDb, o => codigoRetorno.Contains(o.RetornoPagamento_Id));
}
