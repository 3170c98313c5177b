/*
 * Tests the approval-signature repository against a real test database. Every test first empties
 * the IV_IB_AssinaturasAprovacao table, then seeds it either by raw insert through
 * IBancoDeDadosParaTeste or through the repository itself, and checks the result through the other
 * path. Both services come from the shared fixture's provider. The Collection attribute puts this
 * class in the same xUnit collection as the other database tests, so they do not run in parallel
 * against the same tables.
 */
using Microsoft.Extensions.DependencyInjection;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Pagamentos.AprovacoesPagamento;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Pagamentos.AprovacoesPagamento;

/// <summary>
/// Testa as operações de banco de dados usando o repositório de todas as assinaturas de aprovação de pagamento.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TesteTodasAsAssinaturasAprovacao
{
    #region Construtor, Atributos e Funções
    private readonly ITodasAsAssinaturasAprovacao  _todasAsAssinaturasAprovacao;
    /// <summary>
    /// Raw database access used for arranging and asserting, so each test pairs one repository call
    /// with direct access on the other side.
    /// </summary>
    private readonly IBancoDeDadosParaTeste         _banco;
    /// <summary>
    /// Seeding and clearing use this name, while reads go through
    /// ObterTodos&lt;AssinaturasAprovacao&gt;, so it must be the table that entity maps to.
    /// </summary>
    private const string                            TabelaAssinaturasAprovacao = "IV_IB_AssinaturasAprovacao";
    public  TesteTodasAsAssinaturasAprovacao(TesteFixture fixture)
    {
    
        _todasAsAssinaturasAprovacao   = fixture.Provider.GetRequiredService<ITodasAsAssinaturasAprovacao>() ?? throw new Exception("Serviço ITodasAsAssinaturasAprovacao não encontrados");
        _banco                         = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }

    /// <summary>
    /// Seeds one row by raw insert and returns it as read back, so the returned object carries
    /// Codigo, which the inserted dictionary never sets. Single() throws unless that is the only
    /// row, which is why every caller clears the table first.
    /// </summary>
    private AssinaturasAprovacao IncluirAssinatura(
    string  codigoDocumento = "DOC-001"
    , string nomeUsuario    = "usuario.teste"
    )
    {
        var assinaturaInclusao = DadosDeAssinaturasAprovacaoParaTeste.ObterAssinaturaAprovacaoParaTeste(
            codigoDocumento
            , nomeUsuario
        );

        _banco.Inserir(TabelaAssinaturasAprovacao, assinaturaInclusao);

        return _banco.ObterTodos<AssinaturasAprovacao>().Single(); 
    } 
    #endregion

    #region Métodos de Validação

    /// <summary>
    /// Compares the four content fields but not Codigo, so it works both for rows read from the
    /// database and for objects passed to Incluir that were never given a Codigo. DateTime.Today
    /// has no time part, so the exact date comparison holds as long as the column keeps the date.
    /// </summary>
    private static void ValidarAssinaturaAprovacao(
     AssinaturasAprovacao objetoEsperado
     , AssinaturasAprovacao objetoDoBanco
    )
    {
        Assert.Equal(objetoEsperado.NomeUsuario, objetoDoBanco.NomeUsuario);
        Assert.Equal(objetoEsperado.DataAssinatura, objetoDoBanco.DataAssinatura);
        Assert.Equal(objetoEsperado.CodigoDocumento, objetoDoBanco.CodigoDocumento);
        Assert.Equal(objetoEsperado.Assinatura, objetoDoBanco.Assinatura);
    } 

    #endregion

    #region Testes
    [Fact]
    public void Deve_ser_possivel_obter_todas_as_assinaturas()
    {
        _banco.LimparTabela(TabelaAssinaturasAprovacao);
        var assinaturaIncluida = IncluirAssinatura("DOC-001");
        
        List<AssinaturasAprovacao> registros = _todasAsAssinaturasAprovacao.ObterTodos();
        
        Assert.Single(registros);
        ValidarAssinaturaAprovacao(assinaturaIncluida, registros.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_assinaturas_pelo_codigo_do_documento()
    {
        _banco.LimparTabela(TabelaAssinaturasAprovacao);
        var assinaturaIncluida = IncluirAssinatura("DOC-100");

        AssinaturasAprovacao filtro = DadosDeAssinaturasAprovacaoParaTeste.ObterAssinaturaAprovacaoParaFiltro("DOC-100");
        // The filter object only carries the document code, and the seeded row was inserted with
        // that same code, so exactly one match is expected.
        List<AssinaturasAprovacao> registros = _todasAsAssinaturasAprovacao.ObterPor(filtro.CodigoDocumento);
        
        Assert.Single(registros);
        ValidarAssinaturaAprovacao(assinaturaIncluida, registros.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_assinaturas_por_lista_de_codigos_de_documento_e_usuario()
    {
        _banco.LimparTabela(TabelaAssinaturasAprovacao);
        var assinaturaIncluida = IncluirAssinatura("DOC-200", "usuario.filtro");

        // Both the code list and the user name match the seeded row, so one result is expected.
        List<AssinaturasAprovacao> registros = _todasAsAssinaturasAprovacao.ObterPor(
            new List<string> { "DOC-200" }
            , "usuario.filtro"
        );

        Assert.Single(registros);
        ValidarAssinaturaAprovacao(assinaturaIncluida, registros.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_todas_as_assinaturas_quando_lista_de_codigos_vazia()
    {
        _banco.LimparTabela(TabelaAssinaturasAprovacao);
        var assinaturaIncluida = IncluirAssinatura("DOC-001", "usuario.teste");

        // Per the test name, an empty code list should not restrict by document, leaving only the
        // user name as a condition, which the single seeded row meets.
        List<AssinaturasAprovacao> registros = _todasAsAssinaturasAprovacao.ObterPor(
            new List<string>()
            , assinaturaIncluida.NomeUsuario
        );

        Assert.Single(registros);
        ValidarAssinaturaAprovacao(assinaturaIncluida, registros.First());
    }

    [Fact]
    public void Deve_ser_possivel_obter_assinaturas_pelo_nome_do_usuario()
    {
        _banco.LimparTabela(TabelaAssinaturasAprovacao);
        var assinaturaIncluida = IncluirAssinatura("DOC-001", "usuario.busca");

        List<AssinaturasAprovacao> registros = _todasAsAssinaturasAprovacao.ObterPor("usuario.busca");

        Assert.Single(registros);
        ValidarAssinaturaAprovacao(assinaturaIncluida, registros.First());
    }


    [Fact]
    public void Deve_ser_possivel_incluir_uma_assinatura()
    {
        _banco.LimparTabela(TabelaAssinaturasAprovacao);
        
        var assinatura = DadosDeAssinaturasAprovacaoParaTeste.ObterAssinaturaAprovacao(
            codigoDocumento: "DOC-001"
            , nomeUsuario  : "usuario.teste"
        );

        // The object sent to Incluir has no Codigo set, so it is checked field by field against
        // the raw read, which leaves Codigo out.
        _todasAsAssinaturasAprovacao.Incluir(assinatura);
        var registros = _banco.ObterTodos<AssinaturasAprovacao>();
        
        Assert.Single(registros);
        ValidarAssinaturaAprovacao(assinatura, registros.First());
    }

    [Fact]
    public void Deve_ser_possivel_incluir_uma_lista_de_assinaturas()
    {
        _banco.LimparTabela(TabelaAssinaturasAprovacao);
        
        var listaDeAssinaturas = new List<AssinaturasAprovacao>
        {
            DadosDeAssinaturasAprovacaoParaTeste.ObterAssinaturaAprovacao(codigoDocumento: "DOC-A", nomeUsuario: "usuario.teste")
            , DadosDeAssinaturasAprovacaoParaTeste.ObterAssinaturaAprovacao(codigoDocumento: "DOC-B", nomeUsuario: "usuario.teste")
        };

        _todasAsAssinaturasAprovacao.Incluir(listaDeAssinaturas);
        var registros = _banco.ObterTodos<AssinaturasAprovacao>();
        
        Assert.Equal(2, registros.Count);
        // Rows are matched by document code rather than by position, so the check does not rely on
        // the order ObterTodos returns them in.
        ValidarAssinaturaAprovacao(listaDeAssinaturas[0], registros.Single(a => a.CodigoDocumento == "DOC-A"));
        ValidarAssinaturaAprovacao(listaDeAssinaturas[1], registros.Single(a => a.CodigoDocumento == "DOC-B"));
    }

    [Fact]
    public void Deve_ser_possivel_atualizar_uma_assinatura()
    {
        _banco.LimparTabela(TabelaAssinaturasAprovacao);
        var assinaturaIncluida = IncluirAssinatura("DOC-001");
        // Only the signature text changes while Codigo stays as read from the database, so the
        // update should target the seeded row. The raw read after it must show the new text.
        assinaturaIncluida.Assinatura = "Assinatura atualizada";
        
        _todasAsAssinaturasAprovacao.Atualizar(assinaturaIncluida);
        AssinaturasAprovacao assinaturaSalva = _banco.ObterTodos<AssinaturasAprovacao>().Single();
        
        ValidarAssinaturaAprovacao(assinaturaIncluida, assinaturaSalva);
    }

    [Fact]
    public void Deve_ser_possivel_remover_por_uma_assinatura()
    {
        _banco.LimparTabela(TabelaAssinaturasAprovacao);
        var assinaturaIncluida = IncluirAssinatura("DOC-001", "usuario.teste");

        // The object passed in was read from the database, so it carries the stored Codigo along
        // with the other fields.
        _todasAsAssinaturasAprovacao.RemoverPor(assinaturaIncluida);
        var registros = _banco.ObterTodos<AssinaturasAprovacao>();

        Assert.Empty(registros);
    }

    [Fact]
    public void Deve_ser_possivel_remover_por_codigo()
    {
        _banco.LimparTabela(TabelaAssinaturasAprovacao);
        var assinaturaIncluida = IncluirAssinatura("DOC-001", "usuario.teste");

        // Removal by the identifier alone, taken from the row as read back.
        _todasAsAssinaturasAprovacao.RemoverPor(assinaturaIncluida.Codigo);
        var registros = _banco.ObterTodos<AssinaturasAprovacao>();

        Assert.Empty(registros);
    }

    [Fact]
    public void Deve_ser_possivel_remover_por_nome_do_usuario()
    {
        _banco.LimparTabela(TabelaAssinaturasAprovacao);
        IncluirAssinatura("DOC-001", "usuario.remover");

        _todasAsAssinaturasAprovacao.RemoverPor("usuario.remover");
        var registros = _banco.ObterTodos<AssinaturasAprovacao>();

        Assert.Empty(registros);
    }

    [Fact]
    public void Deve_ser_possivel_remover_por_lista_de_codigos_de_documento()
    {
        _banco.LimparTabela(TabelaAssinaturasAprovacao);
        IncluirAssinatura("DOC-300");

        // A one-element list holding the seeded row's document code, so the table must end up
        // empty.
        _todasAsAssinaturasAprovacao.RemoverPor(new List<string> { "DOC-300" });
        var registros = _banco.ObterTodos<AssinaturasAprovacao>();

        Assert.Empty(registros);
    }

    [Fact]
    public void Deve_ser_possivel_obter_assinatura_do_banco()
    {
        _banco.LimparTabela(TabelaAssinaturasAprovacao);
        var assinaturaIncluida = IncluirAssinatura("DOC-001");

        // Uses no repository call at all; it checks the raw insert and read path that the other
        // tests build on.
        List<AssinaturasAprovacao> registros = _banco.ObterTodos<AssinaturasAprovacao>();

        Assert.Single(registros);
        ValidarAssinaturaAprovacao(
            assinaturaIncluida
            , registros.First()
        );
    }

    [Fact]
    public void Deve_ser_possivel_obter_assinatura_do_banco_por_id()
    {
        _banco.LimparTabela(TabelaAssinaturasAprovacao);
        var assinaturaIncluida = IncluirAssinatura("DOC-001");

        // ObterPor returns a nullable result, so NotNull comes before any use. Codigo is compared
        // separately because ValidarAssinaturaAprovacao leaves it out.
        AssinaturasAprovacao? registro = _banco.ObterPor<AssinaturasAprovacao>(x => x.Codigo == assinaturaIncluida.Codigo);

        Assert.NotNull(registro);
        Assert.Equal(assinaturaIncluida.Codigo, registro.Codigo);
        ValidarAssinaturaAprovacao(assinaturaIncluida, registro);
    }
    #endregion
}
