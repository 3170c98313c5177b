using MeldeVel.Dominio.Integridade;
using Moq;
using SAPbobsCOM;

namespace TortaRia.Infra.Bd.Teste.EstruturaParaTestes;

/// <summary>
/// Monta a Company de mentira de um documento do jeito que o DiApi faria em produção: dá para
/// buscar o documento pelo número, trocar de linha, atribuir o vencimento e o anexo, e gravar.
///
/// `QueryExecutada` guarda a última consulta solicitada ao SAP.
/// </summary>
public class DocumentoDoSapNoDiApiParaTeste
{
    /// <summary>
    /// Return codes and error that the fake uses to simulate success or refusal by the SAP.
    /// </summary>
    public const int AtualizacaoComSucesso = 0;
    public const int AtualizacaoRecusadaPeloSap = -1;
    public const int CodigoDoErroDoSap = -2028;
    public const string DescricaoDoErroDoSap = "Documento bloqueado pelo SAP";

    private readonly Mock<IControleDeTransacao> _controleDeTransacao = new();
    private bool _consultaChegouAoFim;

    public IControleDeTransacao ControleDeTransacao => _controleDeTransacao.Object;

    public string? QueryExecutada { get; private set; }
    public int DocumentoBuscado { get; private set; }
    public int LinhaSelecionada { get; private set; }
    public DateTime VencimentoAtribuido { get; private set; }
    public int AnexoAtribuido { get; private set; }
    public int QuantidadeDeAtualizacoes { get; private set; }

    // Cada campo recebe o próprio Mock.
    private static Field CriarCampo(string nomeDoCampo, Dictionary<string, object> camposDaConsulta)
    {
        var mockField = new Mock<Field>();
        mockField.Setup(x => x.Name).Returns(nomeDoCampo);
        mockField.Setup(x => x.Value).Returns(camposDaConsulta[nomeDoCampo]);

        return mockField.Object;
    }
}
