/*
 * Declares bank-modality lookups by bank code, returning either the full list or a grouped one.
 */
using System.Collections.Generic;

namespace MeldeVel.Dominio.CobrancaBancaria.ModalidadesDoBanco
{
    public interface ITodasAsModalidadeDoBanco
    {
        List<ModalidadeDoBanco> ObterTodasPor(string bancoCodigo);
        List<ModalidadeDoBanco> ObterAgrupadoPor(string bancoCodigo);
    }
}
