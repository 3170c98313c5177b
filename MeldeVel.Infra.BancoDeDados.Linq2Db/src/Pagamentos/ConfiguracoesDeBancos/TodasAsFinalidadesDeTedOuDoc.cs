/*
 * Keeps the TED/DOC purpose codes of each bank in the logged company's database, read all at once,
 * by one bank, by several banks or by bank and code. Writes add or delete single rows or lists,
 * and RemoverPor clears every purpose of one bank. All calls pass _empresaLogada.CompanyDb to the
 * base repository.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.ConfiguracoesDeBancos;

/// <summary>
/// The TED/DOC purposes of each bank (IV_IB_FinalidadeTedOuDoc), keyed by bank and code; the
/// table has no payment kind column, so TipoDePagamento is not stored.
/// </summary>
public class TodasAsFinalidadesDeTedOuDoc : Repositorio<FinalidadeDocOuTed>, ITodasAsFinalidadesDeTedOuDoc
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodasAsFinalidadesDeTedOuDoc(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        // The key is the pair of bank and purpose code, so one purpose code may appear under
        // several banks, and updates or deletes by entity match both parts.
        fluentMappingBuilder.Entity<FinalidadeDocOuTed>()
            .HasTableName(ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("FinalidadeTedOuDoc"))
            .Property(f => f.CodigoDoBanco).IsPrimaryKey()
            .Property(f => f.Codigo).IsPrimaryKey()
            .Property(f => f.TipoDePagamento).IsNotColumn()
            .Property(f => f.TipoDePagamentoEnum).IsNotColumn();
    }

    public List<FinalidadeDocOuTed> ObterTodos() => ObterTodos(_empresaLogada.CompanyDb);

    public List<FinalidadeDocOuTed> ObterPor(string codigoDoBanco) => ObterPor(_empresaLogada.CompanyDb, f => f.CodigoDoBanco == codigoDoBanco);

    /// <summary>
    /// Both key parts are given, so one purpose is looked up: ("999", "01") finds purpose 01 of
    /// bank 999 and not purpose 01 of any other bank.
    /// </summary>
    public FinalidadeDocOuTed ObterPor(string codigoDoBanco, string codigoDaFinalidade) =>
        ObterSimplesPor(_empresaLogada.CompanyDb, f => f.CodigoDoBanco == codigoDoBanco && f.Codigo == codigoDaFinalidade);

    public void Incluir(FinalidadeDocOuTed finalidadeDocOuTed) => Incluir(_empresaLogada.CompanyDb, finalidadeDocOuTed);

    public void Incluir(List<FinalidadeDocOuTed> finalidadesDocOuTed) => Incluir(_empresaLogada.CompanyDb, finalidadesDocOuTed.ToArray());

    public void Remover(FinalidadeDocOuTed finalidade) => Remover(_empresaLogada.CompanyDb, finalidade);

    /// <summary>
    /// Deletes only the rows whose full keys are in the list.
    /// </summary>
    public void Remover(List<FinalidadeDocOuTed> finalidadesDocOuTed) => Remover(_empresaLogada.CompanyDb, finalidadesDocOuTed.ToArray());

    /// <summary>
    /// Deletes by bank alone, whatever the purpose code.
    /// </summary>
    public void RemoverPor(string codigoDoBanco) => Remover(_empresaLogada.CompanyDb, f => f.CodigoDoBanco == codigoDoBanco);

    public List<FinalidadeDocOuTed> ObterPor(List<string> codigosDosBancos) =>
        ObterPor(_empresaLogada.CompanyDb, f => codigosDosBancos.Contains(f.CodigoDoBanco));
}
