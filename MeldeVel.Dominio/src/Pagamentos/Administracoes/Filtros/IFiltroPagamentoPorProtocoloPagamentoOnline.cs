/*
 * A payment filter whose criterion is a list of online payment protocol strings.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.Filtros
{
    public interface IFiltroPagamentoPorProtocoloPagamentoOnline : IFiltroPagamento
    {
        List<string> Protocolos { get; set; }
    }
}
