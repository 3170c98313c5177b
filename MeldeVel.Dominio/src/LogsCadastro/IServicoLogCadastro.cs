/*
 * Declares the registration-log service: logs found by environment, class and object, plus batch
 * insert and remove.
 */
using MeldeVel.Infra.Tipos.LogsCadastro;
using System.Collections.Generic;

namespace MeldeVel.Dominio.LogsCadastro
{
    public interface IServicoLogCadastro
    {
        List<LogCadastro> ObterPor(string ambiente, string classe, string objeto);
        void Incluir(List<LogCadastro> logsCadastro);
        void Remover(List<LogCadastro> logsCadastro);
    }
}
