/*
 * Decrypted session payload; ActionFilter reads its ClientLogin.
 */
namespace TortaRia.Servico.API.Inicializacao.Configuracoes;

public class SessionContext
{
    public const string StoredContext = "SS1_DE";

    public ClientLogin ClientLogin { get; set; }
}
