/*
 * Contract that includes an SAP invoice record, returning an int, and cancels an existing one.
 */
using MeldeVel.Dominio.ContextoDaAplicacao;
using MeldeVel.Dominio.Integridade;
using MeldeVel.Infra.Tipos.Extensoes;

namespace MeldeVel.Dominio.Sbo.NotasFiscal
{
    public interface ITodasAsNotasFiscalXmlDoSap
    {
        int Incluir(NotaFiscalSap notaFiscalSap);
        void Cancelar(NotaFiscalSap notaFiscalSap);
    }
}
