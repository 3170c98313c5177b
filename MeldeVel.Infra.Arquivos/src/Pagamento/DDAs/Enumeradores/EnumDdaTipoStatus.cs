/*
 * Link status of a DDA record; NaoVinculado, the zero value, is the default.
 */
namespace MeldeVel.Infra.Arquivos.Pagamento.DDAs.Enumeradores
{
    public enum EnumDdaTipoStatus
    {
        [System.ComponentModel.Description("Não vinculado")]
        NaoVinculado = 0,
        Vinculado = 1,
        Cancelado = 2,
        PAGO = 3,
        Baixado = 4
    }
}
