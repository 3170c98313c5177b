/*
 * Integration tests for the repository that reads third-party NFS-e records linked to sales and
 * return documents. Before each query, a test clears and refills OBPL, OINV and @LGONFSREF through
 * the test database, and ORIN as well when a return is involved. It then builds the repository
 * with company details that turn multiple branches on or off. It calls the single-id or list
 * overload of ObterPor and checks the result field by field against objects from
 * DadosDeNfseObtaVanParaTeste. Several tests check how the CNPJ falls back from the branch to the
 * company to the company details. To do this, they temporarily clear the tax id in OADM.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.TaxOne.NfesTerceiro.NfesObtaVan;
using Microsoft.Extensions.DependencyInjection;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.TaxOne.NfesTerceiro.NfesObtaVan
{
    /// <summary>
    /// xUnit runs the classes in one collection one after another, which matters because these
    /// tests overwrite shared tables.
    /// </summary>
    [Collection("TestesMigracoesERepositorios")]
    public class TesteTodasAsNfseObtaVan
    {
        /// <summary>
        /// Documents 101 and 102 both get an NFS-e row, so a lookup by both ids expects two results
        /// whatever their status.
        /// </summary>
        private const int QuantidadeDeNfsesDosDocumentos = 2;

        private readonly TesteFixture _fixture;
        private readonly IBancoDeDadosParaTeste _banco;
        /// <summary>
        /// Every ObterPor call receives this company, whose BancoDeDados is the CompanyDb from the
        /// connection string.
        /// </summary>
        private readonly MeldeVel.Dominio.CobrancaBancaria.Empresa.EmpresaLocal _empresaLocal;

        public TesteTodasAsNfseObtaVan(TesteFixture fixture)
        {
            // xUnit creates a new instance for each test, so migrations run before every test,
            // before any table is cleared or filled.
            fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();
            _fixture = fixture;
            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
            _empresaLocal = new MeldeVel.Dominio.CobrancaBancaria.Empresa.EmpresaLocal()
            {
                BancoDeDados = fixture.Provider.GetRequiredService<IDbConnectionString>().CompanyDb
            };
        }

        [Fact]
        public void Deve_ser_possivel_obter_a_nfse_autorizada_com_o_cnpj_da_filial_do_documento()
        {
            // The documents are on branch 1, which is inserted into OBPL, and the NFS-e of
            // document 101 has status 2. The expected CNPJ is therefore the branch's CNPJ.
            PrepararDocumentosENfses(1,2);
            var nfseEsperada = DadosDeNfseObtaVanParaTeste.ObterNfseEsperada(101, "11222333000181", 2);
            var nfseNoBanco = CriarRepositorio(false).ObterPor(_empresaLocal, ObterIdDoDocumento(101));

            ValidarNfse(nfseEsperada, nfseNoBanco); 
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void Deve_usar_o_cnpj_da_empresa_quando_a_filial_do_documento_nao_existe(bool multiplasFiliaisAtivada)
        {
            // Branch 99 is never inserted into OBPL, so the lookup falls back to the company CNPJ
            // in OADM. This has to hold whether multiple branches are on or off.
            PrepararDocumentosENfses(99,2);
            var nfseEsperada = DadosDeNfseObtaVanParaTeste.ObterNfseEsperada(101, "03882840000113", 2);
            var nfseNoBanco = CriarRepositorio(multiplasFiliaisAtivada).ObterPor(_empresaLocal, ObterIdDoDocumento(101));

            ValidarNfse(nfseEsperada, nfseNoBanco);
        }

        [Fact]
        public void Deve_devolver_nulo_ao_obter_nfse_nao_autorizada_do_documento()
        {
            // The NFS-e of document 101 has status 1 here, and the single-id lookup must return
            // null for it.
            PrepararDocumentosENfses(1, 1);
            var nfseNoBanco = CriarRepositorio(false).ObterPor(_empresaLocal, ObterIdDoDocumento(101));

            Assert.Null(nfseNoBanco);
        }

        [Fact]
        public void Deve_obter_as_nfses_dos_documentos_informados_independente_do_status()
        {
            // Unlike the single-id lookup, the list lookup returns document 102's NFS-e even
            // though its status is 1.
            PrepararDocumentosENfses(99, 2);

            var nfseAutorizada = DadosDeNfseObtaVanParaTeste.ObterNfseEsperada(101, "03882840000113", 2);
            var nfseNaoAutorizada = DadosDeNfseObtaVanParaTeste.ObterNfseEsperada(102, "03882840000113", 1);
            var idsDosDocumentos = new List<IdDoDocumento> { ObterIdDoDocumento(101), ObterIdDoDocumento(102) };

            var nfsesNoBanco = CriarRepositorio(false).ObterPor(_empresaLocal, idsDosDocumentos);

            Assert.Equal(QuantidadeDeNfsesDosDocumentos, nfsesNoBanco.Count);
            // Results are matched by DocumentoId, not by position, because the order of the
            // returned list is not asserted.
            ValidarNfse(nfseAutorizada, nfsesNoBanco.First(x => x.DocumentoId == nfseAutorizada.DocumentoId));
            ValidarNfse(nfseNaoAutorizada, nfsesNoBanco.First(x => x.DocumentoId == nfseNaoAutorizada.DocumentoId));
        }

        [Fact]
        public void Deve_obter_as_nfses_de_documentos_de_tipos_diferentes()
        {
            PrepararDocumentosENfses(1, 2);
            // This adds return 201, of type 14, with its own NFS-e. The ids below carry different
            // types, so the repository must tell the documents apart by type as well as by number.
            PrepararDevolucaoComNfse();

            var nfseDaNota = DadosDeNfseObtaVanParaTeste.ObterNfseEsperada(101, "11222333000181", 2);
            var nfseDaDevolucao = DadosDeNfseObtaVanParaTeste.ObterNfseEsperada(201, "11222333000181", 2, 14);
            var idsDosDocumentos = new List<IdDoDocumento> { ObterIdDoDocumento(101), ObterIdDoDocumento(201, 14) };

            var nfsesNoBanco = CriarRepositorio(false).ObterPor(_empresaLocal, idsDosDocumentos);

            Assert.Equal(QuantidadeDeNfsesDosDocumentos, nfsesNoBanco.Count);
            ValidarNfse(nfseDaNota, nfsesNoBanco.First(x => x.DocumentoId == nfseDaNota.DocumentoId));
            ValidarNfse(nfseDaDevolucao, nfsesNoBanco.First(x => x.DocumentoId == nfseDaDevolucao.DocumentoId));
        }

        [Fact]
        public void Deve_usar_o_cnpj_dos_detalhes_da_empresa_quando_filial_e_empresa_nao_possuem_cnpj()
        {
            PrepararDocumentosENfses(99, 2);

            var nfseEsperada = DadosDeNfseObtaVanParaTeste.ObterNfseEsperada(101, "44555666000199", 2);
            // With OADM's tax id null, no branch 99 and multiple branches off, the CNPJ must come
            // from the company details passed to the repository.
            var nfseNoBanco = ExecutarComEmpresaSemCnpj(() => CriarRepositorio(false).ObterPor(_empresaLocal, ObterIdDoDocumento(101)));

            ValidarNfse(nfseEsperada, nfseNoBanco);
        }

        [Fact]
        public void Deve_manter_o_cnpj_vazio_quando_filial_e_empresa_nao_possuem_cnpj_e_multiplas_filiais_esta_ativada()
        {
            PrepararDocumentosENfses(99, 2);
            // Under the same conditions but with multiple branches on, no fallback to the company
            // details happens, so the CNPJ stays empty.
            var nfseNoBanco = ExecutarComEmpresaSemCnpj(() => CriarRepositorio(true).ObterPor(_empresaLocal, ObterIdDoDocumento(101)));

            Assert.NotNull(nfseNoBanco);
            Assert.True(string.IsNullOrEmpty(nfseNoBanco.EmpresaCnpj));
        }

        [Fact]
        public void Deve_usar_o_cnpj_dos_detalhes_da_empresa_nas_nfses_obtidas_quando_filial_e_empresa_nao_possuem_cnpj()
        {
            PrepararDocumentosENfses(99, 2);
            var idsDosDocumentos = new List<IdDoDocumento> { ObterIdDoDocumento(101), ObterIdDoDocumento(102) };
            var nfsesNoBanco = ExecutarComEmpresaSemCnpj(() => CriarRepositorio(false).ObterPor(_empresaLocal, idsDosDocumentos));

            Assert.Equal(QuantidadeDeNfsesDosDocumentos, nfsesNoBanco.Count);
            Assert.All(nfsesNoBanco, nfse => Assert.Equal("44555666000199", nfse.EmpresaCnpj));
        }

        /// <summary>
        /// Clears the company tax id only for the length of the query. The finally block restores
        /// it even if the query throws, so later tests that share the database still find a company
        /// CNPJ. It restores this fixed value rather than whatever was stored before.
        /// </summary>
        private T ExecutarComEmpresaSemCnpj<T>(Func<T> consulta)
        {
            _banco.ExecutarComando("""UPDATE "OADM" SET "TaxIdNum" = NULL""");

            try
            {
                return consulta();
            }
            finally
            {
                _banco.ExecutarComando("""UPDATE "OADM" SET "TaxIdNum" = '03882840000113'""");
            }
        }

        private void PrepararDevolucaoComNfse()
        {
            _banco.LimparTabela("ORIN");
            // Return 201 is of type 14 and on branch 1, and its NFS-e row has status 2 and type
            // 14.
            _banco.Inserir("ORIN", DadosDeDocumentoDeVendaParaTeste.ObterColunasDoDocumento(201,14,1));
            _banco.Inserir("@LGONFSREF", DadosDeNfseObtaVanParaTeste.ObterColunasDaNfse(201,2,14));
        }

        private TodasAsNfseObtaVan CriarRepositorio(bool multiplasFiliaisAtivada)
        {
            // ActivatorUtilities takes the company details as an explicit constructor argument and
            // resolves the other parameters from the fixture's provider.
            return ActivatorUtilities.CreateInstance<TodasAsNfseObtaVan>(_fixture.Provider, DadosDeFilialParaTeste.ObterDetalhesDaEmpresa(multiplasFiliaisAtivada));
        }

        /// <summary>
        /// Each table is cleared before it is filled, so every test starts from the same rows
        /// whatever ran before. Only the status of document 101's NFS-e varies; document 102's is
        /// always 1.
        /// </summary>
        private void PrepararDocumentosENfses(int filialDosDocumentos, int statusDaPrimeiraNfse)
        {
            _banco.LimparTabela("OBPL");
            _banco.Inserir("OBPL", DadosDeFilialParaTeste.ObterColunasDaFilialPrincipal());

            _banco.LimparTabela("OINV");
            var colunasDosDocumentosDeVenda = new List<Dictionary<string, object>>
            {
                DadosDeDocumentoDeVendaParaTeste.ObterColunasDoDocumento(101, 13, filialDosDocumentos),
                DadosDeDocumentoDeVendaParaTeste.ObterColunasDoDocumento(102, 13, filialDosDocumentos)
            };
            _banco.Inserir("OINV", colunasDosDocumentosDeVenda);

            _banco.LimparTabela("@LGONFSREF");
            var colunasDasNfsesDoBanco = new List<Dictionary<string, object>>
            {
                DadosDeNfseObtaVanParaTeste.ObterColunasDaNfse(101, statusDaPrimeiraNfse),
                DadosDeNfseObtaVanParaTeste.ObterColunasDaNfse(102, 1)
            };
            _banco.Inserir("@LGONFSREF", colunasDasNfsesDoBanco);
        }

        /// <summary>
        /// The default type 13 matches the documents this class inserts into OINV.
        /// </summary>
        private static IdDoDocumento ObterIdDoDocumento(int documentoId, int tipoDoDocumento = 13)
        {
            return new IdDoDocumento
            {
                TipoDoDocumento = tipoDoDocumento,
                DocumentoId = documentoId
            };
        }

        /// <summary>
        /// Fields are compared one by one, so a failure names the field that differs, and no
        /// equality override on NfseTerceiro is needed.
        /// </summary>
        private void ValidarNfse(NfseTerceiro objetoEsperado, NfseTerceiro objetoDoBanco)
        {
            Assert.NotNull(objetoDoBanco);
            Assert.Equal(objetoEsperado.DocumentoId, objetoDoBanco.DocumentoId);
            Assert.Equal(objetoEsperado.DocumentoTipo, objetoDoBanco.DocumentoTipo);
            Assert.Equal(objetoEsperado.Chave, objetoDoBanco.Chave);
            Assert.Equal(objetoEsperado.DataEmissao, objetoDoBanco.DataEmissao);
            Assert.Equal(objetoEsperado.Numero, objetoDoBanco.Numero);
            Assert.Equal(objetoEsperado.ValorNota, objetoDoBanco.ValorNota);
            Assert.Equal(objetoEsperado.StatusNota, objetoDoBanco.StatusNota);
            Assert.Equal(objetoEsperado.Protocolo, objetoDoBanco.Protocolo);
            Assert.Equal(objetoEsperado.NumeroRps, objetoDoBanco.NumeroRps);
            Assert.Equal(objetoEsperado.LinkNfse, objetoDoBanco.LinkNfse);
            Assert.Equal(objetoEsperado.Modelo, objetoDoBanco.Modelo);
            Assert.Equal(objetoEsperado.CodRetorno, objetoDoBanco.CodRetorno);
            Assert.Equal(objetoEsperado.EmpresaCnpj, objetoDoBanco.EmpresaCnpj);
            Assert.Equal(objetoEsperado.NumeroNfse, objetoDoBanco.NumeroNfse);
        }
    }
}
