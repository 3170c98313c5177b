/*
 * Stores the individual slips read from each import file in the add-on database. Rows are read by
 * one import code, by a list of import codes, or by the list plus a processing situation, and are
 * written in batches. Deletion goes by the line entities (their Codigo), by one import code, or by
 * a list of import codes.
 */
using MeldeVel.Dominio.CobrancaBancaria.ImportacoesBoletos;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ImportacoesBoletos;

/// <summary>
/// The slips read from each import file (IV_IB_BoletosImportacaoLinha), tied to it by CodigoImportacaoBoleto.
/// </summary>
public class TodosOsBoletosImportacaoLinha : Repositorio<BoletosImportacaoLinha>, ITodosOsBoletosImportacaoLinha
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodosOsBoletosImportacaoLinha(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    private string Banco => _bancoDeDadosAddon.BancoDeDados;

    public List<BoletosImportacaoLinha> ObterTodos() => ObterTodos(Banco);

    public List<BoletosImportacaoLinha> ObterPor(int codigoBoletoImportacao) =>
        ObterPor(Banco, l => l.CodigoImportacaoBoleto == codigoBoletoImportacao);

    public List<BoletosImportacaoLinha> ObterPor(List<int> codigosBoletosImportacao)
    {
        // An empty code list filters no import, as in TodosOsBoletosImportacao.
        var todosOsCodigos = codigosBoletosImportacao == null || !codigosBoletosImportacao.Any();
        // The flag is computed before the query, so the null or empty check isn't sent to the
        // database. Example: codes [4] return only the lines of import 4.
        return ObterPor(Banco, l => todosOsCodigos || codigosBoletosImportacao.Contains(l.CodigoImportacaoBoleto));
    }

    public List<BoletosImportacaoLinha> ObterPor(List<int> codigosBoletosImportacao, SituacaoBoletoImportacaoEnum situacaoBoleto)
    {
        // The situation is cast to int once, so SituacaoImportacao is compared as a number. The
        // code rule matches the overload above.
        var situacao = (int)situacaoBoleto;
        var todosOsCodigos = codigosBoletosImportacao == null || !codigosBoletosImportacao.Any();
        return ObterPor(Banco, l => (todosOsCodigos || codigosBoletosImportacao.Contains(l.CodigoImportacaoBoleto)) && l.SituacaoImportacao == situacao);
    }

    public void Incluir(List<BoletosImportacaoLinha> boletosImportacaoLinhas) => Incluir(Banco, boletosImportacaoLinhas.ToArray());

    public void Atualizar(List<BoletosImportacaoLinha> boletosImportacaoLinhas) => Atualizar(Banco, boletosImportacaoLinhas.ToArray());

    public void RemoverPor(List<BoletosImportacaoLinha> boletosImportacaoLinhas)
    {
        // Deletes by the lines' own Codigo values, not by their import code; an empty list removes
        // no rows.
        var codigos = boletosImportacaoLinhas.Select(l => l.Codigo).ToList();
        Remover(Banco, l => codigos.Contains(l.Codigo));
    }

    public void RemoverPor(int codigoboletoImportacao) => Remover(Banco, l => l.CodigoImportacaoBoleto == codigoboletoImportacao);

    /// <summary>
    /// Unlike ObterPor, an empty list here matches no line rather than every line.
    /// </summary>
    public void RemoverPor(List<int> codigosboletosImportacoes) => Remover(Banco, l => codigosboletosImportacoes.Contains(l.CodigoImportacaoBoleto));
}
