using System.Collections.Generic;
using System.Linq;
using System.Text;
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.Sbo.LancamentosContabil;
using Moq;
using SAPbobsCOM;

namespace TortaRia.Infra.Bd.Teste.Repositorios.Sbo.LancamentosContabil;

public partial class TesteTodosOsLancamentoContabilLinhaDoSap
{
    /// <summary>
    /// The DI API repository over the given company, connected to the company database, under a
    /// transaction control whose Crie hands back itself.
    /// </summary>
    private TodosOsLancamentoContabilLinhaDoSap MontarRepositorioComDiApi(Mock<ICompany> company,
        Mock<ITiposDeConexaoComBancoDeDados> tiposDeConexaoComBancoDeDados)
    {
        company.Setup(x => x.CompanyDB).Returns(_bancoDeDadosDaEmpresa);
        var controleDeTransacao = new Mock<IControleDeTransacao>();
        controleDeTransacao.Setup(x => x.Crie()).Returns(controleDeTransacao.Object);
        controleDeTransacao
            .Setup(x => x.Company<ICompany>(It.IsAny<IEmpresaDoSapConectada>(), It.IsAny<IUsuarioConectado>()))
            .Returns(company.Object);
        return new TodosOsLancamentoContabilLinhaDoSap(controleDeTransacao.Object, _empresaDoSapConectada, _usuarioConectado,
            tiposDeConexaoComBancoDeDados.Object, _todasAsTemplateDeString, _mapeamentoCache);
    }

    private static void ConfigurarRecordsetComUmRegistro(Mock<ICompany> company, Dictionary<string, object> campos)
    {
        ConfigurarRecordset(company, new List<Dictionary<string, object>> { campos });
    }

    /// <summary>
    /// The returned StringBuilder holds the SQL text the recordset was asked to run.
    /// </summary>
    private static StringBuilder ConfigurarRecordsetVazio(Mock<ICompany> company)
    {
        return ConfigurarRecordset(company, new List<Dictionary<string, object>>());
    }

    /// <summary>
    /// The company's recordset walks the given rows in order; each field answers with the name and
    /// value of its position in the current row.
    /// </summary>
    private static StringBuilder ConfigurarRecordset(Mock<ICompany> company, List<Dictionary<string, object>> linhas)
    {
        var consultaExecutada = new StringBuilder();
        var linhaAtual = 0;

        var campos = new Mock<Fields>();
        campos.Setup(x => x.Count).Returns(() => linhas[linhaAtual].Count);
        campos.Setup(x => x.Item(It.IsAny<object>()))
            .Returns<object>(indice => MontarCampo(linhas[linhaAtual].Keys.ToList(), linhas[linhaAtual], indice));

        var recordset = new Mock<Recordset>();
        recordset.Setup(x => x.DoQuery(It.IsAny<string>())).Callback<string>(sql => consultaExecutada.Append(sql));
        recordset.Setup(x => x.Fields).Returns(campos.Object);
        recordset.Setup(x => x.EoF).Returns(() => linhaAtual >= linhas.Count);
        recordset.Setup(x => x.MoveNext()).Callback(() => linhaAtual++);

        company.Setup(x => x.GetBusinessObject(BoObjectTypes.BoRecordset)).Returns(recordset.Object);
        return consultaExecutada;
    }
}
