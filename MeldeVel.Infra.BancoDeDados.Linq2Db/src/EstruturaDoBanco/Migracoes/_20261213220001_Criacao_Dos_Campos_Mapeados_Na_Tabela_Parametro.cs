/*
 * Adds to the Parametro table, one call at a time, the nullable columns its entity maps. Most are
 * boolean switches; the rest are SMTP and e-mail settings, an integer currency option, a long
 * diary template and a default payment means for batch transfers. Each call goes through the
 * create-if-missing helper and sets the type only when the helper returns a builder. No call
 * depends on another, so their order does not matter.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Adds to Parametro the columns that its entity (payment parameters) maps and that no earlier
/// migration adds, each only where it is missing, so that a fresh database gets them and an
/// existing one keeps its own.
/// </summary>
[Migration(20261213220001, "Criação dos campos mapeados na tabela [Parametro]")]
public class _20261213220001_Criacao_Dos_Campos_Mapeados_Na_Tabela_Parametro : Migration
{
    /// <summary>
    /// Built once per instance and passed to every call, so all columns land in the same prefixed
    /// table.
    /// </summary>
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("Parametro");

    public override void Up()
    {
        // Because the column is nullable, adding it to a table that already has rows leaves null
        // in those rows, not false, until a value is written.
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "FiltrarContratoPorFilialNaGeracaoDaPrevisaoPagamento")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "DefinirItemDeFormulario")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "PermitirCnpjCpfTerceiro")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "EnviarConprovanteFornecedor")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "EnviarComprovanteContatosFornecedor")?.AsBoolean().Nullable();
        // The SMTP server, address, user, password, blind copy and test address are text of up to
        // 254 characters. PortaSmtp is Int32, so a port such as 587 fits.
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "ServidorSmtp")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "PortaSmtp")?.AsInt32().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "EnderecoEmail")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "HabilitarTls")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "EmailUsuario")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "EmailSenha")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "EmailCco")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "EmailTeste")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "NaoSugerirComoPadraoAgruparParcelas")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "FiltrarContratosPorProjetoProvisaoPagamento")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "SugerirDescontoPorInstrucao")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "UtilizarNomeDaFilial")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "NaoSugerirPeriodoPagamentoImpostosSemCodDeBarras")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "ConsiderarDescontoCondicaoPagamento")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "NaoListaDocumentoComBloqueioPagmento")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "SugerirObservacaoDoumentoNaPrevisao")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "UsarItemDeFluxoDoDocumentoDeEntradaComoItemDeFormularioPadrao")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "PermitirInformarContaPagamentoDocumento")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "PermitirInformarPagamentoTerceiroDocumento")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "PagarContratoPadraoFilial")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "PagarDataVencimentoParcela")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "DefinirContaProvisorioTransferenciaEntreConta")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "ExecutarValidacaoGeracaoPrevisaoPagamento")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "NaoUtilizarFuncionalidadeBoletosSap")?.AsBoolean().Nullable();
        // Unlike its neighbours, ConsiderarValorMoedaDocumento is Int32, so it can hold more than
        // two values.
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "ConsiderarValorMoedaDocumento")?.AsInt32().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "SugerirHistoricoBaixaManual")?.AsBoolean().Nullable();
        // The template takes up to 4000 characters, far above the 254 of the other text columns.
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "TemplateBaixaManualObservacaoDiario")?.AsString(4000).Nullable();
        // This column is Int32, like PortaSmtp, so it stores a number rather than a switch.
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "MeioPagamentoPadraoTransferenciaEmLote")?.AsInt32().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "InstrucaoJurosEMultaPadrao")?.AsBoolean().Nullable();
    }

    /// <summary>
    /// Forward only: the columns stay, as an existing database may have had them before.
    /// </summary>
    public override void Down()
    {
    }
}
