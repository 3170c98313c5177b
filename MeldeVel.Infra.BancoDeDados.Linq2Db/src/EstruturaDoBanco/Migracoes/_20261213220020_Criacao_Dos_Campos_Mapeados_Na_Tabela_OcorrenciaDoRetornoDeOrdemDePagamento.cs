using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Adds to OcorrenciaDoRetornoDeOrdemDePagamento the columns that its entity (an occurrence of a
/// payment return: the payment's authentication, partner, our number, transfer, accounts-payable
/// code, ...) maps and that no earlier migration adds, each only where it is
/// missing.
/// </summary>
[Migration(20261213220020, "Criação dos campos mapeados na tabela [OcorrenciaDoRetornoDeOrdemDePagamento]")]
public class _20261213220020_Criacao_Dos_Campos_Mapeados_Na_Tabela_OcorrenciaDoRetornoDeOrdemDePagamento : Migration
{
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("OcorrenciaDoRetornoDeOrdemDePagamento");

    public override void Up()
    {
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "FormaDePagamento")?.AsInt16().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "AutenticacaoDoPagamento")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "CodigoContasAPagar")?.AsInt32().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "ContratoDestino")?.AsInt32().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "ContratoOrigem")?.AsInt32().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "NossoNumero")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "NrTransferencia")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "NumeroDoBoleto")?.AsInt32().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "Observacao")?.AsString(500).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "ParceiroCodigo")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "ParceiroNome")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "TecId")?.AsInt32().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "Validado")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "LancamentoAgrupadoId")?.AsInt32().Nullable();
    }

    /// <summary>
    /// Forward only: the columns stay, as an existing database may have had them before.
    /// </summary>
    public override void Down()
    {
    }
}
