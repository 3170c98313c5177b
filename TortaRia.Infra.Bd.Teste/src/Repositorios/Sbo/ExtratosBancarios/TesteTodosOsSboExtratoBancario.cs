/*
 * Builds and checks the bank statement repository, wiring it to a connected SAP company, the
 * logged user, a test company and a Linq2Db mapping cache. The constructor runs every migration,
 * then takes the database test helper, connection factory, mapping cache, SAP company, user and
 * company database name from the fixture's service provider and stores them in fields. A
 * repository is created on demand around a transaction control that the caller supplies. Its
 * results are checked one property at a time against an expected statement.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Sbo.ExtratosBancarios;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.ExtratosBancarios;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.ExtratosBancarios
{
    /// <summary>
    /// Testa o repositório dos registros da tabela OBNK (Extratos bancários)
    /// do SAP Business One.
    /// 
    /// Esta classe está na mesma coleção xUnit ("TestesMigracoesERepositorios") usada nos
    /// testes de migrações, para não rodar ao mesmo tempo que eles.
    /// </summary>
    [Collection("TestesMigracoesERepositorios")]
    public class TesteTodosOsSboExtratoBancario
    {
        private const string TabelaDoExtratoBancario = "OBNK";
        private const int SequenciaInexistente = 999;
        private const int SequenciaGeradaPeloSap = 42;
        private const int RetornoDeSucessoDoSap = 0;
        private const int CodigoDoUltimoErroDoSap = -5002;
        private const string DescricaoDoUltimoErroDoSap = "Conta bancaria invalida";
        private const string SeparadorDaChaveDoSap = "\t";
        private const int QuantidadeMaximaDeCaracteresDoHistorico = 254;
        /// <summary>
        /// 300 characters is 46 more than the 254 limit in QuantidadeMaximaDeCaracteresDoHistorico,
        /// so a history made of 300 'H' characters goes past that limit.
        /// </summary>
        private const int QuantidadeDeCaracteresDoHistoricoLongo = 300;
        private const char CaractereDoHistoricoLongo = 'H';
        /// <summary>
        /// Differs from HistoricoSemEspacosAoRedor only by three spaces on each side, so trimming
        /// this value gives exactly that constant.
        /// </summary>
        private const string HistoricoComEspacosAoRedor = "   Liquidacao de boleto   ";
        private const string HistoricoSemEspacosAoRedor = "Liquidacao de boleto";
        private const string MensagemDeInstanciaNaoCriada = "Não foi possivel criar uma instancia do extrato bancário do SAP";
        private const string MensagemDeInclusaoRecusada = "Extrato bancário não foi processado.";
        private const string MensagemDeRemocaoRecusada = "Extrato bancário não foi Removido.";
        private const int QuantidadeDeExtratosCadastrados = 2;
        private readonly IBancoDeDadosParaTeste _banco;
        private readonly IDataConnectionFactory _fabricaDeConexao;
        private readonly MapeamentoCache _mapeamentoCache;
        private readonly IEmpresaDoSapConectada _empresaDoSapConectada;
        private readonly IUsuarioConectado _usuarioConectado;
        /// <summary>
        /// Company database name read from the connection string; CriarRepositorio passes it to the
        /// logged test company, so the repository's company matches the database the connection
        /// points to.
        /// </summary>
        private readonly string _bancoDaEmpresaDeTeste;
        public TesteTodosOsSboExtratoBancario(TesteFixture fixture)
        {
            // xUnit creates a new instance for each test, so migrations run before every test.
            // They run before the other services are resolved, so the schema is in place before
            // anything uses it.
            fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();
            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
            _fabricaDeConexao = fixture.Provider.GetRequiredService<IDataConnectionFactory>();
            _mapeamentoCache = fixture.Provider.GetRequiredService<MapeamentoCache>();
            _empresaDoSapConectada = fixture.Provider.GetRequiredService<IEmpresaDoSapConectada>();
            _usuarioConectado = fixture.Provider.GetRequiredService<IUsuarioConectado>();
            _bancoDaEmpresaDeTeste = fixture.Provider.GetRequiredService<IDbConnectionString>().CompanyDb;
        }

        /// <summary>
        /// Cria o repositório "TodosOsSboExtratoBancario" usando a empresa de teste.
        /// </summary>
        private TodosOsSboExtratoBancario CriarRepositorio(IControleDeTransacao controleDeTransacao)
        {
            // Only the transaction control changes between calls. The SAP company, user, mapping
            // cache and company database name come from the shared fields, so every repository
            // created in one test works in the same company context.
            return new TodosOsSboExtratoBancario(controleDeTransacao, _empresaDoSapConectada, _usuarioConectado, new EmpresaLogadaParaTeste { CompanyDb = _bancoDaEmpresaDeTeste }, _mapeamentoCache);
        }

        /// <summary>
        /// Compara todas as propriedades de negócio do extrato informado pelo teste
        /// com o que foi devolvido pelo repositório.
        /// </summary>
        private void ValidarExtratoBancario(ExtratoBancario objetoEsperado, ExtratoBancario objetoDoBanco)
        {
            // Assert.Equal throws on the first mismatch, so a failure reports only the earliest
            // differing property in this order, and properties not listed below are never
            // compared.
            Assert.Equal(objetoEsperado.Sequencia, objetoDoBanco.Sequencia);
            Assert.Equal(objetoEsperado.ContaCodigo, objetoDoBanco.ContaCodigo);
            Assert.Equal(objetoEsperado.ContaNome, objetoDoBanco.ContaNome);
            Assert.Equal(objetoEsperado.Referencia, objetoDoBanco.Referencia);
            Assert.Equal(objetoEsperado.Vencimento, objetoDoBanco.Vencimento);
            Assert.Equal(objetoEsperado.Historico, objetoDoBanco.Historico);
            Assert.Equal(objetoEsperado.ValorDebito, objetoDoBanco.ValorDebito);
            Assert.Equal(objetoEsperado.ValorCredito, objetoDoBanco.ValorCredito);
            Assert.Equal(objetoEsperado.ConciliacaoCodigo, objetoDoBanco.ConciliacaoCodigo);
            Assert.Equal(objetoEsperado.CodigoExterno, objetoDoBanco.CodigoExterno);
            Assert.Equal(objetoEsperado.CodigoExtrato, objetoDoBanco.CodigoExtrato);
            Assert.Equal(objetoEsperado.Documento, objetoDoBanco.Documento);
            Assert.Equal(objetoEsperado.TipoObjeto, objetoDoBanco.TipoObjeto);
            Assert.Equal(objetoEsperado.ParceiroCodigo, objetoDoBanco.ParceiroCodigo);
            Assert.Equal(objetoEsperado.ParceiroNome, objetoDoBanco.ParceiroNome);
            Assert.Equal(objetoEsperado.TipoTransacao, objetoDoBanco.TipoTransacao);
            Assert.Equal(objetoEsperado.Ordem, objetoDoBanco.Ordem);
        }
    }
}
