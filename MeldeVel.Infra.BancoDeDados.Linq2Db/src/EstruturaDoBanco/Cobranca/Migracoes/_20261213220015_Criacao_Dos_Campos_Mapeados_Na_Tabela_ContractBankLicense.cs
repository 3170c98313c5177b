using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Cobranca.Migracoes;

/// <summary>
/// Adds to ContractBankLicense the columns that its entity (bank contract licence) maps and that no
/// earlier migration adds, each only where it is missing, so that a fresh database gets them and an
/// existing one keeps its own.
/// </summary>
[Migration(20261213220015, "Criação dos campos mapeados na tabela [ContractBankLicense]")]
public class _20261213220015_Criacao_Dos_Campos_Mapeados_Na_Tabela_ContractBankLicense : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDaCobranca("ContractBankLicense");

    public override void Up()
    {
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "GerarRegistroNotaFiscalNaRemessa")?.AsBoolean().Nullable();
    }

    /// <summary>
    /// Forward only: the columns stay, as an existing database may have had them before.
    /// </summary>
    public override void Down()
    {
    }
}
