/*
 * Runs integration tests for the local-company certificate repository against the addon test
 * database. Most tests first clear the certificate table and insert one sample row, then check
 * repository results against rows read directly through IBancoDeDadosParaTeste. The
 * certificate-loading tests expect CarregarX509Certificado to return null when there is no usable
 * file. Otherwise they expect it to return an X509Certificate2, fill serial and subject on the
 * entity, and write the file into the temp directory, which each test deletes afterwards.
 */
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.Arquivos;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.EmpresasLocais
{
    /// <summary>
    /// The collection lets xUnit inject the shared TesteFixture and keeps these tests from running
    /// in parallel with others in the same collection. That matters because every test clears and
    /// refills shared tables.
    /// </summary>
    [CollectionAttribute("TestesMigracoesERepositorios")]
    public class TestesDeTodasAsEmpresaLocalCertificado
    {
        private const string Tabela = "IV_IB_EmpresaLocalCertificado";
        private const string TabelaArquivo = "IV_IB_Archive";
        private const int CodigoDaEmpresaUm = 1;
        /// <summary>
        /// This code serves as a missing certificate code, a company with no certificates and a
        /// missing file id alike. It relies on no sample row using 999.
        /// </summary>
        private const int CodigoDaEmpresaInexistente = 999;
        private readonly ITodasAsEmpresaLocalCertificado _repositorio;
        private readonly IBancoDeDadosParaTeste _banco;
        /// <summary>
        /// This holds the name of the addon database. Every _banco call passes it, so direct reads
        /// and writes hit the same database the repository uses.
        /// </summary>
        private readonly string _bancoDoAddon;

        public TestesDeTodasAsEmpresaLocalCertificado(TesteFixture fixture)
        {
            _repositorio = fixture.Provider.GetRequiredService<ITodasAsEmpresaLocalCertificado>();
            _banco = fixture.Provider.GetRequiredService<IBancoDeDadosParaTeste>();
            _bancoDoAddon = fixture.Provider.GetRequiredService<IBancoDeDadosAddon>().BancoDeDados;
        }

        [Fact]
        public void Deve_obter_certificado_por_codigo()
        {
            // Inserir leaves exactly one row, and its code is read back from the table rather than
            // assumed, so the test does not depend on how codes are assigned.
            Inserir();
            int codigo = ObterCodigoDoCertificado();
            EmpresaLocalCertificado retornoObtidoPorRepositorio = _repositorio.ObterPor(codigo);
            EmpresaLocalCertificado retornoEsperado = _banco.ObterPor<EmpresaLocalCertificado>(x => x.Codigo == codigo, _bancoDoAddon);

            ValidarCertificado(retornoEsperado, retornoObtidoPorRepositorio);
        }

        [Fact]
        public void Deve_retornar_nulo_quando_certificado_nao_existir()
        {
            Inserir();
            EmpresaLocalCertificado retornoObtidoPorRepositorio = _repositorio.ObterPor(CodigoDaEmpresaInexistente);

            Assert.Null(retornoObtidoPorRepositorio);
        }

        [Fact]
        public void Deve_obter_certificados_por_empresa()
        {
            Inserir();
            List<EmpresaLocalCertificado> retornoObtidoPorRepositorio = _repositorio.ObterTodosPor(CodigoDaEmpresaUm);

            // This assertion relies on the first sample certificate row belonging to company 1.
            Assert.Single(retornoObtidoPorRepositorio);
        }

        [Fact]
        public void Deve_retornar_lista_vazia_quando_empresa_nao_tiver_certificados()
        {
            Inserir();
            List<EmpresaLocalCertificado> retornoObtidoPorRepositorio = _repositorio.ObterTodosPor(CodigoDaEmpresaInexistente);

            Assert.Empty(retornoObtidoPorRepositorio);
        }

        [Fact]
        public void Deve_incluir_certificado()
        {
            EmpresaLocalCertificado entidade = ObterTipado();
            // The entity comes from a real row, so its code is zeroed to insert it as new. The
            // table is cleared only after reading, so Single counts just the row that Incluir
            // adds.
            entidade.Codigo = 0;
            Limpar();

            _repositorio.Incluir(entidade);

            Assert.Single(_banco.ObterTodos<EmpresaLocalCertificado>(_bancoDoAddon));
        }

        [Fact]
        public void Deve_atualizar_certificado()
        {
            EmpresaLocalCertificado entidade = ObterTipado();
            int codigo = entidade.Codigo;
            // Only the serial changes, then the row is reread by its unchanged code to confirm
            // that Atualizar wrote it.
            entidade.SerieCertificado = "456";

            _repositorio.Atualizar(entidade);

            Assert.Equal("456", _banco.ObterPor<EmpresaLocalCertificado>(c => c.Codigo == codigo, _bancoDoAddon).SerieCertificado);
        }

        [Fact]
        public void Deve_remover_certificado()
        {
            EmpresaLocalCertificado entidade = ObterTipado();

            // Remover takes a collection, given here as a one-item collection expression. The
            // table held only this row, so an empty table proves it was deleted.
            _repositorio.Remover(
            [
                entidade
            ]);

            Assert.Empty(_banco.ObterTodos<EmpresaLocalCertificado>(_bancoDoAddon));
        }

        [Fact]
        public void Deve_retornar_nulo_ao_carregar_certificado_sem_arquivo()
        {
            // With no attached ArquivoCobranca and ArquivoId 0, the loader has no file to read,
            // and the expected result is null rather than an exception.
            EmpresaLocalCertificado entidade = new()
            {
                ArquivoId = 0
            };

            object? certificado = _repositorio.CarregarX509Certificado(entidade);

            Assert.Null(certificado);
        }

        [Fact]
        public void Deve_retornar_nulo_ao_carregar_certificado_com_arquivo_inexistente()
        {
            // This id points at an archive row assumed absent, so the lookup finds no file and
            // null is expected.
            EmpresaLocalCertificado entidade = new()
            {
                ArquivoId = CodigoDaEmpresaInexistente
            };

            object? certificado = _repositorio.CarregarX509Certificado(entidade);

            Assert.Null(certificado);
        }

        [Fact]
        public void Deve_carregar_certificado_informado_na_entidade_sem_senha()
        {
            // The first sample certificate file is built in memory and attached to the entity, and
            // no archive row is inserted. The loader is expected to use this attached content.
            Dictionary<string, object> dados = DadosDeArquivoCobrancaParaTeste.ObterArquivosDeCertificadoParaTeste().First();
            ArquivoCobranca arquivoCobranca = new()
            {
                Codigo = 1,
                Nome = (string)dados["FileName"],
                Data = (DateTime)dados["FileDate"],
                Tipo = (string)dados["FileType"],
                Conteudo = (byte[])dados["File"]
            };
            EmpresaLocalCertificado entidade = new()
            {
                ArquivoCobranca = arquivoCobranca,
                NomeDoArquivo = arquivoCobranca.Nome,
                SenhaCertificado = null,
                DataDeExpiracao = DateTime.MinValue
            };
            // This is where the loader is expected to write the certificate file: the temp
            // directory plus the file name. It is deleted in finally even when an assertion fails.
            string caminhoArquivo = Path.Combine(Path.GetTempPath(), arquivoCobranca.Nome);

            try
            {
                object? certificado = _repositorio.CarregarX509Certificado(entidade);

                // IsType both checks the runtime type and returns the typed value, which the using
                // block then disposes.
                X509Certificate2 certificadoCarregado = Assert.IsType<X509Certificate2>(certificado);
                using (certificadoCarregado)
                {
                    // The loader is expected to copy the certificate's SerialNumber into
                    // SerieCertificado and its Subject into Certificado.
                    Assert.Equal(certificadoCarregado.SerialNumber, entidade.SerieCertificado);
                    Assert.Equal(certificadoCarregado.Subject, entidade.Certificado);
                    Assert.NotEqual(DateTime.MinValue, entidade.DataDeExpiracao);
                    Assert.True(File.Exists(caminhoArquivo));
                }
            }
            finally
            {
                File.Delete(caminhoArquivo);
            }
        }

        [Fact]
        public void Deve_obter_arquivo_do_banco_e_carregar_certificado_com_senha()
        {
            // Unlike the previous test, a real expiry is set beforehand, and the later assertion
            // expects the loader to leave it unchanged.
            DateTime dataDeExpiracao = new(2030, 1, 1);
            Dictionary<string, object> dados = DadosDeArquivoCobrancaParaTeste.ObterArquivosDeCertificadoParaTeste().Last();
            // The archive table is cleared, then a non-certificate file is inserted before the
            // certificate. The certificate therefore does not occupy the first row, and the loader
            // must look it up by ArquivoId.
            _banco.LimparTabela(TabelaArquivo, _bancoDoAddon);
            _banco.Inserir(
                TabelaArquivo,
                DadosDeArquivoCobrancaParaTeste.ObterArquivosParaTeste().First(),
                _bancoDoAddon
            );
            _banco.Inserir(TabelaArquivo, dados, _bancoDoAddon);
            // The certificate row is found by file name to learn its generated code. Single
            // requires the two inserted files to have distinct names.
            ArquivoCobranca arquivoCobranca = _banco.ObterTodos<ArquivoCobranca>(_bancoDoAddon)
                .Single(item => item.Nome == (string)dados["FileName"]);
            EmpresaLocalCertificado entidade = new()
            {
                ArquivoId = arquivoCobranca.Codigo,
                NomeDoArquivo = arquivoCobranca.Nome,
                SenhaCertificado = "senha-teste",
                DataDeExpiracao = dataDeExpiracao
            };
            string caminhoArquivo = Path.Combine(Path.GetTempPath(), arquivoCobranca.Nome);

            try
            {
                object? certificado = _repositorio.CarregarX509Certificado(entidade);

                X509Certificate2 certificadoCarregado = Assert.IsType<X509Certificate2>(certificado);
                using (certificadoCarregado)
                {
                    Assert.Equal(certificadoCarregado.SerialNumber, entidade.SerieCertificado);
                    Assert.Equal(certificadoCarregado.Subject, entidade.Certificado);
                    Assert.Equal(dataDeExpiracao, entidade.DataDeExpiracao);
                    Assert.True(File.Exists(caminhoArquivo));
                }
            }
            finally
            {
                File.Delete(caminhoArquivo);
                // The archive rows are removed as well so later tests that count or look up
                // archive rows start from an empty table.
                _banco.LimparTabela(TabelaArquivo, _bancoDoAddon);
            }
        }

        /// <summary>
        /// Every mapped column is compared, audit fields included, so a mapping gap in ObterPor
        /// shows up here.
        /// </summary>
        private void ValidarCertificado(EmpresaLocalCertificado objetoEsperado, EmpresaLocalCertificado objetoDoBanco)
        {
            Assert.Equal(objetoEsperado.Codigo, objetoDoBanco.Codigo);
            Assert.Equal(objetoEsperado.EmpresaCodigo, objetoDoBanco.EmpresaCodigo);
            Assert.Equal(objetoEsperado.Certificado, objetoDoBanco.Certificado);
            Assert.Equal(objetoEsperado.SerieCertificado, objetoDoBanco.SerieCertificado);
            Assert.Equal(objetoEsperado.DataDeExpiracao, objetoDoBanco.DataDeExpiracao);
            Assert.Equal(objetoEsperado.SenhaCertificado, objetoDoBanco.SenhaCertificado);
            Assert.Equal(objetoEsperado.ArquivoId, objetoDoBanco.ArquivoId);
            Assert.Equal(objetoEsperado.NomeDoArquivo, objetoDoBanco.NomeDoArquivo);
            Assert.Equal(objetoEsperado.DataCriacao, objetoDoBanco.DataCriacao);
            Assert.Equal(objetoEsperado.UsuarioCriacao, objetoDoBanco.UsuarioCriacao);
            Assert.Equal(objetoEsperado.DataAlteracao, objetoDoBanco.DataAlteracao);
            Assert.Equal(objetoEsperado.UsuarioAlteracao, objetoDoBanco.UsuarioAlteracao);
        }

        /// <summary>
        /// The inserted row is reloaded through the test database, so the entity carries exactly
        /// what the table stores, including its code.
        /// </summary>
        private EmpresaLocalCertificado ObterTipado()
        {
            Inserir();
            int codigo = ObterCodigoDoCertificado();
            return _banco.ObterPor<EmpresaLocalCertificado>(x => x.Codigo == codigo, _bancoDoAddon);
        }

        /// <summary>
        /// Single throws on zero or several rows, so this call is valid only right after Inserir.
        /// </summary>
        private int ObterCodigoDoCertificado() => _banco.ObterTodos<EmpresaLocalCertificado>(_bancoDoAddon).Single().Codigo;

        /// <summary>
        /// Clearing first guarantees that the table holds exactly the one sample row afterwards.
        /// </summary>
        private void Inserir()
        {
            Limpar();
            _banco.Inserir(Tabela, DadosDeEmpresaLocalCertificadoParaTeste.ObterCertificadosParaTeste().First(), _bancoDoAddon);
        }

        private void Limpar() => _banco.LimparTabela(Tabela, _bancoDoAddon);
    }
}
