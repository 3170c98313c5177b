/*
 * Defines the store for occurrences of a DDA, read by DDA code and inserted singly or as an array.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.Pagamentos.DDAs
{
    public interface ITodasAsOcorrenciasDDA
    {
        List<OcorrenciasDDA> ObterPor(int codigoDoDda);
        void Incluir(OcorrenciasDDA ocorrencia);
        void Incluir(OcorrenciasDDA[] ocorrencias);
    }
}
