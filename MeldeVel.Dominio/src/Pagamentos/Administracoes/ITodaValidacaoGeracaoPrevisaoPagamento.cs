/*
 * Declares one check over document ids that returns its validation result as a string.
 */
using MeldeVel.Dominio.Sbo.Documentos;
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.Administracoes
{
    public interface ITodaValidacaoGeracaoPrevisaoPagamento
    {
        string ObterValidacaoPrevisaopagamento(List<IdDoDocumento> idsDocumento);
    }
}
