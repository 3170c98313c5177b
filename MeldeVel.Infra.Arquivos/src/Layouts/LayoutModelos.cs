using MeldeVel.Infra.Arquivos.Bancos;

namespace MeldeVel.Infra.Arquivos.Layouts
{
    /// <summary>
    /// Codes of the layout models of institutions that have no FEBRABAN bank number: the code
    /// stands where a bank number goes (layout code prefix, bank list, slip format names).
    /// </summary>
    public static class LayoutModelos
    {
        /// <summary>
        /// Banco Kobold's model, the code <see cref="CodigosDosBancos_Brasil.BANCOKOBOLD"/>.
        /// </summary>
        public const string Modelo10001 = CodigosDosBancos_Brasil.BANCOKOBOLD;
    }
}
