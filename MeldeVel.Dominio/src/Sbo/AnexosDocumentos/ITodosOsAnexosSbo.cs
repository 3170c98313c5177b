/*
 * Declares AnexoSbo storage: fetch by int code or file name, and add many at once. Three further
 * methods link one attachment to a list of IdDoDocumento, one method per document kind.
 */
using System.Collections.Generic;
using MeldeVel.Dominio.Sbo.Documentos;

namespace MeldeVel.Dominio.Sbo.AnexosDocumentos
{
    public interface ITodosOsAnexosSbo
    {
        AnexoSbo ObterPor(int codigo);
        AnexoSbo ObterPor(string nomeArquivo);
        void Adicionar(List<AnexoSbo> anexos);
        void VincularAnexoLcm(List<IdDoDocumento> idDoDocumentos, AnexoSbo anexoSbo);
        void VincularAnexoContaAPagar(List<IdDoDocumento> idDoDocumentos, AnexoSbo anexoSbo);
        void VincularAnexoNota(List<IdDoDocumento> idDoDocumentos, AnexoSbo anexoSbo);
    }
}
