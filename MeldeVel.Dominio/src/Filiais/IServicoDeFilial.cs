/*
 * Declares the branch service. It repeats the five lookups of ITodasAsFiliais and adds a lookup by
 * user code and the building of an EntidadeBancaria for a branch. The optional bancoDeDados
 * defaults to null, and utilizarNomeDaFilial defaults to false.
 */
using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.Bancos;

namespace MeldeVel.Dominio.Filiais;

public interface IServicoDeFilial
{
    List<Filial> ObterPor(List<int> codigos);

    List<Filial> ObterTodas(string? bancoDeDados = default);

    Filial ObterPor(int codigo);

    Filial ObterPor(int codigo, string bancoDeDados);

    List<Filial> ObterSomenteComCnpjECpf();

    EntidadeBancaria ObterEntidadeFilial(int codigoFilial, string codigoCei, bool utilizarNomeDaFilial = false);

    List<Filial> ObterPorUsuario(string usuarioCodigo, string? bancoDeDados = default);
}
