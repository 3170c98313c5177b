using System.Collections.Generic;
using System.IO;
using FluentValidation;
using MeldeVel.Dominio.Bancos;
using MeldeVel.Dominio.Comum;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Filiais;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.LogsBloqueioProcessamento;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos;
using MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasEntreConta;
using MeldeVel.Dominio.Pagamentos.Administracoes.TransferenciasParaCliente;
using MeldeVel.Dominio.Pagamentos.AprovacoesPagamento;
using MeldeVel.Dominio.Pagamentos.BloqueioDePagamento;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Arquivos;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Filtros;
using MeldeVel.Dominio.Pagamentos.Parametros;
using MeldeVel.Dominio.Pagamentos.PagamentosOnline;
using MeldeVel.Dominio.Parceiros;
using MeldeVel.Infra.Arquivos.Arquivos;
using Moq;
using Xunit;

namespace MeldeVel.Dominio.Teste.Pagamentos.OrdemDePagamento;

/// <summary>
/// The processing of a payment order, as the service's --mult-processar-remessa-pag job calls it:
/// the file is generated and the order's slips move to Remessa.
/// </summary>
public class TestesDoServicoDeOrdemDePagamento
{
    /// <summary>
    /// The slips keep the status that the status of their payment row gives (Gerado): the open
    /// payments' checks look for status 1 or 2 only.
    /// </summary>
    [Fact]
    public void ProcessarPoeOsBoletosDaOrdemEmRemessaComOStatusGerado()
    {
        var arquivo = Path.GetTempFileName();
        var contrato = new ContratoBancarioDePagamento { Codigo = 1 };
        var contratos = new Mock<ITodosOsContratos>();
        contratos.Setup(x => x.ObterPor(1)).Returns(contrato);
        contratos.Setup(x => x.ObterTodos()).Returns(new List<ContratoBancarioDePagamento>());
        var ordens = new Mock<ITodasAsOrdensDePagamento>();
        ordens.Setup(x => x.ObterTodasPorStatus(1, StatusDaOrdemDePagamentoEnum.Processado)).Returns(new List<MeldeVel.Dominio.Pagamentos.OrdemDePagamento.OrdemDePagamento>());
        var pagamentosDaOrdem = new Mock<ITodasOsPagamentosDaOrdemDePagamento>();
        pagamentosDaOrdem.Setup(x => x.ObterPor(3)).Returns(new List<PagamentoDaOrdemDePagamento> { new() { ChaveBoleto = 1, TipoMeioPagamento = 1 }, new() { ChaveBoleto = 2, TipoMeioPagamento = 1 } });
        var servicoDePagamento = new Mock<IServicoDePagamento>();
        servicoDePagamento.Setup(x => x.ObterPor(It.IsAny<FiltroBoletoPagamento>())).Returns(new List<Boleto>());
        var remessa = new Mock<IServicoDeGeracaoDeArquivoDeRemessa>();
        remessa.Setup(x => x.GerarArquivoDeRemessa(It.IsAny<string>(), It.IsAny<MeldeVel.Dominio.Pagamentos.OrdemDePagamento.OrdemDePagamento>(), contrato, 1)).Returns(arquivo);
        var pagamentos = new Mock<ITodosOsPagamento>();
        var atualizados = new List<Pagamento>();
        pagamentos.Setup(x => x.AtualizarSituacao(It.IsAny<List<Pagamento>>())).Callback((List<Pagamento> lista) => atualizados.AddRange(lista));
        var servico = new ServicoDeOrdemDePagamento(ordens.Object, new Mock<IUsuarioConectado>().Object, pagamentosDaOrdem.Object,
            new InlineValidator<MeldeVel.Dominio.Pagamentos.OrdemDePagamento.OrdemDePagamento>(), new Mock<IControleDeTransacao> { DefaultValue = DefaultValue.Mock }.Object,
            contratos.Object, servicoDePagamento.Object, remessa.Object, new Mock<ITodosOsArquivosDeOrdensDePagamento>().Object, new NomeDeArquivoDeRemessa(),
            new Mock<IServicoDeParceiro>().Object, new Mock<MeldeVel.Dominio.TiposDeEndereco.ITodosOsTipoDeEndereco>().Object, new Mock<IServicoDoContrato>().Object,
            new Mock<ITodosOsBancos>().Object, new Mock<ITodosOsParametros>().Object, new Mock<ITodasAsAssinaturasAprovacao>().Object,
            new Mock<IServicoDeTransferenciaParaCliente>().Object, pagamentos.Object, new Mock<IServicoDeInfraArquivo>().Object,
            new Mock<MeldeVel.Dominio.Sbo.Usuarios.ITodosOsUsuariosSbo>().Object, new Mock<IServicoPagamentoOnline>().Object,
            new Mock<IServicoDeTransferenciaEntreConta>().Object, new Mock<IFiltraOrdemDePagamentoPorContrato>().Object,
            new Mock<IFiltraOrdemDePagamentoPorStatus>().Object, new Mock<IFiltraOrdemDePagamentoPorData>().Object, new Mock<ITodosTipoSegmentoDeBoleto>().Object,
            new Mock<IInformacoesAmbiente>().Object, new Mock<IServicoDeFilial>().Object, new Mock<IServicoDeLogBloqueioProcessamento>().Object,
            new Mock<ITodasTransferenciaEntreConta>().Object, new Mock<ITodasAsTransferenciaParaCliente>().Object, new Mock<IServicoDeBloqueioDePagamento>().Object);

        servico.Processar(new List<MeldeVel.Dominio.Pagamentos.OrdemDePagamento.OrdemDePagamento> { new() { Codigo = 3, CodigoDoContratoBancario = 1 } });

        Assert.Equal(new[] { (1L, BoletoSituacao.Remessa, (int)BoletoStatus.Gerado), (2L, BoletoSituacao.Remessa, (int)BoletoStatus.Gerado) },
            atualizados.Select(p => (p.BoletoId, p.BoletoSituacao, p.StatusId)));
        File.Delete(arquivo);
    }
}
