using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.Arquivos;

/// <summary>
/// The files the billing module keeps in the add-on database (IV_IB_Archive): logos, certificates,
/// remittance files; written to and read from disk on request.
/// </summary>
public class TodosOsDeArquivosCobranca : Repositorio<ArquivoCobranca>, ITodosOsDeArquivosCobranca
{
    private readonly IBancoDeDadosAddon _bancoDeDadosAddon;

    public TodosOsDeArquivosCobranca(IControleDeTransacao controleDeTransacao, IBancoDeDadosAddon bancoDeDadosAddon,
        MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _bancoDeDadosAddon = bancoDeDadosAddon;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        fluentMappingBuilder.Entity<ArquivoCobranca>()
            .Property(a => a.ConteudoMemoryStream).IsNotColumn();
    }

    private string Banco => _bancoDeDadosAddon.BancoDeDados;

    public ArquivoCobranca ObterPor(int codigo) => ObterSimplesPor(Banco, a => a.Codigo == codigo);

    public List<ArquivoCobranca> ObterTodos() => ObterTodos(Banco);

    public List<ArquivoCobranca> ObterTodosPor(List<int> arquivosIds) => ObterPor(Banco, a => arquivosIds.Contains(a.Codigo));

    public int Incluir(ArquivoCobranca arquivoCobranca)
    {
        arquivoCobranca.Codigo = Convert.ToInt32(IncluirComIdentity(Banco, arquivoCobranca));
        return arquivoCobranca.Codigo;
    }

    public void Remover(ArquivoCobranca arquivoCobranca) => Remover(arquivoCobranca.Codigo);

    public void Remover(int arquivo) => Remover(Banco, a => a.Codigo == arquivo);

    public void Atualizar(ArquivoCobranca arquivoCobranca) => Atualizar(Banco, arquivoCobranca);

    /// <summary>
    /// Writes the file into the folder, named "code_name" or just its name, and returns its path;
    /// an existing file is replaced only when asked, otherwise left as it is. Null for no file.
    /// </summary>
    public string Exportar(ArquivoCobranca arquivoCobranca, string caminho, bool removeSeExiste, bool usarIdAoCriar = true)
    {
        if (arquivoCobranca is null) return null;

        var nome = usarIdAoCriar ? $"{arquivoCobranca.Codigo}_{arquivoCobranca.Nome}" : arquivoCobranca.Nome;
        var caminhoDoArquivo = Path.Combine(caminho, nome);
        Directory.CreateDirectory(caminho);

        if (File.Exists(caminhoDoArquivo))
        {
            if (!removeSeExiste) return caminhoDoArquivo;
            File.Delete(caminhoDoArquivo);
        }

        File.WriteAllBytes(caminhoDoArquivo, arquivoCobranca.Conteudo ?? Array.Empty<byte>());
        return caminhoDoArquivo;
    }

    /// <summary>
    /// A file read from disk, not yet stored: its name, creation date, extension and content.
    /// </summary>
    public ArquivoCobranca LerArquivo(string caminho)
    {
        if (!File.Exists(caminho))
            throw new FileNotFoundException($"Arquivo não encontrado: {caminho}", caminho);

        return new ArquivoCobranca
        {
            Nome = Path.GetFileName(caminho),
            Data = File.GetCreationTime(caminho),
            Tipo = Path.GetExtension(caminho),
            Conteudo = File.ReadAllBytes(caminho)
        };
    }

    public void Remover(List<int> arquivosIds) => Remover(Banco, a => arquivosIds.Contains(a.Codigo));
}
