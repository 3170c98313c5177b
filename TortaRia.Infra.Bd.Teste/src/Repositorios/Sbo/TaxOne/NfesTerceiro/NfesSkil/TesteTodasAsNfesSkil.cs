/*
 * Integration tests for ITodasAsNfesSkil against a migrated database. Each test clears and reseeds
 * the OINV sales documents and the Skill NFe table through PrepararDocumentosENfes. It then
 * queries by IdDoDocumento and compares the result with an expected object built from the same
 * document id. The single-id overload is expected to return null for unauthorized, rejected or
 * unmapped cases. The list overload is expected to drop only rejected rows. All tests share the
 * xUnit collection "TestesMigracoesERepositorios", so they run sequentially with other tests that
 * use the same tables.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro;
using MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro.NfesSkil;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.TaxOne.NfesTerceiro.NfesSkil;

[Collection("TestesMigracoesERepositorios")]
public class TesteTodasAsNfesSkil
{
    /// <summary>
    /// Of the three rows seeded in the list test, only the one with the rejection code is expected
    /// to be left out.
    /// </summary>
    private const int QuantidadeDeNfesSemErro = 2;

    private readonly ITodasAsNfesSkil _todasAsNfesSkil;
    private readonly IBancoDeDadosParaTeste _banco;
    private readonly MeldeVel.Dominio.CobrancaBancaria.Empresa.EmpresaLocal _empresaLocal;

    public TesteTodasAsNfesSkil(TesteFixture fixture)
    {
        // xUnit creates a new instance per test, so migrations run before every test.
        fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();

        _todasAsNfesSkil = fixture.Provider.GetRequiredService<ITodasAsNfesSkil>();
        _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();

        var dbConnectionString = fixture.Provider.GetRequiredService<IDbConnectionString>();
        // The repository reads from the company database named by the connection string, carried
        // here in EmpresaLocal.
        _empresaLocal = new() { BancoDeDados = dbConnectionString.CompanyDb };
    }

    [Fact]
    public void Deve_ser_possivel_obter_a_nfe_autorizada_do_documento()
    {
        // Sales documents 101 to 103 are seeded in every test; only the NFe rows vary.
        PrepararDocumentosENfes(
            DadosDeNfeSkilParaTeste.ObterColunasDaNfe(101));
        var nfeEsperada = DadosDeNfeSkilParaTeste.ObterNfeEsperada(101);

        var nfeDoBanco = _todasAsNfesSkil.ObterPor(_empresaLocal, ObterIdDoDocumento(101));

        ValidarNfe(nfeEsperada, nfeDoBanco);
    }

    [Fact]
    public void Deve_devolver_nulo_ao_obter_nfe_nao_autorizada_do_documento()
    {
        PrepararDocumentosENfes(
            DadosDeNfeSkilParaTeste.ObterColunasDaNfe(101, status: DadosDeNfeSkilParaTeste.StatusNaoAutorizada));

        var nfeDoBanco = _todasAsNfesSkil.ObterPor(_empresaLocal, ObterIdDoDocumento(101));

        // Status "1" alone is enough to make the single-document lookup return null, even with the
        // authorized error code.
        Assert.Null(nfeDoBanco);
    }

    [Fact]
    public void Deve_devolver_nulo_ao_obter_nfe_com_codigo_de_erro_diferente_de_autorizada()
    {
        PrepararDocumentosENfes(
            DadosDeNfeSkilParaTeste.ObterColunasDaNfe(101, codigoDeErro: DadosDeNfeSkilParaTeste.CodigoDeNotaRejeitada));

        var nfeDoBanco = _todasAsNfesSkil.ObterPor(_empresaLocal, ObterIdDoDocumento(101));

        // The status is authorized here, so only error code "204" causes the null.
        Assert.Null(nfeDoBanco);
    }

    [Fact]
    public void Deve_limitar_o_protocolo_da_nfe_ao_tamanho_maximo()
    {
        var protocoloMuitoGrande = DadosDeNfeSkilParaTeste.ObterProtocoloMaiorQueOLimite();
        PrepararDocumentosENfes(
            DadosDeNfeSkilParaTeste.ObterColunasDaNfe(101, protocolo: protocoloMuitoGrande));
        // The expected protocol is the first 100 characters of the 120-character value that was
        // seeded.
        var nfeEsperada = DadosDeNfeSkilParaTeste.ObterNfeEsperada(101, protocolo: protocoloMuitoGrande[..DadosDeNfeSkilParaTeste.TamanhoMaximoDoProtocolo]);

        var nfeDoBanco = _todasAsNfesSkil.ObterPor(_empresaLocal, ObterIdDoDocumento(101));

        ValidarNfe(nfeEsperada, nfeDoBanco);
    }

    [Fact]
    public void Deve_obter_as_nfes_sem_erro_dos_documentos_informados_independente_do_status()
    {
        PrepararDocumentosENfes(
            DadosDeNfeSkilParaTeste.ObterColunasDaNfe(101),
            DadosDeNfeSkilParaTeste.ObterColunasDaNfe(102, status: DadosDeNfeSkilParaTeste.StatusNaoAutorizada),
            DadosDeNfeSkilParaTeste.ObterColunasDaNfe(103, codigoDeErro: DadosDeNfeSkilParaTeste.CodigoDeNotaRejeitada));
        var nfeAutorizada = DadosDeNfeSkilParaTeste.ObterNfeEsperada(101);
        var nfeNaoAutorizada = DadosDeNfeSkilParaTeste.ObterNfeEsperada(102, status: DadosDeNfeSkilParaTeste.StatusNaoAutorizada);

        // 101 (status "3") and 102 (status "1") are both expected back, so the list lookup does
        // not filter by status. 103 is dropped for its "204" error code.
        var nfesDoBanco = _todasAsNfesSkil.ObterPor(_empresaLocal, [ObterIdDoDocumento(101), ObterIdDoDocumento(102), ObterIdDoDocumento(103)]);

        Assert.Equal(QuantidadeDeNfesSemErro, nfesDoBanco.Count);
        ValidarNfe(nfeAutorizada, nfesDoBanco.First(x => x.DocumentoId == nfeAutorizada.DocumentoId));
        ValidarNfe(nfeNaoAutorizada, nfesDoBanco.First(x => x.DocumentoId == nfeNaoAutorizada.DocumentoId));
    }

    [Fact]
    public void Deve_obter_as_nfes_de_documentos_de_tipos_diferentes_cada_uma_com_os_dados_da_sua_tabela()
    {
        PrepararDocumentosENfes(
            DadosDeNfeSkilParaTeste.ObterColunasDaNfe(101),
            DadosDeNfeSkilParaTeste.ObterColunasDaNfe(201, tipoDoDocumentoNoSkill: DadosDeNfeSkilParaTeste.TipoDaDevolucaoNoSkill));
        // Document 201 exists only in ORIN, seeded as type 14. Its NFe row is tagged "DN" rather
        // than the default "NS". The repository must therefore match each id to the table of its
        // own type.
        _banco.LimparTabela("ORIN");
        _banco.Inserir("ORIN", DadosDeDocumentoDeVendaParaTeste.ObterColunasDoDocumento(201, 14, 1));
        var nfeDaNota = DadosDeNfeSkilParaTeste.ObterNfeEsperada(101);
        var nfeDaDevolucao = DadosDeNfeSkilParaTeste.ObterNfeEsperada(201, tipoDoDocumento: 14);

        var nfesDoBanco = _todasAsNfesSkil.ObterPor(
            _empresaLocal,
            [
                ObterIdDoDocumento(101),
                ObterIdDoDocumento(201, tipoDoDocumento: 14)
            ]);

        Assert.Equal(QuantidadeDeNfesSemErro, nfesDoBanco.Count);
        ValidarNfe(nfeDaNota, nfesDoBanco.First(x => x.DocumentoId == nfeDaNota.DocumentoId));
        ValidarNfe(nfeDaDevolucao, nfesDoBanco.First(x => x.DocumentoId == nfeDaDevolucao.DocumentoId));
    }

    [Fact]
    public void Deve_devolver_nulo_ao_obter_nfe_de_tipo_de_documento_sem_mapeamento_no_skill()
    {
        PrepararDocumentosENfes(DadosDeNfeSkilParaTeste.ObterColunasDaNfe(101));

        // An NFe row for 101 exists, so the null comes only from asking with type 204.
        var nfeDoBanco = _todasAsNfesSkil.ObterPor(_empresaLocal, ObterIdDoDocumento(101, DadosDeNfeSkilParaTeste.TipoDeDocumentoSemMapeamentoNoSkill));

        Assert.Null(nfeDoBanco);
    }

    private void PrepararDocumentosENfes(params Dictionary<string, object>[] colunasDasNfes)
    {
        // Tables are cleared before inserting so that rows from earlier tests in the shared
        // database cannot leak into the result.
        _banco.LimparTabela("OINV");
        _banco.Inserir("OINV", DadosDeDocumentoDeVendaParaTeste.ObterColunasDosDocumentos([101, 102, 103]));
        _banco.LimparTabela(DadosDeNfeSkilParaTeste.TabelaDeNfe);
        // Spreads the params array into the collection that Inserir takes, so one call inserts
        // every given row.
        _banco.Inserir(DadosDeNfeSkilParaTeste.TabelaDeNfe, [.. colunasDasNfes]);
    }

    private static IdDoDocumento ObterIdDoDocumento(int documentoId, int tipoDoDocumento = 13)
        => new() { TipoDoDocumento = tipoDoDocumento, DocumentoId = documentoId };

    private void ValidarNfe(NfeTerceiro objetoEsperado, NfeTerceiro? objetoDoBanco)
    {
        // Checked first so that a null result fails here with a clear assertion instead of a null
        // dereference on the next lines.
        Assert.NotNull(objetoDoBanco);
        Assert.Equal(objetoEsperado.DocumentoId, objetoDoBanco.DocumentoId);
        Assert.Equal(objetoEsperado.DocumentoTipo, objetoDoBanco.DocumentoTipo);
        Assert.Equal(objetoEsperado.Numero, objetoDoBanco.Numero);
        Assert.Equal(objetoEsperado.DataEmissao, objetoDoBanco.DataEmissao);
        Assert.Equal(objetoEsperado.ValorNota, objetoDoBanco.ValorNota);
        Assert.Equal(objetoEsperado.Chave, objetoDoBanco.Chave);
        Assert.Equal(objetoEsperado.StatusNota, objetoDoBanco.StatusNota);
        Assert.Equal(objetoEsperado.Protocolo, objetoDoBanco.Protocolo);
    }
}
