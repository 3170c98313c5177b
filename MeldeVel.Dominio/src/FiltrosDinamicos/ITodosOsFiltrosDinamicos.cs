/*
 * Declares the dynamic-filter store. ExisteComNome returns a bool for a given filter, and
 * Atualizar takes one or more filters through params.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.FiltrosDinamicos;

public interface ITodosOsFiltrosDinamicos
{
    List<FiltroDinamico> ObterVisiveisPara(string tela, string usuario);

    FiltroDinamico ObterPorCodigo(int codigo);

    bool ExisteComNome(FiltroDinamico filtro);

    void Incluir(FiltroDinamico filtro);

    void Atualizar(params FiltroDinamico[] filtros);

    void Remover(List<int> codigos);
}
