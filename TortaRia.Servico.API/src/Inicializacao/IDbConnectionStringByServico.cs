/*
 * Connection-string contract that combines two interfaces and adds UpdateBy, which reconfigures it
 * from an environment and a client login.
 */
using TortaRia.Servico.API.Inicializacao.Configuracoes;
using MeldeVel.Dominio.ContextoDaAplicacao;

namespace TortaRia.Servico.API.Inicializacao
{
    public interface IDbConnectionStringByServico : IDbConnectionStringApi, IDbConnectionString
    {
        void UpdateBy(Ambiente ambiente, ClientLogin clientLogin);
    }
}
