/*
 * Declares the dynamic-filter service, which works per screen and user. It lists visible filters,
 * reads the default filter's code as an int? that can be absent, fetches a filter by code, saves
 * filters, manages them in bulk and sets the default.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.FiltrosDinamicos;

public interface IServicoDeFiltroDinamico
{
    List<FiltroDinamico> ObterVisiveisPara(string tela, string usuario);

    int? ObterCodigoDoPadrao(string tela, string usuario);

    FiltroDinamico ObterPorCodigo(int codigo);

    void Incluir(FiltroDinamico filtro, string usuario);

    void Atualizar(FiltroDinamico filtro, string usuario);

    void Gerenciar(GerenciamentoDeFiltrosDinamicos gerenciamento, string usuario);

    void DefinirPadrao(string tela, string usuario, int codigoDoFiltro);
}
