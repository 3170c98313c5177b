/*
 * Runs ServicoDeGeracaoDeArquivoDeRemessa.GerarArquivoDeRemessa into a temporary folder and reads
 * the written remittance back line by line. Gerar supplies the contract, partners, bank, branch
 * and paying account through mocks, so each test controls only the order's payments. The checks
 * read the 240-column lines by position: index 7 is the record type (1 batch header, 3 detail, 5
 * batch trailer) and index 13 a detail's segment code, as in the FEBRABAN 240 layout. The second
 * test builds its payments with the repository's private DoBoleto, so the fields come out as they
 * are stored.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using FluentValidation;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.IntegracaosVanOnline;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Arquivos;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Infra.Arquivos.Arquivos;
using MeldeVel.Infra.Arquivos.Bancos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.OrdensDePagamento;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.Pagamentos.OrdemDePagamento;

/// <summary>
/// The payment remittance file, as the service's --mult-processar-remessa-pag job writes it for an
/// order whose payments are read back from IV_IB_PagamentosDaOrdemDePagamento: only the stored
/// payment means and bank payment form are set on them.
/// </summary>
public class TestesDoServicoDeGeracaoDeArquivoDeRemessa
{
    /// <summary>
    /// A slip, a TED to another bank and a credit to an account of the contract's bank (Itaú), as
    /// the payment service stores their bank payment forms (31, 41 and 1).
    /// </summary>
    [Fact]
    public void GerarArquivoDeRemessaEscreveUmLotePorFormaComOBoletoEAsTransferenciasDaOrdem()
    {
        // The payments are listed as slip, TED and same-bank credit, forms 31, 41 and 1, and each
        // form must get its own batch.
        var linhas = Gerar(new List<PagamentoDaOrdemDePagamento>
        {
            new() { ChaveBoleto = 1, TipoMeioPagamento = 1, FormaDePagamentoBanco = 31, CodigoDoParceiro = "F0001", NomeDoParceiro = "Fornecedor Alfa Ltda",
                DataDeVencimento = new DateTime(2026, 12, 16), TotalDoPagamento = 1520.35m, SegmentoDoBoleto = 1,
                CodigoDeBarras = "23791166200001520353210090012345678901055440", LinhaDigitavel = "23793210099001234567589010554403116620000152035" },
            new() { ChaveBoleto = 2, TipoMeioPagamento = 2, FormaDePagamentoBanco = 41, CodigoDoParceiro = "F0002", NomeDoParceiro = "Fornecedor Beta SA",
                DataDeVencimento = new DateTime(2026, 12, 17), TotalDoPagamento = 820.35m, FavorecidoBanco = 237, FavorecidoAgencia = "3210",
                FavorecidoConta = "55443-1", Finalidade = "01" },
            new() { ChaveBoleto = 3, TipoMeioPagamento = 2, FormaDePagamentoBanco = 1, CodigoDoParceiro = "F0002", NomeDoParceiro = "Fornecedor Beta SA",
                DataDeVencimento = new DateTime(2026, 12, 18), TotalDoPagamento = 415.75m, FavorecidoBanco = 341, FavorecidoAgencia = "0420",
                FavorecidoConta = "33871-2", Finalidade = "01" }
        });

        // linhas[1..^1] drops the file header and trailer. The expected sequence puts the TED
        // batch first, then the same-bank credit, each with segments A and B, and the slip batch
        // last with two J lines, so batches do not follow the list order.
        Assert.Equal(new[] { "1", "3A", "3B", "5", "1", "3A", "3B", "5", "1", "3J", "3J", "5" }, linhas[1..^1].Select(l => l[7] == '3' ? "3" + l[13] : l[7].ToString()));
        // Columns 18 to 23 of the file trailer count the batches, and three forms give 000003.
        Assert.Equal("000003", linhas[^1].Substring(17, 6));
        // Columns 12 and 13 of each batch header hold the payment form as two digits, so form 1 is
        // written 01.
        Assert.Equal(new[] { "41", "01", "31" }, linhas.Where(l => l[7] == '1').Select(l => l.Substring(11, 2)));
    }

    /// <summary>
    /// A slip and a TED paid a day before their due dates, as the job's order stores them
    /// (TodosOsPagamentosDaOrdemDePagamento): the slip's DueDate is the payment's date, its
    /// DataVencimento the slip's own due date.
    /// </summary>
    [Fact]
    public void GerarArquivoDeRemessaEscreveADataDePagamentoEOVencimentoGuardadosNaOrdem()
    {
        // DoBoleto is private and static, so it is found by reflection; renaming it or changing
        // its parameters makes GetMethod return null, and the test then fails at run time rather
        // than at build.
        var doBoleto = typeof(TodosOsPagamentosDaOrdemDePagamento).GetMethod("DoBoleto", BindingFlags.NonPublic | BindingFlags.Static)!;
        // Each call passes 4 and the slip, the two parameters DoBoleto takes.
        PagamentoDaOrdemDePagamento Guardado(Boleto boleto) => (PagamentoDaOrdemDePagamento)doBoleto.Invoke(null, new object[] { 4, boleto })!;

        // Each slip's DueDate is one day before its DataVencimento.
        var linhas = Gerar(new List<PagamentoDaOrdemDePagamento>
        {
            Guardado(new Boleto { BoeKey = 1, TipoMeioPagamento = 1, FormaDePagamentoBanco = 31, CardCode = "F0001", CardName = "Fornecedor Alfa Ltda",
                DueDate = new DateTime(2026, 12, 15), DataVencimento = new DateTime(2026, 12, 16), BoeSum = 1520.35m, SegmentoDoBoleto = 1,
                CodigoBarras = "23791166200001520353210090012345678901055440", LinhaDigitavel = "23793210099001234567589010554403116620000152035" }),
            Guardado(new Boleto { BoeKey = 2, TipoMeioPagamento = 2, FormaDePagamentoBanco = 41, CardCode = "F0002", CardName = "Fornecedor Beta SA",
                DueDate = new DateTime(2026, 12, 16), DataVencimento = new DateTime(2026, 12, 17), BoeSum = 820.35m, CodigoBanco = "237",
                FavorecidoAgencia = "3210", FavorecidoConta = "55443-1", Finalidade = "01" })
        });

        // There is a single TED, so Single finds one segment A; the slip yields two J lines and
        // First takes the first of them.
        var segmentoA = linhas.Single(l => l[7] == '3' && l[13] == 'A');
        var segmentoJ = linhas.First(l => l[7] == '3' && l[13] == 'J');
        // Segment A columns 94 to 101 hold the TED's DueDate, while segment J columns 92 to 99
        // hold the slip's DataVencimento and columns 145 to 152 its DueDate.
        Assert.Equal(("16122026", "16122026", "15122026"), (segmentoA.Substring(93, 8), segmentoJ.Substring(91, 8), segmentoJ.Substring(144, 8)));
    }

    /// <summary>
    /// The lines of the SISPAG file (341_PAG240PIX) that the generator writes for an order with the
    /// given payments, of partners F0001 and F0002 with their CNPJ.
    /// </summary>
    private static string[] Gerar(List<PagamentoDaOrdemDePagamento> pagamentosDaOrdem)
    {
        // The contract selects bank 341 and layout 341_PAG240PIX; SequencialDaProximaRemessa 1 and
        // the fixed name template give a known output file.
        var contrato = new ContratoBancarioDePagamento
        {
            Codigo = 1, CodigoDaFilial = 1, CodigoDoBanco = "341", Agencia = "1500", ContaCorrente = "12345", ContaDigito = "6",
            NumeroDoConvenio = "123456789012", CodigoDoLayoutDaRemessa = "341_PAG240PIX", SequencialDaProximaRemessa = 1,
            TemplateDoNomeDoArquivoDeRemessa = "SISPAG.REM"
        };
        var ordem = new MeldeVel.Dominio.Pagamentos.OrdemDePagamento.OrdemDePagamento { Codigo = 3, Pagamentos = pagamentosDaOrdem };
        // The partner service returns both partners whatever codes are asked for, each with a
        // punctuated CNPJ.
        var parceiros = new List<Parceiro>
        {
            new() { Codigo = "F0001", DadosFiscais = new DadosFiscaisDoParceiro { Cnpj = "11.222.333/0001-81" } },
            new() { Codigo = "F0002", DadosFiscais = new DadosFiscaisDoParceiro { Cnpj = "44.555.666/0001-81" } }
        };
        var parceiro = new Mock<IServicoDeParceiro>();
        parceiro.Setup(x => x.ObterParceirosComEnderecoEDadosFiscais(It.IsAny<MeldeVel.Dominio.TiposDeEndereco.TipoDeEnderecoEnum>(), It.IsAny<List<string>>())).Returns(parceiros);
        var bancos = new Mock<ITodosOsBancos>();
        // The bank lookup answers only for 341 with a null second argument, and the full bank list
        // is empty.
        bancos.Setup(x => x.ObterPor("341", null)).Returns(new Banco { Codigo = "341", Nome = "Banco Itau SA", Pais = "BR" });
        bancos.Setup(x => x.ObterTodos()).Returns(new List<Banco>());
        var parametros = new Mock<ITodosOsParametros>();
        parametros.Setup(x => x.Obter()).Returns(new Parametro());
        var filial = new Mock<IServicoDeFilial>();
        // The branch entity is the paying company, registered with a CNPJ.
        filial.Setup(x => x.ObterEntidadeFilial(1, It.IsAny<string>(), false)).Returns(new EntidadeBancaria
            { Nome = "Tortaria Matriz", CnpjCpf = "12345678000190", TipoDeInscricao = EnumTipoDeInscricaoGenerico.Cnpj });
        var servicoDoContrato = new Mock<IServicoDoContrato>();
        // This setup matches only this contract instance, the same one passed to
        // GerarArquivoDeRemessa.
        servicoDoContrato.Setup(x => x.ObterContaContratoSacado(contrato)).Returns(new IdentificacaoDaContaCorrente
            { CodigoDoBanco = "341", NumeroDaAgencia = "1500", NumeroDaConta = "12345", DigitoVerificadorDaConta = "6" });
        var pagamentos = new Mock<IServicoDePagamento>();
        // For every payment in the order, the slip service answers with a slip of the same key and
        // SituacaoDoBoleto 7.
        pagamentos.Setup(x => x.ObterPor(It.IsAny<FiltroBoletoPagamento>())).Returns(pagamentosDaOrdem.Select(p => new Boleto { BoeKey = p.ChaveBoleto, SituacaoDoBoleto = 7 }).ToList());
        var contas = new Mock<ITodasAsContasBancariasDoParceiro>();
        // No partner bank accounts are returned.
        contas.Setup(x => x.ObterPor(It.IsAny<List<string>>(), null)).Returns(new List<ContaBancariaDoParceiro>());
        // An InlineValidator with no rules accepts any EntidadeBancaria, so validating the paying
        // entity never stops the file.
        var servico = new ServicoDeGeracaoDeArquivoDeRemessa(parceiro.Object, bancos.Object, parametros.Object, filial.Object, servicoDoContrato.Object,
            new Mock<IServicoDeInfraArquivo>().Object, new Mock<IServicoIntegracaoVanApi>().Object, pagamentos.Object, contas.Object,
            new Mock<IServicoDeTransferenciaParaCliente>().Object, new Mock<IServicoDeTransferenciaEntreConta>().Object, new InlineValidator<EntidadeBancaria>());
        // Each call gets its own new temporary subfolder, so files from different tests stay
        // apart.
        var diretorio = Directory.CreateTempSubdirectory().FullName;

        // GerarArquivoDeRemessa returns the path of the written file, and its lines are read
        // before the folder is deleted.
        var linhas = File.ReadAllLines(servico.GerarArquivoDeRemessa(diretorio, ordem, contrato, 1));
        Directory.Delete(diretorio, true);
        return linhas;
    }
}
