/*
 * Declares the repository for boleto billing parameters. It checks whether parameters exist for a
 * company and looks them up by company and user, for one company or several. Include, update and
 * remove each take a single item.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca
{
    public interface ITodosOsParametroCobrancaBoleto
    {
        bool ExisteParaEmpresa(int empresaId);
        ParametroCobrancaBoleto ObterPor(int empresaId, string usuarioNome);
        List<ParametroCobrancaBoleto> ObterPor(List<int> empresasIds, string usuarioNome);
        void Incluir(ParametroCobrancaBoleto parametroCobrancaBoleto);
        void Atualizar(ParametroCobrancaBoleto parametroCobrancaBoleto);
        void Remover(ParametroCobrancaBoleto parametroCobrancaBoleto);
    }
}
