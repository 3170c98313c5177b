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

    /// <summary>
    /// documentoEncontrado answers GetByKey, resultadoDaAtualizacao is what Update returns, and
    /// camposDaConsulta, when given, is the one row that a recordset query returns.
    /// </summary>
    public DocumentoDoSapNoDiApiParaTeste(bool documentoEncontrado, int resultadoDaAtualizacao = AtualizacaoComSucesso,
        Dictionary<string, object>? camposDaConsulta = null)
    {
        var company = new Mock<ICompany>();
        var documento = new Mock<Documents>();
        var parcelas = new Mock<Document_Installments>();
        var consulta = new Mock<Recordset>();
        var campos = new Mock<Fields>();

        documento.Setup(x => x.GetByKey(It.IsAny<int>())).Callback<int>(chave => DocumentoBuscado = chave).Returns(documentoEncontrado);
        documento.Setup(x => x.Installments).Returns(parcelas.Object);
        documento.SetupSet(x => x.AttachmentEntry = It.IsAny<int>()).Callback<int>(anexo => AnexoAtribuido = anexo);
        documento.Setup(x => x.Update()).Callback(() => QuantidadeDeAtualizacoes++).Returns(resultadoDaAtualizacao);
        parcelas.Setup(x => x.SetCurrentLine(It.IsAny<int>())).Callback<int>(linha => LinhaSelecionada = linha);
        parcelas.SetupSet(x => x.DueDate = It.IsAny<DateTime>()).Callback<DateTime>(vencimento => VencimentoAtribuido = vencimento);

        // The query has one row when fields are given, none otherwise; MoveNext reaches its end.
        consulta.Setup(x => x.DoQuery(It.IsAny<string>())).Callback<string>(query =>
        {
            QueryExecutada = query;
            _consultaChegouAoFim = camposDaConsulta is null;
        });
        consulta.Setup(x => x.EoF).Returns(() => _consultaChegouAoFim);
        consulta.Setup(x => x.MoveNext()).Callback(() => _consultaChegouAoFim = true);
        consulta.Setup(x => x.Fields).Returns(campos.Object);
        campos.Setup(x => x.Count).Returns(() => camposDaConsulta?.Count ?? 0);
        campos.Setup(x => x.Item(It.IsAny<object>())).Returns<object>(indice => CriarCampo(
            indice is int posicao ? camposDaConsulta!.Keys.ElementAt(posicao) : (string)indice, camposDaConsulta!));

        company.Setup(x => x.GetBusinessObject(It.IsAny<BoObjectTypes>()))
            .Returns<BoObjectTypes>(tipo => tipo == BoObjectTypes.BoRecordset ? consulta.Object : documento.Object);
        company.Setup(x => x.GetLastErrorCode()).Returns(CodigoDoErroDoSap);
        company.Setup(x => x.GetLastErrorDescription()).Returns(DescricaoDoErroDoSap);

        _controleDeTransacao.Setup(x => x.Crie()).Returns(_controleDeTransacao.Object);
        _controleDeTransacao
            .Setup(x => x.Company<ICompany>(It.IsAny<MeldeVel.Dominio.ContextoDaAplicacao.IEmpresaDoSapConectada>(),
                It.IsAny<MeldeVel.Dominio.ContextoDaAplicacao.IUsuarioConectado>()))
            .Returns(company.Object);
    }

    // Cada campo recebe o próprio Mock.
    private static Field CriarCampo(string nomeDoCampo, Dictionary<string, object> camposDaConsulta)
    {
        var mockField = new Mock<Field>();
        mockField.Setup(x => x.Name).Returns(nomeDoCampo);
        mockField.Setup(x => x.Value).Returns(camposDaConsulta[nomeDoCampo]);

        return mockField.Object;
    }
}
