/*
 * Closes BaseParaEnumerador over CorrespondenteBancarioEnum, which comes from the Infra bank
 * collection enums namespace.
 */
using MeldeVel.Dominio.Comum.Enumeradores;
using MeldeVel.Infra.Arquivos.CobrancaBancaria.Enums;

namespace MeldeVel.Dominio.CobrancaBancaria.ContratrosBancario
{
    public class TipoDeCorrespondenteBancario : BaseParaEnumerador<CorrespondenteBancarioEnum>
    {
    }
}
