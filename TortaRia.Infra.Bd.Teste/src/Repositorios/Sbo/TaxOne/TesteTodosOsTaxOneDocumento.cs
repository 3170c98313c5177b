using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.TaxOne;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.TaxOne;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.TaxOne;

[Collection("TestesMigracoesERepositorios")]
public class TesteTodosOsTaxOneDocumento
{
    /// <summary>
    /// Every seeded row gets a distinct lote id, so results that share a document id can still be
    /// told apart by LoteId.
    /// </summary>
    private const long LoteDoPrimeiroDocumento = 1;
    private const long LoteDoSegundoDocumento = 2;
    private const long LoteDoDocumentoRejeitado = 3;
    private const long LoteDoDocumentoCancelado = 4;
    private const long LoteDoDocumentoDeOutraEntidade = 5;
    private const long LoteDoDocumentoDeDevolucao = 6;
    /// <summary>
    /// Of the six rows seeded in the authorization test, only the first two are expected back.
    /// </summary>
    private const int QuantidadeDeDocumentosAutorizados = 2;

    private readonly TodosOsTaxOneDocumento _todosOsTaxOneDocumento;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly MeldeVel.Dominio.CobrancaBancaria.Empresa.EmpresaLocal _empresaLocal;

    public TesteTodosOsTaxOneDocumento(TesteFixture fixture)
    {
        fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();

        var companyDb = fixture.Provider.GetRequiredService<MeldeVel.Dominio.ContextoDaAplicacao.IDbConnectionString>().CompanyDb;
        var ambiente = DadosDeTaxOneEntidadeParaTeste.ObterTipoDeAmbienteCloud();
        // Only entity id 1 is registered for the company database; this makes entity 3 foreign in
        // the tests.
        var entidades = DadosDeTaxOneEntidadeParaTeste.ObterTodasAsTaxOneEntidade(companyDb, [1]);

        // ActivatorUtilities takes the environment and entity list given here and resolves any
        // other constructor parameters from the provider.
        _todosOsTaxOneDocumento = ActivatorUtilities.CreateInstance<TodosOsTaxOneDocumento>(fixture.Provider, ambiente, entidades);
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
        _empresaLocal = new MeldeVel.Dominio.CobrancaBancaria.Empresa.EmpresaLocal { BancoDeDados = companyDb };
    }

    [Fact]
    public void Deve_ser_possivel_obter_o_documento_pelo_tipo_e_pelo_documento_da_entidade_da_empresa()
    {
        // Arguments in order: lote, document id 101, the value 4 that the authorization test
        // treats as authorized, false that the cancelled row sets to true, entity 1, and type 13.
        var documentoEsperado = DadosDeTaxOneDocumentoParaTeste.ObterDocumento(LoteDoPrimeiroDocumento, 101, 4, false, 1, 13);
        _banco.LimparTabela("Doc");
        // The second row with document 102 checks that ObterPor filters by document id and not
        // just by type and entity.
        _banco.Inserir("Doc", DadosDeTaxOneDocumentoParaTeste.ObterColunasDosDocumentos([
            documentoEsperado,
            DadosDeTaxOneDocumentoParaTeste.ObterDocumento(LoteDoSegundoDocumento, 102, 4, false, 1, 13)
        ]));

        // Arguments are the company, document type 13 and document id 101.
        var documentoDoBanco = _todosOsTaxOneDocumento.ObterPor(_empresaLocal, 13, 101);

        ValidarDocumento(documentoEsperado, documentoDoBanco);
    }

    [Fact]
    public void Deve_devolver_nulo_ao_obter_documento_de_entidade_que_nao_pertence_a_empresa()
    {
        _banco.LimparTabela("Doc");
        // This row differs from a valid one only in entity 3, so the null must come from the
        // entity filter.
        _banco.Inserir("Doc", DadosDeTaxOneDocumentoParaTeste.ObterColunasDoDocumento(DadosDeTaxOneDocumentoParaTeste.ObterDocumento(LoteDoDocumentoDeOutraEntidade, 101, 4, false, 3, 13)));

        var documentoDoBanco = _todosOsTaxOneDocumento.ObterPor(_empresaLocal, 13, 101);

        Assert.Null(documentoDoBanco);
    }

    [Fact]
    public void Deve_devolver_nulo_ao_obter_documento_inexistente()
    {
        _banco.LimparTabela("Doc");
        _banco.Inserir("Doc", DadosDeTaxOneDocumentoParaTeste.ObterColunasDoDocumento(DadosDeTaxOneDocumentoParaTeste.ObterDocumento(1, 101, 4, false, 1, 13)));

        // Only document 101 is seeded, so asking for 999 finds nothing.
        var documentoDoBanco = _todosOsTaxOneDocumento.ObterPor(_empresaLocal, 13, 999);

        Assert.Null(documentoDoBanco);
    }

