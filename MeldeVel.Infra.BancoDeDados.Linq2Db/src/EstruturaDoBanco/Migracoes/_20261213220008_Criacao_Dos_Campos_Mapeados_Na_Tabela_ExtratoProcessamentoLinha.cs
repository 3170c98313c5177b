using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Adds to ExtratoProcessamentoLinha the columns that its entity (bank-statement processing line)
/// maps and that no earlier migration adds, each only where it is missing, so that a fresh database
/// gets them and an existing one keeps its own.
/// </summary>
[Migration(20261213220008, "Criação dos campos mapeados na tabela [ExtratoProcessamentoLinha]")]
public class _20261213220008_Criacao_Dos_Campos_Mapeados_Na_Tabela_ExtratoProcessamentoLinha : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ExtratoProcessamentoLinha");

    public override void Up()
    {
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "DescricaoContraPartida")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "CnpjFilial")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "Projeto")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "Dimensao1")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "Dimensao2")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "Dimensao3")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "Dimensao4")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "Dimensao5")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "ErroNaConciliacao")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "LogDoErro")?.AsString(4000).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "ComplementoDocumento")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "CodigoContaAReceber")?.AsInt32().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "CodigoContaAPagar")?.AsInt32().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "SaldoInicial")?.AsDecimal(19, 6).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "TipoGerarCreditoRegistroNaoIdentificado")?.AsInt32().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "CodigoIdentificadorExtrato")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "NaoIdentificadoParceiro")?.AsBoolean().Nullable();
    }

    /// <summary>
    /// Forward only: the columns stay, as an existing database may have had them before.
    /// </summary>
    public override void Down()
    {
    }
}
