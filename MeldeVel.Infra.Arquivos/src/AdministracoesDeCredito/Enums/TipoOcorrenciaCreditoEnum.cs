/*
 * Kinds of credit occurrence, public protest or debit record, with zero reading as not informed.
 */
using System.ComponentModel;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums
{
    public enum TipoOcorrenciaCreditoEnum
    {
        [Description("Não Informada")]
        NaoInforado = 0,
        [Description("Protesto Publico")]
        ProtestoPublico = 1,
        [Description("Registro Debito")]
        RegistroDebito = 2
    }
}