    [Fact]
    public void Deve_obter_por_autorizacao_somente_documentos_autorizados_e_nao_cancelados_da_entidade_da_empresa()
    {
        var documentoAutorizado = DadosDeTaxOneDocumentoParaTeste.ObterDocumento(LoteDoPrimeiroDocumento, 101, 4, false, 1, 13);
        // Differs from the first row in the value 24 and a null flag; since the test expects it
        // back, the query must accept 24 as well as 4 and treat a null flag as not cancelled.
        var documentoAutorizadoNaoCancelado = DadosDeTaxOneDocumentoParaTeste.ObterDocumento(LoteDoSegundoDocumento, 102, 24, null, 1, 13);

        _banco.LimparTabela("Doc");
        // The last four rows all use document 103, which is in the id list. Each changes one
        // argument from the authorized row: 5, true, entity 3, or type 14. None of them is
        // expected back.
        _banco.Inserir("Doc", DadosDeTaxOneDocumentoParaTeste.ObterColunasDosDocumentos([
            documentoAutorizado,
            documentoAutorizadoNaoCancelado,
            DadosDeTaxOneDocumentoParaTeste.ObterDocumento(LoteDoDocumentoRejeitado, 103, 5, false, 1, 13),
            DadosDeTaxOneDocumentoParaTeste.ObterDocumento(LoteDoDocumentoCancelado, 103, 4, true, 1, 13),
            DadosDeTaxOneDocumentoParaTeste.ObterDocumento(LoteDoDocumentoDeOutraEntidade, 103, 4, false, 3, 13),
            DadosDeTaxOneDocumentoParaTeste.ObterDocumento(LoteDoDocumentoDeDevolucao, 103, 4, false, 1, 14),
        ]));

        List<IdDoDocumento> ids =
        [
            ObterIdDoDocumento(101),
            ObterIdDoDocumento(102),
            ObterIdDoDocumento(103),
        ];

        var documentosDoBanco = _todosOsTaxOneDocumento.ObterPorAutorizacao(_empresaLocal, ids);

        Assert.Equal(QuantidadeDeDocumentosAutorizados, documentosDoBanco.Count);
        // Rows are looked up by LoteId because that is the one value unique to each seeded row.
        ValidarDocumento(documentoAutorizado, documentosDoBanco.First(x => x.LoteId == LoteDoPrimeiroDocumento));
        ValidarDocumento(documentoAutorizadoNaoCancelado, documentosDoBanco.First(x => x.LoteId == LoteDoSegundoDocumento));
    }

    [Fact]
    public void Deve_devolver_lista_vazia_ao_obter_por_autorizacao_sem_documento_autorizado()
    {
        _banco.LimparTabela("Doc");
        // The only row carries the value 5. The call is expected to return an empty list rather
        // than null.
        _banco.Inserir("Doc", DadosDeTaxOneDocumentoParaTeste.ObterColunasDoDocumento(DadosDeTaxOneDocumentoParaTeste.ObterDocumento(LoteDoDocumentoRejeitado, 101, 5, false, 1, 13)));

        var ids = new List<IdDoDocumento> { ObterIdDoDocumento(101) };

        var documentosDoBanco = _todosOsTaxOneDocumento.ObterPorAutorizacao(_empresaLocal, ids);

        Assert.Empty(documentosDoBanco);
    }

    private static IdDoDocumento ObterIdDoDocumento(int documentoId)
        => new() { TipoDoDocumento = 13, DocumentoId = documentoId };

    private void ValidarDocumento(TaxOneDocumento objetoEsperado, TaxOneDocumento? objetoDoBanco)
    {
        // Null is asserted first so that a missing document fails with a clear message before any
        // field is read.
        Assert.NotNull(objetoDoBanco);
        Assert.Equal(objetoEsperado.LoteId, objetoDoBanco.LoteId);
        Assert.Equal(objetoEsperado.LoteIdModificado, objetoDoBanco.LoteIdModificado);
        Assert.Equal(objetoEsperado.EmpresaId, objetoDoBanco.EmpresaId);
        Assert.Equal(objetoEsperado.TipoDocumento, objetoDoBanco.TipoDocumento);
        Assert.Equal(objetoEsperado.DocumentoId, objetoDoBanco.DocumentoId);
        Assert.Equal(objetoEsperado.DataCriacao, objetoDoBanco.DataCriacao);
        Assert.Equal(objetoEsperado.ChaveNfe, objetoDoBanco.ChaveNfe);
        Assert.Equal(objetoEsperado.StatusId, objetoDoBanco.StatusId);
        Assert.Equal(objetoEsperado.EhManual, objetoDoBanco.EhManual);
        Assert.Equal(objetoEsperado.SerialNfSe, objetoDoBanco.SerialNfSe);
        Assert.Equal(objetoEsperado.EhCancelada, objetoDoBanco.EhCancelada);
        Assert.Equal(objetoEsperado.NumeroRps, objetoDoBanco.NumeroRps);
        Assert.Equal(objetoEsperado.DataDeEmissao, objetoDoBanco.DataDeEmissao);
        Assert.Equal(objetoEsperado.DataDeAutorizacao, objetoDoBanco.DataDeAutorizacao);
        Assert.Equal(objetoEsperado.NumeroLoteCustomizado, objetoDoBanco.NumeroLoteCustomizado);
        Assert.Equal(objetoEsperado.CnpjPrestador, objetoDoBanco.CnpjPrestador);
        Assert.Equal(objetoEsperado.RazaoSocialPrestador, objetoDoBanco.RazaoSocialPrestador);
        Assert.Equal(objetoEsperado.CpfCnpjTomador, objetoDoBanco.CpfCnpjTomador);
        Assert.Equal(objetoEsperado.RazaoSocialTomador, objetoDoBanco.RazaoSocialTomador);
        Assert.Equal(objetoEsperado.ValorServico, objetoDoBanco.ValorServico);
        Assert.Equal(objetoEsperado.ValorIss, objetoDoBanco.ValorIss);
        Assert.Equal(objetoEsperado.ValorLiquido, objetoDoBanco.ValorLiquido);
    }
}
