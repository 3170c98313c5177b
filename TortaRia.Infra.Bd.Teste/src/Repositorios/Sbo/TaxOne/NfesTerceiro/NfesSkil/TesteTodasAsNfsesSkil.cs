/*
 * xUnit tests for ITodasAsNfsesSkil, reading NFS-e rows from the "@SKILL_NOFSNFSE001" table for
 * sale documents. The constructor runs all migrations, resolves the repository and the test
 * database helper, and builds an EmpresaLocal holding only the company database name. Every test
 * first calls PrepararDocumentosENfses, which clears and refills the branch, invoice and NFS-e
 * tables with documents 101 and 102, so results do not depend on rows left by other tests.
 * Assertions go through ValidarNfse, which compares an expected NfseTerceiro from
 * DadosDeNfseSkilParaTeste with the one read back.
 */
using Xunit;
using Microsoft.Extensions.DependencyInjection;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro.NfesSkil;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.TaxOne.NfesTerceiro.NfesSkil
{
    /// <summary>
    /// xUnit runs tests of one collection one after another, which matters here because each test
    /// empties and refills shared tables.
    /// </summary>
    [Collection("TestesMigracoesERepositorios")]
    public class TesteTodasAsNfsesSkil
    {
        /// <summary>
        /// PrepararDocumentosENfses inserts two documents, 101 and 102; the mixed-type test keeps
        /// this count by asking for 101 and 201.
        /// </summary>
        private const int QuantidadeDeNfsesDosDocumentos = 2;

        private readonly ITodasAsNfsesSkil _todasAsNfsesSkil;
        private readonly IBancoDeDadosParaTeste _banco;
        private readonly EmpresaLocal _empresaLocal;

        /// <summary>
        /// xUnit builds a new instance for each test, so migrations run before every test.
        /// </summary>
        public TesteTodasAsNfsesSkil(TesteFixture fixture)
        {
            fixture.Provider.GetRequiredService<IFabricaDeMigracoes>().RodarTodasMigracoes();
            _todasAsNfsesSkil = fixture.Provider.GetRequiredService<ITodasAsNfsesSkil>();
            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
            // Only BancoDeDados is set, taken from the CompanyDb of the configured connection
            // string.
            _empresaLocal = new EmpresaLocal
            {
                BancoDeDados = fixture.Provider.GetRequiredService<IDbConnectionString>().CompanyDb
            };
        }

        [Fact]
        public void Deve_ser_possivel_obter_a_nfse_autorizada_com_o_cnpj_da_filial_do_documento()
        {
            // Documents are put on branch 1, which exists in OBPL, and document 101 gets status
            // "10001".
            PrepararDocumentosENfses(filialDosDocumentos: 1, statusDaPrimeiraNfse: "10001");

            var nfseEsperada = DadosDeNfseSkilParaTeste.ObterNfseEsperada(documentoId: 101, empresaCnpj: "11222333000181", status: "10001");

            var nfseDoBanco = _todasAsNfsesSkil.ObterPor(_empresaLocal, ObterIdDoDocumento(101));

            ValidarNfse(nfseEsperada, nfseDoBanco);
        }

        [Fact]
        public void Deve_usar_o_cnpj_da_empresa_quando_a_filial_do_documento_nao_existe()
        {
            // Branch 99 is never inserted into OBPL, so the test expects the company CNPJ
            // "03882840000113" in place of the branch CNPJ.
            PrepararDocumentosENfses(filialDosDocumentos: 99, statusDaPrimeiraNfse: "10001");

            var nfseEsperada = DadosDeNfseSkilParaTeste.ObterNfseEsperada(documentoId: 101, empresaCnpj: "03882840000113", status: "10001");

            var nfseDoBanco = _todasAsNfsesSkil.ObterPor(_empresaLocal, ObterIdDoDocumento(101));

            ValidarNfse(nfseEsperada, nfseDoBanco);
        }

        [Fact]
        public void Deve_devolver_nulo_ao_obter_nfse_nao_autorizada_do_documento()
        {
            // With 101 at "10002" the single-document lookup must return null even though a row
            // for it exists.
            PrepararDocumentosENfses(filialDosDocumentos: 1, statusDaPrimeiraNfse: "10002");

            var nfseDoBanco = _todasAsNfsesSkil.ObterPor(_empresaLocal, ObterIdDoDocumento(101));

            Assert.Null(nfseDoBanco);
        }

        [Fact]
        public void Deve_obter_as_nfses_dos_documentos_informados_independente_do_status()
        {
            // Document 102 always has status "10002", yet the list lookup is expected to return it
            // too.
            PrepararDocumentosENfses(filialDosDocumentos: 1, statusDaPrimeiraNfse: "10001");
            var nfseAutorizada = DadosDeNfseSkilParaTeste.ObterNfseEsperada(documentoId: 101, empresaCnpj: "11222333000181", status: "10001");
            var nfseNaoAutorizada = DadosDeNfseSkilParaTeste.ObterNfseEsperada(documentoId: 102, empresaCnpj: "11222333000181", status: "10002");
            var documentos = new List<IdDoDocumento>
            {
                ObterIdDoDocumento(101),
                ObterIdDoDocumento(102)
            };

            var nfsesDoBanco = _todasAsNfsesSkil.ObterPor(_empresaLocal, documentos);

            // Checking the count first matters because First throws if a document is absent, which
            // would hide how many rows came back.
            Assert.Equal(QuantidadeDeNfsesDosDocumentos, nfsesDoBanco.Count);
            ValidarNfse(nfseAutorizada, nfsesDoBanco.First(x => x.DocumentoId == nfseAutorizada.DocumentoId));
            ValidarNfse(nfseNaoAutorizada, nfsesDoBanco.First(x => x.DocumentoId == nfseNaoAutorizada.DocumentoId));
        }

        [Fact]
        public void Deve_obter_as_nfses_de_documentos_de_tipos_diferentes()
        {
            PrepararDocumentosENfses(filialDosDocumentos: 1, statusDaPrimeiraNfse: "10001");
            // Credit memos use table ORIN and type 14, so document 201 is added there with its own
            // NFS-e row.
            _banco.LimparTabela("ORIN");
            _banco.Inserir(
                "ORIN",
                DadosDeDocumentoDeVendaParaTeste.ObterColunasDoDocumento(
                    documentoId: 201,
                    tipoDoDocumento: 14,
                    filial: 1
                ));
            // Appended without clearing, so the NFS-e table now holds rows for 101, 102 and 201.
            _banco.Inserir(
                "@SKILL_NOFSNFSE001",
                DadosDeNfseSkilParaTeste.ObterColunasDaNfse(documentoId: 201, status: "10001")
            );
            var nfseDaNota = DadosDeNfseSkilParaTeste.ObterNfseEsperada(
                documentoId: 101,
                empresaCnpj: "11222333000181",
                status: "10001"
            );
            var nfseDaDevolucao = DadosDeNfseSkilParaTeste.ObterNfseEsperada(
                documentoId: 201,
                empresaCnpj: "11222333000181",
                status: "10001",
                tipoDoDocumento: 14
            );
            var documentos = new List<IdDoDocumento>
            {
                ObterIdDoDocumento(101, tipoDoDocumento: 13),
                ObterIdDoDocumento(201, tipoDoDocumento: 14)
            };

            // Three NFS-e rows exist but only 101 and 201 are requested, so the test expects
            // exactly those two back.
            var nfsesDoBanco = _todasAsNfsesSkil.ObterPor(_empresaLocal, documentos);

            Assert.Equal(QuantidadeDeNfsesDosDocumentos, nfsesDoBanco.Count);
            ValidarNfse(nfseDaNota, nfsesDoBanco.First(x => x.DocumentoId == nfseDaNota.DocumentoId));
            ValidarNfse(nfseDaDevolucao, nfsesDoBanco.First(x => x.DocumentoId == nfseDaDevolucao.DocumentoId));
        }

        /// <summary>
        /// Each table is cleared before its insert so reruns do not add duplicates; both invoices
        /// share one branch and the second NFS-e is always "10002".
        /// </summary>
        private void PrepararDocumentosENfses(int filialDosDocumentos, string statusDaPrimeiraNfse)
        {
            _banco.LimparTabela("OBPL");
            _banco.Inserir("OBPL", DadosDeFilialParaTeste.ObterColunasDaFilialPrincipal());
            _banco.LimparTabela("OINV");
            _banco.Inserir(
                "OINV",
                new List<Dictionary<string, object>>
                {
                    DadosDeDocumentoDeVendaParaTeste.ObterColunasDoDocumento(documentoId: 101, filial: filialDosDocumentos),
                    DadosDeDocumentoDeVendaParaTeste.ObterColunasDoDocumento(documentoId: 102, filial: filialDosDocumentos)
                });
            _banco.LimparTabela("@SKILL_NOFSNFSE001");
            _banco.Inserir(
                "@SKILL_NOFSNFSE001",
                new List<Dictionary<string, object>>
                {
                    DadosDeNfseSkilParaTeste.ObterColunasDaNfse(documentoId: 101, status: statusDaPrimeiraNfse),
                    DadosDeNfseSkilParaTeste.ObterColunasDaNfse(documentoId: 102, status: "10002")
                });
        }

        /// <summary>
        /// Type defaults to 13, matching the invoices inserted into OINV.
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
        /// NotNull comes first so a missing result fails as an assertion and not with a
        /// NullReferenceException on the first property read.
        /// </summary>
        private void ValidarNfse(
            MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro.NfseTerceiro objetoEsperado,
            MeldeVel.Dominio.Sbo.TaxOne.NfeTerceiro.NfseTerceiro objetoDoBanco)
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
            Assert.Equal(objetoEsperado.EmpresaCnpj, objetoDoBanco.EmpresaCnpj);
            Assert.Equal(objetoEsperado.NumeroNfse, objetoDoBanco.NumeroNfse);
            Assert.Equal(objetoEsperado.HoraEmissao, objetoDoBanco.HoraEmissao);
        }
    }
}
