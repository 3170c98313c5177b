/*
 * Classifies a client as Antigo, MenosDeUmAno or Inativo, each with a display label; zero, an
 * unset field's default, is not defined.
 */
using System.ComponentModel;

namespace MeldeVel.Infra.Arquivos.AdministracoesDeCredito.Enums
{
    public enum TipoDeClienteEnum
    {
        [Description("Não definido")]
        NaoDefinido = 0,
        [Description("Antigo")]
        Antigo = 1,
        [Description("Menos de Um Ano")]
        MenosDeUmAno = 2,
        [Description("Inativo")]
        Inativo = 3
    }
}
