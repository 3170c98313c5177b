/*
 * Sets up the shared environment for the database test collection once per collection. The
 * connection string comes from the TORTARIA_TESTE environment variable, test services are
 * registered, and the built provider is also set as the static provider used by the Linq2Db layer.
 * The constructor then creates the database if needed and recreates the company database when the
 * migration checker reports divergences. It runs all migrations, inserts a default user field row
 * when it is missing, and calls a query on each repository with placeholder arguments, discarding
 * results and swallowing exceptions. Dispose releases the provider.
 */
using InjecaoDependiciaFinanceiro = MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc.ITodosOsRetornoDeDebitoCcLinha;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.InstrucoesDeProtesto;
using MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao.B1Bank;
using MeldeVel.Dominio.CobrancaBancaria.ImportacoesBoletos;
using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Ocorrencias;
using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Parametros;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeCobranca;
using MeldeVel.Dominio.CobrancaBancaria.RetornosBancario.RetornosDeDebitoCc;
using MeldeVel.Dominio.CobrancaBancaria.TemplatesEmail;
using MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro.NfesSkil;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao;
using MeldeVel.Dominio.Pagamentos.AprovacoesPagamento;
using MeldeVel.Dominio.Pagamentos.Bancos;
using MeldeVel.Dominio.Pagamentos.DDAs;
using MeldeVel.Dominio.Pagamentos.FormaDePagamentoBancoComMeioDePagamento;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Arquivos;
using MeldeVel.Dominio.Pagamentos.RetornoDePagamento;
using MeldeVel.Dominio.Pagamentos.VinculosDeFormaDePgotEMeioDePgto;
using MeldeVel.Dominio.CobrancaBancaria.ProcessosDeMigracao;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Dominio.ConciliacaoBancaria.Configuracoes;
using Microsoft.Extensions.DependencyInjection;
using MeldeVel.Dominio.Sbo.Documentos;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes;

public class TesteFixture : IDisposable
{
    /// <summary>
    /// Test database helper resolved from the provider. It is used for creation, recreation, the
    /// scalar existence query and the user field insert.
    /// </summary>
    private readonly IBancoDeDadosParaTeste _bancoDeDados;
    public ServiceProvider Provider { get; }

    /// <summary>
    /// The steps run in a fixed order. The static provider is assigned before anything is resolved
    /// from the container. The database is created before it is checked. The divergence check and
    /// any recreation come before RodarTodasMigracoes, so a recreated database then receives every
    /// migration. The user field and warm-up steps run only after migrations.
    /// </summary>
    public TesteFixture()
    {
        var servicos = new ServiceCollection();

        // Throws at once when the TORTARIA_TESTE environment variable is missing, before anything
        // is registered.
        ModuloDeInjecaoDeTesteInfra.Registrar(servicos, ObterStringDeConexao());

        // The provider is built once and owned by the fixture. Dispose releases it together with
        // the disposable singletons it created.
        Provider = servicos.BuildServiceProvider();

        // This is a static assignment read through PadraoParaInjecaoDependeciaDb.ServiceProvider.
        // Building another fixture in the same process overwrites it.
        MeldeVel.Infra.BancoDeDados.Linq2Db.PadraoParaInjecaoDependeciaDb.ServiceProvider = Provider;

        _bancoDeDados = Provider.GetRequiredService<IBancoDeDadosParaTeste>();

        // Runs before the divergence check and migrations, so the following steps have a database
        // to work on.
        _bancoDeDados.CriarBancoSeNaoExistir();

        // Runs before migrations so that a recreated database receives all migrations in the next
        // step.
        GarantirBancoCompativelComAsMigracoesDaBranch();

        Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();
        // Runs after migrations and inserts the default row only when it is absent, so repeated
        // fixture runs against the same database add no duplicate.
        GarantirCamposDeUsuarioPadrao();

        AquecerMapeamentosDeEntidadesSemTableAttribute();
    }

    /// <summary>
    /// Verificar returns a collection of divergences. An empty collection keeps the existing
    /// database unchanged. Any entry, even one, leads to the whole company database being recreated
    /// before migrations run.
    /// </summary>
    private void GarantirBancoCompativelComAsMigracoesDaBranch()
    {
        var divergencias =
            Provider.GetRequiredService<IVerificadorDeDivergenciaDeMigracoes>().Verificar();

        if (divergencias.Count == 0)
            return;

        var companyDb = Provider.GetRequiredService<
            MeldeVel.Dominio.ContextoDaAplicacao.IDbConnectionString>().CompanyDb;

        _bancoDeDados.RecriarBancoDaEmpresa();
    }

