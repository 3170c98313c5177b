using MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;
using LinqToDB;
using LinqToDB.Data;
using LinqToDB.Mapping;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.CobrancasBancaria.RemessasDeCobranca;

/// <summary>
/// Runs the company's billing remittance validation procedure (RemittanceValitation, which a
/// customer may rewrite) and joins the messages it returns.
/// </summary>
public class TodaValidacaoRemessaCobranca : Repositorio<TodaValidacaoRemessaCobranca.Linha>, ITodaValidacaoRemessaCobranca
{
    public TodaValidacaoRemessaCobranca(IControleDeTransacao controleDeTransacao, MapeamentoCache mapeamentoCache)
        : base(controleDeTransacao, mapeamentoCache)
    {
    }

    protected override void DefinirExtrutura(FluentMappingBuilder fluentMappingBuilder)
    {
        fluentMappingBuilder.Entity<Linha>()
            .Property(l => l.Mensagem);
    }

    /// <summary>
    /// The non-blank messages for the remittance, one a line; empty when it passes.
    /// </summary>
    public string ObterValidacaoRemessa(string bancoDeDados, int remessaId)
    {
        var procedure = _20201123135101_Criacao_Procedure_RemittanceValidation.ProcedureNome;
        return Executar(bancoDeDados, db =>
        {
            // HANA calls the procedure with colon-marked parameters, SQL Server executes it with @.
            var comando = EhHana(db)
                ? $@"CALL ""{procedure}""(:pCompanyDb, :pRemittanceId)"
                : $"EXEC [dbo].[{procedure}] @pCompanyDb, @pRemittanceId";
            var mensagens = db.Query<Linha>(comando,
                    new DataParameter("pCompanyDb", bancoDeDados, DataType.NVarChar),
                    new DataParameter("pRemittanceId", remessaId, DataType.Int32))
                .Select(l => l.Mensagem?.Trim())
                .Where(m => !string.IsNullOrEmpty(m))
                .ToList();
            return string.Join(Environment.NewLine, mensagens);
        });
    }

    /// <summary>
    /// The one column the procedure returns.
    /// </summary>
    public class Linha
    {
        public string Mensagem { get; set; }
    }
}
