/*
 * A payment filter whose criterion is a list of int filial codes.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Administracoes.Filtros
{
    public interface IFiltroPagamentoPorFilial : IFiltroPagamento
    {
        List<int> CodigoDaFilial { get; set; }
    }
}
