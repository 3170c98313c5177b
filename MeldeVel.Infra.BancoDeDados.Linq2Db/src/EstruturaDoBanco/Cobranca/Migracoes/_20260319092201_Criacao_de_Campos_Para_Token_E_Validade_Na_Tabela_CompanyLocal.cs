/*
 * Adds two nullable columns to CompanyLocal: a 4000-character string for the access token and a
 * date-time for its validity. Down drops both. Column names come from nameof on the EmpresaLocal
 * properties. Renaming those properties changes the names this migration targets, while databases
 * where it already ran keep the old columns.
 */
using FluentMigrator;

using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;
using CompanyLocal = MeldeVel.Dominio.CobrancaBancaria.Empresa.EmpresaLocal;

using static MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados.ExtencoesParaObjetosDoBancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

[Migration(20260319092201, "Criação dos campos [EmailAuth2AcessToken,EmailAuth2ValidadeAcessToken] na Tabela [CompanyLocal]")]
public class _20260319092201_Criacao_de_Campos_Para_Token_E_Validade_Na_Tabela_CompanyLocal : Migration
{
    public override void Up()
    {
        this.Create
            .Column(nameof(CompanyLocal.EmailAuth2AcessToken))
            .OnTable(_nomeDaTabela)
            .AsString(4000)
            .Nullable();

        this.Create
            .Column(nameof(CompanyLocal.EmailAuth2ValidadeAcessToken))
            .OnTable(_nomeDaTabela)
            .AsDateTime()
            .Nullable();
    }

    public override void Down()
    {
        this.Delete
            .Column(nameof(CompanyLocal.EmailAuth2AcessToken))
            .FromTable(_nomeDaTabela);
        
        this.Delete
            .Column(nameof(CompanyLocal.EmailAuth2ValidadeAcessToken))
            .FromTable(_nomeDaTabela);
    }

    /// <summary>
    /// This table name is built with PrefixoDeTabela rather than PrefixoDaCobranca, and is
    /// evaluated per instance before Up or Down runs.
    /// </summary>
    private readonly string _nomeDaTabela = PrefixoDeTabela("CompanyLocal");
}
