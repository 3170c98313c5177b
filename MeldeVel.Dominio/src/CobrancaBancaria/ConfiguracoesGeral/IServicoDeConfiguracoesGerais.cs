/*
 * Service contract whose Obter takes no key and returns one ConfiguracaoGeral, which Salvar then
 * stores.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.ConfiguracoesGeral
{
    public interface IServicoDeConfiguracoesGerais
    {
        ConfiguracaoGeral Obter();
        void Salvar(
            ConfiguracaoGeral configuracaoGeral);
    }
}
