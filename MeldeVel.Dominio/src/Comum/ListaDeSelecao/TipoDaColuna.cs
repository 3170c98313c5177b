/*
 * Lists column data kinds; ft_NotDefined comes first, so it has value 0 and is what an unset field
 * of this type holds.
 */
namespace MeldeVel.Dominio.Comum.ListaDeSelecao
{
    public enum TipoDaColuna
    {
        ft_NotDefined,
        ft_AlphaNumeric,
        ft_Integer,
        ft_Text,
        ft_Date,
        ft_Float,
        ft_ShortNumber,
        ft_Quantity,
        ft_Price,
        ft_Rate,
        ft_Measure,
        ft_Sum,
        ft_Percent,
        ft_Boolean
    }
}
