/*
 * Declares branch lookups: by id list, by one id with or without a database name, all branches, or
 * only branches that have a CNPJ or CPF.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Filiais
{
    public interface ITodasAsFiliais
    {
        List<Filial> ObterPor(List<int> codigos);

        List<Filial> ObterTodas(string? bancoDeDados = default);

        Filial ObterPor(int codigo);

        Filial ObterPor(int codigo, string bancoDeDados);

        List<Filial> ObterSomenteComCnpjECpf();
    }
}
