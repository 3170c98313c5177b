using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Dominio.Sbo.Documentos;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;
using LinqToDB;
using LinqToDB.Data;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.Pagamentos.Administracoes;

/// <summary>
/// Runs the company's payment-forecast validation procedure (IV_IB_ValidacaoGeracaoPrevisaoPagamento,
/// which a customer may rewrite) for each document, and joins the messages it returns.
/// </summary>
public class TodaValidacaoGeracaoPrevisaoPagamento : Repositorio<TodaValidacaoGeracaoPrevisaoPagamento.Linha>, ITodaValidacaoGeracaoPrevisaoPagamento
{
    private readonly IEmpresaLogada _empresaLogada;
    private readonly ITiposDeConexaoComBancoDeDados _tiposDeConexaoComBancoDeDados;

    public TodaValidacaoGeracaoPrevisaoPagamento(IControleDeTransacao controleDeTransacao, IEmpresaLogada empresaLogada,
        ITiposDeConexaoComBancoDeDados tiposDeConexaoComBancoDeDados, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
        _empresaLogada = empresaLogada;
        _tiposDeConexaoComBancoDeDados = tiposDeConexaoComBancoDeDados;
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
    }

    /// <summary>
    /// The non-blank messages of every document, one a line; empty when all pass or none is given.
    /// </summary>
    public string ObterValidacaoPrevisaopagamento(List<IdDoDocumento> idsDocumento)
    {
        if (idsDocumento is null || !idsDocumento.Any()) return string.Empty;

        // HANA calls the procedure with colon-marked parameters, SQL Server executes it with @.
        var procedure = _20221118141901_Criacao_Procedure_ValidacaoGeracaoPrevisaoPagamento.ProcedureNome;
        var comando = _tiposDeConexaoComBancoDeDados.IsHana()
            ? $@"CALL ""{procedure}""(:pDocType, :pDocEntry)"
            : $"EXEC [dbo].[{procedure}] @pDocType, @pDocEntry";

        var mensagens = Executar(_empresaLogada.CompanyDb, db => idsDocumento
            .SelectMany(id => db.Query<Linha>(comando,
                new DataParameter("pDocType", id.TipoDoDocumento.ToString(), DataType.NVarChar),
                new DataParameter("pDocEntry", id.DocumentoId, DataType.Int32)).ToList())
            .Select(l => l.Mensagem?.Trim())
            .Where(m => !string.IsNullOrEmpty(m))
            .ToList());

        return string.Join(Environment.NewLine, mensagens);
    }

    /// <summary>
    /// The one column the procedure returns.
    /// </summary>
    public class Linha
    {
        public string Mensagem { get; set; }
    }
}
