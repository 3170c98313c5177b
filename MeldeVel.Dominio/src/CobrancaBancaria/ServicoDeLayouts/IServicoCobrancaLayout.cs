using System.Collections.Generic;
using MeldeVel.Infra.Arquivos.CobrancaBancaria;

namespace MeldeVel.Dominio.CobrancaBancaria.ServicoDeLayouts
{
    /// <summary>
    /// Finds the billing layouts the add-on knows.
    /// </summary>
    public interface IServicoCobrancaLayout
    {
        /// <summary>
        /// The layout of that code, or null.
        /// </summary>
        ILayoutDeCobranca ObterPor(string codigoDoLayout);

        /// <summary>
        /// The layouts of the given kinds for the bank of that number.
        /// </summary>
        List<ILayoutDeCobranca> ObterPor(List<int> tiposDeLayout, string bancoNumero);
    }
}
