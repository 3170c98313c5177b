using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.RemessasDeCobranca
{
    /// <summary>
    /// The slips of remittances, read with the slip's data; ObterPorRemessaAberta finds which of
    /// the given slips already sit in a remittance of the given status.
    /// </summary>
    public interface ITodasAsRemessaCobrancaBoleto
    {
        List<RemessaCobrancaBoleto> ObterPor(int remessaId);
        List<RemessaCobrancaBoleto> ObterPorRemessaAberta(List<int> boletosIds, int statusDaRemessa);
        void Incluir(List<RemessaCobrancaBoleto> remessaBoletos);
        void Atualizar(List<RemessaCobrancaBoleto> remessaBoletos);
        void Remover(List<RemessaCobrancaBoleto> remessaBoletos);
        void Remover(int remessaId);
        void Remover(List<int> remessaBoletosIds);
    }
}
