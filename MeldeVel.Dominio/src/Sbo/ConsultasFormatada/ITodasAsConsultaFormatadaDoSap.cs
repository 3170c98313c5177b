/*
 * Declares only an insert of ConsultaFormatadaSap, with no read back.
 */
namespace MeldeVel.Dominio.Sbo.ConsultasFormatada
{
    public interface ITodasAsConsultaFormatadaDoSap
    {
        void Incluir(ConsultaFormatadaSap consultaFormatadaSap);
    }
}
