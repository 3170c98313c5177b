/*
 * Collects one transaction read from a return file: its own reference, a related reference and
 * narrative lines, with the narrative list starting empty rather than null.
 */
using System.Collections.Generic;

namespace MeldeVel.Infra.Arquivos.Pagamento.BancoBrasil.NovaYork.Registros
{
    public class RegistroTransacaoMT101
    {
        public RegistroTransacaoMT101() => Narrativas = new List<string>();
        public string ReferenciaTransacao { get; set; }
        public string ReferenciaRelacionada { get; set; }
        public List<string> Narrativas { get; set; }
    }
}
