/*
 * Exposes a Nancy HTTP module under the /CobrancaV2 prefix for billing data, with every route
 * registered in the constructor and its dependencies resolved from the injected IInjetor on each
 * call. Two GET routes read the local companies and map them, or one company's billing accounts,
 * into lightweight DTOs serialized as JSON. The POST route binds a filter from the request body
 * and sets a first-of-month billing date on the parameter service. Two private helpers map queried
 * boletos into DTOs and enrich a DTO with contact and address data looked up by CPF/CNPJ.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using InventApp.Client.SAP.QualquerCoisa.BusinessPartner;
using MeldeVel.Dominio.ArquivosBancarios;
using MeldeVel.Dominio.Boleto.GeradorDeBoleto;
using MeldeVel.Dominio.CobrancaBancaria.BoletosCobranca;
using MeldeVel.Dominio.CobrancaBancaria.Empresa;
using MeldeVel.Dominio.CobrancaBancaria.GerarBancaria;
using MeldeVel.Infra.Arquivos.FornecedorDeArquivo;
using MeldeVel.Infra.Tipos.Extensoes;
using MeldeVel.InjecaoDependencia;
using MeldeVel.Service.Servicos.Api.v2.Dtos;
using InventApp.Client.SAP.QualquerCoisa.Financials;
using InventApp.Client.SAP.QualquerCoisa.Integracao;
using Nancy;
using Nancy.ModelBinding;

namespace MeldeVel.Service.Servicos.Api.v2;

public partial class ApiCobrancaV2 : NancyModule
{
    /// <summary>
    /// Holds the injector used by every route and helper to resolve services when they run, not
    /// when the module is built.
    /// </summary>
    public IInjetor Injetor { get; }

    public ApiCobrancaV2(IInjetor injetor)
        : base("/CobrancaV2")
    {
        Injetor = injetor;

        // Maps each local company one-to-one into an Empresa DTO, keeping its order; no companies
        // yields an empty JSON array.
        Get(
            "/GetEmpresas",
            _ =>
            {
                var servicoDeEmpresaLocal = Injetor.Obtenha<IServicoDeEmpresaLocal>();

                var listaEmpresaLocal = servicoDeEmpresaLocal.ObterTodos();

                var listaDeEmpresas = new List<Empresa>();

                listaEmpresaLocal.ForEach(c =>
                {
                    Empresa empresa =
                        new Empresa()
                        {
                            Id = c.Codigo,
                            BancoDeDados = c.BancoDeDados,
                            NomeDaEmpresa = c.NomeDaEmpresa,
                            CodigoDaFilial = c.CodigoDaFilial,
                        };

                    listaDeEmpresas.Add(empresa);
                });

                return Response.AsJson(listaDeEmpresas);
            }
        );

        Get(
            "/GetCarteiras/{codigoDaEmpresa}",
            _ =>
            {
                var servicoDeEmpresaLocal = Injetor.Obtenha<IServicoDeEmpresaLocal>();

                // The route segment is converted to int here, so a non-numeric value fails the
                // conversion.
                int codigoDaEmpresa = _.codigoDaEmpresa;

                // The code must match an existing company's Codigo, because the result is
                // dereferenced directly below.
                var empresa = servicoDeEmpresaLocal.ObterTodos().Find(e => e.Codigo == codigoDaEmpresa);

                var listaDeCarteiras = new List<Carteira>();

                empresa.ContaDeCobrancaCollection.ForEach(cc =>
                {
                    // Builds a readable label, e.g. bank 341, carteira 109, convenio 5566 and
                    // Conta 12 give "341 - 109 - 5566 12", plus " - " and the first eight ClientId
                    // characters and "..." when an integration exists; Conta is shown only when
                    // above zero.
                    Carteira carteira =
                        new Carteira()
                        {
                            Id = cc.Codigo,
                            Nome = $"{cc.Banco.CodigoDoBanco} - {cc.Carteira} - {cc.ConvenioCobranca}"
                                + (cc.Conta > 0 ? $" {cc.Conta}" : string.Empty)
                                + (
                                    cc.Integracao is not null
                                        ? $" - {cc.Integracao.ClientId.Substring(0,8)}..."
                                        : string.Empty
                                )
                        };

                    listaDeCarteiras.Add(carteira);
                });

                return Response.AsJson(listaDeCarteiras);
            }
        );

        Post(
            "/GetBoletos",
            _ =>
            {
                var injetor = Injetor.Obtenha<IInjetor>();
                var filtroUserInput = this.Bind<FiltroBoletos>();

                // Keeps only year and month: day 15 of a month becomes day 1 of that month, with
                // the time dropped.
                var dataDeFaturamento = new DateTime(filtroUserInput.Data.Year, filtroUserInput.Data.Month, 1);

                // The service is resolved through the injector obtained above, so the billing date
                // is set on that instance.
                var servicoDeParametro = injetor.Obtenha<IServicoDeParametro>();
                servicoDeParametro.DataDeFaturamento = dataDeFaturamento;

                // The route replies with the status code 0 rather than a body.
                return 0;
            }
        );
    }

    /// <summary>
    /// Fills the DTO's email and address from the business partner found by CpfCnpj, leaving it
    /// unchanged when no partner is found.
    /// </summary>
    private void ObterEmailDoParceiroPorCpfCnpj(Boleto boleto)
    {
        var parceiroNegocios = Injetor.Obtenha<IObterParceiroDeNegocio>();
        var businessPartner = parceiroNegocios.PorCpf(boleto.CpfCnpj);

        if (businessPartner is null)
            return;

        // The email is copied independently of the address check below, so a partner with email
        // but incomplete address still updates Email.
        if (!string.IsNullOrEmpty(businessPartner.EmailAddress))
            boleto.Email = businessPartner.EmailAddress;

        // The address is written only as a unit: if any of state, street or city is empty, none of
        // the three fields is changed.
        if (
            string.IsNullOrEmpty(businessPartner.State)
            || string.IsNullOrEmpty(businessPartner.Street)
            || string.IsNullOrEmpty(businessPartner.City)
        )
            return;

        boleto.Endereco = businessPartner.Street;
        boleto.Cidade = businessPartner.City;
        boleto.Estado = businessPartner.State;
    }

    private List<Boleto> ObterBoletos(
        SituacaoDoBoleto? situacaoDoBoleto,
        StatusDoBoleto? statusDoBoleto,
        TipoDeCobranca? tipoDeCobrancaBoleto,
        TipoDePesquisa tipoDaPesquisa,
        string valorDaPesquisa,
        float quantidadeDoBoleto,
        bool consideraAberto,
        DateTime? dataVencimentoDe,
        DateTime? dataVencimentoAte
    )
    {
        var boletosRetorno = new List<Boleto>();

        var injetor = Injetor.Obtenha<IInjetor>();

        var boletoDeCobranca = injetor.Obtenha<IBoletoDeCobranca>();

        // Passes every filter straight through; all filtering happens in
        // IBoletoDeCobranca.ObterPor.
        var boletos = boletoDeCobranca.ObterPor(
            situacaoDoBoleto,
            statusDoBoleto,
            tipoDeCobrancaBoleto,
            tipoDaPesquisa,
            valorDaPesquisa,
            quantidadeDoBoleto,
            consideraAberto,
            dataVencimentoDe,
            dataVencimentoAte
        );

        // A null result from the query yields an empty list instead of failing.
        boletos?.ForEach(boleto =>
        {
            Boleto b =
                new()
                {
                    Id = boleto.Codigo,
                    DataDoVencimento = boleto.DataVencimento,
                    CodigoDoParceiro = boleto.ParceiroCodigo,
                    NomeDoParceiro = boleto.ParceiroNome,
                    NossoNumero = boleto.NossoNumero,
                    NotaFiscal = boleto.DocumentoId,
                    NumeroDaParcela = boleto.ParcelaId,
                    TipoDeDocumento = ConverteTipoDeDocumento.ObterTipoDeDocumento(boleto.TipoDeDocumentoEnum),
                    ValorDoBoleto = boleto.ValorDocumento,
                    ValorDoDesconto = boleto.Desconto,
                    ValorDeAbatimento = boleto.ValorDeAbatimento,
                    ValorDeJuros = boleto.JurosPorAtraso,
                    ValorDeMulta = boleto.MultaPorAtraso,
                    LinhaDigitavel = boleto.LinhaDigitavel,
                    SituacaoId = boleto.Situacao,
                    StatusId = boleto.Status,
                    StatusDescricao = boleto.StatusEnum.GetDescription(),
                    LinkUrl = boleto.QrCodePix,
                    QrCodePix = boleto.QrCodePix,
                    TipoCobranca = boleto.TipoCobrancaEnum.GetDescription(),
                    SerialDaNf = boleto.SerialDaNf,
                    DataDoPagamento = boleto.DataDoPagamento,
                    DataDoDocumento = boleto.DataDocumento,
                    InscricaoParceiro = boleto.InscricaoParceiro,
                    Projeto = boleto.Projeto,
                    InformacaoCobranca = boleto.InformacaoCobranca,
                    ObservacoesCobranca = boleto.Observacoes,
                };

            boletosRetorno.Add(b);
        });

        return boletosRetorno;
    }
}