    /// <summary>
    /// ExecutarEscalar runs the existence query and reads its single value as long. A result above
    /// zero, for example 1, returns early without writing. A result of 0 inserts one row into CUFD,
    /// built by DadosPadraoDeCampoDeUsuarioParaTeste.
    /// </summary>
    private void GarantirCamposDeUsuarioPadrao()
    {
        var existe = _bancoDeDados.ExecutarEscalar<long>(
            DadosPadraoDeCampoDeUsuarioParaTeste.ObterConsultaDeExistenciaDaCategoriaFinanceira());

        if (existe > 0)
            return;

        _bancoDeDados.Inserir(
            "CUFD",
            DadosPadraoDeCampoDeUsuarioParaTeste.ObterCampoDeCategoriaFinanceiraDoParceiro());
    }

    /// <summary>
    /// Calls one query method on each listed repository. The arguments are placeholders: -1, a
    /// collection holding -1 or "-1", empty strings, empty collections or DateTime.MinValue. Every
    /// call sits in its own try with an empty catch, so a failing repository neither stops the
    /// fixture nor skips the calls after it. Its error is also not reported here. The results are
    /// discarded, so none of these calls changes what the tests see.
    /// </summary>
    private void AquecerMapeamentosDeEntidadesSemTableAttribute()
    {
        try
        {
            Provider.GetRequiredService<ITodasAsRenegociacao>().ObterPor(-1);
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodasAsRenegociacaoParametro>().ObterPor(-1);
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodasAsRenegociacaoParcela>().ObterPor(-1);
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodasAsRenegociacaoProposta>().ObterPor(-1);
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodasAsRenegociacaoHistorico>().ObterPor(-1);
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodosOsBoletosImportacao>().ObterPor(-1);
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodosOsBoletosImportacaoLinha>().ObterPor(-1);
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodosOsRetornoBancoConfiguracao>().ObterPor(-1);
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodosOsRetornoBancoConfiguracaoMotivo>().ObterPor(-1);
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodosOsRetornoCobranca>().ObterPor(-1);
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodosOsRetornoCobrancaLancamento>().ObterPor(-1);
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodosOsRetornoCobrancaOcorrencia>().ObterPor(-1);
        }
        catch
        {
        }

        try
        {
            // This repository takes a collection, so the id is passed as a one-element collection
            // expression rather than a single -1.
            Provider.GetRequiredService<ITodosOsRetornoCobrancaOcorrenciaMotivo>()
                .ObterPor([-1]);
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodosOsRetornoDeDebitoCc>().ObterPor(-1);
        }
        catch
        {
        }

        try
        {
            // InjecaoDependiciaFinanceiro is the alias declared at the top for
            // ITodosOsRetornoDeDebitoCcLinha.
            Provider.GetRequiredService<InjecaoDependiciaFinanceiro>()
                .ObterTodosPor([-1]);
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodosOsProcessoDeMigracao>().ObterPor(-1);
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodosOsBoletoMigracao>().ObterPor([-1]);
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodosOsBoletoB1Bank>().ObterPor(-1);
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodosOsBoletoParcelaB1Bank>()
                .ObterTodosPor([-1]);
        }
        catch
        {
        }

        try
        {
            // ObterTodos takes no filter, so this call reads every row the repository returns. Its
            // cost grows with the data already in the test database.
            Provider.GetRequiredService<ITodosOsCarteiraB1Bank>().ObterTodos();
        }
        catch
        {
        }

        try
        {
            // Carteira layout repositories are keyed by strings, so the placeholder is the text
            // "-1" inside a collection.
            Provider.GetRequiredService<ITodosOsCarteiraLayoutB1Bank>().ObterPor(["-1"]);
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodosOsCarteiraLayoutLinhaB1Bank>().ObterPor(["-1"]);
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodasAsRemessaCobranca>().ObterPor(-1);
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodasAsRemessaCobrancaBoleto>().ObterPor(-1);
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodasAsRemessaCobrancaArquivo>().ObterPor(-1);
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodasAsInstrucaoDeProtesto>().ObterPor(-1);
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodasAsInstrucaoDeProtestoDoParceiro>()
                .ObterTodasPor(-1);
        }
        catch
        {
        }

        try
        {
            // Empty strings fill the remaining key parts next to the -1 id.
            Provider.GetRequiredService<ITodosOsParametroCobranca>()
                .ObterPor(-1, string.Empty, string.Empty);
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodosOsParametroCobrancaBoleto>()
                .ObterPor(-1, string.Empty);
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodosOsParametroCobrancaObjeto>().ObterPor(-1);
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodosOsTemplateEmail>().ObterPor(-1);
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodosOsTempleteEmailStatusBoleto>().ObterPor(-1);
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodosOsTemplateEmailTipoCobranca>().ObterPor(-1);
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodosOsTemplateEmailVinculoEmpresa>().ObterPor(-1);
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodasAsAdministracaoAprovacao>().ObterTodos();
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodasAsAdministracaoAprovacaoLinha>().ObterPor(-1);
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodasAsAdministracaoAprovacaoLinhaFilial>()
                .ObterTodasPor(-1);
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodosOsArquivosDeOrdensDePagamento>().ObterTodos();
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodasAsAssinaturasAprovacao>().ObterTodos();
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodasAsConfiguracaoesDeBancos>().ObterTodos();
        }
        catch
        {
        }

        try
        {
            // The DDA repository has no plain lookup by id here. The existence check is called
            // instead with -1, an empty string and DateTime.MinValue.
            Provider.GetRequiredService<ITodosDda>()
                .ExisteDdasParaOArquivoEBanco(-1, "", DateTime.MinValue);
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodasAsFinalidadesDeTedOuDoc>().ObterTodos();
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodosOsLancamentoPagamento>().ObterTodos();
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodasAsOcorrenciasDeRetorno>().ObterTodos();
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodasAsOcorrenciasDDA>().ObterPor(-1);
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodosOsRetornoDePagamento>().ObterTodos();
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodasTransferenciaEntreConta>().ObterTodas();
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodasAsTransferenciaParaCliente>().ObterPor(-1);
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodasAsTransferenciaParaClienteParcela>().ObterPor(-1);
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodosOsVinculosDeFormaDePagamentoBancoComMeioDePagamento>()
                .ObterPor(-1);
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodosOsVinculosDeFormaDePgtoETipoDeMeioDePgto>()
                .ObterTodos();
        }
        catch
        {
        }

        try
        {
            // Passes an empty list and null for the second argument. How the repository treats
            // null there depends on its own code.
            Provider.GetRequiredService<ITodosOsParceiros>().ObterTodosPor(new List<string>(), null);
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodosOsExtratoConfiguracaoCategoria>().ObterPor(-1);
        }
        catch
        {
        }

        try
        {
            // Empty int arrays ask for rows matching no id at all.
            Provider.GetRequiredService<ITodosOsExtratoConfiguracaoCategoriaConta>()
                .ObterTodosPor(Array.Empty<int>());
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodosOsExtratoConfiguracaoHistoricoContaContabil>()
                .ObterTodosPor(Array.Empty<int>());
        }
        catch
        {
        }

        // The SKIL invoice repositories need a company and a document id, not a bare -1, so they
        // are handled separately at the end.
        AquecerMapeamentosDosRepositoriosDeNotaFiscalDoSkill();
    }

