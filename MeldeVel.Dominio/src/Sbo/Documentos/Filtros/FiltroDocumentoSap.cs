/*
 * Holds query criteria for documents. A new instance has empty lists, zero counts and false flags.
 */
using MeldeVel.Dominio.Comum;

namespace MeldeVel.Dominio.Sbo.Documentos.Filtros
{
    public class FiltroDocumentoSap
    {
        public FiltroDocumentoSap()
        {
            // The lists start empty, not null, so code can test them with Any or Count directly.
            DocumentosIds = new List<int>();
            Status = new List<string>();
            Tipos = new List<int>();
        }

        public bool Cancelado { get; set; }
        public List<int> DocumentosIds { get; set; }
        public List<string> Status { get; set; }
        public TipoOrdenacaoEnum TipoOrdenacao { get; set; }
        public List<int> Tipos { get; set; }
        public bool ComItems { get; set; }
        public int LimitarLinha { get; set; }
        public int NumeroDocumento { get; set; }
        public string ParceiroCodigo { get; set; }
        public int PularLinhas { get; set; }
    }
}
