using MeldeVel.Dominio.Pagamentos.Administracoes;
using MeldeVel.Infra.Tipos.Extensoes;
using System;
using System.Collections.Generic;
using System.Linq;

namespace MeldeVel.Dominio.Pagamentos.RetornoDePagamento
{
    /// <summary>
    /// The bank's payment forms that a payment return carries on each occurrence, as code and
    /// description pairs.
    /// </summary>
    public static class FormaDePagamentoRetorno
    {
        public static IEnumerable<KeyValuePair<short, string>> GetFormaDePagamentoRetorno() =>
            Enum.GetValues(typeof(TiposDeFormaDePagamentoBancoEnum)).Cast<TiposDeFormaDePagamentoBancoEnum>()
                .Select(forma => new KeyValuePair<short, string>((short)forma, forma.GetDescription()));
    }
}
