/*
 * Integration tests for the repository that produces a custom document number through a
 * "GetDocNumber" procedure. The constructor creates or replaces that procedure in the addon
 * database, in HANA or SQL Server dialect depending on the connection, and in both dialects it
 * returns the row's Serial, an underscore and the installment id. Tests insert a document into the
 * company database's OPCH table with random DocEntry and Serial values and expect, for example,
 * "123456789_3" for installment 3, or null when no row matches. A third test calls the concrete
 * repository's non-public DefinirExtrutura by reflection on a fresh mapping builder and requires
 * that it throws nothing.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using LinqToDB;
using LinqToDB.Data;
using LinqToDB.Mapping;
using Microsoft.Extensions.DependencyInjection;
using System.Reflection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.BoletosDeCobranca
{
    [Collection("TestesMigracoesERepositorios")]
    public class TestesDeTodosOsNumeroDeDocumentoCustomizado
    {
        private readonly ITodosOsNumeroDeDocumentoCustomizado _repositorio;
        private readonly IEmpresaLocal _empresaLocal;
        private readonly IBancoDeDadosParaTeste _banco;
        private readonly string _bancoDaEmpresa;
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets its own DocEntry in
        /// 500,000,000–899,999,999 and Serial in 100,000,000–399,999,999 (upper bounds excluded),
        /// making clashes with rows left by earlier runs unlikely.
        /// </summary>
        private readonly int _documentoId = Random.Shared.Next(500_000_000, 900_000_000);
        private readonly int _numeroSerial = Random.Shared.Next(100_000_000, 400_000_000);

        public TestesDeTodosOsNumeroDeDocumentoCustomizado(TesteFixture fixture)
        {
            _repositorio = fixture.Provider.GetRequiredService<ITodosOsNumeroDeDocumentoCustomizado>();
            _empresaLocal = fixture.Provider.GetRequiredService<IEmpresaLocal>();
            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
            _bancoDaEmpresa = fixture.Provider.GetRequiredService<IDbConnectionString>().CompanyDb;
            // Runs before every test; CREATE OR REPLACE and CREATE OR ALTER let the procedure be
            // redefined repeatedly without failing.
            CriarProcedure(fixture.Provider);
        }

        [Theory]
        [InlineData(1)]
        [InlineData(3)]
        public void Deve_obter_numero_customizado_do_documento(int parcelaId)
        {
            InserirDocumento();
            var idDoDocumento = DadosDeBoletosDeCobrancaParaTeste.ObterIdDoDocumento(_documentoId, 18);
            var resultado = _repositorio.ObterPor(_empresaLocal, idDoDocumento, parcelaId);
            // With Serial 123456789 and parcelaId 3 the procedure yields "123456789_3", matching
            // this interpolation.
            Assert.Equal($"{_numeroSerial}_{parcelaId}", resultado);
        }

        [Fact]
        public void Deve_retornar_nulo_quando_documento_nao_existir()
        {
            // Nothing is inserted here, so the procedure finds no row for this DocEntry and the
            // repository is expected to return null.
            var idDoDocumento = DadosDeBoletosDeCobrancaParaTeste.ObterIdDoDocumento(_documentoId, 18);
            var resultado = _repositorio.ObterPor(_empresaLocal, idDoDocumento, 1);
            Assert.Null(resultado);
        }

        [Fact]
        public void Deve_definir_estrutura_do_numero_de_documento_customizado()
        {
            // The method is found by its exact name; if it is renamed, metodo is null and the
            // resulting exception makes the assertion fail.
            var metodo = typeof(MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.BoletosDeCobranca.NumeroDeDocumentoCustomizados.TodosOsNumeroDeDocumentoCustomizado)
                .GetMethod("DefinirExtrutura", BindingFlags.Instance | BindingFlags.NonPublic);
            var mapeamento = new FluentMappingBuilder(new MappingSchema());

            // Record.Exception captures anything Invoke throws, including a
            // TargetInvocationException wrapping an error from the method itself.
            var excecao = Record.Exception(() => metodo!.Invoke(_repositorio, [mapeamento]));

            Assert.Null(excecao);
        }

        private void InserirDocumento()
        {
            // Only the first generated document is inserted, into OPCH in the company database.
            _banco.Inserir("OPCH",
                DadosDeNumeroDeDocumentoCustomizadoParaTeste.ObterDocumentos(_documentoId, _numeroSerial).First(),
                _bancoDaEmpresa);
        }

        private static void CriarProcedure(IServiceProvider provider)
        {
            var connFactory = provider.GetRequiredService<IDataConnectionFactory>();
            var connString = provider.GetRequiredService<IDbConnectionString>();
            var bancoDoAddon = provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
            // The procedure is created in the addon database, and the connection is disposed when
            // this method returns.
            using var dbConn = connFactory.Crie(bancoDoAddon);

            if (connString.IsHana)
            {
                // Doubling each double quote keeps the company database name valid inside the
                // quoted HANA identifier below, e.g. a"b becomes "a""b".
                var companyDb = connString.CompanyDb.Replace("\"", "\"\"");
                // Reads OPCH from the company database fixed when the procedure is created;
                // COALESCE turns a null Serial into an empty string, so installment 3 gives "_3".
                dbConn.Execute($"""
                    CREATE OR REPLACE PROCEDURE "GetDocNumber"(
                        IN pCompanyDb NVARCHAR(128),
                        IN pObjId INTEGER,
                        IN pTblSuffix NVARCHAR(3),
                        IN pDocEntry INTEGER,
                        IN pInstallmentId INTEGER)
                    LANGUAGE SQLSCRIPT
                    SQL SECURITY INVOKER
                    READS SQL DATA
                    AS
                    BEGIN
                        SELECT COALESCE(TO_NVARCHAR("Serial"), '') || '_' || TO_NVARCHAR(:pInstallmentId)
                        FROM "{companyDb}"."OPCH"
                        WHERE "DocEntry" = :pDocEntry;
                    END
                    """);
            }
            else
            {
                // Builds dynamic SQL so the database comes from @pCompanyDb and the table is 'O'
                // plus @pTblSuffix, e.g. suffix "PCH" gives [Company]..[OPCH]; QUOTENAME brackets
                // both names, the installment id is embedded as a quoted literal, and ISNULL makes
                // a null Serial empty.
                dbConn.Execute("""
                    CREATE OR ALTER PROCEDURE [dbo].[GetDocNumber]
                        @pCompanyDb nvarchar(128),
                        @pObjId int,
                        @pTblSuffix nvarchar(3),
                        @pDocEntry int,
                        @pInstallmentId int
                    AS
                    BEGIN
                        DECLARE @query nvarchar(max);
                        SET @query =
                            'SELECT ISNULL(CONVERT(nvarchar(max), Serial), '''') + ''_'' + '
                            + '''' + CONVERT(nvarchar(30), @pInstallmentId) + ''''
                            + ' FROM ' + QUOTENAME(@pCompanyDb) + '..' + QUOTENAME('O' + @pTblSuffix)
                            + ' WHERE DocEntry = ' + CONVERT(nvarchar(30), @pDocEntry);
                        EXEC (@query);
                    END
                    """);
            }
        }
    }
}
