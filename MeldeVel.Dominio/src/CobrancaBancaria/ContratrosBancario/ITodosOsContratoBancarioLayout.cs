/*
 * Storage contract for one contract layout record, found by id and removed either by record or by
 * id.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public interface ITodosOsContratoBancarioLayout
    {
        ContratoBancarioLayout ObterPor(int id);    
        void Incluir(ContratoBancarioLayout contratoBancarioLayout);
        void Atualizar(ContratoBancarioLayout contratoBancarioLayout);
        void Remover(ContratoBancarioLayout contratoBancarioLayout);
        /// <summary>
        /// Id-based removal, so a caller does not need the record itself.
        /// </summary>
        void Remover(int id);
    }
}
