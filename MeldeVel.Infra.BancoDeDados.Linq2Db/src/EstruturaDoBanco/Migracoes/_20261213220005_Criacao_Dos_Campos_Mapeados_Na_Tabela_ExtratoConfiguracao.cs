using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Adds to ExtratoConfiguracao the columns that its entity (bank-statement configuration) maps and
/// that no earlier migration adds, each only where it is missing, so that a fresh database gets
/// them and an existing one keeps its own.
/// </summary>
[Migration(20261213220005, "Criação dos campos mapeados na tabela [ExtratoConfiguracao]")]
public class _20261213220005_Criacao_Dos_Campos_Mapeados_Na_Tabela_ExtratoConfiguracao : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ExtratoConfiguracao");

    public override void Up()
    {
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "PermitirAlteracaoNoProcessamento")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "PermitirAlterarOperacaoNoProcessamento")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "AlterProjetoEDimensoesProcessamento")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "ConcatenarDescricaoHistoricoComplamentoExtrato")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "UsarAgenciaParaIdentificacaoDaContaBancaria")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "ConcatenarCodigoLancamentoHistorico")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "PreencheRef1NumDocumento")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "NaoImportarLoteDeExtratoDeFilialNaoCadastrada")?.AsBoolean().Nullable();
    }

    /// <summary>
    /// Forward only: the columns stay, as an existing database may have had them before.
    /// </summary>
    public override void Down()
    {
    }
}
