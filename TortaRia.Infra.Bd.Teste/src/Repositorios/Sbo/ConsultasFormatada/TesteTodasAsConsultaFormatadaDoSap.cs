/*
 * Tests TodasAsConsultaFormatadaDoSap.Incluir against mocked SAP DI API objects. Each test
 * supplies CriarAmbiente with a function that maps the SQL text of a lookup to an integer result.
 * The verifications show the order Incluir follows: it creates the category, then the user query,
 * then the formatted search. A failed step stops the steps after it, and its error text, taken
 * from Company, reaches the exception message. When a search already exists for the form and
 * field, it is updated rather than added.
 */
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ConsultasFormatada;
using Moq;
using SAPbobsCOM;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.ConsultasFormatada;

public partial class TesteTodasAsConsultaFormatadaDoSap
{
    [Fact]
    public void Incluir_deve_atualizar_a_consulta_quando_ja_existe_registro_no_form_e_campo()
    {
        // Lookups whose SQL mentions OUQR get QueryCodigo (20); every other lookup, including the
        // search-index lookup, gets ConsultaIndexId (99).
        var ambiente = CriarAmbiente(query => query.Contains("OUQR") ? DadosDeConsultaFormatadaParaTeste.QueryCodigo : DadosDeConsultaFormatadaParaTeste.ConsultaIndexId);
        // GetByKey(99) succeeding means the search for this form and field exists and can be
        // loaded for update.
        ambiente.FormattedSearches!.Setup(x => x.GetByKey(DadosDeConsultaFormatadaParaTeste.ConsultaIndexId)).Returns(true);
        ambiente.FormattedSearches!.Setup(x => x.Update()).Returns(0);

        var consultaFormatadaSap = DadosDeConsultaFormatadaParaTeste.ObterConsultaFormatadaSap(
            nome: DadosDeConsultaFormatadaParaTeste.NomeDaQueryExistente,
            categoria: DadosDeConsultaFormatadaParaTeste.NomeDaCategoriaExistente,
            nomeDoCampo: "U_Campo1",
            querySql: "SELECT \"CardCode\" FROM OCRD");

        var excecao = Record.Exception(() => ambiente.Servico!.Incluir(consultaFormatadaSap));

        Assert.Null(excecao);
        ambiente.FormattedSearches!.Verify(x => x.Update(), Times.Once);
        ambiente.FormattedSearches!.Verify(x => x.Add(), Times.Never);
        // QueryID must be the query code from the OUQR lookup (20), not the index key 99.
        ambiente.FormattedSearches!.VerifySet(x => x.QueryID = DadosDeConsultaFormatadaParaTeste.QueryCodigo);
    }

    [Fact]
    public void Incluir_deve_lancar_excecao_quando_sap_recusa_a_criacao_da_categoria()
    {
        // Every lookup returns 0 here, and the test expects Incluir to reach QueryCategories.Add.
        var ambiente = CriarAmbiente(_ => 0);
        // A nonzero Add return is the failure signal; the error code and description are then read
        // from Company.
        ambiente.QueryCategories!.Setup(x => x.Add()).Returns(-1);
        ambiente.Company!.Setup(x => x.GetLastErrorCode()).Returns(-5001);
        ambiente.Company!.Setup(x => x.GetLastErrorDescription()).Returns("Erro simulado do SAP");

        var consultaFormatadaSap = DadosDeConsultaFormatadaParaTeste.ObterConsultaFormatadaSap(
            nome: "QRY_NOVA",
            categoria: "CAT_NOVA",
            nomeDoCampo: "U_CampoTeste",
            querySql: "SELECT \"CardCode\" FROM OCRD");

        var excecao = Record.Exception(() => ambiente.Servico!.Incluir(consultaFormatadaSap));

        Assert.Contains("Erro simulado do SAP", excecao!.Message);
        // After the category fails, the user query is never created.
        ambiente.UserQueries!.Verify(x => x.Add(), Times.Never);
    }

    [Fact]
    public void Incluir_deve_lancar_excecao_quando_sap_recusa_a_criacao_da_query()
    {
        // The category lookup finds CategoriaCodigo (10), so the category step is passed; the
        // query lookup gets 0, so Incluir goes on to UserQueries.Add.
        var ambiente = CriarAmbiente(query => query.Contains("OQCN")
            ? DadosDeConsultaFormatadaParaTeste.CategoriaCodigo
            : 0);
        ambiente.UserQueries!.Setup(x => x.Add()).Returns(-1);
        ambiente.Company!.Setup(x => x.GetLastErrorCode()).Returns(-5002);
        ambiente.Company!.Setup(x => x.GetLastErrorDescription()).Returns("Erro simulado do SAP na query");

        var consultaFormatadaSap = DadosDeConsultaFormatadaParaTeste.ObterConsultaFormatadaSap(
            nome: "QRY_NOVA",
            categoria: DadosDeConsultaFormatadaParaTeste.NomeDaCategoriaExistente,
            nomeDoCampo: "U_CampoTeste",
            querySql: "SELECT \"CardCode\" FROM OCRD");

        var excecao = Record.Exception(() => ambiente.Servico!.Incluir(consultaFormatadaSap));

        Assert.Contains("Erro simulado do SAP na query", excecao!.Message);
        // After the query fails, no formatted search is added.
        ambiente.FormattedSearches!.Verify(x => x.Add(), Times.Never);
    }

    /// <summary>
    /// Holds the mocks and the service built over them; the properties are nullable, so the tests
    /// reach them with the ! operator.
    /// </summary>
    private sealed class Ambiente
    {
        public Mock<IControleDeTransacao>? ControleDeTransacao { get; set; }
        public Mock<ICompany>? Company { get; set; }
        public Mock<FormattedSearches>? FormattedSearches { get; set; }
        public Mock<UserQueries>? UserQueries { get; set; }
        public Mock<QueryCategories>? QueryCategories { get; set; }
        public TodasAsConsultaFormatadaDoSap? Servico { get; set; }
    }
}
