/*
 * Declares storage of bank settings, read one at a time by bank code, all at once or for a list of
 * bank codes, and written one at a time.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Bancos
{
    public interface ITodasAsConfiguracaoesDeBancos
    {
        ConfiguracaoDeBanco ObterPor(string codigoDoBanco);
        List<ConfiguracaoDeBanco> ObterTodos();
        List<ConfiguracaoDeBanco> ObterTodosPorBancos(List<string> codigosDosBancos);
        void Incluir(ConfiguracaoDeBanco configuracaoDeBanco);
        void Atualizar(ConfiguracaoDeBanco configuracaoDeBanco);
        void Remover(ConfiguracaoDeBanco configuracaoDeBanco);
    }
}
