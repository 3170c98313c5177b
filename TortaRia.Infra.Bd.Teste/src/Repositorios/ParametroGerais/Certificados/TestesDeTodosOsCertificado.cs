/*
 * Checks that the certificate repository opens a certificate file with the password stored
 * encrypted on the certificate. The file bytes and metadata come from the last certificate row of
 * the shared test data, the password is encrypted with EncryptString, and the loaded certificate's
 * subject must match the description.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography.X509Certificates;
using MeldeVel.Dominio.CobrancaBancaria.Arquivos;
using MeldeVel.Dominio.ParametroGerais.Certificados;
using MeldeVel.Infra.Tipos.Extensoes;
using TortaRia.Infra.Bd.Teste.EstruturaParaTestes;
using TortaRia.Infra.Bd.Teste.Repositorios.CobrancasBancarias.Arquivos;
using Microsoft.Extensions.DependencyInjection;
using Xunit;

namespace TortaRia.Infra.Bd.Teste.Repositorios.ParametroGerais.Certificados;

/// <summary>
/// A certificate is loaded with the password that the company's certificate path stores
/// (ServicoDeEmpresaLocal.SalvarCertificado encrypts it with ExtencoesCryptoHelper).
/// </summary>
[Collection("TestesMigracoesERepositorios")]
public class TestesDeTodosOsCertificado
{
    private readonly ITodosOsCertificado _repositorio;

    public TestesDeTodosOsCertificado(TesteFixture fixture)
    {
        _repositorio = fixture.Provider.GetRequiredService<ITodosOsCertificado>();
    }

    [Fact]
    public void Carrega_o_certificado_com_a_senha_gravada_criptografada()
    {
        // The last of the certificate rows; its keys name the file's columns.
        Dictionary<string, object> dados = DadosDeArquivoCobrancaParaTeste.ObterArquivosDeCertificadoParaTeste().Last();
        var certificado = new Certificado
        {
            Descricao = "CN=Teste TortaRia",
            SenhaCertificado = DadosDeArquivoCobrancaParaTeste.SenhaDoCertificadoDeTeste.EncryptString(),
            Arquivo = new ArquivoCobranca { Nome = (string)dados["FileName"], Data = (DateTime)dados["FileDate"], Tipo = (string)dados["FileType"], Conteudo = (byte[])dados["File"] }
        };

        // Assert.IsType requires exactly X509Certificate2 and returns it cast; using disposes the
        // certificate at the end of the test.
        using var carregado = Assert.IsType<X509Certificate2>(_repositorio.CarregarX509Certificado(certificado));

        // The subject comes from the loaded file, so a match shows the right file was opened.
        Assert.Equal("CN=Teste TortaRia", carregado.Subject);
    }
}
