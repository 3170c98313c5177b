/*
 * Stores the slip import files in the add-on database and finds them by code, file name, import
 * day, status, or a code list plus status. The Banco property reads the add-on database name on
 * every call. Incluir writes the generated identity back into the entity, and Remover forwards to
 * the delete by code.
 */
using MeldeVel.Dominio.CobrancaBancaria.ImportacoesBoletos;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.ImportacoesBoletos;

/// <summary>
/// The slip import files read (IV_IB_BoletosImportacao).
/// </summary>
public class TodosOsBoletosImportacao : Repositorio<BoletosImportacao>, ITodosOsBoletosImportacao
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodosOsBoletosImportacao(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    private string Banco => _bancoDeDadosAddon.BancoDeDados;

    public List<BoletosImportacao> ObterTodos() => ObterTodos(Banco);

    public BoletosImportacao ObterPor(int codigo) => ObterSimplesPor(Banco, b => b.Codigo == codigo);

    /// <summary>
    /// The import of the file name in any case.
    /// </summary>
    public BoletosImportacao ObterPor(string nomeArquivo)
    {
        // Both sides are upper-cased so the match ignores case: a file saved as "Ret01.txt" is
        // found by "RET01.TXT". A null name stays null.
        var nome = nomeArquivo?.ToUpper();
        return ObterSimplesPor(Banco, b => b.NomeArquivo.ToUpper() == nome);
    }

    /// <summary>
    /// The imports made on the day given.
    /// </summary>
    public List<BoletosImportacao> ObterPor(DateTime dataImportacao)
    {
        // Uses the half-open range from midnight to the next midnight, so the time part of the
        // argument is dropped. Example: 15:30 that day falls inside, while the next midnight does
        // not.
        var inicio = dataImportacao.Date;
        var fim = inicio.AddDays(1);
        return ObterPor(Banco, b => b.DataImportacao >= inicio && b.DataImportacao < fim);
    }

    public List<BoletosImportacao> ObterPor(StatusBoletoImportacaoEnum status)
    {
        // The enum is cast outside the lambda, so the query compares plain ints with CodigoStatus.
        var codigoDoStatus = (int)status;
        return ObterPor(Banco, b => b.CodigoStatus == codigoDoStatus);
    }

    public List<BoletosImportacao> ObterPor(List<int> codigos, StatusBoletoImportacaoEnum status)
    {
        var codigoDoStatus = (int)status;
        // An empty code list filters no code.
        var todosOsCodigos = codigos == null || !codigos.Any();
        // Example: codes [3, 7] with a status keep rows 3 and 7 that have that status.
        return ObterPor(Banco, b => (todosOsCodigos || codigos.Contains(b.Codigo)) && b.CodigoStatus == codigoDoStatus);
    }

    public int Incluir(BoletosImportacao boletosImportacao)
    {
        boletosImportacao.Codigo = Convert.ToInt32(IncluirComIdentity(Banco, boletosImportacao));
        return boletosImportacao.Codigo;
    }

    public void Atualizar(BoletosImportacao boletosImportacao) => Atualizar(Banco, boletosImportacao);

    public void Remover(BoletosImportacao boletosImportacao) => RemoverPor(boletosImportacao.Codigo);

    public void RemoverPor(int codigo) => Remover(Banco, b => b.Codigo == codigo);

    public void RemoverPor(List<int> codigos) => Remover(Banco, b => codigos.Contains(b.Codigo));
}
