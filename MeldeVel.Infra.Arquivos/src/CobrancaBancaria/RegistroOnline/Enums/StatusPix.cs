/*
 * Pix status texts as uppercase strings, plus a smaller enum covering part of them.
 */
namespace MeldeVel.Infra.Arquivos.CobrancaBancaria.RegistroOnline.Enums
{
    public static class StatusPix
    {
        public const string Ativo = "ATIVA";
        public const string Concluida = "CONCLUIDA";
        public const string EmProcessamento = "EM_PROCESSAMENTO";
        public const string NaoRealizado = "NAO_REALIZADO";
        public const string Devolvida = "DEVOLVIDO";
        public const string RemovidaUsuarioRecebedor = "REMOVIDA_PELO_USUARIO_RECEBEDOR";
        public const string RemovidaPeloPsp = "REMOVIDA_PELO_PSP";
        public const string Recebido = "RECEBIDO";
        public const string A_Receber = "A_RECEBER";
        public const string Marcado_Recebido = "MARCADO_RECEBIDO";
        public const string Atrasado = "ATRASADO";
        public const string Cancelado = "CANCELADO";
        public const string Expirado = "EXPIRADO";
        public const string Falha_Emissao = "FALHA_EMISSAO";
    }

    /// <summary>
    /// Holds four states, matching Ativo, Concluida, RemovidaUsuarioRecebedor and RemovidaPeloPsp
    /// among the strings; Ativa is 0 and so the default, and the other string states have no member
    /// here.
    /// </summary>
    public enum StatusPixEnum
    {
        Ativa = 0,
        Concluida = 1,
        RemovidaUsuarioRecebedor = 2,
        RemovidaPeloPsp = 3,
    }
}
