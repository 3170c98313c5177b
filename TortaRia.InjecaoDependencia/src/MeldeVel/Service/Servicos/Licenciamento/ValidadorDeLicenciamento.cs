/*
 * Checks company licences against a shared LicenseService and sets that service up from connection
 * data. ChecarOuInicializarLicenca builds the database connection and environment details, passes
 * them to Init and, when asked, checks expiration. VerificarLicenciamento extracts each company's
 * CNPJ through the data-extraction service, checks it without formatting, and throws one exception
 * naming every company that fails. Each single check reads the server date, encrypts it, loads or
 * creates the product's latest licence record, and writes that date back as the last check
 * whatever the outcome. The per-CNPJ path reads the connection string held by the LicenseService
 * instance, not one built from the caller's data.
 */
using MeldeVel.Dominio.AutorizacoesDeUsuario;
using MeldeVel.Dominio.Licenciamentos;
using TortaRia.InjecaoDependencia.Licenciamentos;
using MeldeVel.Infra.Tipos.Extensoes;
using LicenseControlLib;
using LicenseControlLib.Models;
using LicenseControlLib.Repositorio;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;

using System.Linq;
using static LicenseControlLib.Enums.DbServerType;

namespace MeldeVel.Service.Servicos.Licenciamento;
public class ValidadorDeLicenciamento : IValidadorDeLicenciamento
{
    private IServicoDeExtracaoDeDados _servicoDeExtracaoDeDados;

    /// <summary>
    /// Taken from LicenseService.Instance; ObterServicoLicenca returns this same object, and its
    /// ConnectionString drives every licence lookup below.
    /// </summary>
    private readonly LicenseService _licenseService = LicenseService.Instance;

    public ValidadorDeLicenciamento(IServicoDeExtracaoDeDados servicoDeExtracaoDeDados)
    {
        _servicoDeExtracaoDeDados = servicoDeExtracaoDeDados;


    }

    public void VerificarLicenciamento(List<EmpresaLicenciamento> empresas)
    {
        var cnpjs = empresas.Select(_servicoDeExtracaoDeDados.ObterCnpjDaEmpresa).ToList();

        List<string> cpfCnpjsNaoLicenciados = new();
        cnpjs.ForEach(cnpj =>
        {
            // The check receives bare digits, while the error message shows each number in
            // CPF/CNPJ format.
            if (!VerificarLicenciamento(cnpj.RemoverFormatacao()))
                cpfCnpjsNaoLicenciados.Add(cnpj.ComoCpfOuCnpj());
        })
        ;

        // Failures are collected first, so a single exception lists every unlicensed company; for
        // example, two failing numbers give one message with both joined by a comma. An empty list
        // never throws.
        if (cpfCnpjsNaoLicenciados.Any())
        {
            var mensagem = "As seguintes empresas não possuem licença válida: " + string.Join(", ", cpfCnpjsNaoLicenciados);
            throw new Exception(mensagem);

        }
    }

    public void ChecarOuInicializarLicenca(DadoConexaoLicenciamento dadoConexaoLicenciamento)
    {
        var stringDeConexao = ObterStringDeConexao(dadoConexaoLicenciamento);

        var adicinalInfo = new DadosDoAmbiente()
        {
            ProductName = dadoConexaoLicenciamento.ProdutoNome,
            AddOnVersion = dadoConexaoLicenciamento.VersaoAddon,
            LoggedUser = dadoConexaoLicenciamento.NomeDoUsuarioSap,
            SLDLink = dadoConexaoLicenciamento.SevidorSld,
            InstallNumber = dadoConexaoLicenciamento.NumeroDaInstalacao,
            SystemNumber = dadoConexaoLicenciamento.NumeroSistema
        };

        // The connection passed here is built from the caller's data, together with the
        // environment details and the extraction service.
        _licenseService.Init(
                    dadoConexaoLicenciamento.NomeBancoDeDados,
                   string.Empty,
                    adicinalInfo,
                    stringDeConexao,
                    _servicoDeExtracaoDeDados);

        // Expiration is checked only when the caller sets VerificarLicenca; otherwise the service
        // is only initialised.
        if (dadoConexaoLicenciamento.VerificarLicenca)
            _licenseService.CheckExpiration(
             new LicenseParameters()
             {
                 ExtractData = true,
             });
    }


    private bool VerificarLicenciamento(string cpfCnpj)
    {
        // The date comes from the database server, not the local clock, and is formatted with the
        // round-trip "O" pattern before encryption.
        var dtNow = QueryService.GetServerDate(_licenseService.ConnectionString);

        var key = BasicEncrypt.EncryptString(dtNow.ToString("O"));
        var licenca = ObterOuCriarLicenca();

        return VerificarLicenciamento(licenca, key, cpfCnpj);
    }
    private LicenseControlLib.License ObterOuCriarLicenca()
    {
        License licenseToCreate = new(_licenseService.ConnectionString.DBName);
        licenseToCreate.CreateTableIfNoExist(_licenseService.ConnectionString);

        // If no licence exists for the product, a new empty License is used; table and database
        // names are copied onto it so the later Update targets the same table either way.
        var licenseDb = licenseToCreate.GetLatestLicense(_licenseService.ConnectionString, Seguranca.ProdutoNome) ?? new();

        licenseDb.TableName = licenseToCreate.TableName;
        licenseDb.DBName = _licenseService.ConnectionString.DBName;

        return licenseDb;
    }
    /// <summary>
    /// The licence and encrypted date only record the check; validity itself comes from
    /// VerificarCnpjValido.
    /// </summary>
    private bool VerificarLicenciamento(License licenca, string dataEncriptada, string cpfCnpj)
    {
        try
        {
            return _licenseService.VerificarCnpjValido(cpfCnpj);
        }
        catch
        {
            // Any exception from the check counts as unlicensed instead of stopping the loop over
            // companies.
            return false;
        }
        finally
        {
            // Runs on success and failure alike, so every checked CNPJ stamps the encrypted server
            // date as the licence's last check.
            licenca.LastCheck = dataEncriptada;
            licenca.Update(_licenseService.ConnectionString);
        }
    }

    public string ObterSLDLinkPeloBanco(DadoConexaoLicenciamento dadoConexaoLicenciamento)
    {
        var stringDeConexao = ObterStringDeConexao(dadoConexaoLicenciamento);

        // Builds its own connection from the given data rather than reading the service's stored
        // ConnectionString.
        return _licenseService.ObterSLDLinkPeloBanco(stringDeConexao);
    }

    public LicenseService ObterServicoLicenca()
    {
        return _licenseService;
    }

    private DbConnectionString ObterStringDeConexao(DadoConexaoLicenciamento dadoConexaoLicenciamento)
    {
        // Hana is chosen when EhHana is set, otherwise SQL Server 2008; a named instance is
        // appended after a backslash, so Servidor "srv" with InstanciaNome "INST" gives srv\INST,
        // while an empty instance leaves srv.
        return new()
        {
            DBProvider = dadoConexaoLicenciamento.EhHana ? Hana : SqlServer2008,
            DBName = dadoConexaoLicenciamento.NomeBancoDeDados,
            ServerName = string.IsNullOrEmpty(dadoConexaoLicenciamento.InstanciaNome) ? dadoConexaoLicenciamento.Servidor : dadoConexaoLicenciamento.Servidor + @"\" + dadoConexaoLicenciamento.InstanciaNome,
            UserName = dadoConexaoLicenciamento.UsuarioDb,
            Password = dadoConexaoLicenciamento.SenhaDb,
        };
    }
}
