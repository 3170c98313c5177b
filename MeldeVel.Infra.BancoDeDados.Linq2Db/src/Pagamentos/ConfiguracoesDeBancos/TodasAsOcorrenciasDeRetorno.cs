/*
 * Keeps the return occurrence codes of each bank in the logged company's database. Reads give all
 * rows, one bank, several banks or one bank-and-code pair; writes insert, update or delete single
 * rows or lists, and RemoverPor clears a whole bank. Every call passes _empresaLogada.CompanyDb to
 * the base repository.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.ConfiguracoesDeBancos;

/// <summary>
/// The return occurrences of each bank (IV_IB_OcorrenciasDeRetorno), keyed by bank and code.
/// </summary>
public class TodasAsOcorrenciasDeRetorno : Repositorio<OcorrenciaDeRetorno>, ITodasAsOcorrenciasDeRetorno
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodasAsOcorrenciasDeRetorno(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        // Bank and code form the key, so an occurrence code can repeat across banks; Status and
        // Situacao are not columns, left unset on read and not written.
        fluentMappingBuilder.Entity<OcorrenciaDeRetorno>()
            .HasTableName(ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("OcorrenciasDeRetorno"))
            .Property(o => o.CodigoDoBanco).IsPrimaryKey()
            .Property(o => o.Codigo).IsPrimaryKey()
            .Property(o => o.Status).IsNotColumn()
            .Property(o => o.Situacao).IsNotColumn();
    }

    public List<OcorrenciaDeRetorno> ObterTodos() => ObterTodos(_empresaLogada.CompanyDb);

    public List<OcorrenciaDeRetorno> ObterPor(string codigoDoBanco) => ObterPor(_empresaLogada.CompanyDb, o => o.CodigoDoBanco == codigoDoBanco);

    /// <summary>
    /// Both key parts are given, so at most one occurrence is looked up.
    /// </summary>
    public OcorrenciaDeRetorno ObterPor(string codigoDoBanco, string codigo) =>
        ObterSimplesPor(_empresaLogada.CompanyDb, o => o.CodigoDoBanco == codigoDoBanco && o.Codigo == codigo);

    public void Remover(OcorrenciaDeRetorno ocorrencia) => Remover(_empresaLogada.CompanyDb, ocorrencia);

    /// <summary>
    /// Deletes only the rows whose full keys are in the list, while RemoverPor below clears the
    /// bank.
    /// </summary>
    public void Remover(List<OcorrenciaDeRetorno> ocorrencias) => Remover(_empresaLogada.CompanyDb, ocorrencias.ToArray());

    /// <summary>
    /// Removes every occurrence of the bank, whatever its code.
    /// </summary>
    public void RemoverPor(string codigoDoBanco) => Remover(_empresaLogada.CompanyDb, o => o.CodigoDoBanco == codigoDoBanco);

    public void Incluir(OcorrenciaDeRetorno ocorrencia) => Incluir(_empresaLogada.CompanyDb, ocorrencia);

    public void Incluir(List<OcorrenciaDeRetorno> ocorrencias) => Incluir(_empresaLogada.CompanyDb, ocorrencias.ToArray());

    public void Atualizar(OcorrenciaDeRetorno ocorrencia) => Atualizar(_empresaLogada.CompanyDb, ocorrencia);

    /// <summary>
    /// codigoDoBanco holds a list of bank codes; rows of any of them come back, and an empty list
    /// gives none.
    /// </summary>
    public List<OcorrenciaDeRetorno> ObterPor(List<string> codigoDoBanco) =>
        ObterPor(_empresaLogada.CompanyDb, o => codigoDoBanco.Contains(o.CodigoDoBanco));
}
