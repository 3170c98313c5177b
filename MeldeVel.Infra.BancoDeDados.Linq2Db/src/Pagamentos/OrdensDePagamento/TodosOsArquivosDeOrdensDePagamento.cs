/*
 * Stores payment-order files in the company database and reads them back whole, by order, or as
 * content alone. The mapping names the table through the shared prefix helper and makes Codigo an
 * identity key. That is why inserts leave the code to the database and read it back.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Arquivos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.OrdensDePagamento;

/// <summary>
/// The files generated for the payment orders (IV_IB_ArquivosDaOrdemDePagamento), with their
/// content.
/// </summary>
public class TodosOsArquivosDeOrdensDePagamento : Repositorio<ArquivoDaOrdemDePagamento>, ITodosOsArquivosDeOrdensDePagamento
{
    private readonly IEmpresaLogada _empresaLogada;

    public TodosOsArquivosDeOrdensDePagamento(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        // Because Codigo is marked as identity it is left out of inserts, and the value the
        // database assigns comes back from IncluirComIdentity.
        fluentMappingBuilder.Entity<ArquivoDaOrdemDePagamento>()
            .HasTableName(ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ArquivosDaOrdemDePagamento"))
            .Property(a => a.Codigo).IsPrimaryKey().IsIdentity();
    }

    public List<ArquivoDaOrdemDePagamento> ObterTodos() => ObterTodos(_empresaLogada.CompanyDb);

    public List<ArquivoDaOrdemDePagamento> ObterPor(int codigoDaOrdem) =>
        ObterPor(_empresaLogada.CompanyDb, a => a.CodigoDaOrdemDePagamento == codigoDaOrdem);

    /// <summary>
    /// Null when no file has that code.
    /// </summary>
    public ArquivoDaOrdemDePagamento? ObterPorCodigo(int codigoDoArquivo) =>
        ObterSimplesPor(_empresaLogada.CompanyDb, a => a.Codigo == codigoDoArquivo);

    /// <summary>
    /// Only the content column is selected; when no file has that code the result is null.
    /// </summary>
    public byte[] ObterDadosBinarios(int codigoDoArquivo) =>
        ExecutarComTabela(_empresaLogada.CompanyDb, tabela => tabela
            .Where(a => a.Codigo == codigoDoArquivo)
            .Select(a => a.BinarioDoArquivo)
            .FirstOrDefault());

    /// <summary>
    /// Stores the file with the content given (an empty one when null, the column takes no null)
    /// and returns its generated code.
    /// </summary>
    public int Incluir(ArquivoDaOrdemDePagamento arquivoDaOrdemDePagamento, byte[] dadosBinarios)
    {
        arquivoDaOrdemDePagamento.BinarioDoArquivo = dadosBinarios ?? Array.Empty<byte>();
        // The code the database generated is written onto the file and returned.
        arquivoDaOrdemDePagamento.Codigo = Convert.ToInt32(IncluirComIdentity(_empresaLogada.CompanyDb, arquivoDaOrdemDePagamento));
        return arquivoDaOrdemDePagamento.Codigo;
    }

    public void Remover(int codigoDoArquivo) => Remover(_empresaLogada.CompanyDb, a => a.Codigo == codigoDoArquivo);
}
