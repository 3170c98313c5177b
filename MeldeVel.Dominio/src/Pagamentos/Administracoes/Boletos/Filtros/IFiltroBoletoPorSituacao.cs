/*
 * Boleto filter that takes a list of situation ids.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros
{
    public interface IFiltroBoletoPorSituacao : IFiltroBoleto
    {
        List<int> SituacaoIds { get; set; }
    }
}
