namespace MeldeVel.Dominio.Sbo.Documentos.Filtros
{
    public class FiltroDocumentoSap
    {
        public bool ComItems { get; set; }
        public int LimitarLinha { get; set; }
        public int NumeroDocumento { get; set; }
        public string ParceiroCodigo { get; set; }
        public int PularLinhas { get; set; }
    }
}
