/*
 * Adds to the ContratoDePagamento table, each through the create-if-missing helper, the nullable
 * columns its entity maps. They cover bank country and check digits, DDA layout, directory,
 * filters and linking options, project and branch restrictions, and segment and payment switches.
 * They also cover an inactive flag with its date, two sets of API settings, a Pix key, diary
 * templates and webhook settings. A null from the helper skips only that column's type, and no
 * call reads another's result, so the order of the calls is free.
 */
using FluentMigrator;
using MeldeVel.Infra.BancoDeDados.Linq2Db.BancoDeDados;

namespace MeldeVel.Infra.BancoDeDados.Linq2Db.EstruturaDoBanco.Migracoes;

/// <summary>
/// Adds to ContratoDePagamento the columns that its entity (payment bank contract) maps and that no
/// earlier migration adds, each only where it is missing, so that a fresh database gets them and an
/// existing one keeps its own.
/// </summary>
[Migration(20261213220002, "Criação dos campos mapeados na tabela [ContratoDePagamento]")]
public class _20261213220002_Criacao_Dos_Campos_Mapeados_Na_Tabela_ContratoDePagamento : Migration
{
    /// <summary>
    /// Built once per instance and used by every call, so all columns go to the same prefixed
    /// table.
    /// </summary>
    private readonly string _nomeDaTabela = ExtencoesParaObjetosDoBancoDeDados.PrefixoDeTabela("ContratoDePagamento");

    public override void Up()
    {
        // Text columns in this list take up to 254 characters, so a longer value does not fit.
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "PaisDoBanco")?.AsString(254).Nullable();
        // AgenciaDigito and ContaDigito are text, so a value with a leading zero, such as 05,
        // keeps it.
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "AgenciaDigito")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "ContaDigito")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "PrefixoNrDocumento")?.AsString(254).Nullable();
        // The booleans are nullable, so rows that exist before this migration hold null, not
        // false, in each new switch.
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "AgrupaBaixaTipoPag")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "CodigoDoLayoutDeDda")?.AsString(254).Nullable();
        // This is an Int32 column, as are ItemDeFormularioPadrao, NumeroDiasParaVinculoDda,
        // TipoAmbienteApi and both certificate columns, which store numbers rather than text.
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "CodigoDoTipoDeEndereco")?.AsInt32().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "ContratoPadrao")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "UsarCnpjRaizNoDda")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "RestringirProjeto")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "Projeto")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "FiltroParaArquivoDeRetorno")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "NaoVincularDdaQuandoEncontrarMaisDeUmaParcela")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "RestringirFilial")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "NaoBloquearCodigoBarrasSemValor")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "CreditoEmContaRealtime")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "NaoBloquearBoletoVencido")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "CodigoDoCompromisso")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "ProcessarBaixaIndividualRetorno")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "ItemDeFormularioPadrao")?.AsInt32().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "NaoGerarSegmentoB")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "PermitirPagamentoRetroativo")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "ValidarCnpjDaEmpresaVinculoAutomaticoDda")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "NaoGerarSegmentoJ52")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "NaoImportarLotesDdaDeFiliaisNaoCadastradas")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "DiretorioPadraoDeDda")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "FiltroParaArquivoDeDda")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "UtilizarServicoAutomatizacaoDda")?.AsBoolean().Nullable();
        // This column is Int32, so a day count such as 30 is stored as a whole number.
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "NumeroDiasParaVinculoDda")?.AsInt32().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "VinculoAutomaticoServicoDda")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "CodigoCei")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "TipoCompromisso")?.AsString(254).Nullable();
        // Inativo and DataInativacao are separate nullable columns, so the schema does not require
        // a date when the flag is set.
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "Inativo")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "DataInativacao")?.AsDateTime().Nullable();
        // This block holds the payment API settings: environment, version, two authentication
        // keys, the token and process URLs, the token validity as a date-time, an Int32
        // certificate column and the refresh token.
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "PagamentoOnlineApi")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "TipoAmbienteApi")?.AsInt32().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "VersaoApi")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "ChaveAutenticacao2Api")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "ChaveAutenticacao3Api")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "UrlTokenApi")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "UrlProcessoApi")?.AsString(254).Nullable();
        // This is a DateTime column, so the validity is held as an instant and not as text.
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "ValidadeTokenApi")?.AsDateTime().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "CertificadoApi")?.AsInt32().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "ChavePix")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "EnviarComprovanteProcessamentoRetorno")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "AnexarComprovanteDocumentos")?.AsBoolean().Nullable();
        // The three diary templates take up to 4000 characters each, well above the 254 of the
        // other text columns.
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "TemplateObservacaoDiario")?.AsString(4000).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "TemplateTransferenciaEntreContasObservacaoDiario")?.AsString(4000).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "TemplateTransferenciaParaClienteObservacaoDiario")?.AsString(4000).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "RefreshTokenApi")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "NaoExibirPdfComprovanteAoEmitir")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "IdentificarParceiroPorCnpjRaizVinculoAutomaticoDda")?.AsBoolean().Nullable();
        // HabilitarWebHook is boolean and ApiWebHookVersao is text, so a version such as 2.0 is
        // stored as written, not as a number.
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "HabilitarWebHook")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "ApiWebHookVersao")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "ContaRiscoSacadoCodigo")?.AsString(254).Nullable();
        // The DDA API block repeats the payment API columns with a Dda prefix. It adds
        // DdaChaveAutenticacao1Api, DdaTokenApi and DdaNrUltimoRegistroApi, which the payment
        // block does not have.
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "DdaOnlineApi")?.AsBoolean().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "DdaTipoAmbienteApi")?.AsInt32().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "DdaVersaoApi")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "DdaChaveAutenticacao1Api")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "DdaChaveAutenticacao2Api")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "DdaChaveAutenticacao3Api")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "DdaUrlTokenApi")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "DdaUrlProcessoApi")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "DdaTokenApi")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "DdaValidadeTokenApi")?.AsDateTime().Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "DdaCertificadoApi")?.AsInt32().Nullable();
        // This column is text, so a record number with leading zeros keeps them.
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "DdaNrUltimoRegistroApi")?.AsString(254).Nullable();
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "DdaRefreshTokenApi")?.AsString(254).Nullable();
        // This is the last column; because each call stands alone, a column added here later needs
        // only another line of the same form.
        this.CriarCampoSeNaoExiste(_nomeDaTabela, "VinculoAutomaticoParaTerceiro")?.AsBoolean().Nullable();
    }

    /// <summary>
    /// Forward only: the columns stay, as an existing database may have had them before.
    /// </summary>
    public override void Down()
    {
    }
}
