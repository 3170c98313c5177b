namespace MeldeVel.Dominio.Sbo.NotasFiscal
{
    public interface ITodasAsNotasFiscalXmlDoSap
    {
    }
}
