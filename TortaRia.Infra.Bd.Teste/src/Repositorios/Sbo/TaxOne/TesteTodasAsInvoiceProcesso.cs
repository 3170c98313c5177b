/*
 * Checks that TodasAsInvoiceProcesso, run against a migrated test database, returns only
 * authorized processes of entities that belong to the company. Each test seeds the sales document
 * tables through PrepararNotasFiscais and replaces the Process table with its own rows. It then
 * queries either one document with ObterPor or a list with ObterPorAutorizacao. The repository is
 * built with a mocked entity lookup that reports only the matriz entity for the company database,
 * so a process tied to entity 3 stands for another company's document. ValidarProcesso compares
 * each found process field by field with the one that was inserted.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.TaxOne;
using Microsoft.Extensions.DependencyInjection;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.TaxOne;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.TaxOne
{
    /// <summary>
    /// Tests in this collection share the fixture and, under xUnit, do not run in parallel with
    /// each other. This matters because each test clears and refills the same tables.
    /// </summary>
    [Collection("TestesMigracoesERepositorios")]
    public class TesteTodasAsInvoiceProcesso
    {
        /// <summary>
        /// Distinct lot numbers let a test pick each returned process with First by NumeroLote.
        /// </summary>
        private const long LoteDaNotaAutorizada = 1;
        private const long LoteDaDevolucaoAutorizada = 2;
        private const long LoteDaNotaRejeitada = 3;
        private const long LoteDaNotaDeOutraEntidade = 4;
        /// <summary>
        /// Of the four processes inserted by the list test, only the lots for the authorized note
        /// and the authorized return are expected back.
        /// </summary>
        private const int QuantidadeDeProcessosAutorizados = 2;
        private readonly TodasAsInvoiceProcesso _todasAsInvoiceProcesso;
        private readonly IBancoDeDadosParaTeste _banco;
        private readonly EmpresaLocal _empresaLocal;

        public TesteTodasAsInvoiceProcesso(TesteFixture fixture)
        {
            // Migrations run first, so the tables exist before the tests clear and fill them.
            fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();
            var bancoDeDados = fixture.Provider.GetRequiredService<IDbConnectionString>().CompanyDb;
            // ActivatorUtilities takes the two mocks as explicit arguments and resolves any other
            // constructor parameter from the provider. The entity mock answers only for this
            // company database and returns just entity 1.
            _todasAsInvoiceProcesso = ActivatorUtilities.CreateInstance<TodasAsInvoiceProcesso>(fixture.Provider,
                DadosDeTaxOneEntidadeParaTeste.ObterTipoDeAmbienteCloud(),
                DadosDeTaxOneEntidadeParaTeste.ObterTodasAsTaxOneEntidade(bancoDeDados,
                    DadosDeTaxOneEntidadeParaTeste.CodigoDaEntidadeMatriz));
            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
            // The local company points at the same database name the entity mock was set up with.
            _empresaLocal = new() { BancoDeDados = bancoDeDados };
        }

        [Fact]
        public void Deve_ser_possivel_obter_o_processo_autorizado_com_os_dados_da_nota_fiscal()
        {
            const int tipoDoDocumento = 13;
            const int documentoId = 101;
            const int statusAutorizado = 4;

            var processoAutorizado = DadosDeInvoiceProcessoParaTeste.ObterProcesso(LoteDaNotaAutorizada, documentoId, statusAutorizado,
                tipoDoDocumento, DadosDeTaxOneEntidadeParaTeste.CodigoDaEntidadeMatriz);

            // Seeds documents 101, 102, 103 and 201, which the processes below point to.
            PrepararNotasFiscais();

            _banco.LimparTabela("Process");
            _banco.Inserir("Process", DadosDeInvoiceProcessoParaTeste.ObterColunasDoProcesso(processoAutorizado));

            // ObterPor returns a single process or null. Here the one authorized row for this
            // document type and document 101 is expected.
            var processoEncontrado = _todasAsInvoiceProcesso.ObterPor(_empresaLocal, tipoDoDocumento, documentoId);

            ValidarProcesso(processoAutorizado, processoEncontrado);
        }

        [Fact]
        public void Deve_devolver_nulo_ao_obter_processo_nao_autorizado()
        {
            const int tipoDoDocumento = 13;
            const int documentoId = 101;
            const int statusRejeitado = 5;

            var processoNaoAutorizado = DadosDeInvoiceProcessoParaTeste.ObterProcesso(LoteDaNotaRejeitada, documentoId, statusRejeitado,
                tipoDoDocumento, DadosDeTaxOneEntidadeParaTeste.CodigoDaEntidadeMatriz);

            PrepararNotasFiscais();

            _banco.LimparTabela("Process");
            _banco.Inserir("Process", DadosDeInvoiceProcessoParaTeste.ObterColunasDoProcesso(processoNaoAutorizado));

            var processoEncontrado = _todasAsInvoiceProcesso.ObterPor(_empresaLocal, tipoDoDocumento, documentoId);

            // The only row for the document carries statusRejeitado, so the repository is expected
            // to return null instead of that row.
            Assert.Null(processoEncontrado);
        }

        [Fact]
        public void Deve_devolver_nulo_ao_obter_processo_de_entidade_que_nao_pertence_a_empresa()
        {
            const int tipoDoDocumento = 13;
            const int documentoId = 101;
            const int statusAutorizado = 4;
            var processoComEntidadeDeOutraEmpresa = DadosDeInvoiceProcessoParaTeste.ObterProcesso(LoteDaNotaDeOutraEntidade, documentoId, statusAutorizado,
                tipoDoDocumento, DadosDeTaxOneEntidadeParaTeste.CodigoDaEntidadeDeOutraEmpresa);

            PrepararNotasFiscais();

            _banco.LimparTabela("Process");
            _banco.Inserir("Process", DadosDeInvoiceProcessoParaTeste.ObterColunasDoProcesso(processoComEntidadeDeOutraEmpresa));

            var processoEncontrado = _todasAsInvoiceProcesso.ObterPor(_empresaLocal, tipoDoDocumento, documentoId);

            // The row is authorized, but entity 3 is not in the list the mocked lookup returns for
            // this company, so null is expected.
            Assert.Null(processoEncontrado);
        }

        [Fact]
        public void Deve_obter_por_autorizacao_os_processos_autorizados_de_diferentes_tipos_de_documento()
        {
            const int statusAutorizado = 4;
            const int tipoDaNotaFiscal = 13;
            const int tipoDaDevolucaoDeMercadoria = 14;
            const int documentoIdUm = 101;
            const int documentoIdDois = 201;
            const int documentoIdTres = 102;
            const int documentoIdQuatro = 103;

            var processoAutorizado = DadosDeInvoiceProcessoParaTeste.ObterProcesso(LoteDaNotaAutorizada, documentoIdUm, statusAutorizado,
                tipoDaNotaFiscal, DadosDeTaxOneEntidadeParaTeste.CodigoDaEntidadeMatriz);

            // The return process uses status 24 rather than statusAutorizado, and the test still
            // expects it among the authorized results.
            var processoAutorizadoDeDevolucao = DadosDeInvoiceProcessoParaTeste.ObterProcesso(LoteDaDevolucaoAutorizada,
                documentoIdDois, 24, tipoDaDevolucaoDeMercadoria,
                DadosDeTaxOneEntidadeParaTeste.CodigoDaEntidadeMatriz);

            PrepararNotasFiscais();

            _banco.LimparTabela("Process");
            // Four rows are inserted: the two expected ones, a rejected note and an authorized
            // note of entity 3. The query must drop the last two, one by status and one by entity.
            _banco.Inserir("Process", DadosDeInvoiceProcessoParaTeste.ObterColunasDosProcessos(
                [
                    processoAutorizado,
                    processoAutorizadoDeDevolucao,
                    DadosDeInvoiceProcessoParaTeste.ObterProcesso(LoteDaNotaRejeitada, documentoIdTres, 5,
                        tipoDaNotaFiscal, DadosDeTaxOneEntidadeParaTeste.CodigoDaEntidadeMatriz),
                    DadosDeInvoiceProcessoParaTeste.ObterProcesso(LoteDaNotaDeOutraEntidade, documentoIdQuatro, statusAutorizado,
                        tipoDaNotaFiscal, DadosDeTaxOneEntidadeParaTeste.CodigoDaEntidadeDeOutraEmpresa),
                ]));

            // The search lists all four documents, so any row the repository returns beyond the
            // two expected ones would change the count.
            List<IdDoDocumento> documentosEmPesquisa = [
                ObterIdDoDocumento(tipoDaNotaFiscal, documentoIdUm),
                ObterIdDoDocumento(tipoDaNotaFiscal, documentoIdTres),
                ObterIdDoDocumento(tipoDaNotaFiscal, documentoIdQuatro),
                ObterIdDoDocumento(tipoDaDevolucaoDeMercadoria, documentoIdDois)
            ];

            var processosEncontrados = _todasAsInvoiceProcesso.ObterPorAutorizacao(_empresaLocal, documentosEmPesquisa);

            // The count check guards against extra rows. First then throws if either expected lot
            // is absent.
            Assert.Equal(QuantidadeDeProcessosAutorizados, processosEncontrados.Count);
            ValidarProcesso(processoAutorizado, processosEncontrados.First(x => x.NumeroLote == LoteDaNotaAutorizada));
            ValidarProcesso(processoAutorizadoDeDevolucao, processosEncontrados.First(x => x.NumeroLote == LoteDaDevolucaoAutorizada));
        }

        [Fact]
        public void Deve_devolver_lista_vazia_ao_obter_por_autorizacao_sem_processo_autorizado()
        {
            const int documentoId = 101;
            const int tipoDoDocumento = 13;
            const int statusRejeitado = 5;

            PrepararNotasFiscais();

            _banco.LimparTabela("Process");
            _banco.Inserir("Process", DadosDeInvoiceProcessoParaTeste.ObterColunasDoProcesso(
                DadosDeInvoiceProcessoParaTeste.ObterProcesso(LoteDaNotaRejeitada, documentoId, statusRejeitado,
                    tipoDoDocumento, DadosDeTaxOneEntidadeParaTeste.CodigoDaEntidadeMatriz)));

            List<IdDoDocumento> documentosEmPesquisa = [
                ObterIdDoDocumento(tipoDoDocumento, documentoId)
            ];

            var processosEncontrados = _todasAsInvoiceProcesso.ObterPorAutorizacao(_empresaLocal, documentosEmPesquisa);

            // A search whose only document has a rejected process yields an empty list, not null.
            Assert.Empty(processosEncontrados);
        }

        /// <summary>
        /// Both sales tables are cleared and refilled on each call, so every test starts from
        /// documents 101, 102 and 103 in OINV and document 201 in ORIN.
        /// </summary>
        private void PrepararNotasFiscais()
        {
            _banco.LimparTabela("OINV");
            _banco.Inserir("OINV", DadosDeDocumentoDeVendaParaTeste.ObterColunasDosDocumentos([101, 102, 103]));
            _banco.LimparTabela("ORIN");
            _banco.Inserir("ORIN", DadosDeDocumentoDeVendaParaTeste.ObterColunasDoDocumento(201, 14, 1));
        }

        /// <summary>
        /// Pairs a document type with its id, the key form ObterPorAutorizacao takes in its list.
        /// </summary>
        private static IdDoDocumento ObterIdDoDocumento(int tipoDoDocumento, int documentoId)
        {
            return new IdDoDocumento
            {
                TipoDoDocumento = tipoDoDocumento,
                DocumentoId = documentoId
            };
        }

        private void ValidarProcesso(InvoiceProcesso? objetoEsperado, InvoiceProcesso? objetoDoBanco)
        {
            // The NotNull assertion runs first, so a missing process fails here rather than with a
            // null reference on the next lines.
            Assert.NotNull(objetoDoBanco);
            // Every compared field must round-trip unchanged, including dates and the total value.
            // Equality is checked per field, not by reference.
            Assert.Equal(objetoEsperado!.NumeroLote, objetoDoBanco!.NumeroLote);
            Assert.Equal(objetoEsperado.EmpresaId, objetoDoBanco.EmpresaId);
            Assert.Equal(objetoEsperado.TipoDocumento, objetoDoBanco.TipoDocumento);
            Assert.Equal(objetoEsperado.DocumentoId, objetoDoBanco.DocumentoId);
            Assert.Equal(objetoEsperado.DataCriacao, objetoDoBanco.DataCriacao);
            Assert.Equal(objetoEsperado.DataDeAutorizacao, objetoDoBanco.DataDeAutorizacao);
            Assert.Equal(objetoEsperado.ChaveNfe, objetoDoBanco.ChaveNfe);
            Assert.Equal(objetoEsperado.Status, objetoDoBanco.Status);
            Assert.Equal(objetoEsperado.Manual, objetoDoBanco.Manual);
            Assert.Equal(objetoEsperado.Cancelada, objetoDoBanco.Cancelada);
            Assert.Equal(objetoEsperado.ChargeBack, objetoDoBanco.ChargeBack);
            Assert.Equal(objetoEsperado.Inutilizada, objetoDoBanco.Inutilizada);
            Assert.Equal(objetoEsperado.EnderecoEntrega, objetoDoBanco.EnderecoEntrega);
            Assert.Equal(objetoEsperado.NumeroProtocolo, objetoDoBanco.NumeroProtocolo);
            Assert.Equal(objetoEsperado.ModeloId, objetoDoBanco.ModeloId);
            Assert.Equal(objetoEsperado.VersaoLayoutId, objetoDoBanco.VersaoLayoutId);
            Assert.Equal(objetoEsperado.VersaoLayout, objetoDoBanco.VersaoLayout);
            Assert.Equal(objetoEsperado.TipoEmissao, objetoDoBanco.TipoEmissao);
            Assert.Equal(objetoEsperado.EntidadeLocalRetirada, objetoDoBanco.EntidadeLocalRetirada);
            Assert.Equal(objetoEsperado.DestinoOperacao, objetoDoBanco.DestinoOperacao);
            Assert.Equal(objetoEsperado.EmailCopia, objetoDoBanco.EmailCopia);
            Assert.Equal(objetoEsperado.GeraTagDecolucaoIpi, objetoDoBanco.GeraTagDecolucaoIpi);
            Assert.Equal(objetoEsperado.NaoDestacarDescontoRodape, objetoDoBanco.NaoDestacarDescontoRodape);
            Assert.Equal(objetoEsperado.DataEmissao, objetoDoBanco.DataEmissao);
            Assert.Equal(objetoEsperado.NumeroSerial, objetoDoBanco.NumeroSerial);
            Assert.Equal(objetoEsperado.ValorTotal, objetoDoBanco.ValorTotal);
            Assert.Equal(objetoEsperado.SerieNotaFiscal, objetoDoBanco.SerieNotaFiscal);
        }
    }
}
