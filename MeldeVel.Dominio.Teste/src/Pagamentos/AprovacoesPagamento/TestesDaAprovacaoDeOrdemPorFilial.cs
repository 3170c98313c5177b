/*
 * Builds a ServicoAprovacaoPagamento from mocked collaborators and checks that
 * AprovarOrdemPagamento refuses an order above its branch's limit. The approver's order line
 * allows 5000 overall and 1000 for branch 1, and the 3000 order sits on contract 5 of branch 1, so
 * only the branch limit can refuse it. The contract mock answers from the branch filter's
 * CodigoFilial at call time, so the refusal depends on the service filling that filter before it
 * fetches contracts.
 */
using MeldeVel.Dominio.Pagamentos.AdmintracoesAprovacao;
using MeldeVel.Dominio.Pagamentos.AprovacoesPagamento;
using MeldeVel.Dominio.Pagamentos.Contratos;
using MeldeVel.Dominio.Pagamentos.Contratos.Filtros;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento;
using MeldeVel.Dominio.Pagamentos.OrdemDePagamento.Filtros;
using MeldeVel.Dominio.Teste.EstruturaParaTestes;
using Moq;
using Xunit;
using Ordem = MeldeVel.Dominio.Pagamentos.OrdemDePagamento.OrdemDePagamento;

namespace MeldeVel.Dominio.Teste.Pagamentos.AprovacoesPagamento;

/// <summary>
/// Approval of payment orders where the approver's model line gives a branch its own order limit.
/// </summary>
public class TestesDaAprovacaoDeOrdemPorFilial
{
    /// <summary>
    /// A branch with a limit and no minimum still bounds its orders: one above the branch limit
    /// is not approved by the line's wider limit; it used to be, as the branch's contracts were
    /// never fetched.
    /// </summary>
    [Fact]
    public void OrdemAcimaDoLimiteDaFilialSemMinimoNaoEAprovada()
    {
        const string aprovador = "ana";
        var administracao = new Mock<IServicoAdministracaoAprovacao>();
        administracao.Setup(x => x.ObterAdmAprovacaoDataAtual()).Returns(new AdministracaoAprovacao
        {
            QuantidadeAssinaturaOrdem = 1, DataVigencia = new DateTime(2026, 1, 1),
            Linhas = new List<AdministracaoAprovacaoLinha>
            {
                new()
                {
                    Usuario = aprovador, TiposDeAprovacoesEnum = TiposDeAprovacoesEnum.Ordem, ValorLimiteOrdem = 5000m,
                    Filiais = new List<AdministracaoAprovacaoLinhaFilial> { new() { FilialCodigo = 1, ValorLimiteOrdem = 1000m } }
                }
            }
        });
        var ordem = new Ordem { Codigo = 9, CodigoDoContratoBancario = 5, ValorTotal = 3000m, DataDeCriacao = new DateTime(2026, 12, 15) };
        var ordens = new Mock<IServicoDeOrdemDePagamento>();
        ordens.Setup(x => x.ObterPor(It.IsAny<IFiltraOrdemDePagamento[]>(), true)).Returns(new List<Ordem> { ordem });
        // SetupAllProperties lets the service write CodigoFilial on this filter and lets the
        // contract mock read it back.
        var porFilial = new Mock<IFiltraContratoBancarioDePagamentoPorFilial>().SetupAllProperties();
        var contratos = new Mock<IServicoDoContrato>();
        // The filtering runs inside the lambda, so it is evaluated when the service calls
        // ObterPor; unless branch 1 is in CodigoFilial by then, no contract comes back.
        contratos.Setup(x => x.ObterPor(It.IsAny<IFiltraContratoBancarioDePagamento[]>(), false)).Returns(() =>
            new List<ContratoBancarioDePagamento> { new() { Codigo = 5, CodigoDaFilial = 1 } }
                .Where(c => porFilial.Object.CodigoFilial.Contains(c.CodigoDaFilial)).ToList());
        var assinaturas = new Mock<ITodasAsAssinaturasAprovacao>();
        // The approver has no earlier signatures.
        assinaturas.Setup(x => x.ObterPor(It.IsAny<List<string>>(), aprovador)).Returns(new List<AssinaturasAprovacao>());
        var ordensGravadas = new Mock<ITodasAsOrdensDePagamento>();
        var servico = ServicoComMocks.Criar<ServicoAprovacaoPagamento>(administracao.Object, ordens.Object, porFilial.Object,
            contratos.Object, assinaturas.Object, ordensGravadas.Object);

        // The exception message must name the refused order by its code in brackets, [9].
        var erro = Assert.Throws<Exception>(() => servico.AprovarOrdemPagamento(new List<Ordem> { ordem }, aprovador));

        Assert.Contains("[9]", erro.Message);
        // Atualizar may be called, but never with a non-empty list, so nothing is saved for the
        // refused order.
        ordensGravadas.Verify(x => x.Atualizar(It.Is<List<Ordem>>(l => l.Any())), Times.Never);
    }
}
