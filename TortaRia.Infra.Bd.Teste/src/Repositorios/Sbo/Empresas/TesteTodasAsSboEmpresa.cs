using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.Empresas;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.Empresas
{
    /// <summary>
    /// Tests in this collection do not run in parallel with other classes in the same collection,
    /// which matters because every constructor reruns migrations on the shared in-memory database.
    /// </summary>
    [CollectionAttribute("TestesMigracoesERepositorios")]
    /// <summary>
    /// Esta classe testa o repositorio TodasAsSboEmpresa com HANA em memoria.
    /// Ela garante que o repositorio monta a empresa certa com banco e empresa informados.
    /// </summary>
    public class TesteTodasAsSboEmpresa
    {
        /// <summary>
        /// Guarda o nome da tabela SBO de empresas no SAP.
        /// Esse valor representa a tabela fisica usada para preencher nova tabela auxiliar.
        /// </summary>
        private const string TabelaSboEmpresa = "SRGC";

        /// <summary>
        /// Guarda o nome da propriedade usada para pesquisa por empresa.
        /// Esse valor representa o mesmo nome dado ao campo de pesquisa.
        /// </summary>
        private const string PropriedadeNomeDaEmpresa = nameof(SboEmpresa.NomeDaEmpresa);

        /// <summary>
        /// Guarda um trecho do nome da empresa principal.
        /// Esse valor representa a string usada para filtrar as empresas de teste.
        /// </summary>
        private const string ParteDoNomeDaEmpresaPrincipal = "Principal";

        /// <summary>
        /// Guarda um nome de empresa sem cadastro.
        /// Esse valor representa uma pesquisa que nao deve encontrar linhas.
        /// </summary>
        private const string NomeDeEmpresaInexistente = "Empresa Que Nao Foi Cadastrada";

        /// <summary>
        /// Guarda uma pesquisa sem nome de campo.
        /// Esse valor representa um campo de pesquisa vazio.
        /// </summary>
        private const string CampoDePesquisaNaoInformado = "";

        /// <summary>
        /// Guarda uma pesquisa sem valor informado.
        /// Esse valor representa um valor de pesquisa vazio.
        /// </summary>
        private const string ValorDePesquisaNaoInformado = "";

        /// <summary>
        /// Guarda a quantidade de empresas cadastradas nesse teste.
        /// Esse valor representa o total que deve voltar sem filtro detalhado.
        /// </summary>
        private const int QuantidadeDeEmpresasCadastradas = 2;

        /// <summary>
        /// Guarda o ambiente de teste que controla o HANA em memoria.
        /// Esse campo permite preparar e limpar a tabela auxiliar do SAP.
        /// </summary>
        private readonly IBancoDeDadosParaTeste _banco;

        /// <summary>
        /// Guarda a fabrica usada para montar a conexao Linq2Db.
        /// Esse campo faz o repositorio real de empresas acessar o HANA em memoria.
        /// </summary>
        private readonly IDataConnectionFactory _fabricaDeConexao;

        /// <summary>
        /// Guarda o cache usado na conexao Linq2Db.
        /// Esse campo evita recriar o mapeamento dinamico em cada metodo.
        /// </summary>
        private readonly MapeamentoCache _mapeamentoCache;

        /// <summary>
        /// Guarda o banco configurado no appsettings de teste.
        /// Esse valor vira o campo BancoDeDados do repositorio nos testes.
        /// </summary>
        private readonly string _bancoDaEmpresaDeTeste;

        /// <summary>
        /// Prepara o banco e os componentes usados pelos testes.
        /// Esse construtor executa as migracoes antes de cada teste desta classe.
        /// </summary>
        public TesteTodasAsSboEmpresa(TesteFixture fixture)
        {
            //  Rodar as migrations antes de cada teste
            fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();

            // These services come from the shared fixture provider, so every test in the class
            // sees the same database and mapping cache instances.
            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
            // The repository under test is expected to open its connection through this factory,
            // so it reads the same in-memory database that the test prepares.
            _fabricaDeConexao = fixture.Provider.GetRequiredService<IDataConnectionFactory>();
            // The cache is taken from the container instead of created here, so the mapping built
            // once is reused across tests.
            _mapeamentoCache = fixture.Provider.GetRequiredService<MapeamentoCache>();
            // CompanyDb from the test connection string is the database name the repository
            // reports, so expected companies built for comparison should use this value as
            // BancoDeDados.
            _bancoDaEmpresaDeTeste = fixture.Provider.GetRequiredService<IDbConnectionString>().CompanyDb;
        }

        /// <summary>
        /// Compara uma empresa esperada com a empresa retornada pelo repositorio.
        /// Os valores comparados sao o banco de dados, o nome da empresa e a versao.
        /// </summary>
        /// <param name="objetoEsperado">
        /// Empresa montada pelo teste antes da consulta.
        /// Esse objeto define quais valores o repositorio deveria montar.
        /// </param>
        /// <param name="objetoDoBanco">
        /// Empresa montada pelo repositorio a partir das colunas auxiliares.
        /// Esse objeto precisa conter os mesmos dados informados no teste.
        /// </param>
        private void ValidarSboEmpresa(
            SboEmpresa objetoEsperado,
            SboEmpresa objetoDoBanco)
        {
            // Each field is compared on its own so a failure names the field that differs instead
            // of only reporting unequal objects.
            Assert.Equal(objetoEsperado.BancoDeDados, objetoDoBanco.BancoDeDados);
            Assert.Equal(objetoEsperado.NomeDaEmpresa, objetoDoBanco.NomeDaEmpresa);
            Assert.Equal(objetoEsperado.Versao, objetoDoBanco.Versao);
        }
    }
}
