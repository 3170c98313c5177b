/*
 * Integration tests for the repository that turns a list of SAP document identifiers into the
 * owners of those documents, read from the database. Each test first clears the document tables
 * through LimparTabelas, then inserts header rows built by DadosDeDonoDoDocumentoParaTeste, calls
 * ObterPor and asserts on the owners it returns. The tests set the expected behaviour: empty
 * results for null, empty, unmapped or non-positive input, one owner per matching row, and results
 * from several types joined in a single call. The tests write to shared tables, so they depend on
 * clearing them first rather than on isolation.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.PropriedadeDados;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.PropriedadeDados;

/// <summary>
/// Classes in the same xUnit collection share the fixture and never run in parallel with each
/// other, so concurrent tests cannot interleave their inserts and deletes on these tables.
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDoRepositorioDonoDoDocumento
{
    private readonly ITodosOsDonosDoDocumentoDoSap _todosOsDonosDoDocumentoDoSap;
    private readonly IBancoDeDadosParaTeste _banco;

    public TestesDoRepositorioDonoDoDocumento(TesteFixture fixture)
    {
        // Both services come from the fixture's container, so this class uses the same database
        // connection setup as the other classes in the collection.
        _todosOsDonosDoDocumentoDoSap = fixture.Provider.GetRequiredService<ITodosOsDonosDoDocumentoDoSap>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
    }

    /// <summary>
    /// Deletes the numbered tables first and then the three header tables the tests insert into.
    /// Every test calls this before seeding, so rows left by an earlier test cannot appear in its
    /// result.
    /// </summary>
    private void LimparTabelas()
    {
        _banco.LimparTabelaComDelete("PCH6");
        _banco.LimparTabelaComDelete("DPO6");
        _banco.LimparTabelaComDelete("RPC6");
        _banco.LimparTabelaComDelete("DPO15");

        _banco.LimparTabelaComDelete("OPCH");
        _banco.LimparTabelaComDelete("ODPO");
        _banco.LimparTabelaComDelete("ORPC");
    }

    [Fact] // Lista nula nao retorna nenhuma linha
    public void ObterPor_com_lista_nula_deve_retornar_lista_vazia()
    {
        LimparTabelas();

        // Null is passed straight to the repository, and the test expects an empty list rather
        // than an exception.
        List<DonoDoDocumentoDoSap> listaDeDonos = _todosOsDonosDoDocumentoDoSap.ObterPor(null);

        Assert.Empty(listaDeDonos);
    }

    [Fact] // Lista vazia nao retorna nenhuma linha
    public void ObterPor_com_lista_vazia_deve_retornar_lista_vazia()
    {
        LimparTabelas();

        List<DonoDoDocumentoDoSap> listaDeDonos = _todosOsDonosDoDocumentoDoSap.ObterPor(new List<IdDoDocumento>());

        Assert.Empty(listaDeDonos);
    }

    [Fact] // Tipo de documento sem tabela mapeada deve retornar lista vazia sem lancar excecao
    public void ObterPor_com_tipo_de_documento_nao_suportado_deve_retornar_lista_vazia_sem_consultar_banco()
    {
        LimparTabelas();

        // Type 13 is used here because no table is mapped for it; the test only checks that the
        // call returns an empty list and does not throw.
        List<IdDoDocumento> documentos = new()
        {
            new IdDoDocumento { TipoDoDocumento = 13, DocumentoId = 1 }
        };

        List<DonoDoDocumentoDoSap> listaDeDonos = _todosOsDonosDoDocumentoDoSap.ObterPor(documentos);

        Assert.Empty(listaDeDonos);
    }

    [Fact] // DocumentoId <= 0 e ignorado
    public void ObterPor_com_documento_id_zero_ou_negativo_deve_ignorar_o_id()
    {
        LimparTabelas();

        // Both ids are of a mapped type (18), so the empty result comes from dropping ids of 0 or
        // less, not from an unmapped type.
        List<IdDoDocumento> documentos = new()
        {
            new IdDoDocumento { TipoDoDocumento = 18, DocumentoId = 0 },
            new IdDoDocumento { TipoDoDocumento = 18, DocumentoId = -1 }
        };

        List<DonoDoDocumentoDoSap> listaDeDonos = _todosOsDonosDoDocumentoDoSap.ObterPor(documentos);

        Assert.Empty(listaDeDonos);
    }

    [Fact] // Caminho feliz: documento de nota fiscal de compra (tipo 18 -> tabela OPCH)
    public void ObterPor_com_nota_fiscal_de_compra_deve_retornar_o_dono_titular()
    {
        LimparTabelas();

        // The row's docEntry and donoTitular come back as DocumentoId and DonoTitular;
        // TipoDoDocumento echoes the requested type 18.
        _banco.Inserir("OPCH", DadosDeDonoDoDocumentoParaTeste.ObterDocumento(docEntry: 10, donoTitular: 55));

        List<IdDoDocumento> documentos = new()
        {
            new IdDoDocumento { TipoDoDocumento = 18, DocumentoId = 10 }
        };

        List<DonoDoDocumentoDoSap> listaDeDonos = _todosOsDonosDoDocumentoDoSap.ObterPor(documentos);

        DonoDoDocumentoDoSap dono = Assert.Single(listaDeDonos);
        Assert.Equal(55, dono.DonoTitular);
        Assert.Equal(10, dono.DocumentoId);
        Assert.Equal(18, dono.TipoDoDocumento);
    }

    [Fact] // Documento inexistente na tabela do SAP simplesmente nao retorna nada, sem quebrar
    public void ObterPor_com_documento_inexistente_na_tabela_deve_retornar_lista_vazia()
    {
        LimparTabelas();

        // Nothing is inserted, so id 999 has no row in OPCH and the lookup finds nothing.
        List<IdDoDocumento> documentos = new()
        {
            new IdDoDocumento { TipoDoDocumento = 18, DocumentoId = 999 }
        };

        List<DonoDoDocumentoDoSap> listaDeDonos = _todosOsDonosDoDocumentoDoSap.ObterPor(documentos);

        Assert.Empty(listaDeDonos);
    }

    [Fact] // Combina mais de um tipo de documento na mesma chamada, somando as duas tabelas (OPCH e ODPO)
    public void ObterPor_combinando_mais_de_um_tipo_de_documento_deve_unir_o_resultado_dos_dois()
    {
        LimparTabelas();

        // Type 18 reads OPCH and type 204 reads ODPO. The test uses Contains instead of positions,
        // so it does not fix the order of the combined result.
        _banco.Inserir("OPCH", DadosDeDonoDoDocumentoParaTeste.ObterDocumento(docEntry: 20, donoTitular: 10));
        _banco.Inserir("ODPO", DadosDeDonoDoDocumentoParaTeste.ObterDocumento(docEntry: 30, donoTitular: 20));

        List<IdDoDocumento> documentos = new()
        {
            new IdDoDocumento { TipoDoDocumento = 18, DocumentoId = 20 },
            new IdDoDocumento { TipoDoDocumento = 204, DocumentoId = 30 }
        };

        List<DonoDoDocumentoDoSap> listaDeDonos = _todosOsDonosDoDocumentoDoSap.ObterPor(documentos);

        Assert.Equal(2, listaDeDonos.Count);
        Assert.Contains(listaDeDonos, d => d.DocumentoId == 20 && d.DonoTitular == 10);
        Assert.Contains(listaDeDonos, d => d.DocumentoId == 30 && d.DonoTitular == 20);
    }

    [Fact] // Segundo tipo de documento mapeado: nota fiscal de compra devolucao (tipo 19 -> tabela ORPC)
    public void ObterPor_com_nota_fiscal_de_compra_devolucao_deve_retornar_o_dono_titular()
    {
        LimparTabelas();

        // Checks the mapping of type 19 to ORPC: docEntry 40 seeded there comes back with owner
        // 77.
        _banco.Inserir("ORPC", DadosDeDonoDoDocumentoParaTeste.ObterDocumento(docEntry: 40, donoTitular: 77));

        List<IdDoDocumento> documentos = new()
        {
            new IdDoDocumento { TipoDoDocumento = 19, DocumentoId = 40 }
        };

        List<DonoDoDocumentoDoSap> listaDeDonos = _todosOsDonosDoDocumentoDoSap.ObterPor(documentos);

        DonoDoDocumentoDoSap dono = Assert.Single(listaDeDonos);
        Assert.Equal(77, dono.DonoTitular);
    }

    [Fact] // Garante que nao ha overwrite: mais de um documento do mesmo tipo retorna todos, nao apenas o ultimo
    public void ObterPor_com_mais_de_um_documento_do_mesmo_tipo_deve_retornar_os_dois()
    {
        LimparTabelas();

        // Two rows of the same type; a count of 2 shows that results for one type accumulate
        // instead of the second replacing the first.
        _banco.Inserir("OPCH", new List<Dictionary<string, object?>>
        {
            DadosDeDonoDoDocumentoParaTeste.ObterDocumento(docEntry: 50, donoTitular: 1),
            DadosDeDonoDoDocumentoParaTeste.ObterDocumento(docEntry: 51, donoTitular: 2)
        });

        List<IdDoDocumento> documentos = new()
        {
            new IdDoDocumento { TipoDoDocumento = 18, DocumentoId = 50 },
            new IdDoDocumento { TipoDoDocumento = 18, DocumentoId = 51 }
        };

        List<DonoDoDocumentoDoSap> listaDeDonos = _todosOsDonosDoDocumentoDoSap.ObterPor(documentos);

        Assert.Equal(2, listaDeDonos.Count);
    }
}
