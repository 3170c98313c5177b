/*
 * String constants for Sicoob payment situations, with the exact accents, spaces and underscores
 * they carry, so comparisons must use these texts. Near-synonyms such as Efetivado, ExtEfetivado,
 * Efetuado and Efetuados are distinct values, and matching one does not match the others.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.OnlinePorApis.BancoSicoob.V30;

public class TabelaStatusPagamentoSicoobV30
{
    public const string Incluido = "INCLUIDO";
    public const string InclusaoOnline = "INCLUSÃO ONLINE";
    public const string ExtEfetivado = "EXT - EFETIVADO";
    public const string Efetivado = "EFETIVADO";
    public const string Rejeitado = "REJEITADO";
    public const string Cancelado = "CANCELADO";
    public const string Pendente = "PENDENTE";
    public const string Agendado = "AGENDADO";
    public const string AguardEnvio = "EM ANÁLISE AGUARD. ENVIO";
    public const string AnaliseAprovacao = "EM ANÁLISE DE APROVAÇÃO";
    public const string Aprovado = "APROVADO";
    public const string EmAprovacao = "EM APROVAÇÃO";
    public const string Recebido = "RECEBIDO";
    public const string Efetuado = "EFETUADO";
    public const string Efetivacao = "EFETIVAÇÃO";
    public const string Efetuados = "EFETUADOS";
    public const string NaoEfetuado = "NÃO EFETUADO";
    public const string EmProcessamento = "EM_PROCESSAMENTO";
    /// <summary>
    /// Uses an underscore, unlike NaoEfetuado, which uses a space.
    /// </summary>
    public const string NaoRealizado = "NÃO_REALIZADO";
    public const string Finalizado = "FINALIZADO";
    public const string FinalizadoSucesso = "FINALIZADO_SUCESSO";
    public const string FinalizadoRejeicao = "FINALIZADO_REJEICAO";
}
