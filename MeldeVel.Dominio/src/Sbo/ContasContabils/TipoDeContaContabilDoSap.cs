#region

using LinqToDB.Mapping;

#endregion

namespace MeldeVel.Dominio.Sbo.ContasContabils
{
    /// <summary>
    /// Values of the ActType column, which ContaContabilDoSap.Tipo holds.
    /// </summary>
    public  class TipoDeContaContabilDoSap
    {
        #region Tipos constantes
        /// <summary>
        /// Tipo I - Receitas 
        /// </summary>
        public const string ContaReceitas = "I";
        /// <summary>
        /// Tipo E - Despesas
        /// </summary>
        public const string ContaDespesas = "E";
        /// <summary>
        /// Tipo N - Outros
        /// </summary>
        public const string ContaOutros = "N";
        #endregion
    }
}
