/*
 * Declares the billing-parameter service, keyed by company id and user name. Unlike the
 * repository, none of its methods take a computer name. ReplicarParametros copies one parameter to
 * several users, and replicarSomenteParaEmpresaAtual defaults to false. SaoAMesmaImpressora
 * compares two printer names.
 */
using MeldeVel.Dominio.Sbo.Usuarios;
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.ParametrosCobranca
{
    public interface IServicoDeParametroDeCobranca
    {
        ParametroCobranca ObterPor(int empresaId, string usuarioNome);
        ParametroCobranca ObterPreferindoComputador(int empresaId, string usuarioNome);
        List<ParametroCobranca> ObterPor(List<int> empresaIds, string usuarioNome);
        void Salvar(ParametroCobranca parametro);
        ParametroCobrancaBoleto ObterParametroBoletoPor(int empresaId, string usuarioNome);
        void ReplicarParametros(List<UsuarioSbo> usuarios, ParametroCobranca parametro, bool replicarSomenteParaEmpresaAtual = false);
        bool SaoAMesmaImpressora(string nomeDaImpressora, string outroNomeDaImpressora);
    }
}