    /// <summary>
    /// Aquece os repositórios de nota fiscal do SKIL usando um filtro
    /// (<see cref="IdDoDocumento"/> com <c>DocumentoId = -1</c>, que nunca
    /// casa com dado real) em vez de montar a entidade de negócio completa.
    /// </summary>
    private void AquecerMapeamentosDosRepositoriosDeNotaFiscalDoSkill()
    {
        // BancoDeDados is filled from the configured CompanyDb so both queries target the same
        // company database the fixture migrated.
        var empresa = new EmpresaLocal
        {
            BancoDeDados = Provider.GetRequiredService<
                MeldeVel.Dominio.ContextoDaAplicacao.IDbConnectionString>().CompanyDb
        };

        // One filter instance is shared by both calls below.
        var idDoDocumento = new IdDoDocumento
        {
            TipoDoDocumento = 13,
            DocumentoId = -1
        };

        try
        {
            Provider.GetRequiredService<ITodasAsNfesSkil>()
                .ObterPor(empresa, idDoDocumento);
        }
        catch
        {
        }

        try
        {
            Provider.GetRequiredService<ITodasAsNfsesSkil>()
                .ObterPor(empresa, idDoDocumento);
        }
        catch
        {
        }
    }

    /// <summary>
    /// Only the provider is disposed, together with the disposable services it created. The fixture
    /// itself performs no other cleanup.
    /// </summary>
    public void Dispose() => Provider.Dispose();
    
    /// <summary>
    /// The raw value of TORTARIA_TESTE is passed unchanged to Registrar as the connection string.
    /// </summary>
    private string ObterStringDeConexao()
    {
        return Environment.GetEnvironmentVariable("TORTARIA_TESTE")
               ?? throw new Exception("Connection string não configurada");
    }
}
