/*
 * Groups what a renegotiation report needs: the report path, the renegotiations, the partner, the
 * parameters and the local company. No property is initialized, so Renegociacoes stays null until
 * assigned.
 */
namespace MeldeVel.Dominio.CobrancaBancaria.Renegociacoes
{
    using System.Collections.Generic;
    using MeldeVel.Dominio.CobrancaBancaria.Empresa;
    using MeldeVel.Dominio.CobrancaBancaria.Renegociacoes.Parametros;
    using MeldeVel.Dominio.Parceiros;

    public class RenegociacaoRelatorio
    {
        public string CaminhoRelatorio { get; set; }

        public List<Renegociacao> Renegociacoes { get; set; }

        public Parceiro Parceiro { get; set; }

        public RenegociacaoParametro RenegociacaoParametro { get; set; }

        public EmpresaLocal EmpresaLocal { get; set; }
    }
}
