/*
 * Gives the bank account type enum the shared enumerator base behaviour.
 */
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Infra.Arquivos.Bancos;

namespace MeldeVel.Dominio.Bancos
{
    public class TipoContaBancaria : BaseParaEnumerador<TipoContaBancariaEnum>
    {
   
    }
}
