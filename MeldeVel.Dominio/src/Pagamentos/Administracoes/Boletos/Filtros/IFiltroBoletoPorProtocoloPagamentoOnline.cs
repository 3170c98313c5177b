/*
 * Boleto filter that takes a list of online payment protocol strings.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.Boletos.Filtros
{
    public interface IFiltroBoletoPorProtocoloPagamentoOnline : IFiltroBoleto
    {
        List<string> Protocolos { get; set; }
    }
}
