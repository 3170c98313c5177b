/*
 * Stores the default filter for each screen and user. RemoverPorFiltros removes entries by a list
 * of filter codes.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.FiltrosDinamicos;

public interface ITodosOsFiltrosDinamicosPadrao
{
    FiltroDinamicoPadrao ObterPor(string tela, string usuario);
    void Incluir(FiltroDinamicoPadrao padrao);
    void Atualizar(FiltroDinamicoPadrao padrao);
    void Remover(FiltroDinamicoPadrao padrao);
    void RemoverPorFiltros(List<int> codigosDosFiltros);
}
