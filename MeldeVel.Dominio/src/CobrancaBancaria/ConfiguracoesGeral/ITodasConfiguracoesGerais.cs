/*
 * Storage contract for ConfiguracaoGeral with keyless Obter and separate Incluir and Atualizar, so
 * callers choose insert or update.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral
{
    public interface ITodasConfiguracoesGerais
    {
        ConfiguracaoGeral Obter();
        void Incluir(ConfiguracaoGeral configuracaoGeral);
        void Atualizar(ConfiguracaoGeral configuracaoGeral);
    }
}
